using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CommonUtils
{
    public class CommonFiles
    {
        /// <summary>
        /// Copies the files of sourceDirName into destDirName, creating it if needed, and recurses
        /// into subfolders when copySubDirs is set. An existing target file makes CopyTo throw
        /// because overwrite is false.
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // The subfolder list is taken before the destination is created, so a destination
            // inside the source is not copied into itself.
            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                file.CopyTo(temppath, false);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Replaces every occurrence of search on each line and rewrites the file. On any exception
        /// it logs and returns false.
        /// </summary>
        public static Boolean ReplaceStringInFile(string filename, string search, string replace)
        {
            try
            {
                // Splits on CRLF only, so a file using LF alone is handled as one line. The lines
                // are rejoined with the same CRLF, with nothing appended.
                string[] lines = Regex.Split(File.ReadAllText(filename), "\r\n");

                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Contains(search))
                    {
                        lines[i] = lines[i].Replace(search, replace);
                    }
                }
                File.WriteAllText(filename, String.Join("\r\n", lines));
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogLevel.Error, ex);
                return false;
            }
            return true;
        }
    }
}
