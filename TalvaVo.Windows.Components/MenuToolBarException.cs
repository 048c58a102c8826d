/*
 * Exception type whose constructors pass their message, and an optional inner exception, straight
 * to the base Exception.
 */
using System;

namespace TalvaVo.Windows.Components
{
	public class MenuToolBarException : Exception
	{
		/// <summary>
		/// Uses an empty message instead of the base class's default text.
		/// </summary>
		public MenuToolBarException() : base(String.Empty)
		{

		}

		public MenuToolBarException ( string msg ) : base ( msg )
		{

		}

		public MenuToolBarException ( string msg, Exception e ) : base ( msg, e )
		{

		}
	}
}
