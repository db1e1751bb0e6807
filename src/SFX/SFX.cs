using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Text.RegularExpressions;
using CommonUtils;
using System.IO.Compression;

namespace SFX
{
    internal class SFX
    {
        public const string ASSEMBLY_NAME = "SFX";
        public const string CONTENT_ZIP = "content.zip";
        public const string CONFIG_XML = "config.xml";
        public const string CONFIG_XML_EXE = "Executable";

        /// <summary>
        /// Copies manifest resource "SFX.&lt;resourceName&gt;" to output and overwrites any
        /// existing file there. Throws if no resource has that name.
        /// </summary>
        void ExtractEmbeddedResource(string resourceName, string output)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Manifest resource names carry the default namespace as a prefix, so "content.zip" is
            // looked up as "SFX.content.zip".
            string fullResourceName = ASSEMBLY_NAME + "." + resourceName;

            using Stream stream = assembly.GetManifestResourceStream(fullResourceName);
            if (stream == null) { throw new Exception("Couldn't find embedded resource: " + fullResourceName); }

            byte[] fileRes = new byte[stream.Length];
            stream.Read(fileRes, 0, fileRes.Length);

            using BinaryWriter wrt = new BinaryWriter(File.Open(output, FileMode.Create));
            wrt.Write(fileRes);
            wrt.Close();

            stream.Close();
        }

        public int RunSFX(string executableArgs)
        {
            // The machine-level TEMP is used where there is one; outside Windows it is null and the
            // process TEMP, where Logger writes its log, is used. The new GUID subfolder keeps
            // concurrent runs from sharing files.
            string tempDirectory = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine) ?? Environment.GetEnvironmentVariable("TEMP");

            string extractPath = Path.Combine(tempDirectory, Guid.NewGuid().ToString());
            Directory.CreateDirectory(extractPath);

            Logger.Instance.Log(LogLevel.Standard, "Extracting content.zip from assembly");
            string contentPath = Path.Combine(extractPath, CONTENT_ZIP);
            ExtractEmbeddedResource(CONTENT_ZIP, contentPath);

            Logger.Instance.Log(LogLevel.Standard, "Extracting config.xml from assembly");
            string configPath = Path.Combine(extractPath, CONFIG_XML);
            ExtractEmbeddedResource(CONFIG_XML, configPath);

            Logger.Instance.Log(LogLevel.Standard, "Extracting ZIP file: " + contentPath);
            // The archive unpacks into a sibling folder named "content" (the zip name without
            // ".zip"), next to the zip and the config.
            string contentExtractPath = Path.Combine(extractPath, Path.GetFileNameWithoutExtension(CONTENT_ZIP));
            Directory.CreateDirectory(contentExtractPath);
            // ExtractToDirectory throws if an entry's target file already exists, which a fresh
            // GUID folder avoids.
            ZipFile.ExtractToDirectory(contentPath, contentExtractPath);

            Logger.Instance.Log(LogLevel.Standard, "Getting SFX executable name from " + configPath);
            XmlDocument xml = new XmlDocument();
            xml.Load(configPath);

            // This XPath is relative to the document node, so it matches only when Executable is
            // the root element. With no match, node is null and the next line throws.
            XmlNode node = xml.SelectSingleNode(CONFIG_XML_EXE);
            // The name read from the config is resolved inside the extracted content folder.
            string executable = Path.Combine(contentExtractPath, node.InnerText);

            Logger.Instance.Log(LogLevel.Standard, "Executing: " + executable);
            int exitCode = CommonExecute.Run(executable, executableArgs);

            // Deletes the whole GUID folder, including the zip and config copies. This is reached
            // only when every earlier step succeeded.
            Directory.Delete(extractPath, true);

            return exitCode;
        }

        static int Main(string[] args)
        {
            // Returns the packaged program's exit code (-1 when it can't start), or 1 if anything in
            // the run throws.
            int returnValue = (int)ReturnCodes.SUCCESS;

            try
            {
                Logger.Instance.Log(LogLevel.Debug, "Main()");
                Logger.Instance.Log(LogLevel.Debug, "args = " + String.Join(", ", args));

                SFX sfx = new SFX();
                // Each argument is quoted, with its quotes and the backslashes before them or the end
                // escaped, so the program gets the same arguments even where they hold spaces.
                returnValue = sfx.RunSFX(String.Join(" ", Array.ConvertAll(args, arg => "\"" + Regex.Replace(Regex.Replace(arg, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"")));
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogLevel.Error, ex);
                returnValue = (int)ReturnCodes.ERROR;
            }

            return returnValue;
        }
    }

    public enum ReturnCodes
    {
        SUCCESS = 0,
        ERROR = 1
    }
}
