/*
 * A panel that lists undo or redo action descriptions taken from an IUndoRedo source and runs the
 * one the user picks. Show places the panel just below a given control, refills the list and moves
 * the panel into the requested parent. Calling Show again in the same mode while the panel is
 * visible hides it instead. Hovering selects the item under the pointer, and a left click or the
 * action button calls DoAction with a step count, then hides the panel and any popup holding it.
 * Show must run before a click, because it sets iUndoRedo and forUndo.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraBars;

    public class UndoRedoControl:UserControl
	{
        private LanlaNor.AbstractGraphicWindow graphicWindow;
        private IUndoRedo iUndoRedo;
        /// <summary>
        /// The mode from the last Show, also compared on the next Show to decide whether to toggle
        /// the panel off.
        /// </summary>
        private bool forUndo;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Button btnAction;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnClose;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public UndoRedoControl(LanlaNor.AbstractGraphicWindow graphicWindow)
		{
			InitializeComponent();

			this.graphicWindow = graphicWindow;
			this.listBox1.SelectedIndexChanged += new EventHandler(this.listBox1_SelectedIndexChanged);
			this.listBox1.MouseMove += new MouseEventHandler(this.listBox1_MouseMove);
			this.listBox1.MouseUp += new MouseEventHandler(this.listBox1_MouseUp);

			CheckBoxTwin.Create(new Control[] { btnAction, btnClose });
		}

		private void listBox1_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// Releasing the left button over a hovered item acts like pressing the action
				// button. MouseMove has already made that item the selection.
				if((listBox1.ClientRectangle.Contains(e.X,e.Y))&&(listBox1.SelectedIndex > -1))
				{
					btnAction_Click(null,null);
				}
			}
		}

		private void listBox1_MouseMove(object sender, MouseEventArgs e)
		{
			// Each item rectangle is hit-tested in turn. A pointer outside the list, or below the
			// last item, leaves -1 and clears the selection.
			if(e.Button == MouseButtons.None || e.Button == MouseButtons.Left)
			{
				int itemIndex = -1;
				Rectangle r = listBox1.ClientRectangle;
				if(r.Contains(e.X, e.Y)) 
				{
					for(int i = 0; i < listBox1.Items.Count; i++) 
					{
						string item = (string)listBox1.Items[i];
						if(listBox1.GetItemRectangle(i).Contains(e.X,e.Y)) 
						{
							itemIndex = i;
							break;
						}
					}
				}
				listBox1.SelectedIndex = itemIndex;
			}
		}

		private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.btnAction = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.BackColor = System.Drawing.Color.Silver;
			this.listBox1.HorizontalScrollbar = true;
			this.listBox1.Location = new System.Drawing.Point(4, 9);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(148, 173);
			this.listBox1.TabIndex = 0;
			// 
			// btnAction
			// 
			this.btnAction.Location = new System.Drawing.Point(73, 186);
			this.btnAction.Name = "btnAction";
			this.btnAction.Size = new System.Drawing.Size(75, 22);
			this.btnAction.TabIndex = 1;
			this.btnAction.Text = "button1";
			this.btnAction.Visible = false;
			this.btnAction.Click += new System.EventHandler(this.btnAction_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.LightGray;
			this.groupBox1.Controls.Add(this.btnClose);
			this.groupBox1.Controls.Add(this.btnAction);
			this.groupBox1.Controls.Add(this.listBox1);
			this.groupBox1.Location = new System.Drawing.Point(1, -4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(157, 214);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(8, 186);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(61, 22);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// UndoRedoControl
			// 
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.Controls.Add(this.groupBox1);
			this.Name = "UndoRedoControl";
			this.Size = new System.Drawing.Size(158, 210);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void Show(Control parentControl, Control control, bool forUndo, IUndoRedo iUndoRedo)
		{
			Show(parentControl, control, forUndo, iUndoRedo, true);
		}

		public void Show(Control parentControl, Control control, bool forUndo, IUndoRedo iUndoRedo, bool showCloseBtn)
		{
			// The toggle-off applies only to a visible, parented panel that has a close button, is
			// not in a popup container and is in the same mode. In every other case the panel is
			// repositioned and refilled.
			if(
				(this.Visible)&&
				(this.Parent!=null)&&
				(!(parentControl is PopupControlContainer))&&
				(showCloseBtn)&&
				(!(this.Parent is PopupControlContainer))&&
				forUndo==this.forUndo
				)
			{
				this.Visible = false;
				return;
			}
			// The ancestors' offsets are added until the top-level parent. For example, a control
			// at (10,20) with height 24, inside a panel at (5,100) on a form, gives (10,44) +
			// (5,100) = (15,144); the form's own Location is not added.
			Point p = new Point(0, 0);
			if (control != null)
			{
				p = new Point(control.Location.X, control.Location.Y + control.Height);
				Control c = control.Parent;
				while(c.Parent != null)
				{
					p = new Point(p.X + c.Location.X, p.Y + c.Location.Y);
					c = c.Parent;
				}
			}
			this.Location = p;
			this.forUndo = forUndo;
			this.iUndoRedo=iUndoRedo;
			// The list is rebuilt on every Show, so it reflects the current history.
			this.listBox1.Items.Clear();
			foreach(string item in this.iUndoRedo.GetActionDiscriptions(this.forUndo))
			{
				listBox1.Items.Add(item);
			}
			if(forUndo)
			{
				this.btnAction.Text = "Undo";
			}
			else
			{
				this.btnAction.Text = "Redo";
			}
			this.btnClose.Visible = showCloseBtn;
			// The panel is reparented only when the parent differs, removing it from the old
			// parent first.
			if(parentControl != this.Parent)
			{
				if(this.Parent != null)
				{
					this.Parent.Controls.Remove(this);
				}
				parentControl.Controls.Add(this);
			}
			if(this.Parent is PopupControlContainer)
			{
				// A popup container is resized to fit the panel exactly.
				this.Parent.Size = this.Size;
			}
			this.BringToFront();
			this.Visible = true;
		
		}

		private void btnAction_Click(object sender, EventArgs e)
		{
			// The selected index is zero-based while DoAction takes a count, so the first listed
			// item (index 0) runs 1 step and the third runs 3. The panel is hidden before the
			// action runs.
			if(listBox1.SelectedIndex >= 0)
			{
				this.Visible = false;
				if(listBox1.SelectedIndex >= 0)
				{
					iUndoRedo.DoAction(listBox1.SelectedIndex+1, forUndo);
				}
				if(this.Parent is PopupControlContainer)
				{
					((PopupControlContainer)this.Parent).HidePopup();
				}
			}
		}

		/// <summary>
		/// Hides the panel and, when it sits in a popup container, closes that popup too.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Visible = false;
			if(this.Parent is PopupControlContainer)
			{
				((PopupControlContainer)this.Parent).HidePopup();
			}
		}

	}
}
