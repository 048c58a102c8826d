/*
 * One goal entry: a goal type flag, a species code and that species' percentage share. Each is
 * held in a wrapper and exposed as an object property serialized as element text. The getters and
 * setters go straight to the wrappers' Value, so the wrappers must exist, and the constructor
 * creates them.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;


namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    /// <summary>
    /// Element ten wykorzystany jest w celach statystycznych i szkoleniowo-instruktażowych.
    /// Kierunek: PULG->BDL
    /// </summary>
    [Serializable()]
    [XmlRoot("goal")]
    public class Goal : IDisposable
    {
        private GoalTypeFl _goalTypeFl;
        private SpeciesDic _speciesDic;
        private XmlInt _goalSpeciesPerc;

        /// <summary>
        /// Rodzaj gospodarstwa
        /// </summary>
        [XmlElement("goalTypeFl", Type = typeof(string))]
        public Object GoalTypeFl { get { return _goalTypeFl.Value; } set { _goalTypeFl.Value = value; } }

        /// <summary>
        /// Gatunek drzewostanowy.
        /// </summary>
        [XmlElement("speciesCd", Type = typeof(string))]
        public Object SpeciesDic { get { return _speciesDic.Value; } set { _speciesDic.Value = value; } }

        /// <summary>
        /// Udział gatunku w procentach.
        /// </summary>
        [XmlElement("goalSpeciesPerc", Type = typeof(string))]
        public Object GoalSpeciesPerc { get { return _goalSpeciesPerc.Value; } set { _goalSpeciesPerc.Value = value; } }

        /// <summary>
        /// The two code wrappers get false and the percentage wrapper gets true for their
        /// constructor flag.
        /// </summary>
        public Goal()
            : base()
        {
            this._goalTypeFl = new GoalTypeFl(false);
            this._speciesDic = new SpeciesDic(false);
            this._goalSpeciesPerc = new XmlInt(true);
        }

        /// <summary>
        /// Only the flag and species wrappers are disposed; the percentage wrapper is not touched
        /// here.
        /// </summary>
        public void Dispose()
        {
            if (!Utils.ObjectEqualNull(this._goalTypeFl)) this._goalTypeFl.Dispose();
            if (!Utils.ObjectEqualNull(this._speciesDic)) this._speciesDic.Dispose();
        }
    }
}
