using System;

namespace BoardSharedStructures
{
    public class DataPresenter
    {
    }
}
