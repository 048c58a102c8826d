/*
 * List of parcels written as repeated SubareaParcel elements directly inside the SubareaParcels
 * root. Dispose disposes every parcel, then clears and nulls the list.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "SubareaParcels")]
    public class SubareaParcels : IDisposable
    {
        private List<SubareaParcel> _listOfParcels;

        /// <summary>
        /// Lista działek ewidencyjnych
        /// </summary>
        [XmlElement(ElementName = "SubareaParcel")]
        public List<SubareaParcel> ListOfParcels
        {
            get
            {
                return _listOfParcels;
            }
            set
            {
                _listOfParcels = value;
            }
        }

        public SubareaParcels()
        {
            _listOfParcels = new List<SubareaParcel>();
        }

        public void Dispose()
        {
            if (_listOfParcels != null)
            {
                for (int i = 0; i < _listOfParcels.Count; i++)
                {
                    _listOfParcels[i].Dispose();
                    // Each slot is nulled as soon as its parcel is disposed, so the list holds no
                    // disposed object even before Clear runs.
                    _listOfParcels[i] = null;
                }
                _listOfParcels.Clear();
                _listOfParcels = null;
            }
        }
    }
}
