using System;

namespace BoardResources.Localizations
{
    /// <summary>
    /// Holder of the hygiene texts of the product's resources. The texts themselves go through
    /// <c>Localize</c>; this type only gives them a home that code can name.
    /// </summary>
    public class HygieneStrings
    {
    }
}
