using System;
using BoardClientLibrary;
using System.Windows.Controls;
using System.Linq;
using BoardUILibrary;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using BoardSharedStructures;
using BoardUtilities;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// This delegate is used to run the c# of the screen or a given procedure
    /// </summary>
    /// <param name="isActionProcedure">true if the action procedure must be executed</param>
    /// <param name="isActionScreen">true if the action screen must be executed</param>
    /// <param name="comment">a comment to save in the action history</param>
    /// <param name="confirmMessage">a message box for the end-user asking for a confirmation to execute the action screen </param>
    /// <param name="password">each procedure may require a password to be executed (in procedure parameters) - this list records the passwords</param>
    /// <param name="screen">the current screen (guid)</param>
    /// <param name="propagatePagers">true if pager elements must be propagated to other screens for the current user</param>
    /// <param name="propagateSelect">true if select elements must be propagated to other screens for the current user</param>
    /// <param name="isNavigateSelf">true if the navigation screen must be executed</param>
    /// <param name="coreProcedure">the procedure to execute (coreProcedure) - in some cases this procedure is the one coming from a tile (no further filtering)</param>
    public delegate void RunDelegate(bool isActionProcedure, bool isActionScreen, string comment, string confirmMessage, BoardList<string> password, Guid screen, bool propagatePagers, bool propagateSelect, bool isNavigateSelf, bool isActionSaveATO, bool isActionUndoATO, bool isActionRefresh, Procedures.CoreProcedure coreProcedure, bool isNavigateToUrl, string navigateUrl);
}
