/*
 * Provides two ribbon commands, one for a button caption and one for a button tooltip, as static
 * properties shared by all users of the class.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace BoardToolbox.Controls
{
    public class ButtonControlCommands
    {
        private static RibbonCommand buttonCaption;
        public static RibbonCommand ButtonCaption
        {
            get
            {
                if (buttonCaption == null)
                {
                    // Created on first read and reused afterwards, so every binding gets the same
                    // instance.
                    buttonCaption = new RibbonCommand("ButtonCaption", typeof(Ribbon), "Caption", null, null, "Insert the Button caption.");
                }

                return buttonCaption;
            }
        }

        private static RibbonCommand buttonToolTip;
        public static RibbonCommand ButtonToolTip
        {
            get
            {
                if (buttonToolTip == null)
                {
                    // Same lazy creation as ButtonCaption.
                    buttonToolTip = new RibbonCommand("ButtonToolTip", typeof(Ribbon), "ToolTip", null, null, "Insert the Button tooltip.");
                }

                return buttonToolTip;
            }
        }
    }
}
