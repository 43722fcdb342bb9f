/*
 * Writes a snapshot of a toolbox control for the current screen into a folder named after the
 * screen, under Layouts on the desktop or under a custom path. It saves the control as XAML and
 * schedules a desktop screenshot one second later. For controls that have a layout, it also writes
 * the result and the data dictionary as binary files, plus a text summary of the layout's blocks
 * and its row and column entities.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System;
using System.ComponentModel;
using System.Timers;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    public static class SerializerForPrototypes
    {
        public static void Serialize(BoardToolboxControl control, string customPath = "")
        {
            var screenName = BoardBaseClasses.BoardContext.Current.CurrentScreen.ScreenName;
            var pathExePath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var destinationPath = string.IsNullOrEmpty(customPath) ? pathExePath + "\\Layouts\\" + screenName + "\\" :
                                                                          customPath + "\\" + screenName + "\\";
            // CreateDirectory does nothing when the folder already exists, so repeated saves
            // overwrite files that have the same names.
            Directory.CreateDirectory(destinationPath);

            using (var writer = new StreamWriter(destinationPath + screenName + ".btc"))
            {
                writer.Write(XamlWriter.Save(control));
            }

            // The capture runs once, on a timer thread, one second after the timer starts, and
            // does not wait for the writes below.
            var elapsedHandler = new Timer(1000);
            elapsedHandler.Elapsed += (e, o) => File.WriteAllBytes(destinationPath + screenName + ".png", BoardClientUtils.CaptureDesktop());
            elapsedHandler.AutoReset = false;
            elapsedHandler.Start();

            var tc = control as BoardToolboxControlWithLayout;
            if (tc == null || tc.Layout == null)
            {
                return;
            }

            var dbName = tc.Layout.CoreLayout.DatabaseName;
            var dd = BoardBaseClasses.BoardContext.Current.GetDataDictionary(tc.Layout.CoreLayout.DatabaseName);

            SerializationHelper.SerializeToBinaryFile(tc.Result, destinationPath + "result_" + screenName + ".bin");
            SerializationHelper.SerializeToBinaryFile(dd, destinationPath + dbName + ".bin");

            var blocksString = "Block : ";
            var byRowString = "By Row : ";
            var byColString = "By Column : ";
            // Block labels are separated by spaces, while row and column entity descriptions are
            // appended with no separator.
            tc.Layout.CoreLayout.Blocks.ToList().ForEach(b => blocksString = blocksString + b.Value.Label + " ");
            tc.Layout.CoreLayout.ByRowIdx.ToList().ForEach(byRow => byRowString += dd.GetEntity(byRow).Description);
            tc.Layout.CoreLayout.ByColIdx.ToList().ForEach(byCol => byColString += dd.GetEntity(byCol).Description);
            blocksString += "\n";
            byRowString += "\n";
            byColString += "\n";
            var lines = new List<string> { blocksString, byRowString, byColString };
            File.WriteAllLines(destinationPath + "CoreLayout-" + screenName + ".txt", lines);
        }
    }
}
