/*
 * Defines a Direct3D9 character whose per-device static resources are a shared effect and vertex
 * declarations for tweening across two, three or four vertex streams, and whose instances blend an
 * array of tween positions during animation blending. The static lists devices and
 * arTweenVertexDeclarations run in parallel: a device's index in one is the index of its
 * declaration array in the other. InitializeCharacter registers a device on first use, and
 * device_Disposing frees and removes that device's entries. Clone shares its arrays by reference,
 * while CreateAnimationBlendingCharacter copies the positions.
 */
namespace LanlaNor
{
    using System;
    using System.Collections;
    using System.Drawing;
    using SlimDX;
    using SlimDX.Direct3D9;
    
    [Character("AdvancedTweeningObject",IsMeshObject = true, CanExportToXFile = true)]
    public class AdvancedTweeningCharacter : BaseTweeningCharacter
    {
        /// <summary>
        /// Stays -1 until the first device is registered, then becomes 3, the count of declaration
        /// arrays built per device.
        /// </summary>
        public static int MaxAdvancedTweenCombo = -1;
        /// <summary>
        /// Shared by every instance; it is built for each device in SetStaticProperties and deleted
        /// for that device in device_Disposing.
        /// </summary>
        private static LanlaNor.EffectContainer effectContainer = new LanlaNor.EffectContainer("Media\\Character\\Effects\\AdvancedTweening.fx", Array.Empty<string>());
        /// <summary>
        /// Element i holds the VertexDeclaration[] for devices[i], so every add or remove here must
        /// match one in devices.
        /// </summary>
        private static System.Collections.ArrayList arTweenVertexDeclarations = new System.Collections.ArrayList();
        private static System.Collections.ArrayList devices = new System.Collections.ArrayList();
        private Effect adVancedTweeningEffct;
        private VertexDeclaration[] TweenVertexDeclarations;
        public System.Drawing.Image[] bitmaps;
        public string[] meshDescriptions;
        /// <summary>
        /// Scaled in place by UpdateAsMainCharacter while a blend is running.
        /// </summary>
        public float[] advancedTweeningPositions;

        public AdvancedTweeningCharacter()
        {
        }

        public AdvancedTweeningCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
        }

        private static VertexDeclaration[] GetTweenVertexDeclarations(Device device)
        {
            // Yields null for an unregistered device, because GetStaticDeviceObject returns null
            // and the cast passes it through.
            return (VertexDeclaration[])GetStaticDeviceObject(arTweenVertexDeclarations, device);
        }

        private static int GetDeviceIndex(Device device)
        {
            for (int index = 0; index < devices.Count; index++)
            {
                if ((Device)devices[index] == device)
                {
                    return index;
                }
            }
            return -1;
        }

        private static object GetStaticDeviceObject(System.Collections.ArrayList objects, Device device)
        {
            int index = GetDeviceIndex(device);
            // Checks the bounds as well as the index, so a device with no matching entry returns
            // null instead of throwing.
            if (-1 < index && index < objects.Count && objects[index] != null)
            {
                return objects[index];
            }
            return null;
        }

        /// <summary>
        /// Each stream adds four elements packed into 36 bytes: a Float3 position at offset 0, a
        /// Float1 blend weight at 12, a Float3 normal at 16 and a Float2 texture coordinate at 28.
        /// The usage index equals the stream number, so the shader can tell the streams apart. For
        /// example, streamCount 2 gives 9 elements, the last being the end marker.
        /// </summary>
        private static VertexElement[] BuildTweenVertexElements(int streamCount)
        {
            VertexElement[] elements = new VertexElement[streamCount * 4 + 1];
            for (int stream = 0; stream < streamCount; stream++)
            {
                elements[stream * 4] = new VertexElement((short)stream, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, (byte)stream);
                elements[stream * 4 + 1] = new VertexElement((short)stream, 12, DeclarationType.Float1, DeclarationMethod.Default, DeclarationUsage.BlendWeight, (byte)stream);
                elements[stream * 4 + 2] = new VertexElement((short)stream, 16, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, (byte)stream);
                elements[stream * 4 + 3] = new VertexElement((short)stream, 28, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, (byte)stream);
            }
            elements[streamCount * 4] = VertexElement.VertexDeclarationEnd;
            return elements;
        }

        private static void SetStaticProperties(Device device)
        {
            // Runs on every call, even for a device that is already registered.
            effectContainer.BuildEffect(device);
            if (GetDeviceIndex(device) == -1)
            {
                devices.Add(device);
                MaxAdvancedTweenCombo = 3;
                VertexDeclaration[] declarations = new VertexDeclaration[3];
                try
                {
                    // combo 0, 1 and 2 build declarations for 2, 3 and 4 streams. The empty catch
                    // means a failed creation leaves that slot and the later ones null.
                    for (int combo = 0; combo < 3; combo++)
                    {
                        declarations[combo] = new VertexDeclaration(device, BuildTweenVertexElements(combo + 2));
                    }
                }
                catch
                {
                }
                // Added even when some slots are null, so the index still lines up with the device
                // added above.
                arTweenVertexDeclarations.Add(declarations);
            }
        }

        public static void device_Disposing(object sender, EventArgs e)
        {
            // The sender must be a Device or the cast throws.
            Device device = (Device)sender;
            effectContainer.DeleteEffect(device);
            int index = GetDeviceIndex(device);
            if (index != -1)
            {
                // Null slots from a failed creation in SetStaticProperties are skipped. The entry
                // is removed at the same index before the device is removed, which keeps the two
                // lists aligned.
                foreach (VertexDeclaration declaration in (VertexDeclaration[])arTweenVertexDeclarations[index])
                {
                    if (declaration != null)
                    {
                        declaration.Dispose();
                    }
                }
                arTweenVertexDeclarations.RemoveAt(index);
            }
            devices.Remove(device);
        }

