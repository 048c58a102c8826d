/*
 * Carries an SWDE import failure message, optionally with the underlying exception as its cause.
 */
using System;

namespace SwdeLib.Errors
{
    public class SwdeImportException : Exception
    {
        private static readonly long serialVersionUID = 100010002L;

        public SwdeImportException(String arg0) : base(arg0)
        {
        }

        public SwdeImportException(String arg0, Exception arg1) : base(arg0, arg1)
        {
        }
    }
}
