using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Reloads every open model explorer from the library, so an object just stored shows up;
        /// the explorer reselects the nodes named in its saved node texts.
        /// </summary>
        public void RefreshModelExplorerFor()
        {
            // A copy, because reloading may open a message box and so change the open forms.
            foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
            {
                ModelExplorerForm explorer = form as ModelExplorerForm;
                if (explorer != null && !explorer.IsDisposed)
                {
                    explorer.LoadData();
                }
            }
        }
    }
}
