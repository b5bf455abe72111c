/*
 * Lets the user pick one texture mesh from the container objects in the character library. The
 * Load handler reads the character list and keeps only rows flagged as texture containers. It
 * builds a studio, project and group tree whose leaves carry their DataRow in Tag. Selecting a
 * leaf loads that container's mesh table into a column of buttons in panel1. Clicking a button
 * copies the IDs and names into the public selected fields, highlights the button, shows a preview
 * and enables OK. selectedCharacterRow is what carries the chosen container from the tree handler
 * to the button handler.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Picks a texture from the texture container objects of the library. The tree lists the
    /// containers by studio, project and group; choosing one lists its textures, and choosing a
    /// texture shows it. After OK the selectedCharacter* and selectedMesh* fields name the pick.
    /// </summary>
    public partial class TextureFetchForm : FrontOperationForm
    {
        public int selectedCharacterID = -1;
        /// <summary>
        /// Goes back to -1 on every tree selection, while selectedCharacterID keeps its last value
        /// until a mesh button is clicked.
        /// </summary>
        public int selectedMeshID = -1;
        public string selectedCharacterGuid;
        public string selectedCharacterStudioName;
        public string selectedCharacterProjectName;
        public string selectedCharacterGroupName;
        public string selectedCharacterCharacterName;
        public string selectedCharacterMeshName;

        /// <summary>
        /// Used only to preselect a mesh button, by matching meshGuid; it may be null.
        /// </summary>
        protected TextureContainerCharacter.TexturePack txPackInUse;
        /// <summary>
        /// Used only to preselect a tree leaf, by matching characterGuid; it may be null.
        /// </summary>
        protected TextureContainerCharacter textureContainerCharacter;
        /// <summary>
        /// btnMesh_Click reads this row, so the buttons it handles must be the ones built for this
        /// same row.
        /// </summary>
        private DataRow selectedCharacterRow;

        public TextureFetchForm()
        {
            this.InitializeComponent();
        }

        public TextureFetchForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, TextureContainerCharacter.TexturePack txPackInUse, TextureContainerCharacter textureContainerCharacter)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.txPackInUse = txPackInUse;
            this.textureContainerCharacter = textureContainerCharacter;
            // Only this constructor hooks Load, so a form made with the parameterless constructor
            // never fills its tree.
            this.Load += new EventHandler(this.TextureFetchForm_Load);
        }

        /// <summary>
        /// Lists the texture containers of the library, grouped studio > project > group, and
        /// selects the container (and texture) in use.
        /// </summary>
        private void TextureFetchForm_Load(object sender, EventArgs e)
        {
            this.treeViewCharacter.Nodes.Clear();
            DataSet dsCharacterList = AnimationStorer.GetCharacterListDataSet();
            // A missing data set or table leaves the tree empty, so nothing can be picked and OK
            // stays disabled.
            if (dsCharacterList == null || dsCharacterList.Tables["CharacterTable"] == null)
            {
                return;
            }
            TreeNode selectNode = null;
            foreach (DataRow row in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                // A flag that is not a bool, such as DBNull, is skipped just like false.
                if (!(row["IsTextureContainerObject"] is bool) || !(bool)row["IsTextureContainerObject"])
                {
                    continue;
                }
                TreeNodeCollection nodes = this.treeViewCharacter.Nodes;
                foreach (string column in new string[] { "StudioName", "ProjectName", "GroupName" })
                {
                    // A missing value becomes an empty string, so a row with no project name goes
                    // under an unnamed node at that level.
                    string text = row[column] as string ?? string.Empty;
                    TreeNode parent = null;
                    foreach (TreeNode n in nodes)
                    {
                        // Group nodes have a null Tag and leaves carry a row, so a leaf that
                        // happens to share a group's name is never reused as a parent. For
                        // example, rows (A, P, G1) and (A, P, G2) share nodes A and P, then split
                        // into G1 and G2.
                        if (n.Text == text && n.Tag == null)
                        {
                            parent = n;
                            break;
                        }
                    }
                    if (parent == null)
                    {
                        parent = nodes.Add(text);
                    }
                    nodes = parent.Nodes;
                }
                TreeNode node = nodes.Add(row["Name"] as string ?? string.Empty);
                node.Tag = row;
                // If several rows have the in-use GUID, the last one listed is selected.
                if (this.textureContainerCharacter != null && (row["GUID"] as string) == this.textureContainerCharacter.characterGuid)
                {
                    selectNode = node;
                }
            }
            if (selectNode != null)
            {
                // Setting SelectedNode raises AfterSelect, which fills panel1 and may preselect
                // the mesh in use.
                this.treeViewCharacter.SelectedNode = selectNode;
            }
        }

        /// <summary>
        /// A container node lists its textures as buttons in panel1.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.panel1.Controls.Clear();
            this.selectedCharacterRow = e.Node.Tag as DataRow;
            // Cleared so OK cannot confirm a mesh that belonged to the previously selected
            // container.
            this.selectedMeshID = -1;
            this.btnOK.Enabled = false;
            // Group nodes have no row, so selecting one leaves the panel empty and OK disabled.
            if (this.selectedCharacterRow == null)
            {
                return;
            }
            DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet((int)this.selectedCharacterRow["ID"]);
            if (dsCharacter == null || dsCharacter.Tables["CharacterMeshTable"] == null)
            {
                return;
            }
            int y = 0;
            Button selectButton = null;
            foreach (DataRow meshRow in dsCharacter.Tables["CharacterMeshTable"].Rows)
            {
                Button btn = new Button();
                btn.Text = meshRow["Description"] as string ?? string.Empty;
                btn.Tag = meshRow;
                btn.Location = new Point(0, y);
                // A 24 px height with a 26 px step leaves a 2 px gap, placing buttons at y = 0,
                // 26, 52 and so on.
                btn.Size = new Size(this.panel1.ClientSize.Width - 20, 24);
                btn.Click += new EventHandler(this.btnMesh_Click);
                this.panel1.Controls.Add(btn);
                y += 26;
                if (this.txPackInUse != null && (meshRow["GUID"] as string) == this.txPackInUse.meshGuid)
                {
                    selectButton = btn;
                }
            }
            if (selectButton != null)
            {
                // Calling the handler directly has the same effect as a user click on the
                // preselected button.
                this.btnMesh_Click(selectButton, EventArgs.Empty);
            }
        }

        private void btnMesh_Click(object sender, EventArgs e)
        {
            DataRow meshRow = (DataRow)((Button)sender).Tag;
            DataRow row = this.selectedCharacterRow;
            this.selectedCharacterID = (int)row["ID"];
            this.selectedMeshID = (int)meshRow["ID"];
            this.selectedCharacterGuid = row["GUID"] as string;
            this.selectedCharacterStudioName = row["StudioName"] as string;
            this.selectedCharacterProjectName = row["ProjectName"] as string;
            this.selectedCharacterGroupName = row["GroupName"] as string;
            this.selectedCharacterCharacterName = row["Name"] as string;
            this.selectedCharacterMeshName = meshRow["Description"] as string;
            foreach (Control c in this.panel1.Controls)
            {
                // Only the clicked button is highlighted; every other control in the panel gets
                // the default colour back.
                c.BackColor = c == sender ? Color.LightSteelBlue : SystemColors.Control;
            }
            this.ShowPreview();
            this.btnOK.Enabled = true;
        }

        /// <summary>
        /// Shows the texture image stored with the chosen mesh; a texture that cannot be read
        /// leaves the preview empty.
        /// </summary>
        private void ShowPreview()
        {
            // The old image is detached before it is disposed, so the picture box never draws a
            // disposed image.
            Image old = this.pictureBox1.Image;
            this.pictureBox1.Image = null;
            if (old != null)
            {
                old.Dispose();
            }
            try
            {
                MemoryStream texture; ArrayList names; ArrayList streams; ArrayList alphaStates;
                AnimationStorer.CharacterSourceClerk.Read(AnimationStorer.GetCharacterIndividualMeshFolderPath(this.selectedCharacterID, this.selectedMeshID), out texture, out names, out streams, out alphaStates);
                // Only the first stream is used; the other out values are read and ignored.
                if (streams != null && streams.Count > 0 && streams[0] is MemoryStream)
                {
                    // Image.FromStream needs its stream to stay open; copying into a new Bitmap
                    // removes that tie to the stream.
                    this.pictureBox1.Image = new Bitmap(Image.FromStream((MemoryStream)streams[0]));
                }
            }
            catch (Exception ex)
            {
                // Read errors are swallowed and leave the preview empty; they are shown only when
                // the static debug flag is set.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
        }
    }
}
