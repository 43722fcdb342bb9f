using System;

namespace BoardCapsuleManager
{
    public static class BoardCapsuleManager
    {
    }
}
