/*
 * Lists the sound recorded for each character in the animation graphic window and for the
 * background, with its file size, a mute checkbox and the recording speed. The rows are built from
 * the window's character collection and sound manager. The Close button writes the checkboxes back
 * as mute flags. The other buttons either empty the selected row's sound file and rebuild the
 * list, or open the sound effect dialog for that row. Rows are matched back to characters by the
 * trimmed name text in column 1, and any row that matches no character is treated as the
 * background.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
     public class SoundFileSizeForm : LanlaNor.FrontOperationForm
    {
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSoundSetting;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SoundFileSizeForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        /// <summary>
        /// Used when the form is opened from the graphic window. The base constructor stores the
        /// window, which the handlers below reach through the inherited graphicWindow field.
        /// </summary>
        public SoundFileSizeForm(AnimationDesignGraphicWindow graphicWindow
            , FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
            //
            // Required for Windows Form Designer support
            //


            InitializeComponent();

            #region MOVABLE LISTVIEW

            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.LabelEdit = false;
            this.listView1.AllowColumnReorder = false;
            this.listView1.CheckBoxes = true;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = false;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.MultiSelect = false;

            this.listView1.Columns.Add("Mute", 40, HorizontalAlignment.Left);
            this.listView1.Columns.Add("Object Name", 250, HorizontalAlignment.Left);
            this.listView1.Columns.Add("Sound File Size", 100, HorizontalAlignment.Right);
            // A width of -2 makes the last column size itself to its header and fill the remaining
            // width.
            this.listView1.Columns.Add("Speed On Recording", -2, HorizontalAlignment.Center);


            CreateMyListViewItems(graphicWindow);

            // Row 0 is selected only when the list holds at least one row.
            if (this.listView1.Items.Count > 0)
            {
                this.listView1.Items[0].Selected = true;
            }


            #endregion MOVABLE LISTVIEW
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new System.Windows.Forms.ListView();
            this.button1 = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSoundSetting = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BackColor = System.Drawing.Color.DarkGray;
            this.listView1.ForeColor = System.Drawing.Color.Blue;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(8, 8);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(520, 248);
            this.listView1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new System.Drawing.Point(232, 264);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Close";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(24, 264);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(136, 23);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "Empty Selected File";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSoundSetting
            // 
            this.btnSoundSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSoundSetting.Location = new System.Drawing.Point(376, 264);
            this.btnSoundSetting.Name = "btnSoundSetting";
            this.btnSoundSetting.Size = new System.Drawing.Size(136, 23);
            this.btnSoundSetting.TabIndex = 3;
            this.btnSoundSetting.Text = "Sound Settings";
            this.btnSoundSetting.Click += new System.EventHandler(this.btnSoundSetting_Click);
            // 
            // SoundFileSizeForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(538, 296);
            this.ControlBox = false;
            this.Controls.Add(this.btnSoundSetting);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listView1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundFileSizeForm";
            this.Text = "Edit Sound";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SoundFileSizeForm_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        private void CreateMyListViewItems(AnimationDesignGraphicWindow graphicWindow)
        {
            this.listView1.Items.Clear();

            // This adds one row per contained character, in collection order, then the
            // background's row. The list is cleared first, so calling it again after a deletion
            // rebuilds the rows rather than duplicating them.
            foreach (Character ch in graphicWindow.containedCharacters)
            {
                // Sizes come from the base field's sound manager, while the characters come from
                // the parameter; callers pass the same window, so both agree.
                this.CreateListViewItem(ch , this.graphicWindow.soundManager.GetSoundFileSize(ch.characterName));
            }
            // A null character asks the sound manager for the background's file size and produces
            // the "Back Ground" row.
            this.CreateListViewItem(null, this.graphicWindow.soundManager.GetSoundFileSize(null));
        }


        /// <summary>
        /// Builds one row: an empty mute cell, the object name, the formatted size and, only when a
        /// sound exists, the recording speed. Column indexes 1 and 2 are relied on by every
        /// handler.
        /// </summary>
        private void CreateListViewItem(Character character , long fileSize)
        {
            string backGround = "Back Ground";
            string objName;

            if (character != null)
            {
                objName = character.characterName;
            }
            else
            {
                objName = backGround;
            }

            ListViewItem lvItem = new ListViewItem(System.String.Empty);
            lvItem.SubItems.Add(objName);

            string fileSizeText = System.String.Empty;
            // Sizes use decimal units of 1000. For example, 512 gives "512.00   B", 1500 gives
            // "1.50   KB" and 2500000 gives "2.50   MB". Zero leaves the cell empty, which later
            // code reads as "no sound".
            if (fileSize == 0)
            {
                fileSizeText = System.String.Empty;
            }
            else if (fileSize < 1000)
            {
                fileSizeText = fileSize.ToString("N2") + "   B";
            }
            else if (fileSize < 1000000)
            {
                float smallSize = (float)fileSize / (float)1000;
                fileSizeText = smallSize.ToString("N2") + "   KB";
            }
            else
            {
                float largeSize = fileSize / (float)1000000;
                fileSizeText = largeSize.ToString("N2") + "   MB";
            }

            // Colour bands: no sound is black, up to 100000 is green, above that is yellow, and
            // above 200000 is red. So 150000 shows as yellow "150.00   KB".
            if (fileSize == 0)
            {
                lvItem.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                lvItem.ForeColor = Color.Green;
                if (fileSize > 100000)
                {
                    lvItem.ForeColor = Color.Yellow;
                }
                if (fileSize > 200000)
                {
                    lvItem.ForeColor = Color.Red;
                }
            }
            
            lvItem.SubItems.Add(fileSizeText);

            // Rows without a sound keep only three subitems and stay unchecked, so they have no
            // speed text and can never be muted from this form.
            if (lvItem.SubItems[2].Text != string.Empty)
            {
                if (character != null)
                {
                    lvItem.Checked = character.boneAction.muted;
                    float seconds = character.boneAction.secondsPerTimeScaleOnRecording;
                    lvItem.SubItems.Add(
                        ((AnimationDesignGraphicWindow)graphicWindow).GetAnimationSpeedIndicationFromSeconsPerScale(seconds).ToString("F2"));
                }
                else
                {
                    lvItem.Checked = graphicWindow.soundManager.mutedBackGround;
                    float seconds = graphicWindow.soundManager.secondsPerTimeScaleOnRecordingBackGround;
                    lvItem.SubItems.Add(
                        ((AnimationDesignGraphicWindow)graphicWindow).GetAnimationSpeedIndicationFromSeconsPerScale(seconds).ToString("F2"));
                }
            }


            this.listView1.Items.Add(lvItem);
        }




        /// <summary>
        /// Applies the mute choices and closes. Every mute flag is cleared first, so unchecking a
        /// row unmutes it; then each checked row is muted.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {

            foreach (Character ch in ((AnimationDesignGraphicWindow)graphicWindow).containedCharacters)
            {
                ch.boneAction.muted = false;
            }
            graphicWindow.soundManager.mutedBackGround = false;


            foreach (ListViewItem lvi in listView1.CheckedItems)
            {
                Character targetCh = null;

                foreach (Character ch in ((AnimationDesignGraphicWindow)graphicWindow).containedCharacters)
                {
                    // If several characters share a name, the last one in the collection is the
                    // one muted.
                    if (ch.characterName == lvi.SubItems[1].Text.Trim())
                    {
                        targetCh = ch;
                    }
                }


                if (targetCh != null)
                {
                    targetCh.boneAction.muted = true;
                }
                else
                {
                    // A checked row that names no character can only be the background row.
                    graphicWindow.soundManager.mutedBackGround = true;
                }

            }
            this.Close();
        }

        /// <summary>
        /// Empties the sound file of the selected row after the user confirms. MultiSelect is off,
        /// so the loop sees at most one row.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                // Rendering is allowed while the confirmation box is open, and is switched off
                // again on both the Yes and No paths.
                this.CanRenderAllTime = true;

                if (DialogResult.Yes == MessageBox.Show(
                    "Are you sure you want to delete the selected sound files?"
                    , ""
                    , MessageBoxButtons.YesNo)
                    )
                {
                    this.CanRenderAllTime = false;
                    Character targetCh = null;
                    foreach (ListViewItem lvi in listView1.SelectedItems)
                    {
                        foreach (Character ch in ((AnimationDesignGraphicWindow)graphicWindow).containedCharacters)
                        {
                            if (lvi.SubItems[1].Text.Trim() == ch.characterName)
                            {
                                targetCh = ch;
                                break;
                            }
                        }
                    }
                    // targetCh stays null for the background row, so null here means the
                    // background's sound.
                    graphicWindow.soundManager.DeleteSoundFileInSoundTempFolder(targetCh);
                    // Rebuilding clears all rows, so no row is selected afterwards; any unsaved
                    // checkbox changes are redrawn from the stored mute flags.
                    this.CreateMyListViewItems((AnimationDesignGraphicWindow)graphicWindow);
                }
                this.CanRenderAllTime = false;
                this.UpdateScene();
            }
        }

        private void btnSoundSetting_Click(object sender, System.EventArgs e)
        {
            // Opens the sound effect dialog only for a row that has a recorded size. As in the
            // delete handler, a null target stands for the background.
            if (listView1.SelectedItems.Count == 1)
            {
                if (listView1.SelectedItems[0].SubItems[2].Text != string.Empty)
                {
                    Character targetCh = null;

                    foreach (Character ch in ((AnimationDesignGraphicWindow)graphicWindow).containedCharacters)
                    {
                        if (ch.characterName == listView1.SelectedItems[0].SubItems[1].Text.Trim())
                        {
                            targetCh = ch;
                        }
                    }


                   SoundEffectForm form = new SoundEffectForm(
                       (AnimationDesignGraphicWindow)graphicWindow
                       , this
                       , targetCh);
                    // The dialog is shown through the graphic window, and the scene is refreshed
                    // after it returns.
                    graphicWindow.ShowDialog(form);
                    this.UpdateScene();
                }
            }

        }

        private void SoundFileSizeForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if(e.KeyCode == Keys.Escape)
            {
                // When the form is shown modally, setting DialogResult closes it. This path skips
                // the Close button's mute write-back, so checkbox changes are discarded.
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

    }
}
