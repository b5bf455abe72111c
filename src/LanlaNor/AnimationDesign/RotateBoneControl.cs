/*
 * Holds the option panel for rotating bones and exposes each checkbox and radio-button state as a
 * read-only bool for other code to query. A change between single-bone and cascade mode toggles
 * which sub-options are usable. It also forces local gizmo space while cascade is chosen,
 * refreshes the graphic window and then runs an optional update callback. The free-child and
 * half-free-child boxes are kept mutually exclusive when the user changes one. Toggling the
 * hide-manipulator box refreshes all views.
 */
#region using

using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

#endregion

namespace LanlaNor.AnimationDesign
{
    public class RotateBoneControl : UserControl
    {
        #region private variables

        /// <summary>
        /// Owning form; its graphicWindow is read on every refresh through the graphicWindow
        /// property.
        /// </summary>
        private AnimationDesignForm mainForm;
        public GroupBox gbxFramRotationMethodeOptions;
        public RadioButton rdbCascadeBoneRotation;
        public RadioButton rdbSingBoneRotation;
        public GroupBox gbxFrameRotationCascade;
        public RadioButton rdbCascadeBoneRotationLeadingBoneAxis;
        public RadioButton rdbCascadeBoneRotationIndividualAxis;
        private GroupBox gbxRotationGismoStyle;
        public RadioButton rdbBetweenSpaceGismoRotation;
        public RadioButton rdbWorldSpaceGismoRotation;
        public RadioButton rdbFrameSpaceGismoRotation;
        private CheckBox cbxRotateBoneFreeChild;
        private CheckBox cbxRotateBoneHalfFreeChild;
        public CheckBox cbxHideManipulator;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;

        #endregion

        #region properties

        public bool ShowManipulator
        {
            get
            {
                return !cbxHideManipulator.Checked;
            }
        }

        public bool LocalSpace
        {
            get
            {
                // Local space is the frame-space button, which is checked by default and is forced
                // back on by GismoStyleChanged while cascade is selected.
                return rdbFrameSpaceGismoRotation.Checked;
            }
        }

        public bool WorldSpace
        {
            get
            {
                return rdbWorldSpaceGismoRotation.Checked;
            }
        }

        public bool BetweenSpace
        {
            get
            {
                return rdbBetweenSpaceGismoRotation.Checked;
            }
        }

        public bool SingleBoneStyle
        {
            get
            {
                return rdbSingBoneRotation.Checked;
            }
        }

        public bool FreeChild
        {
            get
            {
                return cbxRotateBoneFreeChild.Checked;
            }
        }

        public bool HalfFreeChild
        {
            get
            {
                return cbxRotateBoneHalfFreeChild.Checked;
            }
        }

        public bool CascadeStyle
        {
            get
            {
                return rdbCascadeBoneRotation.Checked;
            }
        }

        public bool OnLeadingBoneAxis
        {
            get
            {
                // The two cascade-axis buttons sit in their own group box, so at most one of these
                // two properties is true. They stay readable while that group is disabled in
                // single-bone mode.
                return rdbCascadeBoneRotationLeadingBoneAxis.Checked;
            }
        }

