/*
 * Holds the database settings for the import: connection details, commit and error-handling
 * switches, and the names of the tables and views the import works with. The public constructor
 * fills in defaults. Clone goes through a private copy constructor that copies every field, so a
 * clone starts with the same values. Only the six table-name getters expose values; the other
 * fields are set only by the constructors.
 */
using System;

namespace SwdeLib.Cfg {
	public sealed class SwdeImportDbConfig : ICloneable {
		/// <summary>
		/// Defaults: existing data is cleaned, SQL errors do not stop the run, auto-commit and
		/// partial commit are off, and the connection string and credentials are empty.
		/// </summary>
		public SwdeImportDbConfig() {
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
		/// Field-by-field copy used by Clone. A field added to the class must also be copied here,
		/// or clones will leave it at null or false.
		/// </summary>
		private SwdeImportDbConfig(SwdeImportDbConfig config) {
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
		/// Returns object to satisfy ICloneable, so callers cast the result back to
		/// SwdeImportDbConfig. The copy shares string instances but has no mutable state in common
		/// with the source.
		/// </summary>
		public object Clone() {
			return new SwdeImportDbConfig(this);
		}

		public string ParcelParticipationDataTable {
			get { return parcelParticipationDataTable; }
		}

		public string AddressDataTable {
			get { return addressDataTable; }
		}

		public string ParcelLandUseDataTableName {
			get { return parcelLandUseDataTableName; }
		}

		public string ArodLandUseDataTableName {
			get { return arodLandUseDataTableName; }
		}

		public string ParcelDataTableName {
			get { return parcelDataTableName; }
		}

		public string CommunityDataTableName {
			get { return communityDataTableName; }
		}

		private bool cleanExistingData;
		private String communityDataTableName;
		private bool continueOnSqlError;
		private bool dbAutoCommit;
		private String dbConnectionString;
		private bool dbEnablePartialCommit;
		private String dbPassword;
		private String dbUser;
		private String driverClassName;
		private String parcelDataTableName;
		private String parcelLandUseDataTableName;
		private String arodLandUseDataTableName;
		private String addressDataTable;
		private String parcelParticipationDataTable;
		private string tempParcelDataTable;
	}
}
