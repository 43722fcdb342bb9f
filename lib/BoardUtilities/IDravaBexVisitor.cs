using System;

namespace BoardUtilities
{
    public interface IDravaBexVisitor
    {
    }
}
