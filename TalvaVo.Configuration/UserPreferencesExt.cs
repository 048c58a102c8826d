/*
 * Stores per-user preferences as id/val text rows in v_parameter_ext. A property getter in a
 * derived class calls ReadRawValue, which finds the property's name from the call stack. If
 * neither the database nor the pending changes hold a value, it first inserts the property's
 * default. A setter calls SaveValueToDictionary, which records the text as a pending change that
 * overrides database reads. SaveAllToDB later writes every pending entry, updating or inserting
 * rows. All database work goes through EstablishedConnection, which opens the manager's shared
 * connection when needed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using TalvaVo.DBManager;
using System.Data;
using TalvaVo.Logging;
using System.ComponentModel;

namespace TalvaVo.Configuration
{
    /// <summary>
    /// Klasa reprezentuje ustawienia użytkownika dla chwilowe korzystającego z programu
    /// </summary>
    public class UserPreferencesExtBase
    {

        /// <summary>
        /// Konstruktor klasy 
        /// </summary>
        /// <param name="baseManager">Manager bazy danych</param>
        public UserPreferencesExtBase(IDBMBaseManager baseManager)
        {
            // The error is logged before the ArgumentException is thrown.
            if (baseManager == null)
            {
                var errMessage = new StringBuilder();
                errMessage.Append("UserPreferences.Ctor(...) require correct IDBMBaseManager instance.");
                Logger.Error(errMessage.ToString());
                throw new ArgumentException(errMessage.ToString());
            }
            this._baseManager = baseManager;
            this._settingsDictionary = new Dictionary<string, string>();
        }


        /// <summary>
        /// stackDepth counts frames from here: 0 is this method, 1 its caller, 2 the property
        /// accessor that called that caller. Example: "get_ApprovalSignature" gives
        /// "ApprovalSignature". Any frame whose name lacks the get_/set_ prefix throws
        /// InvalidOperationException.
        /// </summary>
        private string GetCurrentPropertyName(int stackDepth)
        {
            StackTrace stackTrace = new StackTrace();
            MethodBase methodInfo = stackTrace.GetFrame(stackDepth).GetMethod();
            string name = methodInfo.Name;
            if (name.Substring(0, 4) != "get_" && name.Substring(0, 4) != "set_")
                throw new InvalidOperationException("Metoda SaveDefaultValueToDB musi być wywołana bezpośrednio z metody getter właściwości obiektu");
            string propertyName = name.Substring(4, name.Length-4);
            return propertyName;
        }

        /// <summary>
        /// determinuje czy dla podanej wartości istnieje jakakolwiek wartość w DB
        /// </summary>
        private bool HasValueInDB(string propertyName)
        {
            // The property name goes through the manager's StringToSql before it is placed in the
            // SQL text.
            string sql = string.Format(@"SELECT COUNT(*) FROM v_parameter_ext WHERE id ={0}", _baseManager.StringToSql(propertyName));
            int count = DBMFunctions.GetInt32Value(EstablishedConnection.ExecuteScalar(sql));
            return count > 0;
        }

        /// <summary>
        /// Okresla czy istnieje wartośc w słowniku ewentualnych zmian
        /// </summary>
        private bool HasValueInDictionary(string propertyName)
        {
            return _settingsDictionary.ContainsKey(propertyName);
        }

        /// <summary>
        /// Must be called directly from a property getter, or the name lookup finds the wrong
        /// frame. Pending changes take precedence over the database. With no database row, the
        /// result is an empty string; with a row, it is the trimmed stored text.
        /// </summary>
        protected string ReadRawValue()
        {
            var propertyName = GetCurrentPropertyName(2);

            // When a pending change exists, no default row is inserted here; SaveAllToDB adds the
            // row later.
            if (!HasValueInDB(propertyName) && !HasValueInDictionary(propertyName))
            {
                SaveDefaultValueToDB(propertyName);
            }

            if (HasValueInDictionary(propertyName))
            {
                return _settingsDictionary[propertyName];
            }

            string sql = string.Format(@"SELECT val FROM v_parameter_ext WHERE id = {0}", _baseManager.StringToSql(propertyName));

            using (IDataReader reader = this.EstablishedConnection.ExecuteReader(sql))
            {
                if (reader.Read())
                {
                    return DBMFunctions.GetStringValue(reader.GetValue(0)).Trim();
                }
                // An empty result makes Boolean.TryParse fail, so the bool properties fall back to
                // their default constants.
                return string.Empty; 
            }                               
        }

        /// <summary>
        /// Looks up the public property by name on the runtime type, so properties of derived
        /// classes are found. The default is the DefaultValue attribute's value if one is present.
        /// Otherwise it is default(T) for value types and null for others.
        /// </summary>
        private void SaveDefaultValueToDB(string propertyName)
        {
            PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName);
            Type propertyType = propertyInfo.PropertyType;
            object propertyValue;
            if (propertyType.IsValueType)
            {
                propertyValue = Activator.CreateInstance(propertyType); //default value for value type
            }
            else
            {
                propertyValue = null;
            }
            
            Object[] customAttributes = propertyInfo.GetCustomAttributes(true);
            foreach (object attr in customAttributes)
            {
                if (attr is DefaultValueAttribute)
                {
                    DefaultValueAttribute dv = attr as DefaultValueAttribute;
                    propertyValue = dv.Value;
                }
            }
            // AddPropertyToDB calls ToString on the value, so a reference-type property needs a
            // DefaultValue with a non-null value.
            AddPropertyToDB(propertyName, propertyValue);
        }

        private void AddPropertyToDB(string propertyName, object value)
        {
            // Values are stored as their ToString text. A bool becomes "True" or "False", which
            // Boolean.TryParse reads back.
            string sql = string.Format(@"INSERT INTO v_parameter_ext (id,val) VALUES ({0},{1})", _baseManager.StringToSql(propertyName), _baseManager.StringToSql(value.ToString()));
            EstablishedConnection.ExecuteNonQuery(sql);   
        }

        private void UpdatePropertyInDB(string propertyName, object value)
        {
            string sql = string.Format(@"UPDATE v_parameter_ext SET val = {1} WHERE id = {0}", _baseManager.StringToSql(propertyName), _baseManager.StringToSql(value.ToString()));
            EstablishedConnection.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// An existence check decides between UPDATE and INSERT, so each id keeps one row through
        /// this path.
        /// </summary>
        private void SaveValueToDB(string propertyName, object value)
        {
            if (HasValueInDB(propertyName))
            {
                UpdatePropertyInDB(propertyName, value);
            }
            else 
            {
                AddPropertyToDB(propertyName, value);
            }
        }

        /// <summary>
        /// Writes straight to the database, bypassing pending changes. A pending value for the same
        /// property still wins on the next read.
        /// </summary>
        protected void SaveValueToDB(object value)
        {
            var propertyName = GetCurrentPropertyName(2);
            SaveValueToDB(propertyName, value);
        }

        /// <summary>
        /// Overwrites any earlier pending value for the property, so the last set before
        /// SaveAllToDB is the one saved.
        /// </summary>
        protected void SaveValueToDictionary(object value)
        {
            var propertyName = GetCurrentPropertyName(2);
            _settingsDictionary[propertyName] = value.ToString();            
        }

        /// <summary>
        /// The dictionary is not cleared afterwards. Its entries keep overriding reads and are
        /// written again on each later call.
        /// </summary>
        public void SaveAllToDB()
        {
            foreach (KeyValuePair<string,string> kvpair in _settingsDictionary)
            {
                string key = kvpair.Key;
                string val = kvpair.Value;
                SaveValueToDB(key, val);
            }            
        }

        public IDBMConnection EstablishedConnection
        {
            get
            {
                // Any state other than Open triggers Open. The connection is left open for later
                // calls.
                if (this._baseManager.Connection.State != ConnectionState.Open)
                {
                    this._baseManager.Connection.Open();
                }

                return this._baseManager.Connection;
            }
        }

        private IDBMBaseManager _baseManager;

        private Dictionary<string, string> _settingsDictionary;
    }

    /// <summary>
    /// Each getter calls ReadRawValue directly so the stack lookup resolves to that property. Bool
    /// getters parse the stored text, and each setter only queues its value until SaveAllToDB. Each
    /// bool default constant serves both as the DefaultValue inserted into a new row and as the
    /// fallback when the text does not parse.
    /// </summary>
    public class UserPreferencesExt : UserPreferencesExtBase
    {
        public UserPreferencesExt(IDBMBaseManager baseManager) : base(baseManager) {}


        private const bool DefaultApprovalSignature = false;
        /// <summary>
        /// Informacje o tym czy automatycznie naniesć podpis o akceptacji dokumentu
        /// </summary>
        [DefaultValue(DefaultApprovalSignature)]
        public bool ApprovalSignature
        {
            get
            {
                bool result;
                // Stored "True" gives true. Empty text or any text TryParse rejects, such as
                // "yes", gives DefaultApprovalSignature.
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultApprovalSignature;
                }                
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        private const bool DefaultReceptionSignature = false;

        /// <summary>
        /// Informacje o tym czy automatycznie naniesć podpis o przyjęciu dokume.
        /// </summary>
        [DefaultValue(DefaultReceptionSignature)]
        public bool ReceptionSignature
        {
            get
            {
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultReceptionSignature;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }


        private const bool DefaultSalesByGrossPrices = false;

        /// <summary>
        /// Informacje o tym czy domyślnie w paragonie startowana jest sprzedaż brutto czy netto
        /// </summary>
        [DefaultValue(DefaultSalesByGrossPrices)]
        public bool SalesByGrossPrices
        {
            get
            {
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultSalesByGrossPrices;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }


        /// <summary>
        /// An empty default keeps the value non-null, which the default insert relies on when it
        /// calls ToString.
        /// </summary>
        [DefaultValue("")]
        public string RecorderSalesConditions
        {
            get
            {
                // ReadRawValue already returns trimmed text, or an empty string when no row
                // exists.
                var result = DBMFunctions.GetStringValue(this.ReadRawValue());
                return result;
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        [DefaultValue("")]
        public string RecorderCertificate
        {
            get
            {
                var result = DBMFunctions.GetStringValue(this.ReadRawValue());
                return result;
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }


        private const bool SyncWithAndroidDeviceDefaultValue = false;

        [DefaultValue(SyncWithAndroidDeviceDefaultValue)]
        public bool SyncWithAndroidDevice
        {
            get
            {
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return SyncWithAndroidDeviceDefaultValue;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        [DefaultValue("")]
        public string PorPrintClause
        {
            get
            {
                var result = DBMFunctions.GetStringValue(this.ReadRawValue());
                return result;
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        
        private const bool DefaultExecutionSignature = false;
        [DefaultValue(DefaultExecutionSignature)]
        public bool ExecutionSignature
        {
            get
            {
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultExecutionSignature;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        /// <summary>
        /// The only flag in this class that defaults to true, both in the inserted row and when the
        /// stored text does not parse.
        /// </summary>
        private const bool DefaultCheckedSignature = true;
        [DefaultValue(DefaultCheckedSignature)]
        public bool CheckedSignature
        {
            get
            {
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultCheckedSignature;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }


        private const bool DefaultAuto3Print = false;

        [DefaultValue(DefaultAuto3Print)]
        public bool Auto3Print
        {
            get
            {
                // Same pattern as the other flags: text that does not parse yields
                // DefaultAuto3Print.
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultAuto3Print;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }

        private const bool DefaultSortByApproval = false;
        [DefaultValue(DefaultSortByApproval)]
        public bool SortByApproval
        {
            get
            {
                // Same pattern as the other flags: text that does not parse yields
                // DefaultSortByApproval.
                bool result;
                if (Boolean.TryParse(this.ReadRawValue(), out result))
                {
                    return result;
                }
                else
                {
                    return DefaultSortByApproval;
                }
            }
            set
            {
                SaveValueToDictionary(value);
            }
        }


    }
}
