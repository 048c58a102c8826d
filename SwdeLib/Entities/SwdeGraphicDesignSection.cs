namespace SwdeLib.Entities {
/// <summary>
/// Klasa służąca do obsługi sekcji SG zawierającej dane geometryczne.
/// </summary>
public class SwdeGraphicDesignSection : SwdeSection
{
	/// <summary>
	/// Fixes the section type to SG; all state lives in the base section.
	/// </summary>
	public SwdeGraphicDesignSection(SwdeDocument document)
		:base(document, SwdeSectionType.SG)
	{
		// Nic tu nie zdziałasz!
	}
}
}
