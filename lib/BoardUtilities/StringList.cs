using System;

namespace BoardUtilities
{
    /// <summary>
    /// A list of texts (the passwords of an action, the values suggested for a block), of a class
    /// of its own so that XAML can write it with the settings or the layout that hold it.
    /// </summary>
    [Serializable]
    public class StringList : BoardList<string>
    {
    }
}
