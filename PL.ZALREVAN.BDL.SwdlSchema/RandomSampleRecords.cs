/*
 * Holds the list of random sample records and serializes each one as a repeated randomSampleRecord
 * element.
 */
using System;
using System.Collections.Generic;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Klasa przechowuje elementy losowania
    /// </summary>
    [Serializable,
    XmlRoot(ElementName = "randomSampleRecords")]
    public class RandomSampleRecords : IDisposable
    {
        private List<RandomSampleRecord> _listOfRandomSampleRecord;

        /// <summary>
        /// XmlElement on a List makes the items appear directly under randomSampleRecords, with no
        /// extra wrapper element around the list.
        /// </summary>
        [XmlElement(ElementName = "randomSampleRecord")]
        public List<RandomSampleRecord> ListOfRandomSampleRecord { get { return _listOfRandomSampleRecord; } set { _listOfRandomSampleRecord = value; } }

        public RandomSampleRecords()
        {
            _listOfRandomSampleRecord = new List<RandomSampleRecord>();
        }

        /// <summary>
        /// Disposes each record, then clears and drops the list; a second call finds it null and
        /// does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_listOfRandomSampleRecord != null)
            {
                for (int i = 0; i < _listOfRandomSampleRecord.Count; i++)
                {
                    _listOfRandomSampleRecord[i].Dispose();
                }
                _listOfRandomSampleRecord.Clear();
                _listOfRandomSampleRecord = null;
            }
        }
    }
}
