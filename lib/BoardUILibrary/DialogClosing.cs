using System;

namespace BoardUILibrary
{
    public class DialogClosing
    {
    }
}
