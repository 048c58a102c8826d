using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvaVo.Configuration.Data;
using TalvaVo.Configuration.IO;

namespace TalvaVo.Configuration
{
	/// <summary>
	/// Configuration section holding properties. All the members of this class are thread safe.
	/// </summary>
	public class ConfigurationSection
	{
		/// <summary>
		/// Defines the name of the column in the underlying DataTable that will hold double property value.
		/// </summary>
		public const string DOUBLE_VALUE_COLUMN_NAME = "DOUBLE";
		
		/// <summary>
		/// Defines the name of the column in the underlying DataTable that will hold int property value.
		/// </summary>
		public const string INTEGER_VALUE_COLUMN_NAME = "INT32";
		
		/// <summary>
		/// Defines all the invalid characters that can not occurs in the property name.
		/// </summary>
		public const string InvalidPropertyNameCharacters = " =[]\r\n\t";

		/// <summary>
		/// Defines all the invalid characters that can not occurs in the property name that suitable for inclusion in the UI messages.
		/// </summary>
		public const string InvalidPropertyNameCharactersInfo = " =[]\\r\\n\\t";

		/// <summary>
		/// Defines the name of the column in the underlying DataTable that will holds information of the property.
		/// </summary>
		public const string PROPERTY_INFO_COLUMN_NAME = "INFO";

		/// <summary>
		/// Defines the maximal length of the property info.
		/// </summary>
		public const int PROPERTY_INFO_MAX_LENGTH = 200;

		/// <summary>
		/// Defines the name of the column in the underlying DataTable that will hold property name.
		/// </summary>
		public const string PROPERTY_NAME_COLUMN_NAME = "PROPERTY";

		/// <summary>
		/// Defines the maximal length of the property name.
		/// </summary>
		public const int PROPERTY_NAME_MAX_LENGTH = 200;

		/// <summary>
		/// Defines the name of the column in the SectionTable in the underlying DataSet that will holds section info.
		/// </summary>
		public const string SECTION_INFO_COLUMN_NAME = "INFO";

		/// <summary>
		/// Defines the maximal length of the section info.
		/// </summary>
		public const int SECTION_INFO_MAX_LENGTH = 200;

		/// <summary>
		/// Defines the name of the column in the SectionTable in the underlying DataSet that will holds section name.
		/// </summary>
		public const string SECTION_NAME_COLUMN_NAME = "SECTION";
		
		/// <summary>
		/// Defines the maximal length of the section name.
		/// </summary>
		public const int SECTION_NAME_MAX_LENGTH = 64;

		/// <summary>
		/// Defines the name of the column in the underlying DataTable that will hold string property value.
		/// </summary>
		public const string STRING_VALUE_COLUMN_NAME = "STRING";

		private ConfigurationBase m_configuration;
		private DataView m_propertyDataView;
		private DataTable m_propertyTable;
		private string m_sectionInfo;
		private string m_sectionName;

		/// <summary>
		/// Constructor that initialize the whole configuration section.
		/// </summary>
		/// <param name="config">The underlying configuration</param>
		/// <param name="propertyTable">The underlying DataTable of the configuration properties</param>
		/// <param name="sectionName">The section name</param>
		/// <param name="sectionInfo">The section info</param>
		public ConfigurationSection(ConfigurationBase config, DataTable propertyTable, string sectionName, string sectionInfo)
		{
			if (sectionName.Length > ConfigurationSection.SECTION_NAME_MAX_LENGTH)
			{
				throw new ArgumentException(string.Format("A section name can not be longer than {0} characters!", ConfigurationSection.SECTION_NAME_MAX_LENGTH), "sectionName");
			}
			if (sectionInfo != null)
			{
				if (sectionInfo.Length > ConfigurationSection.SECTION_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("A section info can not be longer than {0} characters!", ConfigurationSection.SECTION_INFO_MAX_LENGTH), "sectionInfo");
				}
			}
			m_configuration = config;
			m_propertyTable = propertyTable;
			m_sectionName = sectionName;
			m_sectionInfo = sectionInfo;
			m_propertyDataView = new DataView(m_propertyTable);
			m_propertyDataView.AllowDelete = true;
			m_propertyDataView.AllowEdit = true;
			m_propertyDataView.AllowNew = true;
			// Single quotes are doubled so that a section name with an apostrophe stays inside the
			// filter literal. For example, O'Brien becomes [SECTION]='O''Brien'.
			m_propertyDataView.RowFilter = string.Format("[{0}]='{1}'", SECTION_NAME_COLUMN_NAME, sectionName.Replace("'", "''"));
			// Find and FindRows search on the sort key, so the view must stay sorted by property
			// name for every lookup in this class to work.
			m_propertyDataView.Sort = PROPERTY_NAME_COLUMN_NAME;
		}
		
		/// <summary>
		/// Parent configuration of the section.
		/// </summary>
		public ConfigurationBase Configuration
		{
			get
			{
				return m_configuration;
			}
		}
		
		/// <summary>
		/// Section information.
		/// </summary>
		public string SectionInfo
		{
			get
			{
				return m_sectionInfo;
			}
		}
		
		/// <summary>
		/// Unique name of the configuration section.
		/// </summary>
		public string SectionName
		{
			get
			{
				return m_sectionName;
			}
		}
		
