using System;

namespace BoardSharedStructures
{
    public class NewMiniScreenDialog
    {
    }
}
