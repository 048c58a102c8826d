/*
 * Carries the text offered to BeforeOkDialogResult handlers. FirstValue is read-only, while Cancel
 * can be set to keep the dialog open.
 */
#region Using directives


#endregion

namespace TalvaVo.Windows.Components.EditDialogs
{
	public class SingleValueOkDialogResultEventArgs
	{
		private bool cancel;
		private object firstValue;

		/// <summary>
		/// Cancel starts false, so the dialog closes unless a handler sets it.
		/// </summary>
		public SingleValueOkDialogResultEventArgs( object firstValue )
			: this( firstValue, false )
		{
		}

		public SingleValueOkDialogResultEventArgs( object firstValue, bool cancel )
		{
			this.cancel = cancel;
			this.firstValue = firstValue;
		}

		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}

		public object FirstValue
		{
			get
			{
				return firstValue;
			}
		}

	}
}
