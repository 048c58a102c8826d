/*
 * Reading error that carries, besides the message and an optional inner exception, the position in
 * the input where reading failed, which getLineNumber returns.
 */
using System;

namespace SwdeLib.Errors {

/// <summary>
/// Wyjątek zgłaszany w przypadku wystąpienia błędów czytania SWDE.
/// </summary>
public class SwdeReaderException : Exception {	
	private int lineNumber;
	
	public SwdeReaderException(String message, int lineNumber)
		:this(message, lineNumber, null)
	{
	}

	public SwdeReaderException(String message,
		int lineNumber, Exception innerEx)
		:base(message, innerEx)
	{
		this.lineNumber = lineNumber;
	}
	
	public int getLineNumber()
	{
		return lineNumber;
	}
	
	private static readonly long serialVersionUID = 100010001L;
}
}
