/*
 * Starts real processes through CommonExecute.Run, which returns the exit code, or -1 along with
 * an [Error] log line naming the program.
 */
using System;
using System.IO;
using CommonUtils;
using Xunit;

namespace Tests
{
    public class CommonExecuteTests
    {
        [Fact]
        public void RunGivesTheProgramsExitCode()
        {
            Assert.Equal(3, CommonExecute.Run("/bin/sh", "-c \"exit 3\""));
        }

        [Fact]
        public void RunOfMissingProgramGivesMinusOneAndLogsError()
        {
            // The GUID makes the path unique, so only this run's log line can match.
            string missing = "/no/such/program-" + Guid.NewGuid();

            Assert.Equal(-1, CommonExecute.Run(missing, null));
            Assert.Contains(File.ReadAllLines(Logger.Instance.LogFilePath), line => line.Contains("[Error]") && line.Contains(missing));
        }
    }
}
