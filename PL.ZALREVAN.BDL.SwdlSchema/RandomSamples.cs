/*
 * Groups RandomSample items under a randomSamples root and writes each sample as a randomSample
 * element. Dispose passes down to each sample before clearing the list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Geometry;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName="randomSamples")]
    public class RandomSamples : IDisposable
    {
        private List<RandomSample> _listOfRandomSample;

        [XmlElement(ElementName="randomSample")]
        public List<RandomSample> ListOfRandomSample
        {
            get { return _listOfRandomSample; }
            set { _listOfRandomSample = value; }
        }

        public RandomSamples()
        {
            _listOfRandomSample = new List<RandomSample>();
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_listOfRandomSample != null)
            {
                // Disposing a RandomSample disposes its records and its geometry, so everything
                // under this list is released here. Entries must be non-null.
                for (int i = 0; i < _listOfRandomSample.Count; i++)
                {
                    _listOfRandomSample[i].Dispose();
                }
                _listOfRandomSample.Clear();
                _listOfRandomSample = null;
            }
        }

        #endregion
    }
}
