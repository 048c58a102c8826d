/*
 * Collects Damage items under a damages root and disposes them together. Each list entry becomes
 * one damage element, and the empty list from the constructor serializes as no elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName = "damages")]
    public class Damages : IDisposable
    {
        private List<Damage> _listOfDamage;

        [XmlElement(ElementName="damage")]
        public List<Damage> ListOfDamage
        {
            get { return _listOfDamage; }
            set { _listOfDamage = value; }
        }

        public Damages()
        {
            _listOfDamage = new List<Damage>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            // After the first Dispose the field is null, so repeat calls skip the loop, and
            // ListOfDamage returns null from then on.
            if (_listOfDamage != null)
            {
                for (int i = 0; i < _listOfDamage.Count; i++)
                {
                    _listOfDamage[i].Dispose();
                }
                _listOfDamage.Clear();
                _listOfDamage = null;
            }
        }

        #endregion
    }
}
