using System;

namespace BoardClientLibrary.DataStructures
{
    public class EntityElementsListFactory
    {
    }
}
