/*
 * Writes leveled messages to one text file per day in a shared logs folder, each tagged with the
 * calling type and method. The static constructor fixes the folder, creates it, and reads the
 * level from logger.properties in that folder, or writes that file with the default level when it
 * is missing. Log compares the message level with the current one, finds the caller from the stack
 * and appends a line; when appending fails, the error goes to the Windows event log instead.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Windows.Forms;
using System.Reflection;

namespace TelraRen
{
    public class Logger
    {
        private static string logDirectory;
        private static LogLevel currentLevel;

        static Logger()
        {
            // ERROR stays unless the properties file names another known level; an unrecognized
            // value leaves it as is.
            currentLevel = LogLevel.ERROR;

            logDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + Preferences.ApplicationDataFolderName + @"\logs";

            if (!Directory.Exists(logDirectory))
            {
                Directory.CreateDirectory(logDirectory);
            }

            string loggerProperties = logDirectory + @"\logger.properties";

            if (File.Exists(loggerProperties))
            {
                TextReader tr = new StreamReader(loggerProperties);

                string line;
                while ((line = tr.ReadLine()) != null)
                {
                    // Only the key log_level counts, compared case-insensitively, and its value is
                    // matched in upper case against the level names, so "log_level=info" selects
                    // INFO.
                    if (line.Contains("="))
                    {
                        string[] splitted = line.Split('=');
                        if (splitted.Length != 2) { break; }

                        if (splitted[0].ToLower() == "log_level")
                        {
                            if (splitted[1].ToUpper() == LogLevel.OFF.ToString())
                            {
                                currentLevel = LogLevel.OFF;
                            }
                            if (splitted[1].ToUpper() == LogLevel.INFO.ToString())
                            {
                                currentLevel = LogLevel.INFO;
                            }
                            if (splitted[1].ToUpper() == LogLevel.WARNING.ToString())
                            {
                                currentLevel = LogLevel.WARNING;
                            }
                            if (splitted[1].ToUpper() == LogLevel.ERROR.ToString())
                            {
                                currentLevel = LogLevel.ERROR;
                            }
                        }
                    }
                }
                tr.Close();
            }
            else
            {
                // With no file present the current default is written, giving a line such as
                // log_level=ERROR that can be edited by hand.
                TextWriter tw = new StreamWriter(loggerProperties);
                tw.WriteLine("log_level=" + currentLevel);
                tw.Close();
            }
        }

        public static LogLevel CurrentLogLevel
        {
            get
            {
                return currentLevel;
            }

            set
            {
                currentLevel = value;
            }
        }


        public static void Log(string message)
        {
            Log(message, LogLevel.INFO);
        }

        public static void Log(string message, LogLevel level)
        {
            // A message is written when the current level is greater than or equal to its level in
            // the LogLevel ordering; Log(string) uses INFO.
            if (currentLevel >= level)
            {
                //fetch the stacktrace; the caller is the first frame outside the logger
                StackTrace stackTrace = new StackTrace(0, true);
                // Frame 0 is this method, and frames are skipped while they belong to Logger, so
                // calls through Log(string) or LogException still report their own caller.
                int frame = 1;
                while (stackTrace.GetFrame(frame).GetMethod().DeclaringType == typeof(Logger))
                    frame++;
                MethodBase method = stackTrace.GetFrame(frame).GetMethod();
                // Constructors show as Type:TypeConstructor instead of .ctor, so a call from a Foo
                // constructor gives Foo:FooConstructor.
                string identifier = method.DeclaringType.Name + ":" + (method.IsConstructor ? method.DeclaringType.Name + "Constructor" : method.Name);

                DateTime time = DateTime.Now;

                //check if the directory exist (it should not be deleted but you never know -- this is a critical workaround)
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }

                //if no logfile of this day exists create it first
                string logFileName = string.Format("{0}\\{1:dd.MM.yyyy}.log", logDirectory, time, identifier);
                // The name uses the day.month.year of the current time, so all entries of one day
                // share one file, which is first created empty.
                if (!File.Exists(logFileName))
                {
                    FileStream fileStream = File.Create(logFileName);
                    fileStream.Close();
                }

                //do the actual logging
                try
                {
                    StreamWriter streamWriter = File.AppendText(logFileName);
                    // Each entry is one line of the form [timestamp][level][Type:Method] message,
                    // though a message with line breaks spans several lines.
                    streamWriter.WriteLine(string.Format("[{0:dd.MM.yyyy HH:mm:ss}][{1}][{2}] {3}", time, level, identifier, message));
                    streamWriter.Flush();
                    streamWriter.Close();
                }
                //if logging to the file fails, report it to the event log
                catch (Exception ex)
                {
                    // Event id 100 marks failures of the file log itself.
                    LogEvent(string.Format("Ecxeption in logging.\n\nMessage: {0}\n\nStack Trace: {1}", ex.Message, ex.StackTrace), EventLogEntryType.Error, 100);
                }
            }
        }

        /// <summary>
        /// Registers the event source in the Application log on first use; any exception, including
        /// one from creating the source, yields false instead of being thrown.
        /// </summary>
        public static bool LogEvent(string messsage, EventLogEntryType type, int code)
        {
            String sSource;
            sSource = "Qualemex";
            try
            {
                if (!EventLog.SourceExists(sSource))
                {
                    EventLog.CreateEventSource(sSource, "Application");
                }
                EventLog.WriteEntry(sSource, messsage, type, code);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void LogException(string description, Exception ex)
        {
            // Folds the description, exception message and stack trace into one ERROR entry.
            Log(string.Format("{0}\n\nMessage: {1}\n\nStack Trace: {2}", description, ex.Message, ex.StackTrace), LogLevel.ERROR);
        }
    }
}
