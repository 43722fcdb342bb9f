using System;

namespace BoardServerInterface
{
    public class StringWrapper
    {
    }
}
