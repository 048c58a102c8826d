using System;

namespace SwdeLib.Errors
{
    /// <summary>
    /// Wyjątek rzucany w przypadku wystąpienia problemów z importem danych 
    /// SWDE. Często obudowuje informacje o wyjątku DbErrorException. 
    /// </summary>
    public class SwdeImportException : System.Exception
    {
        public SwdeImportException(String arg0)
            : base(arg0)
        {
        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so its details reach the caller.
        /// </summary>
        public SwdeImportException(String arg0, System.Exception arg1)
            : base(arg0, arg1)
        {
        }

        private static readonly long serialVersionUID = 100010002L;
    }
}
