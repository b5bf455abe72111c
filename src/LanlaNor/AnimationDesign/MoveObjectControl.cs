/*
 * A panel, hidden at first, with three image radio buttons that choose the space used for moving
 * objects: frame, world or between. The owning AnimationDesignForm is passed in, registered
 * through SetShiftFocusControl, and reached again through graphicWindow. Other code reads the
 * choice through LocalSpace, WorldSpace and BetweenSpace, and each change asks the graphic window
 * to redraw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    public class MoveObjectControl : UserControl
    {
        private AnimationDesignForm mainForm = null;
        private System.Windows.Forms.ImageList imageListTwoshotsG5;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Casts the form's graphicWindow on every read, so mainForm must already be set.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }

        private System.Windows.Forms.GroupBox gbxMoveObject2;
        public System.Windows.Forms.RadioButton rdbBetweenSpaceGismoMoveObject;
        public System.Windows.Forms.RadioButton rdbWorldSpaceGismoMoveObject;
        public System.Windows.Forms.RadioButton rdbFrameSpaceGismoMoveObject;
        /// <summary>
        /// BetweenSpace starts true because the designer checks that button. The buttons share
        /// gbxMoveObject2, so checking one clears the others.
        /// </summary>
        public bool LocalSpace { get { return this.rdbFrameSpaceGismoMoveObject.Checked; } }
        public bool WorldSpace { get { return this.rdbWorldSpaceGismoMoveObject.Checked; } }
        public bool BetweenSpace { get { return this.rdbBetweenSpaceGismoMoveObject.Checked; } }
        public GroupBox gbxMain;
        public MoveObjectControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.Visible = false;

            // Handlers are attached only after mainForm is set, so the designer's initial check
            // does not reach GismoStyleChanged while the form is still null. Switching buttons
            // raises CheckedChanged on both the old and the new button, so UpdateView runs twice.
            rdbFrameSpaceGismoMoveObject.CheckedChanged += new EventHandler(this.GismoStyleChanged);
            rdbWorldSpaceGismoMoveObject.CheckedChanged += new EventHandler(this.GismoStyleChanged);
            rdbBetweenSpaceGismoMoveObject.CheckedChanged += new EventHandler(this.GismoStyleChanged);
        }

        #region IDisposable Members
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);

        }
        #endregion
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MoveObjectControl));
            this.imageListTwoshotsG5 = new System.Windows.Forms.ImageList(this.components);
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.gbxMoveObject2 = new System.Windows.Forms.GroupBox();
            this.rdbBetweenSpaceGismoMoveObject = new System.Windows.Forms.RadioButton();
            this.rdbWorldSpaceGismoMoveObject = new System.Windows.Forms.RadioButton();
            this.rdbFrameSpaceGismoMoveObject = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            this.gbxMoveObject2.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListTwoshotsG5
            // 
            this.imageListTwoshotsG5.ImageSize = new System.Drawing.Size(24, 24);
            this.imageListTwoshotsG5.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTwoshotsG5.ImageStream")));
            this.imageListTwoshotsG5.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.gbxMoveObject2);
            this.gbxMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 59);
            this.gbxMain.TabIndex = 93;
            this.gbxMain.TabStop = false;
            this.gbxMain.Text = "Move object";
            // 
            // gbxMoveObject2
            // 
            this.gbxMoveObject2.Controls.Add(this.rdbBetweenSpaceGismoMoveObject);
            this.gbxMoveObject2.Controls.Add(this.rdbWorldSpaceGismoMoveObject);
            this.gbxMoveObject2.Controls.Add(this.rdbFrameSpaceGismoMoveObject);
            this.gbxMoveObject2.Location = new System.Drawing.Point(3, 16);
            this.gbxMoveObject2.Name = "gbxMoveObject2";
            this.gbxMoveObject2.Size = new System.Drawing.Size(187, 33);
            this.gbxMoveObject2.TabIndex = 95;
            this.gbxMoveObject2.TabStop = false;
            // 
            // rdbBetweenSpaceGismoMoveObject
            // 
            this.rdbBetweenSpaceGismoMoveObject.Checked = true;
            this.rdbBetweenSpaceGismoMoveObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbBetweenSpaceGismoMoveObject.Image")));
            this.rdbBetweenSpaceGismoMoveObject.Location = new System.Drawing.Point(133, 7);
            this.rdbBetweenSpaceGismoMoveObject.Name = "rdbBetweenSpaceGismoMoveObject";
            this.rdbBetweenSpaceGismoMoveObject.Size = new System.Drawing.Size(34, 24);
            this.rdbBetweenSpaceGismoMoveObject.TabIndex = 92;
            this.rdbBetweenSpaceGismoMoveObject.TabStop = true;
            // 
            // rdbWorldSpaceGismoMoveObject
            // 
            this.rdbWorldSpaceGismoMoveObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbWorldSpaceGismoMoveObject.Image")));
            this.rdbWorldSpaceGismoMoveObject.Location = new System.Drawing.Point(74, 7);
            this.rdbWorldSpaceGismoMoveObject.Name = "rdbWorldSpaceGismoMoveObject";
            this.rdbWorldSpaceGismoMoveObject.Size = new System.Drawing.Size(34, 24);
            this.rdbWorldSpaceGismoMoveObject.TabIndex = 91;
            // 
            // rdbFrameSpaceGismoMoveObject
            // 
            this.rdbFrameSpaceGismoMoveObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbFrameSpaceGismoMoveObject.Image")));
            this.rdbFrameSpaceGismoMoveObject.Location = new System.Drawing.Point(14, 7);
            this.rdbFrameSpaceGismoMoveObject.Name = "rdbFrameSpaceGismoMoveObject";
            this.rdbFrameSpaceGismoMoveObject.Size = new System.Drawing.Size(34, 24);
            this.rdbFrameSpaceGismoMoveObject.TabIndex = 90;
            // 
            // MoveObjectControl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "MoveObjectControl";
            this.Size = new System.Drawing.Size(191, 58);
            this.gbxMain.ResumeLayout(false);
            this.gbxMoveObject2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void GismoStyleChanged(object sender, EventArgs e)
        {
            this.graphicWindow.UpdateView();
        }
    }
}
