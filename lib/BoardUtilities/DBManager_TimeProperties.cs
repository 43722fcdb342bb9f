using System;

namespace BoardUtilities
{
    public class DBManager_TimeProperties
    {
    }
}
