/*
 * Lays a MyCheckButton over a source control in the same parent and keeps the two in step. Source
 * events copy position, size, text, visibility and enabled state onto the twin. Checked state
 * flows both ways for CheckBox and RadioButton sources, each direction stopping once both sides
 * agree. Clicks and mouse presses on the twin go to the caller's handlers with the source as
 * sender. Each twin is recorded in a shared list and in a map from source to twin, which
 * SetToolTips reads.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
	public class OptionCheckBoxTwin
	{
		public static void Create(params Control[] ctrls)
		{
		}
	}
	public partial class CheckBoxTwin
	{
		/// <summary>
		/// The control being covered; its events drive every update of the twin.
		/// </summary>
		public  Control      cbxSrc;
		/// <summary>
		/// The visible replacement drawn on top of cbxSrc.
		/// </summary>
		public  MyCheckButton cbxReplace;
		/// <summary>
		/// Every twin ever built, kept for the life of the process.
		/// </summary>
		public  static ArrayList cbxTwins = new ArrayList();
		/// <summary>
		/// Maps each source control to its twin button; a later twin for the same source replaces
		/// the entry.
		/// </summary>
		public  static Hashtable tb_cbxSrc_cbxTwin = new Hashtable();
		private EventHandler clickEventHandler;
		private MouseEventHandler onMouseDown;
		private MouseEventHandler onMouseUp;
		private MouseEventHandler onMouseMove;
		private Form        frm;
		private UserControl userCtrl;

		/// <summary>
		/// Tooltips go on the twin because it covers the source and receives the mouse; a control
		/// with no twin is ignored.
		/// </summary>
		public static void SetToolTips(Control ctrl, ToolTip toolTip, string toolTips){
			Control cbx = (Control)tb_cbxSrc_cbxTwin[ctrl];
			if(cbx !=null){
				toolTip.SetToolTip(cbx, toolTips);
			}
		}

		public static void Create(params Control[] ctrls)
		{
			Create(false, ctrls);
		}
		/// <summary>
		/// Builds one twin per control; inverseImg is copied to each twin's isInverseImage.
		/// </summary>
		public static void Create(bool inverseImg, params Control[] ctrls)
		{
			ArrayList list = new ArrayList();
			foreach(Control cbx in ctrls){
				CheckBoxTwin t = new CheckBoxTwin(cbx, null);
				t.cbxReplace.isInverseImage = inverseImg;
				list.Add( t );
			}
		}
		public static void Create(ArrayList ctrls)
		{
			ArrayList list = new ArrayList();
			foreach(Control cbx in ctrls){
				list.Add( new CheckBoxTwin(cbx, null) );
			}
		}
		public CheckBoxTwin(Control cbxSrc, EventHandler clickEventHandler)
			: this(cbxSrc, clickEventHandler, null, null)
		{
		}
		public CheckBoxTwin(Control cbxSrc, EventHandler clickEventHandler, MouseEventHandler onMouseDown, MouseEventHandler onMouseUp)
			: this(cbxSrc, false, clickEventHandler, onMouseDown, onMouseUp )
		{
		}
		public CheckBoxTwin(Control cbxSrc, bool canDrawTri, EventHandler clickEventHandler, MouseEventHandler onMouseDown, MouseEventHandler onMouseUp)
			: this(cbxSrc, canDrawTri, clickEventHandler, onMouseDown, onMouseUp, null)
		{
		}
		public CheckBoxTwin(Control cbxSrc, bool canDrawTri, EventHandler clickEventHandler, MouseEventHandler onMouseDown, MouseEventHandler onMouseUp, MouseEventHandler onMouseMove)
			: this(cbxSrc, canDrawTri, clickEventHandler, onMouseDown, onMouseUp, onMouseMove, null, false)
		{
		}
		/// <summary>
		/// Every other constructor ends here. The source must already have a parent, because the
		/// twin is added to that parent's controls.
		/// </summary>
		public CheckBoxTwin(Control cbxSrc, bool canDrawTri, EventHandler clickEventHandler, MouseEventHandler onMouseDown, MouseEventHandler onMouseUp, MouseEventHandler onMouseMove, string[] txts, bool isRadioCheckStyle)
		{
			this.cbxSrc = cbxSrc;
			this.clickEventHandler = clickEventHandler;
			this.onMouseUp = onMouseUp;
			this.onMouseDown = onMouseDown;
			this.onMouseMove = onMouseMove;
			this.cbxReplace = new MyCheckButton(canDrawTri);
			this.cbxReplace.ctrlSrc = cbxSrc;
			this.cbxReplace.txts    = txts;
			this.cbxReplace.isRadioCheckStyle = isRadioCheckStyle;
	
			// AutoCheck follows the source: a CheckBox keeps its own setting, a RadioButton always
			// toggles, and any other control never toggles on its own.
			if(cbxSrc is CheckBox){
				this.cbxReplace.AutoCheck = ((CheckBox)this.cbxSrc).AutoCheck;
			}
			else if(cbxSrc is RadioButton){
				this.cbxReplace.AutoCheck = true;
				this.cbxReplace.Checked   = ((RadioButton)this.cbxSrc).Checked;
				((RadioButton)this.cbxSrc).CheckedChanged += new EventHandler(CheckBoxTwin_CheckedChanged);
			}
			else{
				this.cbxReplace.AutoCheck = false;
			}
			this.cbxReplace.Text    = this.cbxSrc.Text;
			this.cbxReplace.Visible = cbxSrc.Visible;
			this.cbxReplace.Enabled = cbxSrc.Enabled;

			// BringToFront puts the twin above the source, so the source is hidden but stays in
			// the form.
			cbxSrc.Parent.Controls.Add(cbxReplace);
			cbxReplace.BringToFront();
			cbxReplace.FlatAppearance.BorderSize =0;
			cbxReplace.FlatStyle = FlatStyle.Flat;

			ConformSizeAndLocation();

			cbxSrc.LocationChanged += new EventHandler(cbxSrc_LocationChanged);
			cbxSrc.SizeChanged     += new EventHandler(cbxSrc_LocationChanged);
			cbxSrc.EnabledChanged  += new EventHandler(cbxSrc_EnabledChanged);
			cbxSrc.TextChanged     += new EventHandler(cbxSrc_TextChanged);
			if(frm !=null){
				frm.Load += new EventHandler(cbxTwin_Load);
			}
			else if(userCtrl !=null){
				userCtrl.Load += new EventHandler(cbxTwin_Load);
			}
			this.cbxSrc.VisibleChanged += new EventHandler(cbxSrc_VisibleChanged);
			
			cbxTwins.Add(this);
			// Registers the twin so SetToolTips can find it by its source.
			tb_cbxSrc_cbxTwin[cbxSrc] = cbxReplace;
			if (this.cbxSrc is CheckBox)
			{
				// The twin takes the source's state before its own CheckedChanged handler is
				// attached below, so this first copy is not pushed back.
				this.cbxReplace.Checked = ((CheckBox)this.cbxSrc).Checked;
				((CheckBox)this.cbxSrc).CheckedChanged +=new EventHandler(cbxSrc_CheckedChanged);
			}
			cbxReplace.CheckedChanged += new EventHandler(cbxReplace_CheckedChanged);
			cbxReplace.Click       += new EventHandler(cbxReplace_Click);
			cbxReplace.MouseDown   += new MouseEventHandler(cbxReplace_MouseDown);
			cbxReplace.MouseUp     += new MouseEventHandler(cbxReplace_MouseUp);
			cbxReplace.MouseMove   += new MouseEventHandler(cbxReplace_MouseMove);
		}
		/// <summary>
		/// A RadioButton source may change because another button in its group was chosen; the twin
		/// follows.
		/// </summary>
		void CheckBoxTwin_CheckedChanged(object sender, EventArgs e)
		{
			if(cbxSrc is RadioButton){
				cbxReplace.Checked = ((RadioButton)cbxSrc).Checked;
			}
		}

		// テキスト。
		private void cbxSrc_TextChanged(object sender, EventArgs e)
		{
			cbxReplace.Text =cbxSrc.Text;
		}
		// 移動しながらのイベントハンドラ。
		private void cbxReplace_MouseMove(object sender, MouseEventArgs e){
			// Unlike down and up, passes the twin itself as sender.
			if(onMouseMove !=null){
				onMouseMove(sender, e);
			}
		}
		private void cbxReplace_MouseDown(object sender, MouseEventArgs e){
			if(onMouseDown !=null){
				onMouseDown(cbxSrc, e);
			}
		}
		private void cbxReplace_MouseUp(object sender, MouseEventArgs e){
			if(onMouseUp !=null){
				onMouseUp(cbxSrc, e);
			}
		}
		/// <summary>
		/// With no click handler, a Button source gets PerformClick, so its own Click handlers run
		/// as if it had been pressed.
		/// </summary>
		private void cbxReplace_Click(object sender, EventArgs e){
			if(clickEventHandler !=null){
				clickEventHandler(cbxSrc, e);
			}
			else{
				if(cbxSrc is Button){
 					((Button)this.cbxSrc).PerformClick();
 				}
			}
		}
		private void cbxTwin_Load(object sender, EventArgs e){
			cbxSrc_LocationChanged(null, null);
		}
		/// <summary>
		/// Reasserts the twin above the source each time visibility changes.
		/// </summary>
		private void cbxSrc_VisibleChanged(object sender, EventArgs e){
			cbxReplace.Visible = cbxSrc.Visible;
			cbxReplace.BringToFront();
		}
		private void cbxSrc_LocationChanged(object sender, EventArgs e){
			ConformSizeAndLocation();
		}
		private void cbxSrc_EnabledChanged(object sender, EventArgs e){
			cbxReplace.Enabled = cbxSrc.Enabled;
		}
		private void cbxReplace_CheckedChanged(object sender, EventArgs e)
		{
			if(cbxSrc is CheckBox){
				if(cbxReplace.Checked != ((CheckBox)this.cbxSrc).Checked){
					// Only the twin's own change (the user's click or key) gets here. The source,
					// hidden under it, takes the focus, so its handlers that heed only a focused
					// (user-clicked) box see the change as the user's.
					this.cbxSrc.Focus();
					((CheckBox)this.cbxSrc).Checked =  cbxReplace.Checked;
				}
			}
			else if(cbxSrc is RadioButton){
				// A radio twin pushes its state to the source only when focused and turning on;
				// any other change is overwritten with the source's state, so the source's group
				// decides.
				if(cbxReplace.Focused         &&
					cbxReplace.Checked == true){
					((RadioButton)this.cbxSrc).Checked = cbxReplace.Checked;
				}
				else{
					cbxReplace.Checked         = ((RadioButton)(this.cbxSrc)).Checked;
				}
			}
		}
		/// <summary>
		/// Copies only when the states differ; the twin's handler then sees equal states and stops,
		/// so the two handlers never bounce.
		/// </summary>
		private void cbxSrc_CheckedChanged(object sender, EventArgs e)
		{
			if(this.cbxSrc is CheckBox){
				if(cbxReplace.Checked != ((CheckBox)this.cbxSrc).Checked){
					cbxReplace.Checked   = ((CheckBox)(this.cbxSrc)).Checked;
				}
			}
		}
		/// <summary>
		/// The twin takes the source's exact bounds in the shared parent.
		/// </summary>
		private void ConformSizeAndLocation(){
			cbxReplace.Location = new System.Drawing.Point(cbxSrc.Location.X, cbxSrc.Location.Y);
			cbxReplace.Size     = new System.Drawing.Size( cbxSrc.Size.Width, cbxSrc.Size.Height);
		}
		
		/// <summary>
		/// Sets the source's flat border to zero when it is a ButtonBase; other controls are left
		/// as they are.
		/// </summary>
		internal void ResetBorderSize(){
			if(this.cbxSrc is ButtonBase){
				((ButtonBase)this.cbxSrc).FlatAppearance.BorderSize = 0;
			}
		}
	}
	/// <summary>
	/// A MyCheckButton created with canDrawTri off.
	/// </summary>
	public class OptionCheckButton : MyCheckButton
	{
		public OptionCheckButton() : base(false){}
	}
}
