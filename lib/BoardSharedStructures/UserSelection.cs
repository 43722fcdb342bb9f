using System;

namespace BoardSharedStructures
{
    public class UserSelection
    {
    }
}
