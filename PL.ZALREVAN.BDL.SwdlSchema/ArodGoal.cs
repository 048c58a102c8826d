/*
 * Holds the goal entries as repeated "goal" elements under an arodGoal root, and disposes each
 * entry when the container is disposed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Dane o rodzajach i udziałach poszczególnych gatunków drzewostanowych na wydzielonym obszarze.
    /// </summary>
    [Serializable()]
    [XmlRoot("arodGoal")]
    public class ArodGoal : IDisposable
    {
        private List<Goal> _listOfArodGoal = null;

        /// <summary>
        /// Cel prowadzonego gospodarstwa.
        /// </summary>
        [XmlElement("goal")]
        public List<Goal> ListOfArodGoal
        {
            get { return _listOfArodGoal; }
            set { _listOfArodGoal = value; }
        }

        public ArodGoal()
            : base()
        {
            // The list starts empty rather than null, so the serializer and callers can add
            // entries to it directly.
            this._listOfArodGoal = new List<Goal>();
        }

        public void Dispose() {
            #region Disposing ListOfArodGoal
            if (_listOfArodGoal != null)
            {
                for (int i = 0; i < _listOfArodGoal.Count; i++)
                {
                    _listOfArodGoal[i].Dispose();
                }

                _listOfArodGoal.Clear();
                // With the list set to null after Clear, a second Dispose call fails the null
                // check above and does nothing.
                _listOfArodGoal = null;
            }
            #endregion
        }
    }
}
