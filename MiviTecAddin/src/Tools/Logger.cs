using System;
using System.IO;


namespace MiviTecAddin.Tools
{
    /// <summary>
    /// The Logger writes a daily debug log file.
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// Cached folder path, filled on first use of LogPath.
        /// </summary>
        private string logpath;

        /// <summary>
        /// The lock makes sure concurrent first calls to Current create only one shared Logger,
        /// and that concurrent Log calls write to the file one at a time.
        /// </summary>
        private static readonly object padlock=new object();
        private static Logger instance=null;

        /// <summary>
        /// Gets the current instance of Logger
        /// This is a singleton.
        /// </summary>
        public static Logger Current
        {
            get
            {
                lock (padlock)
                {
                    if (instance==null)
                    {
                        instance=new Logger();
                    }
                    return instance;
                }
            }
        }

        public Logger()
        {
        }

        /// <summary>
        /// Gets the log path
        /// </summary>
        private string LogPath
        {
            get
            {
                // The folder is checked and created only once per instance. If it is removed
                // later, it is not recreated.
                if(string.IsNullOrEmpty(logpath))
                {
                    logpath=Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\MiviTec";
                    if(!Directory.Exists(logpath))
                        Directory.CreateDirectory(logpath);
                }
                return logpath;
            }
        }

        /// <summary>
        /// Gets the log file path
        /// </summary>
        private string LogFilePath
        {
            get
            {
                // The date in the name starts a new file each day. Entries written after midnight
                // go into the next day's file.
                return LogPath + Path.DirectorySeparatorChar + "sms4oldebuglog" + DateTime.Now.ToString("ddMMyyyy") + ".txt";
            }
        }

        /// <summary>
        /// Opens the log folder
        /// </summary>
        public void OpenLogFolder()
        {
            System.Diagnostics.Process.Start(LogPath);
        }

        /// <summary>
        /// Logs a message.
        /// </summary>
        /// <param name="message">The message to log.</param>
        public void Log(string message, bool useDebug)
        {
            // Nothing is written unless the caller passes true. Each entry starts with a line
            // break, so the file begins with an empty line and entries carry only the short time.
            if (useDebug)
            {
                lock (padlock)
                    File.AppendAllText(LogFilePath, Environment.NewLine + DateTime.Now.ToShortTimeString() + " - " + message);

            }
        }
    }

}
