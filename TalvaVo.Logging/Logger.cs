/*
 * Provides one process-wide log with level filtering, held in a single static instance. Create
 * builds the instance. The static Note, Debug, Warning and Error methods pass text through
 * WriteLog to an instance Write, and Dispose writes a final terminate entry and drops the
 * instance. Each entry becomes a tab-separated line of date and time, level tag and text, and is
 * added to an in-memory buffer. The whole buffer is appended to the file only once
 * MinimumLogWritePeriod seconds have passed since the last flush, or for the terminate entry.
 * Create, Dispose and Write all lock on typeof(Logger), and logging calls made before Create or
 * after Dispose do nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using System.Collections.Generic;

namespace TalvaVo.Logging
{
    #region LoggerException

    /// <summary>
    /// Reports failures to create or write the log. Write wraps an IOException raised while writing
    /// lines in it, and the constructor wraps it again to add the file path.
    /// </summary>
    public class LoggerException : Exception 
    {
        public LoggerException(String str) : base(str) { }
        public LoggerException(String str,Exception e) : base(str,e) { }
    }
    #endregion


    #region Logger Type
    /// <summary>
    /// Levels also serve as numeric thresholds: an entry is written when the logger's level is less
    /// than or equal to the entry's value. Full and Info share 1 and let everything through, while
    /// None (5) is above every public entry level and silences them all.
    /// </summary>
    public enum LoggerType
    {
        Full = 1,
        Info = 1,
        Debug = 2,
        Warning = 3,
        Error = 4,
        None = 5
    }
    #endregion


    #region Logger
    public class Logger
    {
        #region private attributes

        /// <summary>
        /// The single shared instance; while it is null, every logging call is ignored.
        /// </summary>
        private static Logger m_loggerInstance = null;
        public const string LOGGER_EXTENSION_DEF = ".log";
        /// <summary>
        /// Shared by the whole process; the number of seconds that must pass after a flush before
        /// buffered entries are appended again.
        /// </summary>
        private static double m_minimumLogPeriod = 5; //[s]

        private const int ENCODING_PL_CODEPAGE = 1250;
	    /// <summary>
	    /// Internal entry codes set above None, so they pass the level check of any logger except
	    /// None and map to their own tags in GetLogTypeString.
	    /// </summary>
	    private const int INITIALIZE_LOGGER = 6;
	    private const int TERMINATE_LOGGER = 7;

        private Encoding m_encoding;
        private LoggerType m_loggerType;
        private DateTime m_lastWriteTime;
        private String m_logFilePath;
        /// <summary>
        /// Formatted lines not yet appended to the file. The list is created only when the level is
        /// below None, which is the only case where Write gets past its level check.
        /// </summary>
        private List<String> m_logStringBuffer = null; //bufor na zapisy

        #endregion


        #region Konstruktor


        static Logger()
        {
            m_loggerInstance = null;
        }

        /// <summary>
        /// Stores the settings and resolves the file path. For any level below None it also creates
        /// the buffer and writes an INITIALIZE entry carrying the runtime version.
        /// </summary>
        private Logger(LoggerType loggerType, String logFileName, Encoding logEncoding)
        {
	        m_encoding = logEncoding;    //kodowanie pliku
	        m_loggerType = loggerType;
	        
            // A name that starts with a directory separator, or has ':' as its second character (a
            // drive letter such as C:), is used as given. Anything else, e.g. "app.log", is placed
            // in the application's base directory.
            if (logFileName.StartsWith(Path.DirectorySeparatorChar.ToString()) == true ||
                (logFileName.IndexOf(":") == 1))
            {
                m_logFilePath = logFileName;
            }
            else
            {
		        //logFileName nie zawiera sciezki, nalezy uzyc folderu aplikacji
                String path = AppDomain.CurrentDomain.BaseDirectory;
                m_logFilePath = Path.Combine(path,logFileName);
	        }
    	
	        //gdy nie dziennik, wtedy wpisz WERSJA .NET
            if(m_loggerType < LoggerType.None)
	        {
		        try
                {
                    m_logStringBuffer = new List<String>();
                    // MinValue makes the elapsed time very large, so the initialize entry below is
                    // flushed at once and any problem opening the file shows up during
                    // construction.
                    m_lastWriteTime = DateTime.MinValue;

                    // A null third argument cannot convert to Boolean, so this call resolves to
                    // the Exception overload of Write.
                    Write(INITIALIZE_LOGGER, ".NET Framework version=" + Environment.Version.ToString(), null);
                   
		        }
                catch(LoggerException e)
		        {
                    // Only LoggerException is wrapped to add the file path. Other exceptions, such
                    // as those raised while opening the StreamWriter, pass through unchanged.
                    throw new LoggerException("Błąd przy tworzeniu dostępu do pliku logu: '" + m_logFilePath + "' !", e);
		        }
	        }
        }
        #endregion


        #region statyczne Create(), Dispose()


        public static void Create(LoggerType loggerType)
        {
            // Uses the file name derived from the executable and code page 1250.
            Logger.Create(loggerType, Logger.GetDefaultLoggerFileName(), Encoding.GetEncoding(ENCODING_PL_CODEPAGE));
        }

        public static void Create(LoggerType loggerType, String logFileName)
        {
            Logger.Create(loggerType, logFileName, Encoding.GetEncoding(ENCODING_PL_CODEPAGE));
        }

        public static void Create(LoggerType loggerType, Encoding logEncoding)
        {
            Logger.Create(loggerType, Logger.GetDefaultLoggerFileName(), logEncoding);
        }

        /// <summary>
        /// Replaces any existing instance without disposing it, so the previous instance's buffered
        /// lines are not flushed here and no terminate entry is written for it.
        /// </summary>
        public static void Create(LoggerType loggerType, String logFileName, Encoding logEncoding)
        {
            //Blokuj do zwolnienia
            lock (typeof(Logger))
            {       
                m_loggerInstance = new Logger(loggerType, logFileName, logEncoding);
            }
        }


        public static void Dispose()
        {
            if (m_loggerInstance != null)
            {
                //Blokuj do zwolnienia
                lock (typeof(Logger))
                {
                    // Checked again inside the lock so that two concurrent calls cannot both write
                    // a terminate entry.
                    if (m_loggerInstance != null)
                    {
                        try
                        {
                            if (m_loggerInstance.m_loggerType < LoggerType.None)
                            {
                                // The terminate entry goes through the Exception overload, which
                                // flushes it and everything still buffered regardless of the
                                // minimum period.
                                m_loggerInstance.Write(TERMINATE_LOGGER, String.Empty, null);
                            }
                        }
                        catch (Exception) { }
                        finally
                        {
                            // Cleared even if the final write fails (its exceptions are swallowed
                            // above), so later logging calls become no-ops.
                            m_loggerInstance = null;
                        }
                    }
                }
            }
        }
        #endregion


        #region statyczna właściwość MinimumLogWritePeriod


        //[s]
        public static double MinimumLogWritePeriod
        {
            get
            {
                return Logger.m_minimumLogPeriod;
            }
            set
            {
                // Zero is allowed and makes every accepted entry flush immediately.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Wartość minimalna odstępów czasów zapisu do logu nie może być mniejsza od zera!");
                }
                else
                {
                    Logger.m_minimumLogPeriod = value;
                }
            }
        }


        #endregion


        #region Logging

        public static void Note(String str)
        {
            // Tagged INFO; written only when the logger level is Full or Info.
            Logger.WriteLog(LoggerType.Full, str);
        }

        public static void Note(String format,params object[] paramTab)
        {
            Logger.WriteLog(LoggerType.Full, format,paramTab);
        }


        public static void Debug(String str)
        {
            Logger.WriteLog(LoggerType.Debug, str);
        }

        public static void Debug(String str, Boolean test)
        {
            // Routes to the Boolean overload, which appends PASSED or NOT PASSED after the text.
            Logger.WriteLog(LoggerType.Debug, str, test);
        }

        public static void Debug(String format,params object[] paramTab)
        {
            Logger.WriteLog(LoggerType.Debug, format, paramTab);
        }

        
        public static void Warning(String str)
        {
            Logger.WriteLog(LoggerType.Warning, str);
        }

        public static void Warning(String format,params object[] paramTab)
        {
            Logger.WriteLog(LoggerType.Warning, format,paramTab);
        }


        public static void Error(String str)
        {
            Logger.WriteLog(LoggerType.Error, str);
        }

        public static void Error(String str, Exception ex)
        {
            // Adds the exception's message and stack trace as extra tab-separated fields.
            Logger.WriteLog(LoggerType.Error, str,ex);
        }

        /// <summary>
        /// A call with only a single string binds to the non-params overload instead, so only calls
        /// with format arguments go through String.Format.
        /// </summary>
        public static void Error(String format,params object[] paramTab)
        {
            Logger.WriteLog(LoggerType.Error, format,paramTab);
        }


        #endregion




        #region Metody prywatne

        /// <summary>
        /// Akcje logowania typu string
        /// </summary>
        /// <param name="logType">typ wpisu</param>
        /// <param name="str">tekst</param>
        private void Write(int logType, String str, Boolean test)
        {
	        // Level check: with a Warning logger (3), a Debug entry (2) is dropped and an Error
	        // entry (4) is kept.
	        if((int)m_loggerType<=logType)
	        {
                //blokada
                lock (typeof(Logger))
                {
                    //w buforze
                    StringBuilder newitem = new StringBuilder();

                    // Builds the line as date and time, tag, text, then the test result, separated
                    // by tabs.
                    newitem.Append(GetDateTimeString());
                    newitem.Append('\t');
                    newitem.Append(GetLogTypeString(logType));
                    newitem.Append('\t');
                    newitem.Append(str);
                    newitem.Append('\t');

                    if (test == true)
                    {
                        newitem.Append("PASSED");
                    }
                    else
                    {
                        newitem.Append("NOT PASSED");
                    }

                    m_logStringBuffer.Add(newitem.ToString());

                    // This overload has no terminate shortcut, so the line stays in the buffer
                    // until a call arriving at least the minimum period after the last flush
                    // writes it out.
                    TimeSpan countDown = DateTime.Now.Subtract(m_lastWriteTime);
                    if (countDown.TotalSeconds >= m_minimumLogPeriod)
                    {
                        //zapisz do pliku!
                        try
                        {
                            using (StreamWriter sw = new StreamWriter(m_logFilePath, true, this.m_encoding))
                            {
                                try
                                {
                                    // Each line is removed only after WriteLine returns, so lines
                                    // not reached when an IOException occurs remain in the list
                                    // for the next flush.
                                    while (m_logStringBuffer.Count > 0)
                                    {
                                        sw.WriteLine(m_logStringBuffer[0]);
                                        m_logStringBuffer.RemoveAt(0);
                                    }
                                }
                                catch (IOException e)
                                {
                                    throw new LoggerException("Write(): " + e.Message, e);
                                }
                            }
                        }
                        finally
                        {
                            // Updated even after a failed write, so a failure delays the next
                            // attempt by a full period.
                            m_lastWriteTime = DateTime.Now;
                        }
                    }
                }
             }
        }


        private void Write(int logType, String str, Exception exc)
        {
            if ((int)m_loggerType <= logType)
            {
                //blokada
                lock (typeof(Logger))
                {
                    //w buforze
                    StringBuilder newitem = new StringBuilder();

                    newitem.Append(GetDateTimeString());
                    newitem.Append('\t');
                    newitem.Append(GetLogTypeString(logType));
                    newitem.Append('\t');
                    newitem.Append(str);

                    // A null exception adds nothing, so the line ends right after the text with no
                    // trailing tab.
                    if (exc != null)
                    {
                        newitem.Append('\t');
                        newitem.Append(exc.Message);
                        newitem.Append('\t');
                        newitem.Append(exc.StackTrace);
                    }

                    m_logStringBuffer.Add(newitem.ToString());

                    TimeSpan countDown = DateTime.Now.Subtract(m_lastWriteTime);
                    // TERMINATE forces a flush. For example, with the default 5 s period, an entry
                    // made 2 s after the last flush stays buffered, but the terminate entry writes
                    // it out together with itself.
                    if ((logType == TERMINATE_LOGGER) || (countDown.TotalSeconds >= m_minimumLogPeriod))
                    {
                        //zapisz do pliku!
                        try
                        {
                            using (StreamWriter sw = new StreamWriter(m_logFilePath, true, this.m_encoding))
                            {
                                try
                                {
                                    while (m_logStringBuffer.Count > 0)
                                    {
                                        sw.WriteLine(m_logStringBuffer[0]);
                                        m_logStringBuffer.RemoveAt(0);
                                    }
                                }
                                catch (IOException e)
                                {
                                    throw new LoggerException("Write(): " + e.Message, e);
                                }
                            }
                        }
                        finally
                        {
                            m_lastWriteTime = DateTime.Now;
                        }
                    }
                }
            }

        }


        private String GetDateTimeString()
        {
            DateTime dt = DateTime.Now;
            StringBuilder str = new StringBuilder();

            // The date and time formats come from the current culture.
            str.Append(dt.ToShortDateString());
            str.Append(' ');
            str.Append(dt.ToLongTimeString());

            return str.ToString();
        }


        private static String GetDefaultLoggerFileName()
        {
            try
            {
                String path = Process.GetCurrentProcess().MainModule.FileName;
                // For a module named prog.exe this gives prog.log in the same folder. If the path
                // has no '.', LastIndexOf returns -1, Substring throws, and the fallback name is
                // used.
                int ind = path.LastIndexOf('.');

                String capPath = path.Substring(0, ind);
                return capPath + Logger.LOGGER_EXTENSION_DEF;
            }
            catch (Exception)
            {
                // A relative name, so the constructor places it in the application base directory.
                return "logger.log";
            }
        }


        private String GetLogTypeString(int logType)
        {
            switch (logType)
            {
                // Full and Info share the value 1, so both print INFO.
                case (int)LoggerType.Full:
                    return "INFO";

                case (int)LoggerType.Debug:
                    return "DEBUG";

                case (int)LoggerType.Warning:
                    return "WARNING";

                case (int)LoggerType.Error:
                    return "ERROR";

                case INITIALIZE_LOGGER:
                    return "INITIALIZE";

                case TERMINATE_LOGGER:
                    return "TERMINATE";

                default:
                    // Write does not catch this, so it passes on to Write's caller.
                    throw new LoggerException("Nieprawidłowy typ logu!");
            }
        }


        private static void WriteLog(LoggerType logType, String str, Boolean test)
        {
            // A missing instance means the call is silently dropped. Any exception from Write,
            // including LoggerException, is swallowed, so write errors never reach the caller.
            if (m_loggerInstance != null)
            {
                try
                {
                    m_loggerInstance.Write((int)logType, str, test);
                }
                catch (Exception) { }
            }
        }

        private static void WriteLog(LoggerType logType, String str)
        {
            if (m_loggerInstance != null)
            {
                try
                {
                    // The null third argument selects the Exception overload, so these entries
                    // carry no extra fields.
                    m_loggerInstance.Write((int)logType, str, null);
                }
                catch (Exception) { }
            }
        }

        private static void WriteLog(LoggerType logType, String str,Exception ex)
        {
            if (m_loggerInstance != null)
            {
                try
                {
                    m_loggerInstance.Write((int)logType, str, ex);
                }
                catch (Exception) { }
            }
        }

        private static void WriteLog(LoggerType logType, String format, params object[] paramTab)
        {
            if (m_loggerInstance != null)
            {
                // Formatting runs outside the try block, so a malformed or null format throws to
                // the caller, unlike write errors, which are swallowed.
                String str = String.Format(format, paramTab);

                try
                {
                    m_loggerInstance.Write((int)logType, str, null);
                }
                catch (Exception) { }
            }
        }
        #endregion
    }
    #endregion
}
