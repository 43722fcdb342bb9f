using System;

namespace BoardSharedStructures
{
    public class LayoutEntityByPage
    {
    }
}
