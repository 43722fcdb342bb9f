using System;

namespace BoardUILibrary
{
    public class SearchBox
    {
    }
}
