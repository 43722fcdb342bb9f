using System;

namespace BoardSharedStructures
{
    public interface IDialogService
    {
    }
}
