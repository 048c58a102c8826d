using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Element używany jest w celu przekazania danych o cechach stanu lasu dla określonych gatunków drzew.
    /// Kierunek: PULG->BDL
    /// </summary>
    [Serializable()]
    [XmlRoot("layerSpecies")]
    public class LayerSpecies : IDisposable
    {
        /// <summary>
        /// Entries are written as repeated treeSpecies elements, directly under layerSpecies.
        /// </summary>
        private List<TreeSpecies> _listOfTreeSpecies;

        /// <summary>
        /// Element ten wykorzystywany jest do przekazywania danych o cechach stanu lasu dla określonych gatunków drzew.
        /// </summary>
        [XmlElement("treeSpecies")]
        public List<TreeSpecies> ListOfTreeSpecies
        {
            get { return _listOfTreeSpecies; }
            set { _listOfTreeSpecies = value; }
        }

        public LayerSpecies()
            : base()
        {
            // Starts with an empty list, so a deserialized layer without treeSpecies still has a
            // list to iterate.
            this._listOfTreeSpecies = new List<TreeSpecies>();
        }

        public void Dispose()
        {
            #region Disposing ListOfTreeSpecies
            // Disposes every species, then clears the list and drops it. After this,
            // ListOfTreeSpecies returns null.
            if (_listOfTreeSpecies != null)
            {
                for (int i = 0; i < _listOfTreeSpecies.Count; i++)
                {
                    _listOfTreeSpecies[i].Dispose();
                }

                _listOfTreeSpecies.Clear();
                _listOfTreeSpecies = null;
            }
            #endregion
        }
    }
}
