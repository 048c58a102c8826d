/*
 * Declares an empty sealed class whose only member is a public parameterless constructor.
 */
namespace TalvaVo.ForesTax.Data
{
    public sealed class ForesTaxArodesUtils
    {
        public ForesTaxArodesUtils()
        {
        }
    }
}
