using System;

namespace BoardUILibrary
{
    public class BoardSimpleRichTextBox
    {
    }
}
