using System;

namespace BoardUIElements
{
    public class MessageBox
    {
    }
}
