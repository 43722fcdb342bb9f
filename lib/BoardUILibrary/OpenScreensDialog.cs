using System;

namespace BoardUILibrary
{
    public class OpenScreensDialog
    {
    }
}
