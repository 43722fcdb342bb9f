using System;

namespace BoardServerInterface
{
    public static class BoardServerInterface
    {
    }
}
