/*
 * Builds the bevel tool's options and turns their edits into two owner callbacks. Edits of the
 * extrude and bevel amounts arrive through their text and picture box pairs and go to
 * onExtrudValueChanged. Changes of any direction or grouping radio button, the new-polygon
 * checkbox or the segment count go to onExtrudStyleChanged. Either callback is skipped while it is
 * unset, so the owner can assign it after construction.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the polygon bevel tool: extrusion amount and bevel inset, segments, the
    /// extrusion direction (vertex normals, one direction along an axis, each polygon's own
    /// normal, the cursor, or snapped to a spline), individual or grouped polygons, and whether
    /// new polygons are created. BevelPolygonOp reads the values.
    /// </summary>
    public partial class BevelPolygonCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private PolygonModControl parent;
        public delegate void OnExtrudStyleChanged();
        public delegate void OnExtrudValueChanged();
        public OnExtrudStyleChanged onExtrudStyleChanged;
        public OnExtrudValueChanged onExtrudValueChanged;
        public NTxtPtxUnitPair nudPtxPairExtrude;
        public NTxtPtxUnitPair nudPtxPairBevel;
        public RadioButton rdbIndividual;
        public RadioButton rdbGroup;

        public BevelPolygonCtrl(AnimationDesignForm mainForm, PolygonModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            // Both amount pairs send their edits to OnValueChanged.
            this.nudPtxPairExtrude = new NTxtPtxUnitPair(mainForm, this.txtExtrude, this.ptxExtrude, new NTxtPtxUnitPair.OnValueChanged(this.OnValueChanged), 0.01f, 0);
            this.nudPtxPairBevel = new NTxtPtxUnitPair(mainForm, this.txtBevel, this.ptxBevel, new NTxtPtxUnitPair.OnValueChanged(this.OnValueChanged), 0.01f, 0);
            this.nudPtxPairExtrude.ptxMouseDisabled = true;
            this.nudPtxPairBevel.ptxMouseDisabled = true;
            // Individual and Group are created here and both go into pnlGrouping, which makes them
            // one exclusive pair, with Individual checked to start.
            this.rdbIndividual = new RadioButton();
            this.rdbIndividual.Checked = true;
            this.rdbIndividual.Location = new System.Drawing.Point(0, 1);
            this.rdbIndividual.Size = new System.Drawing.Size(86, 20);
            this.rdbIndividual.Text = "Individual";
            this.rdbGroup = new RadioButton();
            this.rdbGroup.Location = new System.Drawing.Point(88, 1);
            this.rdbGroup.Size = new System.Drawing.Size(86, 20);
            this.rdbGroup.Text = "Group";
            this.pnlGrouping.Controls.Add(this.rdbIndividual);
            this.pnlGrouping.Controls.Add(this.rdbGroup);
            // The handlers are attached after rdbIndividual.Checked is set, so that starting state
            // does not fire the style callback during construction.
            foreach (RadioButton rdb in new RadioButton[] { this.rdbInVertexNormal, this.rdbInOneDirection, this.rdbIndividualDir, this.rdbCursorControlDir, this.rdbSnapToSpline, this.rdbIndividual, this.rdbGroup })
            {
                rdb.CheckedChanged += new EventHandler(this.OnStyleChanged);
            }
            this.cbxCreatNewPoly.CheckedChanged += new EventHandler(this.OnStyleChanged);
            this.nudSegment.ValueChanged += new EventHandler(this.OnStyleChanged);
            CheckBoxTwin.Create(new Control[] { this.btnExtrude, this.btnPreview });
        }

        public int Segment
        {
            get { return My3DUtil.GetIntegerValueFromNudControl(this.nudSegment); }
            set { My3DUtil.SetNudControlValue((decimal)value, this.nudSegment); }
        }

        /// <summary>True when all polygons are extruded along one axis direction.</summary>
        public bool AxisDiretion
        {
            get { return this.rdbInOneDirection.Checked; }
        }

        private void OnValueChanged()
        {
            if (this.onExtrudValueChanged != null)
            {
                this.onExtrudValueChanged();
            }
        }

        private void OnStyleChanged(object sender, EventArgs e)
        {
            // One radio switch raises CheckedChanged twice: once on the button being cleared and
            // once on the button being set. Only the set one passes this test, so a switch from
            // Individual to Group calls onExtrudStyleChanged once. The checkbox and the numeric
            // box are not radio buttons, so rdb is null for them and every change they make
            // passes.
            RadioButton rdb = sender as RadioButton;
            if ((rdb == null || rdb.Checked) && this.onExtrudStyleChanged != null)
            {
                this.onExtrudStyleChanged();
            }
        }
    }
}
