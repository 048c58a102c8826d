/*
 * Exception subclass whose two constructors forward a message, and optionally a causing exception,
 * to the base Exception.
 */
using System;

namespace TalvaVo.Configuration.IO
{
    public class ConfigurationIOException : Exception
    {
        public ConfigurationIOException(string message) : base(message)
        {
        }

        /// <summary>
        /// The wrapped exception stays reachable through InnerException, along with its own stack
        /// trace.
        /// </summary>
        public ConfigurationIOException(string message, Exception innerEx) : base(message, innerEx)
        {
        }
    }

}
