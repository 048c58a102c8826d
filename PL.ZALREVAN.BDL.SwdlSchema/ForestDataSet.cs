/*
 * The root of the serialized document: a forestDataSet element that holds a data description and
 * the data itself. Both are created in the constructor, so a new instance serializes with both
 * children present, and Dispose passes disposal on to each.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Klasa is root element of xml structure.
    /// </summary>
    [Serializable()]
    [XmlRoot("forestDataSet")]
    public class ForestDataSet : IDisposable
    {
        private ForestDataDesc _forestDataDesc;

        private ForestData _forestData;


        /// <summary>
        /// Opis partii danych
        /// </summary>
        [XmlElement("forestDataDesc")]
        public ForestDataDesc ForestDataDesc
        {
            get { return _forestDataDesc; }
            set { _forestDataDesc = value; }
        }

        /// <summary>
        /// Partia danych
        /// </summary>
        [XmlElement("forestData")]
        public ForestData ForestData
        {
            get { return _forestData; }
            set { _forestData = value; }
        }

        public ForestDataSet()
            : base()
        {
            this._forestDataDesc = new ForestDataDesc();
            this._forestData = new ForestData();
        }

        public void Dispose()
        {
            // Each child is disposed only when Utils.ObjectEqualNull returns false for it, and the
            // references themselves are kept.
            if (!Utils.ObjectEqualNull(this._forestDataDesc)) this._forestDataDesc.Dispose();
            if (!Utils.ObjectEqualNull(this._forestData)) this._forestData.Dispose();
        }
    }
}
