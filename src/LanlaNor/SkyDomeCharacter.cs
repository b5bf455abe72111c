/*
 * Defines two character types, a sky dome and a tweening character. Each type keeps effect
 * resources per graphics device, shared by all its instances. The first InitializeCharacter call
 * on a new device builds those resources and records the device in a static list. device_Disposing
 * releases them again. The tweening character computes tweeningPos from the action step before and
 * after the current time, then mixes it with its animation-blending character's value. RenderBegin
 * then picks a solid or a transparent pass.
 */
using System;

using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	[CharacterAttribute("SkyDomeObject", IsPictureObject = true, CanExportToXFile = true)]
	public class SkyDomeCharacter : Character
	{
		private ExtendedMaterial[] materials = new ExtendedMaterial[1];
		/// <summary>
		/// Shared by every sky dome; SetStaticProperties registers each newly seen device here with
		/// a null mesh, and device_Disposing deletes that device's entry.
		/// </summary>
		private static GeneralMeshContainer domeMeshContainer = new GeneralMeshContainer();

		private Mesh domeMesh;
		private Effect domeEffect;
		private EffectHandle effHandleNormal;
		private EffectHandle effHandleGlow;

		private Texture texture;
		public byte[] textureFileBytes;

		/// <summary>
		/// Built once per device in SetStaticProperties and deleted per device in device_Disposing,
		/// so all sky domes on one device share the same effect.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer(@"Media\Character\Effects\SkyDome.fx",
			new string[] { "Normal", "Glow" });

		/// <summary>
		/// A device's position in this list is the index GetStaticDeviceObject uses in per-device
		/// lists; removing a device shifts the indices of every device after it.
		/// </summary>
		private static ArrayList devices = new ArrayList();

		public float explodeSpinSpeed;
		public Vector3 explodeSpinDir;
		public Vector3 explodeInfluenceDir; 
		public Matrix explodeMatrice;
		public Vector3 explodeInfluenceCenter;
		protected float explosionSize;

        public SkyDomeCharacter()
            : base()
        {
            SetMaterial();
        }
        public SkyDomeCharacter(int characterID, int meshID, string meshGUID,
               bool isMeshIntrinsic, string characterName, string typeName,
               string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
               string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow,
               bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic,
                       characterName, typeName,
                       characterGroupName, characterGuid, isCharacterIntrinsic,
                       bodyMeshPath, bodyMeshFileName, graphicWindow,
                       isInDesignMode, isInModifying)
        {
            SetMaterial();
            // Only this constructor sets the cull-none face order (front faces first); the
            // parameterless constructor used by Clone does not set these flags.
            this.renderBackFaceFirstInNoneCullMode = false;
            this.renderFrontFaceFirstInNoneCullMode = true;
        }
        public override Character Clone()
        {
            // The clone starts from the parameterless constructor, so only the fields copied here
            // plus whatever base.Clone copies carry over.
            SkyDomeCharacter newCharacter = new SkyDomeCharacter();

            // The texture objects are assigned to the clone, not rebuilt.
            newCharacter.texture = this.texture;
            // Array assignment copies the reference, so the original and the clone share one byte
            // array.
            newCharacter.textureFileBytes = this.textureFileBytes;

            return base.Clone(newCharacter);
        }

		/// <summary>
		/// Linear search over the registered devices; returns -1 when the device has not been
		/// registered or was removed by device_Disposing.
		/// </summary>
		private static int GetDeviceIndex(Device device)
		{
			for (int i = 0; i < devices.Count; i++)
				if ((Device)devices[i] == device)
					return i;

			return -1;
		}

		/// <summary>
		/// Returns null when the device is unregistered, when its index is past the end of objects,
		/// or when that slot holds null. Example: devices [A, B] and objects [x] give null for B,
		/// because index 1 is not below Count 1.
		/// </summary>
		static private object GetStaticDeviceObject(ArrayList objects, Device device)
		{
			int deviceID = GetDeviceIndex(device);
			if (deviceID > -1 && deviceID < objects.Count && objects[deviceID] != null)
				return objects[deviceID];
			return null;
		}

        /// <summary>
        /// Only the first character initialized on a given device builds the static resources;
        /// later characters on that device skip straight to the base initialization.
        /// </summary>
        public override bool InitializeCharacter(Device device)
        {
            if (GetDeviceIndex(device) == -1)
                SetStaticProperties(device);
            return base.InitializeCharacter(device);
        }

        private static void SetStaticProperties(Device device)
		{
			// Runs before the registration check, but callers reach this method only for
			// unregistered devices.
			effectContainer.BuildEffect(device);
			if (GetDeviceIndex(device) == -1)
			{
				devices.Add(device);
				Mesh tempMesh = null;
				domeMeshContainer.AddMesh(tempMesh, device);
			}
		}

		/// <summary>
		/// The sender must be a Device or the cast throws. After this runs the device is
		/// unregistered, so the next InitializeCharacter on it rebuilds the effect and mesh entry.
		/// </summary>
		public static void device_Disposing(object sender, EventArgs e)
		{
			Device device = (Device)sender;

			effectContainer.DeleteEffect(device);
			domeMeshContainer.DeleteMesh(device);
			devices.Remove(device);
		}

		/// <summary>
		/// Always reports zero vertices and zero faces.
		/// </summary>
		public override void GetProperties(out int numVertices, out int numFaces)
		{
			numVertices = 0;
			numFaces = 0;
		}

        public override void ChangeCharacterSkin(Character characterWithNewSkin)
		{
			// Throws InvalidCastException unless the source is a SkyDomeCharacter; the texture is
			// shared by reference, not copied.
			this.texture = ((SkyDomeCharacter)characterWithNewSkin).texture;
			base.ChangeCharacterSkin(characterWithNewSkin);
		}

		private void SetMaterial()
		{
		}

		protected override void CreateAnimation(string file)
		{
			// The file argument is ignored; the animation is a single identity root bone frame.
			CreateIdentityRootBoneFrame();
		}

		protected override float SetBoneLength(FrameDerived frame, float boneLength, float boneWidth)
		{
			// Every bone gets length 50, whatever the frame, length or width passed in.
			return 50;
		}

		protected override void CheckIfFrameIsBoneFrame(FrameDerived frame)
		{
			// Every frame is marked as a bone frame, with no test.
			frame.isBoneFrame = true;
		}

		public override ArrayList GetAnimationTextureHoldingFrames()
		{
			// The root frame is the only frame reported as holding animation textures.
			return new ArrayList(new object[] { this.frameRoot });
		}

		private void SetExplosion(bool initializing, float explosionSize, float explosionGravity,
			float explosionTime, float downTime, bool isSwirling)
		{
		}

		public override void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity,
			float explosionTime, float downTime, bool isSwirling)
		{
			base.SetMeshExplodeMatrices(initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling);
			// The maximum size is relative to the object, e.g. maxExplosionSize 2 with
			// objectRadius 10 gives 20. This local hides the explosionSize field.
			float explosionSize = maxExplosionSize * this.objectRadius;
			SetExplosion(initializing, explosionSize, explosionGravity, explosionTime, downTime, isSwirling);
		}        

		public Bitmap GenerateThumbneilImage(Texture texture)
		{
			return null;
		}

        protected override void RenderBegin()
        {
        }

		private void RenderImage()
		{
		}

		private void RenderImageSecondPass()
		{
		}

		public override void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
		{
		}

		public void RenderGlow(Material glowMaterial, float glowSize, bool isGlowBright)
		{
		}

		public override void Dispose()
		{
			base.Dispose();
		}
	}

	[CharacterAttribute("TweeningObject", IsMeshObject = true, CanExportToXFile = true)]
	public class TweeningCharacter : BaseTweeningCharacter
	{
		/// <summary>
		/// Built per device on first initialization and deleted in device_Disposing; no technique
		/// names are passed.
		/// </summary>
		private static EffectContainer effectContainer = new EffectContainer(@"Media\Character\Effects\TweenGlow.fx", new string[] { });
		private Effect tweenGlowEffect;

		/// <summary>
		/// Separate from the sky dome's list, so each class registers and releases devices on its
		/// own.
		/// </summary>
		private static ArrayList devices = new ArrayList();

		public VertexDeclaration tweenVertexDeclaration;

		/// <summary>
		/// Current tween position, set from the action steps in UpdateCharacterDetail and then
		/// mixed with the blending character in UpdateAsMainCharacter.
		/// </summary>
		public float tweeningPos;

		private static int GetDeviceIndex(Device device)
		{
			for (int i = 0; i < devices.Count; i++)
				if ((Device)devices[i] == device)
					return i;

			return -1;
		}

		static private object GetStaticDeviceObject(ArrayList objects, Device device)
		{
			int deviceID = GetDeviceIndex(device);
			if (deviceID > -1 && deviceID < objects.Count && objects[deviceID] != null)
				return objects[deviceID];
			return null;
		}

        /// <summary>
        /// Unlike the sky dome, only the effect and the device list are tracked here; there is no
        /// mesh container.
        /// </summary>
        private static void SetStaticProperties(Device device)
		{
			effectContainer.BuildEffect(device);
			if (GetDeviceIndex(device) == -1)
			{
				devices.Add(device);
			}
		}

		public static void device_Disposing(object sender, EventArgs e)
		{
			Device device = (Device)sender;

			effectContainer.DeleteEffect(device);
			devices.Remove(device);
		}

        public TweeningCharacter()
            : base()
        {
        }
        public TweeningCharacter(int characterID, int meshID, string meshGUID,
               bool isMeshIntrinsic, string characterName, string typeName,
               string characterGroupName, string characterGuid, bool isCharacterIntrinsic,
               string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow,
               bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic,
                       characterName, typeName,
                       characterGroupName, characterGuid, isCharacterIntrinsic,
                       bodyMeshPath, bodyMeshFileName, graphicWindow,
                       isInDesignMode, isInModifying)
        {
        }
        public override Character Clone()
        {
            TweeningCharacter newCharacter = new TweeningCharacter();

            // Reference assignment, so the clone shares the same vertex declaration object.
            newCharacter.tweenVertexDeclaration = this.tweenVertexDeclaration;
            newCharacter.tweeningPos = this.tweeningPos;

            return base.Clone(newCharacter);
        }
        public override bool InitializeCharacter(Device device)
        {
            if (GetDeviceIndex(device) == -1)
                SetStaticProperties(device);
            return base.InitializeCharacter(device);
        }

        public override void CreateAnimationBlendingCharacter(bool createEmbededBlendingCharacterToo)
        {
            // The new blending character starts at this character's tween position, so blending
            // begins with no jump.
            this.animationBlendingCharacter = new TweeningCharacter();
            ((TweeningCharacter)this.animationBlendingCharacter).tweeningPos
                = this.tweeningPos;

            base.FillAnimationBlendingCharacter(createEmbededBlendingCharacterToo);
        }

		public override void ChangeCharacterSkin(Character characterWithNewSkin)
		{
			TweeningCharacter tweeningCharacter = (TweeningCharacter) characterWithNewSkin;
			// The skin changes only when the source has more than one tween vertex buffer;
			// otherwise nothing is changed, not even through the base class.
			if (tweeningCharacter.tweenVBs.Length > 1)
			{
				this.tweenVertexDeclaration = tweeningCharacter.tweenVertexDeclaration;
				base.ChangeCharacterSkin(characterWithNewSkin);
			}
		}

        protected override void UpdateAsMainCharacter(float animationTimePos, int newTimeScalerReading,
			BaseSoundManager soundManager, Matrix matView, bool isGoFree, 
			bool canPlaySound, bool canBlend, bool canBlendPosition, 
			bool canBlendStartPosition, bool maintainPosition)
		{
			base.UpdateAsMainCharacter(animationTimePos, newTimeScalerReading,
				soundManager, matView, isGoFree, canPlaySound, canBlend, canBlendPosition,
				canBlendStartPosition, maintainPosition);
			// Runs after the base update and mixes linearly, weighted by animationBlendingPos.
			// Example: own 0.2, blending character 0.8, weight 0.25 gives 0.75*0.2 + 0.25*0.8 =
			// 0.35. A weight of zero or below leaves the value unchanged.
			if (this.animationBlendingPos > 0)
				this.tweeningPos = (1 - this.animationBlendingPos) * this.tweeningPos 
					+ this.animationBlendingPos * ((TweeningCharacter)this.animationBlendingCharacter).tweeningPos;
		}

        public override void UpdateCharacterDetail(float timeScaleReading,
            int currentTimeScalerReading, ref int timeScalerReadingSaved, 
            bool isUpdateStepPositionToo, bool withFreeFallEffect, 
            bool isPlayingAnimation, bool isGoFreeAnimation, 
            bool isSettingDynamicStepPosition, bool isSettingFreeFall)
		{
            BaseStep prevStep, currentStep, nextStep;
            int prevStepHandle, currentStepHandle, nextStepHandle;

            this.boneAction.additionalAction.GetPrevAndCurrentAndNextSteps(timeScaleReading,
                out prevStep, out prevStepHandle,
                out currentStep, out currentStepHandle,
                out nextStep, out nextStepHandle);

            BaseTweeningCharacter.TweenActionStep prevActionStep
                = (BaseTweeningCharacter.TweenActionStep)prevStep;
            BaseTweeningCharacter.TweenActionStep currentActionStep
                = (BaseTweeningCharacter.TweenActionStep)currentStep;
            BaseTweeningCharacter.TweenActionStep nextActionStep
                = (TweeningCharacter.TweenActionStep)nextStep;

			if (currentActionStep != null)
			{      
				if (nextActionStep != null)
				{
					// Gives the fraction of the way from the current step's reading to the next
					// step's, shaped by GetSoftedElapseTime, then interpolates linearly. Example:
					// steps at 10 and 20 with positions 0 and 1, time 15 gives fraction 0.5; if
					// that fraction is returned unshaped, tweeningPos becomes 0.5.
					float pos = My3DUtil.GetSoftedElapseTime(
						(timeScaleReading - currentActionStep.timeScaleReading) / 
						(nextActionStep.timeScaleReading - currentActionStep.timeScaleReading), currentActionStep);
					this.tweeningPos = currentActionStep.tweeningPos + (nextActionStep.tweeningPos - currentActionStep.tweeningPos) * pos;
				}
				else
					this.tweeningPos = currentActionStep.tweeningPos;
			}
			// Called after tweeningPos is set, so the base update sees this frame's tween
			// position.
			base.UpdateCharacterDetail(timeScaleReading, currentTimeScalerReading, ref timeScalerReadingSaved, 
				isUpdateStepPositionToo, withFreeFallEffect,
				isPlayingAnimation, isGoFreeAnimation, isSettingDynamicStepPosition, isSettingFreeFall);
		}

        protected override void RenderBegin()
        {
            // Draws nothing when the skin is hidden or when the current action step exists and is
            // not visible.
            if (this.skinVisible)
            {
                if (this.currentActionStep == null ||
                    this.currentActionStep != null && this.currentActionStep.visible)
                {
                    // The two tests are exclusive, so exactly one RenderTween pass runs per frame.
                    // The bone action effect is rendered only in the transparent pass.
                    if (this.renderSolidMaterials)
                        this.RenderTween(false);
                    if (!this.renderSolidMaterials)
                    {
                        this.RenderTween(true);
                        if (this.boneAction != null)
                            this.boneAction.RenderEffect();
                    }
                }
            }
        }

        private void RenderTween(bool drawMaterialWithTransparent)
        {
        }

        private void RenderTweenSecondPass()
        {
        }

        public override void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
        {
        }

        private void RenderTweenGlow(Material glowMaterial, float glowSize)
        {
        }
    }
}
