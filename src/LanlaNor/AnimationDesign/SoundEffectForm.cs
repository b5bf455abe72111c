/*
 * Edits the list of effect names held by a character's bone action or, when no character is given,
 * by the sound manager's background entries. The two private properties EffectInfos and Buffer
 * pick their owner by the same checks, so both follow the current character and its boneAction.
 * The constructor ticks the names already in the list, and Play and Stop act on the existing
 * buffer directly. OK rewrites the list in place and swaps in a new buffer built by the sound
 * manager.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using LanlaNor;
using SlimDX.DirectSound;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Chooses the sound effects of one character's recorded sound (its action's effectInfos), or
    /// of the background sound when no character is given. The sound can be previewed; OK stores
    /// the chosen effect names and rebuilds the sound buffer so it carries them.
    /// </summary>
    public class SoundEffectForm : LanlaNor.FrontOperationForm
    {
        /// <summary>The effects a DirectSound buffer offers, by name.</summary>
        public static readonly string[] EffectNames = new string[] {
            "Chorus", "Compressor", "Distortion", "Echo", "Flanger", "Gargle", "I3DL2Reverb", "ParamEq", "WavesReverb" };

        private System.Windows.Forms.Label lblTarget;
        private System.Windows.Forms.CheckedListBox clbEffects;
        private System.Windows.Forms.Button btnPlay;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Null means the background sound is edited; every lookup below branches on this.
        /// </summary>
        private Character character;

        /// <summary>
        /// Builds only the layout: no effect names are added and character stays null.
        /// </summary>
        public SoundEffectForm()
        {
            InitializeComponent();
        }

        public SoundEffectForm(AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm, Character character)
            : base(graphicWindow, parentForm)
        {
            InitializeComponent();
            this.character = character;
            this.lblTarget.Text = "Sound of: " + ((character != null) ? character.characterName : "Background");
            // Read once. A name is ticked only when the stored list holds that exact string; a
            // null list, such as a character without a boneAction, ticks nothing.
            ArrayList effectInfos = EffectInfos;
            for (int i = 0; i < EffectNames.Length; i++)
            {
                this.clbEffects.Items.Add(EffectNames[i], effectInfos != null && effectInfos.Contains(EffectNames[i]));
            }
            // Both buttons are disabled when there is no buffer yet; Play and Stop also check for
            // null themselves.
            this.btnPlay.Enabled = this.btnStop.Enabled = (Buffer != null);
        }

        /// <summary>The effect list edited: the character's action's, or the background's.</summary>
        private ArrayList EffectInfos
        {
            get
            {
                // A character without a boneAction yields null instead of falling back to the
                // background list.
                if (character != null) return (character.boneAction != null) ? character.boneAction.effectInfos : null;
                return (graphicWindow.soundManager != null) ? graphicWindow.soundManager.effectInfosBackGround : null;
            }
        }

        private SecondarySoundBuffer Buffer
        {
            get
            {
                if (character != null) return (character.boneAction != null) ? character.boneAction.secondaryBuffer : null;
                return (graphicWindow.soundManager != null) ? graphicWindow.soundManager.secondaryBufferBackGround : null;
            }
        }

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
        private void InitializeComponent()
        {
            this.lblTarget = new System.Windows.Forms.Label();
            this.clbEffects = new System.Windows.Forms.CheckedListBox();
            this.btnPlay = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTarget
            // 
            this.lblTarget.Location = new System.Drawing.Point(8, 8);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(264, 16);
            this.lblTarget.TabIndex = 0;
            // 
            // clbEffects
            // 
            this.clbEffects.CheckOnClick = true;
            this.clbEffects.Location = new System.Drawing.Point(8, 28);
            this.clbEffects.Name = "clbEffects";
            this.clbEffects.Size = new System.Drawing.Size(180, 154);
            this.clbEffects.TabIndex = 1;
            // 
            // btnPlay
            // 
            this.btnPlay.Location = new System.Drawing.Point(196, 28);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.Size = new System.Drawing.Size(76, 23);
            this.btnPlay.TabIndex = 2;
            this.btnPlay.Text = "Play";
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(196, 56);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(76, 23);
            this.btnStop.TabIndex = 3;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(116, 192);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 192);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // SoundEffectForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 224);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.clbEffects);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SoundEffectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sound Effects";
            this.ResumeLayout(false);
        }
        #endregion

        private void btnPlay_Click(object sender, System.EventArgs e)
        {
            SecondarySoundBuffer buffer = Buffer;
            if (buffer == null) return;
            // Stopping and rewinding to 0 makes Play restart from the beginning instead of
            // resuming; PlayFlags.None plays once rather than looping.
            buffer.Stop();
            buffer.CurrentPlayPosition = 0;
            buffer.Play(0, PlayFlags.None);
        }

        private void btnStop_Click(object sender, System.EventArgs e)
        {
            SecondarySoundBuffer buffer = Buffer;
            if (buffer != null) buffer.Stop();
        }

        /// <summary>
        /// Stores the checked effects, in the list's order, and recreates the sound buffer from the
        /// working sound file so the new effect set applies.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Playback stops first so the buffer that may be disposed below is not playing.
            btnStop_Click(null, null);
            ArrayList effectInfos = EffectInfos;
            if (effectInfos != null)
            {
                // Refilled in place, so the owner keeps the same ArrayList. CheckedItems follows
                // list order: ticking Echo, then Chorus, stores Chorus, Echo.
                effectInfos.Clear();
                foreach (object item in this.clbEffects.CheckedItems) effectInfos.Add((string)item);
                BaseSoundManager soundManager = graphicWindow.soundManager;
                SecondarySoundBuffer buffer = soundManager.CreateSoundBuffer(character, (character != null) ? character.boneAction : null);
                // When no buffer comes back, the old buffer stays in place, but the effect list
                // has already been changed.
                if (buffer != null)
                {
                    // Read before the new buffer is stored, because Buffer reads the very field
                    // overwritten next.
                    SecondarySoundBuffer old = Buffer;
                    if (character != null) character.boneAction.secondaryBuffer = buffer;
                    else soundManager.secondaryBufferBackGround = buffer;
                    // Disposed only when a different object came back, so a buffer returned again
                    // is not disposed while in use.
                    if (old != null && old != buffer) old.Dispose();
                }
            }
            // Set whether or not a list existed; on a form shown with ShowDialog, setting
            // DialogResult also closes it.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
