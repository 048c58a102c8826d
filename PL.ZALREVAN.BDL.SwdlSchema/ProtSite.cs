/*
 * Describes one protSite entry: a habitat type code from ProtSiteDic and a ProtSiteState code.
 * Both are exposed as text elements through their wrappers' Value and are disposed together.
 */
using System;
using System.Xml.Serialization;
using PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet.Dictionaries;
using PL.ZALREVAN.BDL.SwdlSchema.XmlTypes;

namespace PL.ZALREVAN.BDL.SwdlSchema.ForestDataSet
{
    [Serializable]
    [XmlRoot(ElementName="protSite")]
    public class ProtSite : IDisposable
    {
        /// <summary>
        /// Słownik typu siedliska przyrodniczego
        /// </summary>
        private ProtSiteDic _protSiteDic;

        [XmlElement(ElementName="protSiteDic", Type=typeof(string))]
        public object ProtSiteDic
        {
            get { return _protSiteDic.Value; }
            set { _protSiteDic.Value = value; }
        }

        /// <summary>
        /// Słownik dotyczący stanu rozpoznania typologicznego siedliska.
        /// </summary>
        private ProtSiteState _protSiteState;

        [XmlElement(ElementName="protSiteState", Type=typeof(string))]
        public object ProtSiteState
        {
            get { return _protSiteState.Value; }
            set { _protSiteState.Value = value; }
        }

        public ProtSite()
        {
            // The habitat code is created non-nullable while the state is nullable, so only the
            // state may be left without a value.
            _protSiteDic = new ProtSiteDic(false);
            _protSiteState = new ProtSiteState(true);
        }

        #region IDisposable Members

        public void Dispose()
        {
            // ObjectEqualNull treats null and DBNull.Value alike. Neither field is set back to
            // null, so a second Dispose calls both Dispose methods again.
            if (!SwdlSchema.Utils.ObjectEqualNull(_protSiteDic))
            {
                _protSiteDic.Dispose();
            }

            if (!SwdlSchema.Utils.ObjectEqualNull(_protSiteState))
            {
                _protSiteState.Dispose();
            }
        }

        #endregion
    }
}
