/*
 * Tests CommonFiles inside a temporary folder. xUnit creates a new instance for each test, so
 * every test gets its own m_folder. The copy tests check recursive and flat copies and the
 * exception for a missing source. The replace tests check exact output bytes and the false result
 * for a missing file.
 */
using System;
using System.IO;
using System.Text;
using CommonUtils;
using Xunit;

namespace Tests
{
    public class CommonFilesTests
    {
        private string m_folder = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void DirectoryCopyTakesSubfoldersOnlyWhenAsked()
        {
            string source = Path.Combine(m_folder, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "top.txt"), "top");
            File.WriteAllText(Path.Combine(source, "sub", "inner.txt"), "inner");

            CommonFiles.DirectoryCopy(source, Path.Combine(m_folder, "whole"), true);
            CommonFiles.DirectoryCopy(source, Path.Combine(m_folder, "flat"), false);

            Assert.Equal("top", File.ReadAllText(Path.Combine(m_folder, "whole", "top.txt")));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(m_folder, "whole", "sub", "inner.txt")));
            Assert.True(File.Exists(Path.Combine(m_folder, "flat", "top.txt")));
            // With recursion off, not even the "sub" folder may be created in the target.
            Assert.False(Directory.Exists(Path.Combine(m_folder, "flat", "sub")));
        }

        [Fact]
        public void DirectoryCopyOfMissingSourceThrows()
        {
            Assert.Throws<DirectoryNotFoundException>(() => CommonFiles.DirectoryCopy(Path.Combine(m_folder, "missing"), Path.Combine(m_folder, "copy"), true));
        }

        [Fact]
        public void ReplaceStringInFileChangesOnlyTheSearchText()
        {
            string file = Path.Combine(m_folder, "text.txt");
            // The expected bytes come from Encoding.UTF8.GetBytes, which adds no byte-order mark.
            // The file must therefore keep its \r\n endings and be written without a mark.
            File.WriteAllText(file, "alpha beta\r\ngamma\r\n");

            Assert.True(CommonFiles.ReplaceStringInFile(file, "beta", "delta"));
            Assert.Equal(Encoding.UTF8.GetBytes("alpha delta\r\ngamma\r\n"), File.ReadAllBytes(file));
        }

        [Fact]
        public void ReplaceStringInMissingFileGivesFalseAndLogsError()
        {
            string missing = Path.Combine(m_folder, "missing.txt");

            Assert.False(CommonFiles.ReplaceStringInFile(missing, "beta", "delta"));
            // The path appears in the message, so the assertion looks for the line from this call
            // and not for just any error.
            Assert.Contains(File.ReadAllLines(Logger.Instance.LogFilePath), line => line.Contains("[Error]") && line.Contains(missing));
        }
    }
}
