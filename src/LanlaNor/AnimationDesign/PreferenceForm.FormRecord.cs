namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm
    {
        /// <summary>
        /// Where the dialog stood when it was last closed: location, size, window state and the
        /// selected tab page (-1 when none was recorded).
        /// </summary>
        private class FormRecord
        {
            public System.Drawing.Point location;
            public System.Drawing.Size size;
            public System.Windows.Forms.FormWindowState windowState;
            public int tpIndexPrev = -1;
        }
    }
}
