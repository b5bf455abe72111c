/*
 * Holds the gizmo-space choice for rotating a whole object through three radio buttons for local,
 * world and between space. Each is exposed as a read-only bool, and local is selected by default.
 * Any change to them asks the owning form's graphic window to update its view. The constructor
 * stores the form, registers the control with it and starts the control hidden.
 */
#region using

using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

#endregion

namespace LanlaNor.AnimationDesign
{
    public class RotateObjectControl : UserControl
    {
        #region private variables

        private AnimationDesignForm mainForm;
        private GroupBox gbxRotateObject;
        private GroupBox gbxRotateObject2;
        private RadioButton rdbBetweenSpaceGismoRotationObject;
        private RadioButton rdbWorldSpaceGismoRotationObject;
        private RadioButton rdbFrameSpaceGismoRotationObject;
        private System.ComponentModel.Container components = null;
        #endregion

        #region properties
        public bool LocalSpace
        {
            get
            {
                return rdbFrameSpaceGismoRotationObject.Checked;
            }
        }

        public bool WorldSpace
        {
            get
            {
                return rdbWorldSpaceGismoRotationObject.Checked;
            }
        }

        public bool BetweenSpace
        {
            get
            {
                return rdbBetweenSpaceGismoRotationObject.Checked;
            }
        }

        /// <summary>
        /// A null window passes through the explicit cast as null, but a window of another type
        /// throws InvalidCastException.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        #endregion


        #region constructor/destructor

        public RotateObjectControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;

            // mainForm must be non-null, since it is used immediately here and on every later
            // refresh.
            mainForm.SetShiftFocusControl(this);

            this.Visible = false;
            // Handlers are attached after InitializeComponent, so the default local-space
            // selection does not trigger a view update during construction.
            rdbFrameSpaceGismoRotationObject.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbWorldSpaceGismoRotationObject.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbBetweenSpaceGismoRotationObject.CheckedChanged += new EventHandler(GismoStyleChanged);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region subs/functions


        /// <summary>
        /// There is no null check here, so the form's graphic window must exist before the user
        /// changes a space button. A switch raises CheckedChanged on the button losing the check
        /// and on the one gaining it, so UpdateView can run twice.
        /// </summary>
        private void GismoStyleChanged(object sender, EventArgs e)
        {
           
            graphicWindow.UpdateView();

        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotateObjectControl));
            this.gbxRotateObject = new System.Windows.Forms.GroupBox();
            this.gbxRotateObject2 = new System.Windows.Forms.GroupBox();
            this.rdbBetweenSpaceGismoRotationObject = new System.Windows.Forms.RadioButton();
            this.rdbWorldSpaceGismoRotationObject = new System.Windows.Forms.RadioButton();
            this.rdbFrameSpaceGismoRotationObject = new System.Windows.Forms.RadioButton();
            this.gbxRotateObject.SuspendLayout();
            this.gbxRotateObject2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxRotateObject
            // 
            this.gbxRotateObject.Controls.Add(this.gbxRotateObject2);
            this.gbxRotateObject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxRotateObject.Location = new System.Drawing.Point(0, 0);
            this.gbxRotateObject.Name = "gbxRotateObject";
            this.gbxRotateObject.Size = new System.Drawing.Size(193, 142);
            this.gbxRotateObject.TabIndex = 92;
            this.gbxRotateObject.TabStop = false;
            this.gbxRotateObject.Text = "Rotate object";
            // 
            // gbxRotateObject2
            // 
            this.gbxRotateObject2.Controls.Add(this.rdbBetweenSpaceGismoRotationObject);
            this.gbxRotateObject2.Controls.Add(this.rdbWorldSpaceGismoRotationObject);
            this.gbxRotateObject2.Controls.Add(this.rdbFrameSpaceGismoRotationObject);
            this.gbxRotateObject2.Location = new System.Drawing.Point(3, 48);
            this.gbxRotateObject2.Name = "gbxRotateObject2";
            this.gbxRotateObject2.Size = new System.Drawing.Size(187, 33);
            this.gbxRotateObject2.TabIndex = 95;
            this.gbxRotateObject2.TabStop = false;
            // 
            // rdbBetweenSpaceGismoRotationObject
            // 
            this.rdbBetweenSpaceGismoRotationObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbBetweenSpaceGismoRotationObject.Image")));
            this.rdbBetweenSpaceGismoRotationObject.Location = new System.Drawing.Point(133, 7);
            this.rdbBetweenSpaceGismoRotationObject.Name = "rdbBetweenSpaceGismoRotationObject";
            this.rdbBetweenSpaceGismoRotationObject.Size = new System.Drawing.Size(34, 24);
            this.rdbBetweenSpaceGismoRotationObject.TabIndex = 92;
            // 
            // rdbWorldSpaceGismoRotationObject
            // 
            this.rdbWorldSpaceGismoRotationObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbWorldSpaceGismoRotationObject.Image")));
            this.rdbWorldSpaceGismoRotationObject.Location = new System.Drawing.Point(74, 7);
            this.rdbWorldSpaceGismoRotationObject.Name = "rdbWorldSpaceGismoRotationObject";
            this.rdbWorldSpaceGismoRotationObject.Size = new System.Drawing.Size(34, 24);
            this.rdbWorldSpaceGismoRotationObject.TabIndex = 91;
            // 
            // rdbFrameSpaceGismoRotationObject
            // 
            this.rdbFrameSpaceGismoRotationObject.Checked = true;
            this.rdbFrameSpaceGismoRotationObject.Image = ((System.Drawing.Image)(resources.GetObject("rdbFrameSpaceGismoRotationObject.Image")));
            this.rdbFrameSpaceGismoRotationObject.Location = new System.Drawing.Point(14, 7);
            this.rdbFrameSpaceGismoRotationObject.Name = "rdbFrameSpaceGismoRotationObject";
            this.rdbFrameSpaceGismoRotationObject.Size = new System.Drawing.Size(34, 24);
            this.rdbFrameSpaceGismoRotationObject.TabIndex = 90;
            this.rdbFrameSpaceGismoRotationObject.TabStop = true;
            // 
            // RotateObjectControl
            // 
            this.Controls.Add(this.gbxRotateObject);
            this.Name = "RotateObjectControl";
            this.Size = new System.Drawing.Size(193, 144);
            this.gbxRotateObject.ResumeLayout(false);
            this.gbxRotateObject2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
