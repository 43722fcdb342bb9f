using System;

namespace BoardUILibrary
{
    public class AnnotationWindow
    {
    }
}
