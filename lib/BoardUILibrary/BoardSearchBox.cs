using System;

namespace BoardUILibrary
{
    public class BoardSearchBox
    {
    }
}
