using System;

namespace BoardSharedStructures
{
    public class DbSecuritySettings
    {
    }
}
