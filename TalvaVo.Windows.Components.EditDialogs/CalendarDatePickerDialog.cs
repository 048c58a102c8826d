using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.Windows.Components.EditDialogs.Forms;

namespace TalvaVo.Windows.Components.EditDialogs {
  /// <summary>
  /// Podręczny dialog służący do wybierania dat za pomocą <see cref="MonthCalendar"/>.
  /// </summary>
  /// <example>
  ///   <code lang="C#">
  /// // Create a new CalendarDatePickerDialog.
  /// CalendarDatePickerDialog dialog = new CalendarDatePickerDialog();
  ///
  /// // Customization.
  /// dialog.CalendarLeaveAction = DialogLeaveAction.Accept;
  /// dialog.CalendarMouseLeaveAction = DialogLeaveAction.Accept;
  /// dialog.MaxSelectionDaysCount = 3;
  /// 
  /// // Retrieve result.
  /// if (dialog.ShowDialog() == DialogResult.OK) {
  ///   // Use of selected dates.
  ///   for(int i=0; i &lt; dialog.SelectionDaysCount; i++) {
  ///     Console.WriteLine("Date #{0}: {1:dddd, yyyy-MM-dd dd}", i, dialog.SelectionStartDate.AddDays(i));
  ///   }
  /// }
  ///
  /// // Release resources.
  /// dialog.Dispose();
  /// 
  /// // Make the garbage collector release the dialog memory.
  /// dialog = null;
  /// </code>
  ///   <code lang="VB">
  /// ' Create a new CalendarDatePickerDialog.
  /// Dim dialog As CalendarDatePickerDialog = New CalendarDatePickerDialog
  /// 
  /// ' Customization.
  /// dialog.CalendarLeaveAction = DialogLeaveAction.Accept
  /// dialog.CalendarMouseLeaveAction = DialogLeaveAction.Accept
  /// dialog.MaxSelectionDaysCount = 3
  ///
  /// ' Retrieve result.
  /// If (dialog.ShowDialog() = DialogResult.OK) Then
  ///   ' Use of selected dates.
  ///   For i As Integer = 0 To dialog.SelectionDaysCount - 1
  ///     Console.WriteLine("Date #{0}: {1:dddd, yyyy-MM-dd dd}", i, dialog.SelectionStartDate.AddDays(i))
  ///   Next
  /// End If
  ///
  /// ' Release resources.
  /// dialog.Dispose()
  ///
  /// ' Make the garbage collector release the dialog memory.
  /// dialog = Nothing
  /// </code>
  /// </example>
  [DesignerCategory("Component")]
  public class CalendarDatePickerDialog : Component {
    /// <summary>
    /// The component only stores settings. Each ShowDialog builds and disposes its own form, and
    /// the selection is written back only when the result is OK.
    /// </summary>
    private static readonly Size DefaultCalendarDimensions = new Size(1, 1);
    /// <summary>
    /// Read once when the type is initialised. The same Font instance is shared by every dialog
    /// that uses the default.
    /// </summary>
    private static readonly Font DefaultCalendarFont = Control.DefaultFont;

    private bool acceptOnDoubleClick;
    private Size calendarDimensions;
    private Font calendarFont;
    private DialogLeaveAction calendarLeaveAction;
    private DialogLeaveAction calendarMouseLeaveAction;
    private bool cancelOnDeactivate;
    private Container components;
    private DateTime maxDate;
    private int maxSelectionDaysCount;
    private DateTime minDate;
    private int selectionDaysCount;
    private DateTime selectionStartDate;
    private bool showTitle;
    private bool showToday;
    private bool showTodayCircle;
    private bool showWeekNumbers;
    private string title;
    private DateTime todayDate;

    /// <summary>
    /// Inicjuje nową instancję klasy <see cref="CalendarDatePickerDialog" />.
    /// </summary>
    public CalendarDatePickerDialog() {
      this.InitializeComponent();

      // Reset writes the fields directly, so none of the cross-checks in the property setters run
      // during construction.
      this.Reset();
    }

