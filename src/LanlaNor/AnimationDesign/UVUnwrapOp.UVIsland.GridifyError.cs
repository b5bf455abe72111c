using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVIsland
        {
            /// <summary>Tells the user that the selected border loops can not be laid out as a grid.</summary>
            private void eError()
            {
                MessageBox.Show("The selection can not be gridified. Select vertices on the border of an island whose faces form a grid.",
                    "Gridify", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
