/*
 * Base for geometry objects, holding a geometry type fixed at construction. toString shows that
 * type's code.
 */
namespace SwdeLib.Entities
{
    public abstract class SwdeGeoObject
    {
        private readonly SwdeGeoObjectType geoType;

        protected SwdeGeoObject(SwdeGeoObjectType geoType)
        {
            this.geoType = geoType;
        }

        public SwdeGeoObjectType getGeoType()
        {
            return geoType;
        }

        public virtual string toString()
        {
            return string.Format("GeoObiekt(typ={0})", geoType.getCode());
        }
    }
}
