/*
 * Runs a caller-supplied worker thread behind a progress dialog and reports on it. StartProgress
 * ties the dialog to a parent form, shows it, and starts a waiting thread. The waiting thread
 * starts the worker, may also run a looping auto-progress thread, and joins the worker. It then
 * raises WorkCompleted and either hides the dialog or swaps Cancel for End. While the dialog is
 * visible its owner is disabled. Cancelling suspends the worker and auto-progress threads while
 * CancelFired handlers decide, then aborts the waiting, worker and progress threads in that order.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace TalvaVo.Windows.Components.Forms
{
	public class FormProgressInfo : System.Windows.Forms.Form
	{
		/// <summary>
		/// Cancel and End sit at the same spot in the button panel, and EnableButtons shows exactly
		/// one of them at a time.
		/// </summary>
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnEnd;
		private System.Windows.Forms.ContextMenu ctxMnuNotifyMain;
		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.MenuItem miShowProgress;
		private System.Windows.Forms.NotifyIcon notifyMain;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.ProgressBar prgMain;
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// When true, the dialog hides itself after the work finishes or after an accepted cancel;
		/// when false, it stays up with End shown.
		/// </summary>
		private bool autoCloseVar = true;
		/// <summary>
		/// When true, AutoProgressThread drives the bar, and ProgressValue, PerformStep and
		/// SetProgressValueInfo leave the bar value untouched.
		/// </summary>
		private bool autoProgressVar = true;
		/// <summary>
		/// Pause in milliseconds between the one-unit steps of the auto-progress loop.
		/// </summary>
		private int autoProgressIntervalVar = 20;
		/// <summary>
		/// Looping bar thread, created by WaitingThread only when AutoProgress is true.
		/// </summary>
		private Thread prgThreadVar;
		private bool showAsTaskBarIconVar = false;
		/// <summary>
		/// Caller's thread, started and joined by the waiting thread.
		/// </summary>
		private Thread workThreadVar;
		/// <summary>
		/// Created anew by each StartProgress call; it owns the worker's lifetime.
		/// </summary>
		private Thread waitingThreadVar;
		private const string PROGRESS_THREAD_NAME_DEF = "AutoProgress";

		#region Class constructors
		//*********************************************************************
		internal FormProgressInfo()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Class Methods
		/// <summary>
		/// Closes progress form.
		/// </summary>
		public void CloseProgress()
		{
			// Aborts the worker and the auto-progress thread; the waiting thread's Join then
			// returns, so it still runs its completion steps.
			AbortWorkThread();
			HideForm();
		}
		/// <summary>
		/// Add progress.
		/// </summary>
		public void PerformStep(string stepInfo)
		{
			// With a null text only the value moves, e.g. value 40 plus step 10 gives 50; with
			// text the label changes as well.
			if(stepInfo == null)
				ProgressValue += ProgressStep;
			else
				SetProgressValueInfo(ProgressValue + ProgressStep, stepInfo);

		}
		/// <summary>
		/// Sets progress value and information about current operation.
		/// </summary>
		/// <param name="progressValue">Value of progress bar.</param>
		/// <param name="info">Information about operation executed.</param>
		public void SetProgressValueInfo(int progressValue, string info)
		{
			if(AutoProgress == false)
				prgMain.Value = progressValue;
			// The label is updated and repainted at once, even while the bar is auto-driven.
			lblMain.Text = info;
			lblMain.Refresh();
		}
		/// <summary>
		/// Starts progress bar.
		/// </summary>
		/// <param name="parentForm">Parent form.</param>
		/// <param name="workThread">Working thread - see WorkThread type.</param>
		public void StartProgress(Form parentForm, Thread workThread)
		{
			// Owner must be set before Show, because the VisibleChanged handler disables Owner as
			// soon as the form appears.
			Owner = parentForm;
			if(Owner != null)
			{
				Icon = parentForm.Icon;
				notifyMain.Icon = parentForm.Icon;
				// The parent's title is borrowed only when no title was set.
				if(Text.Length == 0)
					Text = parentForm.Text;
			}

			// Stops any previous run first: its waiting thread, then its worker and auto-progress
			// thread.
			AbortWaitingThread();
			this.Show();
			this.Refresh();
			// workThread must not have been started yet, since WaitingThread calls Start on it.
			workThreadVar = workThread;
			waitingThreadVar = new Thread(new ThreadStart(WaitingThread));
			waitingThreadVar.Name = Text + ":" + "WaitingThread";
			waitingThreadVar.Start();
		}
		#endregion

		#region Class properties
		/// <summary>
		/// Gets or sets a value indicating whether to close checking after work is done.
		/// </summary>
		public bool AutoClose
		{
			get{return autoCloseVar;}
			set{autoCloseVar = value;}
		}
		/// <summary>
		/// Gets or sets a value indicating whether progress bar shows mouving operation.
		/// </summary>
		public bool AutoProgress
		{
			get{return autoProgressVar;}
			set{autoProgressVar = value;}
		}
		/// <summary>
		/// Gets or sets a value indicating time interval between auto events.
		/// </summary>
		public int AutoProgressInterval
		{
			get{return autoProgressIntervalVar;}
			set{autoProgressIntervalVar = value;}
		}
		/// <summary>
		/// Gets or sets a value indicating whether work thread might be interrupted.
		/// </summary>
		public bool EnableCancel
		{
			// Cancel starts disabled, so cancelling needs EnableCancel set to true.
			get{return btnCancel.Enabled;}
			set{btnCancel.Enabled = value;}
		}
		/// <summary>
		/// Gets or sets font of lblMain.
		/// </summary>
		public System.Drawing.Font InfoFont
		{
			get{return lblMain.Font;}
			set{lblMain.Font = value;}
		}
		/// <summary>
		/// Gets or sets text of lblMain.
		/// </summary>
		public string InfoText
		{
			get{return lblMain.Text;}
			set
			{
				lblMain.Text = value;
				lblMain.Refresh();
			}
		}
		/// <summary>
		/// Gets or sets text of form title.
		/// </summary>
		public string InfoTitle
		{
			get{return base.Text;}
			set
			{
				base.Text = value;
				// The tray icon's tooltip follows the title.
				notifyMain.Text = value;
				this.Refresh();
			}
		}
		/// <summary>
		/// Gets or sets maximum value of ProgressMain.Maximum
		/// </summary>
		public int ProgressMax
		{
			get{return prgMain.Maximum;}
			set{prgMain.Maximum = value;}
		}
		/// <summary>
		/// Gets or sets minimum value of ProgressMain.Minimum
		/// </summary>
		public int ProgressMin
		{
			get{return prgMain.Minimum;}
			set{prgMain.Minimum = value;}
		}
		/// <summary>
		/// Gets or sets step value of ProgressMain.Step.
		/// </summary>
		public int ProgressStep
		{
			get{return prgMain.Step;}
			set{prgMain.Step = value;}
		}
		/// <summary>
		/// Gets or sets value of ProgressBar.Value.
		/// </summary>
		public int ProgressValue 
		{
			get{return prgMain.Value;}
			set
			{
				// Writes are dropped while AutoProgress is true.
				if(AutoProgress == false)
					prgMain.Value = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether an icon is shown in the Windows task bar.
		/// </summary>
		public bool ShowAsTaskBarIcon
		{
			get{return showAsTaskBarIconVar;}
			set{showAsTaskBarIconVar = value;}
		}
		#endregion

		#region Class events
		/// <summary>
		/// Backing delegate for CancelFired; OnCancelFired reads and invokes it directly.
		/// </summary>
		private CancelEventHandler CancelFiredEventHandler = null;
		/// <summary>
		/// Occurs when the user has clicked on 'Cancel' button.
		/// </summary>
		public event CancelEventHandler CancelFired
		{
			add{CancelFiredEventHandler = (CancelEventHandler)Delegate.Combine(CancelFiredEventHandler, value);}
			remove{CancelFiredEventHandler = (CancelEventHandler)Delegate.Remove(CancelFiredEventHandler, value);}
		}
		private EventHandler WorkCompletedEventHandler = null;
		/// <summary>
		/// Occurs when the work thread esecution has been completed.
		/// </summary>
		public event EventHandler WorkCompleted
		{
			add{WorkCompletedEventHandler = (EventHandler)Delegate.Combine(WorkCompletedEventHandler, value);}
			remove{WorkCompletedEventHandler = (EventHandler)Delegate.Remove(WorkCompletedEventHandler, value);}
		}
		#endregion

		#region Class implementation
		#region Class inherited methods
		//*********************************************************************
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnEnd = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.prgMain = new System.Windows.Forms.ProgressBar();
			this.lblMain = new System.Windows.Forms.Label();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.notifyMain = new System.Windows.Forms.NotifyIcon(this.components);
			this.ctxMnuNotifyMain = new System.Windows.Forms.ContextMenu();
			this.miShowProgress = new System.Windows.Forms.MenuItem();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.btnEnd,
																					 this.btnCancel});
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Location = new System.Drawing.Point(8, 63);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(282, 32);
			this.pnlButtons.TabIndex = 0;
			// 
			// btnEnd
			// 
			this.btnEnd.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnEnd.Location = new System.Drawing.Point(104, 4);
			this.btnEnd.Name = "btnEnd";
			this.btnEnd.TabIndex = 1;
			this.btnEnd.Text = "Koniec";
			this.btnEnd.Click += new System.EventHandler(this.btnEnd_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnCancel.Enabled = false;
			this.btnCancel.Location = new System.Drawing.Point(104, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Przerwij";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// prgMain
			// 
			this.prgMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.prgMain.Location = new System.Drawing.Point(8, 40);
			this.prgMain.Name = "prgMain";
			this.prgMain.Size = new System.Drawing.Size(282, 23);
			this.prgMain.TabIndex = 1;
			// 
			// lblMain
			// 
			this.lblMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblMain.Location = new System.Drawing.Point(8, 0);
			this.lblMain.Name = "lblMain";
			this.lblMain.Size = new System.Drawing.Size(282, 40);
			this.lblMain.TabIndex = 2;
			this.lblMain.Text = "Info";
			this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pnlRight
			// 
			this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlRight.Location = new System.Drawing.Point(290, 0);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(8, 95);
			this.pnlRight.TabIndex = 3;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(8, 95);
			this.pnlLeft.TabIndex = 4;
			// 
			// notifyMain
			// 
			this.notifyMain.ContextMenu = this.ctxMnuNotifyMain;
			this.notifyMain.Text = "";
			// 
			// ctxMnuNotifyMain
			// 
			this.ctxMnuNotifyMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.miShowProgress});
			// 
			// miShowProgress
			// 
			this.miShowProgress.Index = 0;
			this.miShowProgress.Text = "&Przywróć";
			this.miShowProgress.Click += new System.EventHandler(this.miShowProgress_Click);
			// 
			// FormProgressInfo
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 95);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblMain,
																		  this.prgMain,
																		  this.pnlButtons,
																		  this.pnlRight,
																		  this.pnlLeft});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FormProgressInfo";
			this.Text = "FormProgressInfo";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormProgressInfo_Closing);
			this.SizeChanged += new System.EventHandler(this.FormProgressInfo_SizeChanged);
			this.VisibleChanged += new System.EventHandler(this.FormProgressInfo_VisibleChanged);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region Private class methods
		//*********************************************************************
		private void AbortProgressThread()
		{
			// Takes the same lock as the other abort helpers, which guard the thread fields
			// against the UI and waiting threads at once.
			lock(this)
			{
				if(prgThreadVar != null)
					if(prgThreadVar.IsAlive)
					{
						// A suspended thread is resumed first, because Thread.Abort raises
						// ThreadStateException for a suspended thread instead of aborting it.
						if((prgThreadVar.ThreadState & ThreadState.Suspended) != 0)
							prgThreadVar.Resume();
						prgThreadVar.Abort();
					}
			}// lock
		}
		private void AbortWorkThread()
		{
			lock(this)
			{
				try
				{
					if(workThreadVar != null)
						if(workThreadVar.IsAlive)
						{
							if((workThreadVar.ThreadState & ThreadState.Suspended) != 0)
								workThreadVar.Resume();
							workThreadVar.Abort();
						}
				}
				catch (Exception )
				{
				}			
			}//lock

			AbortProgressThread();
		}
		private void AbortWaitingThread()
		{
			lock(this)
			{
				try
				{
					if(waitingThreadVar != null)
						if(waitingThreadVar.IsAlive)
						{
							if((waitingThreadVar.ThreadState & ThreadState.Suspended) != 0)
								waitingThreadVar.Resume();
							waitingThreadVar.Abort();
						}
				}
				catch (System.Exception )
				{
				}
			}//lock
			// The abort order runs waiting thread, worker, then auto-progress thread, so nothing
			// is left to start the worker or keep moving the bar.
			AbortWorkThread();
		}
		private void AutoProgressThread()
		{
			try
			{
				while(true)
				{
					// Cycles without end, e.g. with minimum 0 and maximum 100 the value climbs to
					// 100 and then wraps back to 0.
					if(prgMain.Value < prgMain.Maximum)
						prgMain.Value += 1;
					else
						prgMain.Value = prgMain.Minimum;
					Thread.Sleep(autoProgressIntervalVar);
				}
			}
			catch (ThreadAbortException )
			{
			}

		}
		/// <summary>
		/// True shows Cancel for a running job; false shows End once the job is over or cancelled.
		/// </summary>
		private void EnableButtons(bool lockEnd)
		{
			btnCancel.Visible = lockEnd;
			btnEnd.Visible = !lockEnd;
		}
		private void HideForm()
		{
			this.Hide();			
			if(Owner != null)
				Owner.Focus();
		}
		private void LockParentForm(bool lockVal)
		{
			if(Owner != null)
				Owner.Enabled = !lockVal;
		}
		/// <summary>
		/// CancelEventArgs starts with Cancel true, meaning the cancel goes ahead; a handler sets
		/// Cancel to false to refuse it. With no handlers the cancel always goes ahead.
		/// </summary>
		private void OnCancelFired()
		{
			bool allowToCancel = true;
			if(CancelFiredEventHandler != null)
			{
				// Both threads are frozen so the worker makes no progress while handlers decide.
				SuspendThreads();
				System.ComponentModel.CancelEventArgs eventArg = new System.ComponentModel.CancelEventArgs(true);
				CancelFiredEventHandler(this, eventArg);
				allowToCancel = eventArg.Cancel;
			}
			if(allowToCancel == true)
			{
				// Threads are resumed before AbortWaitingThread aborts them.
				ResumeThreads();
				AbortWaitingThread();
				EnableButtons(false);
				if(AutoClose == true)
					HideForm();
			}
			else
			{
				ResumeThreads();
				this.Refresh();
			}
		}
		private void ResumeThreads()
		{
			if(workThreadVar != null)
				if((workThreadVar.ThreadState & ThreadState.Suspended) != 0)
					workThreadVar.Resume();
			if(prgThreadVar != null)
				if((prgThreadVar.ThreadState & ThreadState.Suspended) != 0)
					prgThreadVar.Resume();
			this.Refresh();
		}
		private void SuspendThreads()
		{
			if(workThreadVar != null)
				if(workThreadVar.IsAlive)
					workThreadVar.Suspend();
			if(prgThreadVar != null)
				if(prgThreadVar.IsAlive)
					prgThreadVar.Suspend();
		}
		/// <summary>
		/// Body of the waiting thread: it blocks on the worker so the UI thread stays free, and it
		/// runs the completion steps.
		/// </summary>
		private void WaitingThread()
		{
			EnableButtons(true);
			try
			{
				if(AutoProgress == true)
				{
					// The bar is reset before the loop thread starts so the animation begins at
					// the minimum.
					prgMain.Value = prgMain.Minimum;
					prgThreadVar = new Thread(new ThreadStart(AutoProgressThread));
					prgThreadVar.Name = Text + ":" + PROGRESS_THREAD_NAME_DEF;
					prgThreadVar.Start();
				}
				// Join waits until the worker ends, whether it finishes normally or is aborted.
				workThreadVar.Start();
				workThreadVar.Join();
				// The bar is filled before the loop thread is stopped, and WorkCompleted is raised
				// on this waiting thread.
				prgMain.Value = prgMain.Maximum;
				AbortProgressThread();
				if(WorkCompletedEventHandler != null)
					WorkCompletedEventHandler(this, new System.EventArgs());

			}
			catch (ThreadAbortException )
			{
			}
			catch (Exception ex)
			{
				// Shows the stack trace as the text and the exception message as the caption.
				MessageBox.Show(ex.StackTrace, ex.Message);
			}
			// Reached only after normal completion or an ordinary exception. A
			// ThreadAbortException is raised again at the end of its catch block, so an aborted
			// waiting thread skips this.
			// The form is hidden on its own thread, where hiding enables the parent again.
			if(AutoClose == true)
				Invoke(new MethodInvoker(HideForm));
			else
			{
				// The dialog stays open with End visible and is restored if minimized.
				EnableButtons(false);
				WindowState = FormWindowState.Normal;
				Show();
			}
		}
		#endregion
		#region Form events
		//*********************************************************************
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			OnCancelFired();
		}
		private void btnEnd_Click(object sender, System.EventArgs e)
		{
			HideForm();
		}
		private void FormProgressInfo_Closing(object sender, CancelEventArgs ea)
		{
			// With an owner the close is always cancelled, so the form is only hidden and can be
			// used again; without one the close proceeds.
			ea.Cancel = (Owner != null);
			if(Owner != null)
			{
				if(btnCancel.Visible == true)
				{
					// When Cancel is visible but disabled, the close request is simply refused.
					if(btnCancel.Enabled == true)
						OnCancelFired();
					ea.Cancel = true;
				}
				else if (btnEnd.Visible == true)
					HideForm();
			}
		}
		private void FormProgressInfo_VisibleChanged(object sender, System.EventArgs e)
		{
			// Disables the owner while the dialog is shown and enables it again once the dialog is
			// hidden.
			LockParentForm(Visible);
		}
		private void miShowProgress_Click(object sender, System.EventArgs e)
		{
			// Tray menu action that restores the dialog and brings it to the front.
			WindowState = FormWindowState.Normal;
			BringToFront();
			Show();
			Focus();
			Refresh();
			Activate();
			SetTopLevel(true);
		}
		#endregion
		private void FormProgressInfo_SizeChanged(object sender, System.EventArgs ea)
		{

		}
		#endregion
	}
}
