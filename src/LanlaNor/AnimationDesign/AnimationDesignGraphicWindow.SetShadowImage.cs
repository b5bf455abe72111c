using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class ViewCornerGadgetManager
        {
            // Names of gadgets 1 to 4, as labelled in the preference form.
            static readonly string[] gadgetNames = { "Best Fit", "Navigation", "Snap", "Min/Max" };

            /// <summary>
            /// Draws every gadget placed in a corner (position 0..3 = top-left, top-right,
            /// bottom-left, bottom-right; 4 = none) as a framed label; gadgets sharing a corner are
            /// stacked. Nothing is drawn while "Show Viewport Corner Gadgets" is unchecked.
            /// </summary>
            public void Rener()
            {
                AnimationDesignGraphicWindow gw = this.graphicWindow;
                if (!((AnimationDesignForm)gw.mainForm).mnuShowViewportCornerGadgets.Checked || gw.spriteFont == null)
                    return;

                int[] positions = { this.ViewCornerGadget1Position, this.ViewCornerGadget2Position, this.ViewCornerGadget3Position, this.ViewCornerGadget4Position };
                int[] stacked = new int[4];
                int width = gw.device.Viewport.Width;
                int height = gw.device.Viewport.Height;
                int margin = gw.GetViewportScaledSize(8);
                int top = gw.GetViewportScaledSize(24); // below the view type labels
                int boxHeight = gw.GetViewportScaledSize(18);
                int pad = gw.GetViewportScaledSize(4);

                for (int i = 0; i < positions.Length; i++)
                {
                    int corner = positions[i];
                    if (corner < 0 || corner > 3)
                        continue;

                    Rectangle textRect = gw.spriteFont.GetDisplayRect(gadgetNames[i]);
                    int boxWidth = textRect.Width + 2 * pad;
                    int offset = stacked[corner]++ * (boxHeight + pad);
                    int x = (corner == 0 || corner == 2) ? margin : width - margin - boxWidth;
                    int y = corner < 2 ? top + offset : height - margin - boxHeight - offset;

                    Vector2[] frame = { new Vector2(x, y), new Vector2(x + boxWidth, y), new Vector2(x + boxWidth, y + boxHeight),
                                        new Vector2(x, y + boxHeight), new Vector2(x, y) };
                    gw.line_WD1.Begin();
                    gw.line_WD1.Draw(frame, Color.Gray);
                    gw.line_WD1.End();
                    gw.spriteFont.DrawText(x + pad, y + (boxHeight - textRect.Height) / 2, Color.White, gadgetNames[i]);
                }
            }
        }

        public partial class OperationManager
        {
            /// <summary>True while a live operation is active outside playback, so its gizmo is updated and drawn.</summary>
            public bool MustUpdateAndRender
            {
                get { return this.liveOnOperationCurrent != null && !this.graphicWindow.IsPlayingAnimation; }
            }
        }

        /// <summary>
        /// The shadow texture picker of the selected object: the readings are handed back after OK,
        /// and Clear closes it with OK and the cleared flag set.
        /// </summary>
        private class ObjectShadowTextureSelectionFormDerived : ObjectShadowTextureSelectionForm
        {
            public bool cleared;

            public ObjectShadowTextureSelectionFormDerived(AnimationDesignGraphicWindow graphicWindow, BoneAction boneAction)
                : base(graphicWindow, null, boneAction.shadowTexturePack,
                       boneAction.shadowTexturePack != null ? boneAction.shadowTexturePack.container : null,
                       boneAction.shadowScale, boneAction.shadowTransparency, boneAction.isBrightenShadow)
            {
            }

            public float ShadowScale { get { return GetScaleValueFromTrackBarValue(); } }
            public int ShadowTransparency { get { return GetTransparencyValueFromTrackBarValue(); } }
            public bool IsBrighten { get { return this.cbxBrighten.Checked; } }

            protected override void trbScale_ValueChanged(object sender, EventArgs e)
            {
                this.lblScaleValue.Text = GetScaleValueFromTrackBarValue().ToString("f2");
            }

            protected override void trbOpacity_ValueChanged(object sender, EventArgs e)
            {
                this.lblOpacityValue.Text = this.trbOpacity.Value.ToString();
            }

            protected override void btnClear_Click(object sender, EventArgs e)
            {
                this.cleared = true;
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Thread body of "cbxShadowImg": lets the user pick the selected object's shadow texture
        /// from the library texture containers, with its scale, opacity and brighten settings.
        /// </summary>
        private void SetShadowImage()
        {
            this.mainForm.Invoke(new MethodInvoker(delegate
            {
                Character character = this.SelectedCharacter;
                if (character == null || character.boneAction == null)
                    return;
                BoneAction boneAction = character.boneAction;
                ObjectShadowTextureSelectionFormDerived form = new ObjectShadowTextureSelectionFormDerived(this, boneAction);
                if (this.ShowDialog(form) != DialogResult.OK)
                    return;

                this.CreateKeyRecordForUndo(character, "Set shadow image");
                if (form.cleared)
                {
                    boneAction.shadowTexturePack = null;
                }
                else if (form.selectedMeshID != -1)
                {
                    string meshGuid = null;
                    foreach (DataRow row in AnimationStorer.GetCharacterIndividualDataSet(form.selectedCharacterID).Tables["CharacterMeshTable"].Rows)
                    {
                        if ((int)row["ID"] == form.selectedMeshID)
                        {
                            meshGuid = (string)row["GUID"];
                            break;
                        }
                    }
                    bool texturePackFound;
                    bool loadingNewTexturePack;
                    AnimationStorer.FindTexturePack(this, true, true, form.selectedCharacterGuid, meshGuid, form.selectedCharacterID, form.selectedMeshID,
                        out boneAction.shadowTexturePack, out texturePackFound, out loadingNewTexturePack, null);
                    if (loadingNewTexturePack && boneAction.shadowTexturePack != null)
                    {
                        this.textureContainers.Add(boneAction.shadowTexturePack.container);
                    }
                }
                boneAction.shadowScale = form.ShadowScale;
                boneAction.shadowTransparency = form.ShadowTransparency;
                boneAction.isBrightenShadow = form.IsBrighten;

                this.CleanUpUnUsedTextureContainers();
                this.UpdateView();
            }));
        }

        /// <summary>
        /// "cbxChangeSkin": picks another library object/skin for the selected object and swaps
        /// its skin (AnimationStorer keeps the old one when the frame structure does not fit).
        /// </summary>
        private void SearchSkinForChanging()
        {
            Character character = this.SelectedCharacter;
            if (character == null)
                return;

            AnimationExplorer explorer = new AnimationExplorer(this, null);
            if (this.ShowDialog(explorer) == DialogResult.OK && explorer.selectedMeshID != -1)
            {
                this.newSkinCharacter = character;
                this.newSkinCharacterID = explorer.selectedCharacterID;
                this.newSkinMeshID = explorer.selectedMeshID;
                this.newSkinMeshPaletteEntriesModifier = explorer.selectedMeshPaletteEntriesModifier;
                this.ChangeCharacterSkin();
                this.UpdateAllViews();
            }
        }

        /// <summary>
        /// After keys were deleted, rebuilds the pin-frame base matrices of the action of the
        /// frame's character (the selected character when no frame is given) and drops the
        /// frames' cached key steps, as the key rows do after their edits.
        /// </summary>
        public void ReadjustFrameStepBaseMatrix(FrameDerived frame)
        {
            Character character = frame != null ? frame.character : this.SelectedCharacter;
            if (character == null || character.boneAction == null)
                return;
            this.DummyRunToSetPinFrameInfo(character, this.timeScaler.currentScaleNum);
            character.ResetFrameSettingStep();
        }

        /// <summary>
        /// "Extract Animation From Mesh File": reads an X file whose bones match the selected
        /// standard object and replaces the bone keys of its action with the file's first
        /// animation set, sampled at one pose per time scale of the timeline.
        /// </summary>
        private void ExtrackAnimationFrameMeshFile()
        {
            Character character = this.SelectedCharacter;
            if (!(character is StandardCharacter) || character.boneAction == null)
                return;

            string fileName;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "x files (*.x)|*.x";
                if (this.ShowDialog(dialog) != DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }

            StandardCharacter source;
            string name;
            Bitmap bitmap;
            if (!AnimationStorer.CreateCharacterFromFile(fileName, this, true, out source, out name, out bitmap))
            {
                this.myMessageBox.Show("The file could not be read.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            try
            {
                AnimationController controller = source.animationRootFrame != null ? source.animationRootFrame.AnimationController : null;
                if (controller == null || controller.AnimationSetCount == 0)
                {
                    this.myMessageBox.Show("The file holds no animation.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                AnimationSet animationSet = controller.GetAnimationSet(0);
                double stepTime = this.timeScaler.secondsPerScale;
                int stepCount = Math.Max(1, (int)(animationSet.Period / stepTime + 0.5));
                Hashtable frameLink = ModelFormatConverter.BuildFrameLinkTableBTWTwoIdeticalCharacters(source, character);

                // Only frames the set animates get keys after the first one.
                foreach (FrameDerived sourceFrame in source.allFrames)
                    sourceFrame.generalFlag = false;
                for (int j = 0; j < animationSet.AnimationCount; j++)
                {
                    FrameDerived animated = source.GetFrame(animationSet.GetAnimationName(j));
                    if (animated != null)
                        animated.generalFlag = true;
                }

                this.CreateKeyRecordForUndo(character, "Extract animation from mesh file");
                BoneAction boneAction = character.boneAction;
                // Only the keys of frames that have a twin in the file are replaced.
                foreach (FrameDerived frame in frameLink.Values)
                {
                    FrameAction frameAction = frame != null ? (FrameAction)boneAction.frameActionsHashtable[frame] : null;
                    if (frameAction != null)
                        frameAction.steps.Clear();
                }

                controller.SetTrackAnimationSet(0, animationSet);
                controller.SetTrackPosition(0, 0.0);
                for (int k = 0; k <= stepCount; k++)
                {
                    // The last sample stays just inside the period so it does not wrap to the start.
                    controller.AdvanceTime(k == 0 ? 0.0 : (k == stepCount ? stepTime - 0.001 * stepTime : stepTime), null);
                    foreach (FrameDerived sourceFrame in source.allFrames)
                    {
                        FrameDerived frame = (FrameDerived)frameLink[sourceFrame];
                        FrameAction frameAction = frame != null ? (FrameAction)boneAction.frameActionsHashtable[frame] : null;
                        if (frameAction == null || (k > 0 && !sourceFrame.generalFlag))
                            continue;
                        FrameActionStep step = new FrameActionStep(k);
                        step.parent = frameAction;
                        step.boneActionSettings.matrix = sourceFrame.TransformationMatrix;
                        step.boneActionSettings.vScale = frame.vScale;
                        frameAction.steps.Add(step);
                    }
                }
                boneAction.SortTime();

                this.DummyRunToSetPinFrameInfo(character, 0);
                character.ResetFrameSettingStep();
                this.DummyRunToSetStepPositions(character);
                this.RunAnimationToTimeScale(character, this.timeScaler.currentScaleNum);
                this.timeScaler.SetKeys();
                this.UpdateView();
            }
            finally
            {
                source.Dispose();
            }
        }
    }
}
