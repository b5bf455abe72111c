/*
 * A dialog that edits one user tool button: its text, tooltip, URL flags, size, three images
 * (normal, checked and hover), image placement, up to 18 event-to-tool slots, a two-part
 * visibility condition, and sticky and radial-menu flags per mouse button. The constructor copies
 * the caller's values into the controls. After the dialog closes, the caller reads results back
 * through the public properties and fields. btnSample is a live preview, rebuilt by
 * UpdateSampleButtonSettings after most edits, and its image follows its check and hover state.
 * Tool choices go through OperationCustomizeFormDerived and are written straight into the
 * userTools array that the caller passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using LanlaNor;
using System.IO;


namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The base constructor receives graphicWindow. The tool pickers cast it to
	/// AnimationDesignGraphicWindow, so this form can only pick tools when that is the window's
	/// real type.
	/// </summary>
	public class UserToolButtonCustomizeForm : FrontOperationForm
	{
		//
		// Note: if root form size is changed, the button sizes must be modified!!!.
		// 


		public static int MaxButtonImageSize = 500;
		/// <summary>
		/// Set as the Minimum of both size boxes in the constructor, replacing the designer minimum
		/// of 10.
		/// </summary>
		public static int MinButtonSize = 4;

		/// <summary>
		/// Multiplier for the preview size and for the preview images; 1 means no resizing. For
		/// example, 1.5 turns a 24 x 24 button into a 36 x 36 preview.
		/// </summary>
		protected float contentScale = 1;
		/// <summary>
		/// Stored by the constructor and applied to the preview only in the Shown handler.
		/// </summary>
		protected Font font = null;

		/// <summary>
		/// lblEvents, txtTools, btnSets and btnRemoves are filled in the constructor so that index
		/// k in every array belongs to the same event row. That same k is the slot in userTools.
		/// </summary>
		private System.Windows.Forms.Label[] lblEvents;
		private System.Windows.Forms.TextBox[] txtTools;
		private System.Windows.Forms.Button[] btnSets;
		private System.Windows.Forms.Button[] btnRemoves;
		/// <summary>
		/// The initializer is replaced by the constructor argument. ShowUserTools walks
		/// userTools.Length and indexes txtTools, so the passed array may hold at most 18 entries.
		/// </summary>
		public ShortCutOperation[] userTools = new ShortCutOperation[18];

		/// <summary>
		/// Must hold at least 5 entries, in the order LMB, MMB, RMB, X1, X2. It is read in the
		/// constructor and written back only in btnOK_Click.
		/// </summary>
		public bool[] streamLineStickyBtns = null;
		/// <summary>
		/// The two tools of the button-visible statement. Null means the slot is empty and shows as
		/// blank text.
		/// </summary>
		public ShortCutOperation conditionOp1 = null;
		public ShortCutOperation conditionOp2 = null;

		private System.Windows.Forms.Timer timer;
		/// <summary>
		/// The size passed in. The Load handler uses it, scaled by contentScale, to size the
		/// preview.
		/// </summary>
		private Size initialBtnSize = new Size(24, 24);
		/// <summary>
		/// The unscaled size chosen in the size boxes, exposed as ButtonSize. The preview itself is
		/// shown at this size times contentScale.
		/// </summary>
		public Size btnSizeSet = new Size(24, 24);
		/// <summary>
		/// imageNormal, imageChecked and imageHover are what the preview draws. They are resized
		/// copies when contentScale is not 1; the picture boxes keep showing the originals.
		/// </summary>
		private Image imageNormal = null;
		private Image imageChecked = null;
		private Image imageHover = null;
		/// <summary>
		/// Set only when the user picks a file in this session, together with its path. It is
		/// disposed on Cancel or when the normal image is cleared.
		/// </summary>
		public Image ChosenImage = null;
		public string ChosenImageFile = null;

		/// <summary>
		/// Set to true once the user clears the normal image. This lets the caller tell a
		/// deliberate clear from an untouched image.
		/// </summary>
		public bool ClearImagePerformed = false; 
		public Image ChosenImageChecked = null;
		public string ChosenImageCheckedFile = null;

		public bool ClearImageCheckedPerformed = false;
		public Image ChosenImageHover= null;
		public string ChosenImageHoverFile = null;
		public bool ClearImageHoverPerformed = false;

		/// <summary>
		/// imageLoc_cmbxIndex_table and cmbxIndex_imageLoc_table are filled in the constructor as
		/// exact inverses. They translate between a combo row and the stored location value,
		/// because the two orders differ.
		/// </summary>
		private Hashtable imageLoc_cmbxIndex_table = new Hashtable();
		private Hashtable cmbxIndex_imageLoc_table = new Hashtable();
		/// <summary>
		/// Maps each resized preview image to the source image it came from, so the clipboard
		/// buttons copy the unscaled source.
		/// </summary>
		private Hashtable tb_img_imgOriginal = new Hashtable();
		/// <summary>
		/// Cap on each picture box dimension. A 200 x 40 image is shown in an 83 x 40 box.
		/// </summary>
		private int maxImbBxSize = 83;
		/// <summary>
		/// UpdateSampleButtonSettings returns at once while this is false. During the constructor,
		/// setting the checkboxes and combo fires change events before all the controls hold their
		/// values.
		/// </summary>
		private bool formInitialized = false;

		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		public System.Windows.Forms.TextBox txtToolText;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtToolTip;
		private System.Windows.Forms.NumericUpDown nudWidth;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudHeight;
		private System.Windows.Forms.CheckBox cbxApplySizeToAllSameGroup;
		private System.Windows.Forms.CheckBox cbxApplySizeToAllSameWindow;
		private System.Windows.Forms.Button cbxImage;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnRemove17;
		private System.Windows.Forms.Button btnSet17;
		protected System.Windows.Forms.TextBox txt17;
		private System.Windows.Forms.Label lblEvent17;
		private System.Windows.Forms.Button btnRemove16;
		private System.Windows.Forms.Button btnSet16;
		private System.Windows.Forms.Button btnRemove15;
		private System.Windows.Forms.Button btnSet15;
		protected System.Windows.Forms.TextBox txt16;
		private System.Windows.Forms.Label lblEvent16;
		protected System.Windows.Forms.TextBox txt15;
		private System.Windows.Forms.Label lblEvent15;
		private System.Windows.Forms.Button btnRemove13;
		private System.Windows.Forms.Button btnSet13;
		private System.Windows.Forms.Button btnRemove12;
		private System.Windows.Forms.Button btnSet12;
		protected System.Windows.Forms.TextBox txt13;
		private System.Windows.Forms.Label lblEvent13;
		protected System.Windows.Forms.TextBox txt12;
		private System.Windows.Forms.Label lblEvent12;
		private System.Windows.Forms.Button btnRemove14;
		private System.Windows.Forms.Button btnSet14;
		protected System.Windows.Forms.TextBox txt14;
		private System.Windows.Forms.Label lblEvent14;
		private System.Windows.Forms.Button btnRemove11;
		private System.Windows.Forms.Button btnSet11;
		private System.Windows.Forms.Button btnRemove10;
		private System.Windows.Forms.Button btnSet10;
		private System.Windows.Forms.Button btnRemove9;
		private System.Windows.Forms.Button btnSet9;
		private System.Windows.Forms.Button btnRemove8;
		private System.Windows.Forms.Button btnSet8;
		private System.Windows.Forms.Button btnRemove7;
		private System.Windows.Forms.Button btnSet7;
		private System.Windows.Forms.Button btnRemove6;
		private System.Windows.Forms.Button btnSet6;
		protected System.Windows.Forms.TextBox txt11;
		private System.Windows.Forms.Label lblEvent11;
		protected System.Windows.Forms.TextBox txt10;
		private System.Windows.Forms.Label lblEvent10;
		protected System.Windows.Forms.TextBox txt9;
		private System.Windows.Forms.Label lblEvent9;
		protected System.Windows.Forms.TextBox txt8;
		private System.Windows.Forms.Label lblEvent8;
		protected System.Windows.Forms.TextBox txt7;
		private System.Windows.Forms.Label lblEvent7;
		protected System.Windows.Forms.TextBox txt6;
		private System.Windows.Forms.Label lblEvent6;
		private System.Windows.Forms.Button btnRemove5;
		private System.Windows.Forms.Button btnSet5;
		private System.Windows.Forms.Button btnRemove4;
		private System.Windows.Forms.Button btnSet4;
		private System.Windows.Forms.Button btnRemove3;
		private System.Windows.Forms.Button btnSet3;
		private System.Windows.Forms.Button btnRemove2;
		private System.Windows.Forms.Button btnSet2;
		private System.Windows.Forms.Button btnRemove1;
		private System.Windows.Forms.Button btnSet1;
		private System.Windows.Forms.Button btnRemove0;
		private System.Windows.Forms.Button btnSet0;
		protected System.Windows.Forms.TextBox txt5;
		private System.Windows.Forms.Label lblEvent5;
		protected System.Windows.Forms.TextBox txt4;
		private System.Windows.Forms.Label lblEvent4;
		protected System.Windows.Forms.TextBox txt3;
		private System.Windows.Forms.Label lblEvent3;
		protected System.Windows.Forms.TextBox txt2;
		private System.Windows.Forms.Label lblEvent2;
		protected System.Windows.Forms.TextBox txt1;
		private System.Windows.Forms.Label lblEvent1;
		protected System.Windows.Forms.TextBox txt0;
		private System.Windows.Forms.Label lblEvent0;
		private System.Windows.Forms.Button cbxClearImage;
		private System.Windows.Forms.Label lblImgSize;
		private System.Windows.Forms.PictureBox ptxImage;
		private System.Windows.Forms.PictureBox ptxImageChecked;
		private System.Windows.Forms.Label lblImgCheckedSize;
		private System.Windows.Forms.Button cbxClearImageChecked;
		private System.Windows.Forms.Button cbxImageChecked;
		private DevExpress.XtraEditors.CheckButton btnSample;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.CheckBox cbxApplyShowAttrToAllSameGroup;
		private System.Windows.Forms.CheckBox cbxApplyShowAttrToAllSameWindow;
		private System.Windows.Forms.CheckBox cbxShowImage;
		private System.Windows.Forms.CheckBox cbxShowText;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox cbxToolTipEnabled;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton rdbAuto;
		private System.Windows.Forms.RadioButton rdbX2;
		private System.Windows.Forms.RadioButton rdbX1;
		private System.Windows.Forms.RadioButton rdbRMB;
		private System.Windows.Forms.RadioButton rdbMMB;
		private System.Windows.Forms.RadioButton rdbLMB;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Button cbxImageHover;
		private System.Windows.Forms.Button cbxClearImageHover;
		private System.Windows.Forms.Label lblImgHoverSize;
		private System.Windows.Forms.PictureBox ptxImageHover;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cmbxImgLocation;
		private System.Windows.Forms.CheckBox cbxUseToolTipAsText;
		private System.Windows.Forms.CheckBox cbxUrlButton;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.CheckBox cbxUrlButton2;
		private System.Windows.Forms.CheckBox cbxUrlButton3;
		private System.Windows.Forms.CheckBox cbxCheckStateInversed;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel8;
		private System.Windows.Forms.RadioButton rdbOR;
		private System.Windows.Forms.RadioButton rdbAND;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnClearIf2;
		private System.Windows.Forms.Panel panelIf1;
		private System.Windows.Forms.RadioButton rdbIf1;
		private System.Windows.Forms.RadioButton rdbIfNot1;
		private System.Windows.Forms.Panel panelIf2;
		private System.Windows.Forms.RadioButton rdbIfNot2;
		private System.Windows.Forms.RadioButton rdbIf2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtIf1;
		private System.Windows.Forms.Button btnSetIf1;
		private System.Windows.Forms.Button btnSetIf2;
		private System.Windows.Forms.Button btnClearIf1;
		private System.Windows.Forms.TextBox txtIf2;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.CheckBox cbxStickyX2;
		private System.Windows.Forms.CheckBox cbxStickyX1;
		private System.Windows.Forms.CheckBox cbxStickyRMB;
		private System.Windows.Forms.CheckBox cbxStickyMMB;
		private System.Windows.Forms.CheckBox cbxStickyLMB;
		private System.Windows.Forms.CheckBox cbxConvertRadialMenuToContextMenuX2;
		private System.Windows.Forms.CheckBox cbxConvertRadialMenuToContextMenuX1;
		private System.Windows.Forms.CheckBox cbxConvertRadialMenuToContextMenuRMB;
		private System.Windows.Forms.CheckBox cbxConvertRadialMenuToContextMenuMMB;
		private System.Windows.Forms.CheckBox cbxConvertRadialMenuToContextMenuLMB;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label lblNoText;
		private System.Windows.Forms.Button btnImgClipBoardChecked;
		private System.Windows.Forms.Button btnImgClipBoard;
		private System.Windows.Forms.Button btnImgClipBoardHover;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The text properties return trimmed values, so leading or trailing spaces typed by the
		/// user never reach the caller.
		/// </summary>
		public string ToolText { get { return txtToolText.Text.Trim(); } }
		public string ToolUrl { get { return txtUrl.Text.Trim(); } }

		public string ToolTip { get { return txtToolTip.Text.Trim(); } }
		public bool ToolTipEnabled { get { return cbxToolTipEnabled.Checked; } }
		public bool IsUrlButton { get { return cbxUrlButton.Checked; } }
		public bool IsUrlButton2 { get { return cbxUrlButton2.Checked; } }
		public bool IsUrlButton3 { get { return cbxUrlButton3.Checked; } }
		public bool SetToolTipAsText { get { return cbxUseToolTipAsText.Checked; } }


		public Size ButtonSize { get { return btnSizeSet; } }
		public bool ApplySizeToAllSameGroup { get { return cbxApplySizeToAllSameGroup.Checked; } }
		public bool ApplySizeToAllSameWindow { get { return cbxApplySizeToAllSameWindow.Checked; } }

		public bool ShowText { get { return cbxShowText.Checked; } }
		public bool ShowImage { get { return cbxShowImage.Checked; } }
		public bool ApplyShowAttrToAllSameGroup { get { return cbxApplyShowAttrToAllSameGroup.Checked; } }
		public bool ApplyShowAttrToAllSameWindow { get { return cbxApplyShowAttrToAllSameWindow.Checked; } }

		public bool ifNot1  { get { return rdbIfNot1.Checked; } }
		public bool ifNot2 { get { return rdbIfNot2.Checked; } }
		public bool and { get { return rdbAND.Checked; } }

		public bool convertRadialMenuToContextMenu_LMB { get { return cbxConvertRadialMenuToContextMenuLMB.Checked; } }
		public bool convertRadialMenuToContextMenu_MMB { get { return cbxConvertRadialMenuToContextMenuMMB.Checked; } }
		public bool convertRadialMenuToContextMenu_RMB { get { return cbxConvertRadialMenuToContextMenuRMB.Checked; } }
		public bool convertRadialMenuToContextMenu_X1 { get { return cbxConvertRadialMenuToContextMenuX1.Checked; } }
		public bool convertRadialMenuToContextMenu_X2 { get { return cbxConvertRadialMenuToContextMenuX2.Checked; } }

		/// <summary>
		/// With no combo selection, the index is -1 and the table has no such key. The result is
		/// then 1, the same value that row 0 maps to.
		/// </summary>
		public int ImageLocation { get {         
			if (cmbxIndex_imageLoc_table[cmbxImgLocation.SelectedIndex] != null)
				return (int)cmbxIndex_imageLoc_table[cmbxImgLocation.SelectedIndex];
			return 1;
		} }
		/// <summary>
		/// Returns 2 to 6 for LMB, MMB, RMB, X1 and X2, and -1 when Auto is chosen. The
		/// constructor's switch reads the same numbering.
		/// </summary>
		public int CheckedStateSourceIndex { get {
              
			if (rdbLMB.Checked)
				return 2;
			if (rdbMMB.Checked)
				return 3;
			if (rdbRMB.Checked)
				return 4;
			if (rdbX1.Checked)
				return 5;
			if (rdbX2.Checked)
				return 6;
			
			return -1;
		
		
		} }
		public bool CheckStateInversed { get { return cbxCheckStateInversed.Checked; } }
		/// <summary>
		/// The order of steps matters. The control arrays must exist before ShowUserTools,
		/// contentScale must be set before the SetImage calls resize anything, and formInitialized
		/// stays false until every control holds its incoming value.
		/// </summary>
		public UserToolButtonCustomizeForm(DevExpress.XtraEditors.CheckButton cbxSrc, string btnText, string url, bool isUrlButton, bool isUrlButton2, bool isUrlButton3, Size ctrlSize, string toolTip, bool toolTipEnabled, bool tooltipAsText,  bool checkStateInversed,
			Image image, Image imageChecked, Image imageHover, int imageLocation, bool showText, bool showImage, ShortCutOperation[] userTools, bool[] streamLineStickyBtns, ShortCutOperation conditionOp1, ShortCutOperation conditionOp2,bool ifNot1, bool ifNot2, bool and, int checkedStateSourceIndex,
			bool convertRadialMenuToContextMenu_LMB, bool convertRadialMenuToContextMenu_MMB, bool convertRadialMenuToContextMenu_RMB, bool convertRadialMenuToContextMenu_X1, bool convertRadialMenuToContextMenu_X2,
			float contentScale, Font font, bool useFont, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm): base(graphicWindow, parentForm)
		{

			InitializeComponent();
			// The designer-created preview button is swapped for a MyUserCheckButton at the same
			// location and size, so semi-transparent colours can be painted. This happens right
			// after InitializeComponent, so every later use of btnSample in this class refers to
			// the replacement. The preview's check and hover handlers are wired to the replacement too.
			if (true)
			{// replace button to support semi-transparent colors
				MyUserCheckButton btn = new MyUserCheckButton(this);

				btn.Location = this.btnSample.Location;
				btn.Size = this.btnSample.Size;
				btn.CheckedChanged += new System.EventHandler(this.btnSample_CheckedChanged);
				btn.MouseEnter += new System.EventHandler(this.btnSample_MouseEnter);
				btn.MouseLeave += new System.EventHandler(this.btnSample_MouseLeave);

				
				btnSample.Visible = false;
				btnSample = btn;
				this.Controls.Add(btn);
			}

			timer = new System.Windows.Forms.Timer();
			timer.Tick += new System.EventHandler(timer_Tick);
			timer.Interval = 100;
			timer.Start();

			// The limits are set before the incoming size is written, so the designer's limits of
			// 10 and 282 do not apply to it.
			this.nudHeight.Maximum = MaxButtonImageSize;
			this.nudWidth.Maximum = MaxButtonImageSize;
			this.nudHeight.Minimum = MinButtonSize;
			this.nudWidth.Minimum = MinButtonSize;

			// This is a placeholder size. The Load handler later resizes the preview to the scaled
			// initial size.
			this.btnSample.Size = new System.Drawing.Size(75, 23);

			this.contentScale = contentScale;

			// Example: combo row 3 stores value 5, and the reverse table maps 5 back to row 3.
			// Rows 0 to 2 keep their value one higher than the index.
			cmbxIndex_imageLoc_table.Add(0, 1);
			cmbxIndex_imageLoc_table.Add(1, 2);
			cmbxIndex_imageLoc_table.Add(2, 3);
			cmbxIndex_imageLoc_table.Add(3, 5);
			cmbxIndex_imageLoc_table.Add(4, 4);
			cmbxIndex_imageLoc_table.Add(5, 6);
			cmbxIndex_imageLoc_table.Add(6, 8);
			cmbxIndex_imageLoc_table.Add(7, 7);
			cmbxIndex_imageLoc_table.Add(8, 9);

			imageLoc_cmbxIndex_table.Add(1, 0);
			imageLoc_cmbxIndex_table.Add(2, 1);
			imageLoc_cmbxIndex_table.Add(3, 2);
			imageLoc_cmbxIndex_table.Add(5, 3);
			imageLoc_cmbxIndex_table.Add(4, 4);
			imageLoc_cmbxIndex_table.Add(6, 5);
			imageLoc_cmbxIndex_table.Add(8, 6);
			imageLoc_cmbxIndex_table.Add(7, 7);
			imageLoc_cmbxIndex_table.Add(9, 8);
			// The raw value goes straight onto the preview. A value missing from the reverse table
			// leaves the combo with no selection, and ImageLocation then reports 1.
			btnSample.ImageLocation = (DevExpress.XtraEditors.ImageLocation)imageLocation;

			int index = -1;
			if (imageLoc_cmbxIndex_table[imageLocation] != null)
				index = (int)imageLoc_cmbxIndex_table[imageLocation];
			// This fires SelectedIndexChanged, but the preview refresh it triggers returns early
			// because formInitialized is still false.
			this.cmbxImgLocation.SelectedIndex = index;

			lblEvents = new Label[18];
			lblEvents[0] = this.lblEvent0;
			lblEvents[1] = this.lblEvent1;
			lblEvents[2] = this.lblEvent2;
			lblEvents[3] = this.lblEvent3;
			lblEvents[4] = this.lblEvent4;
			lblEvents[5] = this.lblEvent5;
			lblEvents[6] = this.lblEvent6;
			lblEvents[7] = this.lblEvent7;
			lblEvents[8] = this.lblEvent8;
			lblEvents[9] = this.lblEvent9;
			lblEvents[10] = this.lblEvent10;
			lblEvents[11] = this.lblEvent11;
			lblEvents[12] = this.lblEvent12;
			lblEvents[13] = this.lblEvent13;
			lblEvents[14] = this.lblEvent14;
			lblEvents[15] = this.lblEvent15;
			lblEvents[16] = this.lblEvent16;
			lblEvents[17] = this.lblEvent17;

			txtTools = new TextBox[18];
			txtTools[0] = this.txt0;
			txtTools[1] = this.txt1;
			txtTools[2] = this.txt2;
			txtTools[3] = this.txt3;
			txtTools[4] = this.txt4;
			txtTools[5] = this.txt5;
			txtTools[6] = this.txt6;
			txtTools[7] = this.txt7;
			txtTools[8] = this.txt8;
			txtTools[9] = this.txt9;
			txtTools[10] = this.txt10;
			txtTools[11] = this.txt11;
			txtTools[12] = this.txt12;
			txtTools[13] = this.txt13;
			txtTools[14] = this.txt14;
			txtTools[15] = this.txt15;
			txtTools[16] = this.txt16;
			txtTools[17] = this.txt17;

			btnSets = new Button[18];
			btnSets[0] = this.btnSet0;
			btnSets[1] = this.btnSet1;
			btnSets[2] = this.btnSet2;
			btnSets[3] = this.btnSet3;
			btnSets[4] = this.btnSet4;
			btnSets[5] = this.btnSet5;
			btnSets[6] = this.btnSet6;
			btnSets[7] = this.btnSet7;
			btnSets[8] = this.btnSet8;
			btnSets[9] = this.btnSet9;
			btnSets[10] = this.btnSet10;
			btnSets[11] = this.btnSet11;
			btnSets[12] = this.btnSet12;
			btnSets[13] = this.btnSet13;
			btnSets[14] = this.btnSet14;
			btnSets[15] = this.btnSet15;
			btnSets[16] = this.btnSet16;
			btnSets[17] = this.btnSet17;

			btnRemoves = new Button[18];
			btnRemoves[0] = this.btnRemove0;
			btnRemoves[1] = this.btnRemove1;
			btnRemoves[2] = this.btnRemove2;
			btnRemoves[3] = this.btnRemove3;
			btnRemoves[4] = this.btnRemove4;
			btnRemoves[5] = this.btnRemove5;
			btnRemoves[6] = this.btnRemove6;
			btnRemoves[7] = this.btnRemove7;
			btnRemoves[8] = this.btnRemove8;
			btnRemoves[9] = this.btnRemove9;
			btnRemoves[10] = this.btnRemove10;
			btnRemoves[11] = this.btnRemove11;
			btnRemoves[12] = this.btnRemove12;
			btnRemoves[13] = this.btnRemove13;
			btnRemoves[14] = this.btnRemove14;
			btnRemoves[15] = this.btnRemove15;
			btnRemoves[16] = this.btnRemove16;
			btnRemoves[17] = this.btnRemove17;

			// Each array shares a single handler. The handler finds which row was clicked by
			// searching its array for the sender.
			foreach (Button btn in btnSets)
			{
				btn.Click += new EventHandler(btnSet_Click);
			}
			foreach (Button btn in btnRemoves)
			{
				btn.Click += new EventHandler(btnRemove_Click);
			}

			// Every event box is both a drag source and a drop target, which lets the user reorder
			// slots by dragging one row onto another.
			foreach (TextBox txt in txtTools)
			{
				txt.MouseMove += new System.Windows.Forms.MouseEventHandler(txtEvent_MouseMove);
				txt.DragEnter += new System.Windows.Forms.DragEventHandler(txtEvent_DragEnter);
				txt.DragDrop += new System.Windows.Forms.DragEventHandler(txtEvent_DragDrop);
			}
			// This keeps a reference to the caller's array, so every set, remove and swap below
			// edits that array in place.
			this.userTools = userTools;

			ShowUserTools();

			this.streamLineStickyBtns = streamLineStickyBtns;

			// The array indices follow the order LMB, MMB, RMB, X1, X2, the same order btnOK_Click
			// writes back.
			cbxStickyLMB.Checked = this.streamLineStickyBtns[0];
			cbxStickyMMB.Checked = this.streamLineStickyBtns[1];
			cbxStickyRMB.Checked = this.streamLineStickyBtns[2];
			cbxStickyX1.Checked = this.streamLineStickyBtns[3];
			cbxStickyX2.Checked = this.streamLineStickyBtns[4];

			// The values are written before the ValueChanged handlers are attached. Loading them
			// therefore neither resizes the preview nor overwrites btnSizeSet, which is assigned
			// directly below.
			My3DUtil.SetNudControlValue(ctrlSize.Width, nudWidth);
			My3DUtil.SetNudControlValue(ctrlSize.Height, nudHeight);

			this.nudWidth.ValueChanged += new EventHandler(nudWidth_ValueChanged);
			this.nudHeight.ValueChanged += new EventHandler(nudWidth_ValueChanged);

			this.initialBtnSize = ctrlSize;
			this.btnSizeSet = ctrlSize;

			txtToolText.Text = btnText;
			txtToolTip.Text = toolTip;
			txtUrl.Text = url;

			cbxUrlButton.Checked = isUrlButton;
			cbxUrlButton2.Checked = isUrlButton2;
			cbxUrlButton3.Checked = isUrlButton3;
			cbxToolTipEnabled.Checked = toolTipEnabled;
			cbxUseToolTipAsText.Checked = tooltipAsText;
			cbxCheckStateInversed.Checked = checkStateInversed;

			cbxConvertRadialMenuToContextMenuLMB.Checked = convertRadialMenuToContextMenu_LMB;
			cbxConvertRadialMenuToContextMenuMMB.Checked = convertRadialMenuToContextMenu_MMB;
			cbxConvertRadialMenuToContextMenuRMB.Checked = convertRadialMenuToContextMenu_RMB;
			cbxConvertRadialMenuToContextMenuX1.Checked = convertRadialMenuToContextMenu_X1;
			cbxConvertRadialMenuToContextMenuX2.Checked = convertRadialMenuToContextMenu_X2;

			btnSample.Text = txtToolText.Text;


			// These calls scale each image by the contentScale assigned above and fill the picture
			// boxes and size labels.
			SetImage(image);
			SetImageChecked(imageChecked);
			SetImageHover(imageHover);
			cbxShowText.Checked = showText;
			cbxShowImage.Checked = showImage;
			// Auto is checked first, and the switch may then move the selection. Any value outside
			// 2 to 6, such as 7, leaves Auto selected, so CheckedStateSourceIndex later reports
			// -1.
			rdbAuto.Checked = true;

			switch (checkedStateSourceIndex)
			{

				case 2:
					rdbLMB.Checked = true;
					break;
				case 3:
					rdbMMB.Checked = true;
					break;
				case 4:
					rdbRMB.Checked = true;
					break;
				case 5:
					rdbX1.Checked = true;
					break;
				case 6:
					rdbX2.Checked = true;
					break;

			}

			txtToolText.LostFocus += new System.EventHandler(txtToolText_LostFocus);
			txtToolText.KeyUp += new System.Windows.Forms.KeyEventHandler(txtToolText_KeyUp);

			txtToolTip.LostFocus += new System.EventHandler(txtToolTip_LostFocus);
			txtToolTip.KeyUp += new System.Windows.Forms.KeyEventHandler(txtToolTip_KeyUp);

			// Both radio buttons of each pair are set explicitly, so the result does not depend on
			// the designer defaults.
			rdbIf1.Checked = !ifNot1;
			rdbIfNot1.Checked = ifNot1;
			rdbIf2.Checked = !ifNot2;
			rdbIfNot2.Checked = ifNot2;
			rdbAND.Checked = and;
			rdbOR.Checked = !and;
			this.conditionOp1 = conditionOp1;
			this.conditionOp2 = conditionOp2;
			ShowConditionTools();

			// The condition buttons are wired here rather than in InitializeComponent.
			this.btnSetIf1.Click += new EventHandler(btnSetIf1_Click);
			this.btnSetIf2.Click += new EventHandler(btnSetIf2_Click);
			this.btnClearIf1.Click += new EventHandler(btnClearIf1_Click);
			this.btnClearIf2.Click += new EventHandler(btnClearIf2_Click);

			label12.Tag = GraphicForm.FixedLableLengthTag;
			label11.Tag = GraphicForm.FixedLableLengthTag;
			cbxApplyShowAttrToAllSameGroup.Tag = GraphicForm.FixedLableLengthTag;
			cbxApplyShowAttrToAllSameWindow.Tag = GraphicForm.FixedLableLengthTag;
			cbxApplySizeToAllSameGroup.Tag = GraphicForm.FixedLableLengthTag;
			cbxApplySizeToAllSameWindow.Tag = GraphicForm.FixedLableLengthTag;
			cbxCheckStateInversed.Tag = GraphicForm.FixedLableLengthTag;

			// The preview copies its font and fore colour settings from the source button cbxSrc,
			// so it looks like the real button.
			this.font = font;
			this.btnSample.Appearance.Font = cbxSrc.Appearance.Font;
			this.btnSample.Appearance.Options.UseFont = cbxSrc.Appearance.Options.UseFont;
			this.btnSample.Appearance.ForeColor = cbxSrc.Appearance.ForeColor;
			this.btnSample.Appearance.Options.UseForeColor = cbxSrc.Appearance.Options.UseForeColor;

			// From this point on, control changes refresh the preview. The call below is the first
			// full refresh with every incoming value in place.
			formInitialized = true;
			UpdateSampleButtonSettings();
			Load += new System.EventHandler(this.UserToolButtonCustomizeForm_Load);

			new CheckBoxTwin(cbxClearImage, new EventHandler(cbxClearImage_Click));
			new CheckBoxTwin(cbxClearImageChecked, new EventHandler(cbxClearImageChecked_Click));
			new CheckBoxTwin(cbxClearImageHover, new EventHandler(cbxClearImageHover_Click));
			new CheckBoxTwin(btnSetIf1, new EventHandler(btnSetIf1_Click));
			new CheckBoxTwin(btnSetIf2, new EventHandler(btnSetIf2_Click));
			CheckBoxTwin.Create(new Control[] { btnCancel, btnClearIf1, btnClearIf2, btnOK, btnRemove0, btnRemove1, btnRemove10, btnRemove11, btnRemove12, btnRemove13, btnRemove14, btnRemove15, btnRemove16, btnRemove17, btnRemove2, btnRemove3, btnRemove4, btnRemove5, btnRemove6, btnRemove7, btnRemove8, btnRemove9 });
			CheckBoxTwin.Create(new Control[] { btnSet0, btnSet1, btnSet10, btnSet11, btnSet12, btnSet13, btnSet14, btnSet15, btnSet16, btnSet17, btnSet2, btnSet3, btnSet4, btnSet5, btnSet6, btnSet7, btnSet8, btnSet9 });
			CheckBoxTwin.Create(new Control[] { btnImgClipBoard, btnImgClipBoardChecked, btnImgClipBoardHover});

			this.ScaleUI_Core();
			this.Shown += new EventHandler(this.UserToolButtonCustomizeForm_Shown);
		}
		/// <summary>
		/// The stored font is applied only once the form is shown, followed by another refresh so
		/// the tooltip and text match.
		/// </summary>
		void UserToolButtonCustomizeForm_Shown(object sender, EventArgs e)
		{
			
			this.btnSample.Font = font;
			UpdateSampleButtonSettings();
		}
		override protected void ScaleUI()
		{
		}

		/// <summary>
		/// Sizes the preview at the initial size times contentScale, with at least 4 pixels per
		/// side. Example: 24 x 24 at 1.25 gives 30 x 30, and at 0.1 gives ceil(2.4) = 3, which is
		/// raised to 4.
		/// </summary>
		private void UserToolButtonCustomizeForm_Load(object sender, EventArgs e)
		{


			int witdh = Math.Max(4, (int)Math.Ceiling(contentScale * (initialBtnSize.Width)));
			int height = Math.Max(4, (int)Math.Ceiling(contentScale * (initialBtnSize.Height)));

			this.btnSample.Size = new Size(witdh, height);
		}

		/// <summary>
		/// The picker receives each executable tool list, then each modeling tool list, then the
		/// radial menu tools as one final entry. It preselects the current condition tool by group
		/// and ID name. The condition changes only on OK with a non-null selection, so Cancel keeps
		/// the old tool.
		/// </summary>
		void btnSetIf1_Click(Object sender, EventArgs e)
		{
			ArrayList arrSrc = new ArrayList();

			foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableTools)
			{
				arrSrc.Add(arr);
			}
			foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableModelingTools)
			{
				arrSrc.Add(arr);
			}

			arrSrc.Add(((AnimationDesignGraphicWindow)graphicWindow).RadialMenuTools);

			string userGroupName = this.conditionOp1 != null ? this.conditionOp1.groupName : null;
			string userGroupIDName = this.conditionOp1 != null ? this.conditionOp1.GetToolIDName() : null;

			OperationCustomizeFormDerived form = new OperationCustomizeFormDerived(arrSrc, true, true, true, userGroupName, userGroupIDName, this, ((AnimationDesignGraphicWindow)graphicWindow), null);
			if (System.Windows.Forms.DialogResult.OK == graphicWindow.ShowDialog(form))
			{

				if (form.SelectedTool != null)
				{
					conditionOp1 = (ShortCutOperation)form.SelectedTool;
					ShowConditionTools();
				}
			}
		}

		/// <summary>
		/// Same flow as the first condition, but it reads and writes conditionOp2.
		/// </summary>
		void btnSetIf2_Click(Object sender, EventArgs e)
		{
			ArrayList arrSrc = new ArrayList();

			foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableTools)
			{
				arrSrc.Add(arr);
			}
			foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableModelingTools)
			{
				arrSrc.Add(arr);
			}

			arrSrc.Add(((AnimationDesignGraphicWindow)graphicWindow).RadialMenuTools);

			string userGroupName = this.conditionOp2 != null ? this.conditionOp2.groupName : null;
			string userGroupIDName = this.conditionOp2 != null ? this.conditionOp2.GetToolIDName() : null;
			OperationCustomizeFormDerived form = new OperationCustomizeFormDerived(arrSrc, true, true, true, userGroupName, userGroupIDName, this, ((AnimationDesignGraphicWindow)graphicWindow), null);
			if (System.Windows.Forms.DialogResult.OK == graphicWindow.ShowDialog(form))
			{

				if (form.SelectedTool != null)
				{
					conditionOp2 = (ShortCutOperation)form.SelectedTool;
					ShowConditionTools();
				}
			}
		}

		/// <summary>
		/// Empties the condition slot. ShowConditionTools then blanks its text box.
		/// </summary>
		void btnClearIf1_Click(Object sender, EventArgs e)
		{
			conditionOp1 = null;
			ShowConditionTools();

		}

		void btnClearIf2_Click(Object sender, EventArgs e)
		{
			conditionOp2 = null;
			ShowConditionTools();
		}

		/// <summary>
		/// Shows each condition as "group &gt;&gt; display text", or as empty text when the slot is
		/// null.
		/// </summary>
		private void ShowConditionTools()
		{
			if (conditionOp1 != null)
				txtIf1.Text = conditionOp1.groupName + " >> " + conditionOp1.GetToolDisplayText();
			else
				txtIf1.Text = string.Empty;
			if (conditionOp2 != null)
				txtIf2.Text = conditionOp2.groupName + " >> " + conditionOp2.GetToolDisplayText();
			else
				txtIf2.Text = string.Empty;
		}

		private void timer_Tick(object sender, EventArgs e)
		{
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			timer.Stop();
			timer.Dispose();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserToolButtonCustomizeForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.cmbxImgLocation = new System.Windows.Forms.ComboBox();
			this.cbxApplyShowAttrToAllSameGroup = new System.Windows.Forms.CheckBox();
			this.cbxApplyShowAttrToAllSameWindow = new System.Windows.Forms.CheckBox();
			this.cbxShowImage = new System.Windows.Forms.CheckBox();
			this.cbxShowText = new System.Windows.Forms.CheckBox();
			this.cbxUseToolTipAsText = new System.Windows.Forms.CheckBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.btnImgClipBoardChecked = new System.Windows.Forms.Button();
			this.cbxImageChecked = new System.Windows.Forms.Button();
			this.cbxClearImageChecked = new System.Windows.Forms.Button();
			this.lblImgCheckedSize = new System.Windows.Forms.Label();
			this.ptxImageChecked = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.nudHeight = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.cbxApplySizeToAllSameGroup = new System.Windows.Forms.CheckBox();
			this.cbxApplySizeToAllSameWindow = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnImgClipBoard = new System.Windows.Forms.Button();
			this.cbxCheckStateInversed = new System.Windows.Forms.CheckBox();
			this.cbxImage = new System.Windows.Forms.Button();
			this.cbxClearImage = new System.Windows.Forms.Button();
			this.lblImgSize = new System.Windows.Forms.Label();
			this.ptxImage = new System.Windows.Forms.PictureBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.cbxConvertRadialMenuToContextMenuX2 = new System.Windows.Forms.CheckBox();
			this.cbxConvertRadialMenuToContextMenuX1 = new System.Windows.Forms.CheckBox();
			this.cbxConvertRadialMenuToContextMenuRMB = new System.Windows.Forms.CheckBox();
			this.cbxConvertRadialMenuToContextMenuMMB = new System.Windows.Forms.CheckBox();
			this.cbxConvertRadialMenuToContextMenuLMB = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.btnRemove17 = new System.Windows.Forms.Button();
			this.btnSet17 = new System.Windows.Forms.Button();
			this.txt17 = new System.Windows.Forms.TextBox();
			this.lblEvent17 = new System.Windows.Forms.Label();
			this.btnRemove16 = new System.Windows.Forms.Button();
			this.btnSet16 = new System.Windows.Forms.Button();
			this.btnRemove15 = new System.Windows.Forms.Button();
			this.btnSet15 = new System.Windows.Forms.Button();
			this.txt16 = new System.Windows.Forms.TextBox();
			this.lblEvent16 = new System.Windows.Forms.Label();
			this.txt15 = new System.Windows.Forms.TextBox();
			this.lblEvent15 = new System.Windows.Forms.Label();
			this.btnRemove13 = new System.Windows.Forms.Button();
			this.btnSet13 = new System.Windows.Forms.Button();
			this.btnRemove12 = new System.Windows.Forms.Button();
			this.btnSet12 = new System.Windows.Forms.Button();
			this.txt13 = new System.Windows.Forms.TextBox();
			this.lblEvent13 = new System.Windows.Forms.Label();
			this.txt12 = new System.Windows.Forms.TextBox();
			this.lblEvent12 = new System.Windows.Forms.Label();
			this.btnRemove14 = new System.Windows.Forms.Button();
			this.btnSet14 = new System.Windows.Forms.Button();
			this.txt14 = new System.Windows.Forms.TextBox();
			this.lblEvent14 = new System.Windows.Forms.Label();
			this.btnRemove11 = new System.Windows.Forms.Button();
			this.btnSet11 = new System.Windows.Forms.Button();
			this.btnRemove10 = new System.Windows.Forms.Button();
			this.btnSet10 = new System.Windows.Forms.Button();
			this.btnRemove9 = new System.Windows.Forms.Button();
			this.btnSet9 = new System.Windows.Forms.Button();
			this.btnRemove8 = new System.Windows.Forms.Button();
			this.btnSet8 = new System.Windows.Forms.Button();
			this.btnRemove7 = new System.Windows.Forms.Button();
			this.btnSet7 = new System.Windows.Forms.Button();
			this.btnRemove6 = new System.Windows.Forms.Button();
			this.btnSet6 = new System.Windows.Forms.Button();
			this.txt11 = new System.Windows.Forms.TextBox();
			this.lblEvent11 = new System.Windows.Forms.Label();
			this.txt10 = new System.Windows.Forms.TextBox();
			this.lblEvent10 = new System.Windows.Forms.Label();
			this.txt9 = new System.Windows.Forms.TextBox();
			this.lblEvent9 = new System.Windows.Forms.Label();
			this.txt8 = new System.Windows.Forms.TextBox();
			this.lblEvent8 = new System.Windows.Forms.Label();
			this.txt7 = new System.Windows.Forms.TextBox();
			this.lblEvent7 = new System.Windows.Forms.Label();
			this.txt6 = new System.Windows.Forms.TextBox();
			this.lblEvent6 = new System.Windows.Forms.Label();
			this.btnRemove5 = new System.Windows.Forms.Button();
			this.btnSet5 = new System.Windows.Forms.Button();
			this.btnRemove4 = new System.Windows.Forms.Button();
			this.btnSet4 = new System.Windows.Forms.Button();
			this.btnRemove3 = new System.Windows.Forms.Button();
			this.btnSet3 = new System.Windows.Forms.Button();
			this.btnRemove2 = new System.Windows.Forms.Button();
			this.btnSet2 = new System.Windows.Forms.Button();
			this.btnRemove1 = new System.Windows.Forms.Button();
			this.btnSet1 = new System.Windows.Forms.Button();
			this.btnRemove0 = new System.Windows.Forms.Button();
			this.btnSet0 = new System.Windows.Forms.Button();
			this.txt5 = new System.Windows.Forms.TextBox();
			this.lblEvent5 = new System.Windows.Forms.Label();
			this.txt4 = new System.Windows.Forms.TextBox();
			this.lblEvent4 = new System.Windows.Forms.Label();
			this.txt3 = new System.Windows.Forms.TextBox();
			this.lblEvent3 = new System.Windows.Forms.Label();
			this.txt2 = new System.Windows.Forms.TextBox();
			this.lblEvent2 = new System.Windows.Forms.Label();
			this.txt1 = new System.Windows.Forms.TextBox();
			this.lblEvent1 = new System.Windows.Forms.Label();
			this.txt0 = new System.Windows.Forms.TextBox();
			this.lblEvent0 = new System.Windows.Forms.Label();
			this.btnSample = new DevExpress.XtraEditors.CheckButton();
			this.label2 = new System.Windows.Forms.Label();
			this.txtToolTip = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtToolText = new System.Windows.Forms.TextBox();
			this.cbxToolTipEnabled = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.rdbAuto = new System.Windows.Forms.RadioButton();
			this.rdbX2 = new System.Windows.Forms.RadioButton();
			this.rdbX1 = new System.Windows.Forms.RadioButton();
			this.rdbRMB = new System.Windows.Forms.RadioButton();
			this.rdbMMB = new System.Windows.Forms.RadioButton();
			this.rdbLMB = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.panel5 = new System.Windows.Forms.Panel();
			this.btnImgClipBoardHover = new System.Windows.Forms.Button();
			this.cbxImageHover = new System.Windows.Forms.Button();
			this.cbxClearImageHover = new System.Windows.Forms.Button();
			this.lblImgHoverSize = new System.Windows.Forms.Label();
			this.ptxImageHover = new System.Windows.Forms.PictureBox();
			this.cbxUrlButton = new System.Windows.Forms.CheckBox();
			this.panel6 = new System.Windows.Forms.Panel();
			this.cbxUrlButton2 = new System.Windows.Forms.CheckBox();
			this.cbxUrlButton3 = new System.Windows.Forms.CheckBox();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panel8 = new System.Windows.Forms.Panel();
			this.rdbOR = new System.Windows.Forms.RadioButton();
			this.rdbAND = new System.Windows.Forms.RadioButton();
			this.label8 = new System.Windows.Forms.Label();
			this.btnClearIf2 = new System.Windows.Forms.Button();
			this.panelIf1 = new System.Windows.Forms.Panel();
			this.rdbIf1 = new System.Windows.Forms.RadioButton();
			this.rdbIfNot1 = new System.Windows.Forms.RadioButton();
			this.panelIf2 = new System.Windows.Forms.Panel();
			this.rdbIfNot2 = new System.Windows.Forms.RadioButton();
			this.rdbIf2 = new System.Windows.Forms.RadioButton();
			this.label9 = new System.Windows.Forms.Label();
			this.txtIf1 = new System.Windows.Forms.TextBox();
			this.btnSetIf1 = new System.Windows.Forms.Button();
			this.btnSetIf2 = new System.Windows.Forms.Button();
			this.btnClearIf1 = new System.Windows.Forms.Button();
			this.txtIf2 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label11 = new System.Windows.Forms.Label();
			this.cbxStickyX2 = new System.Windows.Forms.CheckBox();
			this.cbxStickyX1 = new System.Windows.Forms.CheckBox();
			this.cbxStickyRMB = new System.Windows.Forms.CheckBox();
			this.cbxStickyMMB = new System.Windows.Forms.CheckBox();
			this.cbxStickyLMB = new System.Windows.Forms.CheckBox();
			this.lblNoText = new System.Windows.Forms.Label();
			this.panel4.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImageChecked)).BeginInit();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImage)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImageHover)).BeginInit();
			this.panel7.SuspendLayout();
			this.panel8.SuspendLayout();
			this.panelIf1.SuspendLayout();
			this.panelIf2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(1330, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(94, 63);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(1229, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(95, 63);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel4
			// 
			this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel4.Controls.Add(this.label7);
			this.panel4.Controls.Add(this.cmbxImgLocation);
			this.panel4.Controls.Add(this.cbxApplyShowAttrToAllSameGroup);
			this.panel4.Controls.Add(this.cbxApplyShowAttrToAllSameWindow);
			this.panel4.Controls.Add(this.cbxShowImage);
			this.panel4.Controls.Add(this.cbxShowText);
			this.panel4.Location = new System.Drawing.Point(617, 6);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(222, 190);
			this.panel4.TabIndex = 104;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(12, 47);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(68, 13);
			this.label7.TabIndex = 16;
			this.label7.Text = "Img Location";
			// 
			// cmbxImgLocation
			// 
			this.cmbxImgLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxImgLocation.FormattingEnabled = true;
			this.cmbxImgLocation.Items.AddRange(new object[] {
            "MiddleLeft",
            "MiddleCenter",
            "MiddleRight",
            "TopLeft",
            "TopCenter",
            "TopRight",
            "BottomLeft",
            "BottomCenter",
            "BottemRight"});
			this.cmbxImgLocation.Location = new System.Drawing.Point(110, 44);
			this.cmbxImgLocation.Name = "cmbxImgLocation";
			this.cmbxImgLocation.Size = new System.Drawing.Size(101, 21);
			this.cmbxImgLocation.TabIndex = 15;
			this.cmbxImgLocation.SelectedIndexChanged += new System.EventHandler(this.cmbxImgLocation_SelectedIndexChanged);
			// 
			// cbxApplyShowAttrToAllSameGroup
			// 
			this.cbxApplyShowAttrToAllSameGroup.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxApplyShowAttrToAllSameGroup.Location = new System.Drawing.Point(16, 106);
			this.cbxApplyShowAttrToAllSameGroup.Name = "cbxApplyShowAttrToAllSameGroup";
			this.cbxApplyShowAttrToAllSameGroup.Size = new System.Drawing.Size(171, 37);
			this.cbxApplyShowAttrToAllSameGroup.TabIndex = 13;
			this.cbxApplyShowAttrToAllSameGroup.Text = "Apply to all buttons of the same group";
			this.cbxApplyShowAttrToAllSameGroup.UseVisualStyleBackColor = true;
			// 
			// cbxApplyShowAttrToAllSameWindow
			// 
			this.cbxApplyShowAttrToAllSameWindow.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxApplyShowAttrToAllSameWindow.Location = new System.Drawing.Point(16, 147);
			this.cbxApplyShowAttrToAllSameWindow.Name = "cbxApplyShowAttrToAllSameWindow";
			this.cbxApplyShowAttrToAllSameWindow.Size = new System.Drawing.Size(171, 36);
			this.cbxApplyShowAttrToAllSameWindow.TabIndex = 14;
			this.cbxApplyShowAttrToAllSameWindow.Text = "Apply to all buttons of the same window";
			this.cbxApplyShowAttrToAllSameWindow.UseVisualStyleBackColor = true;
			// 
			// cbxShowImage
			// 
			this.cbxShowImage.Location = new System.Drawing.Point(110, 14);
			this.cbxShowImage.Name = "cbxShowImage";
			this.cbxShowImage.Size = new System.Drawing.Size(84, 17);
			this.cbxShowImage.TabIndex = 1;
			this.cbxShowImage.Text = "Show image";
			this.cbxShowImage.UseVisualStyleBackColor = true;
			this.cbxShowImage.CheckedChanged += new System.EventHandler(this.cbxShowImage_CheckedChanged);
			// 
			// cbxShowText
			// 
			this.cbxShowText.Location = new System.Drawing.Point(16, 14);
			this.cbxShowText.Name = "cbxShowText";
			this.cbxShowText.Size = new System.Drawing.Size(73, 17);
			this.cbxShowText.TabIndex = 0;
			this.cbxShowText.Text = "Show text";
			this.cbxShowText.UseVisualStyleBackColor = true;
			this.cbxShowText.CheckedChanged += new System.EventHandler(this.cbxShowText_CheckedChanged);
			// 
			// cbxUseToolTipAsText
			// 
			this.cbxUseToolTipAsText.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxUseToolTipAsText.Location = new System.Drawing.Point(1009, 21);
			this.cbxUseToolTipAsText.Name = "cbxUseToolTipAsText";
			this.cbxUseToolTipAsText.Size = new System.Drawing.Size(113, 17);
			this.cbxUseToolTipAsText.TabIndex = 17;
			this.cbxUseToolTipAsText.Text = "Use tool tip as text";
			this.cbxUseToolTipAsText.UseVisualStyleBackColor = true;
			this.cbxUseToolTipAsText.CheckedChanged += new System.EventHandler(this.cbxUseToolTipAsText_CheckedChanged);
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Controls.Add(this.btnImgClipBoardChecked);
			this.panel3.Controls.Add(this.cbxImageChecked);
			this.panel3.Controls.Add(this.cbxClearImageChecked);
			this.panel3.Controls.Add(this.lblImgCheckedSize);
			this.panel3.Controls.Add(this.ptxImageChecked);
			this.panel3.Location = new System.Drawing.Point(440, 260);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(196, 170);
			this.panel3.TabIndex = 103;
			// 
			// btnImgClipBoardChecked
			// 
			this.btnImgClipBoardChecked.Location = new System.Drawing.Point(68, 35);
			this.btnImgClipBoardChecked.Name = "btnImgClipBoardChecked";
			this.btnImgClipBoardChecked.Size = new System.Drawing.Size(110, 27);
			this.btnImgClipBoardChecked.TabIndex = 116;
			this.btnImgClipBoardChecked.Text = "Copy To Clipboard";
			this.btnImgClipBoardChecked.UseVisualStyleBackColor = true;
			this.btnImgClipBoardChecked.Click += new System.EventHandler(this.btnImgClipBoardChecked_Click);
			// 
			// cbxImageChecked
			// 
			this.cbxImageChecked.Location = new System.Drawing.Point(39, 36);
			this.cbxImageChecked.Name = "cbxImageChecked";
			this.cbxImageChecked.Size = new System.Drawing.Size(30, 26);
			this.cbxImageChecked.TabIndex = 97;
			this.cbxImageChecked.Text = "Change Checked Image";
			this.cbxImageChecked.UseVisualStyleBackColor = true;
			this.cbxImageChecked.Visible = false;
			this.cbxImageChecked.Click += new System.EventHandler(this.cbxImageChecked_Click);
			// 
			// cbxClearImageChecked
			// 
			this.cbxClearImageChecked.Location = new System.Drawing.Point(19, 3);
			this.cbxClearImageChecked.Name = "cbxClearImageChecked";
			this.cbxClearImageChecked.Size = new System.Drawing.Size(159, 27);
			this.cbxClearImageChecked.TabIndex = 98;
			this.cbxClearImageChecked.Text = "Clear Checked Image";
			this.cbxClearImageChecked.UseVisualStyleBackColor = true;
			this.cbxClearImageChecked.Click += new System.EventHandler(this.cbxClearImageChecked_Click);
			// 
			// lblImgCheckedSize
			// 
			this.lblImgCheckedSize.AutoSize = true;
			this.lblImgCheckedSize.Location = new System.Drawing.Point(6, 41);
			this.lblImgCheckedSize.Name = "lblImgCheckedSize";
			this.lblImgCheckedSize.Size = new System.Drawing.Size(35, 13);
			this.lblImgCheckedSize.TabIndex = 99;
			this.lblImgCheckedSize.Text = "label5";
			// 
			// ptxImageChecked
			// 
			this.ptxImageChecked.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ptxImageChecked.Location = new System.Drawing.Point(19, 69);
			this.ptxImageChecked.Name = "ptxImageChecked";
			this.ptxImageChecked.Size = new System.Drawing.Size(100, 96);
			this.ptxImageChecked.TabIndex = 100;
			this.ptxImageChecked.TabStop = false;
			this.ptxImageChecked.Click += new System.EventHandler(this.ptxImageChecked_Click);
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.label3);
			this.panel2.Controls.Add(this.nudWidth);
			this.panel2.Controls.Add(this.nudHeight);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.cbxApplySizeToAllSameGroup);
			this.panel2.Controls.Add(this.cbxApplySizeToAllSameWindow);
			this.panel2.Location = new System.Drawing.Point(8, 260);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(222, 170);
			this.panel2.TabIndex = 102;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(4, 10);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(62, 23);
			this.label3.TabIndex = 8;
			this.label3.Text = "Width";
			// 
			// nudWidth
			// 
			this.nudWidth.Location = new System.Drawing.Point(73, 8);
			this.nudWidth.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
			this.nudWidth.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Size = new System.Drawing.Size(77, 20);
			this.nudWidth.TabIndex = 7;
			this.nudWidth.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
			// 
			// nudHeight
			// 
			this.nudHeight.Location = new System.Drawing.Point(73, 38);
			this.nudHeight.Maximum = new decimal(new int[] {
            282,
            0,
            0,
            0});
			this.nudHeight.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudHeight.Name = "nudHeight";
			this.nudHeight.Size = new System.Drawing.Size(77, 20);
			this.nudHeight.TabIndex = 9;
			this.nudHeight.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(4, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(62, 23);
			this.label4.TabIndex = 10;
			this.label4.Text = "Height";
			// 
			// cbxApplySizeToAllSameGroup
			// 
			this.cbxApplySizeToAllSameGroup.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxApplySizeToAllSameGroup.Location = new System.Drawing.Point(7, 76);
			this.cbxApplySizeToAllSameGroup.Name = "cbxApplySizeToAllSameGroup";
			this.cbxApplySizeToAllSameGroup.Size = new System.Drawing.Size(201, 37);
			this.cbxApplySizeToAllSameGroup.TabIndex = 11;
			this.cbxApplySizeToAllSameGroup.Text = "Apply button size to all buttons of the same group";
			this.cbxApplySizeToAllSameGroup.UseVisualStyleBackColor = true;
			// 
			// cbxApplySizeToAllSameWindow
			// 
			this.cbxApplySizeToAllSameWindow.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxApplySizeToAllSameWindow.Location = new System.Drawing.Point(7, 117);
			this.cbxApplySizeToAllSameWindow.Name = "cbxApplySizeToAllSameWindow";
			this.cbxApplySizeToAllSameWindow.Size = new System.Drawing.Size(201, 36);
			this.cbxApplySizeToAllSameWindow.TabIndex = 12;
			this.cbxApplySizeToAllSameWindow.Text = "Apply button size to all buttons of the same window";
			this.cbxApplySizeToAllSameWindow.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.btnImgClipBoard);
			this.panel1.Controls.Add(this.cbxCheckStateInversed);
			this.panel1.Controls.Add(this.cbxImage);
			this.panel1.Controls.Add(this.cbxClearImage);
			this.panel1.Controls.Add(this.lblImgSize);
			this.panel1.Controls.Add(this.ptxImage);
			this.panel1.Location = new System.Drawing.Point(238, 260);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(195, 170);
			this.panel1.TabIndex = 101;
			// 
			// btnImgClipBoard
			// 
			this.btnImgClipBoard.Location = new System.Drawing.Point(68, 36);
			this.btnImgClipBoard.Name = "btnImgClipBoard";
			this.btnImgClipBoard.Size = new System.Drawing.Size(110, 27);
			this.btnImgClipBoard.TabIndex = 115;
			this.btnImgClipBoard.Text = "Copy To Clipboard";
			this.btnImgClipBoard.UseVisualStyleBackColor = true;
			this.btnImgClipBoard.Click += new System.EventHandler(this.btnImgClipBoard_Click);
			// 
			// cbxCheckStateInversed
			// 
			this.cbxCheckStateInversed.Location = new System.Drawing.Point(126, 72);
			this.cbxCheckStateInversed.Name = "cbxCheckStateInversed";
			this.cbxCheckStateInversed.Size = new System.Drawing.Size(64, 60);
			this.cbxCheckStateInversed.TabIndex = 114;
			this.cbxCheckStateInversed.Text = "Inverse check state";
			this.cbxCheckStateInversed.UseVisualStyleBackColor = true;
			// 
			// cbxImage
			// 
			this.cbxImage.Location = new System.Drawing.Point(39, 36);
			this.cbxImage.Name = "cbxImage";
			this.cbxImage.Size = new System.Drawing.Size(30, 26);
			this.cbxImage.TabIndex = 13;
			this.cbxImage.Text = "Change Image";
			this.cbxImage.UseVisualStyleBackColor = true;
			this.cbxImage.Visible = false;
			this.cbxImage.Click += new System.EventHandler(this.cbxImage_Click);
			// 
			// cbxClearImage
			// 
			this.cbxClearImage.Location = new System.Drawing.Point(19, 3);
			this.cbxClearImage.Name = "cbxClearImage";
			this.cbxClearImage.Size = new System.Drawing.Size(159, 27);
			this.cbxClearImage.TabIndex = 94;
			this.cbxClearImage.Text = "Clear Image";
			this.cbxClearImage.UseVisualStyleBackColor = true;
			this.cbxClearImage.Click += new System.EventHandler(this.cbxClearImage_Click);
			// 
			// lblImgSize
			// 
			this.lblImgSize.AutoSize = true;
			this.lblImgSize.Location = new System.Drawing.Point(6, 41);
			this.lblImgSize.Name = "lblImgSize";
			this.lblImgSize.Size = new System.Drawing.Size(35, 13);
			this.lblImgSize.TabIndex = 95;
			this.lblImgSize.Text = "label5";
			// 
			// ptxImage
			// 
			this.ptxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ptxImage.Location = new System.Drawing.Point(19, 69);
			this.ptxImage.Name = "ptxImage";
			this.ptxImage.Size = new System.Drawing.Size(100, 96);
			this.ptxImage.TabIndex = 96;
			this.ptxImage.TabStop = false;
			this.ptxImage.Click += new System.EventHandler(this.ptxImage_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.cbxConvertRadialMenuToContextMenuX2);
			this.groupBox1.Controls.Add(this.cbxConvertRadialMenuToContextMenuX1);
			this.groupBox1.Controls.Add(this.cbxConvertRadialMenuToContextMenuRMB);
			this.groupBox1.Controls.Add(this.cbxConvertRadialMenuToContextMenuMMB);
			this.groupBox1.Controls.Add(this.cbxConvertRadialMenuToContextMenuLMB);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.btnRemove17);
			this.groupBox1.Controls.Add(this.btnSet17);
			this.groupBox1.Controls.Add(this.txt17);
			this.groupBox1.Controls.Add(this.lblEvent17);
			this.groupBox1.Controls.Add(this.btnRemove16);
			this.groupBox1.Controls.Add(this.btnSet16);
			this.groupBox1.Controls.Add(this.btnRemove15);
			this.groupBox1.Controls.Add(this.btnSet15);
			this.groupBox1.Controls.Add(this.txt16);
			this.groupBox1.Controls.Add(this.lblEvent16);
			this.groupBox1.Controls.Add(this.txt15);
			this.groupBox1.Controls.Add(this.lblEvent15);
			this.groupBox1.Controls.Add(this.btnRemove13);
			this.groupBox1.Controls.Add(this.btnSet13);
			this.groupBox1.Controls.Add(this.btnRemove12);
			this.groupBox1.Controls.Add(this.btnSet12);
			this.groupBox1.Controls.Add(this.txt13);
			this.groupBox1.Controls.Add(this.lblEvent13);
			this.groupBox1.Controls.Add(this.txt12);
			this.groupBox1.Controls.Add(this.lblEvent12);
			this.groupBox1.Controls.Add(this.btnRemove14);
			this.groupBox1.Controls.Add(this.btnSet14);
			this.groupBox1.Controls.Add(this.txt14);
			this.groupBox1.Controls.Add(this.lblEvent14);
			this.groupBox1.Controls.Add(this.btnRemove11);
			this.groupBox1.Controls.Add(this.btnSet11);
			this.groupBox1.Controls.Add(this.btnRemove10);
			this.groupBox1.Controls.Add(this.btnSet10);
			this.groupBox1.Controls.Add(this.btnRemove9);
			this.groupBox1.Controls.Add(this.btnSet9);
			this.groupBox1.Controls.Add(this.btnRemove8);
			this.groupBox1.Controls.Add(this.btnSet8);
			this.groupBox1.Controls.Add(this.btnRemove7);
			this.groupBox1.Controls.Add(this.btnSet7);
			this.groupBox1.Controls.Add(this.btnRemove6);
			this.groupBox1.Controls.Add(this.btnSet6);
			this.groupBox1.Controls.Add(this.txt11);
			this.groupBox1.Controls.Add(this.lblEvent11);
			this.groupBox1.Controls.Add(this.txt10);
			this.groupBox1.Controls.Add(this.lblEvent10);
			this.groupBox1.Controls.Add(this.txt9);
			this.groupBox1.Controls.Add(this.lblEvent9);
			this.groupBox1.Controls.Add(this.txt8);
			this.groupBox1.Controls.Add(this.lblEvent8);
			this.groupBox1.Controls.Add(this.txt7);
			this.groupBox1.Controls.Add(this.lblEvent7);
			this.groupBox1.Controls.Add(this.txt6);
			this.groupBox1.Controls.Add(this.lblEvent6);
			this.groupBox1.Controls.Add(this.btnRemove5);
			this.groupBox1.Controls.Add(this.btnSet5);
			this.groupBox1.Controls.Add(this.btnRemove4);
			this.groupBox1.Controls.Add(this.btnSet4);
			this.groupBox1.Controls.Add(this.btnRemove3);
			this.groupBox1.Controls.Add(this.btnSet3);
			this.groupBox1.Controls.Add(this.btnRemove2);
			this.groupBox1.Controls.Add(this.btnSet2);
			this.groupBox1.Controls.Add(this.btnRemove1);
			this.groupBox1.Controls.Add(this.btnSet1);
			this.groupBox1.Controls.Add(this.btnRemove0);
			this.groupBox1.Controls.Add(this.btnSet0);
			this.groupBox1.Controls.Add(this.txt5);
			this.groupBox1.Controls.Add(this.lblEvent5);
			this.groupBox1.Controls.Add(this.txt4);
			this.groupBox1.Controls.Add(this.lblEvent4);
			this.groupBox1.Controls.Add(this.txt3);
			this.groupBox1.Controls.Add(this.lblEvent3);
			this.groupBox1.Controls.Add(this.txt2);
			this.groupBox1.Controls.Add(this.lblEvent2);
			this.groupBox1.Controls.Add(this.txt1);
			this.groupBox1.Controls.Add(this.lblEvent1);
			this.groupBox1.Controls.Add(this.txt0);
			this.groupBox1.Controls.Add(this.lblEvent0);
			this.groupBox1.Location = new System.Drawing.Point(97, 436);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1351, 260);
			this.groupBox1.TabIndex = 93;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Event Actions";
			// 
			// label12
			// 
			this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.label12.Location = new System.Drawing.Point(967, 27);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(375, 102);
			this.label12.TabIndex = 117;
			this.label12.Text = "The menu will stay open on menu item click if Ctrl key is pressed down. This can " +
    "be useful for setting multiple options or repeatedly executing the same command." +
    "";
			this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxConvertRadialMenuToContextMenuX2
			// 
			this.cbxConvertRadialMenuToContextMenuX2.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxConvertRadialMenuToContextMenuX2.Location = new System.Drawing.Point(751, 118);
			this.cbxConvertRadialMenuToContextMenuX2.Name = "cbxConvertRadialMenuToContextMenuX2";
			this.cbxConvertRadialMenuToContextMenuX2.Size = new System.Drawing.Size(199, 17);
			this.cbxConvertRadialMenuToContextMenuX2.TabIndex = 77;
			this.cbxConvertRadialMenuToContextMenuX2.Text = "Convert radial menu to context menu";
			this.cbxConvertRadialMenuToContextMenuX2.UseVisualStyleBackColor = true;
			this.cbxConvertRadialMenuToContextMenuX2.CheckedChanged += new System.EventHandler(this.cbxConvertRadialMenuToContextMenuX2_CheckedChanged);
			// 
			// cbxConvertRadialMenuToContextMenuX1
			// 
			this.cbxConvertRadialMenuToContextMenuX1.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxConvertRadialMenuToContextMenuX1.Location = new System.Drawing.Point(751, 96);
			this.cbxConvertRadialMenuToContextMenuX1.Name = "cbxConvertRadialMenuToContextMenuX1";
			this.cbxConvertRadialMenuToContextMenuX1.Size = new System.Drawing.Size(199, 17);
			this.cbxConvertRadialMenuToContextMenuX1.TabIndex = 76;
			this.cbxConvertRadialMenuToContextMenuX1.Text = "Convert radial menu to context menu";
			this.cbxConvertRadialMenuToContextMenuX1.UseVisualStyleBackColor = true;
			this.cbxConvertRadialMenuToContextMenuX1.CheckedChanged += new System.EventHandler(this.cbxConvertRadialMenuToContextMenuX1_CheckedChanged);
			// 
			// cbxConvertRadialMenuToContextMenuRMB
			// 
			this.cbxConvertRadialMenuToContextMenuRMB.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxConvertRadialMenuToContextMenuRMB.Location = new System.Drawing.Point(751, 69);
			this.cbxConvertRadialMenuToContextMenuRMB.Name = "cbxConvertRadialMenuToContextMenuRMB";
			this.cbxConvertRadialMenuToContextMenuRMB.Size = new System.Drawing.Size(199, 17);
			this.cbxConvertRadialMenuToContextMenuRMB.TabIndex = 75;
			this.cbxConvertRadialMenuToContextMenuRMB.Text = "Convert radial menu to context menu";
			this.cbxConvertRadialMenuToContextMenuRMB.UseVisualStyleBackColor = true;
			this.cbxConvertRadialMenuToContextMenuRMB.CheckedChanged += new System.EventHandler(this.cbxConvertRadialMenuToContextMenuRMB_CheckedChanged);
			// 
			// cbxConvertRadialMenuToContextMenuMMB
			// 
			this.cbxConvertRadialMenuToContextMenuMMB.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxConvertRadialMenuToContextMenuMMB.Location = new System.Drawing.Point(751, 47);
			this.cbxConvertRadialMenuToContextMenuMMB.Name = "cbxConvertRadialMenuToContextMenuMMB";
			this.cbxConvertRadialMenuToContextMenuMMB.Size = new System.Drawing.Size(199, 17);
			this.cbxConvertRadialMenuToContextMenuMMB.TabIndex = 74;
			this.cbxConvertRadialMenuToContextMenuMMB.Text = "Convert radial menu to context menu";
			this.cbxConvertRadialMenuToContextMenuMMB.UseVisualStyleBackColor = true;
			this.cbxConvertRadialMenuToContextMenuMMB.CheckedChanged += new System.EventHandler(this.cbxConvertRadialMenuToContextMenuMMB_CheckedChanged);
			// 
			// cbxConvertRadialMenuToContextMenuLMB
			// 
			this.cbxConvertRadialMenuToContextMenuLMB.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
			this.cbxConvertRadialMenuToContextMenuLMB.Location = new System.Drawing.Point(751, 25);
			this.cbxConvertRadialMenuToContextMenuLMB.Name = "cbxConvertRadialMenuToContextMenuLMB";
			this.cbxConvertRadialMenuToContextMenuLMB.Size = new System.Drawing.Size(199, 17);
			this.cbxConvertRadialMenuToContextMenuLMB.TabIndex = 73;
			this.cbxConvertRadialMenuToContextMenuLMB.Text = "Convert radial menu to context menu";
			this.cbxConvertRadialMenuToContextMenuLMB.UseVisualStyleBackColor = true;
			this.cbxConvertRadialMenuToContextMenuLMB.CheckedChanged += new System.EventHandler(this.cbxConvertRadialMenuToContextMenuLMB_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(25, 198);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(536, 13);
			this.label5.TabIndex = 72;
			this.label5.Text = "Note: To enable WMB events, one of the mouse buttons must be pressed down and hel" +
    "d on the tool button first.";
			// 
			// btnRemove17
			// 
			this.btnRemove17.Location = new System.Drawing.Point(677, 302);
			this.btnRemove17.Name = "btnRemove17";
			this.btnRemove17.Size = new System.Drawing.Size(26, 21);
			this.btnRemove17.TabIndex = 71;
			this.btnRemove17.Text = "X";
			// 
			// btnSet17
			// 
			this.btnSet17.Location = new System.Drawing.Point(629, 302);
			this.btnSet17.Name = "btnSet17";
			this.btnSet17.Size = new System.Drawing.Size(48, 21);
			this.btnSet17.TabIndex = 70;
			this.btnSet17.Text = "Set";
			// 
			// txt17
			// 
			this.txt17.AllowDrop = true;
			this.txt17.BackColor = System.Drawing.Color.Silver;
			this.txt17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt17.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt17.Location = new System.Drawing.Point(155, 301);
			this.txt17.Name = "txt17";
			this.txt17.ReadOnly = true;
			this.txt17.Size = new System.Drawing.Size(384, 20);
			this.txt17.TabIndex = 69;
			// 
			// lblEvent17
			// 
			this.lblEvent17.ForeColor = System.Drawing.Color.Black;
			this.lblEvent17.Location = new System.Drawing.Point(13, 303);
			this.lblEvent17.Name = "lblEvent17";
			this.lblEvent17.Size = new System.Drawing.Size(139, 19);
			this.lblEvent17.TabIndex = 68;
			this.lblEvent17.Tag = "";
			this.lblEvent17.Text = "On Tapped";
			this.lblEvent17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove16
			// 
			this.btnRemove16.Location = new System.Drawing.Point(708, 166);
			this.btnRemove16.Name = "btnRemove16";
			this.btnRemove16.Size = new System.Drawing.Size(26, 23);
			this.btnRemove16.TabIndex = 67;
			this.btnRemove16.Text = "X";
			// 
			// btnSet16
			// 
			this.btnSet16.Location = new System.Drawing.Point(660, 166);
			this.btnSet16.Name = "btnSet16";
			this.btnSet16.Size = new System.Drawing.Size(48, 23);
			this.btnSet16.TabIndex = 66;
			this.btnSet16.Text = "Set";
			// 
			// btnRemove15
			// 
			this.btnRemove15.Location = new System.Drawing.Point(708, 144);
			this.btnRemove15.Name = "btnRemove15";
			this.btnRemove15.Size = new System.Drawing.Size(26, 23);
			this.btnRemove15.TabIndex = 65;
			this.btnRemove15.Text = "X";
			// 
			// btnSet15
			// 
			this.btnSet15.Location = new System.Drawing.Point(660, 144);
			this.btnSet15.Name = "btnSet15";
			this.btnSet15.Size = new System.Drawing.Size(48, 23);
			this.btnSet15.TabIndex = 64;
			this.btnSet15.Text = "Set";
			// 
			// txt16
			// 
			this.txt16.AllowDrop = true;
			this.txt16.BackColor = System.Drawing.Color.Silver;
			this.txt16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt16.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt16.Location = new System.Drawing.Point(122, 166);
			this.txt16.Name = "txt16";
			this.txt16.ReadOnly = true;
			this.txt16.Size = new System.Drawing.Size(531, 20);
			this.txt16.TabIndex = 63;
			// 
			// lblEvent16
			// 
			this.lblEvent16.ForeColor = System.Drawing.Color.Black;
			this.lblEvent16.Location = new System.Drawing.Point(13, 167);
			this.lblEvent16.Name = "lblEvent16";
			this.lblEvent16.Size = new System.Drawing.Size(102, 19);
			this.lblEvent16.TabIndex = 62;
			this.lblEvent16.Tag = "";
			this.lblEvent16.Text = "On WMB Down";
			this.lblEvent16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt15
			// 
			this.txt15.AllowDrop = true;
			this.txt15.BackColor = System.Drawing.Color.Silver;
			this.txt15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt15.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt15.Location = new System.Drawing.Point(122, 144);
			this.txt15.Name = "txt15";
			this.txt15.ReadOnly = true;
			this.txt15.Size = new System.Drawing.Size(531, 20);
			this.txt15.TabIndex = 61;
			// 
			// lblEvent15
			// 
			this.lblEvent15.ForeColor = System.Drawing.Color.Black;
			this.lblEvent15.Location = new System.Drawing.Point(13, 145);
			this.lblEvent15.Name = "lblEvent15";
			this.lblEvent15.Size = new System.Drawing.Size(102, 19);
			this.lblEvent15.TabIndex = 60;
			this.lblEvent15.Text = "On WMB Up";
			this.lblEvent15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove13
			// 
			this.btnRemove13.Location = new System.Drawing.Point(677, 462);
			this.btnRemove13.Name = "btnRemove13";
			this.btnRemove13.Size = new System.Drawing.Size(26, 20);
			this.btnRemove13.TabIndex = 59;
			this.btnRemove13.Text = "X";
			// 
			// btnSet13
			// 
			this.btnSet13.Location = new System.Drawing.Point(629, 462);
			this.btnSet13.Name = "btnSet13";
			this.btnSet13.Size = new System.Drawing.Size(48, 20);
			this.btnSet13.TabIndex = 58;
			this.btnSet13.Text = "Set";
			// 
			// btnRemove12
			// 
			this.btnRemove12.Location = new System.Drawing.Point(677, 440);
			this.btnRemove12.Name = "btnRemove12";
			this.btnRemove12.Size = new System.Drawing.Size(26, 20);
			this.btnRemove12.TabIndex = 57;
			this.btnRemove12.Text = "X";
			// 
			// btnSet12
			// 
			this.btnSet12.Location = new System.Drawing.Point(629, 440);
			this.btnSet12.Name = "btnSet12";
			this.btnSet12.Size = new System.Drawing.Size(48, 20);
			this.btnSet12.TabIndex = 56;
			this.btnSet12.Text = "Set";
			// 
			// txt13
			// 
			this.txt13.AllowDrop = true;
			this.txt13.BackColor = System.Drawing.Color.Silver;
			this.txt13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt13.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt13.Location = new System.Drawing.Point(155, 460);
			this.txt13.Name = "txt13";
			this.txt13.ReadOnly = true;
			this.txt13.Size = new System.Drawing.Size(384, 20);
			this.txt13.TabIndex = 55;
			// 
			// lblEvent13
			// 
			this.lblEvent13.ForeColor = System.Drawing.Color.Black;
			this.lblEvent13.Location = new System.Drawing.Point(13, 463);
			this.lblEvent13.Name = "lblEvent13";
			this.lblEvent13.Size = new System.Drawing.Size(139, 18);
			this.lblEvent13.TabIndex = 54;
			this.lblEvent13.Text = "On LMB+MMB Click";
			this.lblEvent13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt12
			// 
			this.txt12.AllowDrop = true;
			this.txt12.BackColor = System.Drawing.Color.Silver;
			this.txt12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt12.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt12.Location = new System.Drawing.Point(155, 438);
			this.txt12.Name = "txt12";
			this.txt12.ReadOnly = true;
			this.txt12.Size = new System.Drawing.Size(384, 20);
			this.txt12.TabIndex = 53;
			// 
			// lblEvent12
			// 
			this.lblEvent12.ForeColor = System.Drawing.Color.Black;
			this.lblEvent12.Location = new System.Drawing.Point(13, 441);
			this.lblEvent12.Name = "lblEvent12";
			this.lblEvent12.Size = new System.Drawing.Size(139, 18);
			this.lblEvent12.TabIndex = 52;
			this.lblEvent12.Text = "On RMB+X2 Click";
			this.lblEvent12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove14
			// 
			this.btnRemove14.Location = new System.Drawing.Point(677, 483);
			this.btnRemove14.Name = "btnRemove14";
			this.btnRemove14.Size = new System.Drawing.Size(26, 21);
			this.btnRemove14.TabIndex = 51;
			this.btnRemove14.Text = "X";
			// 
			// btnSet14
			// 
			this.btnSet14.Location = new System.Drawing.Point(629, 483);
			this.btnSet14.Name = "btnSet14";
			this.btnSet14.Size = new System.Drawing.Size(48, 21);
			this.btnSet14.TabIndex = 50;
			this.btnSet14.Text = "Set";
			// 
			// txt14
			// 
			this.txt14.AllowDrop = true;
			this.txt14.BackColor = System.Drawing.Color.Silver;
			this.txt14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt14.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt14.Location = new System.Drawing.Point(155, 482);
			this.txt14.Name = "txt14";
			this.txt14.ReadOnly = true;
			this.txt14.Size = new System.Drawing.Size(384, 20);
			this.txt14.TabIndex = 49;
			// 
			// lblEvent14
			// 
			this.lblEvent14.ForeColor = System.Drawing.Color.Black;
			this.lblEvent14.Location = new System.Drawing.Point(13, 485);
			this.lblEvent14.Name = "lblEvent14";
			this.lblEvent14.Size = new System.Drawing.Size(139, 18);
			this.lblEvent14.TabIndex = 48;
			this.lblEvent14.Text = "On RMB+MMB Click";
			this.lblEvent14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove11
			// 
			this.btnRemove11.Location = new System.Drawing.Point(677, 418);
			this.btnRemove11.Name = "btnRemove11";
			this.btnRemove11.Size = new System.Drawing.Size(26, 20);
			this.btnRemove11.TabIndex = 47;
			this.btnRemove11.Text = "X";
			// 
			// btnSet11
			// 
			this.btnSet11.Location = new System.Drawing.Point(629, 418);
			this.btnSet11.Name = "btnSet11";
			this.btnSet11.Size = new System.Drawing.Size(48, 20);
			this.btnSet11.TabIndex = 46;
			this.btnSet11.Text = "Set";
			// 
			// btnRemove10
			// 
			this.btnRemove10.Location = new System.Drawing.Point(677, 396);
			this.btnRemove10.Name = "btnRemove10";
			this.btnRemove10.Size = new System.Drawing.Size(26, 21);
			this.btnRemove10.TabIndex = 45;
			this.btnRemove10.Text = "X";
			// 
			// btnSet10
			// 
			this.btnSet10.Location = new System.Drawing.Point(629, 396);
			this.btnSet10.Name = "btnSet10";
			this.btnSet10.Size = new System.Drawing.Size(48, 21);
			this.btnSet10.TabIndex = 44;
			this.btnSet10.Text = "Set";
			// 
			// btnRemove9
			// 
			this.btnRemove9.Location = new System.Drawing.Point(677, 374);
			this.btnRemove9.Name = "btnRemove9";
			this.btnRemove9.Size = new System.Drawing.Size(26, 21);
			this.btnRemove9.TabIndex = 43;
			this.btnRemove9.Text = "X";
			// 
			// btnSet9
			// 
			this.btnSet9.Location = new System.Drawing.Point(629, 374);
			this.btnSet9.Name = "btnSet9";
			this.btnSet9.Size = new System.Drawing.Size(48, 21);
			this.btnSet9.TabIndex = 42;
			this.btnSet9.Text = "Set";
			// 
			// btnRemove8
			// 
			this.btnRemove8.Location = new System.Drawing.Point(677, 352);
			this.btnRemove8.Name = "btnRemove8";
			this.btnRemove8.Size = new System.Drawing.Size(26, 21);
			this.btnRemove8.TabIndex = 41;
			this.btnRemove8.Text = "X";
			// 
			// btnSet8
			// 
			this.btnSet8.Location = new System.Drawing.Point(629, 352);
			this.btnSet8.Name = "btnSet8";
			this.btnSet8.Size = new System.Drawing.Size(48, 21);
			this.btnSet8.TabIndex = 40;
			this.btnSet8.Text = "Set";
			// 
			// btnRemove7
			// 
			this.btnRemove7.Location = new System.Drawing.Point(677, 330);
			this.btnRemove7.Name = "btnRemove7";
			this.btnRemove7.Size = new System.Drawing.Size(26, 21);
			this.btnRemove7.TabIndex = 39;
			this.btnRemove7.Text = "X";
			// 
			// btnSet7
			// 
			this.btnSet7.Location = new System.Drawing.Point(629, 330);
			this.btnSet7.Name = "btnSet7";
			this.btnSet7.Size = new System.Drawing.Size(48, 21);
			this.btnSet7.TabIndex = 38;
			this.btnSet7.Text = "Set";
			// 
			// btnRemove6
			// 
			this.btnRemove6.Location = new System.Drawing.Point(708, 118);
			this.btnRemove6.Name = "btnRemove6";
			this.btnRemove6.Size = new System.Drawing.Size(26, 23);
			this.btnRemove6.TabIndex = 37;
			this.btnRemove6.Text = "X";
			// 
			// btnSet6
			// 
			this.btnSet6.Location = new System.Drawing.Point(660, 118);
			this.btnSet6.Name = "btnSet6";
			this.btnSet6.Size = new System.Drawing.Size(48, 23);
			this.btnSet6.TabIndex = 36;
			this.btnSet6.Text = "Set";
			// 
			// txt11
			// 
			this.txt11.AllowDrop = true;
			this.txt11.BackColor = System.Drawing.Color.Silver;
			this.txt11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt11.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt11.Location = new System.Drawing.Point(155, 417);
			this.txt11.Name = "txt11";
			this.txt11.ReadOnly = true;
			this.txt11.Size = new System.Drawing.Size(384, 20);
			this.txt11.TabIndex = 35;
			// 
			// lblEvent11
			// 
			this.lblEvent11.ForeColor = System.Drawing.Color.Black;
			this.lblEvent11.Location = new System.Drawing.Point(13, 419);
			this.lblEvent11.Name = "lblEvent11";
			this.lblEvent11.Size = new System.Drawing.Size(139, 18);
			this.lblEvent11.TabIndex = 34;
			this.lblEvent11.Text = "On MMB+X2 Click";
			this.lblEvent11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt10
			// 
			this.txt10.AllowDrop = true;
			this.txt10.BackColor = System.Drawing.Color.Silver;
			this.txt10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt10.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt10.Location = new System.Drawing.Point(155, 395);
			this.txt10.Name = "txt10";
			this.txt10.ReadOnly = true;
			this.txt10.Size = new System.Drawing.Size(384, 20);
			this.txt10.TabIndex = 33;
			// 
			// lblEvent10
			// 
			this.lblEvent10.ForeColor = System.Drawing.Color.Black;
			this.lblEvent10.Location = new System.Drawing.Point(13, 397);
			this.lblEvent10.Name = "lblEvent10";
			this.lblEvent10.Size = new System.Drawing.Size(139, 18);
			this.lblEvent10.TabIndex = 32;
			this.lblEvent10.Text = "On LMB+X2 Click";
			this.lblEvent10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt9
			// 
			this.txt9.AllowDrop = true;
			this.txt9.BackColor = System.Drawing.Color.Silver;
			this.txt9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt9.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt9.Location = new System.Drawing.Point(155, 373);
			this.txt9.Name = "txt9";
			this.txt9.ReadOnly = true;
			this.txt9.Size = new System.Drawing.Size(384, 20);
			this.txt9.TabIndex = 31;
			// 
			// lblEvent9
			// 
			this.lblEvent9.ForeColor = System.Drawing.Color.Black;
			this.lblEvent9.Location = new System.Drawing.Point(13, 375);
			this.lblEvent9.Name = "lblEvent9";
			this.lblEvent9.Size = new System.Drawing.Size(139, 18);
			this.lblEvent9.TabIndex = 30;
			this.lblEvent9.Text = "On RMB+X1 Click";
			this.lblEvent9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt8
			// 
			this.txt8.AllowDrop = true;
			this.txt8.BackColor = System.Drawing.Color.Silver;
			this.txt8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt8.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt8.Location = new System.Drawing.Point(155, 351);
			this.txt8.Name = "txt8";
			this.txt8.ReadOnly = true;
			this.txt8.Size = new System.Drawing.Size(384, 20);
			this.txt8.TabIndex = 29;
			// 
			// lblEvent8
			// 
			this.lblEvent8.ForeColor = System.Drawing.Color.Black;
			this.lblEvent8.Location = new System.Drawing.Point(13, 353);
			this.lblEvent8.Name = "lblEvent8";
			this.lblEvent8.Size = new System.Drawing.Size(139, 19);
			this.lblEvent8.TabIndex = 28;
			this.lblEvent8.Text = "On MMB+X1 Click";
			this.lblEvent8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt7
			// 
			this.txt7.AllowDrop = true;
			this.txt7.BackColor = System.Drawing.Color.Silver;
			this.txt7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt7.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt7.Location = new System.Drawing.Point(155, 329);
			this.txt7.Name = "txt7";
			this.txt7.ReadOnly = true;
			this.txt7.Size = new System.Drawing.Size(384, 20);
			this.txt7.TabIndex = 27;
			// 
			// lblEvent7
			// 
			this.lblEvent7.ForeColor = System.Drawing.Color.Black;
			this.lblEvent7.Location = new System.Drawing.Point(13, 331);
			this.lblEvent7.Name = "lblEvent7";
			this.lblEvent7.Size = new System.Drawing.Size(139, 19);
			this.lblEvent7.TabIndex = 26;
			this.lblEvent7.Text = "On LMB+X1 Click";
			this.lblEvent7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt6
			// 
			this.txt6.AllowDrop = true;
			this.txt6.BackColor = System.Drawing.Color.Silver;
			this.txt6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt6.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt6.Location = new System.Drawing.Point(122, 118);
			this.txt6.Name = "txt6";
			this.txt6.ReadOnly = true;
			this.txt6.Size = new System.Drawing.Size(531, 20);
			this.txt6.TabIndex = 25;
			// 
			// lblEvent6
			// 
			this.lblEvent6.ForeColor = System.Drawing.Color.Black;
			this.lblEvent6.Location = new System.Drawing.Point(13, 119);
			this.lblEvent6.Name = "lblEvent6";
			this.lblEvent6.Size = new System.Drawing.Size(102, 18);
			this.lblEvent6.TabIndex = 24;
			this.lblEvent6.Text = "On X2 Click";
			this.lblEvent6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove5
			// 
			this.btnRemove5.Location = new System.Drawing.Point(708, 96);
			this.btnRemove5.Name = "btnRemove5";
			this.btnRemove5.Size = new System.Drawing.Size(26, 23);
			this.btnRemove5.TabIndex = 23;
			this.btnRemove5.Text = "X";
			// 
			// btnSet5
			// 
			this.btnSet5.Location = new System.Drawing.Point(660, 96);
			this.btnSet5.Name = "btnSet5";
			this.btnSet5.Size = new System.Drawing.Size(48, 23);
			this.btnSet5.TabIndex = 22;
			this.btnSet5.Text = "Set";
			// 
			// btnRemove4
			// 
			this.btnRemove4.Location = new System.Drawing.Point(708, 69);
			this.btnRemove4.Name = "btnRemove4";
			this.btnRemove4.Size = new System.Drawing.Size(26, 23);
			this.btnRemove4.TabIndex = 21;
			this.btnRemove4.Text = "X";
			// 
			// btnSet4
			// 
			this.btnSet4.Location = new System.Drawing.Point(660, 69);
			this.btnSet4.Name = "btnSet4";
			this.btnSet4.Size = new System.Drawing.Size(48, 23);
			this.btnSet4.TabIndex = 20;
			this.btnSet4.Text = "Set";
			// 
			// btnRemove3
			// 
			this.btnRemove3.Location = new System.Drawing.Point(708, 47);
			this.btnRemove3.Name = "btnRemove3";
			this.btnRemove3.Size = new System.Drawing.Size(26, 23);
			this.btnRemove3.TabIndex = 19;
			this.btnRemove3.Text = "X";
			// 
			// btnSet3
			// 
			this.btnSet3.Location = new System.Drawing.Point(660, 47);
			this.btnSet3.Name = "btnSet3";
			this.btnSet3.Size = new System.Drawing.Size(48, 23);
			this.btnSet3.TabIndex = 18;
			this.btnSet3.Text = "Set";
			// 
			// btnRemove2
			// 
			this.btnRemove2.Location = new System.Drawing.Point(708, 25);
			this.btnRemove2.Name = "btnRemove2";
			this.btnRemove2.Size = new System.Drawing.Size(26, 23);
			this.btnRemove2.TabIndex = 17;
			this.btnRemove2.Text = "X";
			// 
			// btnSet2
			// 
			this.btnSet2.Location = new System.Drawing.Point(660, 25);
			this.btnSet2.Name = "btnSet2";
			this.btnSet2.Size = new System.Drawing.Size(48, 23);
			this.btnSet2.TabIndex = 16;
			this.btnSet2.Text = "Set";
			// 
			// btnRemove1
			// 
			this.btnRemove1.Location = new System.Drawing.Point(677, 280);
			this.btnRemove1.Name = "btnRemove1";
			this.btnRemove1.Size = new System.Drawing.Size(26, 21);
			this.btnRemove1.TabIndex = 15;
			this.btnRemove1.Text = "X";
			// 
			// btnSet1
			// 
			this.btnSet1.Location = new System.Drawing.Point(629, 280);
			this.btnSet1.Name = "btnSet1";
			this.btnSet1.Size = new System.Drawing.Size(48, 21);
			this.btnSet1.TabIndex = 14;
			this.btnSet1.Text = "Set";
			// 
			// btnRemove0
			// 
			this.btnRemove0.Location = new System.Drawing.Point(708, 226);
			this.btnRemove0.Name = "btnRemove0";
			this.btnRemove0.Size = new System.Drawing.Size(26, 21);
			this.btnRemove0.TabIndex = 13;
			this.btnRemove0.Text = "X";
			// 
			// btnSet0
			// 
			this.btnSet0.Location = new System.Drawing.Point(660, 226);
			this.btnSet0.Name = "btnSet0";
			this.btnSet0.Size = new System.Drawing.Size(48, 21);
			this.btnSet0.TabIndex = 12;
			this.btnSet0.Text = "Set";
			// 
			// txt5
			// 
			this.txt5.AllowDrop = true;
			this.txt5.BackColor = System.Drawing.Color.Silver;
			this.txt5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt5.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt5.Location = new System.Drawing.Point(122, 96);
			this.txt5.Name = "txt5";
			this.txt5.ReadOnly = true;
			this.txt5.Size = new System.Drawing.Size(531, 20);
			this.txt5.TabIndex = 11;
			// 
			// lblEvent5
			// 
			this.lblEvent5.ForeColor = System.Drawing.Color.Black;
			this.lblEvent5.Location = new System.Drawing.Point(13, 97);
			this.lblEvent5.Name = "lblEvent5";
			this.lblEvent5.Size = new System.Drawing.Size(102, 18);
			this.lblEvent5.TabIndex = 10;
			this.lblEvent5.Text = "On X1 Click";
			this.lblEvent5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt4
			// 
			this.txt4.AllowDrop = true;
			this.txt4.BackColor = System.Drawing.Color.Silver;
			this.txt4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt4.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt4.Location = new System.Drawing.Point(122, 69);
			this.txt4.Name = "txt4";
			this.txt4.ReadOnly = true;
			this.txt4.Size = new System.Drawing.Size(531, 20);
			this.txt4.TabIndex = 9;
			// 
			// lblEvent4
			// 
			this.lblEvent4.ForeColor = System.Drawing.Color.Black;
			this.lblEvent4.Location = new System.Drawing.Point(13, 70);
			this.lblEvent4.Name = "lblEvent4";
			this.lblEvent4.Size = new System.Drawing.Size(102, 19);
			this.lblEvent4.TabIndex = 8;
			this.lblEvent4.Text = "On RMB Click";
			this.lblEvent4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt3
			// 
			this.txt3.AllowDrop = true;
			this.txt3.BackColor = System.Drawing.Color.Silver;
			this.txt3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt3.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt3.Location = new System.Drawing.Point(122, 47);
			this.txt3.Name = "txt3";
			this.txt3.ReadOnly = true;
			this.txt3.Size = new System.Drawing.Size(531, 20);
			this.txt3.TabIndex = 7;
			// 
			// lblEvent3
			// 
			this.lblEvent3.ForeColor = System.Drawing.Color.Black;
			this.lblEvent3.Location = new System.Drawing.Point(13, 48);
			this.lblEvent3.Name = "lblEvent3";
			this.lblEvent3.Size = new System.Drawing.Size(102, 19);
			this.lblEvent3.TabIndex = 6;
			this.lblEvent3.Text = "On MMB Click";
			this.lblEvent3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt2
			// 
			this.txt2.AllowDrop = true;
			this.txt2.BackColor = System.Drawing.Color.Silver;
			this.txt2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt2.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt2.Location = new System.Drawing.Point(122, 25);
			this.txt2.Name = "txt2";
			this.txt2.ReadOnly = true;
			this.txt2.Size = new System.Drawing.Size(531, 20);
			this.txt2.TabIndex = 5;
			// 
			// lblEvent2
			// 
			this.lblEvent2.ForeColor = System.Drawing.Color.Black;
			this.lblEvent2.Location = new System.Drawing.Point(13, 27);
			this.lblEvent2.Name = "lblEvent2";
			this.lblEvent2.Size = new System.Drawing.Size(102, 18);
			this.lblEvent2.TabIndex = 4;
			this.lblEvent2.Text = "On LMB Click";
			this.lblEvent2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt1
			// 
			this.txt1.AllowDrop = true;
			this.txt1.BackColor = System.Drawing.Color.Silver;
			this.txt1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt1.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt1.Location = new System.Drawing.Point(155, 279);
			this.txt1.Name = "txt1";
			this.txt1.ReadOnly = true;
			this.txt1.Size = new System.Drawing.Size(384, 20);
			this.txt1.TabIndex = 3;
			// 
			// lblEvent1
			// 
			this.lblEvent1.ForeColor = System.Drawing.Color.Black;
			this.lblEvent1.Location = new System.Drawing.Point(13, 282);
			this.lblEvent1.Name = "lblEvent1";
			this.lblEvent1.Size = new System.Drawing.Size(139, 18);
			this.lblEvent1.TabIndex = 2;
			this.lblEvent1.Tag = "";
			this.lblEvent1.Text = "On Activated";
			this.lblEvent1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt0
			// 
			this.txt0.AllowDrop = true;
			this.txt0.BackColor = System.Drawing.Color.Silver;
			this.txt0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt0.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt0.Location = new System.Drawing.Point(122, 226);
			this.txt0.Name = "txt0";
			this.txt0.ReadOnly = true;
			this.txt0.Size = new System.Drawing.Size(531, 20);
			this.txt0.TabIndex = 1;
			// 
			// lblEvent0
			// 
			this.lblEvent0.ForeColor = System.Drawing.Color.Black;
			this.lblEvent0.Location = new System.Drawing.Point(13, 227);
			this.lblEvent0.Name = "lblEvent0";
			this.lblEvent0.Size = new System.Drawing.Size(94, 13);
			this.lblEvent0.TabIndex = 0;
			this.lblEvent0.Text = "Check Source";
			this.lblEvent0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSample
			// 
			this.btnSample.Location = new System.Drawing.Point(848, 121);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(600, 309);
			this.btnSample.TabIndex = 6;
			this.btnSample.CheckedChanged += new System.EventHandler(this.btnSample_CheckedChanged);
			this.btnSample.MouseEnter += new System.EventHandler(this.btnSample_MouseEnter);
			this.btnSample.MouseLeave += new System.EventHandler(this.btnSample_MouseLeave);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 39);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(62, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "Tool Tip";
			// 
			// txtToolTip
			// 
			this.txtToolTip.AcceptsReturn = true;
			this.txtToolTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtToolTip.Location = new System.Drawing.Point(74, 36);
			this.txtToolTip.Multiline = true;
			this.txtToolTip.Name = "txtToolTip";
			this.txtToolTip.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtToolTip.Size = new System.Drawing.Size(536, 160);
			this.txtToolTip.TabIndex = 4;
			this.txtToolTip.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtToolTip_PreviewKeyDown);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(62, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Text";
			// 
			// txtToolText
			// 
			this.txtToolText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtToolText.Location = new System.Drawing.Point(74, 6);
			this.txtToolText.Name = "txtToolText";
			this.txtToolText.Size = new System.Drawing.Size(536, 20);
			this.txtToolText.TabIndex = 0;
			this.txtToolText.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtToolText_PreviewKeyDown);
			// 
			// cbxToolTipEnabled
			// 
			this.cbxToolTipEnabled.Location = new System.Drawing.Point(866, 21);
			this.cbxToolTipEnabled.Name = "cbxToolTipEnabled";
			this.cbxToolTipEnabled.Size = new System.Drawing.Size(102, 17);
			this.cbxToolTipEnabled.TabIndex = 105;
			this.cbxToolTipEnabled.Text = "Tool tip enabled";
			this.cbxToolTipEnabled.UseVisualStyleBackColor = true;
			this.cbxToolTipEnabled.CheckedChanged += new System.EventHandler(this.cbxToolTipEnabled_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.rdbAuto);
			this.groupBox2.Controls.Add(this.rdbX2);
			this.groupBox2.Controls.Add(this.rdbX1);
			this.groupBox2.Controls.Add(this.rdbRMB);
			this.groupBox2.Controls.Add(this.rdbMMB);
			this.groupBox2.Controls.Add(this.rdbLMB);
			this.groupBox2.Location = new System.Drawing.Point(8, 436);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(82, 260);
			this.groupBox2.TabIndex = 106;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Checked State Source";
			// 
			// rdbAuto
			// 
			this.rdbAuto.Location = new System.Drawing.Point(13, 225);
			this.rdbAuto.Name = "rdbAuto";
			this.rdbAuto.Size = new System.Drawing.Size(47, 17);
			this.rdbAuto.TabIndex = 5;
			this.rdbAuto.TabStop = true;
			this.rdbAuto.Text = "Auto";
			this.rdbAuto.UseVisualStyleBackColor = true;
			this.rdbAuto.CheckedChanged += new System.EventHandler(this.rdbAuto_CheckedChanged);
			// 
			// rdbX2
			// 
			this.rdbX2.Location = new System.Drawing.Point(13, 172);
			this.rdbX2.Name = "rdbX2";
			this.rdbX2.Size = new System.Drawing.Size(38, 17);
			this.rdbX2.TabIndex = 4;
			this.rdbX2.TabStop = true;
			this.rdbX2.Text = "X2";
			this.rdbX2.UseVisualStyleBackColor = true;
			this.rdbX2.CheckedChanged += new System.EventHandler(this.rdbX2_CheckedChanged);
			// 
			// rdbX1
			// 
			this.rdbX1.Location = new System.Drawing.Point(13, 150);
			this.rdbX1.Name = "rdbX1";
			this.rdbX1.Size = new System.Drawing.Size(38, 17);
			this.rdbX1.TabIndex = 3;
			this.rdbX1.TabStop = true;
			this.rdbX1.Text = "X1";
			this.rdbX1.UseVisualStyleBackColor = true;
			this.rdbX1.CheckedChanged += new System.EventHandler(this.rdbX1_CheckedChanged);
			// 
			// rdbRMB
			// 
			this.rdbRMB.Location = new System.Drawing.Point(13, 112);
			this.rdbRMB.Name = "rdbRMB";
			this.rdbRMB.Size = new System.Drawing.Size(49, 17);
			this.rdbRMB.TabIndex = 2;
			this.rdbRMB.TabStop = true;
			this.rdbRMB.Text = "RMB";
			this.rdbRMB.UseVisualStyleBackColor = true;
			this.rdbRMB.CheckedChanged += new System.EventHandler(this.rdbRMB_CheckedChanged);
			// 
			// rdbMMB
			// 
			this.rdbMMB.Location = new System.Drawing.Point(13, 90);
			this.rdbMMB.Name = "rdbMMB";
			this.rdbMMB.Size = new System.Drawing.Size(50, 17);
			this.rdbMMB.TabIndex = 1;
			this.rdbMMB.TabStop = true;
			this.rdbMMB.Text = "MMB";
			this.rdbMMB.UseVisualStyleBackColor = true;
			this.rdbMMB.CheckedChanged += new System.EventHandler(this.rdbMMB_CheckedChanged);
			// 
			// rdbLMB
			// 
			this.rdbLMB.Location = new System.Drawing.Point(13, 68);
			this.rdbLMB.Name = "rdbLMB";
			this.rdbLMB.Size = new System.Drawing.Size(47, 17);
			this.rdbLMB.TabIndex = 0;
			this.rdbLMB.TabStop = true;
			this.rdbLMB.Text = "LMB";
			this.rdbLMB.UseVisualStyleBackColor = true;
			this.rdbLMB.CheckedChanged += new System.EventHandler(this.rdbLMB_CheckedChanged);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(5, 207);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(605, 13);
			this.label6.TabIndex = 108;
			this.label6.Text = "URL    (Activated if Ctrl key is pressed when the tool button is clicked)";
			// 
			// txtUrl
			// 
			this.txtUrl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtUrl.Location = new System.Drawing.Point(8, 226);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(831, 20);
			this.txtUrl.TabIndex = 107;
			// 
			// panel5
			// 
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel5.Controls.Add(this.btnImgClipBoardHover);
			this.panel5.Controls.Add(this.cbxImageHover);
			this.panel5.Controls.Add(this.cbxClearImageHover);
			this.panel5.Controls.Add(this.lblImgHoverSize);
			this.panel5.Controls.Add(this.ptxImageHover);
			this.panel5.Location = new System.Drawing.Point(643, 260);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(196, 170);
			this.panel5.TabIndex = 109;
			// 
			// btnImgClipBoardHover
			// 
			this.btnImgClipBoardHover.Location = new System.Drawing.Point(68, 35);
			this.btnImgClipBoardHover.Name = "btnImgClipBoardHover";
			this.btnImgClipBoardHover.Size = new System.Drawing.Size(110, 27);
			this.btnImgClipBoardHover.TabIndex = 116;
			this.btnImgClipBoardHover.Text = "Copy To Clipboard";
			this.btnImgClipBoardHover.UseVisualStyleBackColor = true;
			this.btnImgClipBoardHover.Click += new System.EventHandler(this.btnImgClipBoardHover_Click);
			// 
			// cbxImageHover
			// 
			this.cbxImageHover.Location = new System.Drawing.Point(40, 36);
			this.cbxImageHover.Name = "cbxImageHover";
			this.cbxImageHover.Size = new System.Drawing.Size(30, 26);
			this.cbxImageHover.TabIndex = 97;
			this.cbxImageHover.Text = "Change Hover Image";
			this.cbxImageHover.UseVisualStyleBackColor = true;
			this.cbxImageHover.Visible = false;
			this.cbxImageHover.Click += new System.EventHandler(this.cbxImageHover_Click);
			// 
			// cbxClearImageHover
			// 
			this.cbxClearImageHover.Location = new System.Drawing.Point(19, 3);
			this.cbxClearImageHover.Name = "cbxClearImageHover";
			this.cbxClearImageHover.Size = new System.Drawing.Size(159, 27);
			this.cbxClearImageHover.TabIndex = 98;
			this.cbxClearImageHover.Text = "Clear Hover Image";
			this.cbxClearImageHover.UseVisualStyleBackColor = true;
			this.cbxClearImageHover.Click += new System.EventHandler(this.cbxClearImageHover_Click);
			// 
			// lblImgHoverSize
			// 
			this.lblImgHoverSize.AutoSize = true;
			this.lblImgHoverSize.Location = new System.Drawing.Point(6, 41);
			this.lblImgHoverSize.Name = "lblImgHoverSize";
			this.lblImgHoverSize.Size = new System.Drawing.Size(35, 13);
			this.lblImgHoverSize.TabIndex = 99;
			this.lblImgHoverSize.Text = "label5";
			// 
			// ptxImageHover
			// 
			this.ptxImageHover.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ptxImageHover.Location = new System.Drawing.Point(19, 69);
			this.ptxImageHover.Name = "ptxImageHover";
			this.ptxImageHover.Size = new System.Drawing.Size(100, 96);
			this.ptxImageHover.TabIndex = 100;
			this.ptxImageHover.TabStop = false;
			this.ptxImageHover.Click += new System.EventHandler(this.ptxImageHover_Click);
			// 
			// cbxUrlButton
			// 
			this.cbxUrlButton.Location = new System.Drawing.Point(866, 53);
			this.cbxUrlButton.Name = "cbxUrlButton";
			this.cbxUrlButton.Size = new System.Drawing.Size(73, 17);
			this.cbxUrlButton.TabIndex = 110;
			this.cbxUrlButton.Text = "LMB URL";
			this.cbxUrlButton.UseVisualStyleBackColor = true;
			// 
			// panel6
			// 
			this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel6.Location = new System.Drawing.Point(848, 76);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(594, 1);
			this.panel6.TabIndex = 111;
			// 
			// cbxUrlButton2
			// 
			this.cbxUrlButton2.Location = new System.Drawing.Point(976, 53);
			this.cbxUrlButton2.Name = "cbxUrlButton2";
			this.cbxUrlButton2.Size = new System.Drawing.Size(76, 17);
			this.cbxUrlButton2.TabIndex = 112;
			this.cbxUrlButton2.Text = "MMB URL";
			this.cbxUrlButton2.UseVisualStyleBackColor = true;
			// 
			// cbxUrlButton3
			// 
			this.cbxUrlButton3.Location = new System.Drawing.Point(1082, 53);
			this.cbxUrlButton3.Name = "cbxUrlButton3";
			this.cbxUrlButton3.Size = new System.Drawing.Size(75, 17);
			this.cbxUrlButton3.TabIndex = 113;
			this.cbxUrlButton3.Text = "RMB URL";
			this.cbxUrlButton3.UseVisualStyleBackColor = true;
			// 
			// panel7
			// 
			this.panel7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel7.Controls.Add(this.panel8);
			this.panel7.Controls.Add(this.btnClearIf2);
			this.panel7.Controls.Add(this.panelIf1);
			this.panel7.Controls.Add(this.panelIf2);
			this.panel7.Controls.Add(this.txtIf1);
			this.panel7.Controls.Add(this.btnSetIf1);
			this.panel7.Controls.Add(this.btnSetIf2);
			this.panel7.Controls.Add(this.btnClearIf1);
			this.panel7.Controls.Add(this.txtIf2);
			this.panel7.Location = new System.Drawing.Point(8, 822);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(1444, 41);
			this.panel7.TabIndex = 186;
			// 
			// panel8
			// 
			this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel8.Controls.Add(this.rdbOR);
			this.panel8.Controls.Add(this.rdbAND);
			this.panel8.Controls.Add(this.label8);
			this.panel8.Location = new System.Drawing.Point(649, 7);
			this.panel8.Name = "panel8";
			this.panel8.Size = new System.Drawing.Size(137, 26);
			this.panel8.TabIndex = 184;
			// 
			// rdbOR
			// 
			this.rdbOR.Location = new System.Drawing.Point(72, 2);
			this.rdbOR.Name = "rdbOR";
			this.rdbOR.Size = new System.Drawing.Size(41, 17);
			this.rdbOR.TabIndex = 1;
			this.rdbOR.Text = "OR";
			this.rdbOR.UseVisualStyleBackColor = true;
			this.rdbOR.CheckedChanged += new System.EventHandler(this.rdbOR_CheckedChanged);
			// 
			// rdbAND
			// 
			this.rdbAND.Checked = true;
			this.rdbAND.Location = new System.Drawing.Point(2, 2);
			this.rdbAND.Name = "rdbAND";
			this.rdbAND.Size = new System.Drawing.Size(48, 17);
			this.rdbAND.TabIndex = 0;
			this.rdbAND.TabStop = true;
			this.rdbAND.Text = "AND";
			this.rdbAND.UseVisualStyleBackColor = true;
			this.rdbAND.CheckedChanged += new System.EventHandler(this.rdbAND_CheckedChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(41, 82);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(65, 13);
			this.label8.TabIndex = 182;
			this.label8.Text = "IF statement";
			// 
			// btnClearIf2
			// 
			this.btnClearIf2.Location = new System.Drawing.Point(1397, 6);
			this.btnClearIf2.Name = "btnClearIf2";
			this.btnClearIf2.Size = new System.Drawing.Size(33, 26);
			this.btnClearIf2.TabIndex = 183;
			this.btnClearIf2.Text = "X";
			this.btnClearIf2.UseVisualStyleBackColor = true;
			// 
			// panelIf1
			// 
			this.panelIf1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelIf1.Controls.Add(this.rdbIf1);
			this.panelIf1.Controls.Add(this.rdbIfNot1);
			this.panelIf1.Location = new System.Drawing.Point(8, 7);
			this.panelIf1.Name = "panelIf1";
			this.panelIf1.Size = new System.Drawing.Size(137, 26);
			this.panelIf1.TabIndex = 175;
			// 
			// rdbIf1
			// 
			this.rdbIf1.Checked = true;
			this.rdbIf1.Location = new System.Drawing.Point(2, 2);
			this.rdbIf1.Name = "rdbIf1";
			this.rdbIf1.Size = new System.Drawing.Size(34, 17);
			this.rdbIf1.TabIndex = 0;
			this.rdbIf1.TabStop = true;
			this.rdbIf1.Text = "IF";
			this.rdbIf1.UseVisualStyleBackColor = true;
			this.rdbIf1.CheckedChanged += new System.EventHandler(this.rdbIf1_CheckedChanged);
			// 
			// rdbIfNot1
			// 
			this.rdbIfNot1.Location = new System.Drawing.Point(50, 2);
			this.rdbIfNot1.Name = "rdbIfNot1";
			this.rdbIfNot1.Size = new System.Drawing.Size(60, 17);
			this.rdbIfNot1.TabIndex = 1;
			this.rdbIfNot1.Text = "IF NOT";
			this.rdbIfNot1.UseVisualStyleBackColor = true;
			this.rdbIfNot1.CheckedChanged += new System.EventHandler(this.rdbIfNot1_CheckedChanged);
			// 
			// panelIf2
			// 
			this.panelIf2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelIf2.Controls.Add(this.rdbIfNot2);
			this.panelIf2.Controls.Add(this.rdbIf2);
			this.panelIf2.Controls.Add(this.label9);
			this.panelIf2.Location = new System.Drawing.Point(808, 7);
			this.panelIf2.Name = "panelIf2";
			this.panelIf2.Size = new System.Drawing.Size(136, 26);
			this.panelIf2.TabIndex = 178;
			// 
			// rdbIfNot2
			// 
			this.rdbIfNot2.Location = new System.Drawing.Point(50, 2);
			this.rdbIfNot2.Name = "rdbIfNot2";
			this.rdbIfNot2.Size = new System.Drawing.Size(60, 17);
			this.rdbIfNot2.TabIndex = 1;
			this.rdbIfNot2.Text = "IF NOT";
			this.rdbIfNot2.UseVisualStyleBackColor = true;
			this.rdbIfNot2.CheckedChanged += new System.EventHandler(this.rdbIfNot2_CheckedChanged);
			// 
			// rdbIf2
			// 
			this.rdbIf2.Checked = true;
			this.rdbIf2.Location = new System.Drawing.Point(2, 2);
			this.rdbIf2.Name = "rdbIf2";
			this.rdbIf2.Size = new System.Drawing.Size(34, 17);
			this.rdbIf2.TabIndex = 0;
			this.rdbIf2.TabStop = true;
			this.rdbIf2.Text = "IF";
			this.rdbIf2.UseVisualStyleBackColor = true;
			this.rdbIf2.CheckedChanged += new System.EventHandler(this.rdbIf2_CheckedChanged);
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(41, 82);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(65, 13);
			this.label9.TabIndex = 182;
			this.label9.Text = "IF statement";
			// 
			// txtIf1
			// 
			this.txtIf1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtIf1.Location = new System.Drawing.Point(151, 8);
			this.txtIf1.Name = "txtIf1";
			this.txtIf1.ReadOnly = true;
			this.txtIf1.Size = new System.Drawing.Size(395, 20);
			this.txtIf1.TabIndex = 176;
			// 
			// btnSetIf1
			// 
			this.btnSetIf1.Location = new System.Drawing.Point(547, 7);
			this.btnSetIf1.Name = "btnSetIf1";
			this.btnSetIf1.Size = new System.Drawing.Size(49, 26);
			this.btnSetIf1.TabIndex = 180;
			this.btnSetIf1.Text = "Set";
			this.btnSetIf1.UseVisualStyleBackColor = true;
			// 
			// btnSetIf2
			// 
			this.btnSetIf2.Location = new System.Drawing.Point(1349, 6);
			this.btnSetIf2.Name = "btnSetIf2";
			this.btnSetIf2.Size = new System.Drawing.Size(49, 26);
			this.btnSetIf2.TabIndex = 182;
			this.btnSetIf2.Text = "Set";
			this.btnSetIf2.UseVisualStyleBackColor = true;
			// 
			// btnClearIf1
			// 
			this.btnClearIf1.Location = new System.Drawing.Point(595, 7);
			this.btnClearIf1.Name = "btnClearIf1";
			this.btnClearIf1.Size = new System.Drawing.Size(34, 26);
			this.btnClearIf1.TabIndex = 181;
			this.btnClearIf1.Text = "X";
			this.btnClearIf1.UseVisualStyleBackColor = true;
			// 
			// txtIf2
			// 
			this.txtIf2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtIf2.Location = new System.Drawing.Point(950, 8);
			this.txtIf2.Name = "txtIf2";
			this.txtIf2.ReadOnly = true;
			this.txtIf2.Size = new System.Drawing.Size(398, 20);
			this.txtIf2.TabIndex = 179;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(5, 800);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(169, 13);
			this.label10.TabIndex = 185;
			this.label10.Text = "Button Visible Statement";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.cbxStickyX2);
			this.groupBox3.Controls.Add(this.cbxStickyX1);
			this.groupBox3.Controls.Add(this.cbxStickyRMB);
			this.groupBox3.Controls.Add(this.cbxStickyMMB);
			this.groupBox3.Controls.Add(this.cbxStickyLMB);
			this.groupBox3.Location = new System.Drawing.Point(8, 705);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(1440, 83);
			this.groupBox3.TabIndex = 187;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "StreamLine Tool Sticky Settings";
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(229, 16);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(1203, 64);
			this.label11.TabIndex = 116;
			this.label11.Text = resources.GetString("label11.Text");
			// 
			// cbxStickyX2
			// 
			this.cbxStickyX2.Location = new System.Drawing.Point(157, 25);
			this.cbxStickyX2.Name = "cbxStickyX2";
			this.cbxStickyX2.Size = new System.Drawing.Size(39, 17);
			this.cbxStickyX2.TabIndex = 115;
			this.cbxStickyX2.Text = "X2";
			this.cbxStickyX2.UseVisualStyleBackColor = true;
			this.cbxStickyX2.CheckedChanged += new System.EventHandler(this.cbxStickyX2_CheckedChanged);
			// 
			// cbxStickyX1
			// 
			this.cbxStickyX1.Location = new System.Drawing.Point(85, 52);
			this.cbxStickyX1.Name = "cbxStickyX1";
			this.cbxStickyX1.Size = new System.Drawing.Size(39, 17);
			this.cbxStickyX1.TabIndex = 114;
			this.cbxStickyX1.Text = "X1";
			this.cbxStickyX1.UseVisualStyleBackColor = true;
			this.cbxStickyX1.CheckedChanged += new System.EventHandler(this.cbxStickyX1_CheckedChanged);
			// 
			// cbxStickyRMB
			// 
			this.cbxStickyRMB.Location = new System.Drawing.Point(85, 25);
			this.cbxStickyRMB.Name = "cbxStickyRMB";
			this.cbxStickyRMB.Size = new System.Drawing.Size(50, 17);
			this.cbxStickyRMB.TabIndex = 113;
			this.cbxStickyRMB.Text = "RMB";
			this.cbxStickyRMB.UseVisualStyleBackColor = true;
			this.cbxStickyRMB.CheckedChanged += new System.EventHandler(this.cbxStickyRMB_CheckedChanged);
			// 
			// cbxStickyMMB
			// 
			this.cbxStickyMMB.Location = new System.Drawing.Point(13, 52);
			this.cbxStickyMMB.Name = "cbxStickyMMB";
			this.cbxStickyMMB.Size = new System.Drawing.Size(51, 17);
			this.cbxStickyMMB.TabIndex = 112;
			this.cbxStickyMMB.Text = "MMB";
			this.cbxStickyMMB.UseVisualStyleBackColor = true;
			this.cbxStickyMMB.CheckedChanged += new System.EventHandler(this.cbxStickyMMB_CheckedChanged);
			// 
			// cbxStickyLMB
			// 
			this.cbxStickyLMB.Location = new System.Drawing.Point(13, 25);
			this.cbxStickyLMB.Name = "cbxStickyLMB";
			this.cbxStickyLMB.Size = new System.Drawing.Size(48, 17);
			this.cbxStickyLMB.TabIndex = 111;
			this.cbxStickyLMB.Text = "LMB";
			this.cbxStickyLMB.UseVisualStyleBackColor = true;
			this.cbxStickyLMB.CheckedChanged += new System.EventHandler(this.cbxStickyLMB_CheckedChanged);
			// 
			// lblNoText
			// 
			this.lblNoText.AutoSize = true;
			this.lblNoText.ForeColor = System.Drawing.Color.Black;
			this.lblNoText.Location = new System.Drawing.Point(845, 91);
			this.lblNoText.Name = "lblNoText";
			this.lblNoText.Size = new System.Drawing.Size(315, 13);
			this.lblNoText.TabIndex = 188;
			this.lblNoText.Text = "To make button visible in current case, set button text as NoText.";
			this.lblNoText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblNoText.Visible = false;
			// 
			// UserToolButtonCustomizeForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(1458, 871);
			this.ControlBox = false;
			this.Controls.Add(this.lblNoText);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.panel7);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.cbxUrlButton3);
			this.Controls.Add(this.cbxUrlButton2);
			this.Controls.Add(this.panel6);
			this.Controls.Add(this.cbxUrlButton);
			this.Controls.Add(this.cbxUseToolTipAsText);
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.txtUrl);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.cbxToolTipEnabled);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnSample);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtToolTip);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.txtToolText);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "UserToolButtonCustomizeForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User Tool Button Customization";
			this.Load += new System.EventHandler(this.PolygonNewGroupNameForm_Load);
			this.panel4.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImageChecked)).EndInit();
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudHeight)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImage)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ptxImageHover)).EndInit();
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.panel8.ResumeLayout(false);
			this.panelIf1.ResumeLayout(false);
			this.panelIf2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Rebuilds the preview from the current controls: text alignment, label text, image
		/// location, image and tooltip. The refresh runs on focus loss of the text boxes and on
		/// checkbox, combo and image changes.
		/// </summary>
		void UpdateSampleButtonSettings()
		{
			if (!formInitialized)
				return;

			// Tooltip text can span several lines, so when it serves as the label it wraps and
			// aligns left.
			if (cbxUseToolTipAsText.Checked)
			{

				btnSample.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
				btnSample.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			}
			else
			{


				btnSample.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Default;
				btnSample.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Default;

			}

			// With text shown, the label comes from the tooltip or the text box as chosen, and the
			// combo sets the image location. With text hidden, the image is centred.
			if (cbxShowText.Checked == true)
			{
				if (cbxUseToolTipAsText.Checked)
				{
					btnSample.Text = txtToolTip.Text.Trim();
				}
				else
				{

					btnSample.Text = txtToolText.Text.Trim();
				}

				btnSample.ImageLocation = (DevExpress.XtraEditors.ImageLocation)ImageLocation;


			}
			else
			{
				btnSample.Text = null;
				btnSample.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			}

			// The checked image is used only while the preview is checked and a checked image
			// exists; otherwise the normal image is used.
			if (cbxShowImage.Checked == false)
			{
				btnSample.Image = null;
			}
			else
			{


				if (btnSample.Checked && imageChecked != null)
				{
					btnSample.Image = imageChecked;
				}
				else
				{
					btnSample.Image = imageNormal;
				}
			}



			// Any SuperTip is disposed and cleared on every refresh, so only the plain tooltip set
			// below can show.
			if (btnSample.SuperTip != null)
			{
				btnSample.SuperTip.Dispose();
				btnSample.SuperTip = null;
			}

			if (cbxToolTipEnabled.Checked)
			{
				string txt;
				// The roles swap here. With "Use tool tip as text" on, text "Save" and tooltip
				// "Saves the scene", the preview label reads "Saves the scene" and the popup reads
				// "Save".
				if (cbxUseToolTipAsText.Checked)
				{
					txt = txtToolText.Text;
				}
				else
				{
					txt = txtToolTip.Text;
				}
				// A blank or whitespace-only source adds no tooltip.
				if (txt != null && txt.Trim() != string.Empty)
				{
					txt = txt.Trim();
					DevExpress.Utils.ToolTipController ctrl;
					Font oldFont = null;
					// An existing controller is reused. Its old font is disposed only after the
					// new font has replaced it.
					if (btnSample.ToolTipController != null)
					{
						ctrl = btnSample.ToolTipController;
						oldFont = ctrl.Appearance.Font;
					}
					else
					{
						ctrl = new DevExpress.Utils.ToolTipController();
					}

					ctrl.AutoPopDelay = AnimationDesignForm.toolTipController.AutoPopDelay;
					btnSample.ToolTipController = ctrl;
					btnSample.ToolTip = txt;

					string fontName = ctrl.Appearance.Font.Name;
					float fontsize = AnimationDesignForm.defaultFontSize_Tooltip;
					FontStyle style = ctrl.Appearance.Font.Style;

					// The font grows with contentScale but never shrinks below the default size. A
					// scale of 0.8 keeps the default, and 1.5 makes it 1.5 times larger.
					fontsize *= Math.Max(1, contentScale);

					ctrl.Appearance.Font = new Font(fontName, fontsize, style, GraphicsUnit.Point, 0);
					if (oldFont != null)
						oldFont.Dispose();


				}
			}

		}

		/// <summary>
		/// A left-button move over a non-empty event box starts a drag. The TextBox control itself
		/// is the drag data.
		/// </summary>
		private void txtEvent_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{

				if (((TextBox)sender).Text != null && ((TextBox)sender).Text != string.Empty)
				{

					((Control)sender).DoDragDrop((Control)sender, DragDropEffects.Move);
				}
			}
		}

		private void txtEvent_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(TextBox)))
			{
				TextBox txt = (TextBox)e.Data.GetData(typeof(TextBox));

				// Only a drop from a different event box is allowed. Dropping a box on itself, or
				// dropping a foreign TextBox, gets no effect.
				if ((TextBox)sender != txt && IsEventTextBox(txt))
					e.Effect = DragDropEffects.Move;
				else
					e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Compares by reference against the 18 event boxes, so a TextBox from another form never
		/// matches.
		/// </summary>
		protected bool IsEventTextBox(TextBox txt)
		{
			foreach (TextBox t in txtTools)
			{
				if (t == txt)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Swaps the two userTools entries, then redraws all rows. Example: dragging row 3 onto row
		/// 7 swaps their tools, and dragging a filled row onto an empty one moves the tool and
		/// leaves the source row empty.
		/// </summary>
		private void txtEvent_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TextBox txt = (TextBox)sender;
			if (e.Data.GetDataPresent(typeof(TextBox)))
			{
				TextBox t = (TextBox)e.Data.GetData(typeof(TextBox));
				if (IsEventTextBox(t))
				{

					int i = -1;
					int j = -1;
					for (int k = 0; k < txtTools.Length; k++)
					{
						if (txtTools[k] == txt)
							i = k;
						if (txtTools[k] == t)
							j = k;

					}
					if (i != -1 && j != -1)
					{

						ShortCutOperation so = userTools[j];
						ShortCutOperation so1 = userTools[i];

						userTools[j] = so1;
						userTools[i] = so;

						ShowUserTools();


					}
				}
			}
		}

		void SetImage(Image image)
		{

			// The image is resized only when the scale differs from 1 by more than 0.01. A 32 x 20
			// image at 1.5 becomes 48 x 30; at 1.005 the original is used as is.
			if (Math.Abs(contentScale - 1) > 0.01f && image != null)
			{
				int witdh = Math.Max(4, (int)Math.Ceiling(contentScale * (image.Width)));
				int height = Math.Max(4, (int)Math.Ceiling(contentScale * image.Height));

				imageNormal = UserToolWindowControl.ResizeImage(image, witdh, height);
				tb_img_imgOriginal[imageNormal] = image;
			}
			else
				imageNormal = image;

			// The picture box shows the original, capped at maxImbBxSize per side, and the label
			// shows its pixel size. With null, the box goes back to 83 x 83 and the label is
			// cleared.
			if (image != null)
			{
				ptxImage.Visible = true;
				ptxImage.Size = new System.Drawing.Size(Math.Min(maxImbBxSize, image.Size.Width), Math.Min(maxImbBxSize, image.Size.Height));

				ptxImage.Image = image;
				lblImgSize.Text = image.Width.ToString() + " x " + image.Height.ToString();
			}
			else
			{
				ptxImage.Image = null;
				ptxImage.Size = new System.Drawing.Size(maxImbBxSize, maxImbBxSize);
				lblImgSize.Text = string.Empty;
			}
			// This writes the unscaled image to the unchecked preview. The next
			// UpdateSampleButtonSettings call replaces it with imageNormal.
			if (!btnSample.Checked)
			{
				btnSample.Image = image;
			}
		}

		void SetImageChecked(Image image)
		{

			if (Math.Abs(contentScale - 1) > 0.01f && image != null)
			{
				int witdh = Math.Max(4, (int)Math.Ceiling(contentScale * (image.Width)));
				int height = Math.Max(4, (int)Math.Ceiling(contentScale * image.Height));

				imageChecked = UserToolWindowControl.ResizeImage(image, witdh, height);
				tb_img_imgOriginal[imageChecked] = image;

			}
			else
				imageChecked = image;

			if (image != null)
			{
				ptxImageChecked.Visible = true;
				ptxImageChecked.Size = new System.Drawing.Size(Math.Min(maxImbBxSize, image.Size.Width), Math.Min(maxImbBxSize, image.Size.Height));
				ptxImageChecked.Image = image;
				lblImgCheckedSize.Text = image.Width.ToString() + " x " + image.Height.ToString();
			}
			else
			{
				ptxImageChecked.Image = null;
				ptxImageChecked.Size = new System.Drawing.Size(maxImbBxSize, maxImbBxSize);
				lblImgCheckedSize.Text = string.Empty;
			}
			// The preview changes here only when it is checked and the new image is not null.
			if (btnSample.Checked && image != null)
			{
				btnSample.Image = image;
			}
		}
		/// <summary>
		/// Unlike the other two setters, this never touches the preview. The hover image appears
		/// only through btnSample_MouseEnter.
		/// </summary>
		void SetImageHover(Image image)
		{

			if (Math.Abs(contentScale - 1) > 0.01f && image != null)
			{
				int witdh = Math.Max(4, (int)Math.Ceiling(contentScale * (image.Width)));
				int height = Math.Max(4, (int)Math.Ceiling(contentScale * image.Height));

				imageHover = UserToolWindowControl.ResizeImage(image, witdh, height);
				tb_img_imgOriginal[imageHover] = image;

			}
			else
				imageHover = image;

			if (image != null)
			{
				ptxImageHover.Visible = true;
				ptxImageHover.Size = new System.Drawing.Size(Math.Min(maxImbBxSize, image.Size.Width), Math.Min(maxImbBxSize, image.Size.Height));
				ptxImageHover.Image = image;
				lblImgHoverSize.Text = image.Width.ToString() + " x " + image.Height.ToString();
			}
			else
			{
				ptxImageHover.Image = null;
				ptxImageHover.Size = new System.Drawing.Size(maxImbBxSize, maxImbBxSize);
				lblImgHoverSize.Text = string.Empty;
			}

		}
		/// <summary>
		/// Each row reads "group &gt;&gt; display text" for its tool, or empty text for a null
		/// slot.
		/// </summary>
		void ShowUserTools()
		{
			for (int i = 0; i < userTools.Length; i++)
			{
				if (userTools[i] != null)
					txtTools[i].Text = userTools[i].groupName + " >> " + userTools[i].GetToolDisplayText();
				else
					txtTools[i].Text = string.Empty;
			}
		}

		/// <summary>
		/// The slot index is the position of the clicked Set button in btnSets. The third flag
		/// passed to the picker is true only for slot 0, the row labelled Check Source. The slot
		/// changes only on OK with a non-null selection.
		/// </summary>
		void btnSet_Click(object sender, EventArgs e)
		{
			int index = -1;

			for (int i = 0; i < btnSets.Length; i++)
			{
				if (btnSets[i] == (Button)sender)
				{
					index = i;
					break;
				}
			}
			if (index != -1 && index < userTools.Length)
			{

				ArrayList arrSrc = new ArrayList();

				foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableTools)
				{
					arrSrc.Add(arr);
				}
				foreach (ArrayList arr in ((AnimationDesignGraphicWindow)graphicWindow).ArExecutableModelingTools)
				{
					arrSrc.Add(arr);
				}

				arrSrc.Add(((AnimationDesignGraphicWindow)graphicWindow).RadialMenuTools);

				string userGroupName = userTools[index] != null ? userTools[index].groupName : null;
				string userGroupIDName = userTools[index] != null ? userTools[index].GetToolIDName() : null;
				OperationCustomizeFormDerived form = new OperationCustomizeFormDerived(arrSrc, true, true, sender == btnSet0 ? true : false, userGroupName, userGroupIDName, this, ((AnimationDesignGraphicWindow)graphicWindow), null);
				if (System.Windows.Forms.DialogResult.OK == graphicWindow.ShowDialog(form))
				{

					if (form.SelectedTool != null)
					{
						userTools[index] = (ShortCutOperation)form.SelectedTool;
						ShowUserTools();
					}
				}

			}

		}
		/// <summary>
		/// Finds the clicked X button's row, empties that slot in userTools and redraws all rows.
		/// </summary>
		void btnRemove_Click(object sender, EventArgs e)
		{
			int i;
			for (i = 0; i < btnRemoves.Length; i++)
			{
				if (btnRemoves[i] == (Button)sender)
				{
					if (i >= userTools.Length)
						break;
					userTools[i] = null;
					ShowUserTools();
					break;
				}
			}
		}

		private void txtToolText_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		private void txtToolText_LostFocus(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}
		private void txtToolTip_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
		}
		private void txtToolTip_LostFocus(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}

		/// <summary>
		/// Both size boxes use this handler. btnSizeSet keeps the unscaled size, with at least 4
		/// per side, while the preview gets the scaled size. Example: 40 x 20 at scale 1.5 gives a
		/// 60 x 30 preview.
		/// </summary>
		private void nudWidth_ValueChanged(object sender, EventArgs e)
		{
			btnSizeSet = new Size(Math.Max(4, (int)nudWidth.Value), Math.Max(4, (int)nudHeight.Value));

			int witdh = Math.Max(4, (int)Math.Ceiling(contentScale * (btnSizeSet.Width)));
			int height = Math.Max(4, (int)Math.Ceiling(contentScale * (btnSizeSet.Height)));
			this.btnSample.Size = new Size(witdh, height);

		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The sticky flags are written before the focus checks below, so they are updated even
			// when the dialog stays open.
			streamLineStickyBtns[0] = cbxStickyLMB.Checked;
			streamLineStickyBtns[1] = cbxStickyMMB.Checked;
			streamLineStickyBtns[2] = cbxStickyRMB.Checked;
			streamLineStickyBtns[3] = cbxStickyX1.Checked;
			streamLineStickyBtns[4] = cbxStickyX2.Checked;

			// btnOK is the AcceptButton, so Enter in a text box comes here. The return keeps the
			// dialog open, and PreviewKeyDown moves focus to the preview, whose focus loss
			// refreshes it.
			if (txtToolText.ContainsFocus)
			{
				return;
			}
			if (txtToolTip.ContainsFocus)
			{
				return;
			}

			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The images picked in this session are disposed on cancel. The images
			// passed in by the caller are left alone.
			if (ChosenImage != null || ChosenImageChecked != null || ChosenImageHover != null)
			{
				try
				{
					if (ChosenImage != null)
						ChosenImage.Dispose();
					if (ChosenImageChecked != null)
						ChosenImageChecked.Dispose();
					if (ChosenImageHover != null)
						ChosenImageHover.Dispose();
				}
				catch (Exception ex)
				{
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(ex.ToString());
					}
				}
			}
			DialogResult = DialogResult.Cancel;
		}





		private void PolygonNewGroupNameForm_Load(object sender, System.EventArgs e)
		{

		}


		/// <summary>
		/// With images shown, a check toggle swaps between the checked image, when one exists, and
		/// the normal image.
		/// </summary>
		private void btnSample_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!cbxShowImage.Checked)
				return;
			btnSample.Image = btnSample.Checked && (imageChecked != null) ? imageChecked : imageNormal;
		}
		/// <summary>
		/// Encodes the image as PNG into a memory stream, stores it under the "PNG" format name,
		/// and replaces the clipboard contents with it.
		/// </summary>
		void CopyImageToClipboard(Image image)
		{
			System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject();

			using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
			{
				image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
				dataObject.SetData("PNG", false, memoryStream);

				System.Windows.Forms.Clipboard.Clear();
				System.Windows.Forms.Clipboard.SetDataObject(dataObject, true);
			}
		}

		/// <summary>
		/// Loads the chosen file and rejects images over MaxButtonImageSize. An accepted image
		/// becomes the normal image, is recorded with its path in ChosenImage, and turns Show image
		/// on. Load errors are shown only in debug mode.
		/// </summary>
		private void cbxImage_Click(object sender, System.EventArgs e)
		{
			MyOpenFileDialog openFileDialog = new MyOpenFileDialog(graphicWindow, this, true, AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\Sample Textures", "All files (*.*)|*.*|jpg files (*.jpg)|*.jpg|bmp files (*.bmp)|*.bmp|tga files (*.tga)|*.tga|dds files (*.dds)|*.dds|png files (*.png)|*.png", 1, false, false);

			if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowMyDialog())
			{

				if (openFileDialog.FileName != null)
				{
					try
					{
						string file = openFileDialog.FileName;

						Image img = Image.FromFile(file);
						if (img != null)
						{
							// Example with a maximum of 500: a 640 x 200 file is refused because
							// its width is too large, while a 500 x 500 file is accepted.
							if (img.Width > MaxButtonImageSize || img.Height > MaxButtonImageSize)
							{
								MessageBox.Show("The image is too big: " + img.Width.ToString() + " x " + img.Height.ToString() + "  \r\nThe allowed maximum image size is : " + MaxButtonImageSize.ToString());
								img.Dispose();
							}
							else
							{
								SetImage(img);

								ChosenImage = img;
								ChosenImageFile = file;

								cbxShowImage.Checked = true;
								UpdateSampleButtonSettings();

							}
						}
					}
					catch (Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
					}
				}


			}
		}

		/// <summary>
		/// Does nothing when no normal image is set. Otherwise it clears the image and marks the
		/// clear for the caller.
		/// </summary>
		private void cbxClearImage_Click(object sender, System.EventArgs e)
		{
			if (imageNormal != null)
			{
				SetImage(null);

				ClearImagePerformed = true;
				if (ChosenImage != null)
				{

					ChosenImage.Dispose();
					ChosenImageFile = null;
				}
			}


		}

		/// <summary>
		/// Same flow as cbxImage_Click, but it feeds SetImageChecked and the ChosenImageChecked
		/// fields.
		/// </summary>
		private void cbxImageChecked_Click(object sender, System.EventArgs e)
		{

			MyOpenFileDialog openFileDialog = new MyOpenFileDialog(graphicWindow, this, true, AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\Sample Textures", "All files (*.*)|*.*|jpg files (*.jpg)|*.jpg|bmp files (*.bmp)|*.bmp|tga files (*.tga)|*.tga|dds files (*.dds)|*.dds|png files (*.png)|*.png", 1, false, false);

			if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowMyDialog())
			{

				if (openFileDialog.FileName != null)
				{
					try
					{
						string file = openFileDialog.FileName;

						Image img = Image.FromFile(file);
						if (img != null)
						{
							if (img.Width > MaxButtonImageSize || img.Height > MaxButtonImageSize)
							{
								MessageBox.Show("The image is too big: " + img.Width.ToString() + " x " + img.Height.ToString() + "  \r\nThe allowed maximum image size is : " + MaxButtonImageSize.ToString());
								img.Dispose();
							}
							else
							{
								SetImageChecked(img);

								ChosenImageChecked = img;
								ChosenImageCheckedFile = file;

								cbxShowImage.Checked = true;
								UpdateSampleButtonSettings();

							}
						}
					}
					catch (Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
					}
				}


			}
		}

		/// <summary>
		/// Does nothing when no checked image is set. Otherwise it clears the image and marks the
		/// clear for the caller.
		/// </summary>
		private void cbxClearImageChecked_Click(object sender, System.EventArgs e)
		{
			if (this.imageChecked != null)
			{
				SetImageChecked(null);
				ClearImageCheckedPerformed = true;

				if (this.ChosenImageChecked != null)
				{

					ChosenImageChecked.Dispose();
					ChosenImageCheckedFile = null;
				}
			}
		}

		/// <summary>
		/// Same flow as cbxImage_Click, but it feeds SetImageHover and the ChosenImageHover fields.
		/// </summary>
		private void cbxImageHover_Click(object sender, System.EventArgs e)
		{

			MyOpenFileDialog openFileDialog = new MyOpenFileDialog(graphicWindow, this, true, AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\Sample Textures", "All files (*.*)|*.*|jpg files (*.jpg)|*.jpg|bmp files (*.bmp)|*.bmp|tga files (*.tga)|*.tga|dds files (*.dds)|*.dds|png files (*.png)|*.png", 1, false, false);

			if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowMyDialog())
			{

				if (openFileDialog.FileName != null)
				{
					try
					{
						string file = openFileDialog.FileName;

						Image img = Image.FromFile(file);
						if (img != null)
						{
							if (img.Width > MaxButtonImageSize || img.Height > MaxButtonImageSize)
							{
								MessageBox.Show("The image is too big: " + img.Width.ToString() + " x " + img.Height.ToString() + "  \r\nThe allowed maximum image size is : " + MaxButtonImageSize.ToString());
								img.Dispose();
							}
							else
							{
								SetImageHover(img);

								ChosenImageHover = img;
								ChosenImageHoverFile = file;

								cbxShowImage.Checked = true;
								UpdateSampleButtonSettings();

							}
						}
					}
					catch (Exception ex)
					{
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
					}
				}


			}
		}

		private void cbxClearImageHover_Click(object sender, System.EventArgs e)
		{
			if (this.imageHover != null)
			{
				SetImageHover(null);
				ClearImageHoverPerformed = true;

				if (this.ChosenImageHover != null)
				{

					ChosenImageHover.Dispose();
					ChosenImageHoverFile = null;
				}
			}

		}

		/// <summary>
		/// The hover image replaces the preview image only while images are shown and a hover image
		/// exists.
		/// </summary>
		private void btnSample_MouseEnter(object sender, System.EventArgs e)
		{
			if (!cbxShowImage.Checked)
				return;
			if (imageHover != null)
				btnSample.Image = imageHover;
		}

		/// <summary>
		/// On leaving, the preview returns to the checked image while it is checked and one exists;
		/// otherwise it returns to the normal image.
		/// </summary>
		private void btnSample_MouseLeave(object sender, System.EventArgs e)
		{
			if (!cbxShowImage.Checked)
				return;
			if (btnSample.Checked && (imageChecked != null))
				btnSample.Image = imageChecked;
			else
				btnSample.Image = imageNormal;
		}

		private void cmbxImgLocation_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}

		/// <summary>
		/// The Change Image buttons are hidden in the designer, so clicking a picture box is how
		/// the user opens the matching picker.
		/// </summary>
		private void ptxImage_Click(object sender, System.EventArgs e)
		{
			cbxImage_Click(null, null);
		}

		private void ptxImageChecked_Click(object sender, System.EventArgs e)
		{
			cbxImageChecked_Click(null, null);
		}

		private void ptxImageHover_Click(object sender, System.EventArgs e)
		{
			cbxImageHover_Click(null, null);
		}

		private void cbxUseToolTipAsText_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}

		private void cbxShowText_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}

		private void cbxShowImage_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}

		private void cbxToolTipEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSampleButtonSettings();
		}


		private void rdbLMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbMMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbRMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbX1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbX2_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbAuto_CheckedChanged(object sender, System.EventArgs e)
		{

		}





		private void cbxStickyLMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void cbxStickyMMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void cbxStickyRMB_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void cbxStickyX1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void cbxStickyX2_CheckedChanged(object sender, System.EventArgs e)
		{

		}





		private void rdbIfNot1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbIf1_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbAND_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbOR_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbIf2_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void rdbIfNot2_CheckedChanged(object sender, System.EventArgs e)
		{

		}

		private void cbxConvertRadialMenuToContextMenuX2_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbxConvertRadialMenuToContextMenuX1_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbxConvertRadialMenuToContextMenuRMB_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbxConvertRadialMenuToContextMenuMMB_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void cbxConvertRadialMenuToContextMenuLMB_CheckedChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Enter moves focus to the preview. The text box then loses focus, and its LostFocus
		/// handler refreshes the preview.
		/// </summary>
		private void txtToolText_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
			{
				this.btnSample.Focus();
			}
		}

		private void txtToolTip_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter)
			{
				this.btnSample.Focus();
			}
		}

		/// <summary>
		/// Copies the unscaled source when imageNormal is a resized copy; otherwise it copies
		/// imageNormal itself.
		/// </summary>
		private void btnImgClipBoard_Click(object sender, System.EventArgs e)
		{

			if (imageNormal != null)
			{
				Image img = imageNormal;
				if (tb_img_imgOriginal[img] != null)
					img = (Image)tb_img_imgOriginal[img];

				CopyImageToClipboard(img);

			}

		}

		private void btnImgClipBoardChecked_Click(object sender, System.EventArgs e)
		{
			if (imageChecked != null)
			{
				Image img = imageChecked;
				if (tb_img_imgOriginal[img] != null)
					img = (Image)tb_img_imgOriginal[img];
				CopyImageToClipboard(img);

			}

		}

		private void btnImgClipBoardHover_Click(object sender, System.EventArgs e)
		{
			if (imageHover != null)
			{

				Image img = imageHover;
				if (tb_img_imgOriginal[img] != null)
					img = (Image)tb_img_imgOriginal[img];


				CopyImageToClipboard(img);


			}

		}





		/// <summary>
		/// The preview button type swapped in by the constructor. It reads the form's text box and
		/// picture box while painting.
		/// </summary>
		class MyUserCheckButton : DevExpress.XtraEditors.CheckButton
		{
			UserToolButtonCustomizeForm frm;

			public MyUserCheckButton(UserToolButtonCustomizeForm frm)
			{
				this.frm = frm;

			}

			/// <summary>
			/// Draws the button from bitmaps cached in the static tables of MyCheckButton, keyed by
			/// height and then width. The cache is filled once per size. Any failure sets
			/// bmpFailed, which turns this path off for every later paint.
			/// </summary>
			void PaintAsStarndard(System.Windows.Forms.PaintEventArgs e)
			{
				Color clr;
				if (!MyCheckButton.normalClrBrightnessChecked)
				{
					MyCheckButton.normalClrBrightnessChecked = true;

					clr = MyCheckButton.MyCbx_Clr_Normal;
					MyCheckButton.normalClrBrightness = clr.GetBrightness();
				}
				if (!MyCheckButton.bmpFailed)
				{
					// A height seen for the first time gets a new empty set, which is then read
					// back from the table.
					MyCheckButton.BMPSet set = (MyCheckButton.BMPSet)MyCheckButton.tb_General[this.Height];
					if (set == null)
						MyCheckButton.tb_General[this.Height] = new MyCheckButton.BMPSet();
					set = (MyCheckButton.BMPSet)MyCheckButton.tb_General[this.Height];

					Bitmap bmp = (Bitmap)set.tb_btnBmp_Normal[this.Width];
					Bitmap bmpHover = (Bitmap)set.tb_btnBmp_Hover[this.Width];
					Bitmap bmpLMBDown = (Bitmap)set.tb_btnBmp_LMBDown[this.Width];
					Bitmap bmpChecked = (Bitmap)set.tb_btnBmp_Checked[this.Width];
					Bitmap arrowDark = (Bitmap)set.tb_arrowBmp_Dark[this.Width];
					Bitmap arrowLight = (Bitmap)set.tb_arrowBmp_Light[this.Width];

					if (bmp == null)
					{

						try
						{
							Bitmap bmp0 = null;
							Bitmap bmp1 = null;
							// Pass 0 builds the button base in the normal colour, and pass 1
							// builds the arrow base in the dark arrow colour. Both are made at the
							// current size.
							for (int t = 0; t < 2; t++)
							{
								Color clr1 = t == 0 ? MyCheckButton.MyCbx_Clr_Normal : MyCheckButton.clr_Arrow_Dark;
								Bitmap bmp2 = t == 0 ? MyCheckButton.bmp_Base : MyCheckButton.bmp_Arrow_Base;
								Bitmap rbmp = MyCheckButton.GetImage(this.Size, bmp2, clr1);
								if (t == 0)
									bmp0 = rbmp;
								else
									bmp1 = rbmp;
							}
							bmp = new Bitmap(bmp0, new Size(this.Width, this.Height));

							bmpHover = new Bitmap(bmp.Width, bmp.Height);

							bmpLMBDown = new Bitmap(bmp.Width, bmp.Height);

							bmpChecked = new Bitmap(bmp.Width, bmp.Height);

							// Builds the hover, left-down and checked bitmaps by copying each
							// pixel's alpha from the normal bitmap with that state's colour. The
							// shape stays the same and only the tint changes.
							for (int h = 0; h < 3; h++)
							{
								Color mymyCbx_Clr;
								if (h == 0)
									mymyCbx_Clr = MyCheckButton.MyCbx_Clr_Hover;
								else if (h == 1)
									mymyCbx_Clr = MyCheckButton.MyCbx_Clr_LmbDown;
								else
									mymyCbx_Clr = MyCheckButton.MyCbx_Clr_Checked;

								Bitmap myBrap;
								if (h == 0)
									myBrap = bmpHover;
								else if (h == 1)
									myBrap = bmpLMBDown;
								else
									myBrap = bmpChecked;

								for (int i = 0; i < bmp.Width; i++)
								{
									for (int j = 0; j < bmp.Height; j++)
									{
										Color pixClr = bmp.GetPixel(i, j);
										Color newClr = Color.FromArgb(pixClr.A, mymyCbx_Clr);
										myBrap.SetPixel(i, j, newClr);
									}
								}
							}
							arrowDark = new Bitmap(bmp1, new Size(this.Width, this.Height));
							// The light arrow is built the same way, keeping the dark arrow's
							// alpha with the light arrow colour.
							arrowLight = new Bitmap(arrowDark.Width, arrowDark.Height);
							for (int i = 0; i < arrowDark.Width; i++)
							{
								for (int j = 0; j < arrowDark.Height; j++)
								{
									Color pixClr = arrowDark.GetPixel(i, j);
									Color newClr = Color.FromArgb(pixClr.A, MyCheckButton.clr_Arrow_Light);
									arrowLight.SetPixel(i, j, newClr);

								}
							}
							set.tb_btnBmp_Normal[this.Width] = bmp;
							set.tb_btnBmp_Hover[this.Width] = bmpHover;
							set.tb_btnBmp_LMBDown[this.Width] = bmpLMBDown;
							set.tb_btnBmp_Checked[this.Width] = bmpChecked;

							set.tb_arrowBmp_Dark[this.Width] = arrowDark;
							set.tb_arrowBmp_Light[this.Width] = arrowLight;

						}
						catch (Exception ex)
						{
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}
							MyCheckButton.bmpFailed = true;
						}
					}

					if (!MyCheckButton.bmpFailed)
					{
						bmp = (Bitmap)set.tb_btnBmp_Normal[this.Width];
						bmpHover = (Bitmap)set.tb_btnBmp_Hover[this.Width];
						bmpLMBDown = (Bitmap)set.tb_btnBmp_LMBDown[this.Width];
						bmpChecked = (Bitmap)set.tb_btnBmp_Checked[this.Width];
						arrowDark = (Bitmap)set.tb_arrowBmp_Dark[this.Width];
						arrowLight = (Bitmap)set.tb_arrowBmp_Light[this.Width];

						Graphics gr = e.Graphics;

						// The label comes from the form's text box, not from btnSample.Text.
						// Matching UserToolWindowControl.SpecailText suppresses both the text and
						// the image-only layout.
						string txt = frm.txtToolText.Text;
						bool ignoreImg = false;
						if (txt == UserToolWindowControl.SpecailText)
						{// convert into user button of no text and no normal image
							txt = null;
							ignoreImg = true;
						}

						bool hasText = !string.IsNullOrWhiteSpace(txt);

						int shift = 0;
						// The background is drawn when there is text, no image, or the special
						// text. Otherwise only the image is drawn, and lblNoText becomes visible.
						bool paintdDefaultButton = hasText || frm.ptxImage.Image == null || ignoreImg;
						frm.lblNoText.Visible = !paintdDefaultButton;
						if (paintdDefaultButton)
						{// extraEdit button does not support setting background image with some kinds of semi-transparence or background with image and text. And the edges of button is always drawed when mouse is hovering on. So the workaround way here is drawing background image directly.
							RectangleF rectF = new RectangleF(0, 0, this.Width, this.Height);
							gr.DrawImage(bmp, rectF);
						}

						if (frm.ptxImage.Image != null)
						{

							Bitmap bmpImg = (Bitmap)frm.ptxImage.Image;

							// The image is drawn at full button height with its width scaled to
							// match. Example: a 32 x 16 image on a 100 x 24 button is 48 wide, so
							// shift is 48, and with no text it starts at x = 26.
							float imgWidth = (bmpImg.Width * this.Height) / (float)bmpImg.Height;
							shift = (int)(imgWidth + 0.5f);

							Point pt = Point.Empty;

							if (string.IsNullOrWhiteSpace(txt))
							{
								pt.X = (int)(0.5f * (this.Width - imgWidth) + 0.5f);
							}

							RectangleF rectF = new RectangleF(pt.X, pt.Y, imgWidth, this.Height);

							gr.DrawImage(bmpImg, rectF);

						}

						Brush brush;

						Color clrText = MyCheckButton.MyCbx_Clr_Fore;

						// A disabled label takes the brightness halfway between the text colour
						// and the normal colour. The cached brush is rebuilt only when that colour
						// changes.
						if (!this.Enabled)
						{
							float f0 = clrText.GetBrightness();
							float f1 = MyCheckButton.MyCbx_Clr_Normal.GetBrightness();

							clrText = My3DUtil.GetLinearColorByBrightness(clrText, 0.5f * (f0 + f1));
							if (MyCheckButton.textBrush_Disabled_Color != clrText ||
								MyCheckButton.textBrush_Disabled == null)
							{
								MyCheckButton.textBrush_Disabled_Color = clrText;
								if (MyCheckButton.textBrush_Disabled != null)
									MyCheckButton.textBrush_Disabled.Dispose();
								MyCheckButton.textBrush_Disabled = new SolidBrush(clrText);
							}
							brush = MyCheckButton.textBrush_Disabled;

						}
						else
						{
							if (MyCheckButton.textBrush_Color != clrText ||
								MyCheckButton.textBrush == null)
							{
								MyCheckButton.textBrush_Color = clrText;
								if (MyCheckButton.textBrush != null)
									MyCheckButton.textBrush.Dispose();
								MyCheckButton.textBrush = new SolidBrush(clrText);
							}
							brush = MyCheckButton.textBrush;
						}

						if (brush != null && !string.IsNullOrWhiteSpace(txt))
						{


							// The text is centred in the space right of the image. Example: width
							// 100, shift 48 and text 30 wide give x = (100 - 48 - 30) * 0.5 + 48 =
							// 59.
							SizeF size = gr.MeasureString(txt, this.Font);

							gr.DrawString(
								txt,
								this.Font,
								brush,
								new PointF(

								(this.Width - shift - size.Width) * 0.5f + shift
							, (this.Height - size.Height) * 0.5f));
						}

					}
				}

			}
			/// <summary>
			/// The custom painting runs only when either main-form scheme flag is set; otherwise
			/// the DevExpress button paints itself.
			/// </summary>
			protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
			{
				if (UserToolWindowControl.UseMainFormScheme || UserToolWindowControl.UseMainFormScheme_ButtonOnly)
				{

					PaintAsStarndard(e);

					return;
				}
				base.OnPaint(e);

			}

		}
	}


}
