using System;
using System.IO;
using System.Reflection;

namespace GaltaRa.Utilities.Logger
{
    /// <summary>
    /// Every method appends to Log_GaltaRa.Utilities.txt in the entry assembly's folder.
    /// </summary>
    public static class UtilLogger
    {
        public static void initialize()
        {

            // Starts each run with an empty log. File.Delete does nothing if the file is missing.
            File.Delete(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Log_GaltaRa.Utilities.txt"));
            log(Assembly.GetEntryAssembly().Location);
        }

        public static void log(string message, int retries = 10)
        {
            string loc = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            try
            {
                using (StreamWriter w = File.AppendText(Path.Combine(loc, "Log_GaltaRa.Utilities.txt")))
                {
                    w.Write("\r\nLog Entry : ");
                    w.WriteLine("{0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    w.WriteLine("  :");
                    w.WriteLine("  :{0}", message);
                    w.WriteLine("-------------------------------");
                    w.Close();
                }
            }
            catch
            {
                // On a write failure the method calls itself with the same message, up to the
                // given number of retries, then gives up, so a log that cannot be written does
                // not overflow the stack.
                if (retries > 0)
                    UtilLogger.log(message, retries - 1);
            }
        }
        public static void logStackTrace(string trace, int retries = 10)
        {
            string loc = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            try
            {
                using (StreamWriter w = File.AppendText(Path.Combine(loc, "Log_GaltaRa.Utilities.txt")))
                {
                    w.WriteLine(trace);
                    w.Close();
                }
            }
            catch
            {
                if (retries > 0)
                    UtilLogger.logStackTrace(trace, retries - 1);
            }
        }
        public static void logException(Exception e)
        {
            UtilLogger.logStackTrace(e.Message);
            UtilLogger.logStackTrace(e.StackTrace);
        }
    }
}
