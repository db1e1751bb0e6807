/*
 * Runs an executable with no shell or window, from the executable's own directory, blocks until it
 * exits and returns its exit code.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CommonUtils
{
    public class CommonExecute
    {
        public static int Run(string openFile, string args)
        {
            // Stays -1 when starting or waiting fails; the exception's message is logged and not
            // rethrown, so callers see only the -1.
            int exitCode = -1;
            Process process = null;

            try
            {
                ProcessStartInfo info = new ProcessStartInfo(openFile);
                info.WorkingDirectory = Path.GetDirectoryName(openFile); //Set working directory to executing path
                // Null or empty args leave Arguments unset, so the program starts with no
                // arguments.
                if (!string.IsNullOrEmpty(args)) { info.Arguments = args; }
                info.UseShellExecute = false;
                info.CreateNoWindow = true;

                process = Process.Start(info);

                // No timeout is given, so this blocks for as long as the started program runs.
                process.WaitForExit();
                if (process.HasExited)
                {
                    exitCode = process.ExitCode;
                    process.Close();
                }
                else
                {
                    if (process.Responding)
                    {
                        process.Close();
                    }
                    else
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogLevel.Error, ex.Message);
            }
            finally
            {
                if (process != null)
                {
                    process.Dispose();
                }
            }

            return exitCode;
        }
    }
}
