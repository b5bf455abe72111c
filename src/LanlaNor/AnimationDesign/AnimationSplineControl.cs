/*
 * A WinForms user control that lays out the tool panel for editing splines in the animation
 * designer. It groups undo and redo, spline selection with add and delete, vertex tools with copy,
 * paste and deletion, tangent options, and a choice of coordinate space. The constructor keeps the
 * owning AnimationDesignForm, and every event handler here passes its call unchanged to the method
 * of the same name on that form, so the behaviour lives in the form. In InitializeComponent,
 * handlers are attached only to the checkbox-style buttons; the plain buttons, combo box and radio
 * buttons get none here. The controls are public fields, so other code can read and set their
 * state directly.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class AnimationSplineControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Casts the form's window on every read. It throws InvalidCastException if that window is
        /// another type, and NullReferenceException if read before the constructor assigns
        /// mainForm, for example from inside InitializeComponent.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        /// <summary>
        /// Assigned once in the constructor; all forwarding handlers below dereference it.
        /// </summary>
        AnimationDesignForm mainForm;
        /// <summary>
        /// Icon source shared by the popup-style toggle buttons. Each button picks its icon by
        /// ImageIndex, so reordering the images in the resource stream changes which icon each
        /// button shows.
        /// </summary>
        private System.Windows.Forms.ImageList imageListTwoShotG7;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
        #region //main controls
        public System.Windows.Forms.Panel panelMain;
        public System.Windows.Forms.CheckBox cbxRemoveCharacterCurveMode;

        #region // Undo and save
        public System.Windows.Forms.CheckBox cbxUndoListCurve;
        public System.Windows.Forms.CheckBox cbxRedoListCurve;
        #endregion

        public System.Windows.Forms.Button btnDeleteSpline;
        public System.Windows.Forms.Button btnAddSpline;
        private System.Windows.Forms.Label label18;
        public ComboBox cmbxSelectedSpline;

        public System.Windows.Forms.CheckBox cbxCreateSplineKey;

        private System.Windows.Forms.GroupBox groupBox19;
        public System.Windows.Forms.RadioButton rdbCurveVertexSpace;
        public System.Windows.Forms.RadioButton rdbCurveWorldSpace;
        public System.Windows.Forms.RadioButton radioCurveFrameSpace;
        private System.Windows.Forms.GroupBox groupBox14;
        public System.Windows.Forms.GroupBox gbxCurveTangent;
        private System.Windows.Forms.GroupBox groupBox16;
        public System.Windows.Forms.RadioButton rdbCurveTangentCusp;
        public System.Windows.Forms.RadioButton rdbCurveTangentAsymmetry;
        public System.Windows.Forms.RadioButton rdbCurveTangentSymmetry;
        public System.Windows.Forms.CheckBox cbxMoveCurvePointTangent;
        public System.Windows.Forms.CheckBox cbxRotateCurvePointTangent;

        public System.Windows.Forms.Button btnNaturalizeCurveAtPoint;
        public System.Windows.Forms.Button btnNaturalizeCurveTangents;
        public System.Windows.Forms.CheckBox cbxCurveNatralizeAtAllTime;

        public System.Windows.Forms.GroupBox gbxSpineVertexControl;
        public System.Windows.Forms.CheckBox cbxScaleCurvePoint;
        public System.Windows.Forms.CheckBox cbxMirrorSplineVertex;
        public System.Windows.Forms.CheckBox cbxRotateCurvePoint;
        public System.Windows.Forms.CheckBox cbxAttachVertex;
        public System.Windows.Forms.GroupBox gbxAddSpineVertex;
        public System.Windows.Forms.CheckBox cbxCurveSnapToGridLine;
        public System.Windows.Forms.CheckBox cbxCurveSnapToGridPoint;
        public System.Windows.Forms.Button btnAddSplineVertexAtZeroPos;

        private System.Windows.Forms.GroupBox groupBox20;
        public System.Windows.Forms.Button btnSplinVertexPast;
        public System.Windows.Forms.Button btnSplinVertexCopy;

        private System.Windows.Forms.GroupBox groupBox15;
        public System.Windows.Forms.Button btnClearCurve;
        public System.Windows.Forms.Button btnOpenCurve;
        public System.Windows.Forms.Button btnDeleteCurvePoint;
        public System.Windows.Forms.CheckBox cbxMoveCurvePoint;
        public System.Windows.Forms.CheckBox cbxCreateCurvePoint;
        public System.Windows.Forms.CheckBox cbxInsertCurvePoint;
        public System.Windows.Forms.CheckBox cbxUndoCurve;
        public System.Windows.Forms.CheckBox cbxRedoCurve;
        private System.Windows.Forms.CheckBox cbxSaveCurveCharacter;
        private ToolTip toolTip1;
        #endregion
        /// <summary>
        /// InitializeComponent must run first so that the controls and toolTip1 exist before the
        /// form and the static registration below see them.
        /// </summary>
        public AnimationSplineControl(AnimationDesignForm mainForm)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            // Hands toolTip1 to a static method of AbstractGraphicWindow, so the tooltip is
            // reachable from outside this control.
            LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds only the image list and the tooltip. Child controls such as
            // panelMain are disposed by base.Dispose through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnimationSplineControl));
            this.panelMain = new System.Windows.Forms.Panel();
            this.cbxRemoveCharacterCurveMode = new System.Windows.Forms.CheckBox();
            this.cbxUndoListCurve = new System.Windows.Forms.CheckBox();
            this.cbxRedoListCurve = new System.Windows.Forms.CheckBox();
            this.btnDeleteSpline = new System.Windows.Forms.Button();
            this.btnAddSpline = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbxSelectedSpline = new System.Windows.Forms.ComboBox();
            this.cbxCreateSplineKey = new System.Windows.Forms.CheckBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.rdbCurveVertexSpace = new System.Windows.Forms.RadioButton();
            this.rdbCurveWorldSpace = new System.Windows.Forms.RadioButton();
            this.radioCurveFrameSpace = new System.Windows.Forms.RadioButton();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.gbxCurveTangent = new System.Windows.Forms.GroupBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.rdbCurveTangentCusp = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentAsymmetry = new System.Windows.Forms.RadioButton();
            this.rdbCurveTangentSymmetry = new System.Windows.Forms.RadioButton();
            this.cbxMoveCurvePointTangent = new System.Windows.Forms.CheckBox();
            this.imageListTwoShotG7 = new System.Windows.Forms.ImageList(this.components);
            this.cbxRotateCurvePointTangent = new System.Windows.Forms.CheckBox();
            this.btnNaturalizeCurveAtPoint = new System.Windows.Forms.Button();
            this.btnNaturalizeCurveTangents = new System.Windows.Forms.Button();
            this.cbxCurveNatralizeAtAllTime = new System.Windows.Forms.CheckBox();
            this.gbxSpineVertexControl = new System.Windows.Forms.GroupBox();
            this.cbxScaleCurvePoint = new System.Windows.Forms.CheckBox();
            this.cbxMirrorSplineVertex = new System.Windows.Forms.CheckBox();
            this.cbxRotateCurvePoint = new System.Windows.Forms.CheckBox();
            this.cbxAttachVertex = new System.Windows.Forms.CheckBox();
            this.gbxAddSpineVertex = new System.Windows.Forms.GroupBox();
            this.cbxCurveSnapToGridLine = new System.Windows.Forms.CheckBox();
            this.cbxCurveSnapToGridPoint = new System.Windows.Forms.CheckBox();
            this.btnAddSplineVertexAtZeroPos = new System.Windows.Forms.Button();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.btnSplinVertexPast = new System.Windows.Forms.Button();
            this.btnSplinVertexCopy = new System.Windows.Forms.Button();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.btnClearCurve = new System.Windows.Forms.Button();
            this.btnOpenCurve = new System.Windows.Forms.Button();
            this.btnDeleteCurvePoint = new System.Windows.Forms.Button();
            this.cbxMoveCurvePoint = new System.Windows.Forms.CheckBox();
            this.cbxCreateCurvePoint = new System.Windows.Forms.CheckBox();
            this.cbxInsertCurvePoint = new System.Windows.Forms.CheckBox();
            this.cbxUndoCurve = new System.Windows.Forms.CheckBox();
            this.cbxRedoCurve = new System.Windows.Forms.CheckBox();
            this.cbxSaveCurveCharacter = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.gbxCurveTangent.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.gbxSpineVertexControl.SuspendLayout();
            this.gbxAddSpineVertex.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.cbxRemoveCharacterCurveMode);
            this.panelMain.Controls.Add(this.cbxUndoListCurve);
            this.panelMain.Controls.Add(this.cbxRedoListCurve);
            this.panelMain.Controls.Add(this.btnDeleteSpline);
            this.panelMain.Controls.Add(this.btnAddSpline);
            this.panelMain.Controls.Add(this.label18);
            this.panelMain.Controls.Add(this.cmbxSelectedSpline);
            this.panelMain.Controls.Add(this.cbxCreateSplineKey);
            this.panelMain.Controls.Add(this.groupBox19);
            this.panelMain.Controls.Add(this.groupBox14);
            this.panelMain.Controls.Add(this.gbxSpineVertexControl);
            this.panelMain.Controls.Add(this.cbxUndoCurve);
            this.panelMain.Controls.Add(this.cbxRedoCurve);
            this.panelMain.Controls.Add(this.cbxSaveCurveCharacter);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(210, 672);
            this.panelMain.TabIndex = 78;
            // 
            // cbxRemoveCharacterCurveMode
            // 
            this.cbxRemoveCharacterCurveMode.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemoveCharacterCurveMode.AutoCheck = false;
            this.cbxRemoveCharacterCurveMode.Image = ((System.Drawing.Image)(resources.GetObject("cbxRemoveCharacterCurveMode.Image")));
            this.cbxRemoveCharacterCurveMode.Location = new System.Drawing.Point(153, 12);
            this.cbxRemoveCharacterCurveMode.Name = "cbxRemoveCharacterCurveMode";
            this.cbxRemoveCharacterCurveMode.Size = new System.Drawing.Size(24, 24);
            this.cbxRemoveCharacterCurveMode.TabIndex = 113;
            this.cbxRemoveCharacterCurveMode.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRemoveCharacterCurveMode, "Remove object from scene");
            this.cbxRemoveCharacterCurveMode.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            // 
            // cbxUndoListCurve
            // 
            this.cbxUndoListCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoListCurve.AutoCheck = false;
            this.cbxUndoListCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoListCurve.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoListCurve.Image")));
            this.cbxUndoListCurve.Location = new System.Drawing.Point(28, 12);
            this.cbxUndoListCurve.Name = "cbxUndoListCurve";
            this.cbxUndoListCurve.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoListCurve.TabIndex = 112;
            this.cbxUndoListCurve.TabStop = false;
            this.cbxUndoListCurve.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxRedoListCurve
            // 
            this.cbxRedoListCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoListCurve.AutoCheck = false;
            this.cbxRedoListCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoListCurve.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoListCurve.Image")));
            this.cbxRedoListCurve.Location = new System.Drawing.Point(62, 12);
            this.cbxRedoListCurve.Name = "cbxRedoListCurve";
            this.cbxRedoListCurve.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoListCurve.TabIndex = 111;
            this.cbxRedoListCurve.TabStop = false;
            this.cbxRedoListCurve.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // btnDeleteSpline
            // 
            this.btnDeleteSpline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteSpline.Location = new System.Drawing.Point(85, 76);
            this.btnDeleteSpline.Name = "btnDeleteSpline";
            this.btnDeleteSpline.Size = new System.Drawing.Size(117, 23);
            this.btnDeleteSpline.TabIndex = 110;
            this.btnDeleteSpline.Text = "Delete current spline";
            // 
            // btnAddSpline
            // 
            this.btnAddSpline.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddSpline.Location = new System.Drawing.Point(85, 53);
            this.btnAddSpline.Name = "btnAddSpline";
            this.btnAddSpline.Size = new System.Drawing.Size(117, 23);
            this.btnAddSpline.TabIndex = 109;
            this.btnAddSpline.TabStop = false;
            this.btnAddSpline.Text = "Add a spline";
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(7, 52);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(73, 16);
            this.label18.TabIndex = 108;
            this.label18.Text = "Select spline";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbxSelectedSpline
            // 
            this.cmbxSelectedSpline.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxSelectedSpline.Location = new System.Drawing.Point(11, 67);
            this.cmbxSelectedSpline.Name = "cmbxSelectedSpline";
            this.cmbxSelectedSpline.Size = new System.Drawing.Size(56, 21);
            this.cmbxSelectedSpline.TabIndex = 107;
            // 
            // cbxCreateSplineKey
            // 
            this.cbxCreateSplineKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateSplineKey.AutoCheck = false;
            this.cbxCreateSplineKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxCreateSplineKey.Image")));
            this.cbxCreateSplineKey.Location = new System.Drawing.Point(113, 12);
            this.cbxCreateSplineKey.Name = "cbxCreateSplineKey";
            this.cbxCreateSplineKey.Size = new System.Drawing.Size(24, 24);
            this.cbxCreateSplineKey.TabIndex = 106;
            this.cbxCreateSplineKey.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCreateSplineKey, "create spline vertex key");
            this.cbxCreateSplineKey.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.rdbCurveVertexSpace);
            this.groupBox19.Controls.Add(this.rdbCurveWorldSpace);
            this.groupBox19.Controls.Add(this.radioCurveFrameSpace);
            this.groupBox19.Location = new System.Drawing.Point(5, 624);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(200, 36);
            this.groupBox19.TabIndex = 105;
            this.groupBox19.TabStop = false;
            // 
            // rdbCurveVertexSpace
            // 
            this.rdbCurveVertexSpace.Checked = true;
            this.rdbCurveVertexSpace.Image = ((System.Drawing.Image)(resources.GetObject("rdbCurveVertexSpace.Image")));
            this.rdbCurveVertexSpace.Location = new System.Drawing.Point(14, 7);
            this.rdbCurveVertexSpace.Name = "rdbCurveVertexSpace";
            this.rdbCurveVertexSpace.Size = new System.Drawing.Size(34, 24);
            this.rdbCurveVertexSpace.TabIndex = 92;
            this.rdbCurveVertexSpace.TabStop = true;
            // 
            // rdbCurveWorldSpace
            // 
            this.rdbCurveWorldSpace.Image = ((System.Drawing.Image)(resources.GetObject("rdbCurveWorldSpace.Image")));
            this.rdbCurveWorldSpace.Location = new System.Drawing.Point(133, 7);
            this.rdbCurveWorldSpace.Name = "rdbCurveWorldSpace";
            this.rdbCurveWorldSpace.Size = new System.Drawing.Size(34, 24);
            this.rdbCurveWorldSpace.TabIndex = 91;
            // 
            // radioCurveFrameSpace
            // 
            this.radioCurveFrameSpace.Image = ((System.Drawing.Image)(resources.GetObject("radioCurveFrameSpace.Image")));
            this.radioCurveFrameSpace.Location = new System.Drawing.Point(74, 7);
            this.radioCurveFrameSpace.Name = "radioCurveFrameSpace";
            this.radioCurveFrameSpace.Size = new System.Drawing.Size(34, 24);
            this.radioCurveFrameSpace.TabIndex = 90;
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.gbxCurveTangent);
            this.groupBox14.Controls.Add(this.cbxCurveNatralizeAtAllTime);
            this.groupBox14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox14.Location = new System.Drawing.Point(5, 386);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(200, 232);
            this.groupBox14.TabIndex = 104;
            this.groupBox14.TabStop = false;
            this.groupBox14.Text = "Tangent Control";
            // 
            // gbxCurveTangent
            // 
            this.gbxCurveTangent.Controls.Add(this.groupBox16);
            this.gbxCurveTangent.Controls.Add(this.cbxMoveCurvePointTangent);
            this.gbxCurveTangent.Controls.Add(this.cbxRotateCurvePointTangent);
            this.gbxCurveTangent.Controls.Add(this.btnNaturalizeCurveAtPoint);
            this.gbxCurveTangent.Controls.Add(this.btnNaturalizeCurveTangents);
            this.gbxCurveTangent.Enabled = false;
            this.gbxCurveTangent.Location = new System.Drawing.Point(8, 48);
            this.gbxCurveTangent.Name = "gbxCurveTangent";
            this.gbxCurveTangent.Size = new System.Drawing.Size(184, 176);
            this.gbxCurveTangent.TabIndex = 58;
            this.gbxCurveTangent.TabStop = false;
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.rdbCurveTangentCusp);
            this.groupBox16.Controls.Add(this.rdbCurveTangentAsymmetry);
            this.groupBox16.Controls.Add(this.rdbCurveTangentSymmetry);
            this.groupBox16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox16.Location = new System.Drawing.Point(56, 16);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(120, 80);
            this.groupBox16.TabIndex = 58;
            this.groupBox16.TabStop = false;
            this.groupBox16.Text = "symmetry options";
            // 
            // rdbCurveTangentCusp
            // 
            this.rdbCurveTangentCusp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentCusp.Location = new System.Drawing.Point(16, 56);
            this.rdbCurveTangentCusp.Name = "rdbCurveTangentCusp";
            this.rdbCurveTangentCusp.Size = new System.Drawing.Size(64, 16);
            this.rdbCurveTangentCusp.TabIndex = 2;
            this.rdbCurveTangentCusp.Text = "cusp";
            // 
            // rdbCurveTangentAsymmetry
            // 
            this.rdbCurveTangentAsymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentAsymmetry.Location = new System.Drawing.Point(16, 40);
            this.rdbCurveTangentAsymmetry.Name = "rdbCurveTangentAsymmetry";
            this.rdbCurveTangentAsymmetry.Size = new System.Drawing.Size(80, 16);
            this.rdbCurveTangentAsymmetry.TabIndex = 1;
            this.rdbCurveTangentAsymmetry.Text = "asymmetric";
            // 
            // rdbCurveTangentSymmetry
            // 
            this.rdbCurveTangentSymmetry.Checked = true;
            this.rdbCurveTangentSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbCurveTangentSymmetry.Location = new System.Drawing.Point(16, 24);
            this.rdbCurveTangentSymmetry.Name = "rdbCurveTangentSymmetry";
            this.rdbCurveTangentSymmetry.Size = new System.Drawing.Size(80, 16);
            this.rdbCurveTangentSymmetry.TabIndex = 0;
            this.rdbCurveTangentSymmetry.TabStop = true;
            this.rdbCurveTangentSymmetry.Text = "symmetric";
            // 
            // cbxMoveCurvePointTangent
            // 
            this.cbxMoveCurvePointTangent.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMoveCurvePointTangent.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMoveCurvePointTangent.ImageIndex = 6;
            this.cbxMoveCurvePointTangent.ImageList = this.imageListTwoShotG7;
            this.cbxMoveCurvePointTangent.Location = new System.Drawing.Point(16, 32);
            this.cbxMoveCurvePointTangent.Name = "cbxMoveCurvePointTangent";
            this.cbxMoveCurvePointTangent.Size = new System.Drawing.Size(24, 24);
            this.cbxMoveCurvePointTangent.TabIndex = 56;
            this.cbxMoveCurvePointTangent.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMoveCurvePointTangent, "Adjust tangent length");
            this.cbxMoveCurvePointTangent.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // imageListTwoShotG7
            // 
            this.imageListTwoShotG7.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoShotG7.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoShotG7.ImageStream")));
            this.imageListTwoShotG7.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cbxRotateCurvePointTangent
            // 
            this.cbxRotateCurvePointTangent.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotateCurvePointTangent.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotateCurvePointTangent.ImageIndex = 8;
            this.cbxRotateCurvePointTangent.ImageList = this.imageListTwoShotG7;
            this.cbxRotateCurvePointTangent.Location = new System.Drawing.Point(16, 64);
            this.cbxRotateCurvePointTangent.Name = "cbxRotateCurvePointTangent";
            this.cbxRotateCurvePointTangent.Size = new System.Drawing.Size(24, 24);
            this.cbxRotateCurvePointTangent.TabIndex = 57;
            this.cbxRotateCurvePointTangent.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotateCurvePointTangent, "Rotate tangent");
            this.cbxRotateCurvePointTangent.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // btnNaturalizeCurveAtPoint
            // 
            this.btnNaturalizeCurveAtPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNaturalizeCurveAtPoint.Location = new System.Drawing.Point(10, 112);
            this.btnNaturalizeCurveAtPoint.Name = "btnNaturalizeCurveAtPoint";
            this.btnNaturalizeCurveAtPoint.Size = new System.Drawing.Size(164, 23);
            this.btnNaturalizeCurveAtPoint.TabIndex = 54;
            this.btnNaturalizeCurveAtPoint.Text = "Naturalize at selected vertices";
            // 
            // btnNaturalizeCurveTangents
            // 
            this.btnNaturalizeCurveTangents.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNaturalizeCurveTangents.Location = new System.Drawing.Point(10, 144);
            this.btnNaturalizeCurveTangents.Name = "btnNaturalizeCurveTangents";
            this.btnNaturalizeCurveTangents.Size = new System.Drawing.Size(164, 23);
            this.btnNaturalizeCurveTangents.TabIndex = 51;
            this.btnNaturalizeCurveTangents.Text = "Naturalize the whole spline";
            // 
            // cbxCurveNatralizeAtAllTime
            // 
            this.cbxCurveNatralizeAtAllTime.Checked = true;
            this.cbxCurveNatralizeAtAllTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCurveNatralizeAtAllTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCurveNatralizeAtAllTime.Location = new System.Drawing.Point(16, 24);
            this.cbxCurveNatralizeAtAllTime.Name = "cbxCurveNatralizeAtAllTime";
            this.cbxCurveNatralizeAtAllTime.Size = new System.Drawing.Size(159, 16);
            this.cbxCurveNatralizeAtAllTime.TabIndex = 92;
            this.cbxCurveNatralizeAtAllTime.Text = "keep naturalized at all time";
            // 
            // gbxSpineVertexControl
            // 
            this.gbxSpineVertexControl.Controls.Add(this.cbxScaleCurvePoint);
            this.gbxSpineVertexControl.Controls.Add(this.cbxMirrorSplineVertex);
            this.gbxSpineVertexControl.Controls.Add(this.cbxRotateCurvePoint);
            this.gbxSpineVertexControl.Controls.Add(this.cbxAttachVertex);
            this.gbxSpineVertexControl.Controls.Add(this.gbxAddSpineVertex);
            this.gbxSpineVertexControl.Controls.Add(this.groupBox20);
            this.gbxSpineVertexControl.Controls.Add(this.groupBox15);
            this.gbxSpineVertexControl.Controls.Add(this.cbxMoveCurvePoint);
            this.gbxSpineVertexControl.Controls.Add(this.cbxCreateCurvePoint);
            this.gbxSpineVertexControl.Controls.Add(this.cbxInsertCurvePoint);
            this.gbxSpineVertexControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSpineVertexControl.Location = new System.Drawing.Point(5, 108);
            this.gbxSpineVertexControl.Name = "gbxSpineVertexControl";
            this.gbxSpineVertexControl.Size = new System.Drawing.Size(200, 272);
            this.gbxSpineVertexControl.TabIndex = 103;
            this.gbxSpineVertexControl.TabStop = false;
            this.gbxSpineVertexControl.Text = "Vertex Control";
            // 
            // cbxScaleCurvePoint
            // 
            this.cbxScaleCurvePoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxScaleCurvePoint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxScaleCurvePoint.ImageIndex = 16;
            this.cbxScaleCurvePoint.ImageList = this.imageListTwoShotG7;
            this.cbxScaleCurvePoint.Location = new System.Drawing.Point(113, 32);
            this.cbxScaleCurvePoint.Name = "cbxScaleCurvePoint";
            this.cbxScaleCurvePoint.Size = new System.Drawing.Size(24, 24);
            this.cbxScaleCurvePoint.TabIndex = 66;
            this.cbxScaleCurvePoint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxScaleCurvePoint, "Scale vertices");
            this.cbxScaleCurvePoint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxMirrorSplineVertex
            // 
            this.cbxMirrorSplineVertex.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMirrorSplineVertex.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMirrorSplineVertex.ImageIndex = 14;
            this.cbxMirrorSplineVertex.ImageList = this.imageListTwoShotG7;
            this.cbxMirrorSplineVertex.Location = new System.Drawing.Point(163, 32);
            this.cbxMirrorSplineVertex.Name = "cbxMirrorSplineVertex";
            this.cbxMirrorSplineVertex.Size = new System.Drawing.Size(24, 24);
            this.cbxMirrorSplineVertex.TabIndex = 65;
            this.cbxMirrorSplineVertex.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMirrorSplineVertex, "Mirror vertex positions");
            this.cbxMirrorSplineVertex.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxRotateCurvePoint
            // 
            this.cbxRotateCurvePoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotateCurvePoint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotateCurvePoint.ImageIndex = 12;
            this.cbxRotateCurvePoint.ImageList = this.imageListTwoShotG7;
            this.cbxRotateCurvePoint.Location = new System.Drawing.Point(88, 32);
            this.cbxRotateCurvePoint.Name = "cbxRotateCurvePoint";
            this.cbxRotateCurvePoint.Size = new System.Drawing.Size(24, 24);
            this.cbxRotateCurvePoint.TabIndex = 64;
            this.cbxRotateCurvePoint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotateCurvePoint, "Rotate vertices");
            this.cbxRotateCurvePoint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxAttachVertex
            // 
            this.cbxAttachVertex.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAttachVertex.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxAttachVertex.ImageIndex = 10;
            this.cbxAttachVertex.ImageList = this.imageListTwoShotG7;
            this.cbxAttachVertex.Location = new System.Drawing.Point(138, 32);
            this.cbxAttachVertex.Name = "cbxAttachVertex";
            this.cbxAttachVertex.Size = new System.Drawing.Size(24, 24);
            this.cbxAttachVertex.TabIndex = 63;
            this.cbxAttachVertex.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxAttachVertex, "Attach vertex");
            this.cbxAttachVertex.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // gbxAddSpineVertex
            // 
            this.gbxAddSpineVertex.Controls.Add(this.cbxCurveSnapToGridLine);
            this.gbxAddSpineVertex.Controls.Add(this.cbxCurveSnapToGridPoint);
            this.gbxAddSpineVertex.Controls.Add(this.btnAddSplineVertexAtZeroPos);
            this.gbxAddSpineVertex.Location = new System.Drawing.Point(12, 58);
            this.gbxAddSpineVertex.Name = "gbxAddSpineVertex";
            this.gbxAddSpineVertex.Size = new System.Drawing.Size(177, 50);
            this.gbxAddSpineVertex.TabIndex = 62;
            this.gbxAddSpineVertex.TabStop = false;
            this.gbxAddSpineVertex.Visible = false;
            // 
            // cbxCurveSnapToGridLine
            // 
            this.cbxCurveSnapToGridLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCurveSnapToGridLine.Location = new System.Drawing.Point(31, 30);
            this.cbxCurveSnapToGridLine.Name = "cbxCurveSnapToGridLine";
            this.cbxCurveSnapToGridLine.Size = new System.Drawing.Size(104, 16);
            this.cbxCurveSnapToGridLine.TabIndex = 63;
            this.cbxCurveSnapToGridLine.Text = "Snap to grid line";
            // 
            // cbxCurveSnapToGridPoint
            // 
            this.cbxCurveSnapToGridPoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCurveSnapToGridPoint.Location = new System.Drawing.Point(31, 12);
            this.cbxCurveSnapToGridPoint.Name = "cbxCurveSnapToGridPoint";
            this.cbxCurveSnapToGridPoint.Size = new System.Drawing.Size(104, 16);
            this.cbxCurveSnapToGridPoint.TabIndex = 62;
            this.cbxCurveSnapToGridPoint.Text = "Snap to grid point";
            // 
            // btnAddSplineVertexAtZeroPos
            // 
            this.btnAddSplineVertexAtZeroPos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAddSplineVertexAtZeroPos.Location = new System.Drawing.Point(142, 22);
            this.btnAddSplineVertexAtZeroPos.Name = "btnAddSplineVertexAtZeroPos";
            this.btnAddSplineVertexAtZeroPos.Size = new System.Drawing.Size(156, 18);
            this.btnAddSplineVertexAtZeroPos.TabIndex = 61;
            this.btnAddSplineVertexAtZeroPos.Text = "Add a vertex at zero position";
            this.btnAddSplineVertexAtZeroPos.Visible = false;
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.btnSplinVertexPast);
            this.groupBox20.Controls.Add(this.btnSplinVertexCopy);
            this.groupBox20.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox20.Location = new System.Drawing.Point(4, 113);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(192, 48);
            this.groupBox20.TabIndex = 60;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "vertices copy and paste";
            // 
            // btnSplinVertexPast
            // 
            this.btnSplinVertexPast.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSplinVertexPast.Location = new System.Drawing.Point(101, 18);
            this.btnSplinVertexPast.Name = "btnSplinVertexPast";
            this.btnSplinVertexPast.Size = new System.Drawing.Size(80, 23);
            this.btnSplinVertexPast.TabIndex = 53;
            this.btnSplinVertexPast.Text = "Paste curve";
            this.toolTip1.SetToolTip(this.btnSplinVertexPast, "Paste positions");
            // 
            // btnSplinVertexCopy
            // 
            this.btnSplinVertexCopy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSplinVertexCopy.Location = new System.Drawing.Point(12, 18);
            this.btnSplinVertexCopy.Name = "btnSplinVertexCopy";
            this.btnSplinVertexCopy.Size = new System.Drawing.Size(80, 23);
            this.btnSplinVertexCopy.TabIndex = 52;
            this.btnSplinVertexCopy.Text = "Copy curve";
            this.toolTip1.SetToolTip(this.btnSplinVertexCopy, "Copy positions");
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.btnClearCurve);
            this.groupBox15.Controls.Add(this.btnOpenCurve);
            this.groupBox15.Controls.Add(this.btnDeleteCurvePoint);
            this.groupBox15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox15.Location = new System.Drawing.Point(4, 165);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(192, 100);
            this.groupBox15.TabIndex = 59;
            this.groupBox15.TabStop = false;
            this.groupBox15.Text = "vertex deleting";
            // 
            // btnClearCurve
            // 
            this.btnClearCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClearCurve.Location = new System.Drawing.Point(122, 73);
            this.btnClearCurve.Name = "btnClearCurve";
            this.btnClearCurve.Size = new System.Drawing.Size(64, 23);
            this.btnClearCurve.TabIndex = 58;
            this.btnClearCurve.Text = "Delete all";
            // 
            // btnOpenCurve
            // 
            this.btnOpenCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenCurve.Location = new System.Drawing.Point(6, 46);
            this.btnOpenCurve.Name = "btnOpenCurve";
            this.btnOpenCurve.Size = new System.Drawing.Size(180, 23);
            this.btnOpenCurve.TabIndex = 53;
            this.btnOpenCurve.Text = "Disclose spline at selected vertex";
            // 
            // btnDeleteCurvePoint
            // 
            this.btnDeleteCurvePoint.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDeleteCurvePoint.Location = new System.Drawing.Point(6, 19);
            this.btnDeleteCurvePoint.Name = "btnDeleteCurvePoint";
            this.btnDeleteCurvePoint.Size = new System.Drawing.Size(180, 23);
            this.btnDeleteCurvePoint.TabIndex = 52;
            this.btnDeleteCurvePoint.Text = "Delete selected vertices";
            // 
            // cbxMoveCurvePoint
            // 
            this.cbxMoveCurvePoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMoveCurvePoint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMoveCurvePoint.ImageIndex = 2;
            this.cbxMoveCurvePoint.ImageList = this.imageListTwoShotG7;
            this.cbxMoveCurvePoint.Location = new System.Drawing.Point(63, 32);
            this.cbxMoveCurvePoint.Name = "cbxMoveCurvePoint";
            this.cbxMoveCurvePoint.Size = new System.Drawing.Size(24, 24);
            this.cbxMoveCurvePoint.TabIndex = 49;
            this.cbxMoveCurvePoint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMoveCurvePoint, "Move vertices");
            this.cbxMoveCurvePoint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxCreateCurvePoint
            // 
            this.cbxCreateCurvePoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateCurvePoint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxCreateCurvePoint.ImageIndex = 0;
            this.cbxCreateCurvePoint.ImageList = this.imageListTwoShotG7;
            this.cbxCreateCurvePoint.Location = new System.Drawing.Point(13, 32);
            this.cbxCreateCurvePoint.Name = "cbxCreateCurvePoint";
            this.cbxCreateCurvePoint.Size = new System.Drawing.Size(24, 24);
            this.cbxCreateCurvePoint.TabIndex = 50;
            this.cbxCreateCurvePoint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCreateCurvePoint, "Add vertex");
            this.cbxCreateCurvePoint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxInsertCurvePoint
            // 
            this.cbxInsertCurvePoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxInsertCurvePoint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxInsertCurvePoint.ImageIndex = 4;
            this.cbxInsertCurvePoint.ImageList = this.imageListTwoShotG7;
            this.cbxInsertCurvePoint.Location = new System.Drawing.Point(38, 32);
            this.cbxInsertCurvePoint.Name = "cbxInsertCurvePoint";
            this.cbxInsertCurvePoint.Size = new System.Drawing.Size(24, 24);
            this.cbxInsertCurvePoint.TabIndex = 55;
            this.cbxInsertCurvePoint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxInsertCurvePoint, "Insert vertex");
            this.cbxInsertCurvePoint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndoCurve
            // 
            this.cbxUndoCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoCurve.AutoCheck = false;
            this.cbxUndoCurve.Enabled = false;
            this.cbxUndoCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoCurve.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoCurve.Image")));
            this.cbxUndoCurve.Location = new System.Drawing.Point(5, 12);
            this.cbxUndoCurve.Name = "cbxUndoCurve";
            this.cbxUndoCurve.Size = new System.Drawing.Size(24, 24);
            this.cbxUndoCurve.TabIndex = 101;
            this.cbxUndoCurve.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoCurve, "Undo");
            this.cbxUndoCurve.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxRedoCurve
            // 
            this.cbxRedoCurve.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoCurve.AutoCheck = false;
            this.cbxRedoCurve.Enabled = false;
            this.cbxRedoCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoCurve.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoCurve.Image")));
            this.cbxRedoCurve.Location = new System.Drawing.Point(39, 12);
            this.cbxRedoCurve.Name = "cbxRedoCurve";
            this.cbxRedoCurve.Size = new System.Drawing.Size(24, 24);
            this.cbxRedoCurve.TabIndex = 102;
            this.cbxRedoCurve.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoCurve, "Redo");
            this.cbxRedoCurve.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxSaveCurveCharacter
            // 
            this.cbxSaveCurveCharacter.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSaveCurveCharacter.AutoCheck = false;
            this.cbxSaveCurveCharacter.Image = ((System.Drawing.Image)(resources.GetObject("cbxSaveCurveCharacter.Image")));
            this.cbxSaveCurveCharacter.Location = new System.Drawing.Point(181, 12);
            this.cbxSaveCurveCharacter.Name = "cbxSaveCurveCharacter";
            this.cbxSaveCurveCharacter.Size = new System.Drawing.Size(24, 24);
            this.cbxSaveCurveCharacter.TabIndex = 100;
            this.cbxSaveCurveCharacter.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSaveCurveCharacter, "Save animation");
            this.cbxSaveCurveCharacter.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // AnimationSplineControl
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "AnimationSplineControl";
            this.Size = new System.Drawing.Size(210, 672);
            this.panelMain.ResumeLayout(false);
            this.groupBox19.ResumeLayout(false);
            this.groupBox14.ResumeLayout(false);
            this.gbxCurveTangent.ResumeLayout(false);
            this.groupBox16.ResumeLayout(false);
            this.gbxSpineVertexControl.ResumeLayout(false);
            this.gbxAddSpineVertex.ResumeLayout(false);
            this.groupBox20.ResumeLayout(false);
            this.groupBox15.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// These forwarders pass sender unchanged, so the form's handler can tell which button
        /// raised the event; the name suffixes select which form handler is called.
        /// </summary>
        public void animationControl_Click_StopAnimationPlaying_Return(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_Return(sender, e);
        }
        public void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {
            mainForm.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
        }
        public void animationControl_Click_NotStopAnimationPlaying_NotReturn(object sender, EventArgs e)
        {

            mainForm.animationControl_Click_NotStopAnimationPlaying_NotReturn(sender, e);

        }

        /// <summary>
        /// Attached to MouseUp, not Click, on the remove-mode and create-key buttons. Those buttons
        /// have AutoCheck off, so their checked state changes only through the form.
        /// </summary>
        public void cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(sender, e);
        }
        public void cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(object sender, MouseEventArgs e)
        {
            mainForm.cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(sender, e);
        }

        /// <summary>
        /// Relays key presses to the form with the original sender, so checkbox keyboard handling
        /// stays in one place.
        /// </summary>
        public void CheckBox_KeyDown(object sender, KeyEventArgs e)
        {
            mainForm.CheckBox_KeyDown(sender, e);
        }
        public void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            mainForm.RadioButton_CheckedChanged(sender, e);
        }
    }
}
