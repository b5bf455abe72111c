/*
 * A side panel for vertex spline rig editing that exposes its checkbox and radio button states as
 * typed properties for other code to read. The constructor stores the owning form and parent
 * control, registers itself with the form and starts hidden. OnOperationBegin picks vertex or
 * object mode from the designer's current object mode, and the mode radio handler then enables the
 * option that fits that mode. Soft selection mode is held only in the enabled state of its exit
 * button, and the EnabledChanged handlers switch each button between a flat and a standard look.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class VertexSplineRigCtrl : UserControl
    {
        /// <summary>
        /// Owning form. It must be non-null, because the constructor calls it right away and
        /// graphicWindow reads through it.
        /// </summary>
        AnimationDesignForm mainForm;
        VertexModControl parent;

        /// <summary>
        /// This is a direct cast, so it throws if the form's graphic window is of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
        }

        public bool IsInSoftSelectionMode
        {

            // Reads the WinForms Enabled value, which is also false whenever a containing control
            // is disabled, so disabling this control reads as not being in soft selection mode.
            get
            {
                return this.btnExitSoftSelectionMode.Enabled;
            }
            set
            {
                // While in the mode, the options panel is locked. The exit button sits outside
                // panel1, so it stays usable.
                this.panel1.Enabled = !value;
                btnExitSoftSelectionMode.Enabled = value;
            }
        }

        public bool UseRotatedOrientation
        {
            get
            {
                return cbxUseRotatedOrientation.Checked;
            }
        }

        public bool MaintainObjectLength
        {
            get
            {
                return this.cbxMaintainObjectLength.Checked;
            }
        }

        public int ConstraintAxis
        {
            get
            {
                // Maps the checked radio button to an axis index: X is 0, Y is 1, Z is 2, and None
                // gives -1.
                if (this.rdbX.Checked)
                {
                    return 0;
                }
                else if (this.rdbY.Checked)
                {
                    return 1;
                }
                else if (this.rdbZ.Checked)
                {
                    return 2;
                }
                else
                {
                    return -1;
                }
            }
            // Checking one radio button clears the others in the same group box. Any value other
            // than 0, 1 or 2, for example -1 or 5, selects None.
            set
            {
                if (value == 0)
                {
                    this.rdbX.Checked = true;
                }
                else if(value == 1)
                {
                    this.rdbY.Checked = true;
                }
                else if (value == 2)
                {
                    this.rdbZ.Checked = true;
                }
                else
                {
                    this.rdbNone.Checked = true;
                }
            }

        }
        public bool IsInReverseConstraintDirection
        {
            get
            {
                return this.cbxInReverseDir.Checked;
            }
            set
            {
                this.cbxInReverseDir.Checked = value;
            }
        }

        public VertexSplineRigCtrl(AnimationDesignForm mainForm, VertexModControl parent)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;

            //user controls are visible by default, unless we do this
            this.Visible = false;


            LanlaNor.AbstractGraphicWindow.AddToolTipControl(this.toolTip1);

            CheckBoxTwin.Create(new Control[] {

                this.btnExitSoftSelectionMode,    
                this.btnResetTransformRotate,
                this.btnResetTransformScale
            });
        }

     

        public void OnOperationBegin(ModelDesigner modelDesigner)
        {
            // Vertex, edge and polygon selections all map to vertex mode, and every other object
            // mode maps to object mode.
            if ((modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex)
                || (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                || (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon))
            {



                this.rdbVertexMode.Checked = true;

            }
            else
            {
                this.rdbObjectMode.Checked = true;
            }

        }

        #region TRANSFORMATION OPTION
        public void SetUIEnabled(bool enabled)
        {
            this.cbxUseRotatedOrientation.Enabled = enabled;

            this.gbxAxisConstraint.Enabled = enabled;

            // The mode radio buttons take the opposite state of the transform options. For
            // example, SetUIEnabled(false) disables the rotated orientation box and the axis
            // constraint group but enables the mode buttons.
            this.rdbObjectMode.Enabled = this.rdbVertexMode.Enabled = !enabled;


        }
        #endregion

        #region EVENT -- RADIO BUTTON CHECKED CHANGED

        private void rdbObjectMode_CheckedChanged(object sender, EventArgs e)
        {
            // This handler is wired to both mode radio buttons, so it runs once for each button on
            // a switch. Both calls give the same result because it reads the checked states, not
            // the sender.
            this.cbxMaintainOrientation.Enabled = rdbObjectMode.Checked;
            this.cbxMaintainObjectLength.Enabled = rdbVertexMode.Checked;
        }

        #endregion

        private void btnExitSoftSelectionMode_Click(object sender, EventArgs e)
        {
            // Goes through the property setter, which disables this button and re-enables the
            // options panel.
            this.IsInSoftSelectionMode = false;
        }

        private void btnResetTransformScale_EnabledChanged(object sender, EventArgs e)
        {
            // Standard look when enabled, flat when disabled. The same pattern repeats for the
            // other two buttons.
            if (btnResetTransformScale.Enabled)
            {
              this.btnResetTransformScale.FlatStyle = FlatStyle.Standard; 
                
            }
            else
            {
               this.btnResetTransformScale.FlatStyle = FlatStyle.Flat;
            }
        }

        private void btnResetTransformRotate_EnabledChanged(object sender, EventArgs e)
        {
            if (btnResetTransformRotate.Enabled)
            {
                this.btnResetTransformRotate.FlatStyle = FlatStyle.Standard;                               

            }
            else
            {
                 this.btnResetTransformRotate.FlatStyle = FlatStyle.Flat;
            }
        }

        private void btnExitSoftSelectionMode_EnabledChanged(object sender, EventArgs e)
        {
            if (btnExitSoftSelectionMode.Enabled)
            {
              this.btnExitSoftSelectionMode.FlatStyle = FlatStyle.Standard;
            }
            else
            {
                this.btnExitSoftSelectionMode.FlatStyle = FlatStyle.Flat;
            }
        }



    }
}
