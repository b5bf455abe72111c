/*
 * A panel of vertex-weld settings shown inside a vertex modification control. It switches between
 * drag and click weld modes, holds a weld distance threshold, and keeps a list of saved threshold
 * presets shown in a combo box. The combo box is wrapped by nCmbxThreshold, whose Value the preset
 * buttons read. PresetValues packs the current threshold first and the presets after it, and its
 * setter unpacks that same layout and then rebuilds the combo list through UpdateCmbxList.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class VertexWeldCtrl : UserControl
	{
        public NumericalTextBox nTxtThreshold;
        public NumericalComboBox nCmbxThreshold;
		private AnimationDesignForm mainForm;
		private VertexModControl parent;
		public System.Windows.Forms.GroupBox gbxMain;
		public System.Windows.Forms.Button btnWeldToNearest;
		public System.Windows.Forms.Button btnWeldSelected;
		public System.Windows.Forms.CheckBox cbxIngoreDis;
		public System.Windows.Forms.TextBox txtMaxDis;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.CheckBox cbxAllowPivotVertex;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.Button btnWeld2Loops;
		private System.Windows.Forms.ComboBox cmbxMaxDis;
		private System.Windows.Forms.Button btnSaveToPresets;
		private System.Windows.Forms.Button btnRemoveFromPresets;
		private System.Windows.Forms.Button btnClearPresets;
		private System.Windows.Forms.RadioButton rdbDrag;
		private System.Windows.Forms.RadioButton rdbClick;
		public System.Windows.Forms.CheckBox cbxShowWeldInfo;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;

		#region Construction and Destruction
		/// <summary>
		/// The control starts hidden and registers itself as the main form's shift-focus control.
		/// Both numeric wrappers are built with the same argument of 6 and have negative input
		/// turned off.
		/// </summary>
		public VertexWeldCtrl(AnimationDesignForm mainForm, VertexModControl parent): base()
		{
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;

			this.Visible = false;

			AbstractGraphicWindow.AddToolTipControl(toolTip1);

            nTxtThreshold = new NumericalTextBox(txtMaxDis, mainForm, 6);
            nTxtThreshold.allowNegative = false;

            nCmbxThreshold = new NumericalComboBox(cmbxMaxDis, mainForm, 6);
            nCmbxThreshold.allowNegative = false;

            rdbDrag.Tag = GraphicForm.FixedLableLengthTag;
            cbxAllowPivotVertex.Tag = GraphicForm.FixedLableLengthTag;

            CheckBoxTwin.Create(new Control[]{btnClearPresets, btnRemoveFromPresets, btnSaveToPresets, btnWeld2Loops, btnWeldSelected, btnWeldToNearest});
		}

        /// <summary>
        /// True by default, because InitializeComponent checks rdbDrag; false means the
        /// click-to-weld-two-vertices mode is active.
        /// </summary>
        public bool IsDragStyle { get { return rdbDrag.Checked; } }

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if the main form's graphic window is
        /// some other type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public void OnActivate()
        {
        }


		#endregion

        /// <summary>
        /// Holds only the saved presets as boxed floats, not the current threshold; the save button
        /// keeps it sorted ascending and skips duplicates.
        /// </summary>
        ArrayList presetValues = new ArrayList();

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
            this.components = new System.ComponentModel.Container();
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxShowWeldInfo = new System.Windows.Forms.CheckBox();
            this.btnWeld2Loops = new System.Windows.Forms.Button();
            this.btnWeldToNearest = new System.Windows.Forms.Button();
            this.btnWeldSelected = new System.Windows.Forms.Button();
            this.btnSaveToPresets = new System.Windows.Forms.Button();
            this.btnRemoveFromPresets = new System.Windows.Forms.Button();
            this.btnClearPresets = new System.Windows.Forms.Button();
            this.cmbxMaxDis = new System.Windows.Forms.ComboBox();
            this.cbxIngoreDis = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbDrag = new System.Windows.Forms.RadioButton();
            this.rdbClick = new System.Windows.Forms.RadioButton();
            this.cbxAllowPivotVertex = new System.Windows.Forms.CheckBox();
            this.txtMaxDis = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMain.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 464);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.cbxShowWeldInfo);
            this.groupBox3.Controls.Add(this.btnWeld2Loops);
            this.groupBox3.Controls.Add(this.btnWeldToNearest);
            this.groupBox3.Controls.Add(this.btnWeldSelected);
            this.groupBox3.Location = new System.Drawing.Point(8, 144);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(176, 314);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Group Weld";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnSaveToPresets);
            this.panel1.Controls.Add(this.btnClearPresets);
            this.panel1.Controls.Add(this.btnRemoveFromPresets);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbxIngoreDis);
            this.panel1.Controls.Add(this.cmbxMaxDis);
            this.panel1.Location = new System.Drawing.Point(8, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(160, 166);
            this.panel1.TabIndex = 9;
            // 
            // cbxShowWeldInfo
            // 
            this.cbxShowWeldInfo.Checked = true;
            this.cbxShowWeldInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowWeldInfo.Location = new System.Drawing.Point(32, 282);
            this.cbxShowWeldInfo.Name = "cbxShowWeldInfo";
            this.cbxShowWeldInfo.Size = new System.Drawing.Size(120, 24);
            this.cbxShowWeldInfo.TabIndex = 10;
            this.cbxShowWeldInfo.Text = "Show Weld Info";
            // 
            // btnWeld2Loops
            // 
            this.btnWeld2Loops.Location = new System.Drawing.Point(31, 245);
            this.btnWeld2Loops.Name = "btnWeld2Loops";
            this.btnWeld2Loops.Size = new System.Drawing.Size(112, 23);
            this.btnWeld2Loops.TabIndex = 9;
            this.btnWeld2Loops.Text = "Weld 2 Loops";
            // 
            // btnWeldToNearest
            // 
            this.btnWeldToNearest.Location = new System.Drawing.Point(31, 220);
            this.btnWeldToNearest.Name = "btnWeldToNearest";
            this.btnWeldToNearest.Size = new System.Drawing.Size(112, 23);
            this.btnWeldToNearest.TabIndex = 0;
            this.btnWeldToNearest.Text = "Weld To Nearest";
            // 
            // btnWeldSelected
            // 
            this.btnWeldSelected.Location = new System.Drawing.Point(31, 195);
            this.btnWeldSelected.Name = "btnWeldSelected";
            this.btnWeldSelected.Size = new System.Drawing.Size(112, 23);
            this.btnWeldSelected.TabIndex = 1;
            this.btnWeldSelected.Text = "Weld";
            this.toolTip1.SetToolTip(this.btnWeldSelected, "Alt + W");
            // 
            // btnSaveToPresets
            // 
            this.btnSaveToPresets.Location = new System.Drawing.Point(10, 57);
            this.btnSaveToPresets.Name = "btnSaveToPresets";
            this.btnSaveToPresets.Size = new System.Drawing.Size(138, 23);
            this.btnSaveToPresets.TabIndex = 8;
            this.btnSaveToPresets.Text = "Save To Presets";
            this.btnSaveToPresets.Click += new System.EventHandler(this.btnSaveToPresets_Click);
            // 
            // btnRemoveFromPresets
            // 
            this.btnRemoveFromPresets.Location = new System.Drawing.Point(10, 32);
            this.btnRemoveFromPresets.Name = "btnRemoveFromPresets";
            this.btnRemoveFromPresets.Size = new System.Drawing.Size(138, 23);
            this.btnRemoveFromPresets.TabIndex = 7;
            this.btnRemoveFromPresets.Text = "Remove From Presets";
            this.btnRemoveFromPresets.Click += new System.EventHandler(this.btnRemoveFromPresets_Click);
            // 
            // btnClearPresets
            // 
            this.btnClearPresets.Location = new System.Drawing.Point(10, 7);
            this.btnClearPresets.Name = "btnClearPresets";
            this.btnClearPresets.Size = new System.Drawing.Size(138, 23);
            this.btnClearPresets.TabIndex = 6;
            this.btnClearPresets.Text = "Clear Presets";
            this.btnClearPresets.Click += new System.EventHandler(this.btnClearPresets_Click);
            // 
            // cmbxMaxDis
            // 
            this.cmbxMaxDis.FormattingEnabled = true;
            this.cmbxMaxDis.Location = new System.Drawing.Point(8, 108);
            this.cmbxMaxDis.Name = "cmbxMaxDis";
            this.cmbxMaxDis.Size = new System.Drawing.Size(144, 21);
            this.cmbxMaxDis.TabIndex = 5;
            // 
            // cbxIngoreDis
            // 
            this.cbxIngoreDis.Location = new System.Drawing.Point(23, 133);
            this.cbxIngoreDis.Name = "cbxIngoreDis";
            this.cbxIngoreDis.Size = new System.Drawing.Size(120, 24);
            this.cbxIngoreDis.TabIndex = 2;
            this.cbxIngoreDis.Text = "Ignore Threshold";
            this.cbxIngoreDis.CheckedChanged += new System.EventHandler(this.cbxIngoreDis_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Threshold";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbDrag);
            this.groupBox2.Controls.Add(this.rdbClick);
            this.groupBox2.Controls.Add(this.cbxAllowPivotVertex);
            this.groupBox2.Controls.Add(this.txtMaxDis);
            this.groupBox2.Location = new System.Drawing.Point(8, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(176, 125);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Viewport Operations";
            // 
            // rdbDrag
            // 
            this.rdbDrag.Checked = true;
            this.rdbDrag.Location = new System.Drawing.Point(8, 17);
            this.rdbDrag.Name = "rdbDrag";
            this.rdbDrag.Size = new System.Drawing.Size(159, 39);
            this.rdbDrag.TabIndex = 7;
            this.rdbDrag.TabStop = true;
            this.rdbDrag.Text = "Drag to weld selected by distance";
            this.rdbDrag.UseVisualStyleBackColor = true;
            this.rdbDrag.CheckedChanged += new System.EventHandler(this.rdbDrag_CheckedChanged);
            // 
            // rdbClick
            // 
            this.rdbClick.Location = new System.Drawing.Point(8, 60);
            this.rdbClick.Name = "rdbClick";
            this.rdbClick.Size = new System.Drawing.Size(134, 17);
            this.rdbClick.TabIndex = 6;
            this.rdbClick.Text = "Click to weld 2 vertices";
            this.rdbClick.UseVisualStyleBackColor = true;
            this.rdbClick.CheckedChanged += new System.EventHandler(this.rdbDrag_CheckedChanged);
            // 
            // cbxAllowPivotVertex
            // 
            this.cbxAllowPivotVertex.Enabled = false;
            this.cbxAllowPivotVertex.Location = new System.Drawing.Point(25, 81);
            this.cbxAllowPivotVertex.Name = "cbxAllowPivotVertex";
            this.cbxAllowPivotVertex.Size = new System.Drawing.Size(142, 40);
            this.cbxAllowPivotVertex.TabIndex = 5;
            this.cbxAllowPivotVertex.Text = "Allow weld to cosed vertex";
            // 
            // txtMaxDis
            // 
            this.txtMaxDis.Location = new System.Drawing.Point(118, -10);
            this.txtMaxDis.Name = "txtMaxDis";
            this.txtMaxDis.Size = new System.Drawing.Size(85, 20);
            this.txtMaxDis.TabIndex = 3;
            this.txtMaxDis.Text = "0.00000001";
            this.txtMaxDis.Visible = false;
            // 
            // VertexWeldCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexWeldCtrl";
            this.Size = new System.Drawing.Size(192, 492);
            this.gbxMain.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only greys out the threshold inputs and their label; the stored threshold and presets
		/// are left unchanged.
		/// </summary>
		private void cbxIngoreDis_CheckedChanged(object sender, System.EventArgs e)
		{
			txtMaxDis.Enabled =  ! cbxIngoreDis.Checked;
            cmbxMaxDis.Enabled = !cbxIngoreDis.Checked;
			label1.Enabled =  ! cbxIngoreDis.Checked;
		}

		/// <summary>
		/// Rebuilds the preset strings from the stored floats, then resets the threshold to 0. If
		/// that assignment throws, the error is shown only in debug mode and the assignment is
		/// tried once more outside any handler.
		/// </summary>
		public void OnPreferenceCustomized()
		{
            UpdateCmbxList();
            try
            {
                nCmbxThreshold.Value = 0;
            }
            catch (System.Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exc.ToString());
                }
                nCmbxThreshold.Value = 0;
            }
		}
        

        /// <summary>
        /// Index 0 is the current threshold and the rest are presets. For example, threshold 0.5
        /// with presets {0.1, 0.2} gives [0.5, 0.1, 0.2], and setting that list restores the same
        /// state. Setting an empty list clears the presets but leaves the threshold unchanged.
        /// </summary>
        public ArrayList PresetValues
        {
            get
            {
                ArrayList values = new ArrayList();
                values.Add(nCmbxThreshold.Value);
                foreach (float val in presetValues)
                {
                    values.Add(val);
                }
                return values;
            }
            set
            {
                presetValues.Clear();
                int count = 0;
                // Each element is unboxed as float, so a boxed double or any other type throws
                // InvalidCastException.
                foreach (float val in value)
                {
                    if (count == 0)
                    {
                        nCmbxThreshold.Value = val;
                    }
                    else
                    {
                        // The setter keeps the incoming order and does not sort or remove
                        // duplicates.
                        presetValues.Add(val);
                    }
                    count++;
                }
                UpdateCmbxList();
            }
        }

        /// <summary>
        /// Refills the combo items as formatted strings in list order. If formatting any value
        /// throws, every preset is discarded through ClearPresets.
        /// </summary>
        private void UpdateCmbxList()
        {
            cmbxMaxDis.Items.Clear();
            try
            {
                foreach (float val in presetValues)
                {
                    cmbxMaxDis.Items.Add(My3DUtil.ConvertFloatValueToUnitString(val, nCmbxThreshold.presentDecimalPlaces));
                }
            }
            catch (System.Exception exc)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exc.ToString());
                }
                this.ClearPresets();
            }
        }
        /// <summary>
        /// The UpdateCmbxList call runs over an empty list here, so it cannot throw back into
        /// ClearPresets and loop.
        /// </summary>
        private void ClearPresets()
        {
            cmbxMaxDis.Items.Clear();
            presetValues.Clear();
            this.UpdateCmbxList();
        }
        /// <summary>
        /// A zero threshold is never saved, and duplicates are found by exact float equality. For
        /// example, saving 0.2 into {0.1, 0.3} yields {0.1, 0.2, 0.3}.
        /// </summary>
        private void btnSaveToPresets_Click(object sender, System.EventArgs e)
        {
            float val = nCmbxThreshold.Value;

            if (val == 0)
                return;


            foreach (float value in presetValues)
            {
                if (value == val)
                    return;
            }
            presetValues.Add(val);
            presetValues.Sort();
            UpdateCmbxList();
        }

        /// <summary>
        /// Removes only the first preset exactly equal to the current threshold; if none matches,
        /// nothing changes.
        /// </summary>
        private void btnRemoveFromPresets_Click(object sender, System.EventArgs e)
        {
            float val = nCmbxThreshold.Value;
            for (int i = 0; i < presetValues.Count; i++)
            {
                if (val == (float)presetValues[i])
                {
                    presetValues.RemoveAt(i);
                    UpdateCmbxList();
                    return;
                }
            }
        }

        private void btnClearPresets_Click(object sender, System.EventArgs e)
        {
            // Only an explicit Yes in the graphic window's message box clears the presets.
            if (DialogResult.Yes == graphicWindow.myMessageBox.Show("Are you sure you want to clear the weld threshold preset values?",
                 "Clear Weld Threshold Preset Values",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                ClearPresets();
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so the pivot-vertex option is enabled only while
        /// click mode is selected.
        /// </summary>
        private void rdbDrag_CheckedChanged(object sender, System.EventArgs e)
        {
            cbxAllowPivotVertex.Enabled = rdbClick.Checked;
        }

    }
}
