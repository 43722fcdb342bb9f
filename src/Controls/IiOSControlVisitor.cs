namespace BoardToolbox.Controls
{
    /// <summary>
    /// This interface defines a visitor to iOSControl objects.
    /// Visitor pattern: http://mtk.codeplex.com/wikipage?title=Visitor%20Pattern
    /// </summary>
    public interface IiOSControlVisitor
    {
        /// <summary>
        /// Visits (i.e. handles) an iOSScreen.
        /// </summary>
        void Visit(iOSScreen iOSScreen);

        /// <summary>
        /// Visits (i.e. handles) an iOSSelector.
        /// </summary>
        void Visit(iOSSelector iOSSelector);

        /// <summary>
        /// Visits (i.e. handles) an iOSLabel.
        /// </summary>
        void Visit(iOSLabel label);

        /// <summary>
        /// Visits (i.e. handles) an iOSDataView; every implementer must supply an overload for each
        /// control type listed here.
        /// </summary>
        void Visit(iOSDataView iOSDataView);

        /// <summary>
        /// Visits (i.e. handles) an iOSImage.
        /// </summary>
        void Visit(iOSImage iOSImage);

        /// <summary>
        /// Visits (i.e. handles) an iOSChart. Adding a new control type means adding an overload
        /// here and in every visitor.
        /// </summary>
        void Visit(iOSChart iOSChart);

    }
}
