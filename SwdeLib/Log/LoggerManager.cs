/*
 * Single process-wide logger that forwards each debug, note, warn and error message to every
 * registered ILogger in registration order. Registration, removal and forwarding all take one
 * static lock. A message therefore goes to a fixed set of loggers, and calls from different
 * threads are serialized.
 */
using System;
using System.Collections.Generic;

namespace SwdeLib.Log {
	public class LoggerManager : ILogger {
		private LoggerManager() {
			registeredLoggers = new List<ILogger>();
		}

		public void debug(string message) {
			lock (syncRoot) {
				for (int i = 0; i < registeredLoggers.Count; i++) {
					registeredLoggers[i].debug(message);
				}
			}
		}

		public void error(string message) {
			lock (syncRoot) {
				for (int i = 0; i < registeredLoggers.Count; i++) {
					registeredLoggers[i].error(message);
				}
			}
		}

		public void error(string message, Exception ex) {
			lock (syncRoot) {
				for (int i = 0; i < registeredLoggers.Count; i++) {
					registeredLoggers[i].error(message, ex);
				}
			}
		}

		/// <summary>
		/// Double-checked creation on the shared lock: the first caller creates the instance, and
		/// later callers skip locking once it exists.
		/// </summary>
		public static LoggerManager getInstance() {
			if (instance == null) {
				lock (syncRoot) {
					if (instance == null) {
						instance = new LoggerManager();
					}
				}
			}
			return instance;
		}

		public void note(string message) {
			lock (syncRoot) {
				for (int i = 0; i < registeredLoggers.Count; i++) {
					registeredLoggers[i].note(message);
				}
			}
		}

		/// <summary>
		/// The same logger can be registered twice and then receives each message twice.
		/// </summary>
		public void registerLogger(ILogger logger) {
			lock (syncRoot) {
				registeredLoggers.Add(logger);
			}
		}

		public void warn(string message) {
			lock (syncRoot) {
				for (int i = 0; i < registeredLoggers.Count; i++) {
					registeredLoggers[i].warn(message);
				}
			}
		}

        public void unregisterAllLoggers()
        {
			if (registeredLoggers.Count > 0)
            {
                lock (syncRoot){
                    registeredLoggers.Clear();
                }
            }
        }

		/// <summary>
		/// Removes one registration and returns false if the logger was not registered.
		/// </summary>
		public bool unregisterLogger(ILogger logger) {
			lock (syncRoot) {
				return registeredLoggers.Remove(logger);
			}
		}

		private static LoggerManager instance = null;
		private static readonly object syncRoot = new object();
		private List<ILogger> registeredLoggers;
	}
}
