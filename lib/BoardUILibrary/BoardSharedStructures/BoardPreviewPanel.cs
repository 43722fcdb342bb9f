using System;

namespace BoardSharedStructures
{
    public class BoardPreviewPanel
    {
    }
}
