/*
 * Tests the single Logger.Instance. Each line is expected to end in " : [Level] message", a null
 * message must write nothing, and assigning LogFilePath must move the lines already written to the
 * new file. Parallel test runs are turned off because every test class reads this one log.
 */
using System;
using System.IO;
using System.Linq;
using CommonUtils;
using Xunit;

// Logger is one instance per process: no test may read its file while another moves it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LogWritesLevelAndMessageAndSkipsNull()
        {
            string message = Guid.NewGuid().ToString();

            Logger.Instance.Log(LogLevel.Verbose, message);
            // Only the last line is checked, so any line written for null would make the assertion
            // fail.
            Logger.Instance.Log(LogLevel.Verbose, (string)null);

            Assert.EndsWith(" : [Verbose] " + message, File.ReadAllLines(Logger.Instance.LogFilePath).Last());
        }

        [Fact]
        public void SettingLogFilePathMovesTheLinesWritten()
        {
            string message = Guid.NewGuid().ToString();
            string original = Logger.Instance.LogFilePath;
            string moved = Path.Combine(Directory.CreateTempSubdirectory().FullName, "moved.log");
            Logger.Instance.Log(LogLevel.Standard, message);

            Logger.Instance.LogFilePath = moved;
            try
            {
                Assert.False(File.Exists(original));
                Assert.Contains("[Standard] " + message, File.ReadAllText(moved));
            }
            finally
            {
                // The original path is restored in finally, so later tests find the log where they
                // expect it even if an assertion fails.
                Logger.Instance.LogFilePath = original;
            }
        }
    }
}
