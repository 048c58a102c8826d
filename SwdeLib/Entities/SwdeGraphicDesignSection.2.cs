/*
 * A section of type SG that stores nothing beyond what SwdeSection holds.
 */
namespace SwdeLib.Entities
{
    public class SwdeGraphicDesignSection : SwdeSection
    {
        public SwdeGraphicDesignSection(SwdeDocument document)
            : base(document, SwdeSectionType.SG)
        {
        }
    }
}
