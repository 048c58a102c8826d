/*
 * Exception for a failed parcel item update that carries a WasHandled flag, which stays false
 * unless the two-argument constructor sets it.
 */
using System;

namespace TalvaVo.ForesTax.ParcelList
{
	public class ParcelItemUpdateException : System.Exception
	{

		private bool wasHandled;

		public ParcelItemUpdateException(string message) : this(message, false)
		{}

		public ParcelItemUpdateException(string message, bool wasHandled) : base(message)
		{
			this.wasHandled = wasHandled;
		}

		public bool WasHandled
		{
			get { return wasHandled; }
		}

	}
}
