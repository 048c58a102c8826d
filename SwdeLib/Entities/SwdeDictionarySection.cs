namespace SwdeLib.Entities {
/// <summary>
/// Klasa służąca do obsługi sekcji SD zawierającej pozostałe dane.
/// </summary>
public class SwdeDictionarySection : SwdeSection
{
	/// <summary>
	/// Fixes the section type to SD; all state lives in the base section.
	/// </summary>
	public SwdeDictionarySection(SwdeDocument document)
		:base(document, SwdeSectionType.SD)
	{
		// Nic tu nie zdziałasz!
	}
}
}
