using System;

namespace SwdeLib.Log
{
	/// <summary>
	/// Interfejs obsługiwania komunikatów związanych z procesem importu.
	/// </summary>
	public interface ILogger
	{
		void debug(String message);
		void error(String message);
		/// <summary>
		/// Takes the exception along with the message, so its details can be logged too.
		/// </summary>
		void error(String message, Exception ex);
		void note(String message);
		void warn(String message);
	}
}
