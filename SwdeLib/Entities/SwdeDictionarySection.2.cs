namespace SwdeLib.Entities
{
	/// <summary>
	/// Sekcja przestrzeni nazw z definicjami opisowymi i nieusystematyzowanymi kodami.
	/// </summary>
	/// <remarks>
	/// Sekcja ta pozbawiona jest jakiejkolwiek zawartości i pozostaje tylko na wypadek
	/// ewentualnej przyszłej rozbudowy standardu SWDE.
	/// </remarks>
	public class SwdeDictionarySection : SwdeSection
	{
		/// <summary>
		/// Konstruktr nowej sekcji słownikowej.
		/// </summary>
		public SwdeDictionarySection(SwdeDocument document) : base(document, SwdeSectionType.SD)
		{
		}
	}
}
