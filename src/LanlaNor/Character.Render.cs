using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		public EnvMapUnit assignedEnvMapUnit;
		/// <summary>
		/// True in the pass that draws only solid materials; transparent parts wait for the
		/// second pass.
		/// </summary>
		public bool renderSolidMaterials;
		public bool renderFrontFaceFirstInNoneCullMode = true;
		public bool renderBackFaceFirstInNoneCullMode;
		public bool renderingInOcclusionTest;

		#region render states
		private int[] savedRenderStates;
		private static readonly RenderState[] SavedStates =
		{
			RenderState.Lighting, RenderState.CullMode, RenderState.FillMode, RenderState.ZEnable, RenderState.ZWriteEnable,
			RenderState.AlphaBlendEnable, RenderState.SourceBlend, RenderState.DestinationBlend, RenderState.AlphaTestEnable,
			RenderState.AlphaRef, RenderState.AlphaFunc, RenderState.SpecularEnable, RenderState.NormalizeNormals,
			RenderState.TextureFactor, RenderState.VertexBlend, RenderState.IndexedVertexBlendEnable
		};

		/// <summary>
		/// Remembers the device states the character's drawing changes.
		/// </summary>
		public void SaveRenderStates()
		{
			if (this.device == null)
			{
				return;
			}
			this.savedRenderStates = new int[SavedStates.Length];
			for (int i = 0; i < SavedStates.Length; i++)
			{
				this.savedRenderStates[i] = this.device.GetRenderState(SavedStates[i]);
			}
		}

		/// <summary>
		/// The states the character draws with: lighting as its action says, the action's cull
		/// mode, wire frame when asked, alpha blending for transparent drawing.
		/// </summary>
		public void SetRenderStates()
		{
			if (this.device == null)
			{
				return;
			}
			this.device.SetRenderState(RenderState.Lighting, this.boneAction == null || this.boneAction.lightingEnabled);
			this.device.SetRenderState(RenderState.CullMode, this.boneAction != null ? this.boneAction.faceCullMode : Cull.Counterclockwise);
			this.device.SetRenderState(RenderState.FillMode, this.drawInWireFrame ? FillMode.Wireframe : FillMode.Solid);
			this.device.SetRenderState(RenderState.NormalizeNormals, true);
			this.device.SetRenderState(RenderState.SpecularEnable, this.SpecularPower != -1);
			bool blend = this.drawInTransparent || !this.renderSolidMaterials && this.hasTransparentMaterial;
			this.device.SetRenderState(RenderState.AlphaBlendEnable, blend);
			if (blend)
			{
				this.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
				this.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
			}
		}

		public void RestoreRenderStates()
		{
			if (this.device == null || this.savedRenderStates == null)
			{
				return;
			}
			for (int i = 0; i < SavedStates.Length; i++)
			{
				this.device.SetRenderState(SavedStates[i], this.savedRenderStates[i]);
			}
			this.savedRenderStates = null;
		}
		#endregion

		#region rendering
		/// <summary>
		/// True when the bounding sphere lies (partly) in front of the window's eye.
		/// </summary>
		public bool IsInView
		{
			get
			{
				if (this.graphicWindow == null || this.graphicWindow.orthographicView)
				{
					return true;
				}
				Matrix view = this.graphicWindow.matView;
				Vector3 viewDir = new Vector3(view.M13, view.M23, view.M33);
				return Vector3.Dot(this.ObjectCenter - this.graphicWindow.vEyePt, viewDir) > -this.ObjectRadius;
			}
		}

		/// <summary>
		/// Sets the device up for the character's meshes; subclasses pick their effect here.
		/// </summary>
		protected virtual void RenderBegin()
		{
			this.SetRenderStates();
		}

		/// <summary>
		/// Draws the meshes of all visible frames at their current world matrices, then the
		/// action's effect.
		/// </summary>
		public virtual void Render()
		{
			if (this.device == null || !this.visible || !this.skinVisible)
			{
				return;
			}
			this.SaveRenderStates();
			this.RenderBegin();
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				if (!mc.visible || mc.MeshData == null || mc.MeshData.Mesh == null)
				{
					continue;
				}
				this.device.SetTransform(TransformState.World, mc.frame != null ? mc.frame.CombinedTransformationMatrix : this.ObjectMatrix);
				ExtendedMaterial[] materials = mc.GetMaterials();
				int subsets = Math.Max(1, materials != null ? materials.Length : 0);
				for (int i = 0; i < subsets; i++)
				{
					if (materials != null && i < materials.Length)
					{
						this.device.Material = materials[i].MaterialD3D;
					}
					mc.MeshData.Mesh.DrawSubset(i);
				}
			}
			this.RestoreRenderStates();
			if (this.boneAction != null)
			{
				this.boneAction.RenderEffect();
			}
		}

		/// <summary>
		/// Draws the character; with showHiddenPortion the parts hidden behind others show
		/// through (depth test off).
		/// </summary>
		public void Render(bool showHiddenPortion)
		{
			if (!showHiddenPortion || this.device == null)
			{
				this.Render();
				return;
			}
			int zFunc = this.device.GetRenderState(RenderState.ZFunc);
			this.device.SetRenderState(RenderState.ZFunc, Compare.Always);
			this.Render();
			this.device.SetRenderState(RenderState.ZFunc, zFunc);
		}

		/// <summary>
		/// Draws the glow around the character: its meshes again, grown by glowSize, in the
		/// glow material; bright glows add to the picture.
		/// </summary>
		public virtual void DrawGlow(Material glowMaterial, float glowSize, bool isGlowBright)
		{
			if (this.device == null)
			{
				return;
			}
			this.SaveRenderStates();
			this.device.SetRenderState(RenderState.AlphaBlendEnable, true);
			this.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
			this.device.SetRenderState(RenderState.DestinationBlend, isGlowBright ? Blend.One : Blend.InverseSourceAlpha);
			this.device.SetRenderState(RenderState.ZWriteEnable, false);
			this.device.Material = glowMaterial;
			float grow = this.objectRadius > 0 ? 1f + glowSize / this.objectRadius : 1f;
			Matrix growMatrix = Matrix.Translation(-this.objectCenter) * Matrix.Scaling(grow, grow, grow) * Matrix.Translation(this.objectCenter);
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				if (mc.MeshData == null || mc.MeshData.Mesh == null)
				{
					continue;
				}
				Matrix world = mc.frame != null ? mc.frame.CombinedTransformationMatrix : this.ObjectMatrix;
				this.device.SetTransform(TransformState.World, world * Matrix.Invert(this.ObjectMatrix) * growMatrix * this.ObjectMatrix);
				int subsets = Math.Max(1, mc.GetMaterials().Length);
				for (int i = 0; i < subsets; i++)
				{
					mc.MeshData.Mesh.DrawSubset(i);
				}
			}
			this.RestoreRenderStates();
		}

		/// <summary>
		/// The highlight of a selected character: a faint glow in the colour.
		/// </summary>
		public virtual void DrawHighlitedGlow(Color highlightedColor)
		{
			Material material = new Material();
			Color4 color = new Color4(Color.FromArgb(100, highlightedColor));
			material.Diffuse = color;
			material.Emissive = color;
			this.DrawGlow(material, this.objectRadius * 0.05f, true);
		}

		/// <summary>
		/// Draws the bones as lines from each bone frame to its parent.
		/// </summary>
		protected virtual void DrawBonesAndGismos()
		{
			if (this.graphicWindow == null)
			{
				return;
			}
			foreach (FrameDerived frame in this.allFrames)
			{
				if (frame.isBoneFrame && frame.parentFrame != null)
				{
					DrawLineFrom2PointsCliping(null, boneColor, this.graphicWindow, GetFramePosition(frame.parentFrame), GetFramePosition(frame), Matrix.Identity);
				}
			}
		}

		public virtual void UpdateViewRelatedStatus(float timeScaleReading)
		{
		}

		/// <summary>
		/// The number of vertices and faces of all meshes.
		/// </summary>
		public virtual void GetProperties(out int numVertices, out int numFaces)
		{
			numVertices = 0;
			numFaces = 0;
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				if (mc.MeshData != null && mc.MeshData.Mesh != null)
				{
					numVertices += mc.MeshData.Mesh.VertexCount;
					numFaces += mc.MeshData.Mesh.FaceCount;
				}
			}
		}

		/// <summary>
		/// Prepares (initializing) or advances the explosion of the meshes: every mesh piece
		/// flies from the centre by up to maxExplosionSize times the radius and falls with
		/// the gravity after downTime.
		/// </summary>
		public virtual void SetMeshExplodeMatrices(bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling)
		{
			foreach (MeshContainerDerived mc in this.GetMeshContainers())
			{
				if (initializing)
				{
					Vector3 dir = mc.frame != null ? GetFramePosition(mc.frame) - this.ObjectCenter : Vector3.Zero;
					if (dir.Length() == 0)
					{
						dir = new Vector3((float)this.random.NextDouble() - 0.5f, 1f, (float)this.random.NextDouble() - 0.5f);
					}
					dir.Normalize();
					mc.explodeInfluenceDir = dir;
					mc.explodeSpinDir = Vector3.Normalize(new Vector3((float)this.random.NextDouble() - 0.5f, (float)this.random.NextDouble() - 0.5f, (float)this.random.NextDouble() - 0.5f + 0.01f));
					mc.explodeSpinSpeed = (float)this.random.NextDouble() * 2f;
					mc.isSwirling = isSwirling;
				}
				mc.explosionSize = maxExplosionSize * this.ObjectRadius;
				mc.explosionTime = explosionTime;
				Matrix move = Matrix.Translation(mc.explodeInfluenceDir * (mc.explosionSize * explosionTime));
				Matrix drop = Matrix.Translation(0, -0.5f * explosionGravity * Math.Max(0f, downTime) * Math.Max(0f, downTime), 0);
				Matrix spin = isSwirling ? Matrix.RotationAxis(mc.explodeSpinDir, mc.explodeSpinSpeed * explosionTime) : Matrix.Identity;
				mc.explodeMatrice = spin * move * drop;
			}
		}

		/// <summary>
		/// Puts the character onto vPos: moved so the bottom of its bounds sits there (its
		/// origin, when it has no extent).
		/// </summary>
		public virtual void SetOnGroundPosition(Vector3 vPos)
		{
			bool hasBox = this.objectBoundingBox.Maximum != this.objectBoundingBox.Minimum;
			float bottom = hasBox ? this.objectBoundingBox.Minimum.Y * this.vScale.Y : 0f;
			this.Position = new Vector3(vPos.X, vPos.Y - bottom, vPos.Z);
		}

		/// <summary>
		/// Takes over the skin (meshes and textures) of the other character.
		/// </summary>
		public virtual void ChangeCharacterSkin(Character characterWithNewSkin)
		{
			if (characterWithNewSkin == null)
			{
				return;
			}
			foreach (FrameDerived frame in this.allFrames)
			{
				FrameDerived source = characterWithNewSkin.GetFrame(frame.Name);
				if (source != null)
				{
					frame.MeshContainer = source.MeshContainer;
					frame.hasMesh = source.hasMesh;
					frame.hasSkin = source.hasSkin;
				}
			}
			this.textureFileNames = characterWithNewSkin.textureFileNames;
			this.textureStreams = characterWithNewSkin.textureStreams;
			this.textureAlphaStates = characterWithNewSkin.textureAlphaStates;
			this.hasTransparentMaterial = characterWithNewSkin.hasTransparentMaterial;
			this.SetupBoneMatrices(this.frameRoot);
			this.ComputeBoundingSphere();
		}

		/// <summary>
		/// Puts the mesh containers of the set onto the frames of the same names.
		/// </summary>
		public virtual void TransplantMesh(MeshContainerSet meshContainerSet)
		{
			foreach (MeshContainerSet.MeshContainerSubSet subSet in meshContainerSet.meshContainerSubSets)
			{
				FrameDerived frame = this.GetFrame(subSet.frameName);
				if (frame != null)
				{
					subSet.meshContainer.character = this;
					subSet.meshContainer.frame = frame;
					frame.MeshContainer = subSet.meshContainer;
				}
			}
			this.SetupBoneMatrices(this.frameRoot);
			this.ComputeBoundingSphere();
		}

		public virtual void OnRemovedFromGraphicWindow()
		{
		}

		/// <summary>
		/// Releases the character; with disposeMeshes the meshes of its frames too (only when
		/// no other character shares them).
		/// </summary>
		public void Dispose(bool disposeMeshes)
		{
			if (disposeMeshes)
			{
				foreach (MeshContainerDerived meshContainer in this.GetMeshContainers())
				{
					if (meshContainer.MeshData != null && meshContainer.MeshData.Mesh != null)
					{
						meshContainer.MeshData.Mesh.Dispose();
						meshContainer.MeshData = new MeshData((Mesh)null);
					}
				}
			}
			this.Dispose();
		}

		public virtual void Dispose()
		{
			this.disposed = true;
			if (this.boneAction != null && this.boneAction.secondaryBuffer != null)
			{
				this.boneAction.secondaryBuffer.Dispose();
				this.boneAction.secondaryBuffer = null;
			}
			if (this.animationBlendingCharacter != null)
			{
				this.animationBlendingCharacter.animationBlendingCharacter = null;
				this.animationBlendingCharacter = null;
			}
		}
		#endregion
	}
}
