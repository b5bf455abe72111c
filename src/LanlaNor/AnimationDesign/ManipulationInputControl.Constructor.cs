/*
 * Sets up a transform-input panel when it is created. After the designer controls exist, the
 * constructor registers the panel with the main form and fixes its sizes. It then groups each
 * X/Y/Z set of labels and text boxes into move units. It wraps the text boxes in NumericalTextBox
 * objects with per-field flags and default values, and builds a TabControlCycler over each triple.
 * Last, it hooks mouse enter and leave handlers on the axis labels. The list fields keep the units
 * and cyclers alive for the panel's lifetime. Dispose releases the designer components.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for ManipulationInputControl UserControl.
	/// </summary>
	public partial class ManipulationInputControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Filled at the end of the constructor with twelve cyclers: the four rect-related triples,
		/// the six absolute and offset triples, and the two object pose offset triples.
		/// </summary>
		ArrayList tabControlCyclers = new ArrayList();

        /// <summary>
        /// Ten TxtMoveUnit entries, each pairing three axis labels with their three text boxes.
        /// Indices 0 to 5 are the absolute and offset groups, and 6 to 9 are the rect-related
        /// groups.
        /// </summary>
        ArrayList txtMoveUnits = new ArrayList();
        /// <summary>
        /// Three LblMoveUnit entries built from labels only, with no text boxes attached.
        /// </summary>
        ArrayList lblMoveUnits = new ArrayList();
        Hashtable tb_ctrl_rect = new Hashtable();

		public ManipulationInputControl(AnimationDesignForm mainForm)
		{
			// Runs first because every label, text box, tooltip and group box used below is set up
			// by the designer code it calls.
			InitializeComponent();

			// The field is assigned before anything else uses it. The cyclers below read
			// this.mainForm, while the NumericalTextBox wrappers get the same instance through the
			// parameter.
			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);

			// Hands this panel's tooltip component to the shared AbstractGraphicWindow registry.
			AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // The control itself is 254 by 655, but the group box is only 254 by 331.
            // GetVisualSize reports the group box, so callers see a height of 331, not 655.
            this.Size = new System.Drawing.Size(254, 655);
            gbxMain.Size = new System.Drawing.Size(254, 331);

			// Called after the sizes are fixed and before any unit, wrapper, cycler or handler
			// below is attached.
			SaveInitialSettings();

			// Absolute groups for move, rotate and scale are added first (indices 0 to 2), then
			// the offset groups in the same order (3 to 5).
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXAbsMove, lblYAbsMove, lblZAbsMove, txtXAbsMove,
				txtYAbsMove, txtZAbsMove));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXAbsRotate, lblYAbsRotate, lblZAbsRotate, txtXAbsRotate,
				txtYAbsRotate, txtZAbsRotate));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXAbsScale, lblYAbsScale, lblZAbsScale, txtXAbsScale,
				txtYAbsScale, txtZAbsScale));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXOffsetMove, lblYOffsetMove, lblZOffsetMove,
				txtXOffsetMove, txtYOffsetMove, txtZOffsetMove));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXOffsetRotate, lblYOffsetRotate, lblZOffsetRotate,
				txtXOffsetRotate, txtYOffsetRotate, txtZOffsetRotate));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblXOffsetScale, lblYOffsetScale, lblZOffsetScale,
				txtXOffsetScale, txtYOffsetScale, txtZOffsetScale));

            // Rect Related
			txtMoveUnits.Add(new TxtMoveUnit(this, lblPosX, lblPosY, lblPosZ,
                txtPosX, txtPosY, txtPosZ));
			// Position is index 6, so orientation, scale and size follow as 7, 8 and 9.
			txtMoveUnits.Add(new TxtMoveUnit(this, lblOriX, lblOriY, lblOriZ,
                txtOriX, txtOriY, txtOriZ));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblScaleX, lblScaleY, lblScaleZ,
                txtScaleX, txtScaleY, txtScaleZ));
			txtMoveUnits.Add(new TxtMoveUnit(this, lblSizeX, lblSizeY, lblSizeZ,
                txtSizeX, txtSizeY, txtSizeZ));
			// Absolute, offset and object label triples, in that order.
			lblMoveUnits.Add(new LblMoveUnit(this, lblXAbs, lblYAbs, lblZAbs));
			lblMoveUnits.Add(new LblMoveUnit(this, lblXOffset, lblYOffset, lblZOffset));
			lblMoveUnits.Add(new LblMoveUnit(this, lblXObj, lblYObj, lblZObj));

			// Eighteen wrappers, one per absolute or offset text box. Each receives the main form
			// passed to this constructor.
			ntxtXAbsMove = new NumericalTextBox(txtXAbsMove, mainForm);
			ntxtYAbsMove = new NumericalTextBox(txtYAbsMove, mainForm);
			ntxtZAbsMove = new NumericalTextBox(txtZAbsMove, mainForm);
			ntxtXOffsetMove = new NumericalTextBox(txtXOffsetMove, mainForm);
			ntxtYOffsetMove = new NumericalTextBox(txtYOffsetMove, mainForm);
			ntxtZOffsetMove = new NumericalTextBox(txtZOffsetMove, mainForm);
			ntxtXAbsRotate = new NumericalTextBox(txtXAbsRotate, mainForm);
			ntxtYAbsRotate = new NumericalTextBox(txtYAbsRotate, mainForm);
			ntxtZAbsRotate = new NumericalTextBox(txtZAbsRotate, mainForm);
			ntxtXOffsetRotate = new NumericalTextBox(txtXOffsetRotate, mainForm);
			ntxtYOffsetRotate = new NumericalTextBox(txtYOffsetRotate, mainForm);
			ntxtZOffsetRotate = new NumericalTextBox(txtZOffsetRotate, mainForm);
			ntxtXAbsScale = new NumericalTextBox(txtXAbsScale, mainForm);
			ntxtYAbsScale = new NumericalTextBox(txtYAbsScale, mainForm);
			ntxtZAbsScale = new NumericalTextBox(txtZAbsScale, mainForm);
			ntxtXOffsetScale = new NumericalTextBox(txtXOffsetScale, mainForm);
			ntxtYOffsetScale = new NumericalTextBox(txtYOffsetScale, mainForm);
			ntxtZOffsetScale = new NumericalTextBox(txtZOffsetScale, mainForm);

			// Only the rotate boxes (absolute and offset) and the offset scale boxes get
			// pureNumericalOnly. Absolute move, offset move and absolute scale keep the wrapper's
			// default.
			ntxtXAbsRotate.pureNumericalOnly = true;
			ntxtYAbsRotate.pureNumericalOnly = true;
			ntxtZAbsRotate.pureNumericalOnly = true;
			ntxtXOffsetRotate.pureNumericalOnly = true;
			ntxtYOffsetRotate.pureNumericalOnly = true;
			ntxtZOffsetRotate.pureNumericalOnly = true;
			ntxtXOffsetScale.pureNumericalOnly = true;
			ntxtYOffsetScale.pureNumericalOnly = true;
			ntxtZOffsetScale.pureNumericalOnly = true;
			// Object pose offset scale boxes get pureNumericalOnly and start at 1 on every axis.
			// Each value is set after its flag.
			ntxtXObjectPoseOffsetScale = new NumericalTextBox(txtObjectPoseOffsetScaleX, mainForm);
			ntxtYObjectPoseOffsetScale = new NumericalTextBox(txtObjectPoseOffsetScaleY, mainForm);
			ntxtZObjectPoseOffsetScale = new NumericalTextBox(txtObjectPoseOffsetScaleZ, mainForm);
			ntxtXObjectPoseOffsetScale.pureNumericalOnly = true;
			ntxtYObjectPoseOffsetScale.pureNumericalOnly = true;
			ntxtZObjectPoseOffsetScale.pureNumericalOnly = true;
			ntxtXObjectPoseOffsetScale.Value = 1;
			ntxtYObjectPoseOffsetScale.Value = 1;
			ntxtZObjectPoseOffsetScale.Value = 1;
			// Object pose offset boxes start at 0 and leave pureNumericalOnly at its default.
			ntxtXObjectPoseOffset = new NumericalTextBox(txtObjectPoseOffsetX, mainForm);
			ntxtYObjectPoseOffset = new NumericalTextBox(txtObjectPoseOffsetY, mainForm);
			ntxtZObjectPoseOffset = new NumericalTextBox(txtObjectPoseOffsetZ, mainForm);
			ntxtXObjectPoseOffset.Value = 0;
			ntxtYObjectPoseOffset.Value = 0;
			ntxtZObjectPoseOffset.Value = 0;
			// Pose offset rotate boxes get pureNumericalOnly and start at 0. No TabControlCycler
			// is built for this triple.
			ntxtXObjectPoseOffset_Rotate = new NumericalTextBox(txtXPoseOffsetRotate, mainForm);
			ntxtYObjectPoseOffset_Rotate = new NumericalTextBox(txtYPoseOffsetRotate, mainForm);
			ntxtZObjectPoseOffset_Rotate = new NumericalTextBox(txtZPoseOffsetRotate, mainForm);
			ntxtXObjectPoseOffset_Rotate.pureNumericalOnly = true;
			ntxtYObjectPoseOffset_Rotate.pureNumericalOnly = true;
			ntxtZObjectPoseOffset_Rotate.pureNumericalOnly = true;
			ntxtXObjectPoseOffset_Rotate.Value = 0;
			ntxtYObjectPoseOffset_Rotate.Value = 0;
			ntxtZObjectPoseOffset_Rotate.Value = 0;

			// One cycler per absolute or offset triple. Each is given its boxes in X, Y, Z order
			// and the main form.
			tabControlCycler1Move = new TabControlCycler(this.mainForm, new Control[]{
				txtXAbsMove, txtYAbsMove, txtZAbsMove});
			tabControlCycler2Move = new TabControlCycler(this.mainForm, new Control[]{
				txtXOffsetMove, txtYOffsetMove, txtZOffsetMove});
			tabControlCycler1Rotate = new TabControlCycler(this.mainForm, new Control[]{
				txtXAbsRotate, txtYAbsRotate, txtZAbsRotate});
			tabControlCycler2Rotate = new TabControlCycler(this.mainForm, new Control[]{
				txtXOffsetRotate, txtYOffsetRotate, txtZOffsetRotate});
			tabControlCycler1Scale = new TabControlCycler(this.mainForm, new Control[]{
				txtXAbsScale, txtYAbsScale, txtZAbsScale});
			tabControlCycler2Scale = new TabControlCycler(this.mainForm, new Control[]{
				txtXOffsetScale, txtYOffsetScale, txtZOffsetScale});
			// All eighteen absolute and offset labels share one pair of handlers,
			// lblAbs_MouseEnter and lblAbs_MouseLeave. The handler tells the labels apart only
			// through its sender argument.
			lblXAbsMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYAbsMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZAbsMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXAbsMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYAbsMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZAbsMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblXOffsetMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYOffsetMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZOffsetMove.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXOffsetMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYOffsetMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZOffsetMove.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblXAbsRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYAbsRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZAbsRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXAbsRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYAbsRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZAbsRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblXOffsetRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYOffsetRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZOffsetRotate.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXOffsetRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYOffsetRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZOffsetRotate.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblXAbsScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYAbsScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZAbsScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXAbsScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYAbsScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZAbsScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblXOffsetScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblYOffsetScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblZOffsetScale.MouseEnter += new EventHandler(lblAbs_MouseEnter);
			lblXOffsetScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblYOffsetScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			lblZOffsetScale.MouseLeave += new EventHandler(lblAbs_MouseLeave);
			// Cyclers for the position, orientation, scale and size triples and the two object
			// pose offset triples. They are created before their NumericalTextBox wrappers below.
			tabControlCyclerMove = new TabControlCycler(this.mainForm, new Control[]{
				txtPosX, txtPosY, txtPosZ});
			tabControlCyclerRotate = new TabControlCycler(this.mainForm, new Control[]{
				txtOriX, txtOriY, txtOriZ});
			tabControlCyclerScale = new TabControlCycler(this.mainForm, new Control[]{
				txtScaleX, txtScaleY, txtScaleZ});
			tabControlCyclerSize = new TabControlCycler(this.mainForm, new Control[]{
				txtSizeX, txtSizeY, txtSizeZ});
			tabControlCyclerObjectPoseOffsetScale = new TabControlCycler(this.mainForm, new Control[]{
				txtObjectPoseOffsetScaleX, txtObjectPoseOffsetScaleY, txtObjectPoseOffsetScaleZ});
			tabControlCyclerObjectPoseOffset = new TabControlCycler(this.mainForm, new Control[]{
				txtObjectPoseOffsetX, txtObjectPoseOffsetY, txtObjectPoseOffsetZ});
			// Position boxes get no flags, while orientation boxes get pureNumericalOnly.
			ntxtPosX = new NumericalTextBox(txtPosX, mainForm);
			ntxtPosY = new NumericalTextBox(txtPosY, mainForm);
			ntxtPosZ = new NumericalTextBox(txtPosZ, mainForm);
			ntxtOriX = new NumericalTextBox(txtOriX, mainForm);
			ntxtOriY = new NumericalTextBox(txtOriY, mainForm);
			ntxtOriZ = new NumericalTextBox(txtOriZ, mainForm);
			ntxtOriX.pureNumericalOnly = true;
			ntxtOriY.pureNumericalOnly = true;
			ntxtOriZ.pureNumericalOnly = true;
			ntxtScaleX = new NumericalTextBox(txtScaleX, mainForm);
			ntxtScaleY = new NumericalTextBox(txtScaleY, mainForm);
			ntxtScaleZ = new NumericalTextBox(txtScaleZ, mainForm);
			ntxtScaleX.pureNumericalOnly = true;
			ntxtScaleY.pureNumericalOnly = true;
			ntxtScaleZ.pureNumericalOnly = true;
			// Scale is the only triple set to allowNegative true. Size sets it to false at the
			// next step, and the other fields leave it at the wrapper's default.
			ntxtScaleX.allowNegative = true;
			ntxtScaleY.allowNegative = true;
			ntxtScaleZ.allowNegative = true;
			ntxtSizeX = new NumericalTextBox(txtSizeX, mainForm);
			ntxtSizeY = new NumericalTextBox(txtSizeY, mainForm);
			ntxtSizeZ = new NumericalTextBox(txtSizeZ, mainForm);
			ntxtSizeX.allowNegative = false;
			ntxtSizeY.allowNegative = false;
			ntxtSizeZ.allowNegative = false;
			// Starts blank until an object name is assigned elsewhere.
			lblObjectName.Text = string.Empty;
			// The rect-related labels share a separate handler pair, lblCtrl_MouseEnter and
			// lblCtrl_MouseLeave, distinct from the absolute and offset handlers.
			lblPosX.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblPosY.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblPosZ.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblPosX.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblPosY.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblPosZ.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblOriX.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblOriY.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblOriZ.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblOriX.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblOriY.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblOriZ.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblScaleX.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblScaleY.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblScaleZ.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblScaleX.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblScaleY.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblScaleZ.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblSizeX.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblSizeY.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblSizeZ.MouseEnter += new EventHandler(lblCtrl_MouseEnter);
			lblSizeX.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblSizeY.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			lblSizeZ.MouseLeave += new EventHandler(lblCtrl_MouseLeave);
			// Rect-related cyclers come first, then scale, rotate and move (absolute before offset
			// in each), then the two pose offset cyclers.
			tabControlCyclers.Add(tabControlCyclerMove);
			tabControlCyclers.Add(tabControlCyclerRotate);
			tabControlCyclers.Add(tabControlCyclerScale);
			tabControlCyclers.Add(tabControlCyclerSize);
			tabControlCyclers.Add(tabControlCycler1Scale);
			tabControlCyclers.Add(tabControlCycler2Scale);
			tabControlCyclers.Add(tabControlCycler1Rotate);
			tabControlCyclers.Add(tabControlCycler2Rotate);
			tabControlCyclers.Add(tabControlCycler1Move);
			tabControlCyclers.Add(tabControlCycler2Move);
			tabControlCyclers.Add(tabControlCyclerObjectPoseOffsetScale);
			tabControlCyclers.Add(tabControlCyclerObjectPoseOffset);
			// Temporary list, used only to loop over the three object scale spinners.
			ArrayList pAl = new ArrayList();
			pAl.Add(nudObjectPoseOffsetObjectScaleX);
			pAl.Add(nudObjectPoseOffsetObjectScaleY);
			pAl.Add(nudObjectPoseOffsetObjectScaleZ);
            foreach (NumericUpDown pNud in pAl)
            {
                // Each resetter gets the spinner and that spinner's value at this moment, cast
                // from decimal to float, with null as the third argument. The reference isn't
                // stored here.
                var pNudResetter = new NudResetter(pNud, (float)pNud.Value, null);
            }

            // Subscribed last, after all units, wrappers and cyclers exist.
            Load += ManipulationInputControl_Load;
		}

		/// <summary>
		/// Returns the group box size, 254 by 331 as set in the constructor, rather than the full
		/// 254 by 655 control.
		/// </summary>
		internal Size GetVisualSize()
		{
            return gbxMain.Size;
        }
	    private void ManipulationInputControl_Load(object sender, EventArgs e)
	    {
	    }

		/// <summary>
		/// Standard dispose pattern. The designer components are released only on an explicit
		/// dispose, and the base class is always called, even when disposing is false.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
