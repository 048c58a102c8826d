using System;

namespace TalvaVo.Events
{
	/// <summary>Handler of a progress change of a long-running operation.</summary>
	public delegate void ProgressChangeEventHandler(object sender, ProgressChangeEventArgs e);

	/// <summary>
	/// Progress of a long-running operation: the current value out of a maximum, and a text telling the step.
	/// </summary>
	public class ProgressChangeEventArgs : EventArgs
	{
		/// <summary>Create a progress starting at 0 of the given maximum</summary>
		/// <param name="maximum">The value that means the operation is complete</param>
		public ProgressChangeEventArgs(int maximum)
		{
			ProgressMaximum = maximum;
		}

		/// <summary>The current value (0..ProgressMaximum)</summary>
		public int ProgressValue { get; set; }

		/// <summary>The value that means the operation is complete</summary>
		public int ProgressMaximum { get; set; }

		/// <summary>Text telling the current step</summary>
		public string ProgressInfo { get; set; } = "";

		/// <summary>The current value in percent of the maximum (0 when the maximum is 0)</summary>
		public int ProgressPercent
		{
			get { return ProgressMaximum == 0 ? 0 : (int)(100L * ProgressValue / ProgressMaximum); }
		}
	}
}
