using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TalvaVo.Tests
{
    /// <summary>Running windows from tests under Xvfb.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Shows the dialog modally and runs <paramref name="start"/> once it is visible. Message boxes are answered
        /// with their first button (OK / Yes) and their texts returned; after 60 s the dialog is closed.
        /// </summary>
        internal static List<string> RunDialog(Form form, Action start)
        {
            var messages = new List<string>();
            Exception failure = null;
            bool started = false;
            var clock = Stopwatch.StartNew();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    if (AnswerMessageBox(messages)) return;
                    if (!started && form.Visible)
                    {
                        started = true;
                        // after this tick, so that the timer answers the boxes start opens
                        form.BeginInvoke((Action)(() => { try { start(); } catch (Exception ex) { failure = ex; form.Close(); } }));
                    }
                    else if (clock.Elapsed > TimeSpan.FromSeconds(60))
                        form.Close();
                };
                timer.Start();
                form.ShowDialog();
            }
            if (failure != null) throw new Exception("The dialog's run failed", failure);
            return messages;
        }

        /// <summary>Answers an open message box with its first button and keeps its text; false when none is open.</summary>
        internal static bool AnswerMessageBox(List<string> messages)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                if (f.GetType().FullName == "System.Windows.Forms.MessageBox+MessageBoxForm")
                {
                    messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    f.Controls.OfType<Button>().First().PerformClick();
                    return true;
                }
            return false;
        }

        /// <summary>What a window manager does when the window comes to the front (bare Xvfb has none).</summary>
        internal static void Activate(Form form) =>
            typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });

        /// <summary>A key as the window system delivers it to the control: WM_KEYDOWN and WM_KEYUP through its message
        /// pre-processing and its window procedure.</summary>
        internal static void Press(Control control, Keys key)
        {
            control.Focus();
            foreach (int message in new[] { 0x100, 0x101 })
            {
                Message m = Message.Create(control.Handle, message, (IntPtr)key, IntPtr.Zero);
                if (message == 0x101 || !control.PreProcessMessage(ref m))
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { m });
            }
            Application.DoEvents();
        }

        /// <summary>A left click as the window system delivers it: WM_LBUTTONDOWN and WM_LBUTTONUP at x, y.</summary>
        internal static void Click(Control control, int x, int y)
        {
            foreach (int message in new[] { 0x201, 0x202 })
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control,
                    new object[] { Message.Create(control.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)((y << 16) | x)) });
            Application.DoEvents();
        }

        internal static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();
    }
}
