/*
 * Each test points ApplicationData at a new temporary folder, runs ErrorLogger and checks the file
 * left at folder/Errors/errlog.txt. The tests cover the entry layout, appending, the write switch,
 * rollover of an oversized log, and not throwing when the Errors folder cannot be made.
 */
using System;

namespace ErrorLogger.Tests
{
    using System.IO;
    using Xunit;

    /// <summary>
    ///     Tests of ErrorLogger, each with ApplicationData in a fresh temporary folder
    /// </summary>
    public class ErrorLoggerTests : IDisposable
    {
        private readonly String configFolder = Directory.CreateTempSubdirectory().FullName;

        public ErrorLoggerTests()
        {
            // On Unix-like systems .NET takes ApplicationData from XDG_CONFIG_HOME, so the logger
            // writes inside configFolder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configFolder);
        }

        public void Dispose()
        {
            // The recursive delete removes every log the test created.
            Directory.Delete(configFolder, true);
        }

        private String LogFile(String logDirectory)
        {
            return Path.Combine(configFolder, logDirectory, "Errors", "errlog.txt");
        }

        [Fact]
        public void DefaultFolderGetsTheEntry()
        {
            new ErrorLogger().WriteToErrorLog("boom", "at X", "Title1");

            String text = File.ReadAllText(LogFile("ESSaver"));
            // Entries use CRLF line ends and the field order Title, Message, StackTrace,
            // Date/Time. The date text varies, so only the start and end are checked.
            Assert.StartsWith("Title: Title1\r\nMessage: boom\r\nStackTrace: at X\r\nDate/Time: ", text);
            Assert.EndsWith("\r\n" + new String('=', 91) + "\r\n", text);
        }

        [Fact]
        public void NamedFolderAppendsEntries()
        {
            var logger = new ErrorLogger("MyApp");
            logger.WriteToErrorLog("first", "at A", "First");
            logger.WriteToErrorLog("second", "at B", "Second");

            String text = File.ReadAllText(LogFile("MyApp"));
            Assert.StartsWith("Title: First\r\n", text);
            // The second entry must directly follow the first entry's closing row of '='
            // characters.
            Assert.Contains("=\r\nTitle: Second\r\n", text);
        }

        [Fact]
        public void LogSwitchDecidesWhetherToWrite()
        {
            var logger = new ErrorLogger("MyApp");
            logger.WriteToErrorLog("skipped", "at A", "Off", false);
            Assert.False(File.Exists(LogFile("MyApp")));

            logger.WriteToErrorLog("written", "at B", "On", true);
            Assert.StartsWith("Title: On\r\n", File.ReadAllText(LogFile("MyApp")));
        }

        [Fact]
        public void FullLogIsStartedAfresh()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LogFile("MyApp")));
            using (var stream = new FileStream(LogFile("MyApp"), FileMode.Create))
            {
                // SetLength alone makes the file this large without writing any content.
                stream.SetLength(250000001);
            }

            new ErrorLogger("MyApp").WriteToErrorLog("fresh", "at A", "After rollover");

            String archive = Assert.Single(Directory.GetFiles(Path.GetDirectoryName(LogFile("MyApp")), "*-errlog.txt"));
            // The archive keeps the old file's full length, and errlog.txt holds only the new
            // entry.
            Assert.Equal(250000001, new FileInfo(archive).Length);
            Assert.StartsWith("Title: After rollover\r\n", File.ReadAllText(LogFile("MyApp")));
        }

        [Fact]
        public void UnwritableLogDoesNotThrow()
        {
            Directory.CreateDirectory(Path.Combine(configFolder, "MyApp"));
            // A plain file named Errors blocks creation of the Errors directory, so the write must
            // fail.
            File.WriteAllText(Path.Combine(configFolder, "MyApp", "Errors"), "");

            Assert.Null(Record.Exception(() => new ErrorLogger("MyApp").WriteToErrorLog("lost", "at A", "Error path")));
        }
    }
}
