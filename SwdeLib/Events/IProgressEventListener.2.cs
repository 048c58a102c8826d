namespace SwdeLib.Events
{
	/// <summary>
	/// Interfejs odbiorcy zdarzenia postępu.
	/// </summary>
	public interface IProgressEventListener
	{
		/// <summary>
		/// Metoda wywoływania przy każdorazowej emisji zdarzenia postępu.
		/// </summary>
		void eventHandle(System.Object sender, ProgressEventArgs eventArgs);
	}
}
