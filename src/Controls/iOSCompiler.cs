/*
 * Produces the list of compiler errors for a screen by handing it to an iOSCompilerVisitor; masks
 * and null screens give an empty list. Two extension helpers let worker threads read a control's
 * title on its UI thread. ToTaskSchedulerAsync posts work to the dispatcher to obtain a
 * TaskScheduler bound to it, and GetControlNameForCompiler runs GetName on that scheduler and
 * blocks until it finishes.
 */
using System.Collections.Generic;
using BoardSharedStructures;
using System.Threading.Tasks;
using System.Windows.Threading;
using BoardBaseClasses;
using BoardToolbox.Controls;
using System;

namespace BoardToolbox.Controls
{
   public  static class iOSCompiler
    {
        public static List<CompilerError> CompileScreen(Capsule cps, Screen screen)
        {
            if (screen == null || screen.ScreenType == BoardUtilities.ScreenType.Mask)
            {
                return new List<CompilerError>();
            }

            var visitor = new iOSCompilerVisitor(cps, screen);

            return visitor.CompileScreen();
        }

        public static String GetControlNameForCompiler(this BoardToolboxControl control)
        {
            // CheckAccess is true on the control's dispatcher thread, where Title can be read
            // directly.
            if (control.CheckAccess())
                return GetName(control);

            var task = BoardContext.Current.UIDispatcher.ToTaskSchedulerAsync();
            task.Wait(); //This never happens on a UI thread.
            TaskFactory factory = new TaskFactory(task.Result);
            var t1 = factory.StartNew(() => GetName(control));

            // Blocks the worker until the UI thread has run GetName.
            t1.Wait();
            return t1.Result;
        }

        private static string GetName(BoardToolboxControl control)
        {
            if (string.IsNullOrWhiteSpace(control.Title))
                return string.Empty;

            // Example: title "Sales" gives "'Sales' " with a trailing space; a blank title gives
            // an empty string.
            return string.Format("'{0}' ", control.Title);
        }
        public static Task<TaskScheduler> ToTaskSchedulerAsync(this Dispatcher dispatcher, DispatcherPriority priority = DispatcherPriority.Normal)
        {
            var tcs = new TaskCompletionSource<TaskScheduler>();

            // FromCurrentSynchronizationContext runs inside the dispatcher callback, so the
            // scheduler it returns queues work on the dispatcher's thread.
            var op = dispatcher.BeginInvoke(new Action(() => tcs.SetResult(TaskScheduler.
                  FromCurrentSynchronizationContext())), priority);
            // An aborted dispatcher operation cancels the task, so a caller that waits on it gets
            // an exception instead of a scheduler.
            op.Aborted += (s, e) => tcs.SetCanceled();

            return tcs.Task;
        }
    }
}
