using System;

namespace BoardUtilities
{
    /// <summary>
    /// An object whose settings are kept in a <see cref="ControlConfigurationProperties"/>.
    /// </summary>
    public interface IBoardConfigurableControl
    {
        /// <summary>
        /// The settings of the object.
        /// </summary>
        ControlConfigurationProperties ConfigurationProperties { get; }
    }
}
