/*
 * Wraps a single FormProgressInfo created in the constructor. Every property and method forwards
 * straight to that form, so the component keeps no progress state of its own. The form's
 * CancelFired and WorkCompleted events are re-raised with this component as the sender.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalvaVo.Windows.Components.Forms;

namespace TalvaVo.Windows.Components
{
	/// <summary>
	/// Komponent do uzyskiwania pasków postępu dla wielowątkowych aplikacji.
	/// </summary>
	public class ProgressInfo : System.ComponentModel.Component, IProgressInfo
	{
		/// <summary>
		/// Assigned once in the constructor and never replaced, so every member reads and writes
		/// this one form's state.
		/// </summary>
		private FormProgressInfo frmPrgInfoVar;

		public bool AutoClose
		{
			get
			{
				return frmPrgInfoVar.AutoClose;
			}
			set
			{
				frmPrgInfoVar.AutoClose = value;
			}
		}

		public bool AutoProgress
		{
			get
			{
				return frmPrgInfoVar.AutoProgress;
			}
			set
			{
				frmPrgInfoVar.AutoProgress = value;
			}
		}

		public int AutoProgressInterval
		{
			get
			{
				return frmPrgInfoVar.AutoProgressInterval;
			}
			set
			{
				frmPrgInfoVar.AutoProgressInterval = value;
			}
		}

		public bool EnableCancel
		{
			get
			{
				return frmPrgInfoVar.EnableCancel;
			}
			set
			{
				frmPrgInfoVar.EnableCancel = value;
			}
		}

		public Font InfoFont
		{
			get
			{
				return frmPrgInfoVar.InfoFont;
			}
			set
			{
				frmPrgInfoVar.InfoFont = value;
			}
		}

		public string InfoText
		{
			get
			{
				return frmPrgInfoVar.InfoText;
			}
			set
			{
				frmPrgInfoVar.InfoText = value;
			}
		}

		public string InfoTitle
		{
			get
			{
				return frmPrgInfoVar.InfoTitle;
			}
			set
			{
				frmPrgInfoVar.InfoTitle = value;
			}
		}

		public int ProgressMax
		{
			get
			{
				return frmPrgInfoVar.ProgressMax;
			}
			set
			{
				frmPrgInfoVar.ProgressMax = value;
			}
		}

		public int ProgressMin
		{
			get
			{
				return frmPrgInfoVar.ProgressMin;
			}
			set
			{
				frmPrgInfoVar.ProgressMin = value;
			}
		}

		public int ProgressStep
		{
			get
			{
				return frmPrgInfoVar.ProgressStep;
			}
			set
			{
				frmPrgInfoVar.ProgressStep = value;
			}
		}

		public int ProgressValue
		{
			get
			{
				return frmPrgInfoVar.ProgressValue;
			}
			set
			{
				frmPrgInfoVar.ProgressValue = value;
			}
		}

		public ProgressInfo()
		{
			frmPrgInfoVar = new FormProgressInfo();
			// Subscribed once here, so both events are forwarded for the component's whole
			// lifetime.
			frmPrgInfoVar.CancelFired += new System.ComponentModel.CancelEventHandler(frmPrgInfoVar_CancelFired);
			frmPrgInfoVar.WorkCompleted += new System.EventHandler(frmPrgInfoVar_WorkCompleted);
		}

		public void CloseProgress()
		{
			frmPrgInfoVar.CloseProgress();
		}

		public void PerformStep()
		{
			// Forwards null as the step info, so the no-argument overload takes the same path as
			// PerformStep(string) with no text.
			frmPrgInfoVar.PerformStep(null);
		}

		public void PerformStep(string stepInfo)
		{
			frmPrgInfoVar.PerformStep(stepInfo);
		}

		public void SetProgressValueInfo(int progressValue, string info)
		{
			frmPrgInfoVar.SetProgressValueInfo(progressValue, info);
		}

		public void StartProgress(Form parentForm, System.Threading.Thread workThread)
		{
			// The parent form and worker thread are handed on unchanged; any check on them happens
			// inside the form.
			frmPrgInfoVar.StartProgress(parentForm, workThread);
		}

		private void frmPrgInfoVar_CancelFired(object sender, System.ComponentModel.CancelEventArgs ea)
		{
			// The same CancelEventArgs object is passed on, so a Cancel value set by a listener
			// lands on the object the form raised. With no subscribers, nothing is raised.
			if (CancelFired != null) CancelFired(this, ea);
		}

		private void frmPrgInfoVar_WorkCompleted(object sender, System.EventArgs ea)
		{
			// Re-raised with this component as the sender rather than the inner form.
			if (WorkCompleted != null) WorkCompleted(this, ea);
		}

		public event System.ComponentModel.CancelEventHandler CancelFired;
		public event System.EventHandler WorkCompleted;
	}
}
