/*
 * Configuration section with three boolean attributes that choose whether the parcel list shows
 * its internal number, shape number and arodes internal number columns. Each property reads and
 * writes its attribute through the section's indexer.
 */
using System.Configuration;


namespace TalvaVo.ForesTax.ParcelList
{
	public class ParcelListSection : System.Configuration.ConfigurationSection
	{
		public const string DefaultSectionName = "parcelListSettings";


		public ParcelListSection()
		{
		}

		
		[ConfigurationProperty("showParcelIntNumColumn")]
		public bool ShowParcelIntNumColumn
		{
			get
			{
				return (bool)this["showParcelIntNumColumn"];
			}
			set
			{
				this["showParcelIntNumColumn"] = value;
			}
		}

		[ConfigurationProperty("showShapeNrColumn")]
		public bool ShowShapeNrColumn
		{
			get
			{
				return (bool)(this["showShapeNrColumn"]);
			}
			set
			{
				this["showShapeNrColumn"] = value;
			}
		}
		
		
		[ConfigurationProperty("showArodesIntNumColumn")]
		public bool ShowArodesIntNumColumn
		{
			get
			{
				return (bool)(this["showArodesIntNumColumn"]);
			}
			set
			{
				this["showArodesIntNumColumn"] = value;
			}
		}
	}
}
