/*
 * Presents a single-date MonthCalendar in a fixed dialog that is sized to the calendar and moved
 * back inside the screen working area when it loads. The dialog closes itself by setting
 * DialogResult when a date is double-clicked, when focus or the pointer leaves, or, if enabled,
 * when the form is deactivated. Public properties choose what each of these triggers does.
 * DateSelected sets a flag that the OkIfSelectedCancelElse action reads, so leaving after a date
 * is picked gives OK and leaving before gives Cancel. Callers set and read the date through
 * MainMonthCalendar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components.EditDialogs.Forms {
    public class FormCalendarDatePickerDialog : Form {

        /// <summary>
        /// 2,000,000 ticks of 100 nanoseconds each is 0.2 seconds, the longest gap between two
        /// clicks on the same date that still counts as a double click.
        /// </summary>
        private const long TICKS_DOUBLE_CLICK = 2000000L;

        /// <summary>
        /// InitializeComponent places both buttons at negative X, left of the client area that
        /// OnLoad sizes to the calendar. They stay out of view but still act as AcceptButton and
        /// CancelButton for Enter and Escape.
        /// </summary>
        private Button cancelButton;
        private IContainer components;
        private MonthCalendar mainMonthCalendar;
        private Button okButton;

        private bool acceptOnDoubleClick;
        private DialogLeaveAction calendarLeaveAction;
        private DialogLeaveAction calendarMouseLeaveAction;
        private bool cancelOnDeactivate;
        /// <summary>
        /// clickNumber is 1 only between a recorded first click and the next handled mouse down,
        /// and firstClickDate and firstClickTick hold that click's date and DateTime.Now.Ticks.
        /// </summary>
        private int clickNumber;
        /// <summary>
        /// Set by DateSelected and never cleared, so once any date has been picked,
        /// OkIfSelectedCancelElse gives OK on every later leave.
        /// </summary>
        private bool dateWasSelected;
        private DateTime firstClickDate;
        private long firstClickTick;

        public FormCalendarDatePickerDialog() {
            InitializeComponent();
            acceptOnDoubleClick = true;
            // With these defaults, the dialog closes when focus or the pointer leaves the
            // calendar: with OK if a date was selected, otherwise with Cancel.
            calendarLeaveAction = DialogLeaveAction.OkIfSelectedCancelElse;
            calendarMouseLeaveAction = DialogLeaveAction.OkIfSelectedCancelElse;
            cancelOnDeactivate = false;
            dateWasSelected = false;
            clickNumber = 0;
            firstClickDate = DateTime.MinValue;
            firstClickTick = 0L;
            // The form stays hidden until OnLoad has sized and positioned it and then calls Show.
            this.Visible = false;
        }

        public bool AcceptOnDoubleClick {
            get {
                return acceptOnDoubleClick;
            }
            set {
                acceptOnDoubleClick = value;
            }
        }

        public DialogLeaveAction CalendarLeaveAction {
            get {
                return calendarLeaveAction;
            }
            set {
                calendarLeaveAction = value;
            }
        }

        public DialogLeaveAction CalendarMouseLeaveAction {
            get {
                return calendarMouseLeaveAction;
            }
            set {
                calendarMouseLeaveAction = value;
            }
        }

        public bool CancelOnDeactivate {
            get {
                return cancelOnDeactivate;
            }
            set {
                cancelOnDeactivate = value;
            }
        }

        /// <summary>
        /// Exposes the calendar control itself, so callers can set the starting date and read the
        /// chosen one.
        /// </summary>
        public MonthCalendar MainMonthCalendar {
            get {
                return mainMonthCalendar;
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                mainMonthCalendar.DateSelected -= new DateRangeEventHandler(mainMonthCalendar_DateSelected);
                mainMonthCalendar.Leave -= new EventHandler(mainMonthCalendar_Leave);
            }
            base.Dispose(disposing);
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // Resizing first means the Right and Bottom read below already reflect the calendar's
            // size.
            this.ClientSize = mainMonthCalendar.Size;
            // ustawienie w odpowiedniej pozycji względem ekranu
            Screen scr = Screen.FromControl(this);
            // Left and top edges are clamped to 0; otherwise a right or bottom edge at or past the
            // working area is pulled back. Example: working area ending at x 1920, width 230,
            // right edge 1950 gives X = 1920 - 230 = 1690.
            Point pnt = this.Location;
            Point p2 = new Point(this.Right, this.Bottom);
            // boki pionowe
            if (pnt.X < 0)
                pnt.X = 0;
            else
                if (p2.X >= scr.WorkingArea.Right) {
                    Rectangle bnds = scr.WorkingArea;
                    // Right and bottom edges are compared to the working area's Right and Bottom.
                    pnt.X = bnds.Right - this.Width;
                }
            // boki poziome
            if (pnt.Y < 0)
                pnt.Y = 0;
            else
                if (p2.Y >= scr.WorkingArea.Bottom)
                    pnt.Y = scr.WorkingArea.Bottom - this.Height;
            if (this.Location != pnt)
                this.Location = pnt;
            Show();
        }

        protected override void OnDeactivate(EventArgs e) {
            base.OnDeactivate(e);
            // An OK result that is already set is kept, so deactivation only turns any other
            // result into Cancel.
            if (cancelOnDeactivate)
                if (this.DialogResult != DialogResult.OK)
                    this.DialogResult = DialogResult.Cancel;
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            // The form's own mouse-leave and the calendar's mouse-leave both apply
            // calendarMouseLeaveAction.
            if (Created)
                ActionOnLeave(calendarMouseLeaveAction);
        }

        private void ActionOnDoubleClick() {
            if (acceptOnDoubleClick)
                this.DialogResult = DialogResult.OK;
        }

        private void ActionOnLeave(DialogLeaveAction leaveAction) {
            // None, and any value not listed in the switch, leaves DialogResult unchanged and the
            // dialog open.
            if (leaveAction != DialogLeaveAction.None) {
                switch (leaveAction) {
                    case DialogLeaveAction.Cancel:
                        this.DialogResult = DialogResult.Cancel;
                        break;
                    case DialogLeaveAction.Ok:
                        this.DialogResult = DialogResult.OK;
                        break;
                    case DialogLeaveAction.OkIfSelectedCancelElse:
                        if (dateWasSelected)
                            this.DialogResult = DialogResult.OK;
                        else
                            this.DialogResult = DialogResult.Cancel;
                        break;
                    default:
                        break;
                }
            }
        }

        // Component Code

        private void InitializeComponent() {
            mainMonthCalendar = new MonthCalendar();
            okButton = new Button();
            cancelButton = new Button();
            this.SuspendLayout();
            mainMonthCalendar.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            mainMonthCalendar.Location = new Point(0, 0);
            mainMonthCalendar.MaxSelectionCount = 1;
            mainMonthCalendar.Name = "mainMonthCalendar";
            mainMonthCalendar.TabIndex = 0;
            mainMonthCalendar.Leave += new EventHandler(this.mainMonthCalendar_Leave);
            mainMonthCalendar.DateSelected += new DateRangeEventHandler(this.mainMonthCalendar_DateSelected);
            mainMonthCalendar.MouseDown += new MouseEventHandler(this.mainMonthCalendar_MouseDown);
            mainMonthCalendar.MouseLeave += new EventHandler(this.mainMonthCalendar_MouseLeave);
            okButton.BackColor = Color.Transparent;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(-0x40, 0x70);
            okButton.Name = "okButton";
            okButton.Size = new Size(0x3a, 0x18);
            okButton.TabIndex = 1;
            okButton.Text = "OK";
            cancelButton.BackColor = Color.Transparent;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(-0x48, 0x90);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(0x42, 0x18);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "CANCEL";
            // FormCalendarDatePickerDialog
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = SystemColors.Window;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(0x10A, 0xD7);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.mainMonthCalendar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormCalendarDatePickerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private void mainMonthCalendar_Leave(object sender, EventArgs e) {
            // The Created check ignores focus changes that happen before the window handle exists.
            if (Created)
                ActionOnLeave(calendarLeaveAction);
        }

        private void mainMonthCalendar_DateSelected(object sender, DateRangeEventArgs e) {
            // This handler only records that a date was picked; the date itself stays in the
            // calendar.
            if (Created)
                dateWasSelected = true;
        }

        private void mainMonthCalendar_MouseDown(object sender, MouseEventArgs e) {
            // Doble-klikania za pomocą odczekiwania, by zamknąć kalendarz
            if (e.Button == MouseButtons.Left)
                lock (this) {
                    // Only hits on a date cell take part in double-click tracking; any other area
                    // falls through to the reset below.
                    MonthCalendar.HitTestInfo hitTest = mainMonthCalendar.HitTest(e.X, e.Y);
                    if (hitTest.HitArea == MonthCalendar.HitArea.Date) { // Przy trafieniu w datę
                        long dt = DateTime.Now.Ticks;
                        // Example: a first click on a date at tick T records it. A second left
                        // click on the same date at or before T + 2,000,000 accepts. A click at T
                        // + 2,500,000, or on another date, becomes a new first click.
                        if ((clickNumber == 1) && (hitTest.Time == firstClickDate) && ((dt - firstClickTick) <= TICKS_DOUBLE_CLICK)) {
                            // After this call, execution falls through to the reset, so a third
                            // quick click starts tracking over.
                            ActionOnDoubleClick();
                        } else { // Pomyślne wykrywanie pierwszego kliknięcia
                            firstClickDate = hitTest.Time;
                            firstClickTick = dt;
                            clickNumber = 1;
                            // Returning here keeps the click just recorded instead of letting the
                            // reset below clear it.
                            return;
                        }
                    }
                    // Anulowanie wykrywania
                    firstClickDate = DateTime.MinValue;
                    firstClickTick = 0L;
                    clickNumber = 0;
                }
        }

        private void mainMonthCalendar_MouseLeave(object sender, EventArgs e) {
            if (Created)
                ActionOnLeave(calendarMouseLeaveAction);
        }
    }
}
