using System;

namespace BoardUILibrary
{
    public class ChooseProcedureWindow
    {
    }
}
