// Stand-in for Actipro's shared WPF library: a reference to a document that a command opens.
using System;

namespace ActiproSoftware.Windows.DocumentManagement
{
    /// <summary>
    /// A reference to a document, passed as the parameter of the Open command.
    /// </summary>
    public class DocumentReference
    {
        private readonly Uri m_location;

        /// <summary>
        /// Creates a reference to the document at the given location.
        /// </summary>
        /// <param name="location">Where the document is.</param>
        public DocumentReference(Uri location)
        {
            if (location == null)
                throw new ArgumentNullException("location");
            m_location = location;
        }

        /// <summary>
        /// Where the document is.
        /// </summary>
        public Uri Location
        {
            get { return m_location; }
        }
    }
}
