using System;

namespace BoardBaseClasses
{
    public class UserSelectionList
    {
    }
}
