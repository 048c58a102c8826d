/*
 * Holds the measureLog entries, serialized as repeated elements. The list is created empty, and
 * Dispose disposes every entry in index order before clearing and dropping the list.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Element ten używany jest obligatoryjnie dla kodów 11, 12, 12RS, 13, 14, 32.
    /// Kierunek: PULG->BDL
    /// </summary>
    [Serializable()]
    [XmlRoot("logging")]
    public class Logging : IDisposable
    {
        private List<MeasureLog> _listOfMeasureLog;

        /// <summary>
        /// Opis pomiarów w warstwie.
        /// </summary>
        [XmlElement("measureLog")]
        public List<MeasureLog> ListOfMeasureLog
        {
            get { return _listOfMeasureLog; }
            set { _listOfMeasureLog = value; }
        }

        public Logging()
            : base()
        {
            // Starting with an empty list rather than null lets the serializer and callers add
            // entries without creating the list.
            this._listOfMeasureLog = new List<MeasureLog>();
        }

        public void Dispose()
        {
            #region Disposing ListOfMeasureLog
            if (_listOfMeasureLog != null)
            {
                for (int i = 0; i < _listOfMeasureLog.Count; i++)
                {
                    _listOfMeasureLog[i].Dispose();
                }

                _listOfMeasureLog.Clear();
                // Once the list is null, a second Dispose call finds nothing to do.
                _listOfMeasureLog = null;
            }
            #endregion
        }
    }
}
