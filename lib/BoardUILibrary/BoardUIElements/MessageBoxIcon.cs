using System;

namespace BoardUIElements
{
    public class MessageBoxIcon
    {
    }
}
