using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace BoardClientLibrary
{
    /// <summary>
    /// Runs shell commands (opening a file with its program).
    /// </summary>
    public static class ShellCommands
    {
        /// <summary>
        /// Starts a command through the shell, without waiting for it, and returns the task that
        /// ends when the started program exits.
        /// </summary>
        /// <param name="command">The command or the (quoted) path of the file to open.</param>
        /// <param name="workingDirectory">The folder the command runs in.</param>
        public static Task ExecuteCommandAsync(string command, string workingDirectory)
        {
            return Task.Run(() =>
            {
                var info = new ProcessStartInfo(command.Trim('"'))
                {
                    UseShellExecute = true,
                    WorkingDirectory = workingDirectory,
                };
                using (var process = Process.Start(info))
                {
                    if (process != null)
                    {
                        process.WaitForExit();
                    }
                }
            });
        }
    }
}
