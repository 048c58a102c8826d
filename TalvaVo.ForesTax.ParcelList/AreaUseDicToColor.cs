/*
 * Maps area-use codes to display colors through one lazily created shared instance, and persists
 * the codes, names and ARGB values in an application configuration section. The constructor
 * reloads the three arrays and builds the lookup only when the "wasFilled" flag is set and the
 * arrays agree in length. ResetValues rebuilds everything from the area-use dictionary with random
 * colors, while SaveColors writes back colors changed through the indexer.
 */
using System;

using System.Windows.Forms;
using System.Collections;
using System.Drawing;


using TalvaVo.DBManager;
using TalvaVo.ForesTax.Data;
using TalvaVo.Configuration;


namespace TalvaVo.ForesTax.ParcelList
{
	public class AreaUseDicToColor
	{

		/// <summary>
		/// Codes and names are parallel arrays, so index p of one matches index p of the other and
		/// of the stored color array.
		/// </summary>
		private string[] areaUseCdTab;
		private string[] areaUseNameTab;
		/// <summary>
		/// Keys are area-use codes and values are boxed Color structs.
		/// </summary>
		private Hashtable colorHTab;

		static private AreaUseDicToColor instance;
		
		private ConfigurationSection configSection;


		private AreaUseDicToColor()
		{

			colorHTab = new Hashtable();
			areaUseCdTab = new string[0];
			areaUseNameTab =  new string[0];

			ApplicationConfiguration configuration = ApplicationConfiguration.GetConfig();

			if(configuration == null)
			{
				configSection = null;
				return;
			}
			// Get configuration keys
			
			configSection = configuration.InitSection("AreaUseDicToColor",
													"AreaUseDicToColor");


			if (configSection == null) return;
			

			configSection.InitBoolean("wasFilled",false);
			
			areaUseCdTab  = configSection.InitStringArray("areaUseCdTab",new string[0]);
			areaUseNameTab= configSection.InitStringArray("areaUseNameTab",new string[0]);
			string[] cval = configSection.InitStringArray("colorTab",new string[0]);
			
			if (WasFilled)
			{
				// Mismatched or empty arrays mean the stored data cannot be paired, so the flag is
				// cleared and the lookup stays empty.
				if (areaUseCdTab.Length >0 && 
					areaUseCdTab.Length == areaUseNameTab.Length &&
					areaUseCdTab.Length == cval.Length) 
				{
					// Colors are stored as decimal strings of Color.ToArgb(), so int.Parse
					// followed by FromArgb restores the same ARGB value.
					for (int p=0;p<areaUseCdTab.Length;++p)
						colorHTab.Add(areaUseCdTab[p],Color.FromArgb(int.Parse(cval[p])));
				}
				else
					configSection.SetBoolean("wasFilled", false);
			}

		}

		#region Propiedades
		
		public string[] AreaUseCds
		{
			get{return areaUseCdTab;}
		}
		
		public string[] AreaUseNames
		{
			get{return areaUseNameTab;}
		}
		public static AreaUseDicToColor Instance
		{
			get
			{
				if (instance ==null)
				{
					instance= new AreaUseDicToColor();
				}
				return instance;
			}
		}
		
		/// <summary>
		/// An unknown code reads as Color.Empty. Setting an unknown code adds it to the lookup but
		/// not to AreaUseCds, so SaveColors does not persist it.
		/// </summary>
		public Color this[string areaUseCd]
		{
			get{
					if (colorHTab.ContainsKey(areaUseCd)) 
						return ((Color)colorHTab[areaUseCd]);
					else
						return Color.Empty;
			}
			set{
				if (colorHTab.ContainsKey(areaUseCd)) 
					colorHTab[areaUseCd] = value;
				else
					colorHTab.Add(areaUseCd,value);
			} // set
		}
		
		public bool WasFilled
		{
			get{return this.configSection.GetBoolean("wasFilled");}
		}
		
		#endregion

		public void ResetValues(IDBMBaseManager baseManager)
		{	// Produce random set of colors based on the znDic values


			ForesTaxParcelDictionariesDS	dictionariesDS = new ForesTaxParcelDictionariesDS();
			dictionariesDS.FillTables(baseManager);
			System.Data.DataRowCollection dict = dictionariesDS.DataSet.Tables["AREA_USE_DIC"].Rows;
			int nbDic = dict.Count;
			Random rnd = new Random();
			colorHTab.Clear();
			areaUseCdTab = new string[nbDic];
			areaUseNameTab = new string[nbDic];
			string[] cval = new string[nbDic];
		
			for (int k =0;k<nbDic;++k)
			{
				// Each channel is 96 plus 0..127, giving 96..223 with full alpha. For example,
				// draws of 0, 127 and 64 give (96, 223, 160).
				Color color = Color.FromArgb(96+rnd.Next(128),
											 96+rnd.Next(128),96+rnd.Next(128));
				areaUseCdTab[k] = (string)dict[k][0];
				colorHTab.Add(areaUseCdTab[k],color);
				// Column 0 holds the code and column 1 the name, and a null name becomes an empty
				// string.
				areaUseNameTab[k]= dict[k][1] !=System.DBNull.Value ? (string)dict[k][1]:"";
				cval[k]= color.ToArgb().ToString();
			}

			// Configuration saving
			if (configSection == null) return;
			configSection.SetStringArray("areaUseCdTab",areaUseCdTab);
			configSection.SetStringArray("areaUseNameTab",areaUseNameTab);
			configSection.SetStringArray("colorTab",cval);
			configSection.SetBoolean("wasFilled",true);
			configSection.Configuration.Write();
	}

		public void SaveColors()
		{
			// Save the current configuration
			if (configSection == null) return;
			// Colors are saved only for codes in AreaUseCds and in that order, which keeps the
			// color array aligned with the stored code array.
			if (areaUseCdTab.Length >0)
			{
				string[] cval = new string[areaUseCdTab.Length];
				for (int p=0;p<areaUseCdTab.Length;++p)
					cval[p] = this[areaUseCdTab[p]].ToArgb().ToString();

				configSection.SetStringArray("colorTab",cval);
				configSection.SetBoolean("wasFilled",true);
			}
			else
				configSection.SetBoolean("wasFilled",false);

			configSection.Configuration.Write();

		}

	}
}
