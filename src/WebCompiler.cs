/*
 * Entry point that compiles a designed screen for the web by handing it to a WebCompilerVisitor
 * and returning the errors it collects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BoardSharedStructures;
using System.Windows;
using System.Web.UI;
using BoardUtilities;

using BoardClientLibrary;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;
using BoardToolbox.Visitor.Web;
using System.Windows.Controls;
using BoardProcedures;


namespace BoardToolbox
{
    /// <summary>
    /// Provides an interface for compiling a build-in-mapping and controls interface from a designed screen.
    /// </summary>
    public static class WebCompiler
    {
        public static List<CompilerError> CompileScreen(Capsule cps, Screen screen)
        {
            // Null screens and widget screens produce an empty error list, so callers never
            // receive null.
            if (screen == null || screen.ScreenType == ScreenType.Widget)
                return new List<CompilerError>();

            // A new visitor is created for each call, so no state is carried between screens.
            WebCompilerVisitor visitor = new WebCompilerVisitor(cps, screen);

            return visitor.CompileScreen();
        }
    }
}
