using System;

namespace SwdeLib.Events
{
	/// <summary>
	/// Klasa argumentów zdarzenia raportującego o postępie.
	/// </summary>
	public class ProgressEventArgs
	{
		/// <summary>
		/// Tekstowy komunikat o postępie.
		/// </summary>
		private String progressInfo;
		/// <summary>
		/// Procent zrealizowanego zadania.
		/// </summary>
		private int progressPercent;

		/// <summary>
		/// Konstruktor postępu.
		/// </summary>
		public ProgressEventArgs(int percent, String info)
		{
			// The percent is stored as given; no range check keeps it within 0-100.
			this.progressInfo = info;
			this.progressPercent = percent;
		}

		/// <summary>
		/// Zwraca informację o aktualnym etapie procedury importu / eksportu.
		/// </summary>
		public String getProgressInfo()
		{
			return this.progressInfo;
		}
		/// <summary>
		/// Zwraca procent zrealizowanej procedury importu / eksportu.
		/// </summary>
		public int getProgressPercent()
		{
			return this.progressPercent;
		}
	}
}
