/*
 * Holds the protSite entries, each serialized as a repeated element. The list is created empty,
 * and Dispose disposes every entry before it clears and drops the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Informacje dotyczące zlokalizowania obszaru/stanowiska w ramach ochrony prawnej obszaru
    /// </summary>
    [Serializable()]
    [XmlRoot("arodProtSite")]
    public class ArodProtSite : IDisposable
    {
        private List<ProtSite> _listOfProtSite;

        /// <summary>
        /// Rodzaj ochrony prawnej
        /// </summary>
        [XmlElement("protSite")]
        public List<ProtSite> ListOfProtSite
        {
            get { return _listOfProtSite; }
            set { _listOfProtSite = value; }
        }

        public ArodProtSite()
            : base()
        {
            // The list starts empty, not null, so the serializer and callers can append to it
            // without a null check.
            this._listOfProtSite = new List<ProtSite>();
        }

        public void Dispose() {
            #region Disposing ListOfProtSite
            if (_listOfProtSite != null)
            {
                for (int i = 0; i < _listOfProtSite.Count; i++)
                {
                    _listOfProtSite[i].Dispose();
                }

                _listOfProtSite.Clear();
                // After this, repeated Dispose calls do nothing because the null check fails.
                _listOfProtSite = null;
            }
            #endregion
        }
    }
}
