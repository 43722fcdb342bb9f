using System;
using System.ComponentModel;
using System.Windows.Media;

namespace BoardSharedStructures
{
    /// <summary>
    /// An entry of a capsule's site map (the menu of its screens and capsules): a folder or a node.
    /// </summary>
    public abstract class SiteMapContainer : INotifyPropertyChanged
    {
        private string _id;
        private string _name;
        private ImageBrush _icon;

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Identifier of the entry: a screen identifier, a capsule path or a folder key.
        /// </summary>
        public string ID
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("ID"); }
        }

        /// <summary>
        /// The name shown in the menu.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// The icon shown next to the name; null for none.
        /// </summary>
        public ImageBrush Icon
        {
            get { return _icon; }
            set { _icon = value; OnPropertyChanged("Icon"); }
        }

        /// <summary>
        /// The folder holding the entry; null for the root.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SiteMapFolder Parent { get; set; }

        /// <summary>
        /// Whether the entry can be shown: it has a name. A node also needs the screen or
        /// capsule it opens.
        /// </summary>
        public virtual bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Name);
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for a property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The name.
        /// </summary>
        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
