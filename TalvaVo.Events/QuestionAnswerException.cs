using System;

namespace TalvaVo.Events
{
	/// <summary>
	/// Exception thrown when the answer interface is stumped
	/// </summary>
	public class QuestionAnswerException : Exception
	{
		/// <summary>Create a new exception</summary>
		/// <param name="message">The exception message</param>
		public QuestionAnswerException(string message) : base(message) {}
		
		/// <summary>Create a new exception</summary>
		/// <param name="message">The exception message</param>
		/// <param name="e">An inner exception that caused this exception</param>
		public QuestionAnswerException(string message, Exception e) : base(message, e) {}
	}
}
