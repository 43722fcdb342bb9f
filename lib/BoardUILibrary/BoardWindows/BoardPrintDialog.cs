using System;

namespace BoardWindows
{
    public class BoardPrintDialog
    {
    }
}
