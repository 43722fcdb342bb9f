using System;

namespace BoardUtilities
{
    public class BoardConfigurationControlCollection
    {
    }
}
