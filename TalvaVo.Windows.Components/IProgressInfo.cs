using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Interfejs okna informującego o postępie operacji wykonywanej w osobnym wątku (Thread).
	/// </summary>
	public interface IProgressInfo
	{
		#region public properties

		/// <summary>
		/// Automatyczne zamykanie okna postępu.
		/// </summary>
		bool AutoClose
		{
			get;
			set;
		}

		/// <summary>
		/// Statyczny ('AutoProgress = false'): pasek postępu aktualizowany metodą 'PerformStep'
		/// <br>i właściwościami ProgressMax, ProgressMin, ProgressStep i ProgressValue.</br>
		/// <br>Automatyczny ('AutoProgress = true'): pasek postępu aktualizowany zegarem (Timer).</br>
		/// </summary>
		bool AutoProgress
		{
			// With true a timer moves the bar and the Progress* properties and step methods are
			// not used; with false the caller moves it.
			get;
			set;
		}
		/// <summary>
		/// Odstęp w milisekundach pomiędzy kolejnymi krokami postępu ('AutoProgress = true').
		/// </summary>
		int AutoProgressInterval
		{
			// Milliseconds between timer steps, used only when AutoProgress is true.
			get;
			set;
		}
		/// <summary>
		/// Możliwość anulowania operacji.
		/// </summary>
		bool EnableCancel
		{
			// Lets the user cancel; cancelling raises CancelFired.
			get;
			set;
		}
		/// <summary>
		/// Czcionka tekstu informacyjnego.
		/// </summary>
		Font InfoFont
		{
			get;
			set;
		}
		/// <summary>
		/// Tekst informacyjny.
		/// </summary>
		string InfoText
		{
			get;
			set;
		}
		/// <summary>
		/// Tytuł okna.
		/// </summary>
		string InfoTitle
		{
			get;
			set;
		}
		/// <summary>
		/// Wykorzystywane przy 'AutoProgress = false'.
		/// </summary>
		int ProgressMax
		{
			get;
			set;
		}
		/// <summary>
		/// Wykorzystywane przy 'AutoProgress = false'.
		/// </summary>
		int ProgressMin
		{
			get;
			set;
		}
		/// <summary>
		/// Wykorzystywane przy 'AutoProgress = false'.
		/// </summary>
		int ProgressStep
		{
			get;
			set;
		}
		/// <summary>
		/// Wykorzystywane przy 'AutoProgress = false'.
		/// </summary>
		int ProgressValue
		{
			// Should stay between ProgressMin and ProgressMax; for example with Min 0, Max 100 and
			// Step 10, ten PerformStep calls reach 100.
			get;
			set;
		}
		#endregion

		#region public methods

		/// <summary>
		/// Zamyka okno postępu.
		/// </summary>
		void CloseProgress();

		/// <summary>
		/// Wykonuje krok postępu ('AutoProgress = false').
		/// </summary>
		void PerformStep();

		/// <summary>
		/// Wykonuje krok postępu z informacją ('AutoProgress = false').
		/// </summary>
		void PerformStep(string stepInfo);

		/// <summary>
		/// Ustawia wartość postępu i informację ('AutoProgress = false').
		/// </summary>
		void SetProgressValueInfo(int progressValue, string info);

		/// <summary>
		/// Uruchamia wyświetlanie okna postępu prac.
		/// </summary>
		void StartProgress(Form parentForm, System.Threading.Thread workThread);
		#endregion

		#region public events

		/// <summary>
		/// Zdarzenie anulowania.
		/// </summary>
		event CancelEventHandler CancelFired;
		#endregion
	}
}
