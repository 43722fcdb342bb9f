/*
 * Provides seven static ribbon commands for a selector UI. Each is created the first time its
 * property is read, with a command name equal to the property name, typeof(Ribbon) as owner, a
 * label passed through Localize.Me, and optional pack image URIs. Every property follows the same
 * pattern: it checks its backing field for null, constructs the command once, and returns the
 * cached instance from then on. Callers therefore share one instance per command, and its label is
 * localized only at that first read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUILibrary;
using BoardUtilities.Globalization;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows;
using BoardProcedures;
using System.Windows.Automation.Peers;

namespace BoardToolbox.Controls
{
  public class SelectorControlCommands
  {

    /// <summary>
    /// Each field stays null until its property is first read, then holds that single instance.
    /// </summary>
    private static RibbonCommand selectDb;
    private static RibbonCommand selectEntity;
    private static RibbonCommand showCompleteListVertical;
    private static RibbonCommand showCompleteListHorizontal;
    private static RibbonCommand showSummary;
    private static RibbonCommand displayMode;
    private static RibbonCommand showInactive;

    public static RibbonCommand ShowInactive
    {
      get
      {
        if (showInactive == null)
        {
          // The same image URI is passed for both image arguments.
          showInactive = new RibbonCommand("ShowInactive", typeof(Ribbon), Localize.Me("Show Inactive Elements"), "pack://application:,,,/BoardUILibrary;component/BoardWindows/BoardSelectionConfigurator/ShowInactive.png", "pack://application:,,,/BoardUILibrary;component/BoardWindows/BoardSelectionConfigurator/ShowInactive.png");
        }
        return showInactive;
      }
    }

    public static RibbonCommand DisplayMode
    {
      get
      {
        if (displayMode == null)
        {
          // Display has a label only, so both image arguments are null.
          displayMode = new RibbonCommand("DisplayMode", typeof(Ribbon), Localize.Me("Display"), null, null);
        }
        return displayMode;
      }
    }

    public static RibbonCommand SelectDb
    {
      get
      {
        if (selectDb == null)
        {
          // The two image arguments differ here, an arrow first and a database icon second, and
          // the trailing text argument is null.
          selectDb = new RibbonCommand("SelectDb", typeof(Ribbon), Localize.Me("Database"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerDatabase.png", null);
        }
        return selectDb;
      }
    }

    public static RibbonCommand SelectEntity
    {
      get
      {
        if (selectEntity == null)
        {
          // Same pattern as SelectDb, with an entity icon as the second image.
          selectEntity = new RibbonCommand("SelectEntity", typeof(Ribbon), Localize.Me("Entity"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerEntity.png", null);
        }
        return selectEntity;
      }
    }

    public static RibbonCommand ShowCompleteListVertical
    {
      get
      {
        if (showCompleteListVertical == null)
        {
          // Passes only the first image; the last argument is a localized description of the
          // command.
          showCompleteListVertical = new RibbonCommand("ShowCompleteListVertical", typeof(Ribbon), Localize.Me("Vertical List"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/SelectorHorizontal.png", null, Localize.Me("Shows all members in a vertical list."));
        }
        return showCompleteListVertical;
      }
    }

    public static RibbonCommand ShowCompleteListHorizontal
    {
      get
      {
        if (showCompleteListHorizontal == null)
        {
          // Mirrors ShowCompleteListVertical with its own image and description.
          showCompleteListHorizontal = new RibbonCommand("ShowCompleteListHorizontal", typeof(Ribbon), Localize.Me("Horizontal List"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/SelectorVertical.png", null, Localize.Me("Shows all members in a horizontal list."));
        }
        return showCompleteListHorizontal;
      }
    }

    public static RibbonCommand ShowSummary
    {
      get
      {
        if (showSummary == null)
        {
          // The description says this mode shows the number of active members.
          showSummary = new RibbonCommand("ShowSummary", typeof(Ribbon), Localize.Me("Summary"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/SelectorSummary.png", null, Localize.Me("Shows the number of active members."));
        }
        return showSummary;
      }
    }

  }

}
