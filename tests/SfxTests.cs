/*
 * Runs the SFX executable from the test output folder with TEMP set to a fresh folder. The first
 * test expects its payload to run in a path under TEMP with the given arguments. Both tests expect
 * SFX to return the payload's exit code and to leave only one log file behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class SfxTests
    {
        [Fact]
        public void RunsPayloadWithArgumentsAndLeavesOnlyTheLog()
        {
            string temp = Directory.CreateTempSubdirectory().FullName;
            // The quoted "second third" arrives as one argument, which is why 2 arguments are
            // expected.
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "SFX"), "first \"second third\"");
            info.Environment["TEMP"] = temp;
            info.RedirectStandardOutput = true;

            using (Process process = Process.Start(info))
            {
                // The output is read to the end before WaitForExit, so a full output pipe cannot
                // block the child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                Assert.Equal(0, process.ExitCode);
                Assert.Contains("running in " + temp + Path.DirectorySeparatorChar, output);
                Assert.Contains("with 2 arguments: first second third", output);
            }

            string[] left = Directory.GetFileSystemEntries(temp);
            Assert.Single(left);
            // Only the log should remain, named SFX_ plus 18 digits; everything extracted must be
            // deleted.
            Assert.Matches(@"SFX_\d{18}\.log$", left[0]);
        }

        [Fact]
        public void ReturnsThePayloadsExitCodeWhenItFails()
        {
            string temp = Directory.CreateTempSubdirectory().FullName;
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "SFX"));
            info.Environment["TEMP"] = temp;

            using (Process process = Process.Start(info))
            {
                process.WaitForExit();

                // hello.sh exits with 2 when it is given no arguments.
                Assert.Equal(2, process.ExitCode);
            }

            // The cleanup is checked again: the failing run must also leave only its log.
            Assert.Single(Directory.GetFileSystemEntries(temp));
        }
    }
}