        public bool OnIndividualBoneAxis
        {
            get
            {
                return rdbCascadeBoneRotationIndividualAxis.Checked;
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

        #region delegates

        public delegate void DelUpdateMethod();
        /// <summary>
        /// Optional callback run at the end of each rotation-mode change; while it is null nothing
        /// is called.
        /// </summary>
        public DelUpdateMethod delUpdateMethod;

        #endregion

        #region constructor/destructor

        public RotateBoneControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            
            // The form must be stored before the sync call below, because GismoStyleChanged reads
            // it through graphicWindow.
            this.mainForm = mainForm;

            mainForm.SetShiftFocusControl(this);

            LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);


            this.Visible = false;
            // Handlers are attached after InitializeComponent, so the default Checked values set
            // there do not fire them during construction.
            rdbFrameSpaceGismoRotation.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbWorldSpaceGismoRotation.CheckedChanged += new EventHandler(GismoStyleChanged);
            rdbBetweenSpaceGismoRotation.CheckedChanged += new EventHandler(GismoStyleChanged);


            rdbSingBoneRotation.CheckedChanged += new EventHandler(rdbSingBoneRotation_CheckedChanged);
            rdbCascadeBoneRotation.CheckedChanged += new EventHandler(rdbSingBoneRotation_CheckedChanged);
            // Runs the mode handler once so the enabled states and the gizmo space match the
            // single-bone default. delUpdateMethod cannot have been assigned yet, so no callback
            // runs here.
            rdbSingBoneRotation_CheckedChanged(null, null);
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
        /// While cascade is selected, any gizmo-space change is overridden back to local space.
        /// Setting the frame-space button raises CheckedChanged again and re-enters this method.
        /// Those nested passes find frame space already checked, so the assignment changes nothing
        /// and the recursion stops.
        /// </summary>
        private void GismoStyleChanged(object sender, EventArgs e)
        {
            if (CascadeStyle)
            {
                rdbFrameSpaceGismoRotation.Checked = true;
            }

            // Skipped while the form has no graphic window yet.
            if (graphicWindow != null )
            {
                graphicWindow.UpdateView();
            }
        }


        #endregion


        #region events

        /// <summary>
        /// Shared by both mode buttons. Switching modes raises CheckedChanged on the button losing
        /// the check and on the one gaining it, so this can run twice per switch. It reads only the
        /// current Checked state.
        /// </summary>
        private void rdbSingBoneRotation_CheckedChanged(object sender, EventArgs e)
        {

            // The free-child options apply only to single-bone rotation.
            if (rdbSingBoneRotation.Checked)
            {
                cbxRotateBoneFreeChild.Enabled = true;
                cbxRotateBoneHalfFreeChild.Enabled = true;
            }
            else
            {
                cbxRotateBoneFreeChild.Enabled = false;
                cbxRotateBoneHalfFreeChild.Enabled = false;
            }


            // The cascade-axis group applies only to cascade mode and also starts disabled to
            // match the single-bone default.
            if (rdbSingBoneRotation.Checked)
            {
                gbxFrameRotationCascade.Enabled = false;
            }
            else
            {
                gbxFrameRotationCascade.Enabled = true;
            }


             // Called here so that switching into cascade forces local gizmo space at once, not
             // only on the next space change.
             GismoStyleChanged(null, null);

            if (delUpdateMethod != null)
            {
                delUpdateMethod();
            }
        }
        /// <summary>
        /// Shared by both child checkboxes and acts only when the changed box has focus, so it
        /// reacts to user input. Unchecking the other box raises that box's CheckedChanged, but
        /// that box is unfocused and now unchecked, so nothing cascades. Example: half free is on
        /// and the user checks free child, so half free is cleared. Unchecking either box leaves
        /// the other alone.
        /// </summary>
        private void cbxRotateBoneFreeChild_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            if (cb.Focused)
            {
                if (cb == cbxRotateBoneFreeChild && cbxRotateBoneFreeChild.Checked)
                {
                    cbxRotateBoneHalfFreeChild.Checked = false;
                }
                if (cb == cbxRotateBoneHalfFreeChild && cbxRotateBoneHalfFreeChild.Checked)
                {
                    cbxRotateBoneFreeChild.Checked = false;
                }
            }
        }

