/*
 * Defines the two parcel check modes, with fixed numeric values.
 */
namespace TalvaVo.ForesTax.ParcelList
{
    public enum ParcelCheckMode
    {
        /// <summary>
        /// Value zero, so it is the default for unset variables.
        /// </summary>
        Standard = 0,
        Swde =1
    }
}
