namespace BoardUtilities
{
    /// <summary>
    /// Base of the pages of the control configuration window. The window hands the controls to
    /// configure over through <see cref="ReferenceObjs"/> and files the page under
    /// <see cref="GroupName"/>; the page reads the settings of those controls again when they change,
    /// by listening to its own "ReferenceObjs" notification.
    /// </summary>
    public class BoardWindowsConfigurationControl : ConfigurationControlBase
    {
        private string m_GroupName = string.Empty;

        /// <summary>
        /// The title of the group under which the configuration window lists the page.
        /// </summary>
        public string GroupName
        {
            get { return m_GroupName; }
            set
            {
                m_GroupName = value ?? string.Empty;
                NotifyPropertyChanged("GroupName");
            }
        }
    }
}
