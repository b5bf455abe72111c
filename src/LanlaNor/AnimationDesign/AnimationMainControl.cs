/*
 * Lays out the animation editor's tool panel as a fixed 210x672 user control and hands every user
 * action to the owning AnimationDesignForm. The panel holds undo/redo buttons, save and name
 * fields, and grouped tools for position keys, bone keys, glow or color keys and morph keys. The
 * constructor builds all controls first, then records the form and registers this control and its
 * tooltip with outside code. Event handlers hold no logic of their own: each passes sender and
 * arguments unchanged to the same-named method on the form, which tells the buttons apart by
 * sender.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Diagnostics;


#endregion

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Most tool buttons are CheckBoxes with Appearance.Button and AutoCheck false, so clicking
	/// never toggles them by itself; their pressed look changes only when code sets Checked.
	/// </summary>
	public class AnimationMainControl : System.Windows.Forms.UserControl
	{
        #region 成员变量区域

        /// <summary>
        /// Assigned once in the constructor; every forwarding handler and the graphicWindow
        /// property dereference it, so handlers must not fire before construction finishes.
        /// </summary>
        private AnimationDesignForm mainForm;
        private System.Windows.Forms.ImageList imageListKeyStyle;

        private System.Windows.Forms.ImageList imageListTwoshotsG1;
        private System.Windows.Forms.ImageList imageListTwoshotsG2;
        private System.Windows.Forms.ImageList imageListTwoshotsG3;
        private System.Windows.Forms.ImageList imageListTwoshotsG4;
        /// <summary>
        /// Many controls are public fields so the form can read their state and enable, check or
        /// show them directly.
        /// </summary>
        public System.Windows.Forms.CheckBox cbxRedoList;
        public System.Windows.Forms.CheckBox cbxUndoList;
        public System.Windows.Forms.CheckBox cbxGhost;
        private System.Windows.Forms.CheckBox cbxSave;
        public System.Windows.Forms.CheckBox cbxUndo;
        public System.Windows.Forms.CheckBox cbxRedo;
        public System.Windows.Forms.GroupBox gbxFrameKey;
        private System.Windows.Forms.GroupBox gbxRotatingMoving;
        public System.Windows.Forms.CheckBox cbxAttachFrame;
        public System.Windows.Forms.CheckBox cbxNailBone;
        public System.Windows.Forms.CheckBox cbxBoneDirConstraint;
        public System.Windows.Forms.CheckBox cbxResetCharacterFramePositions;
        public System.Windows.Forms.CheckBox cbxCreateFrameKey;
        public System.Windows.Forms.CheckBox cbxRotateBody;
        public System.Windows.Forms.CheckBox cbxRotateBone;
        public System.Windows.Forms.CheckBox cbxMoveBone;
        public System.Windows.Forms.CheckBox cbxPosSwap;
        public System.Windows.Forms.CheckBox cbxCopyBonePos;
        public System.Windows.Forms.CheckBox cbxSwingSpin;
        public System.Windows.Forms.CheckBox cbxBoneSize;
        public System.Windows.Forms.CheckBox cbxPinBone;
        public System.Windows.Forms.GroupBox gbxSkinScaling;
        public System.Windows.Forms.NumericUpDown nudFrameScaleLength;
        public System.Windows.Forms.NumericUpDown nudFrameScaleSize;
        public System.Windows.Forms.CheckBox cbxScaleSkinLengthEnabled;
        public System.Windows.Forms.Label lblFrameScaleLength;
        public System.Windows.Forms.Label lblFrameScaleSize;
        public System.Windows.Forms.Label lblSkinLength;
        public System.Windows.Forms.Label lblSkinSiz;
        public System.Windows.Forms.TrackBar trackBarBoneLength;
        public System.Windows.Forms.TrackBar trackBarBoneSize;
        private System.Windows.Forms.CheckBox cbxCharacterAnimationLevelSetting;
        private System.Windows.Forms.Label lblAnimationName;
        public System.Windows.Forms.TextBox txtAnimaionName;
        public System.Windows.Forms.CheckBox cbxRemoveCharacter;
        public System.Windows.Forms.GroupBox gbxTween;
        public System.Windows.Forms.CheckBox cbxTweenCreateKey;
        public System.Windows.Forms.Button btnTweeningSetting;
        public System.Windows.Forms.CheckBox cbxTweening;
        public System.Windows.Forms.TrackBar trbrTweening;
        public System.Windows.Forms.GroupBox gbxPositionKey;
        public System.Windows.Forms.RadioButton rdBtnSurfaceBind;
        public System.Windows.Forms.RadioButton rdBtnPivotBind;
        private System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.CheckBox cbxRotateAnimation;
        public System.Windows.Forms.CheckBox cbxMoveObject2;
        public System.Windows.Forms.CheckBox cbxSupportBoneGroup;
        public System.Windows.Forms.CheckBox cbxSwitchVisible;
        public System.Windows.Forms.CheckBox cbxCreateKey;
        public System.Windows.Forms.CheckBox cbxMoveObject;
        public System.Windows.Forms.CheckBox cbxAttachCharacter;
        public System.Windows.Forms.CheckBox cbxExplosion;
        public System.Windows.Forms.CheckBox cbxBodyScaleStepLevel;
        public System.Windows.Forms.RadioButton rdBtnConstraintFree;
        public System.Windows.Forms.RadioButton rdBtnInAir;
        public System.Windows.Forms.GroupBox gbxSkinMeshExplosion;
        public System.Windows.Forms.Label label16;
        public System.Windows.Forms.NumericUpDown nudMeshExplosionSizeFactor;
        public System.Windows.Forms.Label lblSkinMeshExplosionGravity;
        public System.Windows.Forms.Label lblSkinMeshExplosionSize;
        public System.Windows.Forms.NumericUpDown numericUpDownSkinexplosionGravity;
        public System.Windows.Forms.CheckBox cbxExplosionSwirling;
        public System.Windows.Forms.NumericUpDown numericUpDownExplosion;
        private System.Windows.Forms.CheckBox cbxChangeSkin;
        public System.Windows.Forms.GroupBox gbxGlowEffect;
        public System.Windows.Forms.CheckBox cbxGlowEffectCreateKey;
        public System.Windows.Forms.Label lblGlowEffectTransparency;
        public System.Windows.Forms.Label lblGlowEffectSize;
        public System.Windows.Forms.Label lblGlowEffectColor;
        public System.Windows.Forms.CheckBox cbxGlowEffectBright;
        public System.Windows.Forms.NumericUpDown numericUpDownGlowSize;
        public System.Windows.Forms.Label lblGlowColor;
        public System.Windows.Forms.CheckBox cbxGlow;
        public System.Windows.Forms.Label lblGlowColorSolid;
        public System.Windows.Forms.TrackBar trackBarGlowTransparency;
        public System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ImageList imageListOneShotMis;
        private System.ComponentModel.IContainer components;

        #endregion


        #region 构造函数、析构函数区域

		/// <summary>
		/// InitializeComponent must run first, because toolTip1 and the child controls only exist
		/// after it; registering before that would pass a null tooltip.
		/// </summary>
		public AnimationMainControl(AnimationDesignForm mainForm)
		{

			InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);

            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
		}

		/// <summary>
		/// The image lists and the tooltip were created with the components container, so disposing
		/// it releases them; child controls are disposed by the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion

        #region Windows Form Designer generated code
		/// <summary>
		/// Numeric settings use the decimal(int[]) constructor, whose fourth element stores the
		/// scale in bits 16 to 23. For example, 65536 is scale 1, so {1,0,0,65536} is 0.1 and
		/// {5,0,0,65536} is 0.5. Likewise 196608 is scale 3, so the glow-size step {1,0,0,196608}
		/// is 0.001. The bone size and length track bars start at 66 of 150, and glow transparency
		/// starts at 6 of 20.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AnimationMainControl));
            this.imageListKeyStyle = new System.Windows.Forms.ImageList(this.components);
            this.imageListTwoshotsG1 = new System.Windows.Forms.ImageList(this.components);
            this.imageListTwoshotsG2 = new System.Windows.Forms.ImageList(this.components);
            this.imageListTwoshotsG3 = new System.Windows.Forms.ImageList(this.components);
            this.imageListTwoshotsG4 = new System.Windows.Forms.ImageList(this.components);
            this.cbxRedoList = new System.Windows.Forms.CheckBox();
            this.cbxUndoList = new System.Windows.Forms.CheckBox();
            this.cbxGhost = new System.Windows.Forms.CheckBox();
            this.cbxSave = new System.Windows.Forms.CheckBox();
            this.cbxUndo = new System.Windows.Forms.CheckBox();
            this.cbxRedo = new System.Windows.Forms.CheckBox();
            this.gbxFrameKey = new System.Windows.Forms.GroupBox();
            this.gbxRotatingMoving = new System.Windows.Forms.GroupBox();
            this.cbxAttachFrame = new System.Windows.Forms.CheckBox();
            this.cbxNailBone = new System.Windows.Forms.CheckBox();
            this.cbxBoneDirConstraint = new System.Windows.Forms.CheckBox();
            this.cbxResetCharacterFramePositions = new System.Windows.Forms.CheckBox();
            this.cbxCreateFrameKey = new System.Windows.Forms.CheckBox();
            this.cbxRotateBody = new System.Windows.Forms.CheckBox();
            this.cbxRotateBone = new System.Windows.Forms.CheckBox();
            this.cbxMoveBone = new System.Windows.Forms.CheckBox();
            this.cbxPosSwap = new System.Windows.Forms.CheckBox();
            this.cbxCopyBonePos = new System.Windows.Forms.CheckBox();
            this.cbxSwingSpin = new System.Windows.Forms.CheckBox();
            this.cbxBoneSize = new System.Windows.Forms.CheckBox();
            this.cbxPinBone = new System.Windows.Forms.CheckBox();
            this.gbxSkinScaling = new System.Windows.Forms.GroupBox();
            this.nudFrameScaleLength = new System.Windows.Forms.NumericUpDown();
            this.nudFrameScaleSize = new System.Windows.Forms.NumericUpDown();
            this.cbxScaleSkinLengthEnabled = new System.Windows.Forms.CheckBox();
            this.lblFrameScaleLength = new System.Windows.Forms.Label();
            this.lblFrameScaleSize = new System.Windows.Forms.Label();
            this.lblSkinLength = new System.Windows.Forms.Label();
            this.lblSkinSiz = new System.Windows.Forms.Label();
            this.trackBarBoneLength = new System.Windows.Forms.TrackBar();
            this.trackBarBoneSize = new System.Windows.Forms.TrackBar();
            this.cbxCharacterAnimationLevelSetting = new System.Windows.Forms.CheckBox();
            this.lblAnimationName = new System.Windows.Forms.Label();
            this.txtAnimaionName = new System.Windows.Forms.TextBox();
            this.cbxRemoveCharacter = new System.Windows.Forms.CheckBox();
            this.gbxTween = new System.Windows.Forms.GroupBox();
            this.cbxTweenCreateKey = new System.Windows.Forms.CheckBox();
            this.btnTweeningSetting = new System.Windows.Forms.Button();
            this.cbxTweening = new System.Windows.Forms.CheckBox();
            this.trbrTweening = new System.Windows.Forms.TrackBar();
            this.gbxPositionKey = new System.Windows.Forms.GroupBox();
            this.rdBtnSurfaceBind = new System.Windows.Forms.RadioButton();
            this.rdBtnPivotBind = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxRotateAnimation = new System.Windows.Forms.CheckBox();
            this.cbxMoveObject2 = new System.Windows.Forms.CheckBox();
            this.cbxSupportBoneGroup = new System.Windows.Forms.CheckBox();
            this.cbxSwitchVisible = new System.Windows.Forms.CheckBox();
            this.cbxCreateKey = new System.Windows.Forms.CheckBox();
            this.cbxMoveObject = new System.Windows.Forms.CheckBox();
            this.cbxAttachCharacter = new System.Windows.Forms.CheckBox();
            this.cbxExplosion = new System.Windows.Forms.CheckBox();
            this.cbxBodyScaleStepLevel = new System.Windows.Forms.CheckBox();
            this.rdBtnConstraintFree = new System.Windows.Forms.RadioButton();
            this.rdBtnInAir = new System.Windows.Forms.RadioButton();
            this.gbxSkinMeshExplosion = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.nudMeshExplosionSizeFactor = new System.Windows.Forms.NumericUpDown();
            this.lblSkinMeshExplosionGravity = new System.Windows.Forms.Label();
            this.lblSkinMeshExplosionSize = new System.Windows.Forms.Label();
            this.numericUpDownSkinexplosionGravity = new System.Windows.Forms.NumericUpDown();
            this.cbxExplosionSwirling = new System.Windows.Forms.CheckBox();
            this.numericUpDownExplosion = new System.Windows.Forms.NumericUpDown();
            this.cbxChangeSkin = new System.Windows.Forms.CheckBox();
            this.gbxGlowEffect = new System.Windows.Forms.GroupBox();
            this.cbxGlowEffectCreateKey = new System.Windows.Forms.CheckBox();
            this.lblGlowEffectTransparency = new System.Windows.Forms.Label();
            this.lblGlowEffectSize = new System.Windows.Forms.Label();
            this.lblGlowEffectColor = new System.Windows.Forms.Label();
            this.cbxGlowEffectBright = new System.Windows.Forms.CheckBox();
            this.numericUpDownGlowSize = new System.Windows.Forms.NumericUpDown();
            this.lblGlowColor = new System.Windows.Forms.Label();
            this.cbxGlow = new System.Windows.Forms.CheckBox();
            this.lblGlowColorSolid = new System.Windows.Forms.Label();
            this.trackBarGlowTransparency = new System.Windows.Forms.TrackBar();
            this.panelMain = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.imageListOneShotMis = new System.Windows.Forms.ImageList(this.components);
            this.gbxFrameKey.SuspendLayout();
            this.gbxRotatingMoving.SuspendLayout();
            this.gbxSkinScaling.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameScaleLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameScaleSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBoneLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBoneSize)).BeginInit();
            this.gbxTween.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trbrTweening)).BeginInit();
            this.gbxPositionKey.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbxSkinMeshExplosion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMeshExplosionSizeFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSkinexplosionGravity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExplosion)).BeginInit();
            this.gbxGlowEffect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlowSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGlowTransparency)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListKeyStyle
            // 
            this.imageListKeyStyle.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListKeyStyle.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListKeyStyle.ImageStream")));
            this.imageListKeyStyle.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListTwoshotsG1
            // 
            this.imageListTwoshotsG1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageListTwoshotsG1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG1.ImageStream")));
            this.imageListTwoshotsG1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListTwoshotsG2
            // 
            this.imageListTwoshotsG2.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG2.ImageStream")));
            this.imageListTwoshotsG2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListTwoshotsG3
            // 
            this.imageListTwoshotsG3.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG3.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG3.ImageStream")));
            this.imageListTwoshotsG3.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListTwoshotsG4
            // 
            this.imageListTwoshotsG4.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG4.ImageStream")));
            this.imageListTwoshotsG4.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cbxRedoList
            // 
            this.cbxRedoList.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoList.AutoCheck = false;
            this.cbxRedoList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoList.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoList.Image")));
            this.cbxRedoList.Location = new System.Drawing.Point(61, 4);
            this.cbxRedoList.Name = "cbxRedoList";
            this.cbxRedoList.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoList.TabIndex = 77;
            this.cbxRedoList.TabStop = false;
            this.cbxRedoList.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndoList
            // 
            this.cbxUndoList.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoList.AutoCheck = false;
            this.cbxUndoList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoList.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoList.Image")));
            this.cbxUndoList.Location = new System.Drawing.Point(27, 4);
            this.cbxUndoList.Name = "cbxUndoList";
            this.cbxUndoList.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoList.TabIndex = 76;
            this.cbxUndoList.TabStop = false;
            this.cbxUndoList.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxGhost
            // 
            this.cbxGhost.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGhost.AutoCheck = false;
            this.cbxGhost.ImageIndex = 27;
            this.cbxGhost.ImageList = this.imageListOneShotMis;
            this.cbxGhost.Location = new System.Drawing.Point(125, 4);
            this.cbxGhost.Name = "cbxGhost";
            this.cbxGhost.Size = new System.Drawing.Size(24, 24);
            this.cbxGhost.TabIndex = 75;
            this.cbxGhost.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxGhost, "Show/Clear ghosting");
            this.cbxGhost.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxSave
            // 
            this.cbxSave.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSave.AutoCheck = false;
            this.cbxSave.Image = ((System.Drawing.Image)(resources.GetObject("cbxSave.Image")));
            this.cbxSave.Location = new System.Drawing.Point(181, 4);
            this.cbxSave.Name = "cbxSave";
            this.cbxSave.Size = new System.Drawing.Size(24, 24);
            this.cbxSave.TabIndex = 63;
            this.cbxSave.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSave, "Save animation");
            this.cbxSave.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxUndo
            // 
            this.cbxUndo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndo.AutoCheck = false;
            this.cbxUndo.Enabled = false;
            this.cbxUndo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndo.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndo.Image")));
            this.cbxUndo.Location = new System.Drawing.Point(5, 4);
            this.cbxUndo.Name = "cbxUndo";
            this.cbxUndo.Size = new System.Drawing.Size(24, 24);
            this.cbxUndo.TabIndex = 64;
            this.cbxUndo.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndo, "Undo");
            this.cbxUndo.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxRedo
            // 
            this.cbxRedo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedo.AutoCheck = false;
            this.cbxRedo.Enabled = false;
            this.cbxRedo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedo.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedo.Image")));
            this.cbxRedo.Location = new System.Drawing.Point(39, 4);
            this.cbxRedo.Name = "cbxRedo";
            this.cbxRedo.Size = new System.Drawing.Size(24, 24);
            this.cbxRedo.TabIndex = 66;
            this.cbxRedo.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedo, "Redo");
            this.cbxRedo.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // gbxFrameKey
            // 
            this.gbxFrameKey.Controls.Add(this.gbxRotatingMoving);
            this.gbxFrameKey.Controls.Add(this.gbxSkinScaling);
            this.gbxFrameKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxFrameKey.Location = new System.Drawing.Point(5, 236);
            this.gbxFrameKey.Name = "gbxFrameKey";
            this.gbxFrameKey.Size = new System.Drawing.Size(200, 232);
            this.gbxFrameKey.TabIndex = 71;
            this.gbxFrameKey.TabStop = false;
            this.gbxFrameKey.Text = "Bone  Key";
            // 
            // gbxRotatingMoving
            // 
            this.gbxRotatingMoving.Controls.Add(this.cbxAttachFrame);
            this.gbxRotatingMoving.Controls.Add(this.cbxNailBone);
            this.gbxRotatingMoving.Controls.Add(this.cbxBoneDirConstraint);
            this.gbxRotatingMoving.Controls.Add(this.cbxResetCharacterFramePositions);
            this.gbxRotatingMoving.Controls.Add(this.cbxCreateFrameKey);
            this.gbxRotatingMoving.Controls.Add(this.cbxRotateBody);
            this.gbxRotatingMoving.Controls.Add(this.cbxRotateBone);
            this.gbxRotatingMoving.Controls.Add(this.cbxMoveBone);
            this.gbxRotatingMoving.Controls.Add(this.cbxPosSwap);
            this.gbxRotatingMoving.Controls.Add(this.cbxCopyBonePos);
            this.gbxRotatingMoving.Controls.Add(this.cbxSwingSpin);
            this.gbxRotatingMoving.Controls.Add(this.cbxBoneSize);
            this.gbxRotatingMoving.Controls.Add(this.cbxPinBone);
            this.gbxRotatingMoving.Cursor = System.Windows.Forms.Cursors.Default;
            this.gbxRotatingMoving.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxRotatingMoving.Location = new System.Drawing.Point(4, 13);
            this.gbxRotatingMoving.Name = "gbxRotatingMoving";
            this.gbxRotatingMoving.Size = new System.Drawing.Size(192, 65);
            this.gbxRotatingMoving.TabIndex = 35;
            this.gbxRotatingMoving.TabStop = false;
            // 
            // cbxAttachFrame
            // 
            this.cbxAttachFrame.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAttachFrame.AutoCheck = false;
            this.cbxAttachFrame.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxAttachFrame.ImageIndex = 22;
            this.cbxAttachFrame.ImageList = this.imageListTwoshotsG2;
            this.cbxAttachFrame.Location = new System.Drawing.Point(135, 10);
            this.cbxAttachFrame.Name = "cbxAttachFrame";
            this.cbxAttachFrame.Size = new System.Drawing.Size(24, 24);
            this.cbxAttachFrame.TabIndex = 57;
            this.cbxAttachFrame.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxAttachFrame, "Set bone attaching constraint");
            this.cbxAttachFrame.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxNailBone
            // 
            this.cbxNailBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxNailBone.AutoCheck = false;
            this.cbxNailBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxNailBone.ImageIndex = 18;
            this.cbxNailBone.ImageList = this.imageListTwoshotsG2;
            this.cbxNailBone.Location = new System.Drawing.Point(109, 10);
            this.cbxNailBone.Name = "cbxNailBone";
            this.cbxNailBone.Size = new System.Drawing.Size(24, 24);
            this.cbxNailBone.TabIndex = 56;
            this.cbxNailBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxNailBone, "Set bone nailing constraint");
            this.cbxNailBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxBoneDirConstraint
            // 
            this.cbxBoneDirConstraint.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBoneDirConstraint.AutoCheck = false;
            this.cbxBoneDirConstraint.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBoneDirConstraint.ImageIndex = 16;
            this.cbxBoneDirConstraint.ImageList = this.imageListTwoshotsG2;
            this.cbxBoneDirConstraint.Location = new System.Drawing.Point(109, 37);
            this.cbxBoneDirConstraint.Name = "cbxBoneDirConstraint";
            this.cbxBoneDirConstraint.Size = new System.Drawing.Size(24, 24);
            this.cbxBoneDirConstraint.TabIndex = 55;
            this.cbxBoneDirConstraint.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBoneDirConstraint, "Set bone direction constraint");
            this.cbxBoneDirConstraint.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxResetCharacterFramePositions
            // 
            this.cbxResetCharacterFramePositions.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxResetCharacterFramePositions.AutoCheck = false;
            this.cbxResetCharacterFramePositions.Image = ((System.Drawing.Image)(resources.GetObject("cbxResetCharacterFramePositions.Image")));
            this.cbxResetCharacterFramePositions.Location = new System.Drawing.Point(163, 37);
            this.cbxResetCharacterFramePositions.Name = "cbxResetCharacterFramePositions";
            this.cbxResetCharacterFramePositions.Size = new System.Drawing.Size(24, 24);
            this.cbxResetCharacterFramePositions.TabIndex = 54;
            this.cbxResetCharacterFramePositions.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxResetCharacterFramePositions, "Reset bone\'s position and orientation");
            this.cbxResetCharacterFramePositions.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxResetCharacterFramePositions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            // 
            // cbxCreateFrameKey
            // 
            this.cbxCreateFrameKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateFrameKey.AutoCheck = false;
            this.cbxCreateFrameKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxCreateFrameKey.Image")));
            this.cbxCreateFrameKey.Location = new System.Drawing.Point(163, 10);
            this.cbxCreateFrameKey.Name = "cbxCreateFrameKey";
            this.cbxCreateFrameKey.Size = new System.Drawing.Size(24, 24);
            this.cbxCreateFrameKey.TabIndex = 53;
            this.cbxCreateFrameKey.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCreateFrameKey, "create bone key");
            this.cbxCreateFrameKey.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            // 
            // cbxRotateBody
            // 
            this.cbxRotateBody.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotateBody.AutoCheck = false;
            this.cbxRotateBody.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotateBody.ImageIndex = 4;
            this.cbxRotateBody.ImageList = this.imageListTwoshotsG2;
            this.cbxRotateBody.Location = new System.Drawing.Point(57, 10);
            this.cbxRotateBody.Name = "cbxRotateBody";
            this.cbxRotateBody.Size = new System.Drawing.Size(24, 24);
            this.cbxRotateBody.TabIndex = 47;
            this.cbxRotateBody.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotateBody, "Rotate object");
            this.cbxRotateBody.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxRotateBone
            // 
            this.cbxRotateBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotateBone.AutoCheck = false;
            this.cbxRotateBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotateBone.ImageIndex = 0;
            this.cbxRotateBone.ImageList = this.imageListTwoshotsG2;
            this.cbxRotateBone.Location = new System.Drawing.Point(5, 10);
            this.cbxRotateBone.Name = "cbxRotateBone";
            this.cbxRotateBone.Size = new System.Drawing.Size(24, 24);
            this.cbxRotateBone.TabIndex = 43;
            this.cbxRotateBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotateBone, "Rotate bone  A");
            this.cbxRotateBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxMoveBone
            // 
            this.cbxMoveBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMoveBone.AutoCheck = false;
            this.cbxMoveBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMoveBone.ImageIndex = 2;
            this.cbxMoveBone.ImageList = this.imageListTwoshotsG2;
            this.cbxMoveBone.Location = new System.Drawing.Point(31, 10);
            this.cbxMoveBone.Name = "cbxMoveBone";
            this.cbxMoveBone.Size = new System.Drawing.Size(24, 24);
            this.cbxMoveBone.TabIndex = 48;
            this.cbxMoveBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMoveBone, "Move bone  S");
            this.cbxMoveBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxPosSwap
            // 
            this.cbxPosSwap.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPosSwap.AutoCheck = false;
            this.cbxPosSwap.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPosSwap.ImageIndex = 4;
            this.cbxPosSwap.ImageList = this.imageListTwoshotsG3;
            this.cbxPosSwap.Location = new System.Drawing.Point(57, 37);
            this.cbxPosSwap.Name = "cbxPosSwap";
            this.cbxPosSwap.Size = new System.Drawing.Size(24, 24);
            this.cbxPosSwap.TabIndex = 49;
            this.cbxPosSwap.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxPosSwap, "Bone symmetric operation");
            this.cbxPosSwap.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxCopyBonePos
            // 
            this.cbxCopyBonePos.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCopyBonePos.AutoCheck = false;
            this.cbxCopyBonePos.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxCopyBonePos.ImageIndex = 6;
            this.cbxCopyBonePos.ImageList = this.imageListTwoshotsG3;
            this.cbxCopyBonePos.Location = new System.Drawing.Point(83, 37);
            this.cbxCopyBonePos.Name = "cbxCopyBonePos";
            this.cbxCopyBonePos.Size = new System.Drawing.Size(24, 24);
            this.cbxCopyBonePos.TabIndex = 52;
            this.cbxCopyBonePos.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCopyBonePos, "Pose Copy Paste");
            this.cbxCopyBonePos.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxSwingSpin
            // 
            this.cbxSwingSpin.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSwingSpin.AutoCheck = false;
            this.cbxSwingSpin.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxSwingSpin.ImageIndex = 0;
            this.cbxSwingSpin.ImageList = this.imageListTwoshotsG3;
            this.cbxSwingSpin.Location = new System.Drawing.Point(5, 37);
            this.cbxSwingSpin.Name = "cbxSwingSpin";
            this.cbxSwingSpin.Size = new System.Drawing.Size(24, 24);
            this.cbxSwingSpin.TabIndex = 49;
            this.cbxSwingSpin.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSwingSpin, "Set bone swing/spin settings");
            this.cbxSwingSpin.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxBoneSize
            // 
            this.cbxBoneSize.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBoneSize.AutoCheck = false;
            this.cbxBoneSize.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBoneSize.ImageIndex = 8;
            this.cbxBoneSize.ImageList = this.imageListTwoshotsG3;
            this.cbxBoneSize.Location = new System.Drawing.Point(31, 37);
            this.cbxBoneSize.Name = "cbxBoneSize";
            this.cbxBoneSize.Size = new System.Drawing.Size(24, 24);
            this.cbxBoneSize.TabIndex = 47;
            this.cbxBoneSize.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBoneSize, "Start scale skin");
            this.cbxBoneSize.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxPinBone
            // 
            this.cbxPinBone.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPinBone.AutoCheck = false;
            this.cbxPinBone.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxPinBone.ImageIndex = 10;
            this.cbxPinBone.ImageList = this.imageListTwoshotsG2;
            this.cbxPinBone.Location = new System.Drawing.Point(83, 10);
            this.cbxPinBone.Name = "cbxPinBone";
            this.cbxPinBone.Size = new System.Drawing.Size(24, 24);
            this.cbxPinBone.TabIndex = 49;
            this.cbxPinBone.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxPinBone, "Set center bone");
            this.cbxPinBone.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // gbxSkinScaling
            // 
            this.gbxSkinScaling.Controls.Add(this.nudFrameScaleLength);
            this.gbxSkinScaling.Controls.Add(this.nudFrameScaleSize);
            this.gbxSkinScaling.Controls.Add(this.cbxScaleSkinLengthEnabled);
            this.gbxSkinScaling.Controls.Add(this.lblFrameScaleLength);
            this.gbxSkinScaling.Controls.Add(this.lblFrameScaleSize);
            this.gbxSkinScaling.Controls.Add(this.lblSkinLength);
            this.gbxSkinScaling.Controls.Add(this.lblSkinSiz);
            this.gbxSkinScaling.Controls.Add(this.trackBarBoneLength);
            this.gbxSkinScaling.Controls.Add(this.trackBarBoneSize);
            this.gbxSkinScaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSkinScaling.Location = new System.Drawing.Point(4, 83);
            this.gbxSkinScaling.Name = "gbxSkinScaling";
            this.gbxSkinScaling.Size = new System.Drawing.Size(193, 142);
            this.gbxSkinScaling.TabIndex = 33;
            this.gbxSkinScaling.TabStop = false;
            this.gbxSkinScaling.Text = "Individual bone\'s skin scaling";
            this.gbxSkinScaling.Visible = false;
            // 
            // nudFrameScaleLength
            // 
            this.nudFrameScaleLength.Location = new System.Drawing.Point(50, 76);
            this.nudFrameScaleLength.Name = "nudFrameScaleLength";
            this.nudFrameScaleLength.Size = new System.Drawing.Size(56, 20);
            this.nudFrameScaleLength.TabIndex = 37;
            // 
            // nudFrameScaleSize
            // 
            this.nudFrameScaleSize.Location = new System.Drawing.Point(50, 15);
            this.nudFrameScaleSize.Name = "nudFrameScaleSize";
            this.nudFrameScaleSize.Size = new System.Drawing.Size(56, 20);
            this.nudFrameScaleSize.TabIndex = 36;
            // 
            // cbxScaleSkinLengthEnabled
            // 
            this.cbxScaleSkinLengthEnabled.Location = new System.Drawing.Point(123, 79);
            this.cbxScaleSkinLengthEnabled.Name = "cbxScaleSkinLengthEnabled";
            this.cbxScaleSkinLengthEnabled.Size = new System.Drawing.Size(66, 13);
            this.cbxScaleSkinLengthEnabled.TabIndex = 35;
            this.cbxScaleSkinLengthEnabled.Text = "Enabled";
            // 
            // lblFrameScaleLength
            // 
            this.lblFrameScaleLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFrameScaleLength.Enabled = false;
            this.lblFrameScaleLength.Location = new System.Drawing.Point(114, 78);
            this.lblFrameScaleLength.Name = "lblFrameScaleLength";
            this.lblFrameScaleLength.Size = new System.Drawing.Size(5, 15);
            this.lblFrameScaleLength.TabIndex = 34;
            this.lblFrameScaleLength.Visible = false;
            // 
            // lblFrameScaleSize
            // 
            this.lblFrameScaleSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblFrameScaleSize.Location = new System.Drawing.Point(153, 18);
            this.lblFrameScaleSize.Name = "lblFrameScaleSize";
            this.lblFrameScaleSize.Size = new System.Drawing.Size(45, 15);
            this.lblFrameScaleSize.TabIndex = 33;
            this.lblFrameScaleSize.Visible = false;
            // 
            // lblSkinLength
            // 
            this.lblSkinLength.Enabled = false;
            this.lblSkinLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkinLength.Location = new System.Drawing.Point(11, 78);
            this.lblSkinLength.Name = "lblSkinLength";
            this.lblSkinLength.Size = new System.Drawing.Size(40, 13);
            this.lblSkinLength.TabIndex = 32;
            this.lblSkinLength.Text = "length";
            this.lblSkinLength.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSkinSiz
            // 
            this.lblSkinSiz.Enabled = false;
            this.lblSkinSiz.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkinSiz.Location = new System.Drawing.Point(16, 17);
            this.lblSkinSiz.Name = "lblSkinSiz";
            this.lblSkinSiz.Size = new System.Drawing.Size(32, 13);
            this.lblSkinSiz.TabIndex = 31;
            this.lblSkinSiz.Text = "size";
            this.lblSkinSiz.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trackBarBoneLength
            // 
            this.trackBarBoneLength.Enabled = false;
            this.trackBarBoneLength.LargeChange = 1;
            this.trackBarBoneLength.Location = new System.Drawing.Point(3, 95);
            this.trackBarBoneLength.Maximum = 150;
            this.trackBarBoneLength.Name = "trackBarBoneLength";
            this.trackBarBoneLength.Size = new System.Drawing.Size(188, 45);
            this.trackBarBoneLength.TabIndex = 30;
            this.trackBarBoneLength.TabStop = false;
            this.trackBarBoneLength.TickFrequency = 15;
            this.trackBarBoneLength.Value = 66;
            // 
            // trackBarBoneSize
            // 
            this.trackBarBoneSize.Enabled = false;
            this.trackBarBoneSize.LargeChange = 1;
            this.trackBarBoneSize.Location = new System.Drawing.Point(3, 34);
            this.trackBarBoneSize.Maximum = 150;
            this.trackBarBoneSize.Name = "trackBarBoneSize";
            this.trackBarBoneSize.Size = new System.Drawing.Size(188, 45);
            this.trackBarBoneSize.TabIndex = 28;
            this.trackBarBoneSize.TabStop = false;
            this.trackBarBoneSize.TickFrequency = 15;
            this.trackBarBoneSize.Value = 66;
            // 
            // cbxCharacterAnimationLevelSetting
            // 
            this.cbxCharacterAnimationLevelSetting.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCharacterAnimationLevelSetting.AutoCheck = false;
            this.cbxCharacterAnimationLevelSetting.Image = ((System.Drawing.Image)(resources.GetObject("cbxCharacterAnimationLevelSetting.Image")));
            this.cbxCharacterAnimationLevelSetting.Location = new System.Drawing.Point(77, 4);
            this.cbxCharacterAnimationLevelSetting.Name = "cbxCharacterAnimationLevelSetting";
            this.cbxCharacterAnimationLevelSetting.Size = new System.Drawing.Size(24, 24);
            this.cbxCharacterAnimationLevelSetting.TabIndex = 74;
            this.cbxCharacterAnimationLevelSetting.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCharacterAnimationLevelSetting, "Object Animation Level Setting");
            this.cbxCharacterAnimationLevelSetting.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // lblAnimationName
            // 
            this.lblAnimationName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAnimationName.Location = new System.Drawing.Point(5, 41);
            this.lblAnimationName.Name = "lblAnimationName";
            this.lblAnimationName.Size = new System.Drawing.Size(56, 14);
            this.lblAnimationName.TabIndex = 72;
            this.lblAnimationName.Text = "Ani Name";
            this.lblAnimationName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAnimaionName
            // 
            this.txtAnimaionName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAnimaionName.Location = new System.Drawing.Point(63, 38);
            this.txtAnimaionName.Name = "txtAnimaionName";
            this.txtAnimaionName.Size = new System.Drawing.Size(144, 20);
            this.txtAnimaionName.TabIndex = 68;
            this.txtAnimaionName.Text = "";
            // 
            // cbxRemoveCharacter
            // 
            this.cbxRemoveCharacter.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemoveCharacter.AutoCheck = false;
            this.cbxRemoveCharacter.Image = ((System.Drawing.Image)(resources.GetObject("cbxRemoveCharacter.Image")));
            this.cbxRemoveCharacter.Location = new System.Drawing.Point(153, 4);
            this.cbxRemoveCharacter.Name = "cbxRemoveCharacter";
            this.cbxRemoveCharacter.Size = new System.Drawing.Size(24, 24);
            this.cbxRemoveCharacter.TabIndex = 65;
            this.cbxRemoveCharacter.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRemoveCharacter, "Remove object from scene");
            this.cbxRemoveCharacter.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn);
            // 
            // gbxTween
            // 
            this.gbxTween.Controls.Add(this.cbxTweenCreateKey);
            this.gbxTween.Controls.Add(this.btnTweeningSetting);
            this.gbxTween.Controls.Add(this.cbxTweening);
            this.gbxTween.Controls.Add(this.trbrTweening);
            this.gbxTween.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxTween.Location = new System.Drawing.Point(5, 596);
            this.gbxTween.Name = "gbxTween";
            this.gbxTween.Size = new System.Drawing.Size(200, 64);
            this.gbxTween.TabIndex = 70;
            this.gbxTween.TabStop = false;
            this.gbxTween.Text = "Morph  Setting  Key";
            // 
            // cbxTweenCreateKey
            // 
            this.cbxTweenCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTweenCreateKey.AutoCheck = false;
            this.cbxTweenCreateKey.Enabled = false;
            this.cbxTweenCreateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxTweenCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxTweenCreateKey.Image")));
            this.cbxTweenCreateKey.Location = new System.Drawing.Point(166, 22);
            this.cbxTweenCreateKey.Name = "cbxTweenCreateKey";
            this.cbxTweenCreateKey.Size = new System.Drawing.Size(28, 24);
            this.cbxTweenCreateKey.TabIndex = 98;
            this.cbxTweenCreateKey.TabStop = false;
            this.cbxTweenCreateKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxTweenCreateKey, "Create key");
            // 
            // btnTweeningSetting
            // 
            this.btnTweeningSetting.Enabled = false;
            this.btnTweeningSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTweeningSetting.Location = new System.Drawing.Point(73, 23);
            this.btnTweeningSetting.Name = "btnTweeningSetting";
            this.btnTweeningSetting.Size = new System.Drawing.Size(57, 23);
            this.btnTweeningSetting.TabIndex = 56;
            this.btnTweeningSetting.Text = "Setting";
            this.btnTweeningSetting.Visible = false;
            // 
            // cbxTweening
            // 
            this.cbxTweening.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTweening.AutoCheck = false;
            this.cbxTweening.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxTweening.ImageIndex = 2;
            this.cbxTweening.ImageList = this.imageListTwoshotsG4;
            this.cbxTweening.Location = new System.Drawing.Point(5, 22);
            this.cbxTweening.Name = "cbxTweening";
            this.cbxTweening.Size = new System.Drawing.Size(24, 24);
            this.cbxTweening.TabIndex = 54;
            this.cbxTweening.TabStop = false;
            this.cbxTweening.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // trbrTweening
            // 
            this.trbrTweening.Enabled = false;
            this.trbrTweening.LargeChange = 1;
            this.trbrTweening.Location = new System.Drawing.Point(31, 14);
            this.trbrTweening.Maximum = 150;
            this.trbrTweening.Name = "trbrTweening";
            this.trbrTweening.Size = new System.Drawing.Size(137, 45);
            this.trbrTweening.TabIndex = 55;
            this.trbrTweening.TickFrequency = 15;
            this.trbrTweening.Visible = false;
            // 
            // gbxPositionKey
            // 
            this.gbxPositionKey.Controls.Add(this.rdBtnSurfaceBind);
            this.gbxPositionKey.Controls.Add(this.rdBtnPivotBind);
            this.gbxPositionKey.Controls.Add(this.groupBox1);
            this.gbxPositionKey.Controls.Add(this.rdBtnConstraintFree);
            this.gbxPositionKey.Controls.Add(this.rdBtnInAir);
            this.gbxPositionKey.Controls.Add(this.gbxSkinMeshExplosion);
            this.gbxPositionKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxPositionKey.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.gbxPositionKey.Location = new System.Drawing.Point(5, 60);
            this.gbxPositionKey.Name = "gbxPositionKey";
            this.gbxPositionKey.Size = new System.Drawing.Size(200, 168);
            this.gbxPositionKey.TabIndex = 67;
            this.gbxPositionKey.TabStop = false;
            this.gbxPositionKey.Text = "Position  Key";
            // 
            // rdBtnSurfaceBind
            // 
            this.rdBtnSurfaceBind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdBtnSurfaceBind.ImageIndex = 2;
            this.rdBtnSurfaceBind.ImageList = this.imageListKeyStyle;
            this.rdBtnSurfaceBind.Location = new System.Drawing.Point(104, 13);
            this.rdBtnSurfaceBind.Name = "rdBtnSurfaceBind";
            this.rdBtnSurfaceBind.Size = new System.Drawing.Size(40, 24);
            this.rdBtnSurfaceBind.TabIndex = 30;
            this.toolTip1.SetToolTip(this.rdBtnSurfaceBind, "non_sticky_terrain_surface_constraint");
            this.rdBtnSurfaceBind.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rdBtnPivotBind
            // 
            this.rdBtnPivotBind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdBtnPivotBind.ImageIndex = 0;
            this.rdBtnPivotBind.ImageList = this.imageListKeyStyle;
            this.rdBtnPivotBind.Location = new System.Drawing.Point(152, 13);
            this.rdBtnPivotBind.Name = "rdBtnPivotBind";
            this.rdBtnPivotBind.Size = new System.Drawing.Size(40, 24);
            this.rdBtnPivotBind.TabIndex = 29;
            this.toolTip1.SetToolTip(this.rdBtnPivotBind, "sticky_terrain_surface_constraint");
            this.rdBtnPivotBind.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxRotateAnimation);
            this.groupBox1.Controls.Add(this.cbxMoveObject2);
            this.groupBox1.Controls.Add(this.cbxSupportBoneGroup);
            this.groupBox1.Controls.Add(this.cbxSwitchVisible);
            this.groupBox1.Controls.Add(this.cbxCreateKey);
            this.groupBox1.Controls.Add(this.cbxMoveObject);
            this.groupBox1.Controls.Add(this.cbxAttachCharacter);
            this.groupBox1.Controls.Add(this.cbxExplosion);
            this.groupBox1.Controls.Add(this.cbxBodyScaleStepLevel);
            this.groupBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(4, 33);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(192, 67);
            this.groupBox1.TabIndex = 36;
            this.groupBox1.TabStop = false;
            // 
            // cbxRotateAnimation
            // 
            this.cbxRotateAnimation.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotateAnimation.AutoCheck = false;
            this.cbxRotateAnimation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxRotateAnimation.ImageIndex = 12;
            this.cbxRotateAnimation.ImageList = this.imageListTwoshotsG2;
            this.cbxRotateAnimation.Location = new System.Drawing.Point(59, 10);
            this.cbxRotateAnimation.Name = "cbxRotateAnimation";
            this.cbxRotateAnimation.Size = new System.Drawing.Size(24, 24);
            this.cbxRotateAnimation.TabIndex = 54;
            this.cbxRotateAnimation.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRotateAnimation, "Rotate animation direction");
            this.cbxRotateAnimation.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxMoveObject2
            // 
            this.cbxMoveObject2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMoveObject2.AutoCheck = false;
            this.cbxMoveObject2.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMoveObject2.ImageIndex = 8;
            this.cbxMoveObject2.ImageList = this.imageListTwoshotsG2;
            this.cbxMoveObject2.Location = new System.Drawing.Point(32, 10);
            this.cbxMoveObject2.Name = "cbxMoveObject2";
            this.cbxMoveObject2.Size = new System.Drawing.Size(24, 24);
            this.cbxMoveObject2.TabIndex = 47;
            this.cbxMoveObject2.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMoveObject2, "Move object, object\'s space position will also be adjusted for keys that follow t" +
                    "he current key.  ");
            this.cbxMoveObject2.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxSupportBoneGroup
            // 
            this.cbxSupportBoneGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSupportBoneGroup.AutoCheck = false;
            this.cbxSupportBoneGroup.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxSupportBoneGroup.ImageIndex = 2;
            this.cbxSupportBoneGroup.ImageList = this.imageListTwoshotsG3;
            this.cbxSupportBoneGroup.Location = new System.Drawing.Point(86, 38);
            this.cbxSupportBoneGroup.Name = "cbxSupportBoneGroup";
            this.cbxSupportBoneGroup.Size = new System.Drawing.Size(24, 24);
            this.cbxSupportBoneGroup.TabIndex = 51;
            this.cbxSupportBoneGroup.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSupportBoneGroup, "Set surface binding bone groups or effective embeded animation bones");
            this.cbxSupportBoneGroup.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxSwitchVisible
            // 
            this.cbxSwitchVisible.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSwitchVisible.AutoCheck = false;
            this.cbxSwitchVisible.Image = ((System.Drawing.Image)(resources.GetObject("cbxSwitchVisible.Image")));
            this.cbxSwitchVisible.Location = new System.Drawing.Point(163, 38);
            this.cbxSwitchVisible.Name = "cbxSwitchVisible";
            this.cbxSwitchVisible.Size = new System.Drawing.Size(24, 24);
            this.cbxSwitchVisible.TabIndex = 53;
            this.cbxSwitchVisible.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxSwitchVisible, "Switch Skin Visibility");
            this.cbxSwitchVisible.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxCreateKey
            // 
            this.cbxCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreateKey.AutoCheck = false;
            this.cbxCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxCreateKey.Image")));
            this.cbxCreateKey.Location = new System.Drawing.Point(162, 10);
            this.cbxCreateKey.Name = "cbxCreateKey";
            this.cbxCreateKey.Size = new System.Drawing.Size(24, 24);
            this.cbxCreateKey.TabIndex = 52;
            this.cbxCreateKey.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxCreateKey, "create a position key");
            this.cbxCreateKey.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            this.cbxCreateKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CheckBox_KeyDown);
            // 
            // cbxMoveObject
            // 
            this.cbxMoveObject.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMoveObject.AutoCheck = false;
            this.cbxMoveObject.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxMoveObject.ImageIndex = 7;
            this.cbxMoveObject.ImageList = this.imageListTwoshotsG2;
            this.cbxMoveObject.Location = new System.Drawing.Point(5, 10);
            this.cbxMoveObject.Name = "cbxMoveObject";
            this.cbxMoveObject.Size = new System.Drawing.Size(24, 24);
            this.cbxMoveObject.TabIndex = 48;
            this.cbxMoveObject.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxMoveObject, "Move object");
            this.cbxMoveObject.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxAttachCharacter
            // 
            this.cbxAttachCharacter.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAttachCharacter.AutoCheck = false;
            this.cbxAttachCharacter.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxAttachCharacter.ImageIndex = 0;
            this.cbxAttachCharacter.ImageList = this.imageListTwoshotsG1;
            this.cbxAttachCharacter.Location = new System.Drawing.Point(32, 38);
            this.cbxAttachCharacter.Name = "cbxAttachCharacter";
            this.cbxAttachCharacter.Size = new System.Drawing.Size(24, 24);
            this.cbxAttachCharacter.TabIndex = 54;
            this.cbxAttachCharacter.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxAttachCharacter, "Attach one object to anther");
            this.cbxAttachCharacter.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxExplosion
            // 
            this.cbxExplosion.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExplosion.AutoCheck = false;
            this.cbxExplosion.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxExplosion.ImageIndex = 15;
            this.cbxExplosion.ImageList = this.imageListTwoshotsG3;
            this.cbxExplosion.Location = new System.Drawing.Point(59, 38);
            this.cbxExplosion.Name = "cbxExplosion";
            this.cbxExplosion.Size = new System.Drawing.Size(24, 24);
            this.cbxExplosion.TabIndex = 8;
            this.cbxExplosion.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxExplosion, "Set skin explosion");
            this.cbxExplosion.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // cbxBodyScaleStepLevel
            // 
            this.cbxBodyScaleStepLevel.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBodyScaleStepLevel.AutoCheck = false;
            this.cbxBodyScaleStepLevel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxBodyScaleStepLevel.ImageIndex = 4;
            this.cbxBodyScaleStepLevel.ImageList = this.imageListTwoshotsG1;
            this.cbxBodyScaleStepLevel.Location = new System.Drawing.Point(5, 38);
            this.cbxBodyScaleStepLevel.Name = "cbxBodyScaleStepLevel";
            this.cbxBodyScaleStepLevel.Size = new System.Drawing.Size(24, 24);
            this.cbxBodyScaleStepLevel.TabIndex = 46;
            this.cbxBodyScaleStepLevel.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxBodyScaleStepLevel, "Scale object");
            this.cbxBodyScaleStepLevel.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // rdBtnConstraintFree
            // 
            this.rdBtnConstraintFree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdBtnConstraintFree.ImageIndex = 6;
            this.rdBtnConstraintFree.ImageList = this.imageListKeyStyle;
            this.rdBtnConstraintFree.Location = new System.Drawing.Point(8, 13);
            this.rdBtnConstraintFree.Name = "rdBtnConstraintFree";
            this.rdBtnConstraintFree.Size = new System.Drawing.Size(40, 24);
            this.rdBtnConstraintFree.TabIndex = 32;
            this.toolTip1.SetToolTip(this.rdBtnConstraintFree, "constraint free");
            this.rdBtnConstraintFree.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rdBtnInAir
            // 
            this.rdBtnInAir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdBtnInAir.ImageIndex = 4;
            this.rdBtnInAir.ImageList = this.imageListKeyStyle;
            this.rdBtnInAir.Location = new System.Drawing.Point(56, 13);
            this.rdBtnInAir.Name = "rdBtnInAir";
            this.rdBtnInAir.Size = new System.Drawing.Size(40, 24);
            this.rdBtnInAir.TabIndex = 31;
            this.toolTip1.SetToolTip(this.rdBtnInAir, "free_fall_constraint");
            this.rdBtnInAir.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // gbxSkinMeshExplosion
            // 
            this.gbxSkinMeshExplosion.Controls.Add(this.label16);
            this.gbxSkinMeshExplosion.Controls.Add(this.nudMeshExplosionSizeFactor);
            this.gbxSkinMeshExplosion.Controls.Add(this.lblSkinMeshExplosionGravity);
            this.gbxSkinMeshExplosion.Controls.Add(this.lblSkinMeshExplosionSize);
            this.gbxSkinMeshExplosion.Controls.Add(this.numericUpDownSkinexplosionGravity);
            this.gbxSkinMeshExplosion.Controls.Add(this.cbxExplosionSwirling);
            this.gbxSkinMeshExplosion.Controls.Add(this.numericUpDownExplosion);
            this.gbxSkinMeshExplosion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxSkinMeshExplosion.Location = new System.Drawing.Point(4, 102);
            this.gbxSkinMeshExplosion.Name = "gbxSkinMeshExplosion";
            this.gbxSkinMeshExplosion.Size = new System.Drawing.Size(192, 61);
            this.gbxSkinMeshExplosion.TabIndex = 0;
            this.gbxSkinMeshExplosion.TabStop = false;
            this.gbxSkinMeshExplosion.Text = "Skin explosion";
            this.gbxSkinMeshExplosion.Visible = false;
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.Location = new System.Drawing.Point(107, 34);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(40, 22);
            this.label16.TabIndex = 82;
            this.label16.Text = "piece size **";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nudMeshExplosionSizeFactor
            // 
            this.nudMeshExplosionSizeFactor.DecimalPlaces = 1;
            this.nudMeshExplosionSizeFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudMeshExplosionSizeFactor.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudMeshExplosionSizeFactor.Location = new System.Drawing.Point(150, 37);
            this.nudMeshExplosionSizeFactor.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMeshExplosionSizeFactor.Name = "nudMeshExplosionSizeFactor";
            this.nudMeshExplosionSizeFactor.Size = new System.Drawing.Size(40, 20);
            this.nudMeshExplosionSizeFactor.TabIndex = 81;
            // 
            // lblSkinMeshExplosionGravity
            // 
            this.lblSkinMeshExplosionGravity.Enabled = false;
            this.lblSkinMeshExplosionGravity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkinMeshExplosionGravity.Location = new System.Drawing.Point(90, 12);
            this.lblSkinMeshExplosionGravity.Name = "lblSkinMeshExplosionGravity";
            this.lblSkinMeshExplosionGravity.Size = new System.Drawing.Size(38, 16);
            this.lblSkinMeshExplosionGravity.TabIndex = 80;
            this.lblSkinMeshExplosionGravity.Text = "gravity";
            this.lblSkinMeshExplosionGravity.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSkinMeshExplosionSize
            // 
            this.lblSkinMeshExplosionSize.Enabled = false;
            this.lblSkinMeshExplosionSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSkinMeshExplosionSize.Location = new System.Drawing.Point(2, 34);
            this.lblSkinMeshExplosionSize.Name = "lblSkinMeshExplosionSize";
            this.lblSkinMeshExplosionSize.Size = new System.Drawing.Size(52, 22);
            this.lblSkinMeshExplosionSize.TabIndex = 79;
            this.lblSkinMeshExplosionSize.Text = "explosion size";
            this.lblSkinMeshExplosionSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownSkinexplosionGravity
            // 
            this.numericUpDownSkinexplosionGravity.Enabled = false;
            this.numericUpDownSkinexplosionGravity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownSkinexplosionGravity.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownSkinexplosionGravity.Location = new System.Drawing.Point(129, 11);
            this.numericUpDownSkinexplosionGravity.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDownSkinexplosionGravity.Name = "numericUpDownSkinexplosionGravity";
            this.numericUpDownSkinexplosionGravity.Size = new System.Drawing.Size(61, 20);
            this.numericUpDownSkinexplosionGravity.TabIndex = 55;
            this.numericUpDownSkinexplosionGravity.TabStop = false;
            this.numericUpDownSkinexplosionGravity.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // cbxExplosionSwirling
            // 
            this.cbxExplosionSwirling.Checked = true;
            this.cbxExplosionSwirling.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxExplosionSwirling.Enabled = false;
            this.cbxExplosionSwirling.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExplosionSwirling.Location = new System.Drawing.Point(10, 13);
            this.cbxExplosionSwirling.Name = "cbxExplosionSwirling";
            this.cbxExplosionSwirling.Size = new System.Drawing.Size(61, 18);
            this.cbxExplosionSwirling.TabIndex = 53;
            this.cbxExplosionSwirling.Text = "swirling";
            // 
            // numericUpDownExplosion
            // 
            this.numericUpDownExplosion.DecimalPlaces = 1;
            this.numericUpDownExplosion.Enabled = false;
            this.numericUpDownExplosion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownExplosion.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownExplosion.Location = new System.Drawing.Point(58, 37);
            this.numericUpDownExplosion.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownExplosion.Name = "numericUpDownExplosion";
            this.numericUpDownExplosion.Size = new System.Drawing.Size(47, 20);
            this.numericUpDownExplosion.TabIndex = 52;
            this.numericUpDownExplosion.TabStop = false;
            // 
            // cbxChangeSkin
            // 
            this.cbxChangeSkin.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxChangeSkin.AutoCheck = false;
            this.cbxChangeSkin.Image = ((System.Drawing.Image)(resources.GetObject("cbxChangeSkin.Image")));
            this.cbxChangeSkin.Location = new System.Drawing.Point(101, 4);
            this.cbxChangeSkin.Name = "cbxChangeSkin";
            this.cbxChangeSkin.Size = new System.Drawing.Size(24, 24);
            this.cbxChangeSkin.TabIndex = 73;
            this.cbxChangeSkin.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxChangeSkin, "Change skin for selected object");
            this.cbxChangeSkin.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // gbxGlowEffect
            // 
            this.gbxGlowEffect.Controls.Add(this.cbxGlowEffectCreateKey);
            this.gbxGlowEffect.Controls.Add(this.lblGlowEffectTransparency);
            this.gbxGlowEffect.Controls.Add(this.lblGlowEffectSize);
            this.gbxGlowEffect.Controls.Add(this.lblGlowEffectColor);
            this.gbxGlowEffect.Controls.Add(this.cbxGlowEffectBright);
            this.gbxGlowEffect.Controls.Add(this.numericUpDownGlowSize);
            this.gbxGlowEffect.Controls.Add(this.lblGlowColor);
            this.gbxGlowEffect.Controls.Add(this.cbxGlow);
            this.gbxGlowEffect.Controls.Add(this.lblGlowColorSolid);
            this.gbxGlowEffect.Controls.Add(this.trackBarGlowTransparency);
            this.gbxGlowEffect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxGlowEffect.Location = new System.Drawing.Point(5, 476);
            this.gbxGlowEffect.Name = "gbxGlowEffect";
            this.gbxGlowEffect.Size = new System.Drawing.Size(200, 111);
            this.gbxGlowEffect.TabIndex = 69;
            this.gbxGlowEffect.TabStop = false;
            this.gbxGlowEffect.Text = "Glow  or Color  Effect  Key";
            // 
            // cbxGlowEffectCreateKey
            // 
            this.cbxGlowEffectCreateKey.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGlowEffectCreateKey.AutoCheck = false;
            this.cbxGlowEffectCreateKey.Enabled = false;
            this.cbxGlowEffectCreateKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxGlowEffectCreateKey.Image = ((System.Drawing.Image)(resources.GetObject("cbxGlowEffectCreateKey.Image")));
            this.cbxGlowEffectCreateKey.Location = new System.Drawing.Point(5, 52);
            this.cbxGlowEffectCreateKey.Name = "cbxGlowEffectCreateKey";
            this.cbxGlowEffectCreateKey.Size = new System.Drawing.Size(28, 24);
            this.cbxGlowEffectCreateKey.TabIndex = 98;
            this.cbxGlowEffectCreateKey.TabStop = false;
            this.cbxGlowEffectCreateKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxGlowEffectCreateKey, "Create key");
            // 
            // lblGlowEffectTransparency
            // 
            this.lblGlowEffectTransparency.Enabled = false;
            this.lblGlowEffectTransparency.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlowEffectTransparency.Location = new System.Drawing.Point(65, 18);
            this.lblGlowEffectTransparency.Name = "lblGlowEffectTransparency";
            this.lblGlowEffectTransparency.Size = new System.Drawing.Size(42, 16);
            this.lblGlowEffectTransparency.TabIndex = 80;
            this.lblGlowEffectTransparency.Text = "opacity";
            this.lblGlowEffectTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGlowEffectSize
            // 
            this.lblGlowEffectSize.Enabled = false;
            this.lblGlowEffectSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlowEffectSize.Location = new System.Drawing.Point(90, 87);
            this.lblGlowEffectSize.Name = "lblGlowEffectSize";
            this.lblGlowEffectSize.Size = new System.Drawing.Size(32, 16);
            this.lblGlowEffectSize.TabIndex = 79;
            this.lblGlowEffectSize.Text = "size";
            this.lblGlowEffectSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblGlowEffectColor
            // 
            this.lblGlowEffectColor.Enabled = false;
            this.lblGlowEffectColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlowEffectColor.Location = new System.Drawing.Point(68, 54);
            this.lblGlowEffectColor.Name = "lblGlowEffectColor";
            this.lblGlowEffectColor.Size = new System.Drawing.Size(32, 16);
            this.lblGlowEffectColor.TabIndex = 78;
            this.lblGlowEffectColor.Text = "color";
            this.lblGlowEffectColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGlowEffectBright
            // 
            this.cbxGlowEffectBright.Enabled = false;
            this.cbxGlowEffectBright.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxGlowEffectBright.Location = new System.Drawing.Point(16, 88);
            this.cbxGlowEffectBright.Name = "cbxGlowEffectBright";
            this.cbxGlowEffectBright.Size = new System.Drawing.Size(64, 16);
            this.cbxGlowEffectBright.TabIndex = 52;
            this.cbxGlowEffectBright.Text = "brighten";
            this.cbxGlowEffectBright.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // numericUpDownGlowSize
            // 
            this.numericUpDownGlowSize.DecimalPlaces = 3;
            this.numericUpDownGlowSize.Enabled = false;
            this.numericUpDownGlowSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericUpDownGlowSize.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.numericUpDownGlowSize.Location = new System.Drawing.Point(131, 85);
            this.numericUpDownGlowSize.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownGlowSize.Name = "numericUpDownGlowSize";
            this.numericUpDownGlowSize.ReadOnly = true;
            this.numericUpDownGlowSize.Size = new System.Drawing.Size(56, 20);
            this.numericUpDownGlowSize.TabIndex = 51;
            this.numericUpDownGlowSize.TabStop = false;
            // 
            // lblGlowColor
            // 
            this.lblGlowColor.BackColor = System.Drawing.Color.Transparent;
            this.lblGlowColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGlowColor.Enabled = false;
            this.lblGlowColor.Location = new System.Drawing.Point(143, 53);
            this.lblGlowColor.Name = "lblGlowColor";
            this.lblGlowColor.Size = new System.Drawing.Size(44, 20);
            this.lblGlowColor.TabIndex = 50;
            // 
            // cbxGlow
            // 
            this.cbxGlow.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGlow.AutoCheck = false;
            this.cbxGlow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cbxGlow.ImageIndex = 13;
            this.cbxGlow.ImageList = this.imageListTwoshotsG3;
            this.cbxGlow.Location = new System.Drawing.Point(5, 17);
            this.cbxGlow.Name = "cbxGlow";
            this.cbxGlow.Size = new System.Drawing.Size(24, 24);
            this.cbxGlow.TabIndex = 7;
            this.cbxGlow.TabStop = false;
            this.cbxGlow.Click += new System.EventHandler(this.animationControl_Click_StopAnimationPlaying_NotReturn);
            // 
            // lblGlowColorSolid
            // 
            this.lblGlowColorSolid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGlowColorSolid.Enabled = false;
            this.lblGlowColorSolid.Location = new System.Drawing.Point(107, 53);
            this.lblGlowColorSolid.Name = "lblGlowColorSolid";
            this.lblGlowColorSolid.Size = new System.Drawing.Size(37, 20);
            this.lblGlowColorSolid.TabIndex = 40;
            // 
            // trackBarGlowTransparency
            // 
            this.trackBarGlowTransparency.Enabled = false;
            this.trackBarGlowTransparency.LargeChange = 1;
            this.trackBarGlowTransparency.Location = new System.Drawing.Point(100, 16);
            this.trackBarGlowTransparency.Maximum = 20;
            this.trackBarGlowTransparency.Name = "trackBarGlowTransparency";
            this.trackBarGlowTransparency.Size = new System.Drawing.Size(96, 45);
            this.trackBarGlowTransparency.TabIndex = 8;
            this.trackBarGlowTransparency.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarGlowTransparency.Value = 6;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.cbxSave);
            this.panelMain.Controls.Add(this.gbxTween);
            this.panelMain.Controls.Add(this.txtAnimaionName);
            this.panelMain.Controls.Add(this.gbxFrameKey);
            this.panelMain.Controls.Add(this.gbxPositionKey);
            this.panelMain.Controls.Add(this.cbxCharacterAnimationLevelSetting);
            this.panelMain.Controls.Add(this.cbxGhost);
            this.panelMain.Controls.Add(this.gbxGlowEffect);
            this.panelMain.Controls.Add(this.cbxChangeSkin);
            this.panelMain.Controls.Add(this.lblAnimationName);
            this.panelMain.Controls.Add(this.cbxRedoList);
            this.panelMain.Controls.Add(this.cbxRemoveCharacter);
            this.panelMain.Controls.Add(this.cbxUndoList);
            this.panelMain.Controls.Add(this.cbxRedo);
            this.panelMain.Controls.Add(this.cbxUndo);
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(210, 672);
            this.panelMain.TabIndex = 78;
            // 
            // imageListOneShotMis
            // 
            this.imageListOneShotMis.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageListOneShotMis.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListOneShotMis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListOneShotMis.ImageStream")));
            this.imageListOneShotMis.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // AnimationMainControl
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "AnimationMainControl";
            this.Size = new System.Drawing.Size(210, 672);
            this.gbxFrameKey.ResumeLayout(false);
            this.gbxRotatingMoving.ResumeLayout(false);
            this.gbxSkinScaling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameScaleLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFrameScaleSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBoneLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarBoneSize)).EndInit();
            this.gbxTween.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trbrTweening)).EndInit();
            this.gbxPositionKey.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.gbxSkinMeshExplosion.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudMeshExplosionSizeFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSkinexplosionGravity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownExplosion)).EndInit();
            this.gbxGlowEffect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGlowSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarGlowTransparency)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    #endregion

        #region 事件代理区域

        /// <summary>
        /// Click forwarders differ only in which form method they call; the form receives the
        /// original sender, so one handler can serve many buttons.
        /// </summary>
        public void animationControl_Click_StopAnimationPlaying_Return(object sender, System.EventArgs e)
        {
            this.mainForm.animationControl_Click_StopAnimationPlaying_Return(sender, e);
        }

        public void animationControl_Click_StopAnimationPlaying_NotReturn(object sender, System.EventArgs e)
        {
            this.mainForm.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
        }

        public void animationControl_Click_NotStopAnimationPlaying_NotReturn(object sender, System.EventArgs e)
        {
            this.mainForm.animationControl_Click_NotStopAnimationPlaying_NotReturn(sender, e);
        }


        /// <summary>
        /// Attached to MouseUp of the bone-key create, bone reset and remove-object buttons. The
        /// reset button also has the Click forwarder, so both form methods run for one press.
        /// </summary>
        public  void cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.mainForm.cbxAnimationControl_MouseUp_StopAnimationPlay_NotReturn(sender, e);
        }

        public void cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.mainForm.cbxAnimationControl_MouseUp_NotStopAnimationPlay_NotReturn(sender, e);
        }



        /// <summary>
        /// Attached to KeyDown of the position-key create button only.
        /// </summary>
        public void CheckBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            this.mainForm.CheckBox_KeyDown(sender, e);
        }

        /// <summary>
        /// Shared by the four constraint radio buttons in gbxPositionKey. Switching choices raises
        /// CheckedChanged on both the button being cleared and the one being set, so the form gets
        /// two calls per switch.
        /// </summary>
        public void RadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            this.mainForm.RadioButton_CheckedChanged(sender, e);
        }

        #endregion

        /// <summary>
        /// Reads the form's graphicWindow on every access and casts it; if that window is of
        /// another type, the cast throws InvalidCastException.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; }
        }
       

    }
}
