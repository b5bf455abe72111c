/*
 * Builds a dialog of per-format import and export options: one group box each for the native
 * format (gbxVWS), OBJ, Collada (dae), DXF and FBX, plus shared import options below them. The
 * designer lays the five boxes out side by side, and the constructor then moves them all onto
 * gbxVWS's position so they overlap in one column. After building the controls, the constructor
 * sets the DXF line-import dependency, styles the menu strip and scales the UI. On Load the form
 * trims its height to end just below the Apply button. The controls are protected, so derived
 * types can read and write them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public class FileFormatOptionSettingForm : FrontOperationForm
    {
        /// <summary>
        /// Uses DialogResult.Cancel and is the form's CancelButton, so Esc closes the dialog with
        /// Cancel.
        /// </summary>
        protected Button btnCancel;
        /// <summary>
        /// The form's AcceptButton, so Enter clicks it; it sets no DialogResult of its own.
        /// </summary>
        protected Button btnApply;
        protected ComboBox cmbxFormats;
        private Label label1;
        /// <summary>
        /// Its Location is the anchor that the other four format boxes are moved onto in the
        /// constructor.
        /// </summary>
        protected GroupBox gbxVWS;
        protected GroupBox gbxOBJ;
        protected CheckBox cbxExportVertexNormalObj;
        protected CheckBox cbxExportTextureObj;
        protected CheckBox cbxExportSubdivisionObj;
        /// <summary>
        /// Every scale spinner in the form allows 0.001 to 1000 with three decimals and defaults to
        /// 1; the Minimum's fourth int, 196608, is 3 &lt;&lt; 16, which sets a decimal scale of 3
        /// on the value 1.
        /// </summary>
        protected NumericUpDown nudScaleExportObj;
        private Label label2;
        private Label label3;
        protected NumericUpDown nudScaleImportObj;
        private GroupBox groupBox1;
        protected CheckBox cbxDivideIntoMeshesByPolygonGroup;
        protected CheckBox cbxRegroupPolygon;
        protected CheckBox cbxDivideIntoObjectsByPolygonGroup;
        protected GroupBox gbxCollada;
        private Label label4;
        protected ComboBox cmbxDaeExportUnitTerm;
        private Label label13;
        private Label label12;
        protected ComboBox cmbxDaeExportRotationStyle;
        private Label label11;
        protected ComboBox cmbxDaeExportUpAxis;
        protected CheckBox cbxDaeExportFlipTxV;
        protected CheckBox cbxDaeExportGrouping;
        protected CheckBox cbxDaeExportVertexColor;
        protected CheckBox cbxDaeExportTexture;
        protected CheckBox cbxDaeImportFlipTxV;
        protected NumericUpDown nudDaeImportScale;
        private Label label10;
        protected NumericUpDown nudDaeExportScale;
        private Label label14;
        /// <summary>
        /// Defaults to "100", and its KeyPress goes through the shared digit-box helper.
        /// </summary>
        protected TextBox txtDaeExportNumUnit;
        protected ComboBox cmbxDaeExportFaceOutputStyle;
        private GroupBox groupBox4;
        protected CheckBox cbxDaeExportFlattenHierarchy;
        private Label label5;
        protected TextBox txtDaeExportAuthor;
        protected CheckBox cbxDaeExportTextureTangents;
        protected CheckBox cbxDaeExportNormals;
        protected CheckBox cbxDaeExportAlignTopNodeToWorldOrientation;
        protected CheckBox cbxDaeExportAlignTopNodeToWorldOrigin;
        private Label label7;
        protected ComboBox cmbxObjImportUpAxis;
        private Label label6;
        protected ComboBox cmbxObjExportUpAxis;
        protected CheckBox cbxRegroupPolygonByObjects;
        protected TextBox txtImportToNode_nvil;
        private Label label15;
        protected TextBox txtImportToNode_obj;
        private Label label8;
        protected TextBox txtImportToNode_dae;
        private Label label9;
        protected CheckBox cbxImportToOwnFileGroup;
        protected CheckBox cbxExportVisibleObjectsOnlyObj;
        protected CheckBox cbxDaeExportFreezeScale;
        private Label label16;
        protected CheckBox cbxSaveToDxfToo;
        protected CheckBox cbxSaveToFbxToo;
        protected CheckBox cbxSaveToDaeToo;
        protected CheckBox cbxSaveToObjToo;
        protected CheckBox cbxDaeExportDeinstance;
        protected GroupBox gbxDXF;
        private Label label17;
        /// <summary>
        /// Unlike the export up-axis boxes, this list has a fourth entry, "Setting in file", at
        /// index 3; cmbxfbxImportUpAxis has the same entry.
        /// </summary>
        protected ComboBox cmbxdxfImportUpAxis;
        protected CheckBox cbxdxfExportDeinstance;
        protected CheckBox cbxdxfExportFreezeScale;
        protected TextBox txtImportToNode_dxf;
        private Label label18;
        protected CheckBox cbxdxfExportAlignTopNodeToWorldOrientation;
        protected CheckBox cbxdxfExportAlignTopNodeToWorldOrigin;
        protected CheckBox cbxdxfExportNormals;
        protected CheckBox cbxdxfExportFlattenHierarchy;
        private Label label19;
        protected ComboBox cmbxdxfExportUpAxis;
        protected CheckBox cbxdxfExportFlipTxV;
        protected CheckBox cbxdxfExportGrouping;
        protected CheckBox cbxdxfExportVertexColor;
        protected CheckBox cbxdxfExportTexture;
        protected CheckBox cbxdxfImportFlipTxV;
        private Label label20;
        protected NumericUpDown nuddxfImportScale;
        private Label label21;
        protected NumericUpDown nuddxfExportScale;
        private GroupBox groupBox3;
        protected GroupBox gbxFBX;
        private Label label22;
        protected ComboBox cmbxfbxImportUpAxis;
        protected CheckBox cbxfbxExportDeinstance;
        protected CheckBox cbxfbxExportFreezeScale;
        protected TextBox txtImportToNode_fbx;
        private Label label23;
        protected CheckBox cbxfbxExportAlignTopNodeToWorldOrientation;
        protected CheckBox cbxfbxExportAlignTopNodeToWorldOrigin;
        protected CheckBox cbxfbxExportNormals;
        protected CheckBox cbxfbxExportFlattenHierarchy;
        private Label label24;
        protected ComboBox cmbxfbxExportUpAxis;
        protected CheckBox cbxfbxExportFlipTxV;
        protected CheckBox cbxfbxExportGrouping;
        protected CheckBox cbxfbxExportVertexColor;
        protected CheckBox cbxfbxExportTexture;
        protected CheckBox cbxfbxImportFlipTxV;
        private Label label25;
        protected NumericUpDown nudfbxImportScale;
        private Label label26;
        protected NumericUpDown nudfbxExportScale;
        private GroupBox groupBox6;
        protected CheckBox cbxdxfExportTextureTangents;
        protected CheckBox cbxfbxExportTextureTangents;
        private Label label27;
        protected ComboBox cmbxfbxExportFormat;
        protected CheckBox cbxdxfImportIsolatedVertices;
        protected CheckBox cbxfbxImportMapSceneHierarchy;
        protected CheckBox cbxfbxExportMapSceneHierarchy;
        protected CheckBox cbxExportKeepCurrentTexturePathObj;
        protected CheckBox cbxDaeExportKeepCurrentTexturePath;
        protected CheckBox cbxdxfExportKeepCurrentTexturePath;
        protected CheckBox cbxfbxExportKeepCurrentTexturePath;
        protected CheckBox cbxObjImportIgnoreMaterial;
        protected CheckBox cbxDaeImportIgnoreMaterial;
        protected CheckBox cbxDxfImportIgnoreMaterial;
        protected CheckBox cbxFbxImportIgnoreMaterial;
        protected CheckBox cbxfbxDivideIntoObjectsByPolygonGroup;
        protected CheckBox cbxImportAsHardEdgeObject;
        private GroupBox groupBox2;
        protected RadioButton rdbSurfaceTypeAutoDetect;
        protected RadioButton rdbSurfaceTypeOrganic;
        protected RadioButton rdbSurfaceTypeHardEdge;
        protected CheckBox cbxdxfImportAllLinesInOneSpline;
        protected CheckBox cbxDaeExportSubdivision;
        protected CheckBox cbxfbxExportSubdivision;
        protected CheckBox cbxVWSIgnoreSubdOnLoading;
        private GroupBox groupBox5;
        protected CheckBox cbxObjImportReplaceByName;
        protected CheckBox cbxDaeImportReplaceByName;
        protected CheckBox cbxFbxImportReplaceByName;
        protected CheckBox cbxExportVertexColorObj;
        /// <summary>
        /// Created inside components and assigned to Menu by the designer, but the constructor sets
        /// Menu to null, so menuStrip1 is the menu the user sees.
        /// </summary>
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        public MenuItem mnuSaveToSpecificSettings;
        public MenuItem mnuLoadSpecificSettings;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        /// <summary>
        /// mnuSave and mnuLoad are public, so code outside the form can reach them; no Click
        /// handlers are attached here.
        /// </summary>
        public ToolStripMenuItem mnuSave;
        public ToolStripMenuItem mnuLoad;
        private Label label28;
        protected CheckBox cbxFbxImportAutoSmooth;

        /// <summary>
        /// Owns mainMenu1, which was created with this container, so Dispose releases it even
        /// though it is detached from the form.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public FileFormatOptionSettingForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();

            // Stacks the OBJ and Collada boxes onto the native-format box's spot; they keep their
            // own Visible settings.
            this.gbxOBJ.Location = this.gbxVWS.Location;
            this.gbxCollada.Location = this.gbxVWS.Location;

            this.gbxDXF.Location = this.gbxVWS.Location;
            this.gbxFBX.Location = this.gbxVWS.Location;

            // The designer leaves the "Import lines" box unchecked, so CheckedChanged never fires
            // at startup. Calling the handler directly disables "Put all lines in one spline" from
            // the start. The null arguments are fine because the handler ignores them.
            this.cbxdxfImportIsolatedVertices_CheckedChanged(null, null);
            
            this.Load += new EventHandler(FileFormatOptionSettingForm_Load);

            CheckBoxTwin.Create(new Control[] { this.btnCancel, this.btnApply });
            
            // mainMenu1 receives the custom draw setup and is then detached, leaving menuStrip1 as
            // the only visible menu bar.
            AnimationDesignForm.BuildMenuItemDraw(this.mainMenu1);
            this.Menu = null;
            AnimationDesignForm.BuildMenuItemDraw(this.menuStrip1);
            this.menuStrip1.BackColor = GraphicForm.MnuStripBackColor;
            this.menuStrip1.Renderer = new MenusUtil.NewColourRenderer();
            // foreach casts each entry to ToolStripMenuItem, so every item at both levels must be
            // of that type. Only the top level and its direct drop-down items are recoloured.
            foreach (ToolStripMenuItem menuRoot in this.menuStrip1.Items)
            {
                menuRoot.BackColor = GraphicForm.MenuItemNormalBackColor;
                menuRoot.ForeColor = GraphicForm.MenuItemTextForeColor;
                foreach (ToolStripMenuItem menu in menuRoot.DropDownItems)
                {
                    menu.BackColor = GraphicForm.MenuItemNormalBackColor;
                    menu.ForeColor = GraphicForm.MenuItemTextForeColor;
                }
            }

            // The tag marks this two-line note about splitting packed splines as having a fixed
            // label length.
            this.label28.Tag = GraphicForm.FixedLableLengthTag;

            // Runs after all layout changes above, so the scaling sees the stacked group-box
            // positions.
            this.ScaleUI_Core();
        }


        private void FileFormatOptionSettingForm_Load(object sender, EventArgs e)
        {
            // The client height ends 10 scaled pixels below Apply, and only the height changes. At
            // OverallScale 1, with Apply at Y 750 and 26 high: 750 + 26 + (int)(10 + 0.5) = 786.
            // At 1.5 the gap is (int)(15.5) = 15, since adding 0.5 before truncating rounds to the
            // nearest pixel.
            ClientSize = new Size(ClientSize.Width, btnApply.Location.Y + btnApply.Height + (int)(My3DUtil.OverallScale * 10 + 0.5f));
        }

        #region Code generate by designer

        /// <summary>
        /// Left empty, so calls to ScaleUI on this form do nothing; scaling is triggered through
        /// ScaleUI_Core in the constructor.
        /// </summary>
        protected override void ScaleUI()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran; base.Dispose runs either
            // way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.cmbxFormats = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gbxVWS = new System.Windows.Forms.GroupBox();
            this.cbxVWSIgnoreSubdOnLoading = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cbxSaveToDxfToo = new System.Windows.Forms.CheckBox();
            this.cbxSaveToFbxToo = new System.Windows.Forms.CheckBox();
            this.cbxSaveToDaeToo = new System.Windows.Forms.CheckBox();
            this.cbxSaveToObjToo = new System.Windows.Forms.CheckBox();
            this.txtImportToNode_nvil = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.gbxOBJ = new System.Windows.Forms.GroupBox();
            this.cbxExportVertexColorObj = new System.Windows.Forms.CheckBox();
            this.cbxObjImportReplaceByName = new System.Windows.Forms.CheckBox();
            this.cbxObjImportIgnoreMaterial = new System.Windows.Forms.CheckBox();
            this.cbxExportKeepCurrentTexturePathObj = new System.Windows.Forms.CheckBox();
            this.cbxExportVisibleObjectsOnlyObj = new System.Windows.Forms.CheckBox();
            this.txtImportToNode_obj = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbxRegroupPolygonByObjects = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbxObjImportUpAxis = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbxObjExportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxDivideIntoObjectsByPolygonGroup = new System.Windows.Forms.CheckBox();
            this.cbxRegroupPolygon = new System.Windows.Forms.CheckBox();
            this.cbxDivideIntoMeshesByPolygonGroup = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.nudScaleImportObj = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.nudScaleExportObj = new System.Windows.Forms.NumericUpDown();
            this.cbxExportSubdivisionObj = new System.Windows.Forms.CheckBox();
            this.cbxExportTextureObj = new System.Windows.Forms.CheckBox();
            this.cbxExportVertexNormalObj = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gbxCollada = new System.Windows.Forms.GroupBox();
            this.cbxDaeImportReplaceByName = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportSubdivision = new System.Windows.Forms.CheckBox();
            this.cbxDaeImportIgnoreMaterial = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportKeepCurrentTexturePath = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportDeinstance = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportFreezeScale = new System.Windows.Forms.CheckBox();
            this.txtImportToNode_dae = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbxDaeExportAlignTopNodeToWorldOrientation = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportAlignTopNodeToWorldOrigin = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportTextureTangents = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportNormals = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtDaeExportAuthor = new System.Windows.Forms.TextBox();
            this.cbxDaeExportFlattenHierarchy = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbxDaeExportUnitTerm = new System.Windows.Forms.ComboBox();
            this.txtDaeExportNumUnit = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbxDaeExportRotationStyle = new System.Windows.Forms.ComboBox();
            this.cmbxDaeExportFaceOutputStyle = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbxDaeExportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxDaeExportFlipTxV = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportGrouping = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportVertexColor = new System.Windows.Forms.CheckBox();
            this.cbxDaeExportTexture = new System.Windows.Forms.CheckBox();
            this.cbxDaeImportFlipTxV = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudDaeImportScale = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.nudDaeExportScale = new System.Windows.Forms.NumericUpDown();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbxImportToOwnFileGroup = new System.Windows.Forms.CheckBox();
            this.gbxDXF = new System.Windows.Forms.GroupBox();
            this.label28 = new System.Windows.Forms.Label();
            this.cbxdxfImportAllLinesInOneSpline = new System.Windows.Forms.CheckBox();
            this.cbxDxfImportIgnoreMaterial = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportKeepCurrentTexturePath = new System.Windows.Forms.CheckBox();
            this.cbxdxfImportIsolatedVertices = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.cmbxdxfImportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxdxfExportDeinstance = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportFreezeScale = new System.Windows.Forms.CheckBox();
            this.txtImportToNode_dxf = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.cbxdxfExportAlignTopNodeToWorldOrientation = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportAlignTopNodeToWorldOrigin = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportTextureTangents = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportNormals = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportFlattenHierarchy = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.cmbxdxfExportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxdxfExportFlipTxV = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportGrouping = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportVertexColor = new System.Windows.Forms.CheckBox();
            this.cbxdxfExportTexture = new System.Windows.Forms.CheckBox();
            this.cbxdxfImportFlipTxV = new System.Windows.Forms.CheckBox();
            this.label20 = new System.Windows.Forms.Label();
            this.nuddxfImportScale = new System.Windows.Forms.NumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.nuddxfExportScale = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.gbxFBX = new System.Windows.Forms.GroupBox();
            this.cbxFbxImportReplaceByName = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportSubdivision = new System.Windows.Forms.CheckBox();
            this.cbxfbxDivideIntoObjectsByPolygonGroup = new System.Windows.Forms.CheckBox();
            this.cbxFbxImportIgnoreMaterial = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportKeepCurrentTexturePath = new System.Windows.Forms.CheckBox();
            this.cbxfbxImportMapSceneHierarchy = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportMapSceneHierarchy = new System.Windows.Forms.CheckBox();
            this.label27 = new System.Windows.Forms.Label();
            this.cmbxfbxExportFormat = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.cmbxfbxImportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxfbxExportDeinstance = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportFreezeScale = new System.Windows.Forms.CheckBox();
            this.txtImportToNode_fbx = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cbxfbxExportAlignTopNodeToWorldOrientation = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportAlignTopNodeToWorldOrigin = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportTextureTangents = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportNormals = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportFlattenHierarchy = new System.Windows.Forms.CheckBox();
            this.label24 = new System.Windows.Forms.Label();
            this.cmbxfbxExportUpAxis = new System.Windows.Forms.ComboBox();
            this.cbxfbxExportFlipTxV = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportGrouping = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportVertexColor = new System.Windows.Forms.CheckBox();
            this.cbxfbxExportTexture = new System.Windows.Forms.CheckBox();
            this.cbxfbxImportFlipTxV = new System.Windows.Forms.CheckBox();
            this.label25 = new System.Windows.Forms.Label();
            this.nudfbxImportScale = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nudfbxExportScale = new System.Windows.Forms.NumericUpDown();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.cbxImportAsHardEdgeObject = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbSurfaceTypeAutoDetect = new System.Windows.Forms.RadioButton();
            this.rdbSurfaceTypeOrganic = new System.Windows.Forms.RadioButton();
            this.rdbSurfaceTypeHardEdge = new System.Windows.Forms.RadioButton();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuSaveToSpecificSettings = new System.Windows.Forms.MenuItem();
            this.mnuLoadSpecificSettings = new System.Windows.Forms.MenuItem();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.cbxFbxImportAutoSmooth = new System.Windows.Forms.CheckBox();
            this.gbxVWS.SuspendLayout();
            this.gbxOBJ.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleImportObj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleExportObj)).BeginInit();
            this.gbxCollada.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDaeImportScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDaeExportScale)).BeginInit();
            this.gbxDXF.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuddxfImportScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuddxfExportScale)).BeginInit();
            this.gbxFBX.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudfbxImportScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudfbxExportScale)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(46, 750);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 26);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(182, 750);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(90, 26);
            this.btnApply.TabIndex = 0;
            this.btnApply.Text = "Apply";
            // 
            // cmbxFormats
            // 
            this.cmbxFormats.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxFormats.Location = new System.Drawing.Point(96, 36);
            this.cmbxFormats.Name = "cmbxFormats";
            this.cmbxFormats.Size = new System.Drawing.Size(157, 21);
            this.cmbxFormats.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 27);
            this.label1.TabIndex = 4;
            this.label1.Text = "Formats";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbxVWS
            // 
            this.gbxVWS.Controls.Add(this.cbxVWSIgnoreSubdOnLoading);
            this.gbxVWS.Controls.Add(this.groupBox5);
            this.gbxVWS.Controls.Add(this.label16);
            this.gbxVWS.Controls.Add(this.cbxSaveToDxfToo);
            this.gbxVWS.Controls.Add(this.cbxSaveToFbxToo);
            this.gbxVWS.Controls.Add(this.cbxSaveToDaeToo);
            this.gbxVWS.Controls.Add(this.cbxSaveToObjToo);
            this.gbxVWS.Controls.Add(this.txtImportToNode_nvil);
            this.gbxVWS.Controls.Add(this.label15);
            this.gbxVWS.Location = new System.Drawing.Point(10, 64);
            this.gbxVWS.Name = "gbxVWS";
            this.gbxVWS.Size = new System.Drawing.Size(304, 579);
            this.gbxVWS.TabIndex = 3;
            this.gbxVWS.TabStop = false;
            // 
            // cbxVWSIgnoreSubdOnLoading
            // 
            this.cbxVWSIgnoreSubdOnLoading.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxVWSIgnoreSubdOnLoading.Location = new System.Drawing.Point(36, 50);
            this.cbxVWSIgnoreSubdOnLoading.Name = "cbxVWSIgnoreSubdOnLoading";
            this.cbxVWSIgnoreSubdOnLoading.Size = new System.Drawing.Size(210, 21);
            this.cbxVWSIgnoreSubdOnLoading.TabIndex = 37;
            this.cbxVWSIgnoreSubdOnLoading.Text = "Ignore subdivision on loading";
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(10, 216);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(249, 9);
            this.groupBox5.TabIndex = 36;
            this.groupBox5.TabStop = false;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(32, 249);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(170, 17);
            this.label16.TabIndex = 35;
            this.label16.Text = "Save to these formats too";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxSaveToDxfToo
            // 
            this.cbxSaveToDxfToo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveToDxfToo.Location = new System.Drawing.Point(58, 342);
            this.cbxSaveToDxfToo.Name = "cbxSaveToDxfToo";
            this.cbxSaveToDxfToo.Size = new System.Drawing.Size(44, 21);
            this.cbxSaveToDxfToo.TabIndex = 34;
            this.cbxSaveToDxfToo.Text = "dxf";
            // 
            // cbxSaveToFbxToo
            // 
            this.cbxSaveToFbxToo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveToFbxToo.Location = new System.Drawing.Point(58, 323);
            this.cbxSaveToFbxToo.Name = "cbxSaveToFbxToo";
            this.cbxSaveToFbxToo.Size = new System.Drawing.Size(44, 21);
            this.cbxSaveToFbxToo.TabIndex = 33;
            this.cbxSaveToFbxToo.Text = "fbx";
            // 
            // cbxSaveToDaeToo
            // 
            this.cbxSaveToDaeToo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveToDaeToo.Location = new System.Drawing.Point(58, 305);
            this.cbxSaveToDaeToo.Name = "cbxSaveToDaeToo";
            this.cbxSaveToDaeToo.Size = new System.Drawing.Size(50, 21);
            this.cbxSaveToDaeToo.TabIndex = 32;
            this.cbxSaveToDaeToo.Text = "dae";
            // 
            // cbxSaveToObjToo
            // 
            this.cbxSaveToObjToo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSaveToObjToo.Location = new System.Drawing.Point(58, 286);
            this.cbxSaveToObjToo.Name = "cbxSaveToObjToo";
            this.cbxSaveToObjToo.Size = new System.Drawing.Size(45, 21);
            this.cbxSaveToObjToo.TabIndex = 31;
            this.cbxSaveToObjToo.Text = "obj";
            // 
            // txtImportToNode_nvil
            // 
            this.txtImportToNode_nvil.Location = new System.Drawing.Point(8, 547);
            this.txtImportToNode_nvil.Name = "txtImportToNode_nvil";
            this.txtImportToNode_nvil.Size = new System.Drawing.Size(252, 20);
            this.txtImportToNode_nvil.TabIndex = 30;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 526);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(173, 17);
            this.label15.TabIndex = 29;
            this.label15.Text = "Import into hierarchy node";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbxOBJ
            // 
            this.gbxOBJ.Controls.Add(this.cbxExportVertexColorObj);
            this.gbxOBJ.Controls.Add(this.cbxObjImportReplaceByName);
            this.gbxOBJ.Controls.Add(this.cbxObjImportIgnoreMaterial);
            this.gbxOBJ.Controls.Add(this.cbxExportKeepCurrentTexturePathObj);
            this.gbxOBJ.Controls.Add(this.cbxExportVisibleObjectsOnlyObj);
            this.gbxOBJ.Controls.Add(this.txtImportToNode_obj);
            this.gbxOBJ.Controls.Add(this.label8);
            this.gbxOBJ.Controls.Add(this.cbxRegroupPolygonByObjects);
            this.gbxOBJ.Controls.Add(this.label7);
            this.gbxOBJ.Controls.Add(this.cmbxObjImportUpAxis);
            this.gbxOBJ.Controls.Add(this.label6);
            this.gbxOBJ.Controls.Add(this.cmbxObjExportUpAxis);
            this.gbxOBJ.Controls.Add(this.cbxDivideIntoObjectsByPolygonGroup);
            this.gbxOBJ.Controls.Add(this.cbxRegroupPolygon);
            this.gbxOBJ.Controls.Add(this.cbxDivideIntoMeshesByPolygonGroup);
            this.gbxOBJ.Controls.Add(this.label3);
            this.gbxOBJ.Controls.Add(this.nudScaleImportObj);
            this.gbxOBJ.Controls.Add(this.label2);
            this.gbxOBJ.Controls.Add(this.nudScaleExportObj);
            this.gbxOBJ.Controls.Add(this.cbxExportSubdivisionObj);
            this.gbxOBJ.Controls.Add(this.cbxExportTextureObj);
            this.gbxOBJ.Controls.Add(this.cbxExportVertexNormalObj);
            this.gbxOBJ.Controls.Add(this.groupBox1);
            this.gbxOBJ.Location = new System.Drawing.Point(343, 37);
            this.gbxOBJ.Name = "gbxOBJ";
            this.gbxOBJ.Size = new System.Drawing.Size(305, 579);
            this.gbxOBJ.TabIndex = 5;
            this.gbxOBJ.TabStop = false;
            // 
            // cbxExportVertexColorObj
            // 
            this.cbxExportVertexColorObj.Location = new System.Drawing.Point(8, 65);
            this.cbxExportVertexColorObj.Name = "cbxExportVertexColorObj";
            this.cbxExportVertexColorObj.Size = new System.Drawing.Size(212, 20);
            this.cbxExportVertexColorObj.TabIndex = 41;
            this.cbxExportVertexColorObj.Text = "Export vertex color";
            // 
            // cbxObjImportReplaceByName
            // 
            this.cbxObjImportReplaceByName.Location = new System.Drawing.Point(10, 351);
            this.cbxObjImportReplaceByName.Name = "cbxObjImportReplaceByName";
            this.cbxObjImportReplaceByName.Size = new System.Drawing.Size(140, 21);
            this.cbxObjImportReplaceByName.TabIndex = 40;
            this.cbxObjImportReplaceByName.Text = "Replace by name";
            this.cbxObjImportReplaceByName.CheckedChanged += new System.EventHandler(this.cbxObjImportReplaceByName_CheckedChanged);
            // 
            // cbxObjImportIgnoreMaterial
            // 
            this.cbxObjImportIgnoreMaterial.Location = new System.Drawing.Point(10, 332);
            this.cbxObjImportIgnoreMaterial.Name = "cbxObjImportIgnoreMaterial";
            this.cbxObjImportIgnoreMaterial.Size = new System.Drawing.Size(168, 21);
            this.cbxObjImportIgnoreMaterial.TabIndex = 39;
            this.cbxObjImportIgnoreMaterial.Text = "Ignore materials in file";
            this.cbxObjImportIgnoreMaterial.CheckedChanged += new System.EventHandler(this.cbxObjImportIgnoreMaterial_CheckedChanged);
            // 
            // cbxExportKeepCurrentTexturePathObj
            // 
            this.cbxExportKeepCurrentTexturePathObj.Location = new System.Drawing.Point(10, 102);
            this.cbxExportKeepCurrentTexturePathObj.Name = "cbxExportKeepCurrentTexturePathObj";
            this.cbxExportKeepCurrentTexturePathObj.Size = new System.Drawing.Size(211, 20);
            this.cbxExportKeepCurrentTexturePathObj.TabIndex = 30;
            this.cbxExportKeepCurrentTexturePathObj.Text = "Keep current texture path";
            // 
            // cbxExportVisibleObjectsOnlyObj
            // 
            this.cbxExportVisibleObjectsOnlyObj.Location = new System.Drawing.Point(10, 175);
            this.cbxExportVisibleObjectsOnlyObj.Name = "cbxExportVisibleObjectsOnlyObj";
            this.cbxExportVisibleObjectsOnlyObj.Size = new System.Drawing.Size(211, 21);
            this.cbxExportVisibleObjectsOnlyObj.TabIndex = 29;
            this.cbxExportVisibleObjectsOnlyObj.Text = "Export visible objects only";
            // 
            // txtImportToNode_obj
            // 
            this.txtImportToNode_obj.Location = new System.Drawing.Point(8, 547);
            this.txtImportToNode_obj.Name = "txtImportToNode_obj";
            this.txtImportToNode_obj.Size = new System.Drawing.Size(252, 20);
            this.txtImportToNode_obj.TabIndex = 28;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 526);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(173, 17);
            this.label8.TabIndex = 24;
            this.label8.Text = "Import into hierarchy node";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxRegroupPolygonByObjects
            // 
            this.cbxRegroupPolygonByObjects.Location = new System.Drawing.Point(10, 157);
            this.cbxRegroupPolygonByObjects.Name = "cbxRegroupPolygonByObjects";
            this.cbxRegroupPolygonByObjects.Size = new System.Drawing.Size(211, 21);
            this.cbxRegroupPolygonByObjects.TabIndex = 23;
            this.cbxRegroupPolygonByObjects.Text = "Regroup polygons by objects";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(127, 398);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(125, 19);
            this.label7.TabIndex = 22;
            this.label7.Text = "Coordinate  system";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxObjImportUpAxis
            // 
            this.cmbxObjImportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxObjImportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
            this.cmbxObjImportUpAxis.Location = new System.Drawing.Point(10, 397);
            this.cmbxObjImportUpAxis.Name = "cmbxObjImportUpAxis";
            this.cmbxObjImportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxObjImportUpAxis.TabIndex = 21;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(130, 202);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(124, 18);
            this.label6.TabIndex = 20;
            this.label6.Text = "Coordinate  system";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxObjExportUpAxis
            // 
            this.cmbxObjExportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxObjExportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
            this.cmbxObjExportUpAxis.Location = new System.Drawing.Point(10, 201);
            this.cmbxObjExportUpAxis.Name = "cmbxObjExportUpAxis";
            this.cmbxObjExportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxObjExportUpAxis.TabIndex = 19;
            // 
            // cbxDivideIntoObjectsByPolygonGroup
            // 
            this.cbxDivideIntoObjectsByPolygonGroup.Location = new System.Drawing.Point(10, 314);
            this.cbxDivideIntoObjectsByPolygonGroup.Name = "cbxDivideIntoObjectsByPolygonGroup";
            this.cbxDivideIntoObjectsByPolygonGroup.Size = new System.Drawing.Size(266, 21);
            this.cbxDivideIntoObjectsByPolygonGroup.TabIndex = 9;
            this.cbxDivideIntoObjectsByPolygonGroup.Text = "Divide into objects by polygon groups";
            this.cbxDivideIntoObjectsByPolygonGroup.CheckedChanged += new System.EventHandler(this.cbxDivideIntoObjectsByPolygonGroup_CheckedChanged);
            // 
            // cbxRegroupPolygon
            // 
            this.cbxRegroupPolygon.Location = new System.Drawing.Point(10, 138);
            this.cbxRegroupPolygon.Name = "cbxRegroupPolygon";
            this.cbxRegroupPolygon.Size = new System.Drawing.Size(211, 21);
            this.cbxRegroupPolygon.TabIndex = 8;
            this.cbxRegroupPolygon.Text = "Regroup polygons by meshes";
            // 
            // cbxDivideIntoMeshesByPolygonGroup
            // 
            this.cbxDivideIntoMeshesByPolygonGroup.Location = new System.Drawing.Point(10, 295);
            this.cbxDivideIntoMeshesByPolygonGroup.Name = "cbxDivideIntoMeshesByPolygonGroup";
            this.cbxDivideIntoMeshesByPolygonGroup.Size = new System.Drawing.Size(270, 21);
            this.cbxDivideIntoMeshesByPolygonGroup.TabIndex = 7;
            this.cbxDivideIntoMeshesByPolygonGroup.Text = "Divide into meshes by polygon groups";
            this.cbxDivideIntoMeshesByPolygonGroup.CheckedChanged += new System.EventHandler(this.cbxDivideIntoMeshesByPolygonGroup_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(106, 257);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Import scale";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudScaleImportObj
            // 
            this.nudScaleImportObj.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudScaleImportObj.DecimalPlaces = 3;
            this.nudScaleImportObj.Location = new System.Drawing.Point(10, 258);
            this.nudScaleImportObj.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScaleImportObj.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudScaleImportObj.Name = "nudScaleImportObj";
            this.nudScaleImportObj.Size = new System.Drawing.Size(86, 20);
            this.nudScaleImportObj.TabIndex = 5;
            this.nudScaleImportObj.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(106, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 24);
            this.label2.TabIndex = 4;
            this.label2.Text = "Export scale";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudScaleExportObj
            // 
            this.nudScaleExportObj.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudScaleExportObj.DecimalPlaces = 3;
            this.nudScaleExportObj.Location = new System.Drawing.Point(10, 18);
            this.nudScaleExportObj.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudScaleExportObj.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudScaleExportObj.Name = "nudScaleExportObj";
            this.nudScaleExportObj.Size = new System.Drawing.Size(86, 20);
            this.nudScaleExportObj.TabIndex = 3;
            this.nudScaleExportObj.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbxExportSubdivisionObj
            // 
            this.cbxExportSubdivisionObj.Location = new System.Drawing.Point(10, 120);
            this.cbxExportSubdivisionObj.Name = "cbxExportSubdivisionObj";
            this.cbxExportSubdivisionObj.Size = new System.Drawing.Size(211, 21);
            this.cbxExportSubdivisionObj.TabIndex = 2;
            this.cbxExportSubdivisionObj.Text = "Export subdivision";
            // 
            // cbxExportTextureObj
            // 
            this.cbxExportTextureObj.Location = new System.Drawing.Point(10, 83);
            this.cbxExportTextureObj.Name = "cbxExportTextureObj";
            this.cbxExportTextureObj.Size = new System.Drawing.Size(211, 21);
            this.cbxExportTextureObj.TabIndex = 1;
            this.cbxExportTextureObj.Text = "Export textures and texcoords";
            // 
            // cbxExportVertexNormalObj
            // 
            this.cbxExportVertexNormalObj.Location = new System.Drawing.Point(10, 46);
            this.cbxExportVertexNormalObj.Name = "cbxExportVertexNormalObj";
            this.cbxExportVertexNormalObj.Size = new System.Drawing.Size(211, 21);
            this.cbxExportVertexNormalObj.TabIndex = 0;
            this.cbxExportVertexNormalObj.Text = "Export vertex normals";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(10, 234);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(249, 9);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            // 
            // gbxCollada
            // 
            this.gbxCollada.Controls.Add(this.cbxDaeImportReplaceByName);
            this.gbxCollada.Controls.Add(this.cbxDaeExportSubdivision);
            this.gbxCollada.Controls.Add(this.cbxDaeImportIgnoreMaterial);
            this.gbxCollada.Controls.Add(this.cbxDaeExportKeepCurrentTexturePath);
            this.gbxCollada.Controls.Add(this.cbxDaeExportDeinstance);
            this.gbxCollada.Controls.Add(this.cbxDaeExportFreezeScale);
            this.gbxCollada.Controls.Add(this.txtImportToNode_dae);
            this.gbxCollada.Controls.Add(this.label9);
            this.gbxCollada.Controls.Add(this.cbxDaeExportAlignTopNodeToWorldOrientation);
            this.gbxCollada.Controls.Add(this.cbxDaeExportAlignTopNodeToWorldOrigin);
            this.gbxCollada.Controls.Add(this.cbxDaeExportTextureTangents);
            this.gbxCollada.Controls.Add(this.cbxDaeExportNormals);
            this.gbxCollada.Controls.Add(this.label5);
            this.gbxCollada.Controls.Add(this.txtDaeExportAuthor);
            this.gbxCollada.Controls.Add(this.cbxDaeExportFlattenHierarchy);
            this.gbxCollada.Controls.Add(this.label14);
            this.gbxCollada.Controls.Add(this.cmbxDaeExportUnitTerm);
            this.gbxCollada.Controls.Add(this.txtDaeExportNumUnit);
            this.gbxCollada.Controls.Add(this.label13);
            this.gbxCollada.Controls.Add(this.label12);
            this.gbxCollada.Controls.Add(this.cmbxDaeExportRotationStyle);
            this.gbxCollada.Controls.Add(this.cmbxDaeExportFaceOutputStyle);
            this.gbxCollada.Controls.Add(this.label11);
            this.gbxCollada.Controls.Add(this.cmbxDaeExportUpAxis);
            this.gbxCollada.Controls.Add(this.cbxDaeExportFlipTxV);
            this.gbxCollada.Controls.Add(this.cbxDaeExportGrouping);
            this.gbxCollada.Controls.Add(this.cbxDaeExportVertexColor);
            this.gbxCollada.Controls.Add(this.cbxDaeExportTexture);
            this.gbxCollada.Controls.Add(this.cbxDaeImportFlipTxV);
            this.gbxCollada.Controls.Add(this.label4);
            this.gbxCollada.Controls.Add(this.nudDaeImportScale);
            this.gbxCollada.Controls.Add(this.label10);
            this.gbxCollada.Controls.Add(this.nudDaeExportScale);
            this.gbxCollada.Controls.Add(this.groupBox4);
            this.gbxCollada.Location = new System.Drawing.Point(672, 37);
            this.gbxCollada.Name = "gbxCollada";
            this.gbxCollada.Size = new System.Drawing.Size(305, 579);
            this.gbxCollada.TabIndex = 6;
            this.gbxCollada.TabStop = false;
            // 
            // cbxDaeImportReplaceByName
            // 
            this.cbxDaeImportReplaceByName.Location = new System.Drawing.Point(10, 496);
            this.cbxDaeImportReplaceByName.Name = "cbxDaeImportReplaceByName";
            this.cbxDaeImportReplaceByName.Size = new System.Drawing.Size(140, 21);
            this.cbxDaeImportReplaceByName.TabIndex = 41;
            this.cbxDaeImportReplaceByName.Text = "Replace by name";
            // 
            // cbxDaeExportSubdivision
            // 
            this.cbxDaeExportSubdivision.Location = new System.Drawing.Point(10, 179);
            this.cbxDaeExportSubdivision.Name = "cbxDaeExportSubdivision";
            this.cbxDaeExportSubdivision.Size = new System.Drawing.Size(211, 21);
            this.cbxDaeExportSubdivision.TabIndex = 39;
            this.cbxDaeExportSubdivision.Text = "Export subdivision";
            // 
            // cbxDaeImportIgnoreMaterial
            // 
            this.cbxDaeImportIgnoreMaterial.Location = new System.Drawing.Point(10, 478);
            this.cbxDaeImportIgnoreMaterial.Name = "cbxDaeImportIgnoreMaterial";
            this.cbxDaeImportIgnoreMaterial.Size = new System.Drawing.Size(168, 21);
            this.cbxDaeImportIgnoreMaterial.TabIndex = 38;
            this.cbxDaeImportIgnoreMaterial.Text = "Ignore materials in file";
            // 
            // cbxDaeExportKeepCurrentTexturePath
            // 
            this.cbxDaeExportKeepCurrentTexturePath.Location = new System.Drawing.Point(10, 68);
            this.cbxDaeExportKeepCurrentTexturePath.Name = "cbxDaeExportKeepCurrentTexturePath";
            this.cbxDaeExportKeepCurrentTexturePath.Size = new System.Drawing.Size(211, 21);
            this.cbxDaeExportKeepCurrentTexturePath.TabIndex = 37;
            this.cbxDaeExportKeepCurrentTexturePath.Text = "Keep current texture path";
            // 
            // cbxDaeExportDeinstance
            // 
            this.cbxDaeExportDeinstance.Location = new System.Drawing.Point(196, 121);
            this.cbxDaeExportDeinstance.Name = "cbxDaeExportDeinstance";
            this.cbxDaeExportDeinstance.Size = new System.Drawing.Size(101, 21);
            this.cbxDaeExportDeinstance.TabIndex = 36;
            this.cbxDaeExportDeinstance.Text = "Deinstance";
            this.cbxDaeExportDeinstance.Visible = false;
            // 
            // cbxDaeExportFreezeScale
            // 
            this.cbxDaeExportFreezeScale.Location = new System.Drawing.Point(10, 216);
            this.cbxDaeExportFreezeScale.Name = "cbxDaeExportFreezeScale";
            this.cbxDaeExportFreezeScale.Size = new System.Drawing.Size(153, 21);
            this.cbxDaeExportFreezeScale.TabIndex = 35;
            this.cbxDaeExportFreezeScale.Text = "Freeze object scale";
            // 
            // txtImportToNode_dae
            // 
            this.txtImportToNode_dae.Location = new System.Drawing.Point(8, 547);
            this.txtImportToNode_dae.Name = "txtImportToNode_dae";
            this.txtImportToNode_dae.Size = new System.Drawing.Size(252, 20);
            this.txtImportToNode_dae.TabIndex = 34;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(6, 526);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(173, 17);
            this.label9.TabIndex = 33;
            this.label9.Text = "Import into hierarchy node";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxDaeExportAlignTopNodeToWorldOrientation
            // 
            this.cbxDaeExportAlignTopNodeToWorldOrientation.Location = new System.Drawing.Point(10, 253);
            this.cbxDaeExportAlignTopNodeToWorldOrientation.Name = "cbxDaeExportAlignTopNodeToWorldOrientation";
            this.cbxDaeExportAlignTopNodeToWorldOrientation.Size = new System.Drawing.Size(245, 21);
            this.cbxDaeExportAlignTopNodeToWorldOrientation.TabIndex = 32;
            this.cbxDaeExportAlignTopNodeToWorldOrientation.Text = "Align top node to world orientation";
            // 
            // cbxDaeExportAlignTopNodeToWorldOrigin
            // 
            this.cbxDaeExportAlignTopNodeToWorldOrigin.Location = new System.Drawing.Point(10, 234);
            this.cbxDaeExportAlignTopNodeToWorldOrigin.Name = "cbxDaeExportAlignTopNodeToWorldOrigin";
            this.cbxDaeExportAlignTopNodeToWorldOrigin.Size = new System.Drawing.Size(213, 21);
            this.cbxDaeExportAlignTopNodeToWorldOrigin.TabIndex = 31;
            this.cbxDaeExportAlignTopNodeToWorldOrigin.Text = "Align top node to world origin";
            // 
            // cbxDaeExportTextureTangents
            // 
            this.cbxDaeExportTextureTangents.Location = new System.Drawing.Point(10, 105);
            this.cbxDaeExportTextureTangents.Name = "cbxDaeExportTextureTangents";
            this.cbxDaeExportTextureTangents.Size = new System.Drawing.Size(176, 21);
            this.cbxDaeExportTextureTangents.TabIndex = 30;
            this.cbxDaeExportTextureTangents.Text = "Export texture tangents";
            // 
            // cbxDaeExportNormals
            // 
            this.cbxDaeExportNormals.Location = new System.Drawing.Point(10, 123);
            this.cbxDaeExportNormals.Name = "cbxDaeExportNormals";
            this.cbxDaeExportNormals.Size = new System.Drawing.Size(166, 21);
            this.cbxDaeExportNormals.TabIndex = 29;
            this.cbxDaeExportNormals.Text = "Export vertex normals";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(192, 383);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 17);
            this.label5.TabIndex = 28;
            this.label5.Text = "Author";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDaeExportAuthor
            // 
            this.txtDaeExportAuthor.Location = new System.Drawing.Point(10, 384);
            this.txtDaeExportAuthor.Name = "txtDaeExportAuthor";
            this.txtDaeExportAuthor.Size = new System.Drawing.Size(175, 20);
            this.txtDaeExportAuthor.TabIndex = 27;
            // 
            // cbxDaeExportFlattenHierarchy
            // 
            this.cbxDaeExportFlattenHierarchy.Location = new System.Drawing.Point(10, 197);
            this.cbxDaeExportFlattenHierarchy.Name = "cbxDaeExportFlattenHierarchy";
            this.cbxDaeExportFlattenHierarchy.Size = new System.Drawing.Size(136, 21);
            this.cbxDaeExportFlattenHierarchy.TabIndex = 26;
            this.cbxDaeExportFlattenHierarchy.Text = "Flatten hierarchy";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(102, 357);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(51, 17);
            this.label14.TabIndex = 25;
            this.label14.Text = "as one";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbxDaeExportUnitTerm
            // 
            this.cmbxDaeExportUnitTerm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDaeExportUnitTerm.Items.AddRange(new object[] {
            "centimeter",
            "meter",
            "inch",
            "foot"});
            this.cmbxDaeExportUnitTerm.Location = new System.Drawing.Point(156, 357);
            this.cmbxDaeExportUnitTerm.Name = "cmbxDaeExportUnitTerm";
            this.cmbxDaeExportUnitTerm.Size = new System.Drawing.Size(89, 21);
            this.cmbxDaeExportUnitTerm.TabIndex = 24;
            // 
            // txtDaeExportNumUnit
            // 
            this.txtDaeExportNumUnit.Location = new System.Drawing.Point(10, 355);
            this.txtDaeExportNumUnit.Name = "txtDaeExportNumUnit";
            this.txtDaeExportNumUnit.Size = new System.Drawing.Size(86, 20);
            this.txtDaeExportNumUnit.TabIndex = 23;
            this.txtDaeExportNumUnit.Text = "100";
            this.txtDaeExportNumUnit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDaeExportNumUnit_KeyPress);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(127, 328);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(127, 17);
            this.label13.TabIndex = 22;
            this.label13.Text = "Face output format";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(127, 302);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(105, 17);
            this.label12.TabIndex = 21;
            this.label12.Text = "Rotation format";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxDaeExportRotationStyle
            // 
            this.cmbxDaeExportRotationStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDaeExportRotationStyle.Items.AddRange(new object[] {
            "Rotation ZYX",
            "Rotation XYZ",
            "Rotation Axis"});
            this.cmbxDaeExportRotationStyle.Location = new System.Drawing.Point(10, 299);
            this.cmbxDaeExportRotationStyle.Name = "cmbxDaeExportRotationStyle";
            this.cmbxDaeExportRotationStyle.Size = new System.Drawing.Size(110, 21);
            this.cmbxDaeExportRotationStyle.TabIndex = 20;
            // 
            // cmbxDaeExportFaceOutputStyle
            // 
            this.cmbxDaeExportFaceOutputStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDaeExportFaceOutputStyle.Items.AddRange(new object[] {
            "polylist",
            "triangles"});
            this.cmbxDaeExportFaceOutputStyle.Location = new System.Drawing.Point(10, 325);
            this.cmbxDaeExportFaceOutputStyle.Name = "cmbxDaeExportFaceOutputStyle";
            this.cmbxDaeExportFaceOutputStyle.Size = new System.Drawing.Size(110, 21);
            this.cmbxDaeExportFaceOutputStyle.TabIndex = 19;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(127, 276);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(129, 17);
            this.label11.TabIndex = 18;
            this.label11.Text = "Coordinate  system";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxDaeExportUpAxis
            // 
            this.cmbxDaeExportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxDaeExportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
            this.cmbxDaeExportUpAxis.Location = new System.Drawing.Point(10, 272);
            this.cmbxDaeExportUpAxis.Name = "cmbxDaeExportUpAxis";
            this.cmbxDaeExportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxDaeExportUpAxis.TabIndex = 17;
            // 
            // cbxDaeExportFlipTxV
            // 
            this.cbxDaeExportFlipTxV.Checked = true;
            this.cbxDaeExportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDaeExportFlipTxV.Location = new System.Drawing.Point(10, 87);
            this.cbxDaeExportFlipTxV.Name = "cbxDaeExportFlipTxV";
            this.cbxDaeExportFlipTxV.Size = new System.Drawing.Size(123, 21);
            this.cbxDaeExportFlipTxV.TabIndex = 16;
            this.cbxDaeExportFlipTxV.Text = "Flip texcoord V";
            // 
            // cbxDaeExportGrouping
            // 
            this.cbxDaeExportGrouping.Location = new System.Drawing.Point(10, 160);
            this.cbxDaeExportGrouping.Name = "cbxDaeExportGrouping";
            this.cbxDaeExportGrouping.Size = new System.Drawing.Size(184, 21);
            this.cbxDaeExportGrouping.TabIndex = 15;
            this.cbxDaeExportGrouping.Text = "Export polygon grouping";
            // 
            // cbxDaeExportVertexColor
            // 
            this.cbxDaeExportVertexColor.Location = new System.Drawing.Point(10, 142);
            this.cbxDaeExportVertexColor.Name = "cbxDaeExportVertexColor";
            this.cbxDaeExportVertexColor.Size = new System.Drawing.Size(147, 21);
            this.cbxDaeExportVertexColor.TabIndex = 14;
            this.cbxDaeExportVertexColor.Text = "Export vertex color";
            // 
            // cbxDaeExportTexture
            // 
            this.cbxDaeExportTexture.Checked = true;
            this.cbxDaeExportTexture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDaeExportTexture.Location = new System.Drawing.Point(10, 50);
            this.cbxDaeExportTexture.Name = "cbxDaeExportTexture";
            this.cbxDaeExportTexture.Size = new System.Drawing.Size(217, 21);
            this.cbxDaeExportTexture.TabIndex = 13;
            this.cbxDaeExportTexture.Text = "Export textures and texcoords";
            // 
            // cbxDaeImportFlipTxV
            // 
            this.cbxDaeImportFlipTxV.Checked = true;
            this.cbxDaeImportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxDaeImportFlipTxV.Location = new System.Drawing.Point(10, 459);
            this.cbxDaeImportFlipTxV.Name = "cbxDaeImportFlipTxV";
            this.cbxDaeImportFlipTxV.Size = new System.Drawing.Size(128, 21);
            this.cbxDaeImportFlipTxV.TabIndex = 12;
            this.cbxDaeImportFlipTxV.Text = "Flip Texcoord V";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(106, 429);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 17);
            this.label4.TabIndex = 11;
            this.label4.Text = "Import scale";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDaeImportScale
            // 
            this.nudDaeImportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudDaeImportScale.DecimalPlaces = 3;
            this.nudDaeImportScale.Location = new System.Drawing.Point(10, 429);
            this.nudDaeImportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudDaeImportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDaeImportScale.Name = "nudDaeImportScale";
            this.nudDaeImportScale.Size = new System.Drawing.Size(86, 20);
            this.nudDaeImportScale.TabIndex = 9;
            this.nudDaeImportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(106, 17);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(120, 23);
            this.label10.TabIndex = 8;
            this.label10.Text = "Export scale";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudDaeExportScale
            // 
            this.nudDaeExportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudDaeExportScale.DecimalPlaces = 3;
            this.nudDaeExportScale.Location = new System.Drawing.Point(10, 17);
            this.nudDaeExportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudDaeExportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudDaeExportScale.Name = "nudDaeExportScale";
            this.nudDaeExportScale.Size = new System.Drawing.Size(86, 20);
            this.nudDaeExportScale.TabIndex = 7;
            this.nudDaeExportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(10, 410);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(249, 9);
            this.groupBox4.TabIndex = 10;
            this.groupBox4.TabStop = false;
            // 
            // cbxImportToOwnFileGroup
            // 
            this.cbxImportToOwnFileGroup.Location = new System.Drawing.Point(10, 650);
            this.cbxImportToOwnFileGroup.Name = "cbxImportToOwnFileGroup";
            this.cbxImportToOwnFileGroup.Size = new System.Drawing.Size(224, 21);
            this.cbxImportToOwnFileGroup.TabIndex = 7;
            this.cbxImportToOwnFileGroup.Text = "Import into own file group node";
            this.cbxImportToOwnFileGroup.UseVisualStyleBackColor = true;
            // 
            // gbxDXF
            // 
            this.gbxDXF.Controls.Add(this.label28);
            this.gbxDXF.Controls.Add(this.cbxdxfImportAllLinesInOneSpline);
            this.gbxDXF.Controls.Add(this.cbxDxfImportIgnoreMaterial);
            this.gbxDXF.Controls.Add(this.cbxdxfExportKeepCurrentTexturePath);
            this.gbxDXF.Controls.Add(this.cbxdxfImportIsolatedVertices);
            this.gbxDXF.Controls.Add(this.label17);
            this.gbxDXF.Controls.Add(this.cmbxdxfImportUpAxis);
            this.gbxDXF.Controls.Add(this.cbxdxfExportDeinstance);
            this.gbxDXF.Controls.Add(this.cbxdxfExportFreezeScale);
            this.gbxDXF.Controls.Add(this.txtImportToNode_dxf);
            this.gbxDXF.Controls.Add(this.label18);
            this.gbxDXF.Controls.Add(this.cbxdxfExportAlignTopNodeToWorldOrientation);
            this.gbxDXF.Controls.Add(this.cbxdxfExportAlignTopNodeToWorldOrigin);
            this.gbxDXF.Controls.Add(this.cbxdxfExportTextureTangents);
            this.gbxDXF.Controls.Add(this.cbxdxfExportNormals);
            this.gbxDXF.Controls.Add(this.cbxdxfExportFlattenHierarchy);
            this.gbxDXF.Controls.Add(this.label19);
            this.gbxDXF.Controls.Add(this.cmbxdxfExportUpAxis);
            this.gbxDXF.Controls.Add(this.cbxdxfExportFlipTxV);
            this.gbxDXF.Controls.Add(this.cbxdxfExportGrouping);
            this.gbxDXF.Controls.Add(this.cbxdxfExportVertexColor);
            this.gbxDXF.Controls.Add(this.cbxdxfExportTexture);
            this.gbxDXF.Controls.Add(this.cbxdxfImportFlipTxV);
            this.gbxDXF.Controls.Add(this.label20);
            this.gbxDXF.Controls.Add(this.nuddxfImportScale);
            this.gbxDXF.Controls.Add(this.label21);
            this.gbxDXF.Controls.Add(this.nuddxfExportScale);
            this.gbxDXF.Controls.Add(this.groupBox3);
            this.gbxDXF.Location = new System.Drawing.Point(1325, 37);
            this.gbxDXF.Name = "gbxDXF";
            this.gbxDXF.Size = new System.Drawing.Size(305, 579);
            this.gbxDXF.TabIndex = 10;
            this.gbxDXF.TabStop = false;
            // 
            // label28
            // 
            this.label28.Location = new System.Drawing.Point(50, 465);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(205, 41);
            this.label28.TabIndex = 47;
            this.label28.Text = "The packed spline object can be separated into normal spline objects by using the" +
    " \"Split\" command tool";
            this.label28.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxdxfImportAllLinesInOneSpline
            // 
            this.cbxdxfImportAllLinesInOneSpline.Location = new System.Drawing.Point(32, 441);
            this.cbxdxfImportAllLinesInOneSpline.Name = "cbxdxfImportAllLinesInOneSpline";
            this.cbxdxfImportAllLinesInOneSpline.Size = new System.Drawing.Size(186, 21);
            this.cbxdxfImportAllLinesInOneSpline.TabIndex = 46;
            this.cbxdxfImportAllLinesInOneSpline.Text = "Put all lines in one spline";
            // 
            // cbxDxfImportIgnoreMaterial
            // 
            this.cbxDxfImportIgnoreMaterial.Location = new System.Drawing.Point(10, 405);
            this.cbxDxfImportIgnoreMaterial.Name = "cbxDxfImportIgnoreMaterial";
            this.cbxDxfImportIgnoreMaterial.Size = new System.Drawing.Size(168, 21);
            this.cbxDxfImportIgnoreMaterial.TabIndex = 45;
            this.cbxDxfImportIgnoreMaterial.Text = "Ignore materials in file";
            // 
            // cbxdxfExportKeepCurrentTexturePath
            // 
            this.cbxdxfExportKeepCurrentTexturePath.Location = new System.Drawing.Point(10, 68);
            this.cbxdxfExportKeepCurrentTexturePath.Name = "cbxdxfExportKeepCurrentTexturePath";
            this.cbxdxfExportKeepCurrentTexturePath.Size = new System.Drawing.Size(211, 21);
            this.cbxdxfExportKeepCurrentTexturePath.TabIndex = 44;
            this.cbxdxfExportKeepCurrentTexturePath.Text = "Keep current texture path";
            // 
            // cbxdxfImportIsolatedVertices
            // 
            this.cbxdxfImportIsolatedVertices.Location = new System.Drawing.Point(10, 423);
            this.cbxdxfImportIsolatedVertices.Name = "cbxdxfImportIsolatedVertices";
            this.cbxdxfImportIsolatedVertices.Size = new System.Drawing.Size(102, 21);
            this.cbxdxfImportIsolatedVertices.TabIndex = 39;
            this.cbxdxfImportIsolatedVertices.Text = "Import lines";
            this.cbxdxfImportIsolatedVertices.CheckedChanged += new System.EventHandler(this.cbxdxfImportIsolatedVertices_CheckedChanged);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(127, 323);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(129, 17);
            this.label17.TabIndex = 38;
            this.label17.Text = "Coordinate  system";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxdxfImportUpAxis
            // 
            this.cmbxdxfImportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxdxfImportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP",
            "Setting in file"});
            this.cmbxdxfImportUpAxis.Location = new System.Drawing.Point(10, 320);
            this.cmbxdxfImportUpAxis.Name = "cmbxdxfImportUpAxis";
            this.cmbxdxfImportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxdxfImportUpAxis.TabIndex = 37;
            // 
            // cbxdxfExportDeinstance
            // 
            this.cbxdxfExportDeinstance.Location = new System.Drawing.Point(10, 234);
            this.cbxdxfExportDeinstance.Name = "cbxdxfExportDeinstance";
            this.cbxdxfExportDeinstance.Size = new System.Drawing.Size(101, 21);
            this.cbxdxfExportDeinstance.TabIndex = 36;
            this.cbxdxfExportDeinstance.Text = "Deinstance";
            this.cbxdxfExportDeinstance.Visible = false;
            // 
            // cbxdxfExportFreezeScale
            // 
            this.cbxdxfExportFreezeScale.Location = new System.Drawing.Point(10, 179);
            this.cbxdxfExportFreezeScale.Name = "cbxdxfExportFreezeScale";
            this.cbxdxfExportFreezeScale.Size = new System.Drawing.Size(153, 21);
            this.cbxdxfExportFreezeScale.TabIndex = 35;
            this.cbxdxfExportFreezeScale.Text = "Freeze object scale";
            this.cbxdxfExportFreezeScale.Visible = false;
            // 
            // txtImportToNode_dxf
            // 
            this.txtImportToNode_dxf.Location = new System.Drawing.Point(8, 547);
            this.txtImportToNode_dxf.Name = "txtImportToNode_dxf";
            this.txtImportToNode_dxf.Size = new System.Drawing.Size(252, 20);
            this.txtImportToNode_dxf.TabIndex = 34;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(6, 526);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(173, 17);
            this.label18.TabIndex = 33;
            this.label18.Text = "Import into hierarchy node";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxdxfExportAlignTopNodeToWorldOrientation
            // 
            this.cbxdxfExportAlignTopNodeToWorldOrientation.Location = new System.Drawing.Point(10, 216);
            this.cbxdxfExportAlignTopNodeToWorldOrientation.Name = "cbxdxfExportAlignTopNodeToWorldOrientation";
            this.cbxdxfExportAlignTopNodeToWorldOrientation.Size = new System.Drawing.Size(245, 21);
            this.cbxdxfExportAlignTopNodeToWorldOrientation.TabIndex = 32;
            this.cbxdxfExportAlignTopNodeToWorldOrientation.Text = "Align top node to world orientation";
            this.cbxdxfExportAlignTopNodeToWorldOrientation.Visible = false;
            // 
            // cbxdxfExportAlignTopNodeToWorldOrigin
            // 
            this.cbxdxfExportAlignTopNodeToWorldOrigin.Location = new System.Drawing.Point(10, 197);
            this.cbxdxfExportAlignTopNodeToWorldOrigin.Name = "cbxdxfExportAlignTopNodeToWorldOrigin";
            this.cbxdxfExportAlignTopNodeToWorldOrigin.Size = new System.Drawing.Size(213, 21);
            this.cbxdxfExportAlignTopNodeToWorldOrigin.TabIndex = 31;
            this.cbxdxfExportAlignTopNodeToWorldOrigin.Text = "Align top node to world origin";
            this.cbxdxfExportAlignTopNodeToWorldOrigin.Visible = false;
            // 
            // cbxdxfExportTextureTangents
            // 
            this.cbxdxfExportTextureTangents.Location = new System.Drawing.Point(192, 105);
            this.cbxdxfExportTextureTangents.Name = "cbxdxfExportTextureTangents";
            this.cbxdxfExportTextureTangents.Size = new System.Drawing.Size(176, 21);
            this.cbxdxfExportTextureTangents.TabIndex = 30;
            this.cbxdxfExportTextureTangents.Text = "Export texture tangents";
            this.cbxdxfExportTextureTangents.Visible = false;
            // 
            // cbxdxfExportNormals
            // 
            this.cbxdxfExportNormals.Location = new System.Drawing.Point(10, 105);
            this.cbxdxfExportNormals.Name = "cbxdxfExportNormals";
            this.cbxdxfExportNormals.Size = new System.Drawing.Size(166, 21);
            this.cbxdxfExportNormals.TabIndex = 29;
            this.cbxdxfExportNormals.Text = "Export vertex normals";
            this.cbxdxfExportNormals.Visible = false;
            // 
            // cbxdxfExportFlattenHierarchy
            // 
            this.cbxdxfExportFlattenHierarchy.Location = new System.Drawing.Point(10, 160);
            this.cbxdxfExportFlattenHierarchy.Name = "cbxdxfExportFlattenHierarchy";
            this.cbxdxfExportFlattenHierarchy.Size = new System.Drawing.Size(136, 21);
            this.cbxdxfExportFlattenHierarchy.TabIndex = 26;
            this.cbxdxfExportFlattenHierarchy.Text = "Flatten hierarchy";
            this.cbxdxfExportFlattenHierarchy.Visible = false;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(127, 270);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(129, 17);
            this.label19.TabIndex = 18;
            this.label19.Text = "Coordinate  system";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxdxfExportUpAxis
            // 
            this.cmbxdxfExportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxdxfExportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
            this.cmbxdxfExportUpAxis.Location = new System.Drawing.Point(10, 269);
            this.cmbxdxfExportUpAxis.Name = "cmbxdxfExportUpAxis";
            this.cmbxdxfExportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxdxfExportUpAxis.TabIndex = 17;
            // 
            // cbxdxfExportFlipTxV
            // 
            this.cbxdxfExportFlipTxV.Checked = true;
            this.cbxdxfExportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxdxfExportFlipTxV.Location = new System.Drawing.Point(10, 87);
            this.cbxdxfExportFlipTxV.Name = "cbxdxfExportFlipTxV";
            this.cbxdxfExportFlipTxV.Size = new System.Drawing.Size(123, 21);
            this.cbxdxfExportFlipTxV.TabIndex = 16;
            this.cbxdxfExportFlipTxV.Text = "Flip texcoord V";
            // 
            // cbxdxfExportGrouping
            // 
            this.cbxdxfExportGrouping.Location = new System.Drawing.Point(10, 142);
            this.cbxdxfExportGrouping.Name = "cbxdxfExportGrouping";
            this.cbxdxfExportGrouping.Size = new System.Drawing.Size(184, 21);
            this.cbxdxfExportGrouping.TabIndex = 15;
            this.cbxdxfExportGrouping.Text = "Export polygon grouping";
            this.cbxdxfExportGrouping.Visible = false;
            // 
            // cbxdxfExportVertexColor
            // 
            this.cbxdxfExportVertexColor.Location = new System.Drawing.Point(10, 123);
            this.cbxdxfExportVertexColor.Name = "cbxdxfExportVertexColor";
            this.cbxdxfExportVertexColor.Size = new System.Drawing.Size(147, 21);
            this.cbxdxfExportVertexColor.TabIndex = 14;
            this.cbxdxfExportVertexColor.Text = "Export vertex color";
            this.cbxdxfExportVertexColor.Visible = false;
            // 
            // cbxdxfExportTexture
            // 
            this.cbxdxfExportTexture.Checked = true;
            this.cbxdxfExportTexture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxdxfExportTexture.Location = new System.Drawing.Point(10, 50);
            this.cbxdxfExportTexture.Name = "cbxdxfExportTexture";
            this.cbxdxfExportTexture.Size = new System.Drawing.Size(217, 21);
            this.cbxdxfExportTexture.TabIndex = 13;
            this.cbxdxfExportTexture.Text = "Export textures and texcoords";
            // 
            // cbxdxfImportFlipTxV
            // 
            this.cbxdxfImportFlipTxV.Checked = true;
            this.cbxdxfImportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxdxfImportFlipTxV.Location = new System.Drawing.Point(10, 386);
            this.cbxdxfImportFlipTxV.Name = "cbxdxfImportFlipTxV";
            this.cbxdxfImportFlipTxV.Size = new System.Drawing.Size(128, 21);
            this.cbxdxfImportFlipTxV.TabIndex = 12;
            this.cbxdxfImportFlipTxV.Text = "Flip Texcoord V";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(106, 356);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(84, 17);
            this.label20.TabIndex = 11;
            this.label20.Text = "Import scale";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nuddxfImportScale
            // 
            this.nuddxfImportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nuddxfImportScale.DecimalPlaces = 3;
            this.nuddxfImportScale.Location = new System.Drawing.Point(10, 356);
            this.nuddxfImportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuddxfImportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nuddxfImportScale.Name = "nuddxfImportScale";
            this.nuddxfImportScale.Size = new System.Drawing.Size(86, 20);
            this.nuddxfImportScale.TabIndex = 9;
            this.nuddxfImportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(106, 17);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(120, 23);
            this.label21.TabIndex = 8;
            this.label21.Text = "Export scale";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nuddxfExportScale
            // 
            this.nuddxfExportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nuddxfExportScale.DecimalPlaces = 3;
            this.nuddxfExportScale.Location = new System.Drawing.Point(10, 17);
            this.nuddxfExportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nuddxfExportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nuddxfExportScale.Name = "nuddxfExportScale";
            this.nuddxfExportScale.Size = new System.Drawing.Size(86, 20);
            this.nuddxfExportScale.TabIndex = 7;
            this.nuddxfExportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(10, 303);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(249, 9);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            // 
            // gbxFBX
            // 
            this.gbxFBX.Controls.Add(this.cbxFbxImportAutoSmooth);
            this.gbxFBX.Controls.Add(this.cbxFbxImportReplaceByName);
            this.gbxFBX.Controls.Add(this.cbxfbxExportSubdivision);
            this.gbxFBX.Controls.Add(this.cbxfbxDivideIntoObjectsByPolygonGroup);
            this.gbxFBX.Controls.Add(this.cbxFbxImportIgnoreMaterial);
            this.gbxFBX.Controls.Add(this.cbxfbxExportKeepCurrentTexturePath);
            this.gbxFBX.Controls.Add(this.cbxfbxImportMapSceneHierarchy);
            this.gbxFBX.Controls.Add(this.cbxfbxExportMapSceneHierarchy);
            this.gbxFBX.Controls.Add(this.label27);
            this.gbxFBX.Controls.Add(this.cmbxfbxExportFormat);
            this.gbxFBX.Controls.Add(this.label22);
            this.gbxFBX.Controls.Add(this.cmbxfbxImportUpAxis);
            this.gbxFBX.Controls.Add(this.cbxfbxExportDeinstance);
            this.gbxFBX.Controls.Add(this.cbxfbxExportFreezeScale);
            this.gbxFBX.Controls.Add(this.txtImportToNode_fbx);
            this.gbxFBX.Controls.Add(this.label23);
            this.gbxFBX.Controls.Add(this.cbxfbxExportAlignTopNodeToWorldOrientation);
            this.gbxFBX.Controls.Add(this.cbxfbxExportAlignTopNodeToWorldOrigin);
            this.gbxFBX.Controls.Add(this.cbxfbxExportTextureTangents);
            this.gbxFBX.Controls.Add(this.cbxfbxExportNormals);
            this.gbxFBX.Controls.Add(this.cbxfbxExportFlattenHierarchy);
            this.gbxFBX.Controls.Add(this.label24);
            this.gbxFBX.Controls.Add(this.cmbxfbxExportUpAxis);
            this.gbxFBX.Controls.Add(this.cbxfbxExportFlipTxV);
            this.gbxFBX.Controls.Add(this.cbxfbxExportGrouping);
            this.gbxFBX.Controls.Add(this.cbxfbxExportVertexColor);
            this.gbxFBX.Controls.Add(this.cbxfbxExportTexture);
            this.gbxFBX.Controls.Add(this.cbxfbxImportFlipTxV);
            this.gbxFBX.Controls.Add(this.label25);
            this.gbxFBX.Controls.Add(this.nudfbxImportScale);
            this.gbxFBX.Controls.Add(this.label26);
            this.gbxFBX.Controls.Add(this.nudfbxExportScale);
            this.gbxFBX.Controls.Add(this.groupBox6);
            this.gbxFBX.Location = new System.Drawing.Point(1001, 37);
            this.gbxFBX.Name = "gbxFBX";
            this.gbxFBX.Size = new System.Drawing.Size(305, 579);
            this.gbxFBX.TabIndex = 9;
            this.gbxFBX.TabStop = false;
            // 
            // cbxFbxImportReplaceByName
            // 
            this.cbxFbxImportReplaceByName.AutoSize = true;
            this.cbxFbxImportReplaceByName.Location = new System.Drawing.Point(10, 503);
            this.cbxFbxImportReplaceByName.Name = "cbxFbxImportReplaceByName";
            this.cbxFbxImportReplaceByName.Size = new System.Drawing.Size(109, 17);
            this.cbxFbxImportReplaceByName.TabIndex = 47;
            this.cbxFbxImportReplaceByName.Text = "Replace by name";
            // 
            // cbxfbxExportSubdivision
            // 
            this.cbxfbxExportSubdivision.Location = new System.Drawing.Point(10, 160);
            this.cbxfbxExportSubdivision.Name = "cbxfbxExportSubdivision";
            this.cbxfbxExportSubdivision.Size = new System.Drawing.Size(211, 21);
            this.cbxfbxExportSubdivision.TabIndex = 46;
            this.cbxfbxExportSubdivision.Text = "Export subdivision";
            // 
            // cbxfbxDivideIntoObjectsByPolygonGroup
            // 
            this.cbxfbxDivideIntoObjectsByPolygonGroup.Location = new System.Drawing.Point(10, 429);
            this.cbxfbxDivideIntoObjectsByPolygonGroup.Name = "cbxfbxDivideIntoObjectsByPolygonGroup";
            this.cbxfbxDivideIntoObjectsByPolygonGroup.Size = new System.Drawing.Size(266, 21);
            this.cbxfbxDivideIntoObjectsByPolygonGroup.TabIndex = 45;
            this.cbxfbxDivideIntoObjectsByPolygonGroup.Text = "Divide into objects by polygon groups";
            // 
            // cbxFbxImportIgnoreMaterial
            // 
            this.cbxFbxImportIgnoreMaterial.Location = new System.Drawing.Point(10, 466);
            this.cbxFbxImportIgnoreMaterial.Name = "cbxFbxImportIgnoreMaterial";
            this.cbxFbxImportIgnoreMaterial.Size = new System.Drawing.Size(168, 21);
            this.cbxFbxImportIgnoreMaterial.TabIndex = 44;
            this.cbxFbxImportIgnoreMaterial.Text = "Ignore materials in file";
            // 
            // cbxfbxExportKeepCurrentTexturePath
            // 
            this.cbxfbxExportKeepCurrentTexturePath.Location = new System.Drawing.Point(10, 68);
            this.cbxfbxExportKeepCurrentTexturePath.Name = "cbxfbxExportKeepCurrentTexturePath";
            this.cbxfbxExportKeepCurrentTexturePath.Size = new System.Drawing.Size(211, 21);
            this.cbxfbxExportKeepCurrentTexturePath.TabIndex = 43;
            this.cbxfbxExportKeepCurrentTexturePath.Text = "Keep current texture path";
            // 
            // cbxfbxImportMapSceneHierarchy
            // 
            this.cbxfbxImportMapSceneHierarchy.Location = new System.Drawing.Point(10, 485);
            this.cbxfbxImportMapSceneHierarchy.Name = "cbxfbxImportMapSceneHierarchy";
            this.cbxfbxImportMapSceneHierarchy.Size = new System.Drawing.Size(267, 21);
            this.cbxfbxImportMapSceneHierarchy.TabIndex = 42;
            this.cbxfbxImportMapSceneHierarchy.Text = "Map Fbx hierarchy to scene hierarchy";
            // 
            // cbxfbxExportMapSceneHierarchy
            // 
            this.cbxfbxExportMapSceneHierarchy.Location = new System.Drawing.Point(10, 272);
            this.cbxfbxExportMapSceneHierarchy.Name = "cbxfbxExportMapSceneHierarchy";
            this.cbxfbxExportMapSceneHierarchy.Size = new System.Drawing.Size(267, 21);
            this.cbxfbxExportMapSceneHierarchy.TabIndex = 41;
            this.cbxfbxExportMapSceneHierarchy.Text = "Map scene hierarchy to Fbx hierarchy";
            // 
            // label27
            // 
            this.label27.Location = new System.Drawing.Point(127, 325);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(52, 17);
            this.label27.TabIndex = 40;
            this.label27.Text = "Format";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxfbxExportFormat
            // 
            this.cmbxfbxExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxfbxExportFormat.Items.AddRange(new object[] {
            "FBX 7.5 binary",
            "FBX 7.5 ascii",
            "FBX 7.5 encrypted",
            "FBX 6.1 binary",
            "FBX 6.1 ascii",
            "FBX 6.1 encrypted"});
            this.cmbxfbxExportFormat.Location = new System.Drawing.Point(10, 323);
            this.cmbxfbxExportFormat.Name = "cmbxfbxExportFormat";
            this.cmbxfbxExportFormat.Size = new System.Drawing.Size(110, 21);
            this.cmbxfbxExportFormat.TabIndex = 39;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(127, 368);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(129, 17);
            this.label22.TabIndex = 38;
            this.label22.Text = "Coordinate  system";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxfbxImportUpAxis
            // 
            this.cmbxfbxImportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxfbxImportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP",
            "Setting in file"});
            this.cmbxfbxImportUpAxis.Location = new System.Drawing.Point(10, 366);
            this.cmbxfbxImportUpAxis.Name = "cmbxfbxImportUpAxis";
            this.cmbxfbxImportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxfbxImportUpAxis.TabIndex = 37;
            // 
            // cbxfbxExportDeinstance
            // 
            this.cbxfbxExportDeinstance.Location = new System.Drawing.Point(10, 253);
            this.cbxfbxExportDeinstance.Name = "cbxfbxExportDeinstance";
            this.cbxfbxExportDeinstance.Size = new System.Drawing.Size(101, 21);
            this.cbxfbxExportDeinstance.TabIndex = 36;
            this.cbxfbxExportDeinstance.Text = "Deinstance";
            // 
            // cbxfbxExportFreezeScale
            // 
            this.cbxfbxExportFreezeScale.Location = new System.Drawing.Point(10, 197);
            this.cbxfbxExportFreezeScale.Name = "cbxfbxExportFreezeScale";
            this.cbxfbxExportFreezeScale.Size = new System.Drawing.Size(153, 21);
            this.cbxfbxExportFreezeScale.TabIndex = 35;
            this.cbxfbxExportFreezeScale.Text = "Freeze object scale";
            // 
            // txtImportToNode_fbx
            // 
            this.txtImportToNode_fbx.Location = new System.Drawing.Point(8, 547);
            this.txtImportToNode_fbx.Name = "txtImportToNode_fbx";
            this.txtImportToNode_fbx.Size = new System.Drawing.Size(252, 20);
            this.txtImportToNode_fbx.TabIndex = 34;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(6, 526);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(173, 17);
            this.label23.TabIndex = 33;
            this.label23.Text = "Import into hierarchy node";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxfbxExportAlignTopNodeToWorldOrientation
            // 
            this.cbxfbxExportAlignTopNodeToWorldOrientation.Location = new System.Drawing.Point(10, 234);
            this.cbxfbxExportAlignTopNodeToWorldOrientation.Name = "cbxfbxExportAlignTopNodeToWorldOrientation";
            this.cbxfbxExportAlignTopNodeToWorldOrientation.Size = new System.Drawing.Size(245, 21);
            this.cbxfbxExportAlignTopNodeToWorldOrientation.TabIndex = 32;
            this.cbxfbxExportAlignTopNodeToWorldOrientation.Text = "Align top node to world orientation";
            // 
            // cbxfbxExportAlignTopNodeToWorldOrigin
            // 
            this.cbxfbxExportAlignTopNodeToWorldOrigin.Location = new System.Drawing.Point(10, 216);
            this.cbxfbxExportAlignTopNodeToWorldOrigin.Name = "cbxfbxExportAlignTopNodeToWorldOrigin";
            this.cbxfbxExportAlignTopNodeToWorldOrigin.Size = new System.Drawing.Size(213, 21);
            this.cbxfbxExportAlignTopNodeToWorldOrigin.TabIndex = 31;
            this.cbxfbxExportAlignTopNodeToWorldOrigin.Text = "Align top node to world origin";
            // 
            // cbxfbxExportTextureTangents
            // 
            this.cbxfbxExportTextureTangents.Location = new System.Drawing.Point(196, 105);
            this.cbxfbxExportTextureTangents.Name = "cbxfbxExportTextureTangents";
            this.cbxfbxExportTextureTangents.Size = new System.Drawing.Size(176, 21);
            this.cbxfbxExportTextureTangents.TabIndex = 30;
            this.cbxfbxExportTextureTangents.Text = "Export texture tangents";
            this.cbxfbxExportTextureTangents.Visible = false;
            // 
            // cbxfbxExportNormals
            // 
            this.cbxfbxExportNormals.Location = new System.Drawing.Point(10, 105);
            this.cbxfbxExportNormals.Name = "cbxfbxExportNormals";
            this.cbxfbxExportNormals.Size = new System.Drawing.Size(166, 21);
            this.cbxfbxExportNormals.TabIndex = 29;
            this.cbxfbxExportNormals.Text = "Export vertex normals";
            // 
            // cbxfbxExportFlattenHierarchy
            // 
            this.cbxfbxExportFlattenHierarchy.Location = new System.Drawing.Point(10, 179);
            this.cbxfbxExportFlattenHierarchy.Name = "cbxfbxExportFlattenHierarchy";
            this.cbxfbxExportFlattenHierarchy.Size = new System.Drawing.Size(136, 21);
            this.cbxfbxExportFlattenHierarchy.TabIndex = 26;
            this.cbxfbxExportFlattenHierarchy.Text = "Flatten hierarchy";
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(127, 299);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(129, 17);
            this.label24.TabIndex = 18;
            this.label24.Text = "Coordinate  system";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxfbxExportUpAxis
            // 
            this.cmbxfbxExportUpAxis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxfbxExportUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
            this.cmbxfbxExportUpAxis.Location = new System.Drawing.Point(10, 295);
            this.cmbxfbxExportUpAxis.Name = "cmbxfbxExportUpAxis";
            this.cmbxfbxExportUpAxis.Size = new System.Drawing.Size(110, 21);
            this.cmbxfbxExportUpAxis.TabIndex = 17;
            // 
            // cbxfbxExportFlipTxV
            // 
            this.cbxfbxExportFlipTxV.Checked = true;
            this.cbxfbxExportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxfbxExportFlipTxV.Location = new System.Drawing.Point(10, 87);
            this.cbxfbxExportFlipTxV.Name = "cbxfbxExportFlipTxV";
            this.cbxfbxExportFlipTxV.Size = new System.Drawing.Size(123, 21);
            this.cbxfbxExportFlipTxV.TabIndex = 16;
            this.cbxfbxExportFlipTxV.Text = "Flip texcoord V";
            // 
            // cbxfbxExportGrouping
            // 
            this.cbxfbxExportGrouping.Location = new System.Drawing.Point(10, 142);
            this.cbxfbxExportGrouping.Name = "cbxfbxExportGrouping";
            this.cbxfbxExportGrouping.Size = new System.Drawing.Size(184, 21);
            this.cbxfbxExportGrouping.TabIndex = 15;
            this.cbxfbxExportGrouping.Text = "Export polygon grouping";
            // 
            // cbxfbxExportVertexColor
            // 
            this.cbxfbxExportVertexColor.Location = new System.Drawing.Point(10, 123);
            this.cbxfbxExportVertexColor.Name = "cbxfbxExportVertexColor";
            this.cbxfbxExportVertexColor.Size = new System.Drawing.Size(147, 21);
            this.cbxfbxExportVertexColor.TabIndex = 14;
            this.cbxfbxExportVertexColor.Text = "Export vertex color";
            // 
            // cbxfbxExportTexture
            // 
            this.cbxfbxExportTexture.Checked = true;
            this.cbxfbxExportTexture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxfbxExportTexture.Location = new System.Drawing.Point(10, 50);
            this.cbxfbxExportTexture.Name = "cbxfbxExportTexture";
            this.cbxfbxExportTexture.Size = new System.Drawing.Size(217, 21);
            this.cbxfbxExportTexture.TabIndex = 13;
            this.cbxfbxExportTexture.Text = "Export textures and texcoords";
            // 
            // cbxfbxImportFlipTxV
            // 
            this.cbxfbxImportFlipTxV.Checked = true;
            this.cbxfbxImportFlipTxV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxfbxImportFlipTxV.Location = new System.Drawing.Point(10, 448);
            this.cbxfbxImportFlipTxV.Name = "cbxfbxImportFlipTxV";
            this.cbxfbxImportFlipTxV.Size = new System.Drawing.Size(128, 21);
            this.cbxfbxImportFlipTxV.TabIndex = 12;
            this.cbxfbxImportFlipTxV.Text = "Flip Texcoord V";
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(106, 399);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(84, 17);
            this.label25.TabIndex = 11;
            this.label25.Text = "Import scale";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudfbxImportScale
            // 
            this.nudfbxImportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudfbxImportScale.DecimalPlaces = 3;
            this.nudfbxImportScale.Location = new System.Drawing.Point(10, 399);
            this.nudfbxImportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudfbxImportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudfbxImportScale.Name = "nudfbxImportScale";
            this.nudfbxImportScale.Size = new System.Drawing.Size(86, 20);
            this.nudfbxImportScale.TabIndex = 9;
            this.nudfbxImportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label26
            // 
            this.label26.Location = new System.Drawing.Point(106, 17);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(120, 23);
            this.label26.TabIndex = 8;
            this.label26.Text = "Export scale";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // nudfbxExportScale
            // 
            this.nudfbxExportScale.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.nudfbxExportScale.DecimalPlaces = 3;
            this.nudfbxExportScale.Location = new System.Drawing.Point(10, 17);
            this.nudfbxExportScale.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudfbxExportScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.nudfbxExportScale.Name = "nudfbxExportScale";
            this.nudfbxExportScale.Size = new System.Drawing.Size(86, 20);
            this.nudfbxExportScale.TabIndex = 7;
            this.nudfbxExportScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(10, 348);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(249, 10);
            this.groupBox6.TabIndex = 10;
            this.groupBox6.TabStop = false;
            // 
            // cbxImportAsHardEdgeObject
            // 
            this.cbxImportAsHardEdgeObject.Location = new System.Drawing.Point(257, 650);
            this.cbxImportAsHardEdgeObject.Name = "cbxImportAsHardEdgeObject";
            this.cbxImportAsHardEdgeObject.Size = new System.Drawing.Size(199, 21);
            this.cbxImportAsHardEdgeObject.TabIndex = 11;
            this.cbxImportAsHardEdgeObject.Text = "Import as hard edge object";
            this.cbxImportAsHardEdgeObject.UseVisualStyleBackColor = true;
            this.cbxImportAsHardEdgeObject.Visible = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbSurfaceTypeAutoDetect);
            this.groupBox2.Controls.Add(this.rdbSurfaceTypeOrganic);
            this.groupBox2.Controls.Add(this.rdbSurfaceTypeHardEdge);
            this.groupBox2.Location = new System.Drawing.Point(10, 677);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(304, 61);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Object Surface Type On Import";
            // 
            // rdbSurfaceTypeAutoDetect
            // 
            this.rdbSurfaceTypeAutoDetect.Location = new System.Drawing.Point(10, 24);
            this.rdbSurfaceTypeAutoDetect.Name = "rdbSurfaceTypeAutoDetect";
            this.rdbSurfaceTypeAutoDetect.Size = new System.Drawing.Size(101, 21);
            this.rdbSurfaceTypeAutoDetect.TabIndex = 15;
            this.rdbSurfaceTypeAutoDetect.TabStop = true;
            this.rdbSurfaceTypeAutoDetect.Text = "Auto detect";
            this.rdbSurfaceTypeAutoDetect.UseVisualStyleBackColor = true;
            // 
            // rdbSurfaceTypeOrganic
            // 
            this.rdbSurfaceTypeOrganic.Location = new System.Drawing.Point(218, 24);
            this.rdbSurfaceTypeOrganic.Name = "rdbSurfaceTypeOrganic";
            this.rdbSurfaceTypeOrganic.Size = new System.Drawing.Size(79, 21);
            this.rdbSurfaceTypeOrganic.TabIndex = 14;
            this.rdbSurfaceTypeOrganic.TabStop = true;
            this.rdbSurfaceTypeOrganic.Text = "Organic";
            this.rdbSurfaceTypeOrganic.UseVisualStyleBackColor = true;
            // 
            // rdbSurfaceTypeHardEdge
            // 
            this.rdbSurfaceTypeHardEdge.Location = new System.Drawing.Point(116, 24);
            this.rdbSurfaceTypeHardEdge.Name = "rdbSurfaceTypeHardEdge";
            this.rdbSurfaceTypeHardEdge.Size = new System.Drawing.Size(96, 21);
            this.rdbSurfaceTypeHardEdge.TabIndex = 13;
            this.rdbSurfaceTypeHardEdge.TabStop = true;
            this.rdbSurfaceTypeHardEdge.Text = "Hard edge";
            this.rdbSurfaceTypeHardEdge.UseVisualStyleBackColor = true;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSaveToSpecificSettings,
            this.mnuLoadSpecificSettings});
            this.menuItem1.Text = "Specific Settings";
            this.menuItem1.Visible = false;
            // 
            // mnuSaveToSpecificSettings
            // 
            this.mnuSaveToSpecificSettings.Index = 0;
            this.mnuSaveToSpecificSettings.Text = "Save as specific settings";
            // 
            // mnuLoadSpecificSettings
            // 
            this.mnuLoadSpecificSettings.Index = 1;
            this.mnuLoadSpecificSettings.Text = "Load specific settings";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(324, 24);
            this.menuStrip1.TabIndex = 213;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSave,
            this.mnuLoad});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(105, 20);
            this.fileToolStripMenuItem.Text = "Specific Settings";
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Size = new System.Drawing.Size(199, 22);
            this.mnuSave.Text = "Save as specific settings";
            // 
            // mnuLoad
            // 
            this.mnuLoad.Name = "mnuLoad";
            this.mnuLoad.Size = new System.Drawing.Size(199, 22);
            this.mnuLoad.Text = "Load specific settings";
            // 
            // cbxFbxImportAutoSmooth
            // 
            this.cbxFbxImportAutoSmooth.AutoSize = true;
            this.cbxFbxImportAutoSmooth.Location = new System.Drawing.Point(130, 503);
            this.cbxFbxImportAutoSmooth.Name = "cbxFbxImportAutoSmooth";
            this.cbxFbxImportAutoSmooth.Size = new System.Drawing.Size(85, 17);
            this.cbxFbxImportAutoSmooth.TabIndex = 48;
            this.cbxFbxImportAutoSmooth.Text = "Auto smooth";
            // 
            // FileFormatOptionSettingForm
            // 
            this.AcceptButton = this.btnApply;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 845);
            this.ControlBox = false;
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.cbxImportAsHardEdgeObject);
            this.Controls.Add(this.gbxDXF);
            this.Controls.Add(this.gbxFBX);
            this.Controls.Add(this.cbxImportToOwnFileGroup);
            this.Controls.Add(this.gbxCollada);
            this.Controls.Add(this.gbxOBJ);
            this.Controls.Add(this.gbxVWS);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbxFormats);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Menu = this.mainMenu1;
            this.Name = "FileFormatOptionSettingForm";
            this.Text = "File Format Options";
            this.gbxVWS.ResumeLayout(false);
            this.gbxVWS.PerformLayout();
            this.gbxOBJ.ResumeLayout(false);
            this.gbxOBJ.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleImportObj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudScaleExportObj)).EndInit();
            this.gbxCollada.ResumeLayout(false);
            this.gbxCollada.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDaeImportScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDaeExportScale)).EndInit();
            this.gbxDXF.ResumeLayout(false);
            this.gbxDXF.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nuddxfImportScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nuddxfExportScale)).EndInit();
            this.gbxFBX.ResumeLayout(false);
            this.gbxFBX.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudfbxImportScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudfbxExportScale)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void txtDaeExportNumUnit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Passes each keystroke and its event args to the shared single-dot digit helper,
            // which decides what the unit-count box accepts.
            My3DUtil.HandleKeyInputForSingledotDigitTextBox(txtDaeExportNumUnit, e, 6, 4, false);
        }

        private void cbxdxfImportIsolatedVertices_CheckedChanged(object sender, EventArgs e)
        {
            // "Put all lines in one spline" is enabled only while "Import lines" is checked. Its
            // Checked value is kept when it is disabled.
            cbxdxfImportAllLinesInOneSpline.Enabled = cbxdxfImportIsolatedVertices.Checked;
        }

        /// <summary>
        /// Wired to the OBJ "Replace by name" box, but the body is empty, so toggling it changes
        /// only the box's own state.
        /// </summary>
        private void cbxObjImportReplaceByName_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty body: toggling "Ignore materials in file" for OBJ triggers no other change.
        /// </summary>
        private void cbxObjImportIgnoreMaterial_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty body: the two OBJ "Divide into … by polygon groups" boxes are not kept in sync,
        /// and both can be checked together.
        /// </summary>
        private void cbxDivideIntoObjectsByPolygonGroup_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbxDivideIntoMeshesByPolygonGroup_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
