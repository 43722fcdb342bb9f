using System;

namespace BoardUILibrary
{
    public class DialogClosedEventManager
    {
    }
}
