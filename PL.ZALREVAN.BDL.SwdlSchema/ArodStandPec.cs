/*
 * Holds ForestPecDic items that XmlSerializer writes as repeated forestPecDic elements directly
 * inside arodStandPec. The list is created empty by the constructor and can be swapped or nulled
 * through the property. Dispose disposes every item in turn, clears the list and nulls the field,
 * leaving the property returning null.
 */
namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    using System;
    using System.Collections.Generic;
    using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot(ElementName = "arodStandPec")]
    public class ArodStandPec : IDisposable
    {
        private List<ForestPecDic> _listOfForestPecDic;
        /// <summary>
        /// Lista Cech Głównych Warstwy
        /// </summary>
        [XmlElement(ElementName = "forestPecDic")]
        public List<ForestPecDic> ListOfForestPecDic
        {
            get
            {
                return _listOfForestPecDic;
            }
            set
            {
                _listOfForestPecDic = value;
            }
        }
        public ArodStandPec()
        {
            _listOfForestPecDic = new List<ForestPecDic>();
        }

        public void Dispose()
        {
            // Because of this check, a repeated call or a list set to null does nothing; each
            // entry must itself be non-null.
            if (_listOfForestPecDic != null)
            {
                for (int i = 0; i < _listOfForestPecDic.Count; i++)
                {
                    _listOfForestPecDic[i].Dispose();
                }
                _listOfForestPecDic.Clear();
                _listOfForestPecDic = null;
            }
        }
    }
}
