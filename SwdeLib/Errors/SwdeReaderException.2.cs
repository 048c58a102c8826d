/*
 * An exception for SWDE reading failures. Along with the message and inner exception, it keeps the
 * line number passed by the code that throws it, which getLineNumber returns.
 */
using System;

namespace SwdeLib.Errors
{
    public class SwdeReaderException : Exception
    {
        private static readonly long serialVersionUID = 100010001L;

        private int lineNumber;
        public SwdeReaderException(string message, int lineNumber, Exception innerEx) : base(message, innerEx)
        {
            this.lineNumber = lineNumber;
        }

        public int getLineNumber()
        {
            return lineNumber;
        }
    }
}
