using System;

namespace BoardUtilities
{
    public delegate void ObjectDeletedDelegate(object sender);
}
