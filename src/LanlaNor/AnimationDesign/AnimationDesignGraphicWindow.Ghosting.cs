using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        // The time scale reading each ghost (key) is posed at.
        private Hashtable ghostTimeReadings = new Hashtable();
        // The character the ghosts were copied from; the copies share its frames.
        private Character ghostSourceCharacter;

        /// <summary>The ghost button: clears the ghosts when there are some, otherwise makes them.</summary>
        public void GenerateGhostCharacters()
        {
            if (this.ghostCharacters.Count > 0)
            {
                this.ClearGhosting();
                return;
            }
            this.UpdateGhostCharacters();
        }

        /// <summary>
        /// Makes one copy of the selected character for each mark of the ghosting settings form,
        /// posed at the mark's time and drawn in the form's ghost style.
        /// </summary>
        public void UpdateGhostCharacters()
        {
            this.ghostCharacters.Clear();
            this.ghostTimeReadings.Clear();
            this.ghostSourceCharacter = this.SelectedCharacter;
            if (this.designMode == DesignMode.animtion && this.ghostSourceCharacter != null && this.ghostSourceCharacter.boneAction != null)
            {
                foreach (int reading in GhostSettingForm.marks)
                {
                    Character ghost = this.ghostSourceCharacter.Clone();
                    this.ghostTimeReadings[ghost] = reading;
                    this.ghostCharacters.Add(ghost);
                }
            }
            this.SetGhostCharacterRenderStyle();
        }

        /// <summary>Gives the ghosts the skin and bone style chosen on the ghosting settings form.</summary>
        public void SetGhostCharacterRenderStyle()
        {
            foreach (Character ghost in this.ghostCharacters)
            {
                ghost.drawInTransparent = GhostSettingForm.isTransparentSkin;
                ghost.drawInWireFrame = GhostSettingForm.isWireFrame;
                ghost.skinVisible = GhostSettingForm.isSkinVisible;
                ghost.boneVisible = GhostSettingForm.isBoneVisible;
            }
            this.UpdateAllViews();
        }

        /// <summary>
        /// Draws each ghost posed at its time (transparent skins at half opacity), then puts the
        /// shared frames back in the source character's pose. Runs in the blended pass.
        /// </summary>
        private void RenderGhostCharacters()
        {
            if (this.ghostCharacters.Count == 0 || this.designMode != DesignMode.animtion || this.ghostSourceCharacter == null)
            {
                return;
            }
            FrameDerived[] frames = this.ghostSourceCharacter.allFrames;
            Matrix[] savedMatrices = new Matrix[frames.Length];
            Vector3[] savedScales = new Vector3[frames.Length];
            for (int i = 0; i < frames.Length; i++)
            {
                savedMatrices[i] = frames[i].transformPrev;
                savedScales[i] = frames[i].vScale;
            }

            foreach (Character ghost in this.ghostCharacters)
            {
                ghost.UpdateFrames((int)this.ghostTimeReadings[ghost], true);
                if (ghost.drawInTransparent)
                {
                    // Diffuse alpha times the texture factor's half alpha.
                    device.SetRenderState(RenderState.TextureFactor, new Color4(0.5f, 1f, 1f, 1f).ToArgb());
                    device.SetTextureStageState(0, TextureStage.AlphaOperation, TextureOperation.Modulate);
                    device.SetTextureStageState(0, TextureStage.AlphaArg1, TextureArgument.Diffuse);
                    device.SetTextureStageState(0, TextureStage.AlphaArg2, TextureArgument.TFactor);
                }
                ghost.Render();
                device.SetTextureStageState(0, TextureStage.AlphaOperation, Character.DeviceAlphaOperation);
                device.SetTextureStageState(0, TextureStage.AlphaArg1, Character.DeviceAlphaArgument1);
                device.SetTextureStageState(0, TextureStage.AlphaArg2, Character.DeviceAlphaArgument2);
                if (ghost.boneVisible)
                {
                    ghost.DrawBones();
                }
            }

            for (int i = 0; i < frames.Length; i++)
            {
                frames[i].transformPrev = savedMatrices[i];
                frames[i].vScale = savedScales[i];
            }
            this.ghostSourceCharacter.UpdateFrameMatrices();
        }
    }
}
