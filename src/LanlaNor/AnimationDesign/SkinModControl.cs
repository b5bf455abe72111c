/*
 * Builds the skin modification tool panel. It has a component chooser, a skin bone list with Add
 * and Remove, weight, exclude, copy/paste, hide and reset-pose buttons, and a vertex weight
 * spinner. A row of button-styled check boxes selects the paint, envelope, pose and symmetry
 * modes. The constructor creates four sub-panels (paint, symmetry, envelope and pose), passes
 * itself as their parent, and adds all of them to gbxParams so they share the same area.
 * SwitchMode turns the whole gbxMod panel, and with it every child, off while curve mode is
 * active.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class SkinModControl : System.Windows.Forms.UserControl
    {
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        /// <summary>
        /// The four sub-panels all live in gbxParams, which is 192x208, the same size as the
        /// envelope panel.
        /// </summary>
        public SkinPaintCtrl skinPaintCtrl;
        public SkinSymmetryCtrl skinSymmetryCtrl;
        public SkinEnvelopeCtrl skinEnvelopeCtrl;
        public SkinPoseCtrl skinPoseCtrl;

        private AnimationDesignForm mainForm;
        private System.Windows.Forms.Panel gbxMod;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox cmbxComponent;
        public System.Windows.Forms.Label label8;
        public System.Windows.Forms.Button btnRemoveSkinBone;
        public System.Windows.Forms.Button btnAddBone;
        /// <summary>
        /// The vertex copy and paste buttons start disabled in the designer.
        /// </summary>
        public System.Windows.Forms.Button btnVertexSkinCopy;
        public System.Windows.Forms.Button btnVertexSkinPast;
        public System.Windows.Forms.Button btnSkinWeightTable;
        public System.Windows.Forms.Button btnExcludeBlendVerts;
        /// <summary>
        /// The designer sets a range of 0 to 1 with three decimal places. Increment flags of 131072
        /// mean scale 2, so each step is 1/100 = 0.01. Arrow-key interception is off.
        /// </summary>
        public System.Windows.Forms.NumericUpDown nudVetexBlendWeight;
        public System.Windows.Forms.ListBox lbxSkinBones;
        public System.Windows.Forms.CheckBox cbxRMBone;
        public System.Windows.Forms.CheckBox cbxSymmetry;
        public System.Windows.Forms.Button btnHideSkin;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox gbxPaint;
        private System.Windows.Forms.GroupBox gbxParams;
        /// <summary>
        /// The four paint toggles show images 0, 2, 4 and 6 from imageList and are drawn as flat
        /// buttons.
        /// </summary>
        public System.Windows.Forms.CheckBox cbxPaint1;
        public System.Windows.Forms.CheckBox cbxPaint2;
        public System.Windows.Forms.CheckBox cbxPaint3;
        public System.Windows.Forms.CheckBox cbxPaint4;
        public System.Windows.Forms.CheckBox cbxEnvelope;
        public System.Windows.Forms.Button btnResetBones;
        public System.Windows.Forms.Button btnWholeCopy;
        /// <summary>
        /// Paste Whole starts disabled.
        /// </summary>
        public System.Windows.Forms.Button btnWholePaste;
        private System.ComponentModel.IContainer components;

        public SkinModControl(AnimationDesignForm mainForm)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this.mainForm = mainForm;
            // Runs after mainForm is assigned because the call goes through that field.
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            // Each sub-panel receives this control as its parent and is added at the origin of
            // gbxParams, so the panels overlap in one area.
            skinPaintCtrl = new SkinPaintCtrl(this.mainForm, this);
            skinPaintCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(skinPaintCtrl);

            skinSymmetryCtrl = new SkinSymmetryCtrl(this.mainForm, this);
            skinSymmetryCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(skinSymmetryCtrl);

            // The envelope panel hides itself in its own constructor.
            skinEnvelopeCtrl = new SkinEnvelopeCtrl(this.mainForm, this);
            skinPaintCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(skinEnvelopeCtrl);

            skinPoseCtrl = new SkinPoseCtrl(this.mainForm, this);
            skinPoseCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(skinPoseCtrl);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SkinModControl));
            this.gbxMod = new System.Windows.Forms.Panel();
            this.btnWholeCopy = new System.Windows.Forms.Button();
            this.btnWholePaste = new System.Windows.Forms.Button();
            this.btnResetBones = new System.Windows.Forms.Button();
            this.cbxEnvelope = new System.Windows.Forms.CheckBox();
            this.cbxPaint4 = new System.Windows.Forms.CheckBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cbxPaint3 = new System.Windows.Forms.CheckBox();
            this.cbxPaint2 = new System.Windows.Forms.CheckBox();
            this.cbxPaint1 = new System.Windows.Forms.CheckBox();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.cbxSymmetry = new System.Windows.Forms.CheckBox();
            this.cbxRMBone = new System.Windows.Forms.CheckBox();
            this.gbxPaint = new System.Windows.Forms.GroupBox();
            this.btnRemoveSkinBone = new System.Windows.Forms.Button();
            this.btnAddBone = new System.Windows.Forms.Button();
            this.lbxSkinBones = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSkinWeightTable = new System.Windows.Forms.Button();
            this.btnExcludeBlendVerts = new System.Windows.Forms.Button();
            this.btnHideSkin = new System.Windows.Forms.Button();
            this.btnVertexSkinCopy = new System.Windows.Forms.Button();
            this.btnVertexSkinPast = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.nudVetexBlendWeight = new System.Windows.Forms.NumericUpDown();
            this.cmbxComponent = new System.Windows.Forms.ComboBox();
            this.gbxMod.SuspendLayout();
            this.gbxPaint.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudVetexBlendWeight)).BeginInit();
            this.SuspendLayout();
            this.gbxMod.Controls.Add(this.btnWholeCopy);
            this.gbxMod.Controls.Add(this.btnWholePaste);
            this.gbxMod.Controls.Add(this.btnResetBones);
            this.gbxMod.Controls.Add(this.cbxEnvelope);
            this.gbxMod.Controls.Add(this.cbxPaint4);
            this.gbxMod.Controls.Add(this.cbxPaint3);
            this.gbxMod.Controls.Add(this.cbxPaint2);
            this.gbxMod.Controls.Add(this.cbxPaint1);
            this.gbxMod.Controls.Add(this.gbxParams);
            this.gbxMod.Controls.Add(this.cbxSymmetry);
            this.gbxMod.Controls.Add(this.cbxRMBone);
            this.gbxMod.Controls.Add(this.gbxPaint);
            this.gbxMod.Controls.Add(this.label1);
            this.gbxMod.Controls.Add(this.btnSkinWeightTable);
            this.gbxMod.Controls.Add(this.btnExcludeBlendVerts);
            this.gbxMod.Controls.Add(this.btnHideSkin);
            this.gbxMod.Controls.Add(this.btnVertexSkinCopy);
            this.gbxMod.Controls.Add(this.btnVertexSkinPast);
            this.gbxMod.Controls.Add(this.label8);
            this.gbxMod.Controls.Add(this.nudVetexBlendWeight);
            this.gbxMod.Controls.Add(this.cmbxComponent);
            this.gbxMod.Location = new System.Drawing.Point(0, 0);
            this.gbxMod.Name = "gbxMod";
            this.gbxMod.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.TabIndex = 53;
            // 
            // btnWholeCopy
            // 
            this.btnWholeCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWholeCopy.Location = new System.Drawing.Point(8, 240);
            this.btnWholeCopy.Name = "btnWholeCopy";
            this.btnWholeCopy.Size = new System.Drawing.Size(88, 20);
            this.btnWholeCopy.TabIndex = 57;
            this.btnWholeCopy.Text = "Copy Whole";
            // 
            // btnWholePaste
            // 
            this.btnWholePaste.Enabled = false;
            this.btnWholePaste.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWholePaste.Location = new System.Drawing.Point(112, 240);
            this.btnWholePaste.Name = "btnWholePaste";
            this.btnWholePaste.Size = new System.Drawing.Size(88, 20);
            this.btnWholePaste.TabIndex = 58;
            this.btnWholePaste.Text = "Paste Whole";
            // 
            // btnResetBones
            // 
            this.btnResetBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnResetBones.Location = new System.Drawing.Point(112, 296);
            this.btnResetBones.Name = "btnResetBones";
            this.btnResetBones.Size = new System.Drawing.Size(88, 20);
            this.btnResetBones.TabIndex = 7;
            this.btnResetBones.Text = "Reset Pose";
            // 
            // cbxEnvelope
            // 
            this.cbxEnvelope.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEnvelope.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxEnvelope.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEnvelope.Location = new System.Drawing.Point(112, 328);
            this.cbxEnvelope.Name = "cbxEnvelope";
            this.cbxEnvelope.Size = new System.Drawing.Size(88, 23);
            this.cbxEnvelope.TabIndex = 13;
            this.cbxEnvelope.Text = "Envelope";
            this.cbxEnvelope.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxPaint4
            // 
            this.cbxPaint4.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPaint4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPaint4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPaint4.ImageIndex = 6;
            this.cbxPaint4.ImageList = this.imageList;
            this.cbxPaint4.Location = new System.Drawing.Point(80, 328);
            this.cbxPaint4.Name = "cbxPaint4";
            this.cbxPaint4.Size = new System.Drawing.Size(24, 24);
            this.cbxPaint4.TabIndex = 12;
            this.cbxPaint4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // imageList
            // 
            this.imageList.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cbxPaint3
            // 
            this.cbxPaint3.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPaint3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPaint3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPaint3.ImageIndex = 4;
            this.cbxPaint3.ImageList = this.imageList;
            this.cbxPaint3.Location = new System.Drawing.Point(56, 328);
            this.cbxPaint3.Name = "cbxPaint3";
            this.cbxPaint3.Size = new System.Drawing.Size(24, 24);
            this.cbxPaint3.TabIndex = 11;
            this.cbxPaint3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxPaint2
            // 
            this.cbxPaint2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPaint2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPaint2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPaint2.ImageIndex = 2;
            this.cbxPaint2.ImageList = this.imageList;
            this.cbxPaint2.Location = new System.Drawing.Point(32, 328);
            this.cbxPaint2.Name = "cbxPaint2";
            this.cbxPaint2.Size = new System.Drawing.Size(24, 24);
            this.cbxPaint2.TabIndex = 10;
            this.cbxPaint2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxPaint1
            // 
            this.cbxPaint1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPaint1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPaint1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPaint1.ImageIndex = 0;
            this.cbxPaint1.ImageList = this.imageList;
            this.cbxPaint1.Location = new System.Drawing.Point(8, 328);
            this.cbxPaint1.Name = "cbxPaint1";
            this.cbxPaint1.Size = new System.Drawing.Size(24, 24);
            this.cbxPaint1.TabIndex = 9;
            this.cbxPaint1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxParams
            // 
            this.gbxParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxParams.Location = new System.Drawing.Point(8, 384);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(192, 208);
            this.gbxParams.TabIndex = 16;
            this.gbxParams.TabStop = false;
            // 
            // cbxSymmetry
            // 
            this.cbxSymmetry.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSymmetry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSymmetry.Location = new System.Drawing.Point(112, 360);
            this.cbxSymmetry.Name = "cbxSymmetry";
            this.cbxSymmetry.Size = new System.Drawing.Size(88, 23);
            this.cbxSymmetry.TabIndex = 15;
            this.cbxSymmetry.Text = "Symmetry";
            this.cbxSymmetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxRMBone
            // 
            this.cbxRMBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRMBone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRMBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRMBone.Location = new System.Drawing.Point(8, 360);
            this.cbxRMBone.Name = "cbxRMBone";
            this.cbxRMBone.Size = new System.Drawing.Size(96, 23);
            this.cbxRMBone.TabIndex = 14;
            this.cbxRMBone.Text = "Pose";
            this.cbxRMBone.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxPaint
            // 
            this.gbxPaint.Controls.Add(this.btnRemoveSkinBone);
            this.gbxPaint.Controls.Add(this.btnAddBone);
            this.gbxPaint.Controls.Add(this.lbxSkinBones);
            this.gbxPaint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxPaint.Location = new System.Drawing.Point(4, 32);
            this.gbxPaint.Name = "gbxPaint";
            this.gbxPaint.Size = new System.Drawing.Size(202, 149);
            this.gbxPaint.TabIndex = 0;
            this.gbxPaint.TabStop = false;
            // 
            // btnRemoveSkinBone
            // 
            this.btnRemoveSkinBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRemoveSkinBone.Location = new System.Drawing.Point(143, 43);
            this.btnRemoveSkinBone.Name = "btnRemoveSkinBone";
            this.btnRemoveSkinBone.Size = new System.Drawing.Size(55, 20);
            this.btnRemoveSkinBone.TabIndex = 2;
            this.btnRemoveSkinBone.Text = "Remove";
            // 
            // btnAddBone
            // 
            this.btnAddBone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddBone.Location = new System.Drawing.Point(143, 19);
            this.btnAddBone.Name = "btnAddBone";
            this.btnAddBone.Size = new System.Drawing.Size(55, 20);
            this.btnAddBone.TabIndex = 1;
            this.btnAddBone.Text = "Add";
            // 
            // lbxSkinBones
            // 
            this.lbxSkinBones.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxSkinBones.HorizontalScrollbar = true;
            this.lbxSkinBones.Location = new System.Drawing.Point(5, 9);
            this.lbxSkinBones.Name = "lbxSkinBones";
            this.lbxSkinBones.Size = new System.Drawing.Size(134, 134);
            this.lbxSkinBones.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 56;
            this.label1.Text = "Component";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSkinWeightTable
            // 
            this.btnSkinWeightTable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSkinWeightTable.Location = new System.Drawing.Point(8, 192);
            this.btnSkinWeightTable.Name = "btnSkinWeightTable";
            this.btnSkinWeightTable.Size = new System.Drawing.Size(88, 20);
            this.btnSkinWeightTable.TabIndex = 1;
            this.btnSkinWeightTable.Text = "Weights";
            // 
            // btnExcludeBlendVerts
            // 
            this.btnExcludeBlendVerts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExcludeBlendVerts.Location = new System.Drawing.Point(112, 192);
            this.btnExcludeBlendVerts.Name = "btnExcludeBlendVerts";
            this.btnExcludeBlendVerts.Size = new System.Drawing.Size(88, 20);
            this.btnExcludeBlendVerts.TabIndex = 3;
            this.btnExcludeBlendVerts.Text = "Exclude";
            // 
            // btnHideSkin
            // 
            this.btnHideSkin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHideSkin.Location = new System.Drawing.Point(112, 272);
            this.btnHideSkin.Name = "btnHideSkin";
            this.btnHideSkin.Size = new System.Drawing.Size(88, 20);
            this.btnHideSkin.TabIndex = 6;
            this.btnHideSkin.Text = "Hide Skin";
            // 
            // btnVertexSkinCopy
            // 
            this.btnVertexSkinCopy.Enabled = false;
            this.btnVertexSkinCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnVertexSkinCopy.Location = new System.Drawing.Point(8, 216);
            this.btnVertexSkinCopy.Name = "btnVertexSkinCopy";
            this.btnVertexSkinCopy.Size = new System.Drawing.Size(88, 20);
            this.btnVertexSkinCopy.TabIndex = 2;
            this.btnVertexSkinCopy.Text = "Copy";
            // 
            // btnVertexSkinPast
            // 
            this.btnVertexSkinPast.Enabled = false;
            this.btnVertexSkinPast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnVertexSkinPast.Location = new System.Drawing.Point(112, 216);
            this.btnVertexSkinPast.Name = "btnVertexSkinPast";
            this.btnVertexSkinPast.Size = new System.Drawing.Size(88, 20);
            this.btnVertexSkinPast.TabIndex = 4;
            this.btnVertexSkinPast.Text = "Paste";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(16, 280);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 16);
            this.label8.TabIndex = 5;
            this.label8.Text = "Vertex Weight";
            // 
            // nudVetexBlendWeight
            // 
            this.nudVetexBlendWeight.DecimalPlaces = 3;
            this.nudVetexBlendWeight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudVetexBlendWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.nudVetexBlendWeight.InterceptArrowKeys = false;
            this.nudVetexBlendWeight.Location = new System.Drawing.Point(16, 296);
            this.nudVetexBlendWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudVetexBlendWeight.Name = "nudVetexBlendWeight";
            this.nudVetexBlendWeight.Size = new System.Drawing.Size(72, 20);
            this.nudVetexBlendWeight.TabIndex = 8;
            // 
            // cmbxComponent
            // 
            this.cmbxComponent.Location = new System.Drawing.Point(67, 8);
            this.cmbxComponent.Name = "cmbxComponent";
            this.cmbxComponent.Size = new System.Drawing.Size(140, 21);
            this.cmbxComponent.TabIndex = 55;
            // 
            // SkinModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "SkinModControl";
            this.Size = new System.Drawing.Size(211, 602);
            this.gbxMod.ResumeLayout(false);
            this.gbxPaint.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudVetexBlendWeight)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Tool Mode Switching
        /// <summary>
        /// False by default, so the panel starts enabled.
        /// </summary>
        private bool inCurveMode = false;
        public void SwitchMode(bool inCurveMode)
        {
            // Repeated calls with the same value change nothing.
            if (this.inCurveMode != inCurveMode)
            {
                this.inCurveMode = inCurveMode;
                // gbxMod contains every control, including gbxParams and its sub-panels, so all of
                // them are disabled or re-enabled together.
                this.gbxMod.Enabled = !this.inCurveMode;
            }
        }
        #endregion
    }
}
