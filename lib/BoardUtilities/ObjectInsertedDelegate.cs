using System;

namespace BoardUtilities
{
    public delegate void ObjectInsertedDelegate(object sender);
}
