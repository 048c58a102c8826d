using System;

using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data
{
	/// <summary>
	/// Sprawdza, czy podłączona baza danych ma strukturę zgodną z aplikacją (jedna instancja na
	/// aplikację; przed sprawdzeniem trzeba ustawić BaseManager z otwartym połączeniem).
	/// </summary>
	public sealed class ForesTaxDBUpdate
	{
		#region Private fields

		private static readonly ForesTaxDBUpdate c_instance = new ForesTaxDBUpdate();

		// kolumny, które muszą istnieć w bieżącej wersji bazy (tabela, kolumna)
		private static readonly string[,] c_requiredColumns = new string[,] {
			{ "F_ARODES", "TEMP_RAPORT" },
			{ "F_SUBAREA", "FOREST_FUNC_CD" },
			{ "F_AROD_LAND_USE", "LARGE_TIMBER_VALUE" },
			{ "F_GLOBAL", "OBLICZENIA_DATA" },
			{ "F_GLOBAL", "AKTUALIZACJA_DANYCH_DATA" }
		};

		// adres leśny w nowym formacie ma "-" na 11. znaku ("LPPGGGOOOO-KKDDDD-PPPP-WW")
		private const string c_countOldAdressForestSql =
			"SELECT COUNT(*) FROM F_ARODES WHERE ADRESS_FOREST IS NOT NULL AND MID(ADRESS_FOREST, 11, 1) <> '-'";

		private IDBMBaseManager m_baseManager;

		#endregion Private fields

		private ForesTaxDBUpdate()
		{
		}

		#region Public properties

		public static ForesTaxDBUpdate Instance
		{
			get { return c_instance; }
		}

		public IDBMBaseManager BaseManager
		{
			set { m_baseManager = value; }
		}

		/// <summary>
		/// true, gdy baza zawiera wszystkie tabele i kolumny wymagane przez aplikację
		/// </summary>
		public bool IsDBVersionCurrent
		{
			get
			{
				for (int i = 0; i < c_requiredColumns.GetLength(0); i++)
				{
					if (!m_baseManager.Connection.ContainsTableColumn(c_requiredColumns[i, 0], c_requiredColumns[i, 1]))
					{
						return false;
					}
				}
				return true;
			}
		}

		#endregion Public properties

		#region Public methods

		/// <summary>
		/// true, gdy baza zawiera adresy leśne w starym formacie (do przekonwertowania)
		/// </summary>
		public bool IsOldVersion()
		{
			return Convert.ToInt32(m_baseManager.Connection.ExecuteScalar(c_countOldAdressForestSql)) > 0;
		}

		#endregion Public methods
	}
}
