/*
 * User control for the modelling top strip: a bordered panel with undo and redo buttons, an
 * "Update All Views" check box and an object-name box. The constructor builds the layout, keeps
 * the owning form, registers with it through SetShiftFocusControl, passes its tooltip to
 * AbstractGraphicWindow and starts hidden. Toggling the check box is forwarded to
 * onUpdateAllViewStatusChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class ModellingControlTopBar : System.Windows.Forms.UserControl
    {
        public delegate void OnUpdateAllViewStatusChanged();

        /// <summary>
        /// Optional; while it is null, toggling the check box has no effect beyond the box itself.
        /// </summary>
        public OnUpdateAllViewStatusChanged onUpdateAllViewStatusChanged;

        private AnimationDesignForm mainForm;
        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.Panel gbxMain;
        private System.Windows.Forms.ImageList imageListTwoshotsG5;
        private System.Windows.Forms.Label lblObjectMeshModify;
        public System.Windows.Forms.TextBox txtObjectName;
        public System.Windows.Forms.CheckBox cbxUpdateAll;
        public System.Windows.Forms.CheckBox cbxRedoListMod;
        public System.Windows.Forms.CheckBox cbxUndoListMod;
        public System.Windows.Forms.CheckBox cbxUndoMod;
        public System.Windows.Forms.CheckBox cbxRedoMod;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The cast throws if the form holds any other kind of graphic window.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        public ModellingControlTopBar(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            AbstractGraphicWindow.AddToolTipControl(toolTip1);

            this.Visible = false;
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModellingControlTopBar));
            this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbxRedoListMod = new System.Windows.Forms.CheckBox();
            this.cbxUndoListMod = new System.Windows.Forms.CheckBox();
            this.cbxUndoMod = new System.Windows.Forms.CheckBox();
            this.cbxRedoMod = new System.Windows.Forms.CheckBox();
            this.gbxMain = new System.Windows.Forms.Panel();
            this.cbxUpdateAll = new System.Windows.Forms.CheckBox();
            this.txtObjectName = new System.Windows.Forms.TextBox();
            this.lblObjectMeshModify = new System.Windows.Forms.Label();
            this.gbxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTwoshotsG5.Images.SetKeyName(0, "");
            this.imageListTwoshotsG5.Images.SetKeyName(1, "");
            this.imageListTwoshotsG5.Images.SetKeyName(2, "");
            this.imageListTwoshotsG5.Images.SetKeyName(3, "");
            this.imageListTwoshotsG5.Images.SetKeyName(4, "");
            this.imageListTwoshotsG5.Images.SetKeyName(5, "");
            this.imageListTwoshotsG5.Images.SetKeyName(6, "");
            this.imageListTwoshotsG5.Images.SetKeyName(7, "");
            this.imageListTwoshotsG5.Images.SetKeyName(8, "");
            this.imageListTwoshotsG5.Images.SetKeyName(9, "");
            this.imageListTwoshotsG5.Images.SetKeyName(10, "");
            this.imageListTwoshotsG5.Images.SetKeyName(11, "");
            this.imageListTwoshotsG5.Images.SetKeyName(12, "");
            this.imageListTwoshotsG5.Images.SetKeyName(13, "");
            this.imageListTwoshotsG5.Images.SetKeyName(14, "");
            this.imageListTwoshotsG5.Images.SetKeyName(15, "");
            this.imageListTwoshotsG5.Images.SetKeyName(16, "");
            this.imageListTwoshotsG5.Images.SetKeyName(17, "");
            this.imageListTwoshotsG5.Images.SetKeyName(18, "");
            this.imageListTwoshotsG5.Images.SetKeyName(19, "");
            this.imageListTwoshotsG5.Images.SetKeyName(20, "");
            this.imageListTwoshotsG5.Images.SetKeyName(21, "");
            this.imageListTwoshotsG5.Images.SetKeyName(22, "");
            this.imageListTwoshotsG5.Images.SetKeyName(23, "");
            this.imageListTwoshotsG5.Images.SetKeyName(24, "");
            this.imageListTwoshotsG5.Images.SetKeyName(25, "");
            // 
            // cbxRedoListMod
            // 
            this.cbxRedoListMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoListMod.AutoCheck = false;
            this.cbxRedoListMod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRedoListMod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoListMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoListMod.Image")));
            this.cbxRedoListMod.Location = new System.Drawing.Point(58, 4);
            this.cbxRedoListMod.Name = "cbxRedoListMod";
            this.cbxRedoListMod.Size = new System.Drawing.Size(11, 24);
            this.cbxRedoListMod.TabIndex = 132;
            this.cbxRedoListMod.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoListMod, "Redo");
            // 
            // cbxUndoListMod
            // 
            this.cbxUndoListMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoListMod.AutoCheck = false;
            this.cbxUndoListMod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUndoListMod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoListMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoListMod.Image")));
            this.cbxUndoListMod.Location = new System.Drawing.Point(27, 4);
            this.cbxUndoListMod.Name = "cbxUndoListMod";
            this.cbxUndoListMod.Size = new System.Drawing.Size(11, 24);
            this.cbxUndoListMod.TabIndex = 131;
            this.cbxUndoListMod.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoListMod, "Undo");
            // 
            // cbxUndoMod
            // 
            this.cbxUndoMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUndoMod.AutoCheck = false;
            this.cbxUndoMod.Enabled = false;
            this.cbxUndoMod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUndoMod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUndoMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxUndoMod.Image")));
            this.cbxUndoMod.Location = new System.Drawing.Point(4, 4);
            this.cbxUndoMod.Name = "cbxUndoMod";
            this.cbxUndoMod.Size = new System.Drawing.Size(24, 24);
            this.cbxUndoMod.TabIndex = 129;
            this.cbxUndoMod.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxUndoMod, "Undo  Ctrl+Z");
            // 
            // cbxRedoMod
            // 
            this.cbxRedoMod.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRedoMod.AutoCheck = false;
            this.cbxRedoMod.Enabled = false;
            this.cbxRedoMod.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRedoMod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRedoMod.Image = ((System.Drawing.Image)(resources.GetObject("cbxRedoMod.Image")));
            this.cbxRedoMod.Location = new System.Drawing.Point(35, 4);
            this.cbxRedoMod.Name = "cbxRedoMod";
            this.cbxRedoMod.Size = new System.Drawing.Size(24, 24);
            this.cbxRedoMod.TabIndex = 130;
            this.cbxRedoMod.TabStop = false;
            this.toolTip1.SetToolTip(this.cbxRedoMod, "Redo  Ctrl+Y");
            // 
            // gbxMain
            // 
            this.gbxMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxMain.Controls.Add(this.cbxRedoListMod);
            this.gbxMain.Controls.Add(this.cbxUndoListMod);
            this.gbxMain.Controls.Add(this.cbxUndoMod);
            this.gbxMain.Controls.Add(this.cbxRedoMod);
            this.gbxMain.Controls.Add(this.cbxUpdateAll);
            this.gbxMain.Controls.Add(this.txtObjectName);
            this.gbxMain.Controls.Add(this.lblObjectMeshModify);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(757, 34);
            this.gbxMain.TabIndex = 86;
            // 
            // cbxUpdateAll
            // 
            this.cbxUpdateAll.Checked = true;
            this.cbxUpdateAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxUpdateAll.Location = new System.Drawing.Point(297, 8);
            this.cbxUpdateAll.Name = "cbxUpdateAll";
            this.cbxUpdateAll.Size = new System.Drawing.Size(114, 16);
            this.cbxUpdateAll.TabIndex = 127;
            this.cbxUpdateAll.Text = "Update All Views";
            this.cbxUpdateAll.CheckedChanged += new System.EventHandler(this.cbxUpdateAll_CheckedChanged);
            // 
            // txtObjectName
            // 
            this.txtObjectName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtObjectName.Location = new System.Drawing.Point(413, 6);
            this.txtObjectName.Name = "txtObjectName";
            this.txtObjectName.Size = new System.Drawing.Size(172, 20);
            this.txtObjectName.TabIndex = 124;
            this.txtObjectName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtObjectName_KeyPress);
            // 
            // lblObjectMeshModify
            // 
            this.lblObjectMeshModify.Image = ((System.Drawing.Image)(resources.GetObject("lblObjectMeshModify.Image")));
            this.lblObjectMeshModify.Location = new System.Drawing.Point(590, 4);
            this.lblObjectMeshModify.Name = "lblObjectMeshModify";
            this.lblObjectMeshModify.Size = new System.Drawing.Size(24, 24);
            this.lblObjectMeshModify.TabIndex = 123;
            // 
            // ModellingControlTopBar
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "ModellingControlTopBar";
            this.Size = new System.Drawing.Size(757, 34);
            this.Load += new System.EventHandler(this.ModellingControlTopBar_Load);
            this.gbxMain.ResumeLayout(false);
            this.gbxMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Panel and control both start at 757 by 34, so changing both by the same amount keeps the
        /// panel filling the control, e.g. AddWidth(43) makes both 800.
        /// </summary>
        public void AddWidth(int widthAdded)
        {
            this.Width += widthAdded;
            gbxMain.Width += widthAdded;
        }

        public void SetWidth(int width)
        {
            this.Width = width;
            gbxMain.Width = width;
        }

        /// <summary>
        /// Key handling for the name box is passed to AnimationStorer.HandleKeyInputForNaming along
        /// with the event args.
        /// </summary>
        private void txtObjectName_KeyPress(object sender, KeyPressEventArgs e)
        {
            AnimationStorer.HandleKeyInputForNaming(e);
        }

        private void ModellingControlTopBar_Load(object sender, EventArgs e)
        {
            
        }

        private void cbxUpdateAll_CheckedChanged(object sender, EventArgs e)
        {
            if (onUpdateAllViewStatusChanged != null)
            {
                onUpdateAllViewStatusChanged();
            }
        }
    }
}
