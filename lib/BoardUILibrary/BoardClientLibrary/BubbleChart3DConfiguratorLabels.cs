using System;

namespace BoardClientLibrary
{
    public class BubbleChart3DConfiguratorLabels
    {
    }
}
