/*
 * Holds configuration in memory as two untyped tables. SECTION rows carry a name and an optional
 * INFO description. PROPERTY rows carry the owning section's name, a property name, INFO, and a
 * value in one of STRING, INT32 or DOUBLE. Properties belong to a section only through matching
 * SECTION text, because no relation or key is defined between the tables.
 */
using System;
using System.Collections.Generic;
using System.Data;


namespace TalvaVo.Configuration.Data
{
	/// <summary>
	/// The ConfigurationDataSet represents a structure containing all sections and properties from configuration.
	/// </summary>
	public class ConfigurationDataSet : DataSet
	{
		public const string DATA_SET_NAME = "CONFIGURATION_DATA_SET";
		public const string PROPERTY_TABLE_NAME = "PROPERTY";
		public const string SECTION_TABLE_NAME = "SECTION";

		/// <summary>
		/// The table and column names set up here are the keys that IniConfigurationIO reads and
		/// writes by string, so renaming any of them breaks both Read and Write.
		/// </summary>
		public ConfigurationDataSet() : base(DATA_SET_NAME)
		{
			InitializeComponent();
		}

		/// <summary>
		/// AcceptChanges after the clear leaves the set with no pending deletions, so a following
		/// load starts from a clean state.
		/// </summary>
		public void ClearAllRows()
		{
			propertyTable.Rows.Clear();
			sectionTable.Rows.Clear();
			AcceptChanges();
		}

		public DataTable PropertyTable { get { return propertyTable; } }

		public DataTable SectionTable { get { return sectionTable; } }

		/// <summary>
		/// Columns with no DataType hold strings. Because of MaxLength, assigning a section name
		/// longer than 64 characters, or a property name or INFO longer than 200, throws.
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyTable = new System.Data.DataTable();
			this.sectionNameColumn = new System.Data.DataColumn();
			this.propertyNameColumn = new System.Data.DataColumn();
			this.propertyInfoColumn = new System.Data.DataColumn();
			this.stringValueColumn = new System.Data.DataColumn();
			this.longValueColumn = new System.Data.DataColumn();
			this.doubleValueColumn = new System.Data.DataColumn();
			this.sectionTable = new System.Data.DataTable();
			this.sectionSectionNameColumn = new System.Data.DataColumn();
			this.sectionSectionDescriptionColumn = new System.Data.DataColumn();
			((System.ComponentModel.ISupportInitialize)(this.propertyTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTable)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// propertyTable
			// 
			this.propertyTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.sectionNameColumn,
            this.propertyNameColumn,
            this.propertyInfoColumn,
            this.stringValueColumn,
            this.longValueColumn,
            this.doubleValueColumn});
			this.propertyTable.TableName = "PROPERTY";
			// 
			// sectionNameColumn
			// 
			this.sectionNameColumn.ColumnMapping = System.Data.MappingType.Attribute;
			this.sectionNameColumn.ColumnName = "SECTION";
			this.sectionNameColumn.MaxLength = 64;
			// 
			// propertyNameColumn
			// 
			this.propertyNameColumn.ColumnName = "PROPERTY";
			this.propertyNameColumn.MaxLength = 200;
			// 
			// propertyInfoColumn
			// 
			this.propertyInfoColumn.ColumnName = "INFO";
			this.propertyInfoColumn.MaxLength = 200;
			// 
			// stringValueColumn
			// 
			this.stringValueColumn.ColumnName = "STRING";
			// 
			// longValueColumn
			// 
			this.longValueColumn.ColumnName = "INT32";
			this.longValueColumn.DataType = typeof(int);
			// 
			// doubleValueColumn
			// 
			this.doubleValueColumn.ColumnName = "DOUBLE";
			this.doubleValueColumn.DataType = typeof(double);
			// 
			// sectionTable
			// 
			this.sectionTable.Columns.AddRange(new System.Data.DataColumn[] {
            this.sectionSectionNameColumn,
            this.sectionSectionDescriptionColumn});
			this.sectionTable.TableName = "SECTION";
			// 
			// sectionSectionNameColumn
			// 
			this.sectionSectionNameColumn.ColumnMapping = System.Data.MappingType.Attribute;
			this.sectionSectionNameColumn.ColumnName = "SECTION";
			this.sectionSectionNameColumn.MaxLength = 64;
			// 
			// sectionSectionDescriptionColumn
			// 
			this.sectionSectionDescriptionColumn.ColumnName = "INFO";
			this.sectionSectionDescriptionColumn.MaxLength = 200;
			// 
			// ConfigurationDataSet
			// 
			this.Tables.AddRange(new System.Data.DataTable[] {
            this.sectionTable,
            this.propertyTable});
			((System.ComponentModel.ISupportInitialize)(this.propertyTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sectionTable)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		private DataColumn sectionNameColumn;
		private DataColumn stringValueColumn;
		private DataColumn longValueColumn;
		private DataTable propertyTable;
		private DataColumn propertyNameColumn;
		private DataColumn sectionSectionNameColumn;
		private DataColumn sectionSectionDescriptionColumn;
		private DataColumn propertyInfoColumn;
		private DataTable sectionTable;
		private DataColumn doubleValueColumn;
	}
}
