using System;

namespace BoardClientLibrary.DataStructures
{
    public class EntityElementsList
    {
    }
}
