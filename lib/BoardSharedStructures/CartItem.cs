using System;

namespace BoardSharedStructures
{
    public class CartItem
    {
    }
}
