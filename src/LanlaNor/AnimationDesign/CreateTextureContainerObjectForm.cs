/*
 * Lets the user pick image files and decodes each into a 64-pixel thumbnail and an alpha flag. For
 * each image it keeps the raw bytes, file name, alpha flag, thumbnail and an editable skin name in
 * five parallel lists, whose index matches the list view item's. Add, Remove and label edits all
 * work on the same index, so the lists stay aligned. OK closes with DialogResult.OK only when
 * there is at least one texture and a name, and, for a new object, no same-named row in the group;
 * callers then read the public lists and GenericName.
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
    /// Creates a texture container object in the library from image files, or adds textures to an
    /// existing one (dsCharacter set): the object's name, and per image its file bytes, file name,
    /// alpha state, thumbnail and skin name. A new name must not be taken in its group.
    /// </summary>
    public class CreateTextureContainerObjectForm : FrontOperationForm
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.ListView lvTextures;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

        private const int ThumbnailSize = 64;
        /// <summary>
        /// Element i of each of these five lists describes the same texture, which is also list
        /// view item i, so any change must touch all five at that index.
        /// </summary>
        public ArrayList arFileBytes = new ArrayList();
        public ArrayList arFileNames = new ArrayList();
        public ArrayList arAlphaStates = new ArrayList();
        public ArrayList arBitmaps = new ArrayList();
        public ArrayList arSkinNames = new ArrayList();
        /// <summary>The object's individual data set when textures are added to it, else null.</summary>
        public DataSet dsCharacter = null;
        private DataSet dsCharacterList;
        private string studioName;
        private string projectName;
        private string groupName;

        public CreateTextureContainerObjectForm(DataSet dsCharacterList, string studioName, string projectName, string groupName, SlimDX.Direct3D9.Device device, Character character, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            this.dsCharacterList = dsCharacterList;
            this.studioName = studioName;
            this.projectName = projectName;
            this.groupName = groupName;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // InitializeComponent gives OK the result OK, which would close the form on any click;
            // clearing it lets btnOK_Click check the input first and set the result itself.
            this.btnOK.DialogResult = DialogResult.None;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.lvTextures.AfterLabelEdit += new LabelEditEventHandler(this.lvTextures_AfterLabelEdit);
        }

        public string GenericName
        {
            // The text is trimmed, so a name of only spaces counts as empty in btnAdd_Click and
            // btnOK_Click.
            get { return this.txtName.Text.Trim(); }
            set { this.txtName.Text = value; }
        }

        /// <summary>The skin name of the first texture.</summary>
        public string SkinName
        {
            get { return this.arSkinNames.Count > 0 ? (string)this.arSkinNames[0] : string.Empty; }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Image files (*.png;*.jpg;*.bmp;*.tga;*.dds)|*.png;*.jpg;*.jpeg;*.bmp;*.tga;*.dds|All files (*.*)|*.*";
                dialog.Multiselect = true;
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                foreach (string file in dialog.FileNames)
                {
                    try
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        Bitmap thumb;
                        bool hasAlpha;
                        using (MemoryStream ms = new MemoryStream(bytes))
                        using (Image img = Image.FromStream(ms))
                        {
                            hasAlpha = Image.IsAlphaPixelFormat(img.PixelFormat);
                            // Stretches the image to 64 by 64 without keeping its aspect ratio, so
                            // a 256 by 128 image is squashed horizontally. The thumbnail is a new
                            // bitmap and stays usable after img and the stream are disposed.
                            thumb = new Bitmap(img, ThumbnailSize, ThumbnailSize);
                        }
                        string skinName = Path.GetFileNameWithoutExtension(file);
                        // The adds come only after the image has decoded, so a file that fails to
                        // read or decode adds nothing to any list.
                        this.arFileBytes.Add(bytes);
                        this.arFileNames.Add(Path.GetFileName(file));
                        this.arAlphaStates.Add(hasAlpha);
                        this.arBitmaps.Add(thumb);
                        this.arSkinNames.Add(skinName);
                        this.lvTextures.Items.Add(skinName);
                        // The first texture names the object only while the name box is empty;
                        // later adds keep a typed name.
                        if (this.GenericName.Length == 0)
                        {
                            this.GenericName = skinName;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed file is reported and skipped, and the remaining selected files
                        // are still processed.
                        MessageBox.Show(this, "The file " + Path.GetFileName(file) + " could not be read as an image.\r\n" + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (this.lvTextures.SelectedIndices.Count == 0)
            {
                return;
            }
            // MultiSelect is off, so at most one item can be selected.
            int i = this.lvTextures.SelectedIndices[0];
            this.lvTextures.Items.RemoveAt(i);
            foreach (ArrayList list in new ArrayList[] { this.arFileBytes, this.arFileNames, this.arAlphaStates, this.arBitmaps, this.arSkinNames })
            {
                list.RemoveAt(i);
            }
        }

        private void lvTextures_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label == null || e.Label.Trim().Length == 0)
            {
                // Cancelling keeps the previous label, so the item and arSkinNames still agree. An
                // accepted label is stored trimmed, while the item shows it as typed.
                e.CancelEdit = true;
                return;
            }
            this.arSkinNames[e.Item] = e.Label.Trim();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.arFileBytes.Count == 0 || this.GenericName.Length == 0)
            {
                // With no textures or no name, the click does nothing and the form stays open
                // without a message.
                return;
            }
            // The name-clash check runs only for a new object (dsCharacter null); adding textures
            // to an existing object skips it.
            if (this.dsCharacter == null && this.dsCharacterList != null && this.dsCharacterList.Tables["CharacterTable"] != null)
            {
                foreach (DataRow row in this.dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    // Studio, project and group must match exactly, but the name match ignores
                    // case: "Rock" clashes with an existing "rock" in the same group.
                    if ((row["StudioName"] as string) == this.studioName && (row["ProjectName"] as string) == this.projectName
                        && (row["GroupName"] as string) == this.groupName && string.Equals(row["Name"] as string, this.GenericName, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show(this, "An object named \"" + this.GenericName + "\" already exists in this group.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// Runs first in the constructor, which then replaces the DialogResult that btnOK gets
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lvTextures = new System.Windows.Forms.ListView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lblName.Location = new System.Drawing.Point(12, 12);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(60, 18);
            this.lblName.Text = "Name";
            this.txtName.Location = new System.Drawing.Point(76, 12);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(280, 20);
            this.lvTextures.Location = new System.Drawing.Point(12, 38);
            this.lvTextures.Name = "lvTextures";
            this.lvTextures.Size = new System.Drawing.Size(344, 160);
            this.lvTextures.HideSelection = false;
            this.lvTextures.LabelEdit = true;
            this.lvTextures.MultiSelect = false;
            this.lvTextures.View = System.Windows.Forms.View.List;
            this.btnAdd.Location = new System.Drawing.Point(12, 204);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 24);
            this.btnAdd.Text = "Add...";
            this.btnRemove.Location = new System.Drawing.Point(108, 204);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(90, 24);
            this.btnRemove.Text = "Remove";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(276, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 26);
            this.btnCancel.Text = "Cancel";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(190, 238);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 26);
            this.btnOK.Text = "OK";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(368, 276);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lvTextures);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateTextureContainerObjectForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Texture Container";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
