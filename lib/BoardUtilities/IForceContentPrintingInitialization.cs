using System;

namespace BoardUtilities
{
    public interface IForceContentPrintingInitialization
    {
    }
}
