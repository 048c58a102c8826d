/*
 * Holds ParcelLandUse items under a ParcelsLandUse root, writing each one as a ParcelLandUse
 * element. Dispose walks the list, disposes each entry, then clears the list and drops it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Lista użytków gruntowych
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ParcelsLandUse")]
    public class ParcelsLandUse : IDisposable
    {
        private List<ParcelLandUse> _listOfParcelsLandUse;

        [XmlElement(ElementName = "ParcelLandUse")]
        public List<ParcelLandUse> ListOfParcelsLandUse
        {
            get { return _listOfParcelsLandUse; }
            // The setter only swaps the reference; a list it replaces is not disposed.
            set { _listOfParcelsLandUse = value; }
        }

        public ParcelsLandUse()
        {
            _listOfParcelsLandUse = new List<ParcelLandUse>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // A null list, whether from an earlier Dispose or from the setter, skips all work, so
            // repeat calls do nothing.
            if (_listOfParcelsLandUse != null)
            {
                for (int i = 0; i < _listOfParcelsLandUse.Count; i++)
                {
                    _listOfParcelsLandUse[i].Dispose();
                }
                _listOfParcelsLandUse.Clear();
                _listOfParcelsLandUse = null;
            }
        }

        #endregion
    }
}
