using System.IO;
using System.Linq;

namespace BoardUtilities
{
    /// <summary>
    /// The dialog in which the user names the file a configuration is saved to. After the dialog
    /// is closed, <see cref="NameDialogBase.Result"/> tells whether the user confirmed it and
    /// <see cref="FileName"/> holds the name. A name with characters that a file name cannot hold
    /// cannot be confirmed.
    /// </summary>
    public class SaveConfigurationControl : NameDialogBase
    {
        /// <summary>
        /// Creates the dialog with an empty name.
        /// </summary>
        public SaveConfigurationControl()
            : base(null, IsValid)
        {
        }

        /// <summary>
        /// The name of the file, without leading and trailing blanks.
        /// </summary>
        public string FileName
        {
            get { return TypedName; }
            set { TypedName = value; }
        }

        private static bool IsValid(string fileName)
        {
            return fileName.Length > 0 && !fileName.Any(c => Path.GetInvalidFileNameChars().Contains(c));
        }
    }
}
