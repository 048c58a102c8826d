/*
 * Holds SpecArea items that XmlSerializer writes as repeated specArea elements directly inside
 * arodSpecArea, with no wrapper element. The list starts empty and may be replaced or set to null
 * through the property. Dispose disposes each item, clears the list and drops it, so afterwards
 * the property returns null.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Collections.Generic;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "arodSpecArea")]
    public class ArodSpecArea : IDisposable
    {
        private List<SpecArea> _listOfArodSpecArea;

        /// <summary>
        /// Lista obiektów typu "SpecArea"
        /// </summary>
        [XmlElement(ElementName = "specArea")]
        public List<SpecArea> ListOfArodSpecArea
        {
            get
            {
                return _listOfArodSpecArea;
            }
            set
            {
                _listOfArodSpecArea = value;
            }
        }

        public ArodSpecArea()
        {
            _listOfArodSpecArea = new List<SpecArea>();
        }

        public void Dispose()
        {
            // A list set to null, or a second Dispose call, skips all work here; every item in the
            // list must be non-null.
            if (_listOfArodSpecArea != null)
            {
                for (int i = 0; i < _listOfArodSpecArea.Count; i++)
                {
                    _listOfArodSpecArea[i].Dispose();
                }
                _listOfArodSpecArea.Clear();
                _listOfArodSpecArea = null;
            }
        }
    }
}
