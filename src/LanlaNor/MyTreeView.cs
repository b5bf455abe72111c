using System;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// A tree view that tells whether a node label is being edited, so mouse-move focusing does
    /// not take the focus away from the label editor, and marks checked nodes in the tree node
    /// check colour.
    /// </summary>
    public class MyTreeView : TreeView
    {
        public bool isEditing = false;

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            e.Node.BackColor = e.Node.Checked ? GraphicForm.FormColorScheme.TreeNodeCheckColor : System.Drawing.Color.Empty;
            base.OnAfterCheck(e);
        }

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
