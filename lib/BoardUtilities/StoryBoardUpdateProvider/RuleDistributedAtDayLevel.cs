using System;

namespace BoardUtilities.StoryBoardUpdateProvider
{
    /// <summary>
    /// Update rule of a story board under which a value is spread over the days of its period.
    /// </summary>
    public class RuleDistributedAtDayLevel
    {
    }
}
