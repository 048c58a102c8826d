/*
 * Holds the soilSpec entries of an arodSoilSpec XML element as a list and releases them on
 * Dispose. The constructor creates the list empty, callers fill it through ListOfSoilSpec, and it
 * is written as repeated soilSpec elements with no wrapper element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Profile glebowe
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName="arodSoilSpec")]
    public class ArodSoilSpec : IDisposable
    {
        /// <summary>
        /// Lista profili glebowych
        /// </summary>
        private List<SoilSpec> _listOfSoilSpec;

        [XmlElement(ElementName = "soilSpec")]
        public List<SoilSpec> ListOfSoilSpec
        {
            get { return _listOfSoilSpec; }
            set { _listOfSoilSpec = value; }
        }

        public ArodSoilSpec()
        {
            _listOfSoilSpec = new List<SoilSpec>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // The null check makes a second Dispose do nothing. Every entry must be non-null,
            // because each one is disposed before the list is cleared.
            if (_listOfSoilSpec != null)
            {
                for (int i = 0; i < _listOfSoilSpec.Count; i++)
                {
                    _listOfSoilSpec[i].Dispose();
                }
                _listOfSoilSpec.Clear();
                _listOfSoilSpec = null;
            }
        }

        #endregion
    }
}
