/*
 * Defines a base dialog for customizing StreamLine tools. It builds a fixed grid of controls and
 * gathers them into index-aligned arrays. It wires drag-and-drop between rows of the same kind and
 * leaves the real work (apply, reset, copy, drop, tree menu actions) to virtual no-op handlers
 * that a subclass overrides. A static FormRecord carries the window position and list selection
 * from one closed instance to the next opened one. A 10 ms timer, together with activation
 * handlers on this form and on the main window, toggles TopMost so the dialog floats above the
 * main window only while that window or the dialog has focus; all of this is gated by
 * focusingControlEnabled.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign {
	/// <summary>
	/// Base form whose event hooks are virtual and empty; the subclass supplies tool data and
	/// overrides the click, drop and menu handlers.
	/// </summary>
	public class StreamLineToolsCustomizeForm : LanlaNor.FrontOperationForm {
		/// <summary>
		/// These are public delegate fields rather than events, so any holder of the form can
		/// assign, replace or invoke them directly.
		/// </summary>
		public delegate void OnToolContentsChanged(object sender);
		public OnToolContentsChanged onToolContentsChanged;
		public delegate void OnToolNameChanged(object sender);
		public OnToolNameChanged onToolNameChanged;
		public delegate void OnSettingFormClosed(object sender);
		public OnSettingFormClosed onSettingFormClosed;

		/// <summary>
		/// Static, so it is shared by every instance: Closing writes it, and the constructor and
		/// Load read it to reopen the next dialog where the last one closed.
		/// </summary>
		private static FormRecord formRecord = null;
		/// <summary>
		/// Polling timer created in the constructor and stopped and disposed in Closed.
		/// </summary>
		Timer timer;
		/// <summary>
		/// Set by the main window's Deactivate and cleared by its Activated; timer_Tick reads it
		/// together with focusLost.
		/// </summary>
		private bool mainFormFocusLost;
		private bool focusLost;
		/// <summary>
		/// Window state captured in Form_Deactivate and restored in Form_Activated unless it was
		/// Minimized.
		/// </summary>
		private FormWindowState windowStateOnFocusLost;
		/// <summary>
		/// Every focus and TopMost handler returns at once while this is false.
		/// </summary>
		private bool focusingControlEnabled;
		public bool Exporting = false;
		public bool Importing = false;
		public string FileName;
		/// <summary>
		/// The four MBFunction arrays are parallel: index i in each refers to the same row, with 6
		/// rows numbered 0 to 5.
		/// </summary>
		protected System.Windows.Forms.Label[] lblMBFunctions;
		protected System.Windows.Forms.TextBox[] txtMBFunctions;
		protected System.Windows.Forms.Button[] btnSetMBFunctions;
		protected System.Windows.Forms.Button[] btnRemoveMBFunctions;
		protected System.Windows.Forms.Label[] lblEvents;
		/// <summary>
		/// lblEvents, txtTools, btnSets and btnRemoves are parallel with 30 entries each (0..29);
		/// the index follows the field name, not the row's position on screen.
		/// </summary>
		protected System.Windows.Forms.TextBox[] txtTools;
		protected System.Windows.Forms.Button[] btnSets;
		protected System.Windows.Forms.Button[] btnRemoves;
		protected System.Windows.Forms.CheckBox[] cbxOptions;
		protected System.Windows.Forms.Label[] lblMBs;
		protected System.Windows.Forms.ComboBox[] cmbxMouseBtns;
		/// <summary>
		/// The menu actually attached to treeView1: the converted strip when conversion succeeds,
		/// otherwise the original contextMenuStripTreeView.
		/// </summary>
		private ContextMenuStrip contextMenuStripTreeView_Used;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.Button btnResetSelected;
		protected System.Windows.Forms.ListView listViewTools;
		private System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.CheckBox cbxNMBActionEnabled;
		protected System.Windows.Forms.CheckBox cbxUserActionEnabled;
		private System.Windows.Forms.CheckBox cbxOption1;
		private System.Windows.Forms.CheckBox cbxOption0;
		private System.Windows.Forms.CheckBox cbxOption3;
		private System.Windows.Forms.CheckBox cbxOption2;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		protected System.Windows.Forms.GroupBox gbxToolSpecificOptions;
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
		protected System.Windows.Forms.TextBox txt4;
		protected System.Windows.Forms.TextBox txt3;
		protected System.Windows.Forms.TextBox txt2;
		protected System.Windows.Forms.TextBox txt1;
		protected System.Windows.Forms.TextBox txt0;
		private System.Windows.Forms.Label lblEvent5;
		private System.Windows.Forms.Label lblEvent4;
		private System.Windows.Forms.Label lblEvent3;
		private System.Windows.Forms.Label lblEvent2;
		private System.Windows.Forms.Label lblEvent1;
		private System.Windows.Forms.Label lblEvent0;
		private System.Windows.Forms.Button btnSet6;
		protected System.Windows.Forms.TextBox txt11;
		protected System.Windows.Forms.TextBox txt10;
		protected System.Windows.Forms.TextBox txt9;
		protected System.Windows.Forms.TextBox txt8;
		protected System.Windows.Forms.TextBox txt7;
		protected System.Windows.Forms.TextBox txt6;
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
		private System.Windows.Forms.Label lblEvent11;
		private System.Windows.Forms.Label lblEvent10;
		private System.Windows.Forms.Label lblEvent9;
		private System.Windows.Forms.Label lblEvent8;
		private System.Windows.Forms.Label lblEvent7;
		private System.Windows.Forms.Label lblEvent6;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.CheckBox cbxOption4;
		private System.Windows.Forms.CheckBox cbxOption5;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cmbxMB0;
		private System.Windows.Forms.ComboBox cmbxMB4;
		private System.Windows.Forms.ComboBox cmbxMB3;
		private System.Windows.Forms.ComboBox cmbxMB2;
		private System.Windows.Forms.ComboBox cmbxMB1;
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
		private System.Windows.Forms.Label label6;
		protected System.Windows.Forms.TextBox txtToolName;
		protected System.Windows.Forms.GroupBox gbxCommonOptions;
		protected System.Windows.Forms.GroupBox gbxMouseRemap;
		protected System.Windows.Forms.Label lblMB4;
		protected System.Windows.Forms.Label lblMB3;
		protected System.Windows.Forms.Label lblMB2;
		protected System.Windows.Forms.Label lblMB1;
		protected System.Windows.Forms.Label lblMB0;
		private System.Windows.Forms.Button btnRemoveMBFunction5;
		private System.Windows.Forms.Button btnSetMBFunction5;
		private System.Windows.Forms.Button btnRemoveMBFunction4;
		private System.Windows.Forms.Button btnSetMBFunction4;
		private System.Windows.Forms.Button btnRemoveMBFunction3;
		private System.Windows.Forms.Button btnSetMBFunction3;
		private System.Windows.Forms.Button btnRemoveMBFunction2;
		private System.Windows.Forms.Button btnSetMBFunction2;
		private System.Windows.Forms.Button btnRemoveMBFunction1;
		private System.Windows.Forms.Button btnSetMBFunction1;
		private System.Windows.Forms.Button btnRemoveMBFunction0;
		private System.Windows.Forms.Button btnSetMBFunction0;
		protected System.Windows.Forms.TextBox txtMBFunction5;
		private System.Windows.Forms.Label lblMBFunction5;
		protected System.Windows.Forms.TextBox txtMBFunction4;
		private System.Windows.Forms.Label lblMBFunction4;
		protected System.Windows.Forms.TextBox txtMBFunction3;
		private System.Windows.Forms.Label lblMBFunction3;
		protected System.Windows.Forms.TextBox txtMBFunction2;
		private System.Windows.Forms.Label lblMBFunction2;
		protected System.Windows.Forms.TextBox txtMBFunction1;
		private System.Windows.Forms.Label lblMBFunction1;
		protected System.Windows.Forms.TextBox txtMBFunction0;
		private System.Windows.Forms.Label lblMBFunction0;
		private System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.TextBox txtToolDescription;
		protected System.Windows.Forms.Button btnNew;
		protected System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnRemove16;
		private System.Windows.Forms.Button btnSet16;
		private System.Windows.Forms.Button btnRemove15;
		private System.Windows.Forms.Button btnSet15;
		protected System.Windows.Forms.TextBox txt16;
		private System.Windows.Forms.Label lblEvent16;
		protected System.Windows.Forms.TextBox txt15;
		private System.Windows.Forms.Label lblEvent15;
		protected System.Windows.Forms.CheckBox cbxActivateNMBActionOnActivated;
		private System.Windows.Forms.Button btnRemove17;
		private System.Windows.Forms.Button btnSet17;
		protected System.Windows.Forms.TextBox txt17;
		private System.Windows.Forms.Label lblEvent17;
		private System.Windows.Forms.ToolTip toolTip1;
		protected System.Windows.Forms.CheckBox cbxCanOpenWhenVisualTooOn;
		protected System.Windows.Forms.Button btnSetHotkey;
		protected System.Windows.Forms.CheckBox cbxAllowTappedToStayLive;
		protected System.Windows.Forms.CheckBox cbxAllowEventActionOnHighlighted;
		private System.Windows.Forms.Button btnPaste;
		private System.Windows.Forms.Button btnCopy;
		protected System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.ImageList imageListGroup;
		private System.Windows.Forms.ContextMenuStrip contextMenuStripTreeView;
		private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newGroupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		protected System.Windows.Forms.Button btnNewGroup;
		private System.Windows.Forms.Button btnRemove18;
		private System.Windows.Forms.Button btnSet18;
		protected System.Windows.Forms.TextBox txt18;
		private System.Windows.Forms.Label lblEvent18;
		protected System.Windows.Forms.CheckBox cbxCanOpenOnlyWhenRetopoToolOn;
		protected System.Windows.Forms.Button btnClearViewportTool;
		protected System.Windows.Forms.Button btnSetAsViewportTool;
		private System.Windows.Forms.Button btnRemove19;
		private System.Windows.Forms.Button btnSet19;
		protected System.Windows.Forms.TextBox txt19;
		private System.Windows.Forms.Label lblEvent19;
		private System.Windows.Forms.Button btnRemove24;
		private System.Windows.Forms.Button btnSet24;
		protected System.Windows.Forms.TextBox txt24;
		private System.Windows.Forms.Label lblEvent24;
		private System.Windows.Forms.Button btnRemove23;
		private System.Windows.Forms.Button btnSet23;
		private System.Windows.Forms.Button btnRemove22;
		private System.Windows.Forms.Button btnSet22;
		private System.Windows.Forms.Button btnRemove21;
		private System.Windows.Forms.Button btnSet21;
		private System.Windows.Forms.Button btnRemove20;
		private System.Windows.Forms.Button btnSet20;
		protected System.Windows.Forms.TextBox txt23;
		private System.Windows.Forms.Label lblEvent23;
		protected System.Windows.Forms.TextBox txt22;
		private System.Windows.Forms.Label lblEvent22;
		protected System.Windows.Forms.TextBox txt21;
		private System.Windows.Forms.Label lblEvent21;
		protected System.Windows.Forms.TextBox txt20;
		private System.Windows.Forms.Label lblEvent20;
		private System.Windows.Forms.Button btnRemove29;
		private System.Windows.Forms.Button btnSet29;
		protected System.Windows.Forms.TextBox txt29;
		private System.Windows.Forms.Label lblEvent29;
		private System.Windows.Forms.Button btnRemove28;
		private System.Windows.Forms.Button btnSet28;
		private System.Windows.Forms.Button btnRemove27;
		private System.Windows.Forms.Button btnSet27;
		private System.Windows.Forms.Button btnRemove26;
		private System.Windows.Forms.Button btnSet26;
		private System.Windows.Forms.Button btnRemove25;
		private System.Windows.Forms.Button btnSet25;
		protected System.Windows.Forms.TextBox txt28;
		private System.Windows.Forms.Label lblEvent28;
		protected System.Windows.Forms.TextBox txt27;
		private System.Windows.Forms.Label lblEvent27;
		protected System.Windows.Forms.TextBox txt26;
		private System.Windows.Forms.Label lblEvent26;
		protected System.Windows.Forms.TextBox txt25;
		private System.Windows.Forms.Label lblEvent25;
		protected System.Windows.Forms.CheckBox cbxAllowDynamicTappedToStayLive;
		private System.Windows.Forms.ImageList imageListGroup24;
		private System.Windows.Forms.ImageList imageListGroup32;
		private System.Windows.Forms.ImageList imageListGroup48;
		private System.ComponentModel.IContainer components;

		#region "Context Menu"
		/// <summary>
		/// Builds a converted copy of the tree menu through MenuStripConvertUnit. The original
		/// strip is assigned first, so any exception, including a failed cast of baseForm to
		/// AnimationDesignForm, still leaves the tree with a working menu.
		/// </summary>
		private void ReplaceMenus() {
			this.contextMenuStripTreeView_Used = this.contextMenuStripTreeView;
			try {
			// These lists are passed to the converter and not read afterwards in this method.
			ArrayList removedButtons = new ArrayList();
			ArrayList removedPanels = new ArrayList();
			MenuStripConvertUnit stripConvertUnit = new MenuStripConvertUnit(((AnimationDesignForm)(object)((LanlaNor.AbstractGraphicWindow)base.graphicWindow).baseForm), this.contextMenuStripTreeView, removedButtons, removedPanels);
			this.contextMenuStripTreeView_Used = stripConvertUnit.contextMenuStrip;
			} catch (System.Exception ex) {
				// Failures are swallowed; the exception text is shown only when DebugingStatic is
				// set.
				if(LanlaNor.AbstractGraphicWindow.DebugingStatic) System.Windows.Forms.MessageBox.Show(ex.ToString());
			}
			// Runs outside the try so the tree gets a menu on both the success path and the
			// failure path.
			this.treeView1.ContextMenuStrip = this.contextMenuStripTreeView_Used;
		}
		#endregion


		/// <summary>
		/// The order of steps matters. InitializeComponent must run before any control is touched,
		/// the arrays must be built before the per-array handler loops, and ScaleUI_Core runs last,
		/// once every control, image list and menu is in place.
		/// </summary>
		public StreamLineToolsCustomizeForm(LanlaNor.BaseGraphicWindow graphicWindow, LanlaNor.FrontOperationForm parentForm) : base(graphicWindow, parentForm) {
			this.InitializeComponent();
			this.canChangeColorScheme = false;
			LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);
			base.SuspendLayout();
			// Restores the last closed dialog's position early; Load applies it again once the
			// window state is known.
			if(formRecord != null) {
				this.Location = formRecord.location;
			}
			this.Load += new System.EventHandler(this.ToolCustomizeForm_Load);
			this.Closed += new System.EventHandler(this.ToolCustomizeForm_Closed);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ToolCustomizeForm_Closing);
			this.txtToolName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToolName_KeyPress);
			this.txtToolName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToolName_KeyDown);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlMouseDown);
			// Hooks MouseDown on the form and on every non-input descendant, so a click on empty
			// space pulls focus out of the tool-name box.
			this.ShiftFocus(this);
			base.ResumeLayout();

			this.lblMBFunctions = new System.Windows.Forms.Label[] { this.lblMBFunction0, this.lblMBFunction1, this.lblMBFunction2, this.lblMBFunction3, this.lblMBFunction4, this.lblMBFunction5
			};
			this.txtMBFunctions = new System.Windows.Forms.TextBox[] { this.txtMBFunction0, this.txtMBFunction1, this.txtMBFunction2, this.txtMBFunction3, this.txtMBFunction4, this.txtMBFunction5
			};
			this.btnSetMBFunctions = new System.Windows.Forms.Button[] { this.btnSetMBFunction0, this.btnSetMBFunction1, this.btnSetMBFunction2, this.btnSetMBFunction3, this.btnSetMBFunction4, this.btnSetMBFunction5
			};
			this.btnRemoveMBFunctions = new System.Windows.Forms.Button[] { this.btnRemoveMBFunction0, this.btnRemoveMBFunction1, this.btnRemoveMBFunction2, this.btnRemoveMBFunction3, this.btnRemoveMBFunction4, this.btnRemoveMBFunction5
			};
									
			this.lblEvents = new System.Windows.Forms.Label[] { this.lblEvent0, this.lblEvent1, this.lblEvent2,
			this.lblEvent3, this.lblEvent4, this.lblEvent5, this.lblEvent6, this.lblEvent7, this.lblEvent8,
			this.lblEvent9, this.lblEvent10, this.lblEvent11, this.lblEvent12, this.lblEvent13, this.lblEvent14,
			this.lblEvent15, this.lblEvent16, this.lblEvent17, this.lblEvent18, this.lblEvent19, this.lblEvent20,
			this.lblEvent21, this.lblEvent22, this.lblEvent23, this.lblEvent24, this.lblEvent25, this.lblEvent26,
			this.lblEvent27, this.lblEvent28, this.lblEvent29
		};
			this.txtTools = new System.Windows.Forms.TextBox[] { this.txt0, this.txt1, this.txt2, this.txt3, this.txt4, this.txt5, this.txt6, this.txt7,
			this.txt8, this.txt9, this.txt10, this.txt11, this.txt12, this.txt13, this.txt14, this.txt15, this.txt16, this.txt17, this.txt18, this.txt19,
			this.txt20, this.txt21, this.txt22, this.txt23, this.txt24, this.txt25, this.txt26, this.txt27, this.txt28, this.txt29
		};
			this.btnSets = new System.Windows.Forms.Button[] { this.btnSet0, this.btnSet1, this.btnSet2, this.btnSet3, this.btnSet4, this.btnSet5, this.btnSet6, this.btnSet7,
			this.btnSet8, this.btnSet9, this.btnSet10, this.btnSet11, this.btnSet12, this.btnSet13, this.btnSet14, this.btnSet15, this.btnSet16, this.btnSet17, this.btnSet18, this.btnSet19,
			this.btnSet20, this.btnSet21, this.btnSet22, this.btnSet23, this.btnSet24, this.btnSet25, this.btnSet26, this.btnSet27, this.btnSet28, this.btnSet29
		};
			this.btnRemoves = new System.Windows.Forms.Button[] { this.btnRemove0, this.btnRemove1, this.btnRemove2, this.btnRemove3, this.btnRemove4, this.btnRemove5, this.btnRemove6, this.btnRemove7,
			this.btnRemove8, this.btnRemove9, this.btnRemove10, this.btnRemove11, this.btnRemove12, this.btnRemove13, this.btnRemove14, this.btnRemove15, this.btnRemove16, this.btnRemove17, this.btnRemove18, this.btnRemove19,
			this.btnRemove20, this.btnRemove21, this.btnRemove22, this.btnRemove23, this.btnRemove24, this.btnRemove25, this.btnRemove26, this.btnRemove27, this.btnRemove28, this.btnRemove29
		};
			this.cbxOptions = new System.Windows.Forms.CheckBox[] { this.cbxOption0, this.cbxOption1, this.cbxOption2,
			this.cbxOption3, this.cbxOption4, this.cbxOption5
		};
			this.lblMBs = new System.Windows.Forms.Label[] { this.lblMB0, this.lblMB1, this.lblMB2, this.lblMB3, this.lblMB4
		};
			this.cmbxMouseBtns = new System.Windows.Forms.ComboBox[] { this.cmbxMB0, this.cmbxMB1, this.cmbxMB2, this.cmbxMB3, this.cmbxMB4
		};


			// Each row kind gets its own drag handlers, and each DragEnter accepts only sources of
			// the same kind, so items cannot be dragged between the mouse-function rows and the
			// event rows.
			foreach(System.Windows.Forms.TextBox txt in this.txtMBFunctions) {
				txt.MouseMove += new MouseEventHandler(this.txtMBFunction_MouseMove);
				txt.DragEnter += new DragEventHandler(this.txtMBFunction_DragEnter);
				txt.DragDrop += new DragEventHandler(this.txtMBFunction_DragDrop);
			}
			foreach(System.Windows.Forms.TextBox txt in this.txtTools) {
				txt.MouseMove += new MouseEventHandler(this.txtEvent_MouseMove);
				txt.DragEnter += new DragEventHandler(this.txtEvent_DragEnter);
				txt.DragDrop += new DragEventHandler(this.txtEvent_DragDrop);
			}
			foreach(System.Windows.Forms.Label lbl in this.lblMBs) {
				lbl.MouseMove += new MouseEventHandler(this.lblMB_MouseMove);
				lbl.DragEnter += new DragEventHandler(this.lblMB_DragEnter);
				lbl.DragDrop += new DragEventHandler(this.lblMB_DragDrop);
			}

			// The form's own activation changes feed focusLost and windowStateOnFocusLost.
			this.Activated += new EventHandler(this.Form_Activated);
			this.Deactivate += new EventHandler(this.Form_Deactivate);
			// These handlers are attached to the long-lived main form and are removed in
			// Closed, so the main form does not keep a reference to this dialog after it
			// closes.
			this.graphicWindow.mainForm.Deactivate += new EventHandler(mainForm_Deactivate);
			this.graphicWindow.mainForm.Activated += new EventHandler(mainForm_Activated);

			// Setting Enabled to true already starts the timer; Start has the same effect. Every
			// tick is cheap because it returns early while focusingControlEnabled is false.
			this.timer = new Timer();
			this.timer.Interval = 10;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			this.timer.Enabled = true;
			this.timer.Start();

			// Chooses the image list from the item height with strict comparisons. For example, an
			// item height of 40 fails the > 48 test, passes > 32 and gets imageListGroup32, while
			// a height of exactly 24 falls through to imageListGroup.
			AnimationDesignForm.BuildMenuItemDraw(this.contextMenuStripTreeView);
			My3DUtil.SetTreeViewItemHeight(this.treeView1);
			if(this.treeView1.ItemHeight > 48) {
				this.treeView1.ImageList = this.imageListGroup48;
			} else if(this.treeView1.ItemHeight > 32) {
				this.treeView1.ImageList = this.imageListGroup32;
			} else if(this.treeView1.ItemHeight > 24) {
				this.treeView1.ImageList = this.imageListGroup24;
			} else {
				this.treeView1.ImageList = this.imageListGroup;
			}
			CheckBoxTwin.Create(new Control[] { this.btnReset, this.btnResetSelected, this.btnCopy, this.btnPaste, this.btnExport, this.btnImport,
			this.btnOK, this.btnCancel, this.btnDelete, this.btnNewGroup, this.btnNew, this.btnSetHotkey, this.btnSetAsViewportTool, this.btnClearViewportTool });
			CheckBoxTwin.Create(new Control[] { this.btnSetMBFunction0, this.btnSetMBFunction1, this.btnSetMBFunction2, this.btnSetMBFunction3, this.btnSetMBFunction4, this.btnSetMBFunction5 });
			CheckBoxTwin.Create(new Control[] { this.btnRemoveMBFunction0, this.btnRemoveMBFunction1, this.btnRemoveMBFunction2, this.btnRemoveMBFunction3, this.btnRemoveMBFunction4, this.btnRemoveMBFunction5 });
			CheckBoxTwin.Create(new Control[] { this.btnSet0, this.btnSet1, this.btnSet2, this.btnSet3, this.btnSet4, this.btnSet5, this.btnSet6, this.btnSet7,
			this.btnSet8, this.btnSet9, this.btnSet10, this.btnSet11, this.btnSet12, this.btnSet13, this.btnSet14, this.btnSet15, this.btnSet16, this.btnSet17, this.btnSet18, this.btnSet19,
			this.btnSet20, this.btnSet2, this.btnSet21, this.btnSet22, this.btnSet23, this.btnSet24, this.btnSet25, this.btnSet26, this.btnSet27, this.btnSet28, this.btnSet29 });
			CheckBoxTwin.Create(new Control[] { this.btnRemove0, this.btnRemove1, this.btnRemove2, this.btnRemove3, this.btnRemove4, this.btnRemove5, this.btnRemove6, this.btnRemove7,
			this.btnRemove8, this.btnRemove9, this.btnRemove10, this.btnRemove11, this.btnRemove12, this.btnRemove13, this.btnRemove14, this.btnRemove15, this.btnRemove16, this.btnRemove17, this.btnRemove18, this.btnRemove19,
			this.btnRemove20, this.btnRemove2, this.btnRemove21, this.btnRemove22, this.btnRemove23, this.btnRemove24, this.btnRemove25, this.btnRemove26, this.btnRemove27, this.btnRemove28, this.btnRemove29 });
			this.ReplaceMenus();
			base.ScaleUI_Core();
		}

		/// <summary>
		/// Overridden to do nothing; the constructor calls base.ScaleUI_Core itself after setup
		/// instead.
		/// </summary>
		protected override void ScaleUI() {
		}

		/// <summary>
		/// Disposes the components container, which owns the context menu, image lists and tooltip,
		/// and then lets the base form dispose the controls.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out every control. Some rows are hidden or placed partly off the left
		/// edge, such as row 12, the tool-specific options and listViewTools. They still exist, so
		/// the arrays and Load can reference them. Rows 15 and 16 sit at the top of the Event
		/// Actions box, above rows 0 and 1.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StreamLineToolsCustomizeForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnNewGroup = new System.Windows.Forms.Button();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenuStripTreeView = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.imageListGroup = new System.Windows.Forms.ImageList(this.components);
			this.btnSetHotkey = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnNew = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblMBFunction5 = new System.Windows.Forms.Label();
			this.txtMBFunction4 = new System.Windows.Forms.TextBox();
			this.lblMBFunction4 = new System.Windows.Forms.Label();
			this.txtMBFunction3 = new System.Windows.Forms.TextBox();
			this.lblMBFunction3 = new System.Windows.Forms.Label();
			this.txtMBFunction2 = new System.Windows.Forms.TextBox();
			this.lblMBFunction2 = new System.Windows.Forms.Label();
			this.txtMBFunction1 = new System.Windows.Forms.TextBox();
			this.lblMBFunction1 = new System.Windows.Forms.Label();
			this.btnRemoveMBFunction2 = new System.Windows.Forms.Button();
			this.lblMBFunction0 = new System.Windows.Forms.Label();
			this.txtMBFunction0 = new System.Windows.Forms.TextBox();
			this.btnRemoveMBFunction5 = new System.Windows.Forms.Button();
			this.btnSetMBFunction5 = new System.Windows.Forms.Button();
			this.btnRemoveMBFunction4 = new System.Windows.Forms.Button();
			this.btnSetMBFunction4 = new System.Windows.Forms.Button();
			this.btnRemoveMBFunction3 = new System.Windows.Forms.Button();
			this.btnSetMBFunction3 = new System.Windows.Forms.Button();
			this.btnSetMBFunction2 = new System.Windows.Forms.Button();
			this.btnRemoveMBFunction1 = new System.Windows.Forms.Button();
			this.btnSetMBFunction1 = new System.Windows.Forms.Button();
			this.btnRemoveMBFunction0 = new System.Windows.Forms.Button();
			this.btnSetMBFunction0 = new System.Windows.Forms.Button();
			this.txtMBFunction5 = new System.Windows.Forms.TextBox();
			this.gbxMouseRemap = new System.Windows.Forms.GroupBox();
			this.lblMB4 = new System.Windows.Forms.Label();
			this.lblMB3 = new System.Windows.Forms.Label();
			this.lblMB2 = new System.Windows.Forms.Label();
			this.lblMB1 = new System.Windows.Forms.Label();
			this.lblMB0 = new System.Windows.Forms.Label();
			this.cmbxMB4 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbxMB3 = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbxMB2 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cmbxMB1 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbxMB0 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txt12 = new System.Windows.Forms.TextBox();
			this.btnSet12 = new System.Windows.Forms.Button();
			this.btnRemove12 = new System.Windows.Forms.Button();
			this.lblEvent12 = new System.Windows.Forms.Label();
			this.txtToolName = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.gbxCommonOptions = new System.Windows.Forms.GroupBox();
			this.cbxAllowDynamicTappedToStayLive = new System.Windows.Forms.CheckBox();
			this.btnClearViewportTool = new System.Windows.Forms.Button();
			this.btnSetAsViewportTool = new System.Windows.Forms.Button();
			this.cbxCanOpenOnlyWhenRetopoToolOn = new System.Windows.Forms.CheckBox();
			this.cbxAllowEventActionOnHighlighted = new System.Windows.Forms.CheckBox();
			this.cbxAllowTappedToStayLive = new System.Windows.Forms.CheckBox();
			this.cbxCanOpenWhenVisualTooOn = new System.Windows.Forms.CheckBox();
			this.cbxActivateNMBActionOnActivated = new System.Windows.Forms.CheckBox();
			this.cbxNMBActionEnabled = new System.Windows.Forms.CheckBox();
			this.cbxUserActionEnabled = new System.Windows.Forms.CheckBox();
			this.gbxToolSpecificOptions = new System.Windows.Forms.GroupBox();
			this.cbxOption4 = new System.Windows.Forms.CheckBox();
			this.cbxOption5 = new System.Windows.Forms.CheckBox();
			this.cbxOption0 = new System.Windows.Forms.CheckBox();
			this.cbxOption1 = new System.Windows.Forms.CheckBox();
			this.cbxOption2 = new System.Windows.Forms.CheckBox();
			this.cbxOption3 = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnRemove29 = new System.Windows.Forms.Button();
			this.btnSet29 = new System.Windows.Forms.Button();
			this.txt29 = new System.Windows.Forms.TextBox();
			this.lblEvent29 = new System.Windows.Forms.Label();
			this.btnRemove28 = new System.Windows.Forms.Button();
			this.btnSet28 = new System.Windows.Forms.Button();
			this.btnRemove27 = new System.Windows.Forms.Button();
			this.btnSet27 = new System.Windows.Forms.Button();
			this.btnRemove26 = new System.Windows.Forms.Button();
			this.btnSet26 = new System.Windows.Forms.Button();
			this.btnRemove25 = new System.Windows.Forms.Button();
			this.btnSet25 = new System.Windows.Forms.Button();
			this.txt28 = new System.Windows.Forms.TextBox();
			this.lblEvent28 = new System.Windows.Forms.Label();
			this.txt27 = new System.Windows.Forms.TextBox();
			this.lblEvent27 = new System.Windows.Forms.Label();
			this.txt26 = new System.Windows.Forms.TextBox();
			this.lblEvent26 = new System.Windows.Forms.Label();
			this.txt25 = new System.Windows.Forms.TextBox();
			this.lblEvent25 = new System.Windows.Forms.Label();
			this.btnRemove19 = new System.Windows.Forms.Button();
			this.btnSet19 = new System.Windows.Forms.Button();
			this.txt19 = new System.Windows.Forms.TextBox();
			this.lblEvent19 = new System.Windows.Forms.Label();
			this.btnRemove24 = new System.Windows.Forms.Button();
			this.btnSet24 = new System.Windows.Forms.Button();
			this.txt24 = new System.Windows.Forms.TextBox();
			this.lblEvent24 = new System.Windows.Forms.Label();
			this.btnRemove23 = new System.Windows.Forms.Button();
			this.btnSet23 = new System.Windows.Forms.Button();
			this.btnRemove22 = new System.Windows.Forms.Button();
			this.btnSet22 = new System.Windows.Forms.Button();
			this.btnRemove21 = new System.Windows.Forms.Button();
			this.btnSet21 = new System.Windows.Forms.Button();
			this.btnRemove20 = new System.Windows.Forms.Button();
			this.btnSet20 = new System.Windows.Forms.Button();
			this.txt23 = new System.Windows.Forms.TextBox();
			this.lblEvent23 = new System.Windows.Forms.Label();
			this.txt22 = new System.Windows.Forms.TextBox();
			this.lblEvent22 = new System.Windows.Forms.Label();
			this.txt21 = new System.Windows.Forms.TextBox();
			this.lblEvent21 = new System.Windows.Forms.Label();
			this.txt20 = new System.Windows.Forms.TextBox();
			this.lblEvent20 = new System.Windows.Forms.Label();
			this.btnRemove18 = new System.Windows.Forms.Button();
			this.btnSet18 = new System.Windows.Forms.Button();
			this.txt18 = new System.Windows.Forms.TextBox();
			this.lblEvent18 = new System.Windows.Forms.Label();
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
			this.txt13 = new System.Windows.Forms.TextBox();
			this.lblEvent13 = new System.Windows.Forms.Label();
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
			this.listViewTools = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.txtToolDescription = new System.Windows.Forms.TextBox();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnResetSelected = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.btnPaste = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.imageListGroup24 = new System.Windows.Forms.ImageList(this.components);
			this.imageListGroup32 = new System.Windows.Forms.ImageList(this.components);
			this.imageListGroup48 = new System.Windows.Forms.ImageList(this.components);
			this.panel1.SuspendLayout();
			this.contextMenuStripTreeView.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.gbxMouseRemap.SuspendLayout();
			this.gbxCommonOptions.SuspendLayout();
			this.gbxToolSpecificOptions.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(678, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(56, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "Apply";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(760, 8);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(56, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.btnNewGroup);
			this.panel1.Controls.Add(this.treeView1);
			this.panel1.Controls.Add(this.btnSetHotkey);
			this.panel1.Controls.Add(this.btnDelete);
			this.panel1.Controls.Add(this.btnNew);
			this.panel1.Controls.Add(this.groupBox2);
			this.panel1.Controls.Add(this.txtToolName);
			this.panel1.Controls.Add(this.label6);
			this.panel1.Controls.Add(this.gbxCommonOptions);
			this.panel1.Controls.Add(this.gbxToolSpecificOptions);
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.listViewTools);
			this.panel1.Controls.Add(this.txtToolDescription);
			this.panel1.Location = new System.Drawing.Point(4, 40);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(832, 881);
			this.panel1.TabIndex = 0;
			// 
			// btnNewGroup
			// 
			this.btnNewGroup.Location = new System.Drawing.Point(11, 4);
			this.btnNewGroup.Name = "btnNewGroup";
			this.btnNewGroup.Size = new System.Drawing.Size(75, 23);
			this.btnNewGroup.TabIndex = 108;
			this.btnNewGroup.Text = "New Group";
			this.btnNewGroup.Click += new System.EventHandler(this.btnNewGroup_Click);
			// 
			// treeView1
			// 
			this.treeView1.AllowDrop = true;
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)));
			this.treeView1.ContextMenuStrip = this.contextMenuStripTreeView;
			this.treeView1.HideSelection = false;
			this.treeView1.ImageIndex = 0;
			this.treeView1.ImageList = this.imageListGroup;
			this.treeView1.Location = new System.Drawing.Point(3, 245);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 0;
			this.treeView1.Size = new System.Drawing.Size(296, 630);
			this.treeView1.TabIndex = 107;
			// 
			// contextMenuStripTreeView
			// 
			this.contextMenuStripTreeView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.renameToolStripMenuItem,
            this.newGroupToolStripMenuItem,
            this.newToolToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteToolStripMenuItem});
			this.contextMenuStripTreeView.Name = "contextMenuStripTreeView";
			this.contextMenuStripTreeView.Size = new System.Drawing.Size(154, 98);
			// 
			// renameToolStripMenuItem
			// 
			this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
			this.renameToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.renameToolStripMenuItem.Text = "Rename Group";
			this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
			// 
			// newGroupToolStripMenuItem
			// 
			this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
			this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.newGroupToolStripMenuItem.Text = "New Group";
			this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
			// 
			// newToolToolStripMenuItem
			// 
			this.newToolToolStripMenuItem.Name = "newToolToolStripMenuItem";
			this.newToolToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.newToolToolStripMenuItem.Text = "New Tool";
			this.newToolToolStripMenuItem.Click += new System.EventHandler(this.newToolToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(150, 6);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(153, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// imageListGroup
			// 
			this.imageListGroup.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup.ImageStream")));
			this.imageListGroup.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListGroup.Images.SetKeyName(0, "");
			this.imageListGroup.Images.SetKeyName(1, "characterRoot.gif");
			this.imageListGroup.Images.SetKeyName(2, "forthNode.gif");
			this.imageListGroup.Images.SetKeyName(3, "characterNameSelected.gif");
			this.imageListGroup.Images.SetKeyName(4, "characterRoo2.gif");
			this.imageListGroup.Images.SetKeyName(5, "characterName2.gif");
			this.imageListGroup.Images.SetKeyName(6, "characterNameSelected2.gif");
			// 
			// btnSetHotkey
			// 
			this.btnSetHotkey.Location = new System.Drawing.Point(188, 4);
			this.btnSetHotkey.Name = "btnSetHotkey";
			this.btnSetHotkey.Size = new System.Drawing.Size(100, 23);
			this.btnSetHotkey.TabIndex = 106;
			this.btnSetHotkey.Text = "Set Hotkey";
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(-39, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(75, 23);
			this.btnDelete.TabIndex = 105;
			this.btnDelete.Text = "New Group";
			this.btnDelete.Visible = false;
			// 
			// btnNew
			// 
			this.btnNew.Location = new System.Drawing.Point(92, 4);
			this.btnNew.Name = "btnNew";
			this.btnNew.Size = new System.Drawing.Size(75, 23);
			this.btnNew.TabIndex = 104;
			this.btnNew.Text = "New Tool";
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Controls.Add(this.lblMBFunction5);
			this.groupBox2.Controls.Add(this.txtMBFunction4);
			this.groupBox2.Controls.Add(this.lblMBFunction4);
			this.groupBox2.Controls.Add(this.txtMBFunction3);
			this.groupBox2.Controls.Add(this.lblMBFunction3);
			this.groupBox2.Controls.Add(this.txtMBFunction2);
			this.groupBox2.Controls.Add(this.lblMBFunction2);
			this.groupBox2.Controls.Add(this.txtMBFunction1);
			this.groupBox2.Controls.Add(this.lblMBFunction1);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction2);
			this.groupBox2.Controls.Add(this.lblMBFunction0);
			this.groupBox2.Controls.Add(this.txtMBFunction0);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction5);
			this.groupBox2.Controls.Add(this.btnSetMBFunction5);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction4);
			this.groupBox2.Controls.Add(this.btnSetMBFunction4);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction3);
			this.groupBox2.Controls.Add(this.btnSetMBFunction3);
			this.groupBox2.Controls.Add(this.btnSetMBFunction2);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction1);
			this.groupBox2.Controls.Add(this.btnSetMBFunction1);
			this.groupBox2.Controls.Add(this.btnRemoveMBFunction0);
			this.groupBox2.Controls.Add(this.btnSetMBFunction0);
			this.groupBox2.Controls.Add(this.txtMBFunction5);
			this.groupBox2.Controls.Add(this.gbxMouseRemap);
			this.groupBox2.Controls.Add(this.txt12);
			this.groupBox2.Controls.Add(this.btnSet12);
			this.groupBox2.Controls.Add(this.btnRemove12);
			this.groupBox2.Controls.Add(this.lblEvent12);
			this.groupBox2.Location = new System.Drawing.Point(306, 65);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(520, 192);
			this.groupBox2.TabIndex = 103;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Mouse Function Tools";
			// 
			// lblMBFunction5
			// 
			this.lblMBFunction5.Location = new System.Drawing.Point(9, 169);
			this.lblMBFunction5.Name = "lblMBFunction5";
			this.lblMBFunction5.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction5.TabIndex = 70;
			this.lblMBFunction5.Text = "X2 Tool";
			this.lblMBFunction5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMBFunction4
			// 
			this.txtMBFunction4.AllowDrop = true;
			this.txtMBFunction4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction4.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction4.Location = new System.Drawing.Point(88, 147);
			this.txtMBFunction4.Name = "txtMBFunction4";
			this.txtMBFunction4.ReadOnly = true;
			this.txtMBFunction4.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction4.TabIndex = 69;
			// 
			// lblMBFunction4
			// 
			this.lblMBFunction4.Location = new System.Drawing.Point(9, 149);
			this.lblMBFunction4.Name = "lblMBFunction4";
			this.lblMBFunction4.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction4.TabIndex = 68;
			this.lblMBFunction4.Text = "X1 Tool";
			this.lblMBFunction4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMBFunction3
			// 
			this.txtMBFunction3.AllowDrop = true;
			this.txtMBFunction3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction3.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction3.Location = new System.Drawing.Point(88, 128);
			this.txtMBFunction3.Name = "txtMBFunction3";
			this.txtMBFunction3.ReadOnly = true;
			this.txtMBFunction3.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction3.TabIndex = 67;
			// 
			// lblMBFunction3
			// 
			this.lblMBFunction3.Location = new System.Drawing.Point(9, 130);
			this.lblMBFunction3.Name = "lblMBFunction3";
			this.lblMBFunction3.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction3.TabIndex = 66;
			this.lblMBFunction3.Text = "RMB Tool";
			this.lblMBFunction3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMBFunction2
			// 
			this.txtMBFunction2.AllowDrop = true;
			this.txtMBFunction2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction2.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction2.Location = new System.Drawing.Point(88, 109);
			this.txtMBFunction2.Name = "txtMBFunction2";
			this.txtMBFunction2.ReadOnly = true;
			this.txtMBFunction2.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction2.TabIndex = 65;
			// 
			// lblMBFunction2
			// 
			this.lblMBFunction2.Location = new System.Drawing.Point(9, 111);
			this.lblMBFunction2.Name = "lblMBFunction2";
			this.lblMBFunction2.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction2.TabIndex = 64;
			this.lblMBFunction2.Text = "MMB Tool";
			this.lblMBFunction2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMBFunction1
			// 
			this.txtMBFunction1.AllowDrop = true;
			this.txtMBFunction1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction1.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction1.Location = new System.Drawing.Point(88, 90);
			this.txtMBFunction1.Name = "txtMBFunction1";
			this.txtMBFunction1.ReadOnly = true;
			this.txtMBFunction1.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction1.TabIndex = 63;
			// 
			// lblMBFunction1
			// 
			this.lblMBFunction1.Location = new System.Drawing.Point(9, 92);
			this.lblMBFunction1.Name = "lblMBFunction1";
			this.lblMBFunction1.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction1.TabIndex = 62;
			this.lblMBFunction1.Tag = "";
			this.lblMBFunction1.Text = "LMB Tool";
			this.lblMBFunction1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemoveMBFunction2
			// 
			this.btnRemoveMBFunction2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction2.Location = new System.Drawing.Point(493, 111);
			this.btnRemoveMBFunction2.Name = "btnRemoveMBFunction2";
			this.btnRemoveMBFunction2.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction2.TabIndex = 77;
			this.btnRemoveMBFunction2.Text = "X";
			// 
			// lblMBFunction0
			// 
			this.lblMBFunction0.Location = new System.Drawing.Point(9, 73);
			this.lblMBFunction0.Name = "lblMBFunction0";
			this.lblMBFunction0.Size = new System.Drawing.Size(76, 16);
			this.lblMBFunction0.TabIndex = 60;
			this.lblMBFunction0.Text = "NMB Tool";
			this.lblMBFunction0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMBFunction0
			// 
			this.txtMBFunction0.AllowDrop = true;
			this.txtMBFunction0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction0.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction0.Location = new System.Drawing.Point(88, 71);
			this.txtMBFunction0.Name = "txtMBFunction0";
			this.txtMBFunction0.ReadOnly = true;
			this.txtMBFunction0.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction0.TabIndex = 61;
			// 
			// btnRemoveMBFunction5
			// 
			this.btnRemoveMBFunction5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction5.Location = new System.Drawing.Point(493, 168);
			this.btnRemoveMBFunction5.Name = "btnRemoveMBFunction5";
			this.btnRemoveMBFunction5.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction5.TabIndex = 83;
			this.btnRemoveMBFunction5.Text = "X";
			// 
			// btnSetMBFunction5
			// 
			this.btnSetMBFunction5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction5.Location = new System.Drawing.Point(453, 168);
			this.btnSetMBFunction5.Name = "btnSetMBFunction5";
			this.btnSetMBFunction5.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction5.TabIndex = 82;
			this.btnSetMBFunction5.Text = "Set";
			// 
			// btnRemoveMBFunction4
			// 
			this.btnRemoveMBFunction4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction4.Location = new System.Drawing.Point(493, 149);
			this.btnRemoveMBFunction4.Name = "btnRemoveMBFunction4";
			this.btnRemoveMBFunction4.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction4.TabIndex = 81;
			this.btnRemoveMBFunction4.Text = "X";
			// 
			// btnSetMBFunction4
			// 
			this.btnSetMBFunction4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction4.Location = new System.Drawing.Point(453, 149);
			this.btnSetMBFunction4.Name = "btnSetMBFunction4";
			this.btnSetMBFunction4.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction4.TabIndex = 80;
			this.btnSetMBFunction4.Text = "Set";
			// 
			// btnRemoveMBFunction3
			// 
			this.btnRemoveMBFunction3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction3.Location = new System.Drawing.Point(493, 130);
			this.btnRemoveMBFunction3.Name = "btnRemoveMBFunction3";
			this.btnRemoveMBFunction3.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction3.TabIndex = 79;
			this.btnRemoveMBFunction3.Text = "X";
			// 
			// btnSetMBFunction3
			// 
			this.btnSetMBFunction3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction3.Location = new System.Drawing.Point(453, 130);
			this.btnSetMBFunction3.Name = "btnSetMBFunction3";
			this.btnSetMBFunction3.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction3.TabIndex = 78;
			this.btnSetMBFunction3.Text = "Set";
			// 
			// btnSetMBFunction2
			// 
			this.btnSetMBFunction2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction2.Location = new System.Drawing.Point(453, 111);
			this.btnSetMBFunction2.Name = "btnSetMBFunction2";
			this.btnSetMBFunction2.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction2.TabIndex = 76;
			this.btnSetMBFunction2.Text = "Set";
			// 
			// btnRemoveMBFunction1
			// 
			this.btnRemoveMBFunction1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction1.Location = new System.Drawing.Point(493, 92);
			this.btnRemoveMBFunction1.Name = "btnRemoveMBFunction1";
			this.btnRemoveMBFunction1.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction1.TabIndex = 75;
			this.btnRemoveMBFunction1.Text = "X";
			// 
			// btnSetMBFunction1
			// 
			this.btnSetMBFunction1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction1.Location = new System.Drawing.Point(453, 92);
			this.btnSetMBFunction1.Name = "btnSetMBFunction1";
			this.btnSetMBFunction1.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction1.TabIndex = 74;
			this.btnSetMBFunction1.Text = "Set";
			// 
			// btnRemoveMBFunction0
			// 
			this.btnRemoveMBFunction0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveMBFunction0.Location = new System.Drawing.Point(493, 73);
			this.btnRemoveMBFunction0.Name = "btnRemoveMBFunction0";
			this.btnRemoveMBFunction0.Size = new System.Drawing.Size(22, 18);
			this.btnRemoveMBFunction0.TabIndex = 73;
			this.btnRemoveMBFunction0.Text = "X";
			// 
			// btnSetMBFunction0
			// 
			this.btnSetMBFunction0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSetMBFunction0.Location = new System.Drawing.Point(453, 73);
			this.btnSetMBFunction0.Name = "btnSetMBFunction0";
			this.btnSetMBFunction0.Size = new System.Drawing.Size(40, 18);
			this.btnSetMBFunction0.TabIndex = 72;
			this.btnSetMBFunction0.Text = "Set";
			// 
			// txtMBFunction5
			// 
			this.txtMBFunction5.AllowDrop = true;
			this.txtMBFunction5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMBFunction5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtMBFunction5.Cursor = System.Windows.Forms.Cursors.Default;
			this.txtMBFunction5.Location = new System.Drawing.Point(88, 166);
			this.txtMBFunction5.Name = "txtMBFunction5";
			this.txtMBFunction5.ReadOnly = true;
			this.txtMBFunction5.Size = new System.Drawing.Size(359, 20);
			this.txtMBFunction5.TabIndex = 71;
			// 
			// gbxMouseRemap
			// 
			this.gbxMouseRemap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxMouseRemap.Controls.Add(this.lblMB4);
			this.gbxMouseRemap.Controls.Add(this.lblMB3);
			this.gbxMouseRemap.Controls.Add(this.lblMB2);
			this.gbxMouseRemap.Controls.Add(this.lblMB1);
			this.gbxMouseRemap.Controls.Add(this.lblMB0);
			this.gbxMouseRemap.Controls.Add(this.cmbxMB4);
			this.gbxMouseRemap.Controls.Add(this.label4);
			this.gbxMouseRemap.Controls.Add(this.cmbxMB3);
			this.gbxMouseRemap.Controls.Add(this.label5);
			this.gbxMouseRemap.Controls.Add(this.cmbxMB2);
			this.gbxMouseRemap.Controls.Add(this.label3);
			this.gbxMouseRemap.Controls.Add(this.cmbxMB1);
			this.gbxMouseRemap.Controls.Add(this.label2);
			this.gbxMouseRemap.Controls.Add(this.cmbxMB0);
			this.gbxMouseRemap.Controls.Add(this.label1);
			this.gbxMouseRemap.Location = new System.Drawing.Point(4, 18);
			this.gbxMouseRemap.Name = "gbxMouseRemap";
			this.gbxMouseRemap.Size = new System.Drawing.Size(513, 46);
			this.gbxMouseRemap.TabIndex = 95;
			this.gbxMouseRemap.TabStop = false;
			this.gbxMouseRemap.Text = "Mouse Remap (Drag and drop to change)";
			// 
			// lblMB4
			// 
			this.lblMB4.AllowDrop = true;
			this.lblMB4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMB4.Location = new System.Drawing.Point(460, 20);
			this.lblMB4.Name = "lblMB4";
			this.lblMB4.Size = new System.Drawing.Size(46, 20);
			this.lblMB4.TabIndex = 14;
			this.lblMB4.Text = "X2";
			this.lblMB4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMB3
			// 
			this.lblMB3.AllowDrop = true;
			this.lblMB3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMB3.Location = new System.Drawing.Point(358, 20);
			this.lblMB3.Name = "lblMB3";
			this.lblMB3.Size = new System.Drawing.Size(46, 20);
			this.lblMB3.TabIndex = 13;
			this.lblMB3.Text = "X1";
			this.lblMB3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMB2
			// 
			this.lblMB2.AllowDrop = true;
			this.lblMB2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMB2.Location = new System.Drawing.Point(256, 20);
			this.lblMB2.Name = "lblMB2";
			this.lblMB2.Size = new System.Drawing.Size(46, 20);
			this.lblMB2.TabIndex = 12;
			this.lblMB2.Text = "RMB";
			this.lblMB2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMB1
			// 
			this.lblMB1.AllowDrop = true;
			this.lblMB1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMB1.Location = new System.Drawing.Point(154, 20);
			this.lblMB1.Name = "lblMB1";
			this.lblMB1.Size = new System.Drawing.Size(46, 20);
			this.lblMB1.TabIndex = 11;
			this.lblMB1.Text = "MMB";
			this.lblMB1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMB0
			// 
			this.lblMB0.AllowDrop = true;
			this.lblMB0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMB0.Location = new System.Drawing.Point(53, 20);
			this.lblMB0.Name = "lblMB0";
			this.lblMB0.Size = new System.Drawing.Size(46, 20);
			this.lblMB0.TabIndex = 10;
			this.lblMB0.Text = "LMB";
			this.lblMB0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbxMB4
			// 
			this.cmbxMB4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMB4.Items.AddRange(new object[] {
            "lmb",
            "mmb",
            "rmb",
            "x1",
            "x2"});
			this.cmbxMB4.Location = new System.Drawing.Point(466, 34);
			this.cmbxMB4.Name = "cmbxMB4";
			this.cmbxMB4.Size = new System.Drawing.Size(48, 21);
			this.cmbxMB4.TabIndex = 9;
			this.cmbxMB4.Visible = false;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(412, 18);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(48, 23);
			this.label4.TabIndex = 8;
			this.label4.Text = "X2 ->";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxMB3
			// 
			this.cmbxMB3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMB3.Items.AddRange(new object[] {
            "lmb",
            "mmb",
            "rmb",
            "x1",
            "x2"});
			this.cmbxMB3.Location = new System.Drawing.Point(362, 34);
			this.cmbxMB3.Name = "cmbxMB3";
			this.cmbxMB3.Size = new System.Drawing.Size(48, 21);
			this.cmbxMB3.TabIndex = 7;
			this.cmbxMB3.Visible = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(310, 18);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 23);
			this.label5.TabIndex = 6;
			this.label5.Text = "X1 ->";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxMB2
			// 
			this.cmbxMB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMB2.Items.AddRange(new object[] {
            "lmb",
            "mmb",
            "rmb",
            "x1",
            "x2"});
			this.cmbxMB2.Location = new System.Drawing.Point(258, 34);
			this.cmbxMB2.Name = "cmbxMB2";
			this.cmbxMB2.Size = new System.Drawing.Size(48, 21);
			this.cmbxMB2.TabIndex = 5;
			this.cmbxMB2.Visible = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(208, 18);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(48, 23);
			this.label3.TabIndex = 4;
			this.label3.Text = "RMB ->";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxMB1
			// 
			this.cmbxMB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMB1.Items.AddRange(new object[] {
            "lmb",
            "mmb",
            "rmb",
            "x1",
            "x2"});
			this.cmbxMB1.Location = new System.Drawing.Point(154, 34);
			this.cmbxMB1.Name = "cmbxMB1";
			this.cmbxMB1.Size = new System.Drawing.Size(48, 21);
			this.cmbxMB1.TabIndex = 3;
			this.cmbxMB1.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(106, 18);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 23);
			this.label2.TabIndex = 2;
			this.label2.Text = "MMB ->";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxMB0
			// 
			this.cmbxMB0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxMB0.Items.AddRange(new object[] {
            "lmb",
            "mmb",
            "rmb",
            "x1",
            "x2"});
			this.cmbxMB0.Location = new System.Drawing.Point(50, 34);
			this.cmbxMB0.Name = "cmbxMB0";
			this.cmbxMB0.Size = new System.Drawing.Size(48, 21);
			this.cmbxMB0.TabIndex = 1;
			this.cmbxMB0.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 18);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "LMB ->";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txt12
			// 
			this.txt12.AllowDrop = true;
			this.txt12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt12.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt12.Location = new System.Drawing.Point(259, 3);
			this.txt12.Name = "txt12";
			this.txt12.ReadOnly = true;
			this.txt12.Size = new System.Drawing.Size(140, 20);
			this.txt12.TabIndex = 53;
			this.txt12.Visible = false;
			// 
			// btnSet12
			// 
			this.btnSet12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet12.Location = new System.Drawing.Point(312, 5);
			this.btnSet12.Name = "btnSet12";
			this.btnSet12.Size = new System.Drawing.Size(40, 18);
			this.btnSet12.TabIndex = 56;
			this.btnSet12.Text = "Set";
			this.btnSet12.Visible = false;
			// 
			// btnRemove12
			// 
			this.btnRemove12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove12.Location = new System.Drawing.Point(352, 5);
			this.btnRemove12.Name = "btnRemove12";
			this.btnRemove12.Size = new System.Drawing.Size(22, 18);
			this.btnRemove12.TabIndex = 57;
			this.btnRemove12.Text = "X";
			this.btnRemove12.Visible = false;
			// 
			// lblEvent12
			// 
			this.lblEvent12.ForeColor = System.Drawing.Color.Black;
			this.lblEvent12.Location = new System.Drawing.Point(194, 3);
			this.lblEvent12.Name = "lblEvent12";
			this.lblEvent12.Size = new System.Drawing.Size(116, 16);
			this.lblEvent12.TabIndex = 52;
			this.lblEvent12.Text = "On RMB+X2 Down";
			this.lblEvent12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblEvent12.Visible = false;
			// 
			// txtToolName
			// 
			this.txtToolName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtToolName.Location = new System.Drawing.Point(72, 32);
			this.txtToolName.Name = "txtToolName";
			this.txtToolName.Size = new System.Drawing.Size(216, 20);
			this.txtToolName.TabIndex = 102;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 35);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(64, 16);
			this.label6.TabIndex = 101;
			this.label6.Text = "Tool Name";
			// 
			// gbxCommonOptions
			// 
			this.gbxCommonOptions.Controls.Add(this.cbxAllowDynamicTappedToStayLive);
			this.gbxCommonOptions.Controls.Add(this.btnClearViewportTool);
			this.gbxCommonOptions.Controls.Add(this.btnSetAsViewportTool);
			this.gbxCommonOptions.Controls.Add(this.cbxCanOpenOnlyWhenRetopoToolOn);
			this.gbxCommonOptions.Controls.Add(this.cbxAllowEventActionOnHighlighted);
			this.gbxCommonOptions.Controls.Add(this.cbxAllowTappedToStayLive);
			this.gbxCommonOptions.Controls.Add(this.cbxCanOpenWhenVisualTooOn);
			this.gbxCommonOptions.Controls.Add(this.cbxActivateNMBActionOnActivated);
			this.gbxCommonOptions.Controls.Add(this.cbxNMBActionEnabled);
			this.gbxCommonOptions.Controls.Add(this.cbxUserActionEnabled);
			this.gbxCommonOptions.Location = new System.Drawing.Point(3, 54);
			this.gbxCommonOptions.Name = "gbxCommonOptions";
			this.gbxCommonOptions.Size = new System.Drawing.Size(296, 184);
			this.gbxCommonOptions.TabIndex = 100;
			this.gbxCommonOptions.TabStop = false;
			this.gbxCommonOptions.Text = "Options";
			// 
			// cbxAllowDynamicTappedToStayLive
			// 
			this.cbxAllowDynamicTappedToStayLive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAllowDynamicTappedToStayLive.Location = new System.Drawing.Point(10, 108);
			this.cbxAllowDynamicTappedToStayLive.Name = "cbxAllowDynamicTappedToStayLive";
			this.cbxAllowDynamicTappedToStayLive.Size = new System.Drawing.Size(153, 17);
			this.cbxAllowDynamicTappedToStayLive.TabIndex = 109;
			this.cbxAllowDynamicTappedToStayLive.Text = "Dynamic tapped to stay live";
			// 
			// btnClearViewportTool
			// 
			this.btnClearViewportTool.Location = new System.Drawing.Point(8, 155);
			this.btnClearViewportTool.Name = "btnClearViewportTool";
			this.btnClearViewportTool.Size = new System.Drawing.Size(205, 23);
			this.btnClearViewportTool.TabIndex = 108;
			this.btnClearViewportTool.Text = "Clear Default StreamLine Tool";
			this.btnClearViewportTool.Click += new System.EventHandler(this.btnClearViewportTool_Click);
			// 
			// btnSetAsViewportTool
			// 
			this.btnSetAsViewportTool.Location = new System.Drawing.Point(8, 132);
			this.btnSetAsViewportTool.Name = "btnSetAsViewportTool";
			this.btnSetAsViewportTool.Size = new System.Drawing.Size(205, 23);
			this.btnSetAsViewportTool.TabIndex = 107;
			this.btnSetAsViewportTool.Text = "Set As Default StreamLine Tool";
			this.toolTip1.SetToolTip(this.btnSetAsViewportTool, resources.GetString("btnSetAsViewportTool.ToolTip"));
			this.btnSetAsViewportTool.Click += new System.EventHandler(this.btnSetAsViewportTool_Click);
			// 
			// cbxCanOpenOnlyWhenRetopoToolOn
			// 
			this.cbxCanOpenOnlyWhenRetopoToolOn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxCanOpenOnlyWhenRetopoToolOn.Location = new System.Drawing.Point(10, 63);
			this.cbxCanOpenOnlyWhenRetopoToolOn.Name = "cbxCanOpenOnlyWhenRetopoToolOn";
			this.cbxCanOpenOnlyWhenRetopoToolOn.Size = new System.Drawing.Size(238, 17);
			this.cbxCanOpenOnlyWhenRetopoToolOn.TabIndex = 99;
			this.cbxCanOpenOnlyWhenRetopoToolOn.Text = "Can be activated only when Retopo tool is on";
			// 
			// cbxAllowEventActionOnHighlighted
			// 
			this.cbxAllowEventActionOnHighlighted.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAllowEventActionOnHighlighted.Location = new System.Drawing.Point(10, 78);
			this.cbxAllowEventActionOnHighlighted.Name = "cbxAllowEventActionOnHighlighted";
			this.cbxAllowEventActionOnHighlighted.Size = new System.Drawing.Size(179, 17);
			this.cbxAllowEventActionOnHighlighted.TabIndex = 98;
			this.cbxAllowEventActionOnHighlighted.Text = "Allow event action on highlighted";
			// 
			// cbxAllowTappedToStayLive
			// 
			this.cbxAllowTappedToStayLive.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxAllowTappedToStayLive.Location = new System.Drawing.Point(10, 93);
			this.cbxAllowTappedToStayLive.Name = "cbxAllowTappedToStayLive";
			this.cbxAllowTappedToStayLive.Size = new System.Drawing.Size(137, 17);
			this.cbxAllowTappedToStayLive.TabIndex = 97;
			this.cbxAllowTappedToStayLive.Text = "Allow tapped to stay live";
			// 
			// cbxCanOpenWhenVisualTooOn
			// 
			this.cbxCanOpenWhenVisualTooOn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxCanOpenWhenVisualTooOn.Location = new System.Drawing.Point(10, 48);
			this.cbxCanOpenWhenVisualTooOn.Name = "cbxCanOpenWhenVisualTooOn";
			this.cbxCanOpenWhenVisualTooOn.Size = new System.Drawing.Size(208, 17);
			this.cbxCanOpenWhenVisualTooOn.TabIndex = 96;
			this.cbxCanOpenWhenVisualTooOn.Text = "Can be activated when visual tool is on";
			// 
			// cbxActivateNMBActionOnActivated
			// 
			this.cbxActivateNMBActionOnActivated.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxActivateNMBActionOnActivated.Location = new System.Drawing.Point(10, 33);
			this.cbxActivateNMBActionOnActivated.Name = "cbxActivateNMBActionOnActivated";
			this.cbxActivateNMBActionOnActivated.Size = new System.Drawing.Size(183, 17);
			this.cbxActivateNMBActionOnActivated.TabIndex = 95;
			this.cbxActivateNMBActionOnActivated.Text = "Activate NMB action on activated";
			// 
			// cbxNMBActionEnabled
			// 
			this.cbxNMBActionEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxNMBActionEnabled.Location = new System.Drawing.Point(10, 18);
			this.cbxNMBActionEnabled.Name = "cbxNMBActionEnabled";
			this.cbxNMBActionEnabled.Size = new System.Drawing.Size(120, 17);
			this.cbxNMBActionEnabled.TabIndex = 93;
			this.cbxNMBActionEnabled.Text = "NMB action enabled";
			// 
			// cbxUserActionEnabled
			// 
			this.cbxUserActionEnabled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxUserActionEnabled.Location = new System.Drawing.Point(137, 18);
			this.cbxUserActionEnabled.Name = "cbxUserActionEnabled";
			this.cbxUserActionEnabled.Size = new System.Drawing.Size(148, 17);
			this.cbxUserActionEnabled.TabIndex = 94;
			this.cbxUserActionEnabled.Text = "User event action enabled";
			// 
			// gbxToolSpecificOptions
			// 
			this.gbxToolSpecificOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption4);
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption5);
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption0);
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption1);
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption2);
			this.gbxToolSpecificOptions.Controls.Add(this.cbxOption3);
			this.gbxToolSpecificOptions.Location = new System.Drawing.Point(-96, 244);
			this.gbxToolSpecificOptions.Name = "gbxToolSpecificOptions";
			this.gbxToolSpecificOptions.Size = new System.Drawing.Size(132, 17);
			this.gbxToolSpecificOptions.TabIndex = 99;
			this.gbxToolSpecificOptions.TabStop = false;
			this.gbxToolSpecificOptions.Text = "Tool Specific Options";
			this.gbxToolSpecificOptions.Visible = false;
			// 
			// cbxOption4
			// 
			this.cbxOption4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption4.Location = new System.Drawing.Point(16, 112);
			this.cbxOption4.Name = "cbxOption4";
			this.cbxOption4.Size = new System.Drawing.Size(272, 20);
			this.cbxOption4.TabIndex = 99;
			this.cbxOption4.Text = "ToolOption4";
			this.cbxOption4.Visible = false;
			// 
			// cbxOption5
			// 
			this.cbxOption5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption5.Location = new System.Drawing.Point(16, 136);
			this.cbxOption5.Name = "cbxOption5";
			this.cbxOption5.Size = new System.Drawing.Size(272, 20);
			this.cbxOption5.TabIndex = 100;
			this.cbxOption5.Text = "ToolOption5";
			this.cbxOption5.Visible = false;
			// 
			// cbxOption0
			// 
			this.cbxOption0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption0.Location = new System.Drawing.Point(16, 18);
			this.cbxOption0.Name = "cbxOption0";
			this.cbxOption0.Size = new System.Drawing.Size(272, 20);
			this.cbxOption0.TabIndex = 95;
			this.cbxOption0.Text = "ToolOption0";
			this.cbxOption0.Visible = false;
			// 
			// cbxOption1
			// 
			this.cbxOption1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption1.Location = new System.Drawing.Point(16, 40);
			this.cbxOption1.Name = "cbxOption1";
			this.cbxOption1.Size = new System.Drawing.Size(272, 20);
			this.cbxOption1.TabIndex = 96;
			this.cbxOption1.Text = "ToolOption1";
			this.cbxOption1.Visible = false;
			// 
			// cbxOption2
			// 
			this.cbxOption2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption2.Location = new System.Drawing.Point(16, 64);
			this.cbxOption2.Name = "cbxOption2";
			this.cbxOption2.Size = new System.Drawing.Size(272, 20);
			this.cbxOption2.TabIndex = 97;
			this.cbxOption2.Text = "ToolOption2";
			this.cbxOption2.Visible = false;
			// 
			// cbxOption3
			// 
			this.cbxOption3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbxOption3.Location = new System.Drawing.Point(16, 88);
			this.cbxOption3.Name = "cbxOption3";
			this.cbxOption3.Size = new System.Drawing.Size(272, 20);
			this.cbxOption3.TabIndex = 98;
			this.cbxOption3.Text = "ToolOption3";
			this.cbxOption3.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.btnRemove29);
			this.groupBox1.Controls.Add(this.btnSet29);
			this.groupBox1.Controls.Add(this.txt29);
			this.groupBox1.Controls.Add(this.lblEvent29);
			this.groupBox1.Controls.Add(this.btnRemove28);
			this.groupBox1.Controls.Add(this.btnSet28);
			this.groupBox1.Controls.Add(this.btnRemove27);
			this.groupBox1.Controls.Add(this.btnSet27);
			this.groupBox1.Controls.Add(this.btnRemove26);
			this.groupBox1.Controls.Add(this.btnSet26);
			this.groupBox1.Controls.Add(this.btnRemove25);
			this.groupBox1.Controls.Add(this.btnSet25);
			this.groupBox1.Controls.Add(this.txt28);
			this.groupBox1.Controls.Add(this.lblEvent28);
			this.groupBox1.Controls.Add(this.txt27);
			this.groupBox1.Controls.Add(this.lblEvent27);
			this.groupBox1.Controls.Add(this.txt26);
			this.groupBox1.Controls.Add(this.lblEvent26);
			this.groupBox1.Controls.Add(this.txt25);
			this.groupBox1.Controls.Add(this.lblEvent25);
			this.groupBox1.Controls.Add(this.btnRemove19);
			this.groupBox1.Controls.Add(this.btnSet19);
			this.groupBox1.Controls.Add(this.txt19);
			this.groupBox1.Controls.Add(this.lblEvent19);
			this.groupBox1.Controls.Add(this.btnRemove24);
			this.groupBox1.Controls.Add(this.btnSet24);
			this.groupBox1.Controls.Add(this.txt24);
			this.groupBox1.Controls.Add(this.lblEvent24);
			this.groupBox1.Controls.Add(this.btnRemove23);
			this.groupBox1.Controls.Add(this.btnSet23);
			this.groupBox1.Controls.Add(this.btnRemove22);
			this.groupBox1.Controls.Add(this.btnSet22);
			this.groupBox1.Controls.Add(this.btnRemove21);
			this.groupBox1.Controls.Add(this.btnSet21);
			this.groupBox1.Controls.Add(this.btnRemove20);
			this.groupBox1.Controls.Add(this.btnSet20);
			this.groupBox1.Controls.Add(this.txt23);
			this.groupBox1.Controls.Add(this.lblEvent23);
			this.groupBox1.Controls.Add(this.txt22);
			this.groupBox1.Controls.Add(this.lblEvent22);
			this.groupBox1.Controls.Add(this.txt21);
			this.groupBox1.Controls.Add(this.lblEvent21);
			this.groupBox1.Controls.Add(this.txt20);
			this.groupBox1.Controls.Add(this.lblEvent20);
			this.groupBox1.Controls.Add(this.btnRemove18);
			this.groupBox1.Controls.Add(this.btnSet18);
			this.groupBox1.Controls.Add(this.txt18);
			this.groupBox1.Controls.Add(this.lblEvent18);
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
			this.groupBox1.Controls.Add(this.txt13);
			this.groupBox1.Controls.Add(this.lblEvent13);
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
			this.groupBox1.Location = new System.Drawing.Point(306, 262);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(520, 602);
			this.groupBox1.TabIndex = 92;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Event Actions";
			// 
			// btnRemove29
			// 
			this.btnRemove29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove29.Location = new System.Drawing.Point(494, 573);
			this.btnRemove29.Name = "btnRemove29";
			this.btnRemove29.Size = new System.Drawing.Size(22, 18);
			this.btnRemove29.TabIndex = 119;
			this.btnRemove29.Text = "X";
			// 
			// btnSet29
			// 
			this.btnSet29.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet29.Location = new System.Drawing.Point(454, 573);
			this.btnSet29.Name = "btnSet29";
			this.btnSet29.Size = new System.Drawing.Size(40, 18);
			this.btnSet29.TabIndex = 118;
			this.btnSet29.Text = "Set";
			// 
			// txt29
			// 
			this.txt29.AllowDrop = true;
			this.txt29.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt29.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt29.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt29.Location = new System.Drawing.Point(128, 572);
			this.txt29.Name = "txt29";
			this.txt29.ReadOnly = true;
			this.txt29.Size = new System.Drawing.Size(320, 20);
			this.txt29.TabIndex = 117;
			// 
			// lblEvent29
			// 
			this.lblEvent29.Location = new System.Drawing.Point(10, 574);
			this.lblEvent29.Name = "lblEvent29";
			this.lblEvent29.Size = new System.Drawing.Size(116, 16);
			this.lblEvent29.TabIndex = 116;
			this.lblEvent29.Text = "On X2 Click";
			this.lblEvent29.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove28
			// 
			this.btnRemove28.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove28.Location = new System.Drawing.Point(494, 554);
			this.btnRemove28.Name = "btnRemove28";
			this.btnRemove28.Size = new System.Drawing.Size(22, 18);
			this.btnRemove28.TabIndex = 115;
			this.btnRemove28.Text = "X";
			// 
			// btnSet28
			// 
			this.btnSet28.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet28.Location = new System.Drawing.Point(454, 554);
			this.btnSet28.Name = "btnSet28";
			this.btnSet28.Size = new System.Drawing.Size(40, 18);
			this.btnSet28.TabIndex = 114;
			this.btnSet28.Text = "Set";
			// 
			// btnRemove27
			// 
			this.btnRemove27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove27.Location = new System.Drawing.Point(494, 535);
			this.btnRemove27.Name = "btnRemove27";
			this.btnRemove27.Size = new System.Drawing.Size(22, 18);
			this.btnRemove27.TabIndex = 113;
			this.btnRemove27.Text = "X";
			// 
			// btnSet27
			// 
			this.btnSet27.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet27.Location = new System.Drawing.Point(454, 535);
			this.btnSet27.Name = "btnSet27";
			this.btnSet27.Size = new System.Drawing.Size(40, 18);
			this.btnSet27.TabIndex = 112;
			this.btnSet27.Text = "Set";
			// 
			// btnRemove26
			// 
			this.btnRemove26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove26.Location = new System.Drawing.Point(494, 516);
			this.btnRemove26.Name = "btnRemove26";
			this.btnRemove26.Size = new System.Drawing.Size(22, 18);
			this.btnRemove26.TabIndex = 111;
			this.btnRemove26.Text = "X";
			// 
			// btnSet26
			// 
			this.btnSet26.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet26.Location = new System.Drawing.Point(454, 516);
			this.btnSet26.Name = "btnSet26";
			this.btnSet26.Size = new System.Drawing.Size(40, 18);
			this.btnSet26.TabIndex = 110;
			this.btnSet26.Text = "Set";
			// 
			// btnRemove25
			// 
			this.btnRemove25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove25.Location = new System.Drawing.Point(494, 497);
			this.btnRemove25.Name = "btnRemove25";
			this.btnRemove25.Size = new System.Drawing.Size(22, 18);
			this.btnRemove25.TabIndex = 109;
			this.btnRemove25.Text = "X";
			// 
			// btnSet25
			// 
			this.btnSet25.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet25.Location = new System.Drawing.Point(454, 497);
			this.btnSet25.Name = "btnSet25";
			this.btnSet25.Size = new System.Drawing.Size(40, 18);
			this.btnSet25.TabIndex = 108;
			this.btnSet25.Text = "Set";
			// 
			// txt28
			// 
			this.txt28.AllowDrop = true;
			this.txt28.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt28.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt28.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt28.Location = new System.Drawing.Point(128, 553);
			this.txt28.Name = "txt28";
			this.txt28.ReadOnly = true;
			this.txt28.Size = new System.Drawing.Size(320, 20);
			this.txt28.TabIndex = 107;
			// 
			// lblEvent28
			// 
			this.lblEvent28.Location = new System.Drawing.Point(10, 555);
			this.lblEvent28.Name = "lblEvent28";
			this.lblEvent28.Size = new System.Drawing.Size(116, 16);
			this.lblEvent28.TabIndex = 106;
			this.lblEvent28.Text = "On X1 Click";
			this.lblEvent28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt27
			// 
			this.txt27.AllowDrop = true;
			this.txt27.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt27.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt27.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt27.Location = new System.Drawing.Point(128, 534);
			this.txt27.Name = "txt27";
			this.txt27.ReadOnly = true;
			this.txt27.Size = new System.Drawing.Size(320, 20);
			this.txt27.TabIndex = 105;
			// 
			// lblEvent27
			// 
			this.lblEvent27.Location = new System.Drawing.Point(10, 536);
			this.lblEvent27.Name = "lblEvent27";
			this.lblEvent27.Size = new System.Drawing.Size(116, 16);
			this.lblEvent27.TabIndex = 104;
			this.lblEvent27.Text = "On RMB Click";
			this.lblEvent27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt26
			// 
			this.txt26.AllowDrop = true;
			this.txt26.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt26.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt26.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt26.Location = new System.Drawing.Point(128, 515);
			this.txt26.Name = "txt26";
			this.txt26.ReadOnly = true;
			this.txt26.Size = new System.Drawing.Size(320, 20);
			this.txt26.TabIndex = 103;
			// 
			// lblEvent26
			// 
			this.lblEvent26.Location = new System.Drawing.Point(10, 517);
			this.lblEvent26.Name = "lblEvent26";
			this.lblEvent26.Size = new System.Drawing.Size(116, 16);
			this.lblEvent26.TabIndex = 102;
			this.lblEvent26.Text = "On MMB Click";
			this.lblEvent26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt25
			// 
			this.txt25.AllowDrop = true;
			this.txt25.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt25.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt25.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt25.Location = new System.Drawing.Point(128, 496);
			this.txt25.Name = "txt25";
			this.txt25.ReadOnly = true;
			this.txt25.Size = new System.Drawing.Size(320, 20);
			this.txt25.TabIndex = 101;
			// 
			// lblEvent25
			// 
			this.lblEvent25.Location = new System.Drawing.Point(10, 498);
			this.lblEvent25.Name = "lblEvent25";
			this.lblEvent25.Size = new System.Drawing.Size(116, 16);
			this.lblEvent25.TabIndex = 100;
			this.lblEvent25.Text = "On LMB Click";
			this.lblEvent25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove19
			// 
			this.btnRemove19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove19.Location = new System.Drawing.Point(494, 136);
			this.btnRemove19.Name = "btnRemove19";
			this.btnRemove19.Size = new System.Drawing.Size(22, 18);
			this.btnRemove19.TabIndex = 99;
			this.btnRemove19.Text = "X";
			// 
			// btnSet19
			// 
			this.btnSet19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet19.Location = new System.Drawing.Point(454, 136);
			this.btnSet19.Name = "btnSet19";
			this.btnSet19.Size = new System.Drawing.Size(40, 18);
			this.btnSet19.TabIndex = 98;
			this.btnSet19.Text = "Set";
			// 
			// txt19
			// 
			this.txt19.AllowDrop = true;
			this.txt19.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt19.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt19.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt19.Location = new System.Drawing.Point(128, 135);
			this.txt19.Name = "txt19";
			this.txt19.ReadOnly = true;
			this.txt19.Size = new System.Drawing.Size(320, 20);
			this.txt19.TabIndex = 97;
			// 
			// lblEvent19
			// 
			this.lblEvent19.Location = new System.Drawing.Point(10, 137);
			this.lblEvent19.Name = "lblEvent19";
			this.lblEvent19.Size = new System.Drawing.Size(116, 16);
			this.lblEvent19.TabIndex = 96;
			this.lblEvent19.Tag = "";
			this.lblEvent19.Text = "On Exit";
			this.lblEvent19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent19, "Fired if the tool is activated and then deactivated without performing any action");
			// 
			// btnRemove24
			// 
			this.btnRemove24.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove24.Location = new System.Drawing.Point(494, 473);
			this.btnRemove24.Name = "btnRemove24";
			this.btnRemove24.Size = new System.Drawing.Size(22, 18);
			this.btnRemove24.TabIndex = 95;
			this.btnRemove24.Text = "X";
			// 
			// btnSet24
			// 
			this.btnSet24.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet24.Location = new System.Drawing.Point(454, 473);
			this.btnSet24.Name = "btnSet24";
			this.btnSet24.Size = new System.Drawing.Size(40, 18);
			this.btnSet24.TabIndex = 94;
			this.btnSet24.Text = "Set";
			// 
			// txt24
			// 
			this.txt24.AllowDrop = true;
			this.txt24.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt24.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt24.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt24.Location = new System.Drawing.Point(128, 472);
			this.txt24.Name = "txt24";
			this.txt24.ReadOnly = true;
			this.txt24.Size = new System.Drawing.Size(320, 20);
			this.txt24.TabIndex = 93;
			// 
			// lblEvent24
			// 
			this.lblEvent24.Location = new System.Drawing.Point(10, 474);
			this.lblEvent24.Name = "lblEvent24";
			this.lblEvent24.Size = new System.Drawing.Size(116, 16);
			this.lblEvent24.TabIndex = 92;
			this.lblEvent24.Text = "On X2 Up";
			this.lblEvent24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove23
			// 
			this.btnRemove23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove23.Location = new System.Drawing.Point(494, 454);
			this.btnRemove23.Name = "btnRemove23";
			this.btnRemove23.Size = new System.Drawing.Size(22, 18);
			this.btnRemove23.TabIndex = 91;
			this.btnRemove23.Text = "X";
			// 
			// btnSet23
			// 
			this.btnSet23.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet23.Location = new System.Drawing.Point(454, 454);
			this.btnSet23.Name = "btnSet23";
			this.btnSet23.Size = new System.Drawing.Size(40, 18);
			this.btnSet23.TabIndex = 90;
			this.btnSet23.Text = "Set";
			// 
			// btnRemove22
			// 
			this.btnRemove22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove22.Location = new System.Drawing.Point(494, 435);
			this.btnRemove22.Name = "btnRemove22";
			this.btnRemove22.Size = new System.Drawing.Size(22, 18);
			this.btnRemove22.TabIndex = 89;
			this.btnRemove22.Text = "X";
			// 
			// btnSet22
			// 
			this.btnSet22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet22.Location = new System.Drawing.Point(454, 435);
			this.btnSet22.Name = "btnSet22";
			this.btnSet22.Size = new System.Drawing.Size(40, 18);
			this.btnSet22.TabIndex = 88;
			this.btnSet22.Text = "Set";
			// 
			// btnRemove21
			// 
			this.btnRemove21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove21.Location = new System.Drawing.Point(494, 416);
			this.btnRemove21.Name = "btnRemove21";
			this.btnRemove21.Size = new System.Drawing.Size(22, 18);
			this.btnRemove21.TabIndex = 87;
			this.btnRemove21.Text = "X";
			// 
			// btnSet21
			// 
			this.btnSet21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet21.Location = new System.Drawing.Point(454, 416);
			this.btnSet21.Name = "btnSet21";
			this.btnSet21.Size = new System.Drawing.Size(40, 18);
			this.btnSet21.TabIndex = 86;
			this.btnSet21.Text = "Set";
			// 
			// btnRemove20
			// 
			this.btnRemove20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove20.Location = new System.Drawing.Point(494, 397);
			this.btnRemove20.Name = "btnRemove20";
			this.btnRemove20.Size = new System.Drawing.Size(22, 18);
			this.btnRemove20.TabIndex = 85;
			this.btnRemove20.Text = "X";
			// 
			// btnSet20
			// 
			this.btnSet20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet20.Location = new System.Drawing.Point(454, 397);
			this.btnSet20.Name = "btnSet20";
			this.btnSet20.Size = new System.Drawing.Size(40, 18);
			this.btnSet20.TabIndex = 84;
			this.btnSet20.Text = "Set";
			// 
			// txt23
			// 
			this.txt23.AllowDrop = true;
			this.txt23.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt23.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt23.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt23.Location = new System.Drawing.Point(128, 453);
			this.txt23.Name = "txt23";
			this.txt23.ReadOnly = true;
			this.txt23.Size = new System.Drawing.Size(320, 20);
			this.txt23.TabIndex = 83;
			// 
			// lblEvent23
			// 
			this.lblEvent23.Location = new System.Drawing.Point(10, 455);
			this.lblEvent23.Name = "lblEvent23";
			this.lblEvent23.Size = new System.Drawing.Size(116, 16);
			this.lblEvent23.TabIndex = 82;
			this.lblEvent23.Text = "On X1 Up";
			this.lblEvent23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt22
			// 
			this.txt22.AllowDrop = true;
			this.txt22.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt22.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt22.Location = new System.Drawing.Point(128, 434);
			this.txt22.Name = "txt22";
			this.txt22.ReadOnly = true;
			this.txt22.Size = new System.Drawing.Size(320, 20);
			this.txt22.TabIndex = 81;
			// 
			// lblEvent22
			// 
			this.lblEvent22.Location = new System.Drawing.Point(10, 436);
			this.lblEvent22.Name = "lblEvent22";
			this.lblEvent22.Size = new System.Drawing.Size(116, 16);
			this.lblEvent22.TabIndex = 80;
			this.lblEvent22.Text = "On RMB Up";
			this.lblEvent22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt21
			// 
			this.txt21.AllowDrop = true;
			this.txt21.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt21.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt21.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt21.Location = new System.Drawing.Point(128, 415);
			this.txt21.Name = "txt21";
			this.txt21.ReadOnly = true;
			this.txt21.Size = new System.Drawing.Size(320, 20);
			this.txt21.TabIndex = 79;
			// 
			// lblEvent21
			// 
			this.lblEvent21.Location = new System.Drawing.Point(10, 417);
			this.lblEvent21.Name = "lblEvent21";
			this.lblEvent21.Size = new System.Drawing.Size(116, 16);
			this.lblEvent21.TabIndex = 78;
			this.lblEvent21.Text = "On MMB Up";
			this.lblEvent21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt20
			// 
			this.txt20.AllowDrop = true;
			this.txt20.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt20.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt20.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt20.Location = new System.Drawing.Point(128, 396);
			this.txt20.Name = "txt20";
			this.txt20.ReadOnly = true;
			this.txt20.Size = new System.Drawing.Size(320, 20);
			this.txt20.TabIndex = 77;
			// 
			// lblEvent20
			// 
			this.lblEvent20.Location = new System.Drawing.Point(10, 398);
			this.lblEvent20.Name = "lblEvent20";
			this.lblEvent20.Size = new System.Drawing.Size(116, 16);
			this.lblEvent20.TabIndex = 76;
			this.lblEvent20.Text = "On LMB Up";
			this.lblEvent20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove18
			// 
			this.btnRemove18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove18.Location = new System.Drawing.Point(494, 117);
			this.btnRemove18.Name = "btnRemove18";
			this.btnRemove18.Size = new System.Drawing.Size(22, 18);
			this.btnRemove18.TabIndex = 75;
			this.btnRemove18.Text = "X";
			// 
			// btnSet18
			// 
			this.btnSet18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet18.Location = new System.Drawing.Point(454, 117);
			this.btnSet18.Name = "btnSet18";
			this.btnSet18.Size = new System.Drawing.Size(40, 18);
			this.btnSet18.TabIndex = 74;
			this.btnSet18.Text = "Set";
			// 
			// txt18
			// 
			this.txt18.AllowDrop = true;
			this.txt18.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt18.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt18.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt18.Location = new System.Drawing.Point(128, 116);
			this.txt18.Name = "txt18";
			this.txt18.ReadOnly = true;
			this.txt18.Size = new System.Drawing.Size(320, 20);
			this.txt18.TabIndex = 73;
			// 
			// lblEvent18
			// 
			this.lblEvent18.Location = new System.Drawing.Point(10, 118);
			this.lblEvent18.Name = "lblEvent18";
			this.lblEvent18.Size = new System.Drawing.Size(116, 16);
			this.lblEvent18.TabIndex = 72;
			this.lblEvent18.Tag = "";
			this.lblEvent18.Text = "On Delayed";
			this.lblEvent18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent18, "Fired if the tool is activated and then deactivated without performing any action");
			// 
			// btnRemove17
			// 
			this.btnRemove17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove17.Location = new System.Drawing.Point(494, 98);
			this.btnRemove17.Name = "btnRemove17";
			this.btnRemove17.Size = new System.Drawing.Size(22, 18);
			this.btnRemove17.TabIndex = 71;
			this.btnRemove17.Text = "X";
			// 
			// btnSet17
			// 
			this.btnSet17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet17.Location = new System.Drawing.Point(454, 98);
			this.btnSet17.Name = "btnSet17";
			this.btnSet17.Size = new System.Drawing.Size(40, 18);
			this.btnSet17.TabIndex = 70;
			this.btnSet17.Text = "Set";
			// 
			// txt17
			// 
			this.txt17.AllowDrop = true;
			this.txt17.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt17.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt17.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt17.Location = new System.Drawing.Point(128, 97);
			this.txt17.Name = "txt17";
			this.txt17.ReadOnly = true;
			this.txt17.Size = new System.Drawing.Size(320, 20);
			this.txt17.TabIndex = 69;
			// 
			// lblEvent17
			// 
			this.lblEvent17.Location = new System.Drawing.Point(10, 99);
			this.lblEvent17.Name = "lblEvent17";
			this.lblEvent17.Size = new System.Drawing.Size(116, 16);
			this.lblEvent17.TabIndex = 68;
			this.lblEvent17.Tag = "";
			this.lblEvent17.Text = "On Tapped";
			this.lblEvent17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent17, "Fired if the tool is activated and then deactivated without performing any action");
			// 
			// btnRemove16
			// 
			this.btnRemove16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove16.Location = new System.Drawing.Point(494, 36);
			this.btnRemove16.Name = "btnRemove16";
			this.btnRemove16.Size = new System.Drawing.Size(22, 18);
			this.btnRemove16.TabIndex = 67;
			this.btnRemove16.Text = "X";
			// 
			// btnSet16
			// 
			this.btnSet16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet16.Location = new System.Drawing.Point(454, 36);
			this.btnSet16.Name = "btnSet16";
			this.btnSet16.Size = new System.Drawing.Size(40, 18);
			this.btnSet16.TabIndex = 66;
			this.btnSet16.Text = "Set";
			// 
			// btnRemove15
			// 
			this.btnRemove15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove15.Location = new System.Drawing.Point(494, 17);
			this.btnRemove15.Name = "btnRemove15";
			this.btnRemove15.Size = new System.Drawing.Size(22, 18);
			this.btnRemove15.TabIndex = 65;
			this.btnRemove15.Text = "X";
			// 
			// btnSet15
			// 
			this.btnSet15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet15.Location = new System.Drawing.Point(454, 17);
			this.btnSet15.Name = "btnSet15";
			this.btnSet15.Size = new System.Drawing.Size(40, 18);
			this.btnSet15.TabIndex = 64;
			this.btnSet15.Text = "Set";
			// 
			// txt16
			// 
			this.txt16.AllowDrop = true;
			this.txt16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt16.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt16.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt16.Location = new System.Drawing.Point(128, 35);
			this.txt16.Name = "txt16";
			this.txt16.ReadOnly = true;
			this.txt16.Size = new System.Drawing.Size(320, 20);
			this.txt16.TabIndex = 63;
			// 
			// lblEvent16
			// 
			this.lblEvent16.Location = new System.Drawing.Point(10, 37);
			this.lblEvent16.Name = "lblEvent16";
			this.lblEvent16.Size = new System.Drawing.Size(116, 16);
			this.lblEvent16.TabIndex = 62;
			this.lblEvent16.Tag = "";
			this.lblEvent16.Text = "On WMB Down";
			this.lblEvent16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent16, "Mouse wheel scrolls down");
			// 
			// txt15
			// 
			this.txt15.AllowDrop = true;
			this.txt15.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt15.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt15.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt15.Location = new System.Drawing.Point(128, 16);
			this.txt15.Name = "txt15";
			this.txt15.ReadOnly = true;
			this.txt15.Size = new System.Drawing.Size(320, 20);
			this.txt15.TabIndex = 61;
			// 
			// lblEvent15
			// 
			this.lblEvent15.Location = new System.Drawing.Point(10, 18);
			this.lblEvent15.Name = "lblEvent15";
			this.lblEvent15.Size = new System.Drawing.Size(116, 16);
			this.lblEvent15.TabIndex = 60;
			this.lblEvent15.Text = "On WMB Up";
			this.lblEvent15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent15, "Mouse wheel scrolls up");
			// 
			// btnRemove13
			// 
			this.btnRemove13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove13.Location = new System.Drawing.Point(494, 254);
			this.btnRemove13.Name = "btnRemove13";
			this.btnRemove13.Size = new System.Drawing.Size(22, 18);
			this.btnRemove13.TabIndex = 59;
			this.btnRemove13.Text = "X";
			// 
			// btnSet13
			// 
			this.btnSet13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet13.Location = new System.Drawing.Point(454, 254);
			this.btnSet13.Name = "btnSet13";
			this.btnSet13.Size = new System.Drawing.Size(40, 18);
			this.btnSet13.TabIndex = 58;
			this.btnSet13.Text = "Set";
			// 
			// txt13
			// 
			this.txt13.AllowDrop = true;
			this.txt13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt13.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt13.Location = new System.Drawing.Point(128, 253);
			this.txt13.Name = "txt13";
			this.txt13.ReadOnly = true;
			this.txt13.Size = new System.Drawing.Size(320, 20);
			this.txt13.TabIndex = 55;
			// 
			// lblEvent13
			// 
			this.lblEvent13.Location = new System.Drawing.Point(10, 255);
			this.lblEvent13.Name = "lblEvent13";
			this.lblEvent13.Size = new System.Drawing.Size(116, 16);
			this.lblEvent13.TabIndex = 54;
			this.lblEvent13.Text = "On LMB+MMB Down";
			this.lblEvent13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove14
			// 
			this.btnRemove14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove14.Location = new System.Drawing.Point(494, 273);
			this.btnRemove14.Name = "btnRemove14";
			this.btnRemove14.Size = new System.Drawing.Size(22, 18);
			this.btnRemove14.TabIndex = 51;
			this.btnRemove14.Text = "X";
			// 
			// btnSet14
			// 
			this.btnSet14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet14.Location = new System.Drawing.Point(454, 273);
			this.btnSet14.Name = "btnSet14";
			this.btnSet14.Size = new System.Drawing.Size(40, 18);
			this.btnSet14.TabIndex = 50;
			this.btnSet14.Text = "Set";
			// 
			// txt14
			// 
			this.txt14.AllowDrop = true;
			this.txt14.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt14.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt14.Location = new System.Drawing.Point(128, 272);
			this.txt14.Name = "txt14";
			this.txt14.ReadOnly = true;
			this.txt14.Size = new System.Drawing.Size(320, 20);
			this.txt14.TabIndex = 49;
			// 
			// lblEvent14
			// 
			this.lblEvent14.Location = new System.Drawing.Point(10, 274);
			this.lblEvent14.Name = "lblEvent14";
			this.lblEvent14.Size = new System.Drawing.Size(116, 16);
			this.lblEvent14.TabIndex = 48;
			this.lblEvent14.Text = "On RMB+MMB Down";
			this.lblEvent14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove11
			// 
			this.btnRemove11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove11.Location = new System.Drawing.Point(494, 373);
			this.btnRemove11.Name = "btnRemove11";
			this.btnRemove11.Size = new System.Drawing.Size(22, 18);
			this.btnRemove11.TabIndex = 47;
			this.btnRemove11.Text = "X";
			// 
			// btnSet11
			// 
			this.btnSet11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet11.Location = new System.Drawing.Point(454, 373);
			this.btnSet11.Name = "btnSet11";
			this.btnSet11.Size = new System.Drawing.Size(40, 18);
			this.btnSet11.TabIndex = 46;
			this.btnSet11.Text = "Set";
			// 
			// btnRemove10
			// 
			this.btnRemove10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove10.Location = new System.Drawing.Point(494, 354);
			this.btnRemove10.Name = "btnRemove10";
			this.btnRemove10.Size = new System.Drawing.Size(22, 18);
			this.btnRemove10.TabIndex = 45;
			this.btnRemove10.Text = "X";
			// 
			// btnSet10
			// 
			this.btnSet10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet10.Location = new System.Drawing.Point(454, 354);
			this.btnSet10.Name = "btnSet10";
			this.btnSet10.Size = new System.Drawing.Size(40, 18);
			this.btnSet10.TabIndex = 44;
			this.btnSet10.Text = "Set";
			// 
			// btnRemove9
			// 
			this.btnRemove9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove9.Location = new System.Drawing.Point(494, 335);
			this.btnRemove9.Name = "btnRemove9";
			this.btnRemove9.Size = new System.Drawing.Size(22, 18);
			this.btnRemove9.TabIndex = 43;
			this.btnRemove9.Text = "X";
			// 
			// btnSet9
			// 
			this.btnSet9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet9.Location = new System.Drawing.Point(454, 335);
			this.btnSet9.Name = "btnSet9";
			this.btnSet9.Size = new System.Drawing.Size(40, 18);
			this.btnSet9.TabIndex = 42;
			this.btnSet9.Text = "Set";
			// 
			// btnRemove8
			// 
			this.btnRemove8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove8.Location = new System.Drawing.Point(494, 316);
			this.btnRemove8.Name = "btnRemove8";
			this.btnRemove8.Size = new System.Drawing.Size(22, 18);
			this.btnRemove8.TabIndex = 41;
			this.btnRemove8.Text = "X";
			// 
			// btnSet8
			// 
			this.btnSet8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet8.Location = new System.Drawing.Point(454, 316);
			this.btnSet8.Name = "btnSet8";
			this.btnSet8.Size = new System.Drawing.Size(40, 18);
			this.btnSet8.TabIndex = 40;
			this.btnSet8.Text = "Set";
			// 
			// btnRemove7
			// 
			this.btnRemove7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove7.Location = new System.Drawing.Point(494, 297);
			this.btnRemove7.Name = "btnRemove7";
			this.btnRemove7.Size = new System.Drawing.Size(22, 18);
			this.btnRemove7.TabIndex = 39;
			this.btnRemove7.Text = "X";
			// 
			// btnSet7
			// 
			this.btnSet7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet7.Location = new System.Drawing.Point(454, 297);
			this.btnSet7.Name = "btnSet7";
			this.btnSet7.Size = new System.Drawing.Size(40, 18);
			this.btnSet7.TabIndex = 38;
			this.btnSet7.Text = "Set";
			// 
			// btnRemove6
			// 
			this.btnRemove6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove6.Location = new System.Drawing.Point(494, 236);
			this.btnRemove6.Name = "btnRemove6";
			this.btnRemove6.Size = new System.Drawing.Size(22, 18);
			this.btnRemove6.TabIndex = 37;
			this.btnRemove6.Text = "X";
			// 
			// btnSet6
			// 
			this.btnSet6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet6.Location = new System.Drawing.Point(454, 236);
			this.btnSet6.Name = "btnSet6";
			this.btnSet6.Size = new System.Drawing.Size(40, 18);
			this.btnSet6.TabIndex = 36;
			this.btnSet6.Text = "Set";
			// 
			// txt11
			// 
			this.txt11.AllowDrop = true;
			this.txt11.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt11.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt11.Location = new System.Drawing.Point(128, 372);
			this.txt11.Name = "txt11";
			this.txt11.ReadOnly = true;
			this.txt11.Size = new System.Drawing.Size(320, 20);
			this.txt11.TabIndex = 35;
			// 
			// lblEvent11
			// 
			this.lblEvent11.Location = new System.Drawing.Point(10, 374);
			this.lblEvent11.Name = "lblEvent11";
			this.lblEvent11.Size = new System.Drawing.Size(116, 16);
			this.lblEvent11.TabIndex = 34;
			this.lblEvent11.Text = "On X2 Move";
			this.lblEvent11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt10
			// 
			this.txt10.AllowDrop = true;
			this.txt10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt10.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt10.Location = new System.Drawing.Point(128, 353);
			this.txt10.Name = "txt10";
			this.txt10.ReadOnly = true;
			this.txt10.Size = new System.Drawing.Size(320, 20);
			this.txt10.TabIndex = 33;
			// 
			// lblEvent10
			// 
			this.lblEvent10.Location = new System.Drawing.Point(10, 355);
			this.lblEvent10.Name = "lblEvent10";
			this.lblEvent10.Size = new System.Drawing.Size(116, 16);
			this.lblEvent10.TabIndex = 32;
			this.lblEvent10.Text = "On X1 Move";
			this.lblEvent10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt9
			// 
			this.txt9.AllowDrop = true;
			this.txt9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt9.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt9.Location = new System.Drawing.Point(128, 334);
			this.txt9.Name = "txt9";
			this.txt9.ReadOnly = true;
			this.txt9.Size = new System.Drawing.Size(320, 20);
			this.txt9.TabIndex = 31;
			// 
			// lblEvent9
			// 
			this.lblEvent9.Location = new System.Drawing.Point(10, 336);
			this.lblEvent9.Name = "lblEvent9";
			this.lblEvent9.Size = new System.Drawing.Size(116, 16);
			this.lblEvent9.TabIndex = 30;
			this.lblEvent9.Text = "On RMB Move";
			this.lblEvent9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt8
			// 
			this.txt8.AllowDrop = true;
			this.txt8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt8.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt8.Location = new System.Drawing.Point(128, 315);
			this.txt8.Name = "txt8";
			this.txt8.ReadOnly = true;
			this.txt8.Size = new System.Drawing.Size(320, 20);
			this.txt8.TabIndex = 29;
			// 
			// lblEvent8
			// 
			this.lblEvent8.Location = new System.Drawing.Point(10, 317);
			this.lblEvent8.Name = "lblEvent8";
			this.lblEvent8.Size = new System.Drawing.Size(116, 16);
			this.lblEvent8.TabIndex = 28;
			this.lblEvent8.Text = "On MMB Move";
			this.lblEvent8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt7
			// 
			this.txt7.AllowDrop = true;
			this.txt7.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt7.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt7.Location = new System.Drawing.Point(128, 296);
			this.txt7.Name = "txt7";
			this.txt7.ReadOnly = true;
			this.txt7.Size = new System.Drawing.Size(320, 20);
			this.txt7.TabIndex = 27;
			// 
			// lblEvent7
			// 
			this.lblEvent7.Location = new System.Drawing.Point(10, 298);
			this.lblEvent7.Name = "lblEvent7";
			this.lblEvent7.Size = new System.Drawing.Size(116, 16);
			this.lblEvent7.TabIndex = 26;
			this.lblEvent7.Text = "On LMB Move";
			this.lblEvent7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt6
			// 
			this.txt6.AllowDrop = true;
			this.txt6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt6.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt6.Location = new System.Drawing.Point(128, 235);
			this.txt6.Name = "txt6";
			this.txt6.ReadOnly = true;
			this.txt6.Size = new System.Drawing.Size(320, 20);
			this.txt6.TabIndex = 25;
			// 
			// lblEvent6
			// 
			this.lblEvent6.Location = new System.Drawing.Point(10, 237);
			this.lblEvent6.Name = "lblEvent6";
			this.lblEvent6.Size = new System.Drawing.Size(116, 16);
			this.lblEvent6.TabIndex = 24;
			this.lblEvent6.Text = "On X2 Down";
			this.lblEvent6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnRemove5
			// 
			this.btnRemove5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove5.Location = new System.Drawing.Point(494, 217);
			this.btnRemove5.Name = "btnRemove5";
			this.btnRemove5.Size = new System.Drawing.Size(22, 18);
			this.btnRemove5.TabIndex = 23;
			this.btnRemove5.Text = "X";
			// 
			// btnSet5
			// 
			this.btnSet5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet5.Location = new System.Drawing.Point(454, 217);
			this.btnSet5.Name = "btnSet5";
			this.btnSet5.Size = new System.Drawing.Size(40, 18);
			this.btnSet5.TabIndex = 22;
			this.btnSet5.Text = "Set";
			// 
			// btnRemove4
			// 
			this.btnRemove4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove4.Location = new System.Drawing.Point(494, 198);
			this.btnRemove4.Name = "btnRemove4";
			this.btnRemove4.Size = new System.Drawing.Size(22, 18);
			this.btnRemove4.TabIndex = 21;
			this.btnRemove4.Text = "X";
			// 
			// btnSet4
			// 
			this.btnSet4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet4.Location = new System.Drawing.Point(454, 198);
			this.btnSet4.Name = "btnSet4";
			this.btnSet4.Size = new System.Drawing.Size(40, 18);
			this.btnSet4.TabIndex = 20;
			this.btnSet4.Text = "Set";
			// 
			// btnRemove3
			// 
			this.btnRemove3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove3.Location = new System.Drawing.Point(494, 179);
			this.btnRemove3.Name = "btnRemove3";
			this.btnRemove3.Size = new System.Drawing.Size(22, 18);
			this.btnRemove3.TabIndex = 19;
			this.btnRemove3.Text = "X";
			// 
			// btnSet3
			// 
			this.btnSet3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet3.Location = new System.Drawing.Point(454, 179);
			this.btnSet3.Name = "btnSet3";
			this.btnSet3.Size = new System.Drawing.Size(40, 18);
			this.btnSet3.TabIndex = 18;
			this.btnSet3.Text = "Set";
			// 
			// btnRemove2
			// 
			this.btnRemove2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove2.Location = new System.Drawing.Point(494, 160);
			this.btnRemove2.Name = "btnRemove2";
			this.btnRemove2.Size = new System.Drawing.Size(22, 18);
			this.btnRemove2.TabIndex = 17;
			this.btnRemove2.Text = "X";
			// 
			// btnSet2
			// 
			this.btnSet2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet2.Location = new System.Drawing.Point(454, 160);
			this.btnSet2.Name = "btnSet2";
			this.btnSet2.Size = new System.Drawing.Size(40, 18);
			this.btnSet2.TabIndex = 16;
			this.btnSet2.Text = "Set";
			// 
			// btnRemove1
			// 
			this.btnRemove1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove1.Location = new System.Drawing.Point(494, 79);
			this.btnRemove1.Name = "btnRemove1";
			this.btnRemove1.Size = new System.Drawing.Size(22, 18);
			this.btnRemove1.TabIndex = 15;
			this.btnRemove1.Text = "X";
			// 
			// btnSet1
			// 
			this.btnSet1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet1.Location = new System.Drawing.Point(454, 79);
			this.btnSet1.Name = "btnSet1";
			this.btnSet1.Size = new System.Drawing.Size(40, 18);
			this.btnSet1.TabIndex = 14;
			this.btnSet1.Text = "Set";
			// 
			// btnRemove0
			// 
			this.btnRemove0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemove0.Location = new System.Drawing.Point(494, 60);
			this.btnRemove0.Name = "btnRemove0";
			this.btnRemove0.Size = new System.Drawing.Size(22, 18);
			this.btnRemove0.TabIndex = 13;
			this.btnRemove0.Text = "X";
			// 
			// btnSet0
			// 
			this.btnSet0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSet0.Location = new System.Drawing.Point(454, 60);
			this.btnSet0.Name = "btnSet0";
			this.btnSet0.Size = new System.Drawing.Size(40, 18);
			this.btnSet0.TabIndex = 12;
			this.btnSet0.Text = "Set";
			// 
			// txt5
			// 
			this.txt5.AllowDrop = true;
			this.txt5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt5.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt5.Location = new System.Drawing.Point(128, 216);
			this.txt5.Name = "txt5";
			this.txt5.ReadOnly = true;
			this.txt5.Size = new System.Drawing.Size(320, 20);
			this.txt5.TabIndex = 11;
			// 
			// lblEvent5
			// 
			this.lblEvent5.Location = new System.Drawing.Point(10, 218);
			this.lblEvent5.Name = "lblEvent5";
			this.lblEvent5.Size = new System.Drawing.Size(116, 16);
			this.lblEvent5.TabIndex = 10;
			this.lblEvent5.Text = "On X1 Down";
			this.lblEvent5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt4
			// 
			this.txt4.AllowDrop = true;
			this.txt4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt4.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt4.Location = new System.Drawing.Point(128, 197);
			this.txt4.Name = "txt4";
			this.txt4.ReadOnly = true;
			this.txt4.Size = new System.Drawing.Size(320, 20);
			this.txt4.TabIndex = 9;
			// 
			// lblEvent4
			// 
			this.lblEvent4.Location = new System.Drawing.Point(10, 199);
			this.lblEvent4.Name = "lblEvent4";
			this.lblEvent4.Size = new System.Drawing.Size(116, 16);
			this.lblEvent4.TabIndex = 8;
			this.lblEvent4.Text = "On RMB Down";
			this.lblEvent4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt3
			// 
			this.txt3.AllowDrop = true;
			this.txt3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt3.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt3.Location = new System.Drawing.Point(128, 178);
			this.txt3.Name = "txt3";
			this.txt3.ReadOnly = true;
			this.txt3.Size = new System.Drawing.Size(320, 20);
			this.txt3.TabIndex = 7;
			// 
			// lblEvent3
			// 
			this.lblEvent3.Location = new System.Drawing.Point(10, 180);
			this.lblEvent3.Name = "lblEvent3";
			this.lblEvent3.Size = new System.Drawing.Size(116, 16);
			this.lblEvent3.TabIndex = 6;
			this.lblEvent3.Text = "On MMB Down";
			this.lblEvent3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt2
			// 
			this.txt2.AllowDrop = true;
			this.txt2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt2.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt2.Location = new System.Drawing.Point(128, 159);
			this.txt2.Name = "txt2";
			this.txt2.ReadOnly = true;
			this.txt2.Size = new System.Drawing.Size(320, 20);
			this.txt2.TabIndex = 5;
			// 
			// lblEvent2
			// 
			this.lblEvent2.Location = new System.Drawing.Point(10, 161);
			this.lblEvent2.Name = "lblEvent2";
			this.lblEvent2.Size = new System.Drawing.Size(116, 16);
			this.lblEvent2.TabIndex = 4;
			this.lblEvent2.Text = "On LMB Down";
			this.lblEvent2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt1
			// 
			this.txt1.AllowDrop = true;
			this.txt1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt1.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt1.Location = new System.Drawing.Point(128, 78);
			this.txt1.Name = "txt1";
			this.txt1.ReadOnly = true;
			this.txt1.Size = new System.Drawing.Size(320, 20);
			this.txt1.TabIndex = 3;
			// 
			// lblEvent1
			// 
			this.lblEvent1.Location = new System.Drawing.Point(10, 80);
			this.lblEvent1.Name = "lblEvent1";
			this.lblEvent1.Size = new System.Drawing.Size(116, 16);
			this.lblEvent1.TabIndex = 2;
			this.lblEvent1.Tag = "";
			this.lblEvent1.Text = "On Activated";
			this.lblEvent1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txt0
			// 
			this.txt0.AllowDrop = true;
			this.txt0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txt0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txt0.Cursor = System.Windows.Forms.Cursors.Default;
			this.txt0.Location = new System.Drawing.Point(128, 59);
			this.txt0.Name = "txt0";
			this.txt0.ReadOnly = true;
			this.txt0.Size = new System.Drawing.Size(320, 20);
			this.txt0.TabIndex = 1;
			// 
			// lblEvent0
			// 
			this.lblEvent0.Location = new System.Drawing.Point(10, 61);
			this.lblEvent0.Name = "lblEvent0";
			this.lblEvent0.Size = new System.Drawing.Size(116, 16);
			this.lblEvent0.TabIndex = 0;
			this.lblEvent0.Text = "Redirect";
			this.lblEvent0.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip1.SetToolTip(this.lblEvent0, "Fired When try to activate with Redirect Hotkeys(Default: Caps Lock) Down");
			// 
			// listViewTools
			// 
			this.listViewTools.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewTools.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3,
            this.columnHeader2});
			this.listViewTools.FullRowSelect = true;
			this.listViewTools.GridLines = true;
			this.listViewTools.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewTools.HideSelection = false;
			this.listViewTools.Location = new System.Drawing.Point(250, 169);
			this.listViewTools.MultiSelect = false;
			this.listViewTools.Name = "listViewTools";
			this.listViewTools.Size = new System.Drawing.Size(59, 48);
			this.listViewTools.TabIndex = 7;
			this.listViewTools.UseCompatibleStateImageBehavior = false;
			this.listViewTools.View = System.Windows.Forms.View.Details;
			this.listViewTools.Visible = false;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "StreamLine Engine Tools";
			this.columnHeader1.Width = 154;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Type";
			this.columnHeader3.Width = 71;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Hot Keys";
			this.columnHeader2.Width = 62;
			// 
			// txtToolDescription
			// 
			this.txtToolDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtToolDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtToolDescription.Location = new System.Drawing.Point(306, 1);
			this.txtToolDescription.Multiline = true;
			this.txtToolDescription.Name = "txtToolDescription";
			this.txtToolDescription.ReadOnly = true;
			this.txtToolDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtToolDescription.Size = new System.Drawing.Size(519, 61);
			this.txtToolDescription.TabIndex = 91;
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(424, 8);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(75, 23);
			this.btnExport.TabIndex = 4;
			this.btnExport.Text = "Export";
			this.btnExport.Visible = false;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnReset
			// 
			this.btnReset.Location = new System.Drawing.Point(16, 8);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(104, 23);
			this.btnReset.TabIndex = 6;
			this.btnReset.Text = "Reset All";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(504, 8);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 23);
			this.btnImport.TabIndex = 7;
			this.btnImport.Text = "Import";
			this.btnImport.Visible = false;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnResetSelected
			// 
			this.btnResetSelected.Location = new System.Drawing.Point(128, 8);
			this.btnResetSelected.Name = "btnResetSelected";
			this.btnResetSelected.Size = new System.Drawing.Size(104, 23);
			this.btnResetSelected.TabIndex = 8;
			this.btnResetSelected.Text = "Reset Selected";
			this.btnResetSelected.Click += new System.EventHandler(this.btnResetSelected_Click);
			// 
			// btnPaste
			// 
			this.btnPaste.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnPaste.Location = new System.Drawing.Point(334, 8);
			this.btnPaste.Name = "btnPaste";
			this.btnPaste.Size = new System.Drawing.Size(56, 23);
			this.btnPaste.TabIndex = 10;
			this.btnPaste.Text = "Paste";
			this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Location = new System.Drawing.Point(272, 8);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(56, 23);
			this.btnCopy.TabIndex = 9;
			this.btnCopy.Text = "Copy";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// imageListGroup24
			// 
			this.imageListGroup24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup24.ImageStream")));
			this.imageListGroup24.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListGroup24.Images.SetKeyName(0, "");
			this.imageListGroup24.Images.SetKeyName(1, "characterRoot.gif");
			this.imageListGroup24.Images.SetKeyName(2, "forthNode.gif");
			this.imageListGroup24.Images.SetKeyName(3, "characterNameSelected.gif");
			this.imageListGroup24.Images.SetKeyName(4, "characterRoo2.gif");
			this.imageListGroup24.Images.SetKeyName(5, "characterName2.gif");
			this.imageListGroup24.Images.SetKeyName(6, "characterNameSelected2.gif");
			// 
			// imageListGroup32
			// 
			this.imageListGroup32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup32.ImageStream")));
			this.imageListGroup32.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListGroup32.Images.SetKeyName(0, "");
			this.imageListGroup32.Images.SetKeyName(1, "characterRoot.gif");
			this.imageListGroup32.Images.SetKeyName(2, "forthNode.gif");
			this.imageListGroup32.Images.SetKeyName(3, "characterNameSelected.gif");
			this.imageListGroup32.Images.SetKeyName(4, "characterRoo2.gif");
			this.imageListGroup32.Images.SetKeyName(5, "characterName2.gif");
			this.imageListGroup32.Images.SetKeyName(6, "characterNameSelected2.gif");
			// 
			// imageListGroup48
			// 
			this.imageListGroup48.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListGroup48.ImageStream")));
			this.imageListGroup48.TransparentColor = System.Drawing.Color.Transparent;
			this.imageListGroup48.Images.SetKeyName(0, "");
			this.imageListGroup48.Images.SetKeyName(1, "characterRoot.gif");
			this.imageListGroup48.Images.SetKeyName(2, "forthNode.gif");
			this.imageListGroup48.Images.SetKeyName(3, "characterNameSelected.gif");
			this.imageListGroup48.Images.SetKeyName(4, "characterRoo2.gif");
			this.imageListGroup48.Images.SetKeyName(5, "characterName2.gif");
			this.imageListGroup48.Images.SetKeyName(6, "characterNameSelected2.gif");
			// 
			// StreamLineToolsCustomizeForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(840, 925);
			this.ControlBox = false;
			this.Controls.Add(this.btnPaste);
			this.Controls.Add(this.btnCopy);
			this.Controls.Add(this.btnResetSelected);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Name = "StreamLineToolsCustomizeForm";
			this.Text = "Customize Modeling StreamLine Engine Tools";
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.contextMenuStripTreeView.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.gbxMouseRemap.ResumeLayout(false);
			this.gbxCommonOptions.ResumeLayout(false);
			this.gbxToolSpecificOptions.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Virtual hook with an empty body, for subclasses to react after a hotkey change.
		/// </summary>
		public virtual void OnHotKeyChanged() {
		}

		#region "Events"
		/// <summary>
		/// Walks the control tree depth-first. TextBox, ListView, Button, CheckBox and ComboBox are
		/// skipped so they keep their own mouse behaviour, but their children are still visited.
		/// </summary>
		private void ShiftFocus(Control control) {
			foreach(Control child in control.Controls) {
				if(!(child is System.Windows.Forms.TextBox) && !(child is ListView) && !(child is Button) && !(child is CheckBox) && !(child is ComboBox)) {
					child.MouseDown += new MouseEventHandler(this.ControlMouseDown);
				}
				this.ShiftFocus(child);
			}
		}
		/// <summary>
		/// Enter ends editing by moving focus to panel1, the same effect as clicking elsewhere.
		/// </summary>
		private void txtToolName_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.Return || e.KeyCode == Keys.Enter) {
				this.panel1.Focus();
			}
		}
		/// <summary>
		/// Filtering of the typed characters is handed to AnimationStorer.HandleKeyInputForNaming,
		/// which receives the event args.
		/// </summary>
		private void txtToolName_KeyPress(object sender, KeyPressEventArgs e) {
			AnimationStorer.HandleKeyInputForNaming(e);
		}
		/// <summary>
		/// Acts only while the name box has focus, so clicks elsewhere never steal focus from other
		/// controls.
		/// </summary>
		private void ControlMouseDown(object sender, MouseEventArgs e) {
			if(this.txtToolName.Focused) {
				this.panel1.Focus();
			}
		}
		/// <summary>
		/// Linear reference-equality search over the 6 boxes; it returns false for null or for a
		/// TextBox not in the array.
		/// </summary>
		protected bool IsMBFunctionTextBox(System.Windows.Forms.TextBox txt) {
			foreach(System.Windows.Forms.TextBox txtEvent in this.txtMBFunctions) {
				if(txtEvent == txt) {
					return true;
				}
			}
			return false;
		}
		protected bool IsEventTextBox(System.Windows.Forms.TextBox txt) {
			foreach(System.Windows.Forms.TextBox txtEvent in this.txtTools) {
				if(txtEvent == txt) {
					return true;
				}
			}
			return false;
		}
		#region "Drag Drop Events For TextBox of MB Fs"
		/// <summary>
		/// A left-button move over a non-empty box starts a drag whose data is the TextBox itself,
		/// so DragEnter can fetch it by type. Empty rows cannot be dragged.
		/// </summary>
		private void txtMBFunction_MouseMove(object sender, MouseEventArgs e) {
			if(e.Button == MouseButtons.Left) {
				if(((System.Windows.Forms.TextBox)sender).Text != null && ((System.Windows.Forms.TextBox)sender).Text != string.Empty) {
					(sender as Control).DoDragDrop((Control)sender, DragDropEffects.Move);
				}
			}
		}
		/// <summary>
		/// Accepts only a drop from a different mouse-function box. Dropping on the source row
		/// gives None, and data that is not a TextBox leaves Effect unchanged.
		/// </summary>
		private void txtMBFunction_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(System.Windows.Forms.TextBox))) {
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)e.Data.GetData(typeof(System.Windows.Forms.TextBox));
				if(sender as System.Windows.Forms.TextBox != txt && IsMBFunctionTextBox(txt)) {
					e.Effect = DragDropEffects.Move;
				} else {
					e.Effect = DragDropEffects.None;
				}
			}
		}
		/// <summary>
		/// Hook with an empty body; the dragged TextBox is in e.Data, and the subclass decides what
		/// the drop does.
		/// </summary>
		protected virtual void txtMBFunction_DragDrop(object sender, DragEventArgs e) {
		}
		#endregion
		#region "Drag Drop Events For TextBox of Event Actions"
		/// <summary>
		/// Same drag start as for the mouse-function boxes, applied to the 30 event-action boxes.
		/// </summary>
		private void txtEvent_MouseMove(object sender, MouseEventArgs e) {
			if(e.Button == MouseButtons.Left) {
				if(((System.Windows.Forms.TextBox)sender).Text != null && ((System.Windows.Forms.TextBox)sender).Text != string.Empty) {
					(sender as Control).DoDragDrop((Control)sender, DragDropEffects.Move);
				}
			}
		}
		/// <summary>
		/// Only another event box is accepted, by the same rule as txtMBFunction_DragEnter but
		/// checked against txtTools.
		/// </summary>
		private void txtEvent_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(System.Windows.Forms.TextBox))) {
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)e.Data.GetData(typeof(System.Windows.Forms.TextBox));
				if(sender as System.Windows.Forms.TextBox != txt && IsEventTextBox(txt)) {
					e.Effect = DragDropEffects.Move;
				} else {
					e.Effect = DragDropEffects.None;
				}
			}
		}
		/// <summary>
		/// Hook with an empty body; a subclass acts on event-row drops here.
		/// </summary>
		protected virtual void txtEvent_DragDrop(object sender, DragEventArgs e) {
		}
		#endregion
		#region "Drag Drop Events For Label of Tool MB"
		/// <summary>
		/// Labels are dragged with no emptiness check, unlike the text boxes.
		/// </summary>
		private void lblMB_MouseMove(object sender, MouseEventArgs e) {
			if(e.Button == MouseButtons.Left) {
				(sender as Control).DoDragDrop((Control)sender, DragDropEffects.Move);
			}
		}
		/// <summary>
		/// Any Label other than the target is accepted; in this form only the lblMBs start label
		/// drags, since only they have this MouseMove handler.
		/// </summary>
		private void lblMB_DragEnter(object sender, DragEventArgs e) {
			if(e.Data.GetDataPresent(typeof(System.Windows.Forms.Label))) {
				System.Windows.Forms.Label lbl = (System.Windows.Forms.Label)e.Data.GetData(typeof(System.Windows.Forms.Label));
				if(sender as System.Windows.Forms.Label != lbl) {
					e.Effect = DragDropEffects.Move;
				} else {
					e.Effect = DragDropEffects.None;
				}
			}
		}
		/// <summary>
		/// Hook with an empty body for a dropped mouse-button label; the dragged Label is in
		/// e.Data.
		/// </summary>
		protected virtual void lblMB_DragDrop(object sender, DragEventArgs e) {
		}
		#endregion
		#region "Button Click Event"
		#region "OK, Cancel, Reset, Selected Reset, Export and Import"
		/// <summary>
		/// The handlers in this region are hooks with empty bodies; a subclass supplies apply,
		/// cancel, reset, export and import.
		/// </summary>
		protected virtual void btnOK_Click(object sender, System.EventArgs e) {
		}
		protected virtual void btnCancel_Click(object sender, System.EventArgs e) {
		}
		protected virtual void btnReset_Click(object sender, System.EventArgs e) {
		}
		protected virtual void btnResetSelected_Click(object sender, System.EventArgs e) {
		}
		protected virtual void btnExport_Click(object sender, System.EventArgs e) {
		}
		protected virtual void btnImport_Click(object sender, System.EventArgs e) {
		}
		#endregion
		#endregion
		#region "Form Events"
		/// <summary>
		/// Snapshot of the window taken when the form closes. The code shown reads only location
		/// and menuIndex back.
		/// </summary>
		private class FormRecord {
			public System.Drawing.Point location;
			public System.Drawing.Size size;
			public System.Windows.Forms.FormWindowState windowState;
			/// <summary>
			/// -1 means no list row was selected.
			/// </summary>
			public int menuIndex = -1;
		}
		/// <summary>
		/// Builds a fresh record on every close and overwrites the previous one. Because
		/// listViewTools has MultiSelect off, index 0 of SelectedIndices is the only selection.
		/// </summary>
		protected virtual void ToolCustomizeForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			formRecord = new FormRecord();
			if (listViewTools.SelectedIndices != null && listViewTools.SelectedIndices.Count > 0) {
				formRecord.menuIndex = listViewTools.SelectedIndices[0];
			}else {
				formRecord.menuIndex = -1;
			}
			formRecord.location = this.Location;
			formRecord.size = Size;
			formRecord.windowState = WindowState;
		}
		protected virtual void ToolCustomizeForm_Load(object sender, System.EventArgs e) {
			
			// Restores only in the Normal window state. The range check skips a stale index; for
			// example, a saved menuIndex of 5 with 3 items selects nothing.
			if(formRecord != null && this.WindowState == FormWindowState.Normal) {
				this.Location = formRecord.location;
				if(listViewTools.Items.Count > 0 && formRecord.menuIndex > -1 && formRecord.menuIndex < listViewTools.Items.Count) {
					listViewTools.Items[formRecord.menuIndex].Selected = true;
					listViewTools.EnsureVisible(formRecord.menuIndex);
				}
			}
		}
		/// <summary>
		/// Stops the timer so no tick reaches a closed form. Removing with a new delegate works
		/// because delegates compare by target and method, so the main window drops its references
		/// to this dialog.
		/// </summary>
		private void ToolCustomizeForm_Closed(object sender, System.EventArgs e) {
			if(this.timer != null) {
				this.timer.Stop();
				this.timer.Dispose();
			}
			this.graphicWindow.mainForm.Deactivate -= new EventHandler(mainForm_Deactivate);
			this.graphicWindow.mainForm.Activated -= new EventHandler(mainForm_Activated);
		}
		#endregion
		private void btnCopy_Click(object sender, EventArgs e) {
			this.CopyToolSettings();
		}

		private void btnPaste_Click(object sender, EventArgs e) {
			this.PasteToolSettings();
		}
		/// <summary>
		/// Hooks with empty bodies called by the Copy and Paste buttons.
		/// </summary>
		protected virtual void CopyToolSettings() { }
		protected virtual void PasteToolSettings() { }

		private void mainForm_Deactivate(object sender, EventArgs e) {
			if(!this.focusingControlEnabled) {
				return;
			}
			this.mainFormFocusLost = true;
		}
		/// <summary>
		/// Reasserts TopMost as soon as the main window comes back, without waiting for the next
		/// tick.
		/// </summary>
		private void mainForm_Activated(object sender, EventArgs e) {
			if(!this.focusingControlEnabled) {
				return;
			}
			this.mainFormFocusLost = false;
			if(!this.TopMost) {
				this.TopMost = true;
			}
		}
		/// <summary>
		/// Restores the state saved at deactivation. For example, if the form was Maximized when it
		/// lost focus and was then minimized, reactivating it brings back Maximized; a saved
		/// Minimized state is never restored.
		/// </summary>
		private void Form_Activated(object sender, EventArgs e) {
			if(!this.focusingControlEnabled) {
				return;
			}
			if(this.focusLost) {
				this.focusLost = false;
				if(this.WindowState != this.windowStateOnFocusLost && this.windowStateOnFocusLost != FormWindowState.Minimized) {
					this.WindowState = this.windowStateOnFocusLost;
				}
			}
		}
		/// <summary>
		/// Records that this form lost focus and the state it was in, for Form_Activated.
		/// </summary>
		private void Form_Deactivate(object sender, EventArgs e) {
			if(!this.focusingControlEnabled) {
				return;
			}
			this.focusLost = true;
			this.windowStateOnFocusLost = this.WindowState;
		}

		/// <summary>
		/// TopMost is dropped only when both the main window and this form have lost focus, so a
		/// third window can cover them. The second check runs after the first, so a focused main
		/// window always wins and sets TopMost again.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e) {
			if(!this.focusingControlEnabled) {
				return;
			}
			if(this.mainFormFocusLost && this.focusLost) {
				if(this.TopMost) {
					this.TopMost = false;
				}
			}
			if(this.graphicWindow.mainForm.Focused || this.graphicWindow.mainForm.ContainsFocus) {
				if(!this.TopMost) {
					this.TopMost = true;
				}
			}
		}

		#region "TreeView Menu"
		/// <summary>
		/// Tree menu and viewport-tool hooks with empty bodies; a subclass supplies group and tool
		/// editing.
		/// </summary>
		protected virtual void renameToolStripMenuItem_Click(object sender, EventArgs e) { }
		protected virtual void newGroupToolStripMenuItem_Click(object sender, EventArgs e) { }
		protected virtual void newToolToolStripMenuItem_Click(object sender, EventArgs e) { }
		protected virtual void deleteToolStripMenuItem_Click(object sender, EventArgs e) { }
		protected virtual void btnNewGroup_Click(object sender, EventArgs e) { }

		protected virtual void btnSetAsViewportTool_Click(object sender, EventArgs e) { }
		protected virtual void btnClearViewportTool_Click(object sender, EventArgs e) { }
		#endregion
		#region "hidden button"
		/// <summary>
		/// Wired to btnNew's Click but private and empty, so subclasses cannot override it; the
		/// tree menu's New Tool item goes through the virtual newToolToolStripMenuItem_Click.
		/// </summary>
		private void btnNew_Click(object sender, EventArgs e) {

		}
		#endregion
		#endregion
	}
}
