using System;

namespace BoardServerInterface
{
    public class BoardLayoutDirectProxyResult
    {
    }
}
