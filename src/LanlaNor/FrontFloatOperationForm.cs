/*
 * Keeps a floating tool form above the main window only while the application is in use. It tracks
 * activation of itself and of the main form. A 10 ms timer drops TopMost when both have lost focus
 * and restores it while the main form holds focus. It also restores its window state on
 * reactivation and unhooks the main-form handlers when disposed.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor
{
	public class FrontFloatOperationForm : FrontOperationForm
	{
		private Timer timer;

		private bool mainFormFocusLost;

		private bool focusLost;

		private FormWindowState windowStateOnFocusLost;

		/// <summary>
		/// Registers no handlers and starts no timer.
		/// </summary>
		public FrontFloatOperationForm()
		{
		}

		public FrontFloatOperationForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
		{
			base.Activated += Form_Activated;
			base.Deactivate += Form_Deactivate;
			base.Disposed += Form_Disposed;
			graphicWindow.mainForm.Deactivate += mainForm_Deactivate;
			graphicWindow.mainForm.Activated += mainForm_Activated;
			timer = new Timer();
			timer.Interval = 10;
			timer.Tick += timer_Tick;
			timer.Enabled = true;
			timer.Start();
		}

		private void Form_Disposed(object sender, EventArgs e)
		{
			// Unhooking stops the main form from calling into this form after disposal.
			graphicWindow.mainForm.Deactivate -= mainForm_Deactivate;
			graphicWindow.mainForm.Activated -= mainForm_Activated;
			timer.Stop();
			timer.Dispose();
		}

		private void mainForm_Deactivate(object sender, EventArgs e)
		{
			mainFormFocusLost = true;
		}

		private void mainForm_Activated(object sender, EventArgs e)
		{
			mainFormFocusLost = false;
			if (!TopMost)
			{
				TopMost = true;
			}
		}

		private void Form_Activated(object sender, EventArgs e)
		{
			if (focusLost)
			{
				focusLost = false;
				// Restores the state captured at deactivation unless that state was Minimized. For
				// example, a form maximized when focus left returns to maximized.
				if (base.WindowState != windowStateOnFocusLost && windowStateOnFocusLost != FormWindowState.Minimized)
				{
					base.WindowState = windowStateOnFocusLost;
				}
			}
		}

		private void Form_Deactivate(object sender, EventArgs e)
		{
			focusLost = true;
			windowStateOnFocusLost = base.WindowState;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// When both forms have lost focus, dropping TopMost lets other applications' windows
			// cover it.
			if (mainFormFocusLost && focusLost && TopMost)
			{
				TopMost = false;
			}
			if (graphicWindow.mainForm.Focused || graphicWindow.mainForm.ContainsFocus)
			{
				if (!TopMost)
				{
					TopMost = true;
				}
			}
		}
	}
}
