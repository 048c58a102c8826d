/*
 * Common base for point geometries; it only passes the type on.
 */
namespace SwdeLib.Entities
{
    public abstract class SwdeGeoPointBase : SwdeGeoObject
    {
        protected SwdeGeoPointBase(SwdeGeoObjectType geoType) : base(geoType)
        {

        }
    }
}
