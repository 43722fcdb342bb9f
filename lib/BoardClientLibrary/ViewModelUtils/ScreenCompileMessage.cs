using System;
using System.Collections.Generic;
using BoardSharedStructures;

namespace ViewModelUtils
{
    /// <summary>
    /// Asks the screen compiler to compile the current screen; the compiler writes its errors
    /// back into the message.
    /// </summary>
    public class ScreenCompileMessage : Message
    {
        /// <summary>
        /// Gets or sets the errors the compiler found.
        /// </summary>
        public List<CompilerError> Errors { get; set; }
    }
}