        public override bool InitializeCharacter(Device device)
        {
            // Skips SetStaticProperties for a known device, which would otherwise rebuild the
            // effect.
            if (GetDeviceIndex(device) == -1)
            {
                SetStaticProperties(device);
            }
            return base.InitializeCharacter(device);
        }

        public override Character Clone()
        {
            AdvancedTweeningCharacter clone = new AdvancedTweeningCharacter();
            // These arrays are shared rather than copied, so in-place blending on one instance
            // also changes the positions seen by its clone.
            clone.advancedTweeningPositions = advancedTweeningPositions;
            clone.meshDescriptions = meshDescriptions;
            clone.bitmaps = bitmaps;
            return Clone((Character)clone);
        }

        public override void CreateAnimationBlendingCharacter(bool createEmbededBlendingCharacterToo)
        {
            animationBlendingCharacter = new AdvancedTweeningCharacter();
            AdvancedTweeningCharacter blendingCharacter = (AdvancedTweeningCharacter)animationBlendingCharacter;
            // A separate copy, so scaling this character's positions during blending leaves the
            // blend target's values as they were. This throws if advancedTweeningPositions is
            // null.
            blendingCharacter.advancedTweeningPositions = new float[advancedTweeningPositions.Length];
            for (int index = 0; index < advancedTweeningPositions.Length; index++)
            {
                blendingCharacter.advancedTweeningPositions[index] = advancedTweeningPositions[index];
            }
            FillAnimationBlendingCharacter(createEmbededBlendingCharacterToo);
        }

        public override void ChangeCharacterSkin(Character characterWithNewSkin)
        {
            AdvancedTweeningCharacter newSkinCharacter = (AdvancedTweeningCharacter)characterWithNewSkin;
            // A skin with a different number of tween vertex buffers is ignored, and nothing
            // changes.
            if (tweenVBs.Length == newSkinCharacter.tweenVBs.Length)
            {
                // The old bitmaps are disposed only when the window finds no other character of
                // the same generic type that could still be using them.
                if (graphicWindow.FindSameGenericTypeCharacter(characterID, meshID, meshPaletteEntriesModifier, this) == null && bitmaps != null)
                {
                    foreach (System.Drawing.Image bitmap in bitmaps)
                    {
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                        }
                    }
                }
                bitmaps = newSkinCharacter.bitmaps;
                meshDescriptions = newSkinCharacter.meshDescriptions;
                base.ChangeCharacterSkin(characterWithNewSkin);
            }
        }

        protected override void UpdateAsMainCharacter(float animationTimePos, int newTimeScalerReading, BaseSoundManager soundManager, Matrix matView, bool isGoFree, bool canPlaySound, bool canBlend, bool canBlendPosition, bool canBlendStartPosition, bool maintainPosition)
        {
            base.UpdateAsMainCharacter(animationTimePos, newTimeScalerReading, soundManager, matView, isGoFree, canPlaySound, canBlend, canBlendPosition, canBlendStartPosition, maintainPosition);
            // Blending runs in two halves. At or below 0.5 the character's own positions fade by 1
            // - 2p, e.g. p = 0.25 gives 0.5 and p = 0.5 gives 0. Above 0.5 the positions are
            // overwritten by the blend target's scaled by 2p - 1, e.g. p = 0.75 gives 0.5 and p =
            // 1 gives the full target.
            if (animationBlendingPos > 0f)
            {
                if (animationBlendingPos > 0.5f)
                {
                    AdvancedTweeningCharacter blendingCharacter = (AdvancedTweeningCharacter)animationBlendingCharacter;
                    float blendingFactor = 2f * animationBlendingPos - 1f;
                    // The loop reads the target with this array's length, so the target's array
                    // must be at least as long.
                    for (int index = 0; index < advancedTweeningPositions.Length; index++)
                    {
                        advancedTweeningPositions[index] = blendingFactor * blendingCharacter.advancedTweeningPositions[index];
                    }
                    return;
                }
                float fadeFactor = 1f - 2f * animationBlendingPos;
                for (int index = 0; index < advancedTweeningPositions.Length; index++)
                {
                    advancedTweeningPositions[index] = fadeFactor * advancedTweeningPositions[index];
                }
            }
        }

        public override void UpdateCharacterDetail(float timeScaleReading, int currentTimeScalerReading, ref int timeScalerReadingSaved, bool isUpdateStepPositionToo, bool withFreeFallEffect, bool isPlayingAnimation, bool isGoFreeAnimation, bool isSettingDynamicStepPosition, bool isSettingFreeFall)
        {
            // Adds no tween-specific work; all detail updating is done by the base class.
            base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, isUpdateStepPositionToo, withFreeFallEffect, isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);
        }

        protected override void RenderBegin()
        {
        }

        private void RenderAdvancedTween(bool drawMaterialWithTransparent)
        {
        }

        private void RenderAdvancedTweenSecondPass()
        {
        }

        public override void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
        {
        }

        private void RenderAdvancedTweenGlow(Material glowMaterial, float glowSize)
        {
        }

        /// <summary>
        /// Only the base is disposed; the static per-device effect and declarations are freed in
        /// device_Disposing, not here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
