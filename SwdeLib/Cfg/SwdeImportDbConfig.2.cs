/*
 * Holds the database settings for an import run. The public constructor fills them with fixed
 * defaults, and Clone copies them into a separate instance through the private copy constructor.
 * Six table names can be read through read-only properties. The remaining fields are assigned only
 * in the two constructors.
 */
using System;

namespace SwdeLib.Cfg
{
    public sealed class SwdeImportDbConfig : ICloneable
    {
        private bool cleanExistingData;

        private string communityDataTableName;

        private bool continueOnSqlError;

        private bool dbAutoCommit;

        private string dbConnectionString;

        private bool dbEnablePartialCommit;

        private string dbPassword;

        private string dbUser;

        private string driverClassName;

        private string parcelDataTableName;

        private string parcelLandUseDataTableName;

        private string arodLandUseDataTableName;

        private string addressDataTable;

        private string parcelParticipationDataTable;

        private string tempParcelDataTable;

        /// <summary>
        /// Gives every field a value, so a default-constructed instance holds no null strings. The
        /// connection string, user and password start empty.
        /// </summary>
        public SwdeImportDbConfig()
        {
            cleanExistingData = true;
            communityDataTableName = "f_community";
            continueOnSqlError = true;
            dbAutoCommit = false;
            dbConnectionString = "";
            dbEnablePartialCommit = false;
            dbUser = "";
            dbPassword = "";
            driverClassName = "com.informix.jdbc.IfxDriver";
            parcelDataTableName = "f_parcel";
            parcelLandUseDataTableName = "f_parcel_land_use";
            arodLandUseDataTableName = "f_arod_land_use";
            addressDataTable = "v_address";
            parcelParticipationDataTable = "v_parcel_participation";
            tempParcelDataTable = "parcel_temp";
        }

        /// <summary>
        /// Copies all fifteen fields one by one. Each field is a bool or an immutable string, so
        /// the copy shares no mutable state with its source.
        /// </summary>
        private SwdeImportDbConfig(SwdeImportDbConfig config)
        {
            cleanExistingData = config.cleanExistingData;
            communityDataTableName = config.communityDataTableName;
            continueOnSqlError = config.continueOnSqlError;
            dbAutoCommit = config.dbAutoCommit;
            dbConnectionString = config.dbConnectionString;
            dbEnablePartialCommit = config.dbEnablePartialCommit;
            dbPassword = config.dbPassword;
            dbUser = config.dbUser;
            driverClassName = config.driverClassName;
            parcelDataTableName = config.parcelDataTableName;
            parcelLandUseDataTableName = config.parcelLandUseDataTableName;
            arodLandUseDataTableName = config.arodLandUseDataTableName;
            addressDataTable = config.addressDataTable;
            parcelParticipationDataTable = config.parcelParticipationDataTable;
            tempParcelDataTable = config.tempParcelDataTable;
        }

        /// <summary>
        /// Returns object because ICloneable requires it, so callers must cast the result back to
        /// SwdeImportDbConfig.
        /// </summary>
        public object Clone()
        {
            return new SwdeImportDbConfig(this);
        }

        /// <summary>
        /// Each property below only returns its field. The value is therefore whatever the
        /// constructor that built this instance assigned.
        /// </summary>
        public string ParcelParticipationDataTable
        {
            get { return parcelParticipationDataTable; }
        }

        public string AddressDataTable
        {
            get { return addressDataTable; }
        }

        public string ParcelLandUseDataTableName
        {
            get { return parcelLandUseDataTableName; }
        }

        public string ArodLandUseDataTableName
        {
            get { return arodLandUseDataTableName; }
        }

        public string ParcelDataTableName
        {
            get { return parcelDataTableName; }
        }

        public string CommunityDataTableName
        {
            get { return communityDataTableName; }
        }
    }
}
