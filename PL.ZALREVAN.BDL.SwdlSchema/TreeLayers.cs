/*
 * Wraps TreeLayer items for a treeLayers root and writes one treeLayer element per entry. The list
 * starts empty, and Dispose releases every layer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName = "treeLayers")]
    public class TreeLayers : IDisposable
    {
        private List<TreeLayer> _listOfTreeLayers;

        [XmlElement(ElementName="treeLayer")]
        public List<TreeLayer> ListOfTreeLayers
        {
            get { return _listOfTreeLayers; }
            set { _listOfTreeLayers = value; }
        }

        public TreeLayers()
        {
            _listOfTreeLayers = new List<TreeLayer>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Once Dispose has run the field is null, so later calls skip the loop and
            // ListOfTreeLayers returns null. Each entry must be non-null, because every one is
            // disposed.
            if (_listOfTreeLayers != null)
            {
                for (int i = 0; i < _listOfTreeLayers.Count; i++)
                {
                    _listOfTreeLayers[i].Dispose();
                }
                _listOfTreeLayers.Clear();
                _listOfTreeLayers = null;
            }
        }

        #endregion
    }
}
