/*
 * Holds the database settings and the SWDE data settings as two sub-configurations, and supports
 * copying. Clone goes through the private copy constructor, which calls Clone on each
 * sub-configuration rather than sharing the references.
 */
using System;

namespace SwdeLib.Cfg
{
    public sealed class SwdeImportConfig : ICloneable
    {
        private SwdeImportDbConfig dbConfig;
        private SwdeImportSwdeConfig swdeConfig;

        public SwdeImportConfig()
        {
            dbConfig = new SwdeImportDbConfig();
            swdeConfig = new SwdeImportSwdeConfig();
        }

        /// <summary>
        /// Expects a non-null source. The casts throw if a sub-configuration's Clone returns a
        /// different type.
        /// </summary>
        private SwdeImportConfig(SwdeImportConfig config)
        {
            dbConfig = (SwdeImportDbConfig)config.dbConfig.Clone();
            swdeConfig = (SwdeImportSwdeConfig)config.swdeConfig.Clone();
        }

        public object Clone()
        {
            return new SwdeImportConfig(this);
        }

        /// <summary>
        /// Get configuration of database
        /// </summary>
        public SwdeImportDbConfig DbConfig
        {
            // Returns the held instance itself, so callers edit this configuration's settings in
            // place.
            get { return dbConfig; }
        }

        /// <summary>
        /// Get configuration of SWDE data
        /// </summary>
        public SwdeImportSwdeConfig SwdeConfig
        {
            get { return swdeConfig; }
        }
    }
}
