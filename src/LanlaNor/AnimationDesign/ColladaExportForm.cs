using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Options of the Collada export: up axis, rotation format and unit, face format and animation scaling.
    /// The options are kept in the static custInfo, which the designer restores from the user
    /// settings at start; OK stores what the dialog shows.
    /// </summary>
    public partial class ColladaExportForm : FrontOperationForm
    {
        public static CustInfo custInfo;

        public class CustInfo
        {
            /// <summary>0 X_UP, 1 Y_UP, 2 Z_UP.</summary>
            public int upAxisIndex = 1;
            /// <summary>0 rotation ZYX, 1 rotation XYZ, 2 rotation axis.</summary>
            public int rotationStyleIndex = 0;
            /// <summary>How many of the named unit one scene unit is, as typed.</summary>
            public string meterValue = "100";
            /// <summary>0 centimeter, 1 meter, 2 inch, 3 foot.</summary>
            public int meterNameIndex = 0;
            /// <summary>Faces written as polylist rather than triangles.</summary>
            public bool polylist = true;
            /// <summary>0 animation keys keep their scale, 1 scale baked into the keys.</summary>
            public int animationScalingStyleIndex = 0;
        }

        public ColladaExportForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            if (custInfo == null)
            {
                custInfo = new CustInfo();
            }
            this.cmbxUpAxis.SelectedIndex = custInfo.upAxisIndex;
            this.cmbxRotationStyle.SelectedIndex = custInfo.rotationStyleIndex;
            this.txtUnit.Text = custInfo.meterValue;
            this.cmbxUnitName.SelectedIndex = custInfo.meterNameIndex;
            this.cbxPolylist.Checked = custInfo.polylist;
            this.cmbxAnimationScaling.SelectedIndex = custInfo.animationScalingStyleIndex;
        }

        private void txtUnit_KeyPress(object sender, KeyPressEventArgs e)
        {
            My3DUtil.HandleKeyInputForSingledotDigitTextBox(this.txtUnit, e, 6, 4, false);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            CustInfo info = new CustInfo();
            info.upAxisIndex = this.cmbxUpAxis.SelectedIndex;
            info.rotationStyleIndex = this.cmbxRotationStyle.SelectedIndex;
            info.meterValue = this.txtUnit.Text.Trim().Length > 0 ? this.txtUnit.Text.Trim() : custInfo.meterValue;
            info.meterNameIndex = this.cmbxUnitName.SelectedIndex;
            info.polylist = this.cbxPolylist.Checked;
            info.animationScalingStyleIndex = this.cmbxAnimationScaling.SelectedIndex;
            custInfo = info;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
