/*
 * Logging contract with four message kinds, where error has an overload that also takes the
 * exception.
 */
using System;

namespace SwdeLib.Log
{
    public interface ILogger
    {
        void debug(string message);
        void error(string message);
        void error(string message, Exception ex);
        void note(string message);
        void warn(string message);
    }
}
