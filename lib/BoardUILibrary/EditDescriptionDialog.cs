using System;

namespace BoardUILibrary
{
    public class EditDescriptionDialog
    {
    }
}
