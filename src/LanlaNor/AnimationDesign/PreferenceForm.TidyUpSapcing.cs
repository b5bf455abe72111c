using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm
    {
        // The tab pages already tinted by tp_Paint.
        private ArrayList paintedTps = new ArrayList();

        /// <summary>A click on the form's background takes the focus off the value fields, which commits them.</summary>
        private void PreferenceForm_MouseDown(object sender, MouseEventArgs e)
        {
            this.ActiveControl = null;
        }

        // Layout passes of the tab pages for the GUI scale.
        private void TidyUpSapcing_General() { TidyUpSapcing(this.tpGeneral); }
        private void TidyUpSapcing_GUIScale() { TidyUpSapcing(this.tabPage1); }
        private void TidyUpSapcing_Colors() { TidyUpSapcing(this.tpColor); }
        private void TidyUpSapcing_KeyStroke() { TidyUpSapcing(this.tpKeyStroke); }
        private void TidyUpSapcing_Grid() { TidyUpSapcing(this.tpGrid); }

        /// <summary>
        /// Respaces the columns of check boxes and radio buttons of the container and of the group
        /// boxes and panels in it: in a column (controls at the same X), each run of rows placed
        /// one step apart in the designer (its smallest step) keeps that step from its first row.
        /// </summary>
        private static void TidyUpSapcing(Control container)
        {
            if (container == null)
            {
                return;
            }
            Hashtable columns = new Hashtable();
            foreach (Control ctrl in container.Controls)
            {
                if (ctrl is CheckBox || ctrl is RadioButton)
                {
                    ArrayList column = (ArrayList)columns[ctrl.Location.X];
                    if (column == null)
                    {
                        column = new ArrayList();
                        columns[ctrl.Location.X] = column;
                    }
                    column.Add(ctrl);
                }
                else if (ctrl is GroupBox || ctrl is Panel)
                {
                    TidyUpSapcing(ctrl);
                }
            }
            foreach (ArrayList column in columns.Values)
            {
                if (column.Count < 2)
                {
                    continue;
                }
                Control[] ctrls = (Control[])column.ToArray(typeof(Control));
                System.Array.Sort(ctrls, delegate (Control a, Control b) { return a.Location.Y.CompareTo(b.Location.Y); });
                int stride = int.MaxValue;
                for (int i = 1; i < ctrls.Length; i++)
                {
                    int gap = ctrls[i].Location.Y - ctrls[i - 1].Location.Y;
                    if (gap > 0 && gap < stride)
                    {
                        stride = gap;
                    }
                }
                if (stride == int.MaxValue)
                {
                    continue;
                }
                // Runs of rows one step apart are respaced; larger gaps between runs are kept.
                ArrayList run = new ArrayList();
                for (int i = 0; i <= ctrls.Length; i++)
                {
                    if (i < ctrls.Length && (run.Count == 0 || ctrls[i].Location.Y - ((Control)run[run.Count - 1]).Location.Y <= stride + 1))
                    {
                        run.Add(ctrls[i]);
                        continue;
                    }
                    if (run.Count > 1)
                    {
                        GraphicForm.SpacingCtrolsVertically(stride, (Control[])run.ToArray(typeof(Control)));
                    }
                    run.Clear();
                    if (i < ctrls.Length)
                    {
                        run.Add(ctrls[i]);
                    }
                }
            }
        }
    }
}
