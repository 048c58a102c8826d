/*
 * A process-wide logger that forwards every debug, note, warn and error call to each logger
 * registered with it, and is itself an ILogger. The single instance is created lazily by
 * getInstance, and the constructor is private, so callers only reach it through that method. One
 * static lock covers instance creation, registration, removal and each fan-out loop, so a message
 * is never delivered while the list is being changed.
 */
using SwdeLib.Utils;
using System;
using System.Collections.Generic;

namespace SwdeLib.Log
{
    public class LoggerManager: ILogger
    {
        private static LoggerManager instance = null;

        private static readonly object syncRoot = new Object();

        private List<ILogger> registeredLoggers;

        public void debug(string message)
        {
            lock (syncRoot)
            {
                // Loggers receive the message in registration order; an exception thrown by one
                // ends the loop, so later loggers miss that message.
                for (int i = 0; i < registeredLoggers.Count; i++)
                {
                    registeredLoggers[i].debug(message);
                }
            }
        }

        public void error(string message)
        {
            lock (syncRoot)
            {
                for (int i = 0; i < registeredLoggers.Count; i++)
                {
                    registeredLoggers[i].error(message);
                }
            }
        }

        public void error(string message, Exception ex)
        {
            lock (syncRoot)
            {
                for (int i = 0; i < registeredLoggers.Count; i++)
                {
                    registeredLoggers[i].error(message, ex);
                }
            }
        }

        /// <summary>
        /// The outer null test skips locking once the instance exists; the inner test stops two
        /// threads that both saw null from each creating one.
        /// </summary>
        public static LoggerManager getInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new LoggerManager();
                    }
                }
            }

            return instance;
        }

        public void note(string message)
        {
            lock (syncRoot)
            {
                for (int i = 0; i < registeredLoggers.Count; i++)
                {
                    registeredLoggers[i].note(message);
                }
            }
        }

        private LoggerManager()
        {
            registeredLoggers = new List<ILogger>();
        }

        public void registerLogger(ILogger logger)
        {
            lock (syncRoot)
            {
                // There is no duplicate check, so a logger registered twice receives each message
                // twice.
                registeredLoggers.Add(logger);
            }
        }

        public void warn(string message)
        {
            lock (syncRoot)
            {
                for (int i = 0; i < registeredLoggers.Count; i++)
                {
                    registeredLoggers[i].warn(message);
                }
            }
        }

        public void unregisterAllLoggers()
        {
            if (registeredLoggers.Count > 0)
            {
                lock (syncRoot)
                {
                    registeredLoggers.Clear();
                }
            }
        }

        public bool unregisterLogger(ILogger logger)
        {
            lock (syncRoot)
            {
                // List.Remove drops only the first matching entry and returns false when the
                // logger was not registered.
                return registeredLoggers.Remove(logger);
            }
        }
    }
}
