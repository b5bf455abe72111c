using System;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// A tree view that tells whether a node label is being edited, so mouse-move focusing does
    /// not take the focus away from the label editor.
    /// </summary>
    public class MyTreeView : TreeView
    {
        public bool isEditing = false;

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            base.OnBeforeLabelEdit(e);
            this.isEditing = !e.CancelEdit;
        }

        protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
        {
            this.isEditing = false;
            base.OnAfterLabelEdit(e);
        }
    }
}
