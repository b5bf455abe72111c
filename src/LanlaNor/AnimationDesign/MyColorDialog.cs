using System;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The colour dialog of the designer. All instances share one set of custom colours, which is
    /// saved to and restored from the user settings, and the dialog is owned by the graphic
    /// window's form.
    /// </summary>
    public class MyColorDialog : ColorDialog
    {
        private static int[] SharedCustomColors = new int[16];
        private const string CustomColorTableName = "MyColorDialogCustomColors";
        private BaseGraphicWindow graphicWindow;

        public MyColorDialog(BaseGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
        }

        /// <summary>
        /// Shows the dialog with the shared custom colours; custom colours edited in it are kept
        /// for the next dialog even when it is cancelled.
        /// </summary>
        public DialogResult ShowMyDialog()
        {
            this.CustomColors = SharedCustomColors;
            // The graphic window shows it so rendering and key state are handled as for its other
            // dialogs.
            DialogResult result = this.graphicWindow != null ? this.graphicWindow.ShowDialog(this) : this.ShowDialog();
            SharedCustomColors = this.CustomColors;
            return result;
        }

        /// <summary>
        /// Adds a table of the shared custom colours, one row per colour, to the settings data set.
        /// </summary>
        public static void SaveCustomColors(DataSet ds)
        {
            if (ds.Tables.Contains(CustomColorTableName))
            {
                ds.Tables.Remove(CustomColorTableName);
            }
            DataTable dt = new DataTable(CustomColorTableName);
            dt.Columns.Add(new DataColumn("Color", typeof(int)));
            foreach (int color in SharedCustomColors)
            {
                DataRow row = dt.NewRow();
                row["Color"] = color;
                dt.Rows.Add(row);
            }
            ds.Tables.Add(dt);
        }

        /// <summary>
        /// Restores the shared custom colours from the settings data set; a missing table keeps
        /// the current ones.
        /// </summary>
        public static void ApplyCustomColors(DataSet ds)
        {
            DataTable dt = ds.Tables[CustomColorTableName];
            if (dt == null || dt.Columns["Color"] == null)
            {
                return;
            }
            int[] colors = new int[16];
            for (int i = 0; i < dt.Rows.Count && i < colors.Length; i++)
            {
                object value = dt.Rows[i]["Color"];
                if (value is int)
                {
                    colors[i] = (int)value;
                }
            }
            SharedCustomColors = colors;
        }
    }
}
