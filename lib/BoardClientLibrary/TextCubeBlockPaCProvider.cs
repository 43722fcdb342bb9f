using System;

namespace BoardClientLibrary
{
    public class TextCubeBlockPaCProvider
    {
    }
}
