using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the option panels of the modeling, StreamLine and utility tools. A panel keeps its
    /// settings in a table of its own in the settings data set, and can be moved into the tool
    /// dialog and back (Before/AfterTranferToToolDialog).
    /// </summary>
    public class ToolOptionControl : UserControl
    {
        /// <summary>The designer's component container of the panel.</summary>
        protected IContainer oy;

        public ToolOptionControl()
        {
        }

        /// <summary>A panel without settings of its own writes nothing.</summary>
        public virtual void SaveCustomSettings(DataSet ds)
        {
        }

        public virtual void LoadCustomSettings(DataSet ds)
        {
        }

        /// <summary>Layout is held while the panel moves into the tool dialog.</summary>
        public virtual void BeforeTranferToToolDialog()
        {
            this.SuspendLayout();
        }

        public virtual void AfterTranferToToolDialog()
        {
            this.ResumeLayout(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.oy != null)
            {
                this.oy.Dispose();
                this.oy = null;
            }
            base.Dispose(disposing);
        }
    }
}
