using System;

namespace BoardServerInterface.ServerActions
{
    public class ActionSource
    {
    }
}
