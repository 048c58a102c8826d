/*
 * Maps one community record to XML. Each of the five properties reads and writes through an
 * XmlString wrapper, which normalizes null, DBNull and empty-text input when a value is assigned.
 * The four code wrappers are non-nullable and turn such input into an empty string, while the name
 * wrapper turns it into null. So after CountyCd = DBNull.Value and CommunityName = "",
 * XmlSerializer writes an empty CountyCd element and leaves CommunityName out.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "Community")]
    public class FCommunity : IDisposable
    {
        private XmlString countyCd;
        private XmlString districtCd;
        private XmlString municipalityCd;
        private XmlString communityCd;
        private XmlString communityName;

        /// <summary>
        /// Type = typeof(string) makes the serializer treat the object value as text, so a value
        /// read from XML arrives in this setter as a string.
        /// </summary>
        [XmlElement(ElementName = "CountyCd", Type = typeof(string))]
        public object CountyCd
        {
            get { return countyCd.Value; }
            set { countyCd.Value = value; }
        }

        [XmlElement(ElementName = "DistrictCd", Type = typeof(string))]
        public object DistrictCd
        {
            get { return districtCd.Value; }
            set { districtCd.Value = value; }
        }

        [XmlElement(ElementName = "MunicipalityCd", Type = typeof(string))]
        public object MunicipalityCd
        {
            get { return municipalityCd.Value; }
            set { municipalityCd.Value = value; }
        }

        [XmlElement(ElementName = "CommunityCd", Type = typeof(string))]
        public object CommunityCd
        {
            get { return communityCd.Value; }
            set { communityCd.Value = value; }
        }

        [XmlElement(ElementName = "CommunityName", Type = typeof(string))]
        public object CommunityName
        {
            get { return communityName.Value; }
            set { communityName.Value = value; }
        }

        public FCommunity()
        {
            this.countyCd = new XmlString(false);
            this.districtCd = new XmlString(false);
            this.municipalityCd = new XmlString(false);
            this.communityCd = new XmlString(false);
            this.communityName = new XmlString(true);
        }
        /// <summary>
        /// Nothing to release, because XmlString holds no disposable state.
        /// </summary>
        public void Dispose()
        { }
    }
}
