/*
 * A side-panel user control holding the selection-mode toggle buttons (bone, multi-selection,
 * vertex, edge, polygon, component, body) on a tinted strip, plus several hidden buttons. The
 * constructor wraps each of the seven strip buttons in a CheckBoxTwin and records
 * source-to-replacement pairs in a Hashtable that GetCheckBoxTwinControl reads. Mode-button clicks
 * go through cbxMod_Click to the public cbxModObjectMode_Click delegate, so the owning form
 * decides what a mode does. The multi-selection button mirrors its state into the main form's menu
 * item. The strip's background is painted from a bitmap cached per color.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ModelDesignMainControl : UserControl
    {
        public delegate void OnModCbxClick(object sender, EventArgs e);
        /// <summary>
        /// Set by the owner; while null, mode-button clicks are ignored.
        /// </summary>
        public OnModCbxClick cbxModObjectMode_Click;

        private AnimationDesignForm mainForm;
        /// <summary>
        /// Casts the owner's window on every access; an explicit cast to a non-matching type throws
        /// InvalidCastException.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        public ModelDesignMainControl(AnimationDesignForm mainForm)
        {
            // Must run first, since every following line uses controls it creates.
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            panelMod.Paint += panelMod_Paint;
            // Syncs the initial state: the designer leaves cbxMultiSelection checked, so the
            // YellowGreen branch is taken and its parent's color is not read.
            cbxMultiSelection_CheckedChanged(null,null);

            SetModeButtonImages();

            CheckBoxTwin CT = null;

            // Every twin, multi-selection's included, is handed cbxMod_Click and stored keyed by
            // its source checkbox.
            CT = new CheckBoxTwin(cbxModPolygon, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxModEdge, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxModVertex, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxModComponent, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxModBody, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxModBone, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

            CT = new CheckBoxTwin(cbxMultiSelection, cbxMod_Click);
            CT.cbxReplace.mergeBackground = true;
            tb_ctrl_cbt[CT.cbxSrc] = CT.cbxReplace;

        }
        /// <summary>
        /// Cached strip image, and the color it was built for.
        /// </summary>
        Bitmap bmpMod = null;
        Color colorMod;

        /// <summary>
        /// Shifts the parent's brightness by 0.125, darker in a dark scheme and lighter otherwise,
        /// and flips direction when the result leaves 0..1. For example, dark with 0.1 gives -0.025
        /// and becomes 0.225, and light with 0.95 gives 1.075 and becomes 0.825.
        /// </summary>
        private void panelMod_Paint(object sender, PaintEventArgs e) {
            Panel panel = (Panel)sender;
            Color color = panel.Parent.BackColor;
            float brightness = color.GetBrightness();
            const float adjust = 0.125f;
            float adjusted;
            if (GraphicForm.IsDarkScheme) {
                adjusted = brightness - adjust;
                if (adjusted < 0) adjusted = brightness + adjust;
            } else {
                adjusted = brightness + adjust;
                if (adjusted > 1) adjusted = brightness - adjust;
            }
            color = My3DUtil.GetLinearColorByBrightness(color, adjusted);
            Color color2 = color;
            // A color change disposes the cached bitmap so a new one is built in that color.
            if (colorMod != color2) {
                if (bmpMod != null) bmpMod.Dispose();
                bmpMod = null;
            }
            colorMod = color2;
            panel.BackColor = color2;
            if (bmpMod == null) bmpMod = MyCheckButton.GetImage(panel.Size, color2);
            if (bmpMod != null) {
                // Filling with the parent's color first means any area the image leaves uncovered
                // shows the parent color, not the panel's.
                Brush brush = new SolidBrush(panel.Parent.BackColor);
                e.Graphics.FillRectangle(brush, 0, 0, panel.Size.Width, panel.Size.Height);
                e.Graphics.DrawImage(bmpMod, new Rectangle(Point.Empty, panel.Size));
                brush.Dispose();
            }
        }

        /// <summary>
        /// Maps each source checkbox to its twin's replacement; the Hashtable indexer returns null
        /// for a control never registered.
        /// </summary>
        Hashtable tb_ctrl_cbt = new Hashtable();
        public Control GetCheckBoxTwinControl(Control ctrl) {
            return (Control)tb_ctrl_cbt[ctrl];
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // The cached strip bitmap is owned here and released with the control.
            if (disposing && bmpMod != null) {
                bmpMod.Dispose();
                bmpMod = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelDesignMainControl));
            this.imageListTwoShotG8 = new System.Windows.Forms.ImageList(this.components);
            this.cbxObjectList = new System.Windows.Forms.CheckBox();
            this.cbxModPaint = new System.Windows.Forms.CheckBox();
            this.cbxModSkin = new System.Windows.Forms.CheckBox();
            this.cbxModBone = new System.Windows.Forms.CheckBox();
            this.cbxRemoveCharacterMod = new System.Windows.Forms.CheckBox();
            this.cbxRedoListMod = new System.Windows.Forms.CheckBox();
            this.cbxUndoListMod = new System.Windows.Forms.CheckBox();
            this.cbxUndoMod = new System.Windows.Forms.CheckBox();
            this.cbxRedoMod = new System.Windows.Forms.CheckBox();
            this.cbxSaveMeshMod = new System.Windows.Forms.CheckBox();
            this.cbxModComponent = new System.Windows.Forms.CheckBox();
            this.cbxModBorder = new System.Windows.Forms.CheckBox();
            this.cbxModBody = new System.Windows.Forms.CheckBox();
            this.cbxModPolygon = new System.Windows.Forms.CheckBox();
            this.cbxModEdge = new System.Windows.Forms.CheckBox();
            this.cbxModVertex = new System.Windows.Forms.CheckBox();
            this.gbxMod = new System.Windows.Forms.Panel();
            this.gbxMain = new System.Windows.Forms.Panel();
            this.panelMod = new System.Windows.Forms.Panel();
            this.cbxMultiSelection = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.panelMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListTwoShotG8
            // 
            this.imageListTwoShotG8.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoShotG8.ImageStream")));
            this.imageListTwoShotG8.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoShotG8.Images.SetKeyName(0, "vertex3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(1, "vertex3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(2, "edge3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(3, "edge3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(4, "");
            this.imageListTwoShotG8.Images.SetKeyName(5, "");
            this.imageListTwoShotG8.Images.SetKeyName(6, "polygon3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(7, "polygon3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(8, "object3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(9, "object3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(10, "object3D0.gif");
            this.imageListTwoShotG8.Images.SetKeyName(11, "object3D1.gif");
            this.imageListTwoShotG8.Images.SetKeyName(12, "");
            this.imageListTwoShotG8.Images.SetKeyName(13, "");
            this.imageListTwoShotG8.Images.SetKeyName(14, "");
            this.imageListTwoShotG8.Images.SetKeyName(15, "");
            this.imageListTwoShotG8.Images.SetKeyName(16, "");
            this.imageListTwoShotG8.Images.SetKeyName(17, "");
            // 
            // cbxObjectList
            // 
            this.cbxObjectList.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxObjectList.AutoCheck = false;
            this.cbxObjectList.Image = ((System.Drawing.Image)(resources.GetObject("cbxObjectList.Image")));
            this.cbxObjectList.Location = new System.Drawing.Point(194, -13);
            this.cbxObjectList.Name = "cbxObjectList";
            this.cbxObjectList.Size = new System.Drawing.Size(24, 24);
            this.cbxObjectList.TabIndex = 127;
            this.cbxObjectList.TabStop = false;
            this.cbxObjectList.Visible = false;
            // 
            // cbxModPaint
            // 
            this.cbxModPaint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPaint.AutoCheck = false;
            this.cbxModPaint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModPaint.ImageIndex = 16;
            this.cbxModPaint.ImageList = this.imageListTwoShotG8;
            this.cbxModPaint.Location = new System.Drawing.Point(-1, -13);
            this.cbxModPaint.Name = "cbxModPaint";
            this.cbxModPaint.Size = new System.Drawing.Size(24, 24);
            this.cbxModPaint.TabIndex = 126;
            this.cbxModPaint.TabStop = false;
            this.cbxModPaint.Visible = false;
            // 
            // cbxModSkin
            // 
            this.cbxModSkin.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModSkin.AutoCheck = false;
            this.cbxModSkin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModSkin.ImageIndex = 14;
            this.cbxModSkin.ImageList = this.imageListTwoShotG8;
            this.cbxModSkin.Location = new System.Drawing.Point(22, -13);
            this.cbxModSkin.Name = "cbxModSkin";
            this.cbxModSkin.Size = new System.Drawing.Size(24, 24);
            this.cbxModSkin.TabIndex = 125;
            this.cbxModSkin.TabStop = false;
            this.cbxModSkin.Visible = false;
            // 
            // cbxModBone
            // 
            this.cbxModBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBone.AutoCheck = false;
            this.cbxModBone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModBone.ImageIndex = 12;
            this.cbxModBone.ImageList = this.imageListTwoShotG8;
            this.cbxModBone.Location = new System.Drawing.Point(9, 7);
            this.cbxModBone.Name = "cbxModBone";
            this.cbxModBone.Size = new System.Drawing.Size(24, 24);
            this.cbxModBone.TabIndex = 124;
            this.cbxModBone.TabStop = false;
            this.cbxModBone.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // cbxRemoveCharacterMod
            // 
            this.cbxRemoveCharacterMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemoveCharacterMod.AutoCheck = false;
            this.cbxRemoveCharacterMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxRemoveCharacterMod.Image")));
            this.cbxRemoveCharacterMod.Location = new System.Drawing.Point(154, -13);
            this.cbxRemoveCharacterMod.Name = "cbxRemoveCharacterMod";
            this.cbxRemoveCharacterMod.Size = new System.Drawing.Size(24, 24);
            this.cbxRemoveCharacterMod.TabIndex = 123;
            this.cbxRemoveCharacterMod.TabStop = false;
            this.cbxRemoveCharacterMod.Visible = false;
            // 
            // cbxRedoListMod
            // 
            this.cbxRedoListMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoListMod.AutoCheck = false;
            this.cbxRedoListMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoListMod.Image")));
            this.cbxRedoListMod.Location = new System.Drawing.Point(137, -13);
            this.cbxRedoListMod.Name = "cbxRedoListMod";
            this.cbxRedoListMod.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoListMod.TabIndex = 122;
            this.cbxRedoListMod.TabStop = false;
            this.cbxRedoListMod.Visible = false;
            // 
            // cbxUndoListMod
            // 
            this.cbxUndoListMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoListMod.AutoCheck = false;
            this.cbxUndoListMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoListMod.Image")));
            this.cbxUndoListMod.Location = new System.Drawing.Point(105, -13);
            this.cbxUndoListMod.Name = "cbxUndoListMod";
            this.cbxUndoListMod.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoListMod.TabIndex = 121;
            this.cbxUndoListMod.TabStop = false;
            this.cbxUndoListMod.Visible = false;
            // 
            // cbxUndoMod
            // 
            this.cbxUndoMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoMod.AutoCheck = false;
            this.cbxUndoMod.Enabled = false;
            this.cbxUndoMod.ImageIndex = 11;
            this.cbxUndoMod.Location = new System.Drawing.Point(81, -13);
            this.cbxUndoMod.Name = "cbxUndoMod";
            this.cbxUndoMod.Size = new System.Drawing.Size(24, 24);
            this.cbxUndoMod.TabIndex = 119;
            this.cbxUndoMod.TabStop = false;
            this.cbxUndoMod.Visible = false;
            // 
            // cbxRedoMod
            // 
            this.cbxRedoMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoMod.AutoCheck = false;
            this.cbxRedoMod.Enabled = false;
            this.cbxRedoMod.ImageIndex = 12;
            this.cbxRedoMod.Location = new System.Drawing.Point(113, -13);
            this.cbxRedoMod.Name = "cbxRedoMod";
            this.cbxRedoMod.Size = new System.Drawing.Size(24, 24);
            this.cbxRedoMod.TabIndex = 120;
            this.cbxRedoMod.TabStop = false;
            this.cbxRedoMod.Visible = false;
            // 
            // cbxSaveMeshMod
            // 
            this.cbxSaveMeshMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSaveMeshMod.AutoCheck = false;
            this.cbxSaveMeshMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxSaveMeshMod.Image")));
            this.cbxSaveMeshMod.Location = new System.Drawing.Point(182, -13);
            this.cbxSaveMeshMod.Name = "cbxSaveMeshMod";
            this.cbxSaveMeshMod.Size = new System.Drawing.Size(24, 24);
            this.cbxSaveMeshMod.TabIndex = 118;
            this.cbxSaveMeshMod.TabStop = false;
            this.cbxSaveMeshMod.Visible = false;
            // 
            // cbxModComponent
            // 
            this.cbxModComponent.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModComponent.AutoCheck = false;
            this.cbxModComponent.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModComponent.ImageIndex = 8;
            this.cbxModComponent.ImageList = this.imageListTwoShotG8;
            this.cbxModComponent.Location = new System.Drawing.Point(144, 7);
            this.cbxModComponent.Name = "cbxModComponent";
            this.cbxModComponent.Size = new System.Drawing.Size(24, 24);
            this.cbxModComponent.TabIndex = 117;
            this.cbxModComponent.TabStop = false;
            this.cbxModComponent.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // cbxModBorder
            // 
            this.cbxModBorder.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBorder.AutoCheck = false;
            this.cbxModBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModBorder.ImageIndex = 4;
            this.cbxModBorder.ImageList = this.imageListTwoShotG8;
            this.cbxModBorder.Location = new System.Drawing.Point(67, -13);
            this.cbxModBorder.Name = "cbxModBorder";
            this.cbxModBorder.Size = new System.Drawing.Size(24, 24);
            this.cbxModBorder.TabIndex = 116;
            this.cbxModBorder.TabStop = false;
            this.cbxModBorder.Visible = false;
            // 
            // cbxModBody
            // 
            this.cbxModBody.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModBody.AutoCheck = false;
            this.cbxModBody.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModBody.ImageIndex = 10;
            this.cbxModBody.ImageList = this.imageListTwoShotG8;
            this.cbxModBody.Location = new System.Drawing.Point(168, 7);
            this.cbxModBody.Name = "cbxModBody";
            this.cbxModBody.Size = new System.Drawing.Size(24, 24);
            this.cbxModBody.TabIndex = 115;
            this.cbxModBody.TabStop = false;
            this.cbxModBody.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // cbxModPolygon
            // 
            this.cbxModPolygon.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModPolygon.AutoCheck = false;
            this.cbxModPolygon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModPolygon.ImageIndex = 6;
            this.cbxModPolygon.ImageList = this.imageListTwoShotG8;
            this.cbxModPolygon.Location = new System.Drawing.Point(120, 7);
            this.cbxModPolygon.Name = "cbxModPolygon";
            this.cbxModPolygon.Size = new System.Drawing.Size(24, 24);
            this.cbxModPolygon.TabIndex = 114;
            this.cbxModPolygon.TabStop = false;
            this.cbxModPolygon.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // cbxModEdge
            // 
            this.cbxModEdge.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModEdge.AutoCheck = false;
            this.cbxModEdge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModEdge.ImageIndex = 2;
            this.cbxModEdge.ImageList = this.imageListTwoShotG8;
            this.cbxModEdge.Location = new System.Drawing.Point(96, 7);
            this.cbxModEdge.Name = "cbxModEdge";
            this.cbxModEdge.Size = new System.Drawing.Size(24, 24);
            this.cbxModEdge.TabIndex = 113;
            this.cbxModEdge.TabStop = false;
            this.cbxModEdge.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // cbxModVertex
            // 
            this.cbxModVertex.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxModVertex.AutoCheck = false;
            this.cbxModVertex.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxModVertex.ImageIndex = 0;
            this.cbxModVertex.ImageList = this.imageListTwoShotG8;
            this.cbxModVertex.Location = new System.Drawing.Point(72, 7);
            this.cbxModVertex.Name = "cbxModVertex";
            this.cbxModVertex.Size = new System.Drawing.Size(24, 24);
            this.cbxModVertex.TabIndex = 112;
            this.cbxModVertex.TabStop = false;
            this.cbxModVertex.Click += new System.EventHandler(this.cbxMod_Click);
            // 
            // gbxMod
            // 
            this.gbxMod.Location = new System.Drawing.Point(4, 41);
            this.gbxMod.Name = "gbxMod";
            this.gbxMod.Size = new System.Drawing.Size(211, 656);
            this.gbxMod.TabIndex = 111;
            this.gbxMod.Visible = false;
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.panelMod);
            this.gbxMain.Controls.Add(this.cbxObjectList);
            this.gbxMain.Controls.Add(this.cbxModPaint);
            this.gbxMain.Controls.Add(this.cbxModSkin);
            this.gbxMain.Controls.Add(this.cbxRemoveCharacterMod);
            this.gbxMain.Controls.Add(this.cbxRedoListMod);
            this.gbxMain.Controls.Add(this.cbxUndoListMod);
            this.gbxMain.Controls.Add(this.cbxUndoMod);
            this.gbxMain.Controls.Add(this.cbxRedoMod);
            this.gbxMain.Controls.Add(this.cbxSaveMeshMod);
            this.gbxMain.Controls.Add(this.cbxModBorder);
            this.gbxMain.Controls.Add(this.gbxMod);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(220, 700);
            this.gbxMain.TabIndex = 128;
            // 
            // panelMod
            // 
            this.panelMod.Controls.Add(this.cbxMultiSelection);
            this.panelMod.Controls.Add(this.cbxModBone);
            this.panelMod.Controls.Add(this.cbxModVertex);
            this.panelMod.Controls.Add(this.cbxModEdge);
            this.panelMod.Controls.Add(this.cbxModPolygon);
            this.panelMod.Controls.Add(this.cbxModBody);
            this.panelMod.Controls.Add(this.cbxModComponent);
            this.panelMod.Location = new System.Drawing.Point(8, 3);
            this.panelMod.Name = "panelMod";
            this.panelMod.Size = new System.Drawing.Size(202, 40);
            this.panelMod.TabIndex = 129;
            // 
            // cbxMultiSelection
            // 
            this.cbxMultiSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMultiSelection.Checked = true;
            this.cbxMultiSelection.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxMultiSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMultiSelection.Image = ((System.Drawing.Image)(resources.GetObject("cbxMultiSelection.Image")));
            this.cbxMultiSelection.Location = new System.Drawing.Point(48, 7);
            this.cbxMultiSelection.Name = "cbxMultiSelection";
            this.cbxMultiSelection.Size = new System.Drawing.Size(24, 24);
            this.cbxMultiSelection.TabIndex = 128;
            this.cbxMultiSelection.TabStop = false;
            this.cbxMultiSelection.CheckedChanged += new System.EventHandler(this.cbxMultiSelection_CheckedChanged);
            // 
            // ModelDesignMainControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ModelDesignMainControl";
            this.Size = new System.Drawing.Size(220, 705);
            this.Load += new System.EventHandler(this.ModelDesignMainControl_Load);
            this.gbxMain.ResumeLayout(false);
            this.panelMod.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        #region Declare Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageListTwoShotG8;
        public CheckBox cbxObjectList;
        public CheckBox cbxModPaint;
        public CheckBox cbxModSkin;
        public CheckBox cbxModBone;
        public CheckBox cbxRemoveCharacterMod;
        public CheckBox cbxRedoListMod;
        public CheckBox cbxUndoListMod;
        public CheckBox cbxUndoMod;
        public CheckBox cbxRedoMod;
        public CheckBox cbxSaveMeshMod;
        public CheckBox cbxModComponent;
        public CheckBox cbxModBorder;
        public CheckBox cbxModBody;
        public CheckBox cbxModPolygon;
        public CheckBox cbxModEdge;
        public CheckBox cbxModVertex;
        public Panel gbxMod;
        public Panel gbxMain;
        public CheckBox cbxMultiSelection;
        private Panel panelMod;

        #endregion

        /// <summary>
        /// Sets the foreground of the nine mode buttons to the scheme's control back color.
        /// </summary>
        public void ApplyColorScheme() {
            cbxModBody.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModComponent.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModPolygon.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModEdge.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModVertex.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxMultiSelection.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModPaint.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModSkin.ForeColor = GraphicForm.formColorScheme.controlBackColor;
            cbxModBone.ForeColor = GraphicForm.formColorScheme.controlBackColor;
        }

        private void SetModeButtonImages() {
            // 100/100.0 is 1.0, so only scaled-up GUIs swap icons; at 100 percent the designer's
            // image-list icons stay.
            if (My3DUtil.GUIScale > 100/100.0) {
                ImageList iLview = mainForm.imageListViewportBtns;

                // Clearing ImageIndex and ImageList removes the small foreground icon, so only the
                // stretched background image shows. The indices used are bone 0, multi-selection
                // 1, vertex 2, edge 3, polygon 4, component 5 and body 6.
                this.cbxModBody.ImageIndex = -1;
                this.cbxModBody.ImageList = null;
                this.cbxModBody.BackgroundImage = iLview.Images[6];
                this.cbxModBody.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxModComponent.ImageIndex = -1;
                this.cbxModComponent.ImageList = null;
                this.cbxModComponent.BackgroundImage = iLview.Images[5];
                this.cbxModComponent.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxModPolygon.ImageIndex = -1;
                this.cbxModPolygon.ImageList = null;
                this.cbxModPolygon.BackgroundImage = iLview.Images[4];
                this.cbxModPolygon.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxModEdge.ImageIndex = -1;
                this.cbxModEdge.ImageList = null;
                this.cbxModEdge.BackgroundImage = iLview.Images[3];
                this.cbxModEdge.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxModVertex.ImageIndex = -1;
                this.cbxModVertex.ImageList = null;
                this.cbxModVertex.BackgroundImage = iLview.Images[2];
                this.cbxModVertex.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxMultiSelection.ImageIndex = -1;
                this.cbxMultiSelection.ImageList = null;
                // This button was given a resource Image rather than a list index, so that is
                // cleared too.
                this.cbxMultiSelection.Image = null;
                this.cbxMultiSelection.BackgroundImage = iLview.Images[1];
                this.cbxMultiSelection.BackgroundImageLayout = ImageLayout.Stretch;

                this.cbxModBone.ImageIndex = -1;
                this.cbxModBone.ImageList = null;
                this.cbxModBone.BackgroundImage = iLview.Images[0];
                this.cbxModBone.BackgroundImageLayout = ImageLayout.Stretch;
            }
        }

        /// <summary>
        /// Ends with Paint, Skin and Border as children of gbxMain and Bone, Vertex, Edge, Polygon,
        /// Component and Body as children of panelMod.
        /// </summary>
        private void ModelDesignMainControl_Load(object sender, EventArgs e) {
            gbxMain.Controls.Remove(cbxModPaint);
            gbxMain.Controls.Remove(cbxModBone);
            gbxMain.Controls.Remove(cbxModSkin);
            gbxMain.Controls.Remove(cbxModVertex);
            gbxMain.Controls.Remove(cbxModEdge);
            gbxMain.Controls.Remove(cbxModBorder);
            gbxMain.Controls.Remove(cbxModPolygon);
            gbxMain.Controls.Remove(cbxModComponent);
            gbxMain.Controls.Remove(cbxModBody);

            gbxMain.Controls.Add(cbxModPaint);
            panelMod.Controls.Add(cbxModBone);
            gbxMain.Controls.Add(cbxModSkin);
            panelMod.Controls.Add(cbxModVertex);
            panelMod.Controls.Add(cbxModEdge);
            gbxMain.Controls.Add(cbxModBorder);
            panelMod.Controls.Add(cbxModPolygon);
            panelMod.Controls.Add(cbxModComponent);
            panelMod.Controls.Add(cbxModBody);
            
        }

        private void cbxMultiSelection_CheckedChanged(object sender, EventArgs e) {
            // When unchecked, the button blends into its parent's background.
            cbxMultiSelection.BackColor = cbxMultiSelection.Checked ? Color.YellowGreen :
                cbxMultiSelection.Parent.BackColor;

            // Keeps the main form's menu item in step with the button.
            mainForm.mnuStreamLineEngineMultiSelection.Checked = cbxMultiSelection.Checked;
        }

        private void cbxMod_Click(object sender, EventArgs e) {
            if (cbxModObjectMode_Click != null)
                cbxModObjectMode_Click(sender, e);
        }

        internal System.Drawing.Size GetVisualSize() {
            // Reports the inner panel's size (220 by 700 from the designer) rather than the
            // control's own size (220 by 705).
            return gbxMain.Size;
        }
    }
}
