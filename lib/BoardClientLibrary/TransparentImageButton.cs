using System;

namespace BoardClientLibrary
{
    public enum TransparentImageButton
    {
        VisibilityProperty,
    }
}
