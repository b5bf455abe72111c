/*
 * Builds a read-only tree for one character at one time scale reading. Under the character's name,
 * "Attached to" lists what it depends on, recursively upward, and "Attached objects" lists
 * characters that depend on it, recursively downward. Both walks keep a path list of the
 * characters on the branch being built. A character already on that path is still listed but not
 * expanded, which stops a cycle from recursing forever.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shows, for one object at one time scale reading, the objects it is attached to (and
    /// what those are attached to) and the objects attached to it, as a tree.
    /// </summary>
    public class ObjectAttachingDiagram : FrontOperationForm
    {
        private System.Windows.Forms.TreeView tvwAttaching;
        private System.Windows.Forms.Button btnClose;

        private ArrayList characters;
        private int timeScaleReading;

        public ObjectAttachingDiagram(Character character, int timeScaleReading, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            // The cast throws if the window is not an AbstractGraphicWindow.
            this.characters = ((AbstractGraphicWindow)graphicWindow).containedCharacters;
            this.timeScaleReading = timeScaleReading;
            this.Text = "Object Attaching Info (frame " + timeScaleReading + ")";
            // A null character leaves a single message node, and neither branch is built.
            if (character == null)
            {
                this.tvwAttaching.Nodes.Add("No object is selected.");
                return;
            }

            TreeNode root = this.tvwAttaching.Nodes.Add(character.characterName);
            TreeNode parents = root.Nodes.Add("Attached to");
            // Each walk gets its own empty path, so the parent search and the child search do not
            // see each other's entries.
            this.AddParents(parents, character, new ArrayList());
            TreeNode children = root.Nodes.Add("Attached objects");
            this.AddChildren(children, character, new ArrayList());
            // This runs after both branches are filled, so every node is open when the dialog
            // shows.
            this.tvwAttaching.ExpandAll();
        }

        /// <summary>Adds the objects character is attached to, each with its own parents below it.</summary>
        private void AddParents(TreeNode node, Character character, ArrayList path)
        {
            path.Add(character);
            foreach (Character parent in character.GetCharactersDependedOn(this.timeScaleReading))
            {
                // An object already on the path closes a loop; it is listed but not followed.
                TreeNode parentNode = node.Nodes.Add(parent.characterName);
                if (!path.Contains(parent))
                {
                    this.AddParents(parentNode, parent, path);
                }
            }
            // The character is on the path only while its own subtree is built. Removing it
            // afterwards lets it appear again, expanded, under another branch: if A and B both
            // depend on C, then C is expanded under each of them.
            path.Remove(character);
        }

        /// <summary>Adds the objects attached directly to character, each with its own attached objects below it.</summary>
        private void AddChildren(TreeNode node, Character character, ArrayList path)
        {
            path.Add(character);
            // Children are found by scanning every character and testing its dependency list at
            // this reading, so each level costs one pass over all characters.
            foreach (Character other in this.characters)
            {
                // Skipping the character itself keeps a self-dependency from showing up as its own
                // child.
                if (other == character || !other.GetCharactersDependedOn(this.timeScaleReading).Contains(character))
                {
                    continue;
                }
                TreeNode childNode = node.Nodes.Add(other.characterName);
                if (!path.Contains(other))
                {
                    this.AddChildren(childNode, other, path);
                }
            }
            path.Remove(character);
        }

        private void InitializeComponent()
        {
            this.tvwAttaching = new System.Windows.Forms.TreeView();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.tvwAttaching.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tvwAttaching.Location = new System.Drawing.Point(12, 12);
            this.tvwAttaching.Name = "tvwAttaching";
            this.tvwAttaching.Size = new System.Drawing.Size(316, 300);
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(248, 322);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 26);
            this.btnClose.Text = "Close";
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(340, 360);
            this.Controls.Add(this.tvwAttaching);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.Name = "ObjectAttachingDiagram";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
