using System;

namespace BoardUtilities
{
    public interface IDataViewConfigurationProperties
    {
        /// <summary>
        /// The row groups are flattened into columns.
        /// </summary>
        bool FlattenGroups { get; }

        /// <summary>
        /// How many row levels are flattened; 0 flattens them all.
        /// </summary>
        int FlattenLevel { get; }
    }
}
