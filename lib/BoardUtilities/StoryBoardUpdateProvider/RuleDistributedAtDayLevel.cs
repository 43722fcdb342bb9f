using System;

namespace BoardUtilities.StoryBoardUpdateProvider
{
    public class RuleDistributedAtDayLevel
    {
    }
}
