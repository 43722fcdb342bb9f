using System;

namespace BoardSharedStructures
{
    public class MenuItemConfigurations
    {
    }
}
