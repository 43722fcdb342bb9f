using System;

namespace BoardUILibrary
{
    public class CustomBackgroundConfigurationWindow
    {
    }
}
