/*
 * Builds the connect edge option panel and reads its choices. Most controls come from the designer
 * part; the three position radio buttons are created in the constructor and put into pnlPosition.
 * Other code reads the choices through the public fields and properties, and supplies the action
 * by assigning the apply delegate.
 */
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Option panel of the connect edge tool: number of connections, which edges are connected
    /// (selection only or grown automatically, by vertices), and where the new vertices go
    /// (proportional position, a fixed length, or snapped to the edge middle). Apply runs the
    /// operation's apply delegate.
    /// </summary>
    public partial class ConnectEdgeCtrl : ToolOptionControl
    {
        private AnimationDesignForm mainForm;
        private EdgeModControl parent;
        public delegate void Apply();
        /// <summary>
        /// Stays null until an owner assigns it; Apply does nothing while it is null.
        /// </summary>
        public Apply apply;
        public NTxtUnitPair nTxtSnapPosLength;
        public RadioButton rdbProportional;
        public RadioButton rdbFixedLength;
        public RadioButton rdbSnapToEdgeMidPoint;

        public ConnectEdgeCtrl(AnimationDesignForm mainForm, EdgeModControl parent)
        {
            this.InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
            this.nTxtSnapPosLength = new NTxtUnitPair(mainForm, this.txtSnapPosLength, this.ptxSnapPosLength, 8, 4, false, null);
            this.rdbProportional = new RadioButton();
            this.rdbFixedLength = new RadioButton();
            this.rdbSnapToEdgeMidPoint = new RadioButton();
            // Radio buttons group by parent, so placing these in pnlPosition keeps their choice
            // separate from the selection-only and auto-grow pair.
            RadioButton[] positions = new RadioButton[] { this.rdbProportional, this.rdbFixedLength, this.rdbSnapToEdgeMidPoint };
            string[] texts = new string[] { "Proportional", "Fixed length", "Edge middle" };
            for (int i = 0; i < positions.Length; i++)
            {
                // Rows sit 22 px apart (y = 0, 22, 44) and are 20 px high, so all three fit the 66
                // px panel.
                positions[i].Location = new System.Drawing.Point(0, i * 22);
                positions[i].Size = new System.Drawing.Size(170, 20);
                positions[i].Text = texts[i];
                this.pnlPosition.Controls.Add(positions[i]);
            }
            // Proportional is the default position mode.
            this.rdbProportional.Checked = true;
            this.btnApply.Click += new EventHandler(this.btnApply_Click);
        }

        /// <summary>
        /// The up-down control limits this to 1–100.
        /// </summary>
        public int NumConnections { get { return My3DUtil.GetIntegerValueFromNudControl(this.nudNumConnection); } }
        public bool AutoGrow { get { return this.rdbAutoSelect.Checked; } }
        public bool ByVertexEnabled { get { return this.cbxByVertex.Checked; } }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (this.apply != null)
            {
                this.apply();
            }
        }
    }
}
