using System;

namespace BoardUtilities
{
    public class BoardClickableControlConfigurationProperties
    {
    }
}