        /// <summary>
        /// Uses UpdateAllViews, unlike the gizmo-space handler's UpdateView, and does nothing while
        /// there is no graphic window.
        /// </summary>
        private void cbxHideManipulator_CheckedChanged(object sender, EventArgs e)
        {
            if (graphicWindow != null)
            {
                graphicWindow.UpdateAllViews();
            }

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RotateBoneControl));
            this.gbxFramRotationMethodeOptions = new System.Windows.Forms.GroupBox();
            this.cbxHideManipulator = new System.Windows.Forms.CheckBox();
            this.cbxRotateBoneFreeChild = new System.Windows.Forms.CheckBox();
            this.cbxRotateBoneHalfFreeChild = new System.Windows.Forms.CheckBox();
            this.rdbCascadeBoneRotation = new System.Windows.Forms.RadioButton();
            this.rdbSingBoneRotation = new System.Windows.Forms.RadioButton();
            this.gbxFrameRotationCascade = new System.Windows.Forms.GroupBox();
            this.rdbCascadeBoneRotationLeadingBoneAxis = new System.Windows.Forms.RadioButton();
            this.rdbCascadeBoneRotationIndividualAxis = new System.Windows.Forms.RadioButton();
            this.gbxRotationGismoStyle = new System.Windows.Forms.GroupBox();
            this.rdbBetweenSpaceGismoRotation = new System.Windows.Forms.RadioButton();
            this.rdbWorldSpaceGismoRotation = new System.Windows.Forms.RadioButton();
            this.rdbFrameSpaceGismoRotation = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxFramRotationMethodeOptions.SuspendLayout();
            this.gbxFrameRotationCascade.SuspendLayout();
            this.gbxRotationGismoStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxFramRotationMethodeOptions
            // 
            this.gbxFramRotationMethodeOptions.Controls.Add(this.cbxHideManipulator);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.cbxRotateBoneFreeChild);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.cbxRotateBoneHalfFreeChild);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.rdbCascadeBoneRotation);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.rdbSingBoneRotation);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.gbxFrameRotationCascade);
            this.gbxFramRotationMethodeOptions.Controls.Add(this.gbxRotationGismoStyle);
            this.gbxFramRotationMethodeOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxFramRotationMethodeOptions.Location = new System.Drawing.Point(0, 0);
            this.gbxFramRotationMethodeOptions.Name = "gbxFramRotationMethodeOptions";
            this.gbxFramRotationMethodeOptions.Size = new System.Drawing.Size(193, 142);
            this.gbxFramRotationMethodeOptions.TabIndex = 87;
            this.gbxFramRotationMethodeOptions.TabStop = false;
            this.gbxFramRotationMethodeOptions.Text = "Bone rotation methods";
            // 
            // cbxHideManipulator
            // 
            this.cbxHideManipulator.Location = new System.Drawing.Point(6, 94);
            this.cbxHideManipulator.Name = "cbxHideManipulator";
            this.cbxHideManipulator.Size = new System.Drawing.Size(112, 17);
            this.cbxHideManipulator.TabIndex = 97;
            this.cbxHideManipulator.Text = "hide manipulator";
            this.cbxHideManipulator.CheckedChanged += new System.EventHandler(this.cbxHideManipulator_CheckedChanged);
            // 
            // cbxRotateBoneFreeChild
            // 
            this.cbxRotateBoneFreeChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRotateBoneFreeChild.Location = new System.Drawing.Point(91, 31);
            this.cbxRotateBoneFreeChild.Name = "cbxRotateBoneFreeChild";
            this.cbxRotateBoneFreeChild.Size = new System.Drawing.Size(97, 18);
            this.cbxRotateBoneFreeChild.TabIndex = 96;
            this.cbxRotateBoneFreeChild.Text = "free child";
            this.cbxRotateBoneFreeChild.CheckedChanged += new System.EventHandler(this.cbxRotateBoneFreeChild_CheckedChanged);
            // 
            // cbxRotateBoneHalfFreeChild
            // 
            this.cbxRotateBoneHalfFreeChild.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRotateBoneHalfFreeChild.Location = new System.Drawing.Point(91, 15);
            this.cbxRotateBoneHalfFreeChild.Name = "cbxRotateBoneHalfFreeChild";
            this.cbxRotateBoneHalfFreeChild.Size = new System.Drawing.Size(96, 18);
            this.cbxRotateBoneHalfFreeChild.TabIndex = 94;
            this.cbxRotateBoneHalfFreeChild.Text = "half free child";
            this.toolTip1.SetToolTip(this.cbxRotateBoneHalfFreeChild, "Child orientation maintained");
            this.cbxRotateBoneHalfFreeChild.CheckedChanged += new System.EventHandler(this.cbxRotateBoneFreeChild_CheckedChanged);
            // 
            // rdbCascadeBoneRotation
            // 
            this.rdbCascadeBoneRotation.Location = new System.Drawing.Point(6, 47);
            this.rdbCascadeBoneRotation.Name = "rdbCascadeBoneRotation";
            this.rdbCascadeBoneRotation.Size = new System.Drawing.Size(64, 16);
            this.rdbCascadeBoneRotation.TabIndex = 12;
            this.rdbCascadeBoneRotation.Text = "cascade";
            // 
            // rdbSingBoneRotation
            // 
            this.rdbSingBoneRotation.Checked = true;
            this.rdbSingBoneRotation.Location = new System.Drawing.Point(6, 24);
            this.rdbSingBoneRotation.Name = "rdbSingBoneRotation";
            this.rdbSingBoneRotation.Size = new System.Drawing.Size(97, 16);
            this.rdbSingBoneRotation.TabIndex = 11;
            this.rdbSingBoneRotation.TabStop = true;
            this.rdbSingBoneRotation.Text = "1 single bone";
            // 
            // gbxFrameRotationCascade
            // 
            this.gbxFrameRotationCascade.Controls.Add(this.rdbCascadeBoneRotationLeadingBoneAxis);
            this.gbxFrameRotationCascade.Controls.Add(this.rdbCascadeBoneRotationIndividualAxis);
            this.gbxFrameRotationCascade.Enabled = false;
            this.gbxFrameRotationCascade.Location = new System.Drawing.Point(71, 44);
            this.gbxFrameRotationCascade.Name = "gbxFrameRotationCascade";
            this.gbxFrameRotationCascade.Size = new System.Drawing.Size(118, 49);
            this.gbxFrameRotationCascade.TabIndex = 13;
            this.gbxFrameRotationCascade.TabStop = false;
            // 
            // rdbCascadeBoneRotationLeadingBoneAxis
            // 
            this.rdbCascadeBoneRotationLeadingBoneAxis.Checked = true;
            this.rdbCascadeBoneRotationLeadingBoneAxis.Location = new System.Drawing.Point(4, 7);
            this.rdbCascadeBoneRotationLeadingBoneAxis.Name = "rdbCascadeBoneRotationLeadingBoneAxis";
            this.rdbCascadeBoneRotationLeadingBoneAxis.Size = new System.Drawing.Size(112, 22);
            this.rdbCascadeBoneRotationLeadingBoneAxis.TabIndex = 13;
            this.rdbCascadeBoneRotationLeadingBoneAxis.TabStop = true;
            this.rdbCascadeBoneRotationLeadingBoneAxis.Text = "leading bone axis";
            // 
            // rdbCascadeBoneRotationIndividualAxis
            // 
            this.rdbCascadeBoneRotationIndividualAxis.Location = new System.Drawing.Point(4, 29);
            this.rdbCascadeBoneRotationIndividualAxis.Name = "rdbCascadeBoneRotationIndividualAxis";
            this.rdbCascadeBoneRotationIndividualAxis.Size = new System.Drawing.Size(109, 14);
            this.rdbCascadeBoneRotationIndividualAxis.TabIndex = 12;
            this.rdbCascadeBoneRotationIndividualAxis.Text = "on individual axis";
            // 
            // gbxRotationGismoStyle
            // 
            this.gbxRotationGismoStyle.Controls.Add(this.rdbBetweenSpaceGismoRotation);
            this.gbxRotationGismoStyle.Controls.Add(this.rdbWorldSpaceGismoRotation);
            this.gbxRotationGismoStyle.Controls.Add(this.rdbFrameSpaceGismoRotation);
            this.gbxRotationGismoStyle.Location = new System.Drawing.Point(3, 107);
            this.gbxRotationGismoStyle.Name = "gbxRotationGismoStyle";
            this.gbxRotationGismoStyle.Size = new System.Drawing.Size(187, 33);
            this.gbxRotationGismoStyle.TabIndex = 95;
            this.gbxRotationGismoStyle.TabStop = false;
            // 
            // rdbBetweenSpaceGismoRotation
            // 
            this.rdbBetweenSpaceGismoRotation.Image = ((System.Drawing.Image)(resources.GetObject("rdbBetweenSpaceGismoRotation.Image")));
            this.rdbBetweenSpaceGismoRotation.Location = new System.Drawing.Point(133, 7);
            this.rdbBetweenSpaceGismoRotation.Name = "rdbBetweenSpaceGismoRotation";
            this.rdbBetweenSpaceGismoRotation.Size = new System.Drawing.Size(34, 24);
            this.rdbBetweenSpaceGismoRotation.TabIndex = 92;
            this.toolTip1.SetToolTip(this.rdbBetweenSpaceGismoRotation, "Synthesized");
            // 
            // rdbWorldSpaceGismoRotation
            // 
            this.rdbWorldSpaceGismoRotation.Image = ((System.Drawing.Image)(resources.GetObject("rdbWorldSpaceGismoRotation.Image")));
            this.rdbWorldSpaceGismoRotation.Location = new System.Drawing.Point(74, 7);
            this.rdbWorldSpaceGismoRotation.Name = "rdbWorldSpaceGismoRotation";
            this.rdbWorldSpaceGismoRotation.Size = new System.Drawing.Size(34, 24);
            this.rdbWorldSpaceGismoRotation.TabIndex = 91;
            this.toolTip1.SetToolTip(this.rdbWorldSpaceGismoRotation, "World space");
            // 
            // rdbFrameSpaceGismoRotation
            // 
            this.rdbFrameSpaceGismoRotation.Checked = true;
            this.rdbFrameSpaceGismoRotation.Image = ((System.Drawing.Image)(resources.GetObject("rdbFrameSpaceGismoRotation.Image")));
            this.rdbFrameSpaceGismoRotation.Location = new System.Drawing.Point(14, 7);
            this.rdbFrameSpaceGismoRotation.Name = "rdbFrameSpaceGismoRotation";
            this.rdbFrameSpaceGismoRotation.Size = new System.Drawing.Size(34, 24);
            this.rdbFrameSpaceGismoRotation.TabIndex = 90;
            this.rdbFrameSpaceGismoRotation.TabStop = true;
            this.toolTip1.SetToolTip(this.rdbFrameSpaceGismoRotation, "Local space");
            // 
            // RotateBoneControl
            // 
            this.Controls.Add(this.gbxFramRotationMethodeOptions);
            this.Name = "RotateBoneControl";
            this.Size = new System.Drawing.Size(193, 144);
            this.gbxFramRotationMethodeOptions.ResumeLayout(false);
            this.gbxFrameRotationCascade.ResumeLayout(false);
            this.gbxRotationGismoStyle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
