/*
 * Dialog for a mesh-densifying operation. The constructor fills its inputs from static settings
 * kept across instances, and pressing Go copies them back, runs the supplied ThreadStart on
 * AbstractGraphicWindow's side-process thread, then restores the UI. The static KeyCreated flag
 * tracks a temporary undo key that Accept confirms and Cancel rolls back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;

using System.Threading;

namespace LanlaNor.AnimationDesign
{
    public partial class IncMeshDensityForm : FrontOperationForm 
    {

        /// <summary>
        /// Read by OperationHanging and Quit; while null, OperationHanging reports false and Quit
        /// does nothing.
        /// </summary>
        public static IncMeshDensityForm frm;
        public static bool KeyCreating;
        public static bool KeyCreated;
        NTxtUnitPair nTxtPairProjOffset;
        public static float Angle = 160f;
        public static float TargetLength = 0f;
        public static int Iteration = 4;
        public static int TargetNumFaces = 1000000;
        /// <summary>
        /// Set when Cancel is pressed during a running thread, so OnProgressFinished runs the
        /// cancel path once the thread ends; cleared by WorkOnSelectionOnly.
        /// </summary>
        bool canceled = false;

        public bool dontDivideOpenEdges
        {
            get {
                return cbxOpenEdges.Checked;
            }
        }
        public bool dontDivideBorderEdges
        {
            get{
                return cbxBorderEdges.Checked;
            }

        }
        public bool WorkOnSelectionOnly
        {
            set {
                // Clears any earlier cancel and resets the progress bar and Accept button.
                canceled = false;
                cbxBorderEdges.Enabled = value;
                OnProgressBegin();
            }
        }

        public delegate void OnActionFinished(); public OnActionFinished onActionFinished;

        System.Windows.Forms.Cursor cursor;
        ThreadStart target;
        public IncMeshDensityForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, ThreadStart target)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            KeyCreated = false;
            this.target = target;

            cursor = this.Cursor;


            nudAngle.Value = (decimal)Angle;
            nudTargetNumTris.Value = (decimal)TargetNumFaces;
            nudIteration.Value = (decimal)Iteration;
            nTxtPairProjOffset = new NTxtUnitPair((AnimationDesignForm ) graphicWindow.mainForm,
    txtWholeMeshAlignOffset, ctrlScaleWidth, 8, 6, false, null, null, null);
            nTxtPairProjOffset.Value = TargetLength;
            // Puts the progress bar on the Tris row; the labels there are hidden while the bar
            // shows.
            panelOut_Mesh.Location = new Point( lblFaces.Location.X, lblFaces.Location.Y + 4 );
            VisibleChanged += IncMeshDensityForm_VisibleChanged;

            nudIteration.Value = (decimal)Iteration;
            CheckBoxTwin.Create(new Control[]
            {
                this.btnAccept, this.btnCancel, this.btnOK
            });

            base.ScaleUI_Core();
        }

        protected override void ScaleUI()
        {
        }

        /// <summary>
        /// Flags a selection change each time the form is shown or hidden.
        /// </summary>
        void IncMeshDensityForm_VisibleChanged(object sender, EventArgs e)
        {
            ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.changeFlags.selectionChanged = true;
        }

    }
}
