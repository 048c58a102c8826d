/*
 * Root of the forest data, holding one communities element followed by repeated subareaData
 * elements; the constructor creates both empty. Dispose disposes every subarea item first, then
 * the community collection, and nulls both references. After that both properties return null, and
 * a second Dispose call does nothing.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "forestData")]
    public class ForestData : IDisposable
    {
        private List<SubareaData> _listOfSubareaData;
        private FCommunityCollection _listOfCommunities;

        /// <summary>
        /// Lista obiektów typu "Community"
        /// </summary>
        [XmlElement(ElementName = "communities")]
        public FCommunityCollection FCommunity
        {
            get { return _listOfCommunities; }
            set { _listOfCommunities = value; }
        }

        /// <summary>
        /// Lista obiektów typu "SubareaData"
        /// </summary>
        [XmlElement(ElementName = "subareaData")]
        public List<SubareaData> ListOfSubareaData
        {
            get
            {
                return _listOfSubareaData;
            }
            set
            {
                _listOfSubareaData = value;
            }
        }

        public ForestData()
        {
            _listOfCommunities = new FCommunityCollection();
            _listOfSubareaData = new List<SubareaData>();
        }

        public void Dispose()
        {
            if (_listOfSubareaData != null)
            {
                // Every item must be non-null at this point.
                for (int i = 0; i < _listOfSubareaData.Count; i++)
                {
                    _listOfSubareaData[i].Dispose();
                }
                _listOfSubareaData.Clear();
                _listOfSubareaData = null;
            }
            if (_listOfCommunities != null)
            {
                _listOfCommunities.Dispose();
                _listOfCommunities = null;
            }
        }
    }
}