		/// <summary>
		/// Object that can be used for synchronization.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				// The parent configuration's lock object is used, so all section objects and the
				// configuration itself lock each other out.
				return m_configuration.SyncRoot;
			}
		}
		
		/// <summary>
		/// Checks if there is a property with a specified name.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>True if property is already defined in the configuration section, otherwise false</returns>
		public bool ContainsProperty(string propertyName)
		{
			bool propertyContains;

			lock (this.SyncRoot)
			{
				propertyContains = m_propertyDataView.Find(propertyName) != -1;
			}

			return propertyContains;
		}
		
		/// <summary>
		/// Delete all the properties defined in the section.
		/// </summary>
		public void DeleteAllProperties()
		{
			int rowsCount;
			lock (this.SyncRoot)
			{
				// Deleting a row drops it from the filtered view and shifts the later indices.
				// Walking from the end keeps each remaining index valid.
				for (rowsCount = m_propertyDataView.Count - 1; rowsCount >= 0; rowsCount--)
				{
					m_propertyDataView[rowsCount].Delete();
				}
			}
		}
		
		/// <summary>
		/// Delete a property from collection.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		public void DeleteProperty(string propertyName)
		{
			DataRowView[] rows;
			int rowsCount;

			lock (this.SyncRoot)
			{
				// FindRows returns a fixed array, so deleting its rows does not disturb the loop.
				// Every row that matches the name is removed, including duplicates.
				rows = m_propertyDataView.FindRows(propertyName);
				for (rowsCount = rows.Length - 1; rowsCount >= 0; rowsCount--)
				{
					rows[rowsCount].Delete();
				}
			}
		}
		
		/// <summary>
		/// Return boolean value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public bool GetBoolean(string propertyName)
		{
			// The value is expected to read "True" or "False", as written by bool.ToString. Any
			// other text makes bool.Parse throw FormatException.
			return bool.Parse(GetStringProperty(propertyName));
		}
		
		/// <summary>
		/// Return Byte value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public byte GetByte(string propertyName)
		{
			// The int is narrowed without a range check, so in an unchecked context a stored 300
			// comes back as 44.
			return (byte)GetInt32Property(propertyName);
		}
		
		/// <summary>
		/// Return decimal value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public decimal GetDecimal(string propertyName)
		{
			// The value is held as a double, so a decimal comes back rounded to about 15
			// significant digits.
			return new decimal(GetDoubleProperty(propertyName));
		}
		
		/// <summary>
		/// Return double value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public double GetDouble(string propertyName)
		{
			return GetDoubleProperty(propertyName);
		}

		/// <summary>
		/// Return Int16 value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public short GetInt16(string propertyName)
		{
			// The int is narrowed without a range check, so in an unchecked context a stored 40000
			// comes back as -25536.
			return (short)GetInt32Property(propertyName);
		}

		/// <summary>
		/// Return Int32 value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public int GetInt32(string propertyName)
		{
			return GetInt32Property(propertyName);
		}
		
		/// <summary>
		/// Returns the description of the specified property.
		/// </summary>
		/// <param name="propertyName">Property name for which to get the description of</param>
		/// <returns>Property Description</returns>
		public string GetPropertyInfo(string propertyName)
		{
			return ConfigurationUtils.DBStringToString(GetPropertyRow(propertyName)[ConfigurationSection.PROPERTY_INFO_COLUMN_NAME]);
		}
		
		/// <summary>
		/// Sort and return an array that contains the name of each property in the section.
		/// </summary>
		public string[] GetPropertyNames()
		{
			string[] propertyNames;
			int propertyIndex;
			lock (this.SyncRoot)
			{
				propertyNames = new string[m_propertyDataView.Count];
				for (propertyIndex = 0; propertyIndex < m_propertyDataView.Count; propertyIndex++)
				{
					propertyNames[propertyIndex] = (string)m_propertyDataView[propertyIndex][ConfigurationSection.PROPERTY_NAME_COLUMN_NAME];
				}
			}

			return propertyNames;
		}
		
		/// <summary>
		/// Return Single value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public float GetSingle(string propertyName)
		{
			return (float)GetDoubleProperty(propertyName);
		}
		
		/// <summary>
		/// Return string value of the specified property.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public string GetString(string propertyName)
		{
			return GetStringProperty(propertyName);
		}
		
		/// <summary>
		/// Return string array property using the configuration's default string array separator character.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <returns>The value of the property</returns>
		public string[] GetStringArray(string propertyName)
		{
			return GetStringArrayProperty(propertyName, this.Configuration.StringArraySeparator);
		}

		/// <summary>
		/// Return string array property using the specified string array separator character.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="separatorChar">The specified string array separator</param>
		/// <returns>The value of the property</returns>
		public string[] GetStringArray(string propertyName, char separatorChar)
		{
			return GetStringArrayProperty(propertyName, separatorChar);
		}

		/// <summary>
		/// Return the boolean value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public bool InitBoolean(string propertyName, bool initValue)
		{
			return bool.Parse(InitStringProperty(propertyName, initValue.ToString(), null));
		}
		
		/// <summary>
		/// Return the boolean value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public bool InitBoolean(string propertyName, bool initValue, string propertyInfo)
		{
			return bool.Parse(InitStringProperty(propertyName, initValue.ToString(), propertyInfo));
		}
		
		/// <summary>
		/// Return the value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public byte InitByte(string propertyName, byte initValue)
		{
			return (byte)InitInt32Property(propertyName, (int)initValue, null);
		}
		
		/// <summary>
		/// Return the Byte value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public byte InitByte(string propertyName, byte initValue, string propertyInfo)
		{
			return (byte)InitInt32Property(propertyName, (int)initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the decimal value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public decimal InitDecimal(string propertyName, decimal initValue)
		{
			return new decimal(InitDoubleProperty(propertyName, (double)initValue, null));
		}
		
		/// <summary>
		/// Return the decimal value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public decimal InitDecimal(string propertyName, decimal initValue, string propertyInfo)
		{
			return new decimal(InitDoubleProperty(propertyName, (double)initValue, propertyInfo));
		}
		
		/// <summary>
		/// Return the double value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public double InitDouble(string propertyName, double initValue)
		{
			return InitDoubleProperty(propertyName, initValue, null);
		}
		
		/// <summary>
		/// Return the double value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public double InitDouble(string propertyName, double initValue, string propertyInfo)
		{
			return InitDoubleProperty(propertyName, initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the Int16 value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public short InitInt16(string propertyName, short initValue)
		{
			return (short)InitInt32Property(propertyName, (int)initValue, null);
		}
		
		/// <summary>
		/// Return the Int16 value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public short InitInt16(string propertyName, short initValue, string propertyInfo)
		{
			return (short)InitInt32Property(propertyName, (int)initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the Int32 value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public int InitInt32(string propertyName, int initValue)
		{
			return InitInt32Property(propertyName, initValue, null);
		}
		
		/// <summary>
		/// Return the Int32 value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public int InitInt32(string propertyName, int initValue, string propertyInfo)
		{
			return InitInt32Property(propertyName, initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the Single value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public float InitSingle(string propertyName, float initValue)
		{
			return (float)InitDoubleProperty(propertyName, (double)initValue, null);
		}
		
		/// <summary>
		/// Return the Single value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public float InitSingle(string propertyName, float initValue, string propertyInfo)
		{
			return (float)InitDoubleProperty(propertyName, (double)initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the string value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public string InitString(string propertyName, string initValue)
		{
			return InitStringProperty(propertyName, initValue, null);
		}
		
		/// <summary>
		/// Return the string value of the specified property. If the property already exists, its value will be returned, otherwise a new property 
		/// with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initValue">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public string InitString(string propertyName, string initValue, string propertyInfo)
		{
			return InitStringProperty(propertyName, initValue, propertyInfo);
		}
		
		/// <summary>
		/// Return the string array property using the configuration's default string array separator character. If the property already exists, 
		/// its value will be returned, otherwise a new property with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initArray">Initial value of the property</param>
		/// <returns>The initialized value of the property</returns>
		public string[] InitStringArray(string propertyName, string[] initArray)
		{
			return InitStringArrayProperty(propertyName, initArray, null, this.Configuration.StringArraySeparator);
		}

		/// <summary>
		/// Return the string array property using the configuration's default string array separator character. If the property already exists, 
		/// its value will be returned, otherwise a new property with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initArray">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <returns>The initialized value of the property</returns>
		public string[] InitStringArray(string propertyName, string[] initArray, string propertyInfo)
		{
			return InitStringArrayProperty(propertyName, initArray, propertyInfo, this.Configuration.StringArraySeparator);
		}

		/// <summary>
		/// Return the string array property using the specified string array separator character. If the property already exists, 
		/// its value will be returned, otherwise a new property with the specified initial value will be created.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="initArray">Initial value of the property</param>
		/// <param name="propertyInfo">Information about the property</param>
		/// <param name="separatorChar">Specified string array separator</param>
		/// <returns>The initialized value of the property</returns>
		public string[] InitStringArray(string propertyName, string[] initArray, string propertyInfo, char separatorChar)
		{
			return InitStringArrayProperty(propertyName, initArray, propertyInfo, separatorChar);
		}

		/// <summary>
		/// Modifies the specified boolean property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetBoolean(string propertyName, bool propertyValue)
		{
			SetStringProperty(propertyName, propertyValue.ToString());
		}
		
		/// <summary>
		/// Modifies the specified Byte property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetByte(string propertyName, byte propertyValue)
		{
			SetInt32Property(propertyName, (int)propertyValue);
		}
		
		/// <summary>
		/// Modifies the specified decimal property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetDecimal(string propertyName, decimal propertyValue)
		{
			SetDoubleProperty(propertyName, (double)propertyValue);
		}

		/// <summary>
		/// Modifies the specified double property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetDouble(string propertyName, double propertyValue)
		{
			SetDoubleProperty(propertyName, propertyValue);
		}
		
		/// <summary>
		/// Modifies the specified int16 property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetInt16(string propertyName, short propertyValue)
		{
			SetInt32Property(propertyName, (int)propertyValue);
		}

		/// <summary>
		/// Modifies the specified int32 property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetInt32(string propertyName, int propertyValue)
		{
			SetInt32Property(propertyName, propertyValue);
		}
		
		/// <summary>
		/// Modifies the specified single property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetSingle(string propertyName, float propertyValue)
		{
			SetDoubleProperty(propertyName, (double)propertyValue);
		}
		
		/// <summary>
		/// Modifies the specified string property value.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyValue">Value of the property</param>
		public void SetString(string propertyName, string propertyValue)
		{
			SetStringProperty(propertyName, propertyValue);
		}
		
		/// <summary>
		/// Modifies the specified string array property value using the configuration's default string array separator character.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyArray">Value of the property</param>
		public void SetStringArray(string propertyName, string[] propertyArray)
		{
			SetStringArrayProperty(propertyName, propertyArray, this.Configuration.StringArraySeparator);
		}

		/// <summary>
		/// Modifies the specified string array property value using the specified string array separator character.
		/// </summary>
		/// <param name="propertyName">Unique name of the property</param>
		/// <param name="propertyArray">Value of the property</param>
		public void SetStringArray(string propertyName, string[] propertyArray, char separatorChar)
		{
			SetStringArrayProperty(propertyName, propertyArray, separatorChar);
		}
		
		private static void CheckPropertyName(string propertyName)
		{
			char nameFirstChar;

			if (propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}
			if (propertyName.Length == 0)
			{
				throw new ArgumentException("The property name can not be an empty string!", "propertyName");
			}
			if (propertyName.Length > ConfigurationSection.PROPERTY_NAME_MAX_LENGTH)
			{
				throw new ArgumentException(string.Format("The length of property name can not be greater than {0}!", ConfigurationSection.PROPERTY_NAME_MAX_LENGTH), "propertyName");
			}
			// Split gives back more than one piece only when at least one forbidden character is
			// present. For example, "a b" splits into two pieces and is rejected, while "ab" gives
			// one piece.
			if (propertyName.Split(ConfigurationSection.InvalidPropertyNameCharacters.ToCharArray()).Length > 1)
			{
				throw new ArgumentException(string.Format("A property name can not contain any of the special character: '{0}'!", ConfigurationSection.InvalidPropertyNameCharactersInfo), "propertyName");
			}
			nameFirstChar = propertyName[0];
			// Only ASCII letters are allowed as the first character. Digits, underscores and
			// accented letters such as 'ł' are rejected.
			if (!(nameFirstChar >= 'a' && nameFirstChar <= 'z'))
			{
				if (nameFirstChar >= 'A' && nameFirstChar <= 'Z')
				{
					return;
				}
				throw new ArgumentException("The property name can not start with character other than letter!", "propertyName");
			}
		}
		
		private double GetDoubleProperty(string propertyName)
		{
			double propertyValue;
			lock (this.SyncRoot)
			{
				// A property created through a different type has DBNull in this column, and the
				// cast then throws InvalidCastException.
				propertyValue = (double)GetPropertyRow(propertyName)[ConfigurationSection.DOUBLE_VALUE_COLUMN_NAME];
			}
			return propertyValue;
		}
		
		private int GetInt32Property(string propertyName)
		{
			int propertyValue;
			lock (this.SyncRoot)
			{
				// A property created through a different type has DBNull in this column, and the
				// cast then throws InvalidCastException.
				propertyValue = (int)GetPropertyRow(propertyName)[ConfigurationSection.INTEGER_VALUE_COLUMN_NAME];
			}
			return propertyValue;
		}
		
		/// <summary>
		/// This method takes no lock itself, so callers must already hold SyncRoot. It throws when
		/// the name is missing. When duplicates exist, only the first row in sort order is used.
		/// </summary>
		private DataRowView GetPropertyRow(string propertyName)
		{
			DataRowView[] propertyRow = m_propertyDataView.FindRows(propertyName);

			if (propertyRow.Length == 0)
			{
				throw new ArgumentException(string.Format("There is not property with name '{0}'!", propertyName), "propertyName");
			}
			return propertyRow[0];
		}
		
		private string[] GetStringArrayProperty(string propertyName, char separatorChar)
		{
			string propertyValue;
			string[] propertyArray;
			lock (this.SyncRoot)
			{
				propertyValue = ConfigurationUtils.DBStringToString(GetPropertyRow(propertyName)[ConfigurationSection.STRING_VALUE_COLUMN_NAME]);
			}
			// A property stored as null reads back as an empty array. This is how an empty array
			// written by the Set and Init methods round-trips.
			if (propertyValue == null)
			{
				propertyArray = new string[0];
			}
			else
			{
				// An item that contains the separator character splits into extra items on read.
				// With the default tab separator, {"a\tb"} is written as "a\tb" and read back as
				// {"a","b"}.
				propertyArray = propertyValue.Split(separatorChar);
			}
			return propertyArray;
		}
		
		private string GetStringProperty(string propertyName)
		{
			string propertyValue;
			lock (this.SyncRoot)
			{
				propertyValue = ConfigurationUtils.DBStringToString(GetPropertyRow(propertyName)[ConfigurationSection.STRING_VALUE_COLUMN_NAME]);
			}
			return propertyValue;
		}
		
		private double InitDoubleProperty(string propertyName, double initValue, string propertyInfo)
		{
			DataRowView propertyRow;
			DataRowView[] rows;
			double returnValue;

			CheckPropertyName(propertyName);
			if (propertyInfo != null)
			{
				if (propertyInfo.Length > ConfigurationSection.PROPERTY_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("The length of property info can not be greater than {0}!", ConfigurationSection.PROPERTY_INFO_MAX_LENGTH));
				}
			}
			lock (this.SyncRoot)
			{
				rows = m_propertyDataView.FindRows(propertyName);
				if (rows.Length >= 1)
				{
					propertyRow = rows[0];
					// An existing row is put into edit mode so that EndEdit or CancelEdit covers
					// all the writes below as one unit. A row from AddNew is already in edit mode.
					propertyRow.BeginEdit();
				}
				else
				{
					propertyRow = m_propertyDataView.AddNew();
				}
				try
				{
					if (rows.Length == 0)
					{
						propertyRow[ConfigurationSection.PROPERTY_NAME_COLUMN_NAME] = propertyName;
						propertyRow[ConfigurationSection.SECTION_NAME_COLUMN_NAME] = m_sectionName;
						// A new row only sets the name, section and this type's value column. The
						// other value columns stay DBNull.
						propertyRow[ConfigurationSection.DOUBLE_VALUE_COLUMN_NAME] = initValue;
					}
					else
					{
						// An existing value is never replaced. initValue fills the column only
						// when it is empty, so the call returns the stored value rather than
						// initValue.
						if (propertyRow[ConfigurationSection.DOUBLE_VALUE_COLUMN_NAME] == DBNull.Value)
						{
							propertyRow[ConfigurationSection.DOUBLE_VALUE_COLUMN_NAME] = initValue;
						}
					}
					// The info column is always overwritten, even when propertyInfo is null, so
					// calling Init without info clears any earlier info.
					propertyRow[ConfigurationSection.PROPERTY_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyInfo);
					propertyRow.EndEdit();
				}
				catch
				{
					// For a row from AddNew, CancelEdit throws the row away, so a failed Init
					// leaves no half-filled property behind.
					propertyRow.CancelEdit();
					throw;
				}
				// The value is read back while the lock is still held, so the caller gets exactly
				// what is stored, either the existing value or the new one.
				returnValue = GetDoubleProperty(propertyName);
			}
			return returnValue;
		}

		private int InitInt32Property(string propertyName, int initValue, string propertyInfo)
		{
			DataRowView propertyRow;
			DataRowView[] rows;
			int returnValue;

			CheckPropertyName(propertyName);
			if (propertyInfo != null)
			{
				if (propertyInfo.Length > ConfigurationSection.PROPERTY_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("The length of property info can not be greater than {0}!", ConfigurationSection.PROPERTY_INFO_MAX_LENGTH));
				}
			}
			lock (this.SyncRoot)
			{
				rows = m_propertyDataView.FindRows(propertyName);
				if (rows.Length >= 1)
				{
					propertyRow = rows[0];
					// An existing row is put into edit mode so that EndEdit or CancelEdit covers
					// all the writes below as one unit.
					propertyRow.BeginEdit();
				}
				else
				{
					propertyRow = m_propertyDataView.AddNew();
				}
				try
				{
					if (rows.Length == 0)
					{
						propertyRow[ConfigurationSection.PROPERTY_NAME_COLUMN_NAME] = propertyName;
						propertyRow[ConfigurationSection.SECTION_NAME_COLUMN_NAME] = m_sectionName;
						propertyRow[ConfigurationSection.INTEGER_VALUE_COLUMN_NAME] = initValue;
					}
					else
					{
						// An existing value is never replaced. initValue fills the column only
						// when it is empty.
						if (propertyRow[ConfigurationSection.INTEGER_VALUE_COLUMN_NAME] == DBNull.Value)
						{
							propertyRow[ConfigurationSection.INTEGER_VALUE_COLUMN_NAME] = initValue;
						}
					}
					// The info column is always overwritten, even with null.
					propertyRow[ConfigurationSection.PROPERTY_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyInfo);
					propertyRow.EndEdit();
				}
				catch
				{
					propertyRow.CancelEdit();
					throw;
				}
				returnValue = GetInt32Property(propertyName);
			}
			return returnValue;
		}
		
		private string InitStringProperty(string propertyName, string initValue, string propertyInfo)
		{
			DataRowView propertyRow;
			DataRowView[] rows;
			string returnValue;

			CheckPropertyName(propertyName);
			if (propertyInfo != null)
			{
				if (propertyInfo.Length > ConfigurationSection.PROPERTY_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("The length of property info can not be greater than {0}!", ConfigurationSection.PROPERTY_INFO_MAX_LENGTH));
				}
			}
			lock (this.SyncRoot)
			{
				rows = m_propertyDataView.FindRows(propertyName);
				if (rows.Length >= 1)
				{
					propertyRow = rows[0];
					propertyRow.BeginEdit();
				}
				else
				{
					propertyRow = m_propertyDataView.AddNew();
				}
				try
				{
					// Unlike the number and array variants, an existing string row is never filled
					// in, even when its value is null.
					if (rows.Length == 0)
					{
						propertyRow[ConfigurationSection.PROPERTY_NAME_COLUMN_NAME] = propertyName;
						propertyRow[ConfigurationSection.SECTION_NAME_COLUMN_NAME] = m_sectionName;
						propertyRow[ConfigurationSection.STRING_VALUE_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(initValue);
					}
					// The info column is always overwritten, even with null.
					propertyRow[ConfigurationSection.PROPERTY_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyInfo);
					propertyRow.EndEdit();
				}
				catch
				{
					propertyRow.CancelEdit();
					throw;
				}
				returnValue = GetStringProperty(propertyName);
			}
			return returnValue;
		}
		
		private string[] InitStringArrayProperty(string propertyName, string[] initArray, string propertyInfo, char separatorChar)
		{
			DataRowView propertyRow;
			DataRowView[] rows;
			string propertyValue;
			string[] returnValue;

			CheckPropertyName(propertyName);
			if (propertyInfo != null)
			{
				if (propertyInfo.Length > ConfigurationSection.PROPERTY_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("The length of property info can not be greater than {0}!", ConfigurationSection.PROPERTY_INFO_MAX_LENGTH));
				}
			}
			// This check runs before the lock, so a null array never causes an empty row to be
			// created.
			if (initArray == null)
			{
				throw new ArgumentNullException("initArray", "The string array can not be null!");
			}
			lock (this.SyncRoot)
			{
				rows = m_propertyDataView.FindRows(propertyName);
				if (rows.Length == 0)
				{
					propertyRow = m_propertyDataView.AddNew();
				}
				else
				{
					propertyRow = rows[0];
					propertyRow.BeginEdit();
				}
				propertyValue = null;
				try
				{
					if (rows.Length == 0)
					{
						propertyRow[ConfigurationSection.PROPERTY_NAME_COLUMN_NAME] = propertyName;
						propertyRow[ConfigurationSection.SECTION_NAME_COLUMN_NAME] = m_sectionName;
						// An empty array is stored as null rather than as an empty string, so it
						// reads back as an empty array.
						if (initArray.Length > 0)
						{
							propertyValue = string.Join(new string(separatorChar, 1), initArray);
						}
						propertyRow[ConfigurationSection.STRING_VALUE_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyValue);
					}
					else
					{
						// A stored value is kept as it is. initArray is used only when the column
						// is empty.
						if (propertyRow[ConfigurationSection.STRING_VALUE_COLUMN_NAME] == DBNull.Value)
						{
							if (initArray.Length > 0)
							{
								propertyValue = string.Join(new string(separatorChar, 1), initArray);
							}
							propertyRow[ConfigurationSection.STRING_VALUE_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyValue);
						}
					}
					propertyRow[ConfigurationSection.PROPERTY_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyInfo);
					propertyRow.EndEdit();
				}
				catch (Exception)
				{
					propertyRow.CancelEdit();
					throw;
				}
				// The stored text is split with separatorChar. If the property was first created
				// with a different separator, the items come back joined or split differently.
				returnValue = GetStringArrayProperty(propertyName, separatorChar);
			}
			return returnValue;
		}
		
		private void SetDoubleProperty(string propertyName, double propertyValue)
		{
			lock (this.SyncRoot)
			{
				// The row is changed in place without BeginEdit, so each assignment takes effect
				// at once. The method throws if the property does not exist.
				GetPropertyRow(propertyName)[ConfigurationSection.DOUBLE_VALUE_COLUMN_NAME] = propertyValue;
			}
		}
		
		private void SetInt32Property(string propertyName, int propertyValue)
		{
			lock (this.SyncRoot)
			{
				GetPropertyRow(propertyName)[ConfigurationSection.INTEGER_VALUE_COLUMN_NAME] = propertyValue;
			}
		}
		
		private void SetStringArrayProperty(string propertyName, string[] propertyArray, char separatorChar)
		{
			string propertyValue = null;
			// propertyArray must not be null, because Length is read before any check. An empty
			// array is stored as null.
			if (propertyArray.Length > 0)
			{
				propertyValue = string.Join(new string(separatorChar, 1), propertyArray);
			}
			SetStringProperty(propertyName, propertyValue);
		}
		
		private void SetStringProperty(string propertyName, string propertyValue)
		{
			lock (this.SyncRoot)
			{
				GetPropertyRow(propertyName)[ConfigurationSection.STRING_VALUE_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(propertyValue);
			}
		}
	}

    /// <summary>
    /// Preferences live in a single static dictionary that is shared by the whole process, with no
    /// locking. Each getter falls back to a built-in default when its key is missing.
    /// </summary>
    public static class UserPreferences
    {
        #region polaczenie z XmlUserPreferences
        /// <summary>
        /// The setters add a key on first write, so a key is present only after a set call or after
        /// SetSettings supplies it.
        /// </summary>
        private static Dictionary<string, string> _dic = new Dictionary<string, string>();
        #endregion

        #region User preferences fragment
        #region SkipBHP

        public static bool SkipBHP
        {
            get
            {
                // The getter always returns false. The value written by the setter is kept in the
                // dictionary, but this getter never reads it.
                return false;
            }
            set
            {
                if (_dic.ContainsKey("SKIP_BHP"))
                    _dic["SKIP_BHP"] = value.ToString();
                else
                    _dic.Add("SKIP_BHP", value.ToString());
            }
        }

        #endregion

        #region BHPText

        public static string BHPText
        {
            get
            {
                // When the key is missing, the default notice is returned, starting with two line
                // breaks. A stored value is returned exactly as it was set.
                if (_dic.ContainsKey("BHP_TEXT"))
                    return _dic["BHP_TEXT"];
                else
                    return System.Environment.NewLine + System.Environment.NewLine +
                    "Zleceniobiorca zapoznał się z: granicami powierzchni objętej niniejszym zleceniem, organizacją prac i sposobem ich wykonania, szczegółowymi instrukcjami i wskazówkami bezpieczeństwa i higieny pracy na poszczególnych stanowiskach, występującymi zagrożeniami (linie energetyczne, telefoniczne, sąsiedztwo dróg publicznych, silna penetracja terenu przez ludzi, konfiguracja terenu, drzewa trudne do ścinki, sąsiedztwo strefy ochronnej gatunków chronionych i obszarów ochrony ścisłej). " +
                    System.Environment.NewLine + "Ponadto Wykonawca zobowiązał się do: " + System.Environment.NewLine +
                    "ochrony nalotów, podrostów, pni drzew przy zrywce, ochrony gatunków roślin i zwierząt występujących na powierzchni i w pobliżu prac, ochrony przeciwpożarowej, pozostawiania drzew dziuplastych, z gniazdami ptaków, przestrzegania przepisów BHP.";
            }
            set
            {
                if (_dic.ContainsKey("BHP_TEXT"))
                    _dic["BHP_TEXT"] = value;
                else
                    _dic.Add("BHP_TEXT", value);
            }
        }

        #endregion

        #region DefCostKind

        public static string DefCostKind
        {
            get
            {
                if (_dic.ContainsKey("COST_KIND"))
                    return _dic["COST_KIND"];
                else
                    return "O";
            }
            set
            {
                if (_dic.ContainsKey("COST_KIND"))
                    _dic["COST_KIND"] = value;
                else
                    _dic.Add("COST_KIND", value);
            }
        }

        #endregion

		#region RoundWorkAmntToFullHours   -- zaokragla czas pracy do pelnej godziny

        /// <summary>
        /// Gets or sets whether the user has change the round hours setting in preferences
        /// </summary>
        public static bool RoundWorkAmntToFullHours
        {
            get
            {
                bool returnVal = false;
                if (_dic.ContainsKey("RoundWorkAmntToFullHours"))
                {
                    bool result;
                    // The stored text must parse as "True" or "False", in any letter case.
                    if (bool.TryParse(_dic["RoundWorkAmntToFullHours"], out result))
                    {
                        returnVal = result;
                    }
                    else
                    {
                        // Both a missing key and an unparsable value mean rounding is on.
                        returnVal = true;
                    }
                }
                else
                {
                    returnVal = true;
                }
                return returnVal;
            }
            set
            {
                if (_dic.ContainsKey("RoundWorkAmntToFullHours"))
                    _dic["RoundWorkAmntToFullHours"] = value.ToString();
                else
                    _dic.Add("RoundWorkAmntToFullHours", value.ToString());
            }
        }

        #endregion

		#region ShowOwnershipParcelReports  -- pokazuje w interfejsie raporty płatności za właścicielskie działki

        /// <summary>
        /// Gets or sets whether the user has change the Showing ownership parcel reports setting in preferences
        /// </summary>
        public static bool ShowOwnershipParcelReports
        {
            get
            {
                bool returnVal = false;
                if (_dic.ContainsKey("ShowOwnershipParcelReports"))
                {
                    bool result;
                    if (bool.TryParse(_dic["ShowOwnershipParcelReports"], out result))
                    {
                        returnVal = result;
                    }
                    else
                    {
                        // Unlike rounding, a missing key or an unparsable value means reports are
                        // hidden.
                        returnVal = false;
                    }
                }
                else
                {
                    returnVal = false;
                }
                return returnVal;
            }
            set
            {
                if (_dic.ContainsKey("ShowOwnershipParcelReports"))
                    _dic["ShowOwnershipParcelReports"] = value.ToString();
                else
                    _dic.Add("ShowOwnershipParcelReports", value.ToString());
            }
        }

		#endregion

		#region FinalReportPath   -- Ścieżka w której przywidywany jest raport końcowy

        /// <summary>
        /// Gets or sets final report path
        /// </summary>
        public static string FinalReportPath
        {
            get
            {
                if (_dic.ContainsKey("FinalReportPath"))
                {
                    // The stored form is URI-escaped and is unescaped here. For example,
                    // "D:/Raporty%20roczne" is returned as "D:/Raporty roczne". A missing key
                    // gives an empty string.
                    return System.Uri.UnescapeDataString(_dic["FinalReportPath"]);
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (_dic.ContainsKey("FinalReportPath"))
                    _dic["FinalReportPath"] = System.Uri.EscapeUriString(value);
                else
                    _dic.Add("FinalReportPath", System.Uri.EscapeUriString(value));
            }
        }

        #endregion

        #endregion
        #region ChangeUserPreference functions

        public static void SetSettings(Dictionary<string, string> dic)
        {
            // The caller's dictionary itself is kept, not a copy, so later changes made through it
            // are seen by every preference getter.
            _dic = dic;
        }

        public static Dictionary<string, string> GetSettings()
        {
            // This returns the live dictionary, so changes made to it show up directly in the
            // preferences.
            return _dic;
        }

        #endregion
    }
    /// <summary>
    /// Holds the section and property tables in a single DataSet and moves them to and from storage
    /// through IConfigurationIO. Sections are views over the shared property table.
    /// </summary>
    public class ConfigurationBase
	{
		/// <summary>
		/// Defines all the invalid characters that can not occur in the section name.
		/// </summary>
		public const string InvalidSectionNameCharacters = "[]\r\n\t";

		/// <summary>
		/// Defines all the invalid characters that can not occur in the section name that suitable for inclusion in the UI messages.
		/// </summary>
		public const string InvalidSectionNameCharactersInfo = "[]\\r\\n\\t";

		private ConfigurationDataSet m_configDataSet;
		private IConfigurationIO m_configIO;
        private DataView m_sectionDataView;
		private char m_stringArraySeparator;
		private bool m_wasRead;

		/// <summary>
		/// Constructor that initialize the configuration.
		/// </summary>
		/// <param name="configIO">The specified configuration IO</param>
		public ConfigurationBase(IConfigurationIO configIO)
		{
			m_configDataSet = new ConfigurationDataSet();
			m_configIO = configIO;
			// Tab is the default array separator, so array items must not contain tabs, or they
			// split into extra items when read back.
			m_stringArraySeparator = Convert.ToChar("\t");
			m_wasRead = false;
			// The view must exist before any section lookup. Read builds it again after the data
			// is reloaded.
			InitializeSectionDataView();
		}
		
		/// <summary>
		/// Removes all the rows from both DataTables in the configuration's DataSet.
		/// </summary>
		public void ClearAllData()
		{
			lock (this.SyncRoot)
			{
				m_configDataSet.ClearAllRows();
			}
		}
		
		/// <summary>
		/// DataSet that stores all the information (sections and properties) in the configuration.
		/// </summary>
		public ConfigurationDataSet ConfigDataSet
		{
			get
			{
				return m_configDataSet;
			}
		}
		
		/// <summary>
		/// Checks if the configuration contains a specified section name
		/// </summary>
		/// <param name="sectionName">Unique name of the section</param>
		/// <returns>True if section is already defined in the configuration, otherwise false</returns>
		public bool ContainsSection(string sectionName)
		{
			// This takes no lock. The view is sorted by section name, which is what Find searches
			// on.
			return m_sectionDataView.Find(sectionName) != -1;
		}
		
		/// <summary>
		/// Delete a section from configuration.
		/// </summary>
		/// <param name="sectionName">Unique name of the section</param>
		public void DeleteSection(string sectionName)
		{
			DataRowView[] rows;
			lock (this.SyncRoot)
			{
				rows = m_sectionDataView.FindRows(sectionName);
				// A missing section is silently ignored. Only a single match is deleted.
				if (rows.Length == 1)
				{
					// The section's properties are deleted first, through a view filtered by this
					// section name, so that none are left in the property table.
					GetSection(sectionName).DeleteAllProperties();
					rows[0].Delete();
				}
			}
		}

		/// <summary>
		/// Retrieve a section with a specified name.
		/// </summary>
		/// <param name="sectionName">Unique name of the section</param>
		public ConfigurationSection GetSection(string sectionName)
		{
			DataRowView[] rows;
			ConfigurationSection returnSection;
			lock (this.SyncRoot)
			{
				rows = m_sectionDataView.FindRows(sectionName);
				if (rows.Length == 0)
				{
					throw new ArgumentException(string.Format("The section with name '{0}' does not exists!", sectionName), "sectionName");
				}
				// "INFO" is the same column as SECTION_INFO_COLUMN_NAME. Each call builds a new
				// section object over the shared table.
				returnSection = new ConfigurationSection(this, m_configDataSet.PropertyTable, sectionName, ConfigurationUtils.DBStringToString(rows[0]["INFO"]));
			}
			return returnSection;
		}
		
		/// <summary>
		/// Retrieves all the defined sections.
		/// </summary>
		/// <returns>A sorted array containing the section names</returns>
		public string[] GetSectionNames()
		{
			string[] sectionNames;
			int i;
			string[] returnSectionNames;
			lock (this.SyncRoot)
			{
				sectionNames = new string[m_sectionDataView.Count];
				for (i = 0; i < sectionNames.Length; i++)
				{
					sectionNames[i] = (string)m_sectionDataView[i][ConfigurationSection.SECTION_NAME_COLUMN_NAME];
				}
				returnSectionNames = sectionNames;
			}
			return returnSectionNames;
		}

		/// <summary>
		/// Retrieve a section by its name. If the section is already defined, the specified section info parameter will be ignored. If the 
		/// section is not yet defined a new section will be instantiated.
		/// </summary>
		/// <param name="sectionName">Unique name of the section</param>
		/// <param name="sectionInfo">Information about the section</param>
		public ConfigurationSection InitSection(string sectionName, string sectionInfo)
		{
			DataRowView sectionRow;
			DataRowView[] rows;
			ConfigurationSection returnSection;

			// Names are checked only here. GetSection and the ConfigurationSection constructor
			// check the length and nothing else.
			CheckSectionName(sectionName);
			if (sectionInfo != null)
			{
				if (sectionInfo.Length > ConfigurationSection.SECTION_INFO_MAX_LENGTH)
				{
					throw new ArgumentException(string.Format("A section info can not be longer than {0} characters!", ConfigurationSection.SECTION_INFO_MAX_LENGTH), "sectionInfo");
				}
			}
			lock (this.SyncRoot)
			{
				rows = m_sectionDataView.FindRows(sectionName);
				if (rows.Length == 0)
				{
					sectionRow = m_sectionDataView.AddNew();
					try
					{
						sectionRow[ConfigurationSection.SECTION_NAME_COLUMN_NAME] = sectionName;
						sectionRow[ConfigurationSection.SECTION_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(sectionInfo);
						// EndEdit commits the row from AddNew. On failure, CancelEdit removes it
						// so that no nameless section remains.
						sectionRow.EndEdit();
					}
					catch
					{
						sectionRow.CancelEdit();
						throw;
					}
				}
				else
				{
					sectionRow = rows[0];
					sectionRow.BeginEdit();
					try
					{
						// The info of an existing section is replaced with sectionInfo, including
						// null.
						rows[0][ConfigurationSection.SECTION_INFO_COLUMN_NAME] = ConfigurationUtils.DBStringFromString(sectionInfo);
						sectionRow.EndEdit();
					}
					catch
					{
						// The exception is not rethrown, so the section keeps its earlier info and
						// the call still returns normally.
						sectionRow.CancelEdit();
					}
				}
				// The returned object carries sectionInfo exactly as it was passed.
				returnSection = new ConfigurationSection(this, m_configDataSet.PropertyTable, sectionName, sectionInfo);
			}
			return returnSection;
		}
		
		/// <summary>
		/// Returns section with specified name.
		/// </summary>
		/// <param name="sectionName">Unique name of the section</param>
		/// <returns>Specified section or null if section was not found</returns>
		public ConfigurationSection this[string sectionName]
		{
			get
			{
				ConfigurationSection returnSection;
				lock (this.SyncRoot)
				{
					if (!this.ContainsSection(sectionName))
					{
						returnSection = null;
					}
					else
					{
						returnSection = this.GetSection(sectionName);
					}
				}
				return returnSection;
			}
		}
		
		/// <summary>
		/// Refreshes the configuration content from the underlying datasource. If the configuration content has already been read, the content will not be 
		/// read again. Call Read(true) to forcefully read the configuration data.
		/// </summary>
		public void Read()
		{
			this.Read(false);
		}
		
		/// <summary>
		/// Refreshes the configuration content from the underlying datasource.
		/// </summary>
		/// <param name="forceRead">Refresh the underlying datasource no matter if is already read</param>
		public void Read(bool forceRead)
		{
			// The flag is checked once without the lock and again inside it, so concurrent first
			// calls read storage only once.
			if (forceRead || !m_wasRead)
			{
				lock (this.SyncRoot)
				{
					if (forceRead || !m_wasRead)
					{
						// Rows are cleared first so that the read replaces the current content
						// instead of merging with it, and any unsaved changes are discarded.
						m_configDataSet.ClearAllRows();
						m_configIO.Read(m_configDataSet);
						// The section view is built again over the reloaded table after the read.
						InitializeSectionDataView();
						m_wasRead = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Default character used to separate the items of string array properties.
		/// </summary>
		public char StringArraySeparator
		{
			get
			{
				return m_stringArraySeparator;
			}
			set
			{
				m_stringArraySeparator = value;
			}
		}


		/// <summary>
		/// Object that can be used for synchronization.
		/// </summary>
		public object SyncRoot
		{
			get
			{
				return this;
			}
		}
		
		/// <summary>
		/// True if the configuration content has already been read.
		/// </summary>
		public bool WasRead
		{
			get
			{
				return m_wasRead;
			}
		}
		
		/// <summary>
		/// Write all the information (sections and properties) back to the underlying datasource.
		/// </summary>
		public void Write()
		{
			lock (this.SyncRoot)
			{
				m_configIO.Write(m_configDataSet);
				// AcceptChanges runs only after a write succeeds. It removes deleted rows and
				// marks all rows unchanged. If Write throws, the pending changes are kept for
				// another attempt.
				m_configDataSet.AcceptChanges();
			}
		}
		
		private static void CheckSectionName(string sectionName)
		{
			char firstLetter;

			if (sectionName == null)
			{
				throw new ArgumentNullException("sectionName");
			}

			if (sectionName.Length == 0)
			{
				throw new ArgumentException("The section name can not be an empty string!");
			}
			if (sectionName.Length > ConfigurationSection.SECTION_NAME_MAX_LENGTH)
			{
				throw new ArgumentException(string.Format("A section name can not be longer than {0} characters!", ConfigurationSection.SECTION_NAME_MAX_LENGTH), "sectionName");
			}
			// Unlike property names, section names may contain spaces and '='. Only brackets, CR,
			// LF and tab are refused.
			if (sectionName.Split(ConfigurationBase.InvalidSectionNameCharacters.ToCharArray()).Length > 1)
			{
				throw new ArgumentException(string.Format("A section name can not contain any of the special character: '{0}'!", ConfigurationBase.InvalidSectionNameCharactersInfo), "sectionName");
			}
			firstLetter = sectionName[0];
			// The first character must be an ASCII letter. For example, "9x" and "_x" are both
			// rejected.
			if (!(firstLetter >= 'a' && firstLetter <= 'z'))
			{
				if (firstLetter >= 'A' && firstLetter <= 'Z')
				{
					return;
				}
				throw new ArgumentException("The section name can not start with character different than ANSI letter!");
			}
		}
		
		private void InitializeSectionDataView()
		{
			m_sectionDataView = new DataView(m_configDataSet.SectionTable);
			// Sorting by section name is what lets Find and FindRows look up sections by name.
			m_sectionDataView.Sort = ConfigurationSection.SECTION_NAME_COLUMN_NAME;
		}
	}
}
