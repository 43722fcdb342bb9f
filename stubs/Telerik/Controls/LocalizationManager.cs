// Stand-in for Telerik UI for WPF: the localization manager through which the controls get their
// texts.
namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Answers the texts of the controls. One manager is current at a time; an application
    /// installs its own subclass through <see cref="Manager"/> to supply or override texts.
    /// </summary>
    public class LocalizationManager
    {
        private static LocalizationManager _manager;

        /// <summary>
        /// The current manager; a plain manager until one is set.
        /// </summary>
        public static LocalizationManager Manager
        {
            get { return _manager ?? (_manager = new LocalizationManager()); }
            set { _manager = value; }
        }

        /// <summary>
        /// The text for the key. The stand-in carries no built-in texts, so the base answers null
        /// (no text) and a subclass supplies its own.
        /// </summary>
        public virtual string GetStringOverride(string key)
        {
            return null;
        }
    }
}
