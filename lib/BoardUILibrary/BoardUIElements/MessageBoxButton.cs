using System;

namespace BoardUIElements
{
    public class MessageBoxButton
    {
    }
}