    /// <summary>
    /// Inicjuje nową instancję klasy <see cref="CalendarDatePickerDialog" />.
    /// </summary>
    /// <param name="container">Container for the new <see cref="CalendarDatePickerDialog"/> instance.</param>
    public CalendarDatePickerDialog(IContainer container)
      : this() {
      // The object is already fully built by this point; a null container throws here.
      container.Add(this);
    }

    #region Calendar properties

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy dwukrotne kliknięcie 
    /// na daty w <see cref="MonthCalendar"/> dialogu wybierania dat powinno zamknąć
    /// dialog przez wybranie przycisku OK.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli dwukrotne kliknięcie na daty
    /// w <see cref="MonthCalendar"/> dialogu wybierania dat powinno zamknąć
    /// dialog przez wybranie przycisku OK, w przeciwnym wypadku <see langword="false"/>.</value>
    [DefaultValue(true)]
    public bool AcceptOnDoubleClick {
      get {
        return this.acceptOnDoubleClick;
      }

      set {
        this.acceptOnDoubleClick = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia liczbę kolumn i wierszy pokazywanych w <see cref="MonthCalendar"/>
    /// w dialogu wybierania dat. Domyślna wartość to: <c>1; 1</c>.
    /// </summary>
    /// <value>Liczba kolumn i wierszy <see cref="MonthCalendar"/> 
    /// pokazywanych w dialogu wybierania dat.</value>
    public Size CalendarDimensions {
      get { return this.calendarDimensions; }

      set {
        // Each dimension must lie in 1 to 4, and the height is checked first. Width counts columns
        // and height counts rows, so a Size of (3, 2) shows six months.
        if (value.Height < 1 || value.Height > 4) {
          throw new ArgumentException(
            "A height can not be less than one or greater than four!");
        }

        if (value.Width < 1 || value.Width > 4) {
          throw new ArgumentException(
            "A width can not be less than one or greater than four!");
        }

        this.calendarDimensions = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia czcionkę używaną przez kalendarz dat wybierania dat
    /// lub przypisuje <see langword="null"/>, jeżeli powinna być użyta czcionka defaultowa.
    /// Domyślna wartość to <c>DefaultFont</c>.
    /// </summary>
    /// <value>Czcionka używana przez kalendarz dat lub <see langword="null"/>.</value>
    public Font CalendarFont {
      get { return this.calendarFont; }

      set {
        // Null is mapped to the default font, so the getter never returns null.
        if (value == null) {
          value = CalendarDatePickerDialog.DefaultCalendarFont;
        }

        // An equal font keeps the current instance.
        if (!this.calendarFont.Equals(value)) {
          this.calendarFont = value;
        }
      }
    }

    /// <summary>
    /// Pobiera i ustawia działanie dokonywane przez dialog wybierania dat po 
    /// opuszczeniu dialogu wybierania dat. Domyślna wartość to 
    /// <see cref="DialogLeaveAction.OkIfSelectedCancelElse"/>.
    /// </summary>
    /// <value>Jedna z wartości wyliczenia <see cref="DialogLeaveAction"/>.</value>
    [DefaultValue(DialogLeaveAction.OkIfSelectedCancelElse)]
    public DialogLeaveAction CalendarLeaveAction {
      get {
        return this.calendarLeaveAction;
      }

      set {
        this.calendarLeaveAction = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia działanie dokonywane przez dialog wybierania dat
    /// po wyjściu kursora myszy poza <see cref="MonthCalendar"/> dialogu.
    /// Domyślna wartość to <see cref="DialogLeaveAction.None"/>.
    /// </summary>
    /// <value>Jedna z wartości wyliczenia <see cref="DialogLeaveAction"/>.</value>
    [DefaultValue(DialogLeaveAction.None)]
    public DialogLeaveAction CalendarMouseLeaveAction {
      get {
        return this.calendarMouseLeaveAction;
      }

      set {
        this.calendarMouseLeaveAction = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy dialog wybierania dat
    /// powinien być zamknięty, jeżeli stanie się nieaktywny. Domyślna wartość to 
    /// <see langword="false"/>.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli dialog wybierania dat powinien być 
    /// zamknięty, jeżeli stanie się nieaktywny, w przeciwnym razie 
    /// <see langword="false"/>.</value>
    [DefaultValue(false)]
    public bool CancelOnDeactivate {
      get { return this.cancelOnDeactivate; }

      set {
        this.cancelOnDeactivate = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia maksymalną datę. Domyślna wartość to <c>31.12.9998</c>.
    /// </summary>
    /// <value>Maksymalna data do wyboru w dialogu wybierania dat.</value>
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(typeof(DateTime), "9998-12-31")]
    public DateTime MaxDate {
      get { return this.maxDate; }

      set {
        // MinDate is pulled down first so that MinDate never exceeds MaxDate. Its setter sees
        // maxDate still at the old, larger value, so it does not call back into this setter.
        if (this.maxDate != value) {
          if (this.minDate > value) {
            this.MinDate = value;
          }

          // The field is written before the selection is clipped, because SelectionStartDate
          // checks against maxDate.
          this.maxDate = value;

          // If the selection starts after the new limit, it collapses to one day at MaxDate;
          // otherwise only its end is cut. Example: with MaxDate on the 10th, a selection of the
          // 12th to the 14th becomes the 10th alone, and the 8th to the 12th becomes the 8th to
          // the 10th.
          if (this.maxDate < this.selectionStartDate) {
            this.SetSelectionDaysRange(this.maxDate, this.maxDate);
          }
          else if (this.maxDate < this.SelectionEndDate) {
            this.SetSelectionDaysRange(this.selectionStartDate, this.maxDate);
          }
        }
      }
    }

    /// <summary>
    /// Pobiera i ustawia maksymalną liczbę dat, których można wybrać w dialogu
    /// wybierania dat. Domyślna wartość to 1.
    /// </summary>
    /// <value>Maksymalna liczba dat, których można wybrać w dialogu wybierania dat.</value>
    [DefaultValue(1)]
    public int MaxSelectionDaysCount {
      get { return this.maxSelectionDaysCount; }

      set {
        // The value is not validated. It reaches the current count only through
        // SetSelectionDaysRange, which runs here only when the selection ends after MaxDate.
        this.maxSelectionDaysCount = value;

        if (this.MaxDate < this.SelectionEndDate) {
          this.SetSelectionDaysRange(this.SelectionStartDate, this.MaxDate);
        }
      }
    }

    /// <summary>
    /// Pobiera i ustawia minimalną datę. Domyślna wartość to <c>1.1.1753</c>.
    /// </summary>
    /// <value>Minimalna data do wyboru w dialogu wybierania dat.</value>
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(typeof(DateTime), "1753-01-01")]
    public DateTime MinDate {
      get { return this.minDate; }

      set {
        if (this.minDate != value) {
          // This mirrors MaxDate: MaxDate is raised first so that MinDate never exceeds MaxDate.
          if (this.maxDate < value) {
            this.MaxDate = value;
          }

          this.minDate = value;

          // Checking the start is enough, because the end never precedes it. A start below the new
          // limit collapses the selection to one day at MinDate rather than shifting the whole
          // range.
          if (this.minDate > this.selectionStartDate) {
            this.SetSelectionDaysRange(this.minDate, this.minDate);
          }
        }
      }
    }

    /// <summary>
    /// Zwraca lub ustawia liczbę dat wybranych w dialogu wybierania dat.
    /// </summary>
    /// <value>Liczba dat wybranych w dialogu wybierania dat.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectionDaysCount {
      get { return this.selectionDaysCount; }

      set {
        // A count below one throws. A count above MaxSelectionDaysCount is reduced without notice,
        // so with a maximum of 3, setting 5 stores 3.
        if (value < 1) {
          throw new ArgumentException("A selection count can not be less than one!");
        }

        if (value > this.MaxSelectionDaysCount) {
          value = this.MaxSelectionDaysCount;
        }

        this.selectionDaysCount = value;
      }
    }

    /// <summary>
    /// Pobiera ostatnią datę wybraną w dialogu wybierania dat.
    /// </summary>
    /// <value>Ostatnia data wybrana w dialogu wybierania dat.</value>
    [Browsable(false)]
    public DateTime SelectionEndDate {
      // The end is inclusive. A start on the 10th with a count of 3 ends on the 12th, and a count
      // of 1 ends on the start day itself.
      get { return this.selectionStartDate.AddDays(this.SelectionDaysCount - 1); }
    }

    /// <summary>
    /// Zwraca lub ustawia pierwszą datę wybraną w dialogu wybierania dat.
    /// </summary>
    /// <value>Pierwsza data wybrana w dialogu wybierania dat.</value>
    /// <exception cref="ArgumentException">Próba przypisania do <see cref="SelectionStartDate"/>
    /// <see cref="DateTime"/> większego niż <see cref="MaxDate"/> lub mniejszego niż 
    /// <see cref="MinDate"/>.</exception>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTime SelectionStartDate {
      get { return this.selectionStartDate; }

      set {
        // The bounds are checked against the fields, so MinDate and MaxDate must be set before a
        // start outside the old range.
        if (value > this.maxDate) {
          throw new ArgumentException("Value can not be greater than MaxDate!");
        }

        if (value < this.minDate) {
          throw new ArgumentException("Value can not be less than MinDate!");
        }

        this.selectionStartDate = value;

        // The start is kept and the count shrinks. Example: with MaxDate on the 20th, a start on
        // the 19th with a count of 3 becomes the 19th and 20th, with a count of 2.
        if (this.MaxDate < this.SelectionEndDate) {
          this.selectionDaysCount = (int)Math.Floor(this.MaxDate.Subtract(this.selectionStartDate).TotalDays) + 1;
        }
      }
    }

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy dialog wybierania dat powinien 
    /// zawierać tytuł. Domyślna wartość to <see langword="false" />.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli dialog wybierania dat powinien zawierać tytuł,
    /// w przeciwnym wypadku <see langword="false"/>.</value>
    [DefaultValue(false)]
    public bool ShowTitle {
      get { return this.showTitle; }

      set {
        this.showTitle = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy w <see cref="MonthCalendar"/> dialogu
    /// wybierania dat powinien być pokazywany komunikat <b>Dzisiaj</b>. Domyślna wartość
    /// to <see langword="true"/>.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli w <see cref="MonthCalendar"/> dialogu wybierania
    /// dat powinien być pokazywany komunikat <b>Dzisiaj</b>, w przeciwnym wypadku 
    /// <see langword="false"/>.</value>
    [DefaultValue(true)]
    public bool ShowToday {
      get { return this.showToday; }

      set {
        this.showToday = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy w <see cref="MonthCalendar"/> dialogu
    /// wybierania dat powinno pokazywać <see cref="TodayDate"/>. Domyślna wartość to 
    /// <see langword="true"/>.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli w <see cref="MonthCalendar"/> dialogu wybierania dat
    /// powinno pokazywać <see cref="TodayDate"/>, w przeciwnym wypadku <see langword="false"/>.</value>
    [DefaultValue(true)]
    public bool ShowTodayCircle {
      get { return this.showTodayCircle; }

      set {
        this.showTodayCircle = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia wartość wskazującą na to, czy w <see cref="MonthCalendar"/> dialogu
    /// wybierania dat powinny pokazywać się numery tygodni. Domyślna wartość to 
    /// <see langword="false"/>.
    /// </summary>
    /// <value><see langword="true"/>, jeżeli w <see cref="MonthCalendar"/> dialogu wybierania 
    /// dat powinny pokazywać się numery tygodni, w przeciwnym wypadku <see langword="false"/>.</value>
    [DefaultValue(false)]
    public bool ShowWeekNumbers {
      get { return this.showWeekNumbers; }

      set {
        this.showWeekNumbers = value;
      }
    }

    /// <summary>
    /// Zwraca lub ustawia ciąg reprezentujący tytuł dialogu wybierania dat. 
    /// Domyślna wartość to: <c>"" (pusty ciąg)</c>.
    /// </summary>
    /// <value>Ciąg tekstowy reprezentujący tytuł dialogu wybierania dat.</value>
    /// <exception cref="ArgumentNullException">Próba przypisania wartości <see langword="null"/>
    /// do <see cref="Title"/>.</exception>
    [DefaultValue("")]
    public string Title {
      get { return this.title; }

      set {
        // Null is refused, so the empty string stands for no title.
        if (value == null) {
          throw new ArgumentNullException("A title can not be a null reference!");
        }

        this.title = value;
      }
    }

    /// <summary>
    /// Pobiera i ustawia datę pokazywaną w <see cref="MonthCalendar"/> dialogu wybierania
    /// dat nadaną jako <b>dzisiejszą</b>. Domyślna wartość to <see cref="DateTime.Today"/>.
    /// </summary>
    /// <value>Data, która będzie pokazywana w <see cref="MonthCalendar"/> dialogu
    /// wybierania dat jako <b>dzisiejsza</b>.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTime TodayDate {
      get { return this.todayDate; }

      set {
        this.todayDate = value;
      }
    }

    #endregion Calendar properties

    /// <summary>
    /// Przywraca wszystkim właściwościom wartości domyślne.
    /// </summary>
    public void Reset() {
      this.acceptOnDoubleClick = true;
      this.calendarDimensions = CalendarDatePickerDialog.DefaultCalendarDimensions;
      this.calendarFont = CalendarDatePickerDialog.DefaultCalendarFont;
      this.calendarLeaveAction = DialogLeaveAction.OkIfSelectedCancelElse;
      this.calendarMouseLeaveAction = DialogLeaveAction.None;
      this.cancelOnDeactivate = false;
      // These must name the same dates as the DefaultValue attributes on MaxDate and MinDate, so
      // that the designer can recognise the defaults and skip them.
      this.maxDate = DateTimePicker.MaxDateTime;
      this.maxSelectionDaysCount = 1;
      this.minDate = DateTimePicker.MinDateTime;
      this.selectionDaysCount = 1;
      // Today is read when Reset runs, not when the dialog opens, so a dialog shown after midnight
      // still starts on the earlier date. The same applies to todayDate.
      this.selectionStartDate = DateTime.Today;
      this.showTitle = false;
      this.showToday = true;
      this.showTodayCircle = true;
      this.showWeekNumbers = false;
      this.title = string.Empty;
      this.todayDate = DateTime.Today;
    }

    /// <summary>
    /// Resetuje właściwość <see cref="CalendarDimensions"/>.
    /// </summary>
    public void ResetCalendarDimensions() {
      this.calendarDimensions = CalendarDatePickerDialog.DefaultCalendarDimensions;
    }

    /// <summary>
    /// Resetuje właściwość <see cref="CalendarFont"/>.
    /// </summary>
    public void ResetCalendarFont() {
      this.calendarFont = CalendarDatePickerDialog.DefaultCalendarFont;
    }

    /// <summary>
    /// Ustawia zakres dat wybranych w dialogu wybierania dat.
    /// </summary>
    /// <param name="startDate">Pierwsza data do wybrania
    /// w dialogu wybierania dat.</param>
    /// <param name="endDate">Ostatnia data do wybrania
    /// w dialogu wybierania dat.</param>
    /// <exception cref="ArgumentException">
    /// <para><strong>Przypadek 1 (endDate):</strong></para><para>Przypisanie w <paramref name="endDate"/> 
    /// <see cref="DateTime"/> mniejszego niż <paramref name="startDate"/>.</para>
    /// <para><strong>Przypadek 2 (startDate):</strong></para><para>Przypisanie w <paramref name="startDate"/> 
    /// <see cref="DateTime"/> większego niż <see cref="MaxDate"/> lub mniejszego niż 
    /// <see cref="MinDate"/>.</para>
    /// </exception>
    public void SetSelectionDaysRange(DateTime startDate, DateTime endDate) {
      // Reversed dates throw. Equal dates select one day.
      if (startDate > endDate) {
        throw new ArgumentException("An endDate can not be less than startDate!",
          "endDate");
      }

      // The time of day is dropped by the floor. Example: from the 1st at 18:00 to the 3rd at
      // 06:00 is 1.5 days, which floors to 1 and gives a count of 2.
      if (endDate > this.maxDate) {
        endDate = this.maxDate;
      }

      double selectionDays = Math.Floor(endDate.Subtract(startDate).TotalDays);

      // The start goes through its setter first, so the MinDate and MaxDate checks apply before
      // the count is replaced.
      this.SelectionStartDate = startDate;

      // The count setter clamps to MaxSelectionDaysCount, so the stored end can be earlier than
      // endDate. Example: with a maximum of 3, a range from the 1st to the 10th is stored as the
      // 1st to the 3rd.
      this.SelectionDaysCount = (int)selectionDays + 1;
    }

    /// <summary>
    /// Pokazuje dialog.
    /// </summary>
    /// <returns>
    /// <see cref="DialogResult.OK" />, jeżeli użytkownik kliknął na przycisk <b>OK</b>
    /// lub klawisz <b>ENTER</b>, w przeciwnym wypadku <see cref="DialogResult.Cancel"/>.
    /// </returns>
    /// <seealso cref="Form.DialogResult"/>
    /// <seealso cref="Form.ShowDialog()"/>
    public DialogResult ShowDialog() {
      return this.ShowDialog(null);
    }

    /// <summary>
    /// Pokazuje dialog za pomocą określonego okna.
    /// </summary>
    /// <param name="owner">Okno reprezentujące właściciela dla 
    /// dialogu wybierania dat.</param>
    /// <returns>
    /// <see cref="DialogResult.OK" />, jeżeli użytkownik kliknął na przycisk <b>OK</b>
    /// lub klawisz <b>ENTER</b>, w przeciwnym wypadku <see cref="DialogResult.Cancel"/>.
    /// </returns>
    /// <seealso cref="Form.DialogResult"/>
    /// <seealso cref="Form.ShowDialog(IWin32Window)"/>
    public DialogResult ShowDialog(IWin32Window owner) {
      return this.ShowDialog(owner, Point.Empty);
    }

    /// <summary>
    /// Pokazuje dialog za pomocą określonego okna i ustawia jego pozycję 
    /// ekranową.
    /// </summary>
    /// <param name="owner">Okno reprezentujące właściciela dialogu wybierania dat.</param>
    /// <param name="xStartPosition">Pozycja pozioma ekranu, gdzie powinien się 
    /// pokazać dialog.</param>
    /// <param name="yStartPosition">Pozycja pionowa ekranu, gdzie powinien się 
    /// pokazać dialog.</param>
    /// <returns>
    /// <see cref="DialogResult.OK" />, jeżeli użytkownik kliknął na przycisk <b>OK</b>
    /// lub klawisz <b>ENTER</b>, w przeciwnym wypadku <see cref="DialogResult.Cancel"/>.
    /// </returns>
    /// <seealso cref="Form.DialogResult"/>
    /// <seealso cref="Form.ShowDialog(IWin32Window)"/>
    public DialogResult ShowDialog(IWin32Window owner, int xStartPosition, int yStartPosition) {
      return this.ShowDialog(owner, new Point(xStartPosition, yStartPosition));
    }

    /// <summary>
    /// Pokazuje dialog za pomocą określonego okna i ustawia jego pozycję 
    /// ekranową.
    /// </summary>
    /// <param name="owner">Okno reprezentujące właściciela dialogu.</param>
    /// <param name="startPosition">Pozycja ekranowa, gdzie powinien się 
    /// pokazać dialog.</param>
    /// <returns>
    /// <see cref="DialogResult.OK" />, jeżeli użytkownik kliknął na przycisk <b>OK</b>
    /// lub klawisz <b>ENTER</b>, w przeciwnym wypadku <see cref="DialogResult.Cancel"/>.
    /// </returns>
    /// <seealso cref="Form.DialogResult"/>
    /// <seealso cref="Form.ShowDialog(IWin32Window)"/>
    public DialogResult ShowDialog(IWin32Window owner, Point startPosition) {
      // The form is created and disposed on every call, so nothing set on it outlasts a single
      // display.
      using (FormCalendarDatePickerDialog dialog = new FormCalendarDatePickerDialog()) {
        // Get the calendar used with custom dialog.
        MonthCalendar calendar = dialog.MainMonthCalendar;

        // Properties copy.
        dialog.AcceptOnDoubleClick = this.acceptOnDoubleClick;
        calendar.CalendarDimensions = this.calendarDimensions;
        if (this.calendarFont != null) {
          calendar.Font = this.calendarFont;
        }
        dialog.CalendarLeaveAction = this.calendarLeaveAction;
        dialog.CalendarMouseLeaveAction = this.calendarMouseLeaveAction;
        dialog.CancelOnDeactivate = this.cancelOnDeactivate;
        // Point.Empty means that no position was given, so a position of (0, 0) cannot be
        // requested. An explicit point wins, then centring on the owner, then centring on the
        // screen.
        if (!startPosition.IsEmpty) {
          dialog.StartPosition = FormStartPosition.Manual;
          dialog.Location = startPosition;
        }
        else if (owner != null) {
          dialog.StartPosition = FormStartPosition.CenterParent;
        }
        else {
          dialog.StartPosition = FormStartPosition.CenterScreen;
        }
        // The limits and MaxSelectionCount are copied before the selection, so the calendar
        // applies the selection against this component's limits rather than its own defaults.
        calendar.MaxDate = this.maxDate;
        calendar.MaxSelectionCount = this.maxSelectionDaysCount;
        calendar.MinDate = this.minDate;
        calendar.SelectionStart = this.selectionStartDate;
        calendar.SelectionEnd = this.SelectionEndDate;
        if (this.showTitle) {
          // A window with no border has no caption, so Title is visible only when ShowTitle is
          // true.
          dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
        }
        else {
          dialog.FormBorderStyle = FormBorderStyle.None;
        }
        calendar.ShowToday = this.showToday;
        calendar.ShowTodayCircle = this.showTodayCircle;
        calendar.ShowWeekNumbers = this.showWeekNumbers;
        dialog.Text = this.title;
        calendar.TodayDate = this.todayDate;

        // Calculate MonthCalendar dimensions.
        calendar.CreateControl();
        // This must follow the copying of the dimensions and font, which decide the calendar's
        // size.
        dialog.ClientSize = calendar.Size;

        // Pokaż dialog.
        DialogResult result = dialog.ShowDialog(owner);

        // Zapisanie wyników, jeżeli dialog nie został anulowany.
        if (result == DialogResult.OK) {
          // Going through SetSelectionDaysRange clamps the count again and checks it against
          // MinDate and MaxDate. A cancelled dialog leaves every stored value untouched.
          this.SetSelectionDaysRange(calendar.SelectionStart, calendar.SelectionEnd);
        }

        // Zwrócenie rezultatu.
        return result;
      }
    }

    /// <summary>
    /// Zwalnia nieużywane zasoby dialogu.
    /// </summary>
    /// <param name="disposing"><see langword="true"/>, aby zwolnić zarówno 
    /// zasoby zarządzane, jak i niezarządzane; 
    /// <see langword="false"/>, aby zwolnić wyłącznie zasoby niezarządzane.</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Serialization methods

    // Methods used by Visual Studio Designer to determine the ShouldSerializeXYZ()
    // constructs in property grid.

    /// <summary>
    /// Sprawdza, czy właściwość <see cref="CalendarDimensions"/> różni
    /// się od wartości domyślnej i powinna zostać zserializowana.
    /// </summary>
    /// <returns><see langword="true"/>, jeżeli wartość właściwości różni się
    /// od wartości domyślnej, w przeciwnym wypadku <see langword="false"/>.</returns>
    private bool ShouldSerializeCalendarDimensions() {
      // The designer finds ShouldSerialize methods by name, so they can stay private. Renaming the
      // property without renaming this method breaks serialization of the property.
      return this.CalendarDimensions != CalendarDatePickerDialog.DefaultCalendarDimensions;
    }

    /// <summary>
    /// Sprawdza, czy właściwość <see cref="CalendarFont"/> różni
    /// się od wartości domyślnej i powinna zostać zserializowana.
    /// </summary>
    /// <returns><see langword="true"/>, jeżeli wartość właściwości różni się
    /// od wartości domyślnej, w przeciwnym wypadku <see langword="false"/>.</returns>
    private bool ShouldSerializeCalendarFont() {
      // CalendarFont is never null, because Reset and the setter both substitute the default font.
      return !CalendarDatePickerDialog.DefaultCalendarFont.Equals(this.CalendarFont);
    }

    #endregion Serialization methods (Visual Designer support methods)

    #region Component Designer generated code

    private void InitializeComponent() {
      this.components = new Container();
    }

    #endregion Komponent Designer generated code
  }
}
