using System;
using System.IO;

namespace XCommon.Log
{
    /// <summary>
    /// Writes errors to a daily log file in the Log folder beside the program.
    /// </summary>
    public static class LoggerHelper
    {
        private static readonly object m_lock = new object();

        /// <summary>
        /// 记录错误日志
        /// </summary>
        public static void ErrorLog(string message, Exception exception)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Log");
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + Environment.NewLine + exception + Environment.NewLine;
            lock (m_lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "error_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line);
            }
        }
    }
}
