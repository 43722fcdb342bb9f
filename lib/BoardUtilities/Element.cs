using System;
using System.ComponentModel;

namespace BoardUtilities
{
    /// <summary>
    /// A member (element) of an entity: its index, code and description.
    /// </summary>
    [Serializable]
    public class Element : INotifyPropertyChanged
    {
        private int _idx;
        private string _code;
        private string _description;

        /// <summary>
        /// Raised after a property has changed.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Creates an empty element, for serialization.
        /// </summary>
        public Element()
        {
        }

        /// <summary>
        /// Creates the element of index <paramref name="idx"/>.
        /// </summary>
        public Element(int idx, string code, string description)
        {
            _idx = idx;
            _code = code;
            _description = description;
        }

        /// <summary>
        /// Index of the element inside its entity.
        /// </summary>
        public int Idx
        {
            get { return _idx; }
            set
            {
                _idx = value;
                NotifyPropertyChanged("Idx");
            }
        }

        /// <summary>
        /// Code of the element.
        /// </summary>
        public string Code
        {
            get { return _code; }
            set
            {
                _code = value;
                NotifyPropertyChanged("Code");
                NotifyPropertyChanged("CodeAndDesc");
            }
        }

        /// <summary>
        /// Description of the element.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
                NotifyPropertyChanged("CodeAndDesc");
            }
        }

        /// <summary>
        /// Code and description together, as "code - description".
        /// </summary>
        public string CodeAndDesc
        {
            get { return Code + " - " + Description; }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/>.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// The description, which lists show by default.
        /// </summary>
        public override string ToString()
        {
            return Description ?? string.Empty;
        }
    }
}
