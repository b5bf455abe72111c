/*
 * Tool window that floats over a graphic window's main form and keeps the two in step. The
 * constructor adds it to graphicWindow.frontOperationForms, makes the main form its owner unless
 * told not to, and hooks the main form's Closed and Resize events and the window's mode-change
 * callback; the Closed handler takes those hooks off again. Render requests climb the parentForm
 * chain, so only the root form asks the graphic window to render or refresh. Move, layout,
 * visibility and activation events are passed on to the graphic window or the main form, and
 * closing triggers one last scene update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor
{
	public class FrontOperationForm : GraphicForm
	{
		private class FormPositionRecord
		{
			public Point location;

			public Size size;
		}

		protected BaseGraphicWindow graphicWindow;

		private FrontOperationForm parentForm;

		private bool canRenerAllTime;

		private Timer renderTimer;

		private IContainer components = null;

		protected bool eliminated;

		private Timer timer;

		private static FormPositionRecord formPositionRecord;

		public bool CanRenderAllTime
		{
			set
			{
			}
		}

		public bool followMainFormWindowState = true;

		public bool canChangeTopmostStatus = true;

		public bool canChangeColorScheme = true;

		/// <summary>
		/// Parameterless constructor: graphicWindow stays null and only the Load handler from
		/// InitializeComponent is attached, which null-checks graphicWindow.
		/// </summary>
		public FrontOperationForm()
			: base((AbstractGraphicWindow)null)
		{
			InitializeComponent();
			base.Icon = BaseGraphicWindow.FormIcon;
		}

		public FrontOperationForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
			: this(graphicWindow, parentForm, assignOwner: true)
		{
		}

		public FrontOperationForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, bool assignOwner)
			: base(graphicWindow)
		{
			InitializeComponent();
			base.Icon = BaseGraphicWindow.FormIcon;
			this.graphicWindow = graphicWindow;
			this.parentForm = parentForm;
			// An owned form stays above its owner and minimizes with it; pass assignOwner false to
			// skip this.
			if (assignOwner && graphicWindow != null && graphicWindow.mainForm != null)
			{
				base.Owner = graphicWindow.mainForm;
			}
			base.KeyDown += FrontOperationForm_KeyDown;
			base.Move += FrontOperationForm_Moved;
			base.Resize += FrontOperationForm_Moved;
			base.Closing += FrontOperationForm_Closing;
			base.Layout += FrontOperationForm_Layout;
			base.Disposed += FrontOperationForm_Disposed;
			base.Closed += FrontOperationForm_Closed;
			// From here graphicWindow and its mainForm must be non-null, since both are
			// dereferenced without a check.
			this.graphicWindow.mainForm.Closed += mainForm_Closed;
			this.graphicWindow.mainForm.Resize += mainForm_Resize;
			// Activation also runs the window-state sync, so reactivating the form matches it to
			// the main form's state again.
			base.Activated += mainForm_Resize;
			base.Activated += FrontOperationForm_Activated;
			base.Deactivate += FrontOperationForm_Deactivate;
			base.VisibleChanged += FrontOperationForm_VisibleChanged;
			this.graphicWindow.frontOperationForms.Add(this);
			// Appends to the window's multicast callback, so a mode change closes this form; the
			// Closed handler removes the same target and method pair.
			this.graphicWindow.modeChangCallBack = (BaseGraphicWindow.ModeChangCallBack)Delegate.Combine(this.graphicWindow.modeChangCallBack, new BaseGraphicWindow.ModeChangCallBack(OnGraphicWindowModeChanged));
			MouseEnter += FrontOperationForm_Enter;
			ApplyAutoSize(this);
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is released before base disposal and nulled, so a second Dispose call
			// skips it.
			if (renderTimer != null)
			{
				renderTimer.Stop();
				renderTimer.Enabled = false;
				renderTimer.Dispose();
				renderTimer = null;
			}

			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected  void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanlaNor.FrontOperationForm));
			this.SuspendLayout();
			// 
			// FrontOperationForm
			// 
			this.BackColor = System.Drawing.Color.Silver;
			this.ClientSize = new System.Drawing.Size(292, 283);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FrontOperationForm";
			this.ShowInTaskbar = false;
			this.Text = "FrontOperationForm";
			this.Load += new System.EventHandler(this.FrontOperationForm_Load);
			this.ResumeLayout(false);

		}

		public void ActivateTimer()
		{
			timer = new Timer();
			// Each call makes a new timer; the captured local below lets FormClosed dispose
			// exactly this one even if the field is replaced later.
			timer.Interval = 10;
			timer.Tick += timer_Tick;
			timer.Start();
			// It ticks while the form is shown: the closed form stops it.
			Timer shown = timer;
			FormClosed += delegate { shown.Dispose(); };
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			if (graphicWindow != null)
			{
				graphicWindow.OnFrontOperationFormTimerClick();
			}
		}

		private void FrontOperationForm_Activated(object sender, EventArgs e)
		{
			if (graphicWindow != null && graphicWindow.mainForm != null)
			{
				graphicWindow.mainForm.FormActivated = true;
			}
		}

		private void FrontOperationForm_Deactivate(object sender, EventArgs e)
		{
			if (graphicWindow != null && graphicWindow.mainForm != null)
			{
				graphicWindow.mainForm.FormActivated = false;
			}
		}

		/// <summary>
		/// Returning false reports Tab as unhandled by the form.
		/// </summary>
		protected override bool ProcessTabKey(bool forward)
		{
			return false;
		}

		private void SetControlMouseDownEvents(Control control)
		{
			// Only these types get the handler, so a click on a label, panel or empty area gives
			// focus back to the form; the recursion reaches nested children.
			if (control is Form || control is GroupBox || control is Label || control is PictureBox || control is Panel)
			{
				control.MouseDown += OnControlMouseDown;
			}

			foreach (Control child in control.Controls)
			{
				SetControlMouseDownEvents(child);
			}
		}

		private void OnControlMouseDown(object sender, MouseEventArgs e)
		{
			Focus();
		}

		protected virtual void FrontOperationForm_Enter(object sender, EventArgs e)
		{
		}

		protected virtual  void mainForm_Resize(object sender, EventArgs e)
		{
			if (!eliminated)
			{
				// Does nothing once eliminated is set. A minimized main form minimizes this one
				// only when followMainFormWindowState is true; any other main-form state forces
				// Normal, so a maximized front form is restored.
				if (graphicWindow.mainForm.WindowState == FormWindowState.Minimized)
				{
					if (followMainFormWindowState)
					{
						base.WindowState = FormWindowState.Minimized;
					}

					return;
				}

				base.WindowState = FormWindowState.Normal;
			}
		}

		protected virtual  void RenderBackGround(object sender, EventArgs e)
		{
			if (canRenerAllTime)
			{
				RefreshScene();
			}
		}

		public void UpdateScene()
		{
			UpdateScene(allWindows: false);
		}

		public void UpdateScene(bool allWindows)
		{
			// Nothing renders before the handle exists or after it is destroyed.
			if (!base.Created)
			{
				return;
			}

			if (!canRenerAllTime)
			{
				// The allWindows flag is passed on when forwarding to the parent.
				if (parentForm == null)
				{
					// Only the root renders: a grandchild forwards to its child, the child to the
					// root, and the root calls FullRender once. Render exceptions are swallowed.
					try
					{
						graphicWindow.FullRender(true, allWindows);
						return;
					}
					catch
					{
						return;
					}
				}

				parentForm.UpdateScene(allWindows);
			}
		}

		public void RefreshScene()
		{
			if (base.Created)
			{
				// Same upward walk as UpdateScene, ending in Refresh3DEvironment on the root.
				if (parentForm == null)
				{
					graphicWindow.Refresh3DEvironment();
				}
				else
				{
					parentForm.RefreshScene();
				}
			}
		}

		public void OnGraphicWindowModeChanged()
		{
			Close();
		}

		private void FrontOperationForm_Moved(object sender, EventArgs e)
		{
			if (!canRenerAllTime)
			{
				RefreshScene();
			}
		}

		private void FrontOperationForm_Closing(object sender, CancelEventArgs e)
		{
			if (renderTimer != null)
			{
				renderTimer.Stop();
			}

			// Closing fires while the handle still exists, so Created is true and the scene is
			// redrawn once more.
			UpdateScene();
		}

		private void FrontOperationForm_Disposed(object sender, EventArgs e)
		{
			graphicWindow.frontOperationForms.Remove(this);
			// Once this is set, mainForm_Resize leaves the form's state alone.
			eliminated = true;
		}

		private void FrontOperationForm_Layout(object sender, LayoutEventArgs e)
		{
			if (renderTimer != null)
			{
				renderTimer.Start();
			}

			if (parentForm != null)
			{
				// A child's layout clears the parent's TopMost and repaints it before notifying
				// the graphic window.
				parentForm.TopMost = false;
				parentForm.Refresh();
			}

			graphicWindow.OnFrontOperationActivated();
		}

		private void FrontOperationForm_VisibleChanged(object sender, EventArgs e)
		{
			graphicWindow.OnFrontOperationVisibleChanged();
			if (base.Visible)
			{
				// Reapplied on every show, whatever canChangeColorScheme says.
				GraphicForm.formColorScheme.Apply(this);
			}
		}

		protected virtual  void FrontOperationForm_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void mainForm_Closed(object sender, EventArgs e)
		{
			Close();
		}

		private void FrontOperationForm_Load(object sender, EventArgs e)
		{
			if (graphicWindow != null)
			{
				// Captured-input and key state are reset before the controls are styled.
				graphicWindow.isUserButtonCaptured = false;
			}

			if (graphicWindow != null && graphicWindow.mainForm != null)
			{
				graphicWindow.mainForm.ClearKeysStatus();
			}

			if (canChangeColorScheme)
			{
				GraphicForm.formColorScheme.Apply(this);
			}

			ApplyAutoSize(this);
			SetControlMouseDownEvents(this);
			SetButtonToUseVisualStyleBackColor(this);
		}

		private void FrontOperationForm_Closed(object sender, EventArgs e)
		{
			if (graphicWindow != null)
			{
				// Undoes what the constructor attached, so the window and main form stop calling a
				// closed form.
				graphicWindow.mainForm.Closed -= mainForm_Closed;
				graphicWindow.mainForm.Resize -= mainForm_Resize;
				graphicWindow.modeChangCallBack = (BaseGraphicWindow.ModeChangCallBack)Delegate.Remove(graphicWindow.modeChangCallBack, new BaseGraphicWindow.ModeChangCallBack(OnGraphicWindowModeChanged));
				graphicWindow.frontOperationForms.Remove(this);
			}

			if (base.Owner != null)
			{
				base.Owner.RemoveOwnedForm(this);
				base.Owner = null;
			}

			if (graphicWindow != null)
			{
				graphicWindow.OnFrontOperationClosed();
			}

			if (!eliminated)
			{
				// Saved only on the first close; eliminated then blocks a second save and later
				// window-state syncs.
				formPositionRecord = new FormPositionRecord();
				formPositionRecord.location = base.Location;
				formPositionRecord.size = base.Size;
				eliminated = true;
			}
		}
	}
}
