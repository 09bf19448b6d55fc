/*
 * Logs a caught exception, skips a switched-off entry, then prints the error log's path and text.
 */
using System;
using System.IO;

// With no argument, the path read at the end must match the folder that the default constructor
// uses.
String logDirectory = args.Length > 0 ? args[0] : "ESSaver";
var logger = args.Length > 0 ? new ErrorLogger.ErrorLogger(logDirectory) : new ErrorLogger.ErrorLogger();

try
{
    throw new InvalidOperationException("Something went wrong");
}
catch (Exception exception)
{
    logger.WriteToErrorLog(exception.Message, exception.StackTrace, "Example error");
}

logger.WriteToErrorLog("Not written", "", "Switched off", false);

String path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), logDirectory, "Errors", "errlog.txt");
Console.WriteLine(path);
Console.Write(File.ReadAllText(path));
