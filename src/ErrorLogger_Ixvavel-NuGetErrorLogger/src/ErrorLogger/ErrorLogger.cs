using System;

namespace ErrorLogger
{
    using System.IO;

    /// <summary>
    ///     The Error Logging Class
    /// </summary>
    public class ErrorLogger
    {
        /// <summary>
        ///     The application Data path.
        /// </summary>
        private readonly String appDataPath;

        /// <summary>
        ///     The Directory in which the log file will be stored
        /// </summary>
        private String LogDirectory;


        /// <summary>
        ///     The application data path and Log Directory will be set here
        /// </summary>
        public ErrorLogger()
        {
            appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            LogDirectory = "ESSaver";
        }

        /// <summary>
        /// Same as the default constructor, but with a caller-chosen subfolder under the
        /// application data path.
        /// </summary>
        public ErrorLogger(String logDirectory)
        {
            appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            LogDirectory = logDirectory;
        }

        /// <summary>
        ///     The function to write the error log message to the errlog.txt file
        /// </summary>
        /// <param name="msg">Exception Message</param>
        /// <param name="stkTrace">Exception StackTrace</param>
        /// <param name="title">Error Message Title</param>
        /// <param name="log">If the log parameter is true, log will be written else log will not be written</param>
        public void WriteToErrorLog(String msg, String stkTrace, String title, Boolean log)
        {
            // When log is false, nothing is written.
            if (log)
                WriteToErrorLog(msg, stkTrace, title);
        }

        /// <summary>
        ///     The function to write the error log message to the errlog.txt file
        /// </summary>
        /// <param name="msg">Exception Message</param>
        /// <param name="stkTrace">Exception StackTrace</param>
        /// <param name="title">Error Message Title</param>
        public void WriteToErrorLog(String msg, String stkTrace, String title)
        {
            try
            {
                // CreateDirectory also creates the LogDirectory level under the application data
                // folder when it is missing.
                if (!Directory.Exists(appDataPath + String.Format("/{0}/Errors/", LogDirectory)))
                {
                    Directory.CreateDirectory(appDataPath + String.Format("/{0}/Errors/", LogDirectory));
                }

                if (File.Exists(appDataPath + String.Format("/{0}/Errors/errlog.txt", LogDirectory)))
                {
                    var errLogFile = new FileInfo(appDataPath + String.Format("/{0}/Errors/errlog.txt", LogDirectory));
                    // Files over 250,000,000 bytes are renamed with a time stamp, so the entry
                    // below starts a fresh errlog.txt. Smaller files keep growing.
                    if (errLogFile.Length > 250000000)
                    {
                        if (errLogFile.Exists)
                        {
                            // Build the new name for the log file from the current date and time
                            String newErrLogFileName = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString()
                                                       + DateTime.Now.Day.ToString() + DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString();

                            // Delete the file if it exists.  
                            try
                            {
                                // The stamp only has minute resolution, so an earlier rotated file
                                // can already hold this name. It is removed first so MoveTo does
                                // not fail on an existing target. Any error from the delete is
                                // ignored and MoveTo still runs.
                                File.Delete(appDataPath + String.Format("/{0}/Errors/", LogDirectory) + newErrLogFileName + "-errlog.txt");
                            }
                            catch (Exception)
                            {
                            }

                            // Rename the file  
                            errLogFile.MoveTo(appDataPath + String.Format("/{0}/Errors/", LogDirectory) + newErrLogFileName + "-errlog.txt");
                        }
                    }
                }

                // This opens the file and closes it at once without writing, which only makes sure
                // errlog.txt exists before the append below.
                var fs = new FileStream(appDataPath + String.Format("/{0}/Errors/errlog.txt", LogDirectory), FileMode.OpenOrCreate, FileAccess.ReadWrite);
                var s = new StreamWriter(fs);
                s.Close();
                fs.Close();

                // Append writes at the end of the file. Each call adds one five-line entry closed
                // by a separator line.
                var fs1 = new FileStream(appDataPath + String.Format("/{0}/Errors/errlog.txt", LogDirectory), FileMode.Append, FileAccess.Write);
                var s1 = new StreamWriter(fs1);
                s1.Write("Title: " + title + "\r\n");
                s1.Write("Message: " + msg + "\r\n");
                s1.Write("StackTrace: " + stkTrace + "\r\n");
                s1.Write("Date/Time: " + DateTime.Now + "\r\n");
                s1.Write("===========================================================================================\r\n");
                s1.Close();
                fs1.Close();
            }
            catch (Exception ex)
            {
                // Errors from creating, rotating or writing the log are caught here, so they do
                // not reach the caller.
                String exe = ex.Message;
            }
        }
    }
}
