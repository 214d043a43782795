/*
 * Tests UtilLogger, which writes to Log_GaltaRa.Utilities.txt beside the entry assembly. The first
 * test writes through all three logging calls and looks for its own entries in the file. The
 * second makes the file impossible to open and only requires that the logging calls return without
 * throwing.
 */
using System;
using System.IO;
using System.Reflection;
using GaltaRa.Utilities.Logger;
using Xunit;

namespace GaltaRa.Tests.Utilities
{
    public class UtilLoggerTests
    {
        [Fact]
        public void WritesBesideTheEntryAssembly()
        {
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Log_GaltaRa.Utilities.txt");
            // A fresh GUID marker lets the asserts find this run's entries, since the file may
            // hold other text.
            string marker = Guid.NewGuid().ToString();
            UtilLogger.log("message " + marker);
            UtilLogger.logStackTrace("trace " + marker);
            UtilLogger.logException(new InvalidOperationException("failure " + marker));

            string text = File.ReadAllText(log);
            Assert.Contains("Log Entry : ", text);
            // A plain message entry is written after two spaces and a colon.
            Assert.Contains("  :message " + marker, text);
            Assert.Contains("trace " + marker + Environment.NewLine, text);
            Assert.Contains("failure " + marker, text);
        }

        [Fact]
        public void ALogThatCannotBeWrittenIsGivenUp()
        {
            string log = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Log_GaltaRa.Utilities.txt");
            File.Delete(log);
            // A directory with the log file's name makes opening the file fail. The finally block
            // removes it so later writes can succeed.
            Directory.CreateDirectory(log);
            try
            {
                UtilLogger.log("lost");
                UtilLogger.logStackTrace("lost");
            }
            finally
            {
                Directory.Delete(log);
            }
        }
    }
}
