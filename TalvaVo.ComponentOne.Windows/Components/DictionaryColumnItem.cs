/*
 * Holds the lookup-list settings for one grid column: a data source and member, the key and
 * description field names, a flag limiting entry to listed items, and an enabled flag.
 * DictionaryDropDown reads these to bind its shared drop-down and set up the grid column.
 */
namespace TalvaVo.ComponentOne.Windows.Components
{
	public class DictionaryColumnItem
	{
		private string dataMember;
		private object dataSource;
		private string descriptionFieldName;
		private bool dictionaryItemsOnly;
		private bool enabled;
		private string keyFieldName;

		/// <summary>
		/// A bare DataTable needs no member, so DataMember is left empty.
		/// </summary>
		public DictionaryColumnItem(System.Data.DataTable dataTable, string keyField, string descField)
			: this(dataTable, string.Empty,keyField,descField)
		{
		}

		public DictionaryColumnItem(object dataSrc,string dataMem, string keyField, string descField)
			: this(dataSrc,dataMem,keyField,descField,false)
		{
		}

		/// <summary>
		/// Every item starts enabled. Only DictionaryItemsOnly and Enabled can change later; the
		/// source and field names are fixed.
		/// </summary>
		public DictionaryColumnItem(object dataSrc,string dataMem, string keyField, string descField, bool dictItemsOnly)
		{
			this.dataSource = dataSrc;
			this.dataMember = dataMem;
			this.keyFieldName = keyField;
			this.descriptionFieldName = descField;
			this.dictionaryItemsOnly = dictItemsOnly;
			this.enabled = true;
		}

		public string DataMember
		{
			get
			{
				return this.dataMember;
			}
		}

		public object DataSource
		{
			get
			{
				return this.dataSource;
			}
		}

		public string DescriptionFieldName
		{
			get
			{
				return this.descriptionFieldName;
			}
		}

		public bool DictionaryItemsOnly
		{
			get
			{
				return this.dictionaryItemsOnly;
			}
			set
			{
				this.dictionaryItemsOnly = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				this.enabled = value;
			}
		}

		public string KeyFieldName
		{
			get
			{
				return this.keyFieldName;
			}
		}
	}
}
