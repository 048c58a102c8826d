/*
 * Keeps FCommunity objects for a Communities XML root, serializes each one as a Community element,
 * and frees them through Dispose.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [XmlRoot(ElementName="Communities")]
    public class FCommunityCollection
    {
        private List<FCommunity> _listOfCommunity;

        /// <summary>
        /// List of FCommunity objects
        /// </summary>
        [XmlElement(ElementName = "Community")]
        public List<FCommunity> ListOfCommunity
        {
            get { return _listOfCommunity; }
            set { _listOfCommunity = value; }
        }

        /// <summary>
        /// Constructor initializes list of FCommunity objects.
        /// </summary>
        public FCommunityCollection()
        {
            _listOfCommunity = new List<FCommunity>();
        }

        #region IDisposable Members

        /// <summary>
        /// Free memory
        /// </summary>
        public void Dispose()
        {
            // No null check guards the list here, so it must still be set when Dispose runs;
            // afterwards it is null and ListOfCommunity returns null. The class does not list
            // IDisposable, so callers invoke Dispose directly rather than through a using block.
            for (int i = 0; i < _listOfCommunity.Count; i++)
            {
                _listOfCommunity[i].Dispose();
            }
            _listOfCommunity.Clear();
            _listOfCommunity = null;
        }

        #endregion
    }
}
