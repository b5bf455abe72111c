/*
 * Represents an effect object as a character with a built-in two-frame skeleton instead of a
 * loaded animation, outlined by a translucent cube and rendered through its bone action's effect.
 * A static list records each graphics device once, and objects can be looked up in other lists by
 * that device's index.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor {
	public class EffectCharacter : Character {
		/// <summary>
		/// Linear search using reference equality; returns -1 when the device was never registered.
		/// </summary>
		private static int GetDeviceIndex( Device device ) {
			for( int index = 0; index < EffectCharacter.devices.Count; ++index ) {
				if( ( Device )EffectCharacter.devices[index] == device ) {
					return index;
				}
			}
			return -1;
		}

		/// <summary>
		/// Uses the device's index in devices to pick an entry from objects; returns null if the
		/// device is unregistered, the index is past the end of objects, or the entry is null.
		/// </summary>
		private static object GetStaticDeviceObject( ArrayList objects, Device device ) {
			int deviceIndex = EffectCharacter.GetDeviceIndex( device );
			if( -1 < deviceIndex && deviceIndex < objects.Count && objects[deviceIndex] != null ) {
				return objects[deviceIndex];
			}
			return null;
		}

		/// <summary>
		/// The lookup keeps each device in the list only once.
		/// </summary>
		private static void SetStaticProperties( Device device ) {
			if( EffectCharacter.GetDeviceIndex( device ) == -1 ) {
				EffectCharacter.devices.Add( device );
			}
		}

		/// <summary>
		/// The sender must be a Device or the cast throws; removing it shifts every later device
		/// down by one index.
		/// </summary>
		public static void device_Disposing( object sender, EventArgs e ) {
			Device device = ( Device )sender;
			EffectCharacter.devices.Remove( device );
		}

		public override Vector3 ObjectCenter {
			get {
				return this.Position;
			}
		}

		public EffectCharacter() {
		}

		public EffectCharacter( int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying )
			: base( characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying ) {
			this.renderBackFaceFirstInNoneCullMode = false;
			this.renderFrontFaceFirstInNoneCullMode = false;
		}

		/// <summary>
		/// The file argument is ignored: a root rotated 90° about Y gets one child, "Bone_Second",
		/// rotated 90° about Z and holding an empty mesh container, and the radius is fixed at 50.
		/// </summary>
		protected override void CreateAnimation( string file ) {
			this.frameRoot = new FrameDerived();
			this.frameRoot.character = this;
			this.frameRoot.isBoneFrame = true;
			this.frameRoot.Name = Character.FrameRootDefaultName;
			this.frameRoot.TransformationMatrix = Matrix.RotationY( ( float )Math.PI / 2f );
			this.frameRoot.TransformMatrixPrev = this.frameRoot.TransformationMatrix;
			FrameDerived frameDerived = new FrameDerived();
			frameDerived.character = this;
			frameDerived.Name = "Bone_Second";
			frameDerived.isBoneFrame = true;
			frameDerived.MeshContainer = ( MeshContainer )new MeshContainerDerived();
			frameDerived.TransformationMatrix = Matrix.RotationZ( ( float )Math.PI / 2f );
			frameDerived.TransformMatrixPrev = frameDerived.TransformationMatrix;
			this.frameRoot.AppendChild( ( Frame )frameDerived );
			this.objectRadius = 50f;
			this.EmptyMeshContainers();
			this.SetupBoneMatrices( this.frameRoot );
		}

		protected override void DrawBonesAndGismos() {
			base.DrawBonesAndGismos();
			this.DrawEffectObjectOutLine();
		}

		protected void DrawEffectObjectOutLine() {
			EffectCharacter.DrawObjectCubicLines( EffectCharacter.boundingBoxSideColor, ( Character )this );
		}

		public override void DrawHighlitedGlow( Color highlightedColor ) {
			EffectCharacter.DrawObjectCubicLines( Color.FromArgb( 150, highlightedColor ).ToArgb(), ( Character )this );
		}

		/// <summary>
		/// The root bone is 20 long and the child 50, whatever lengths are passed in.
		/// </summary>
		protected override float SetBoneLength( FrameDerived frame, float boneLength, float boneWidth ) {
			if( ( Frame )frame != ( Frame )this.frameRoot ) {
				return 50f;
			}
			return 20f;
		}

		/// <summary>
		/// Only the root bone's width is doubled.
		/// </summary>
		protected override float SetBoneWidth( FrameDerived frame, float boneWidth ) {
			if( ( Frame )frame != ( Frame )this.frameRoot ) {
				return boneWidth;
			}
			return boneWidth * 2f;
		}

		protected override void CheckIfFrameIsBoneFrame( FrameDerived frame ) {
			frame.isBoneFrame = true;
		}

		/// <summary>
		/// Lifts the grounded position by the radius, so with ground at y = 0 and radius 50 the
		/// centre ends at y = 50.
		/// </summary>
		public override void SetOnGroundPosition( Vector3 vPos ) {
			base.SetOnGroundPosition( vPos );
			this.Position = this.Position + new Vector3( 0.0f, this.ObjectRadius, 0.0f );
		}

		protected override void RenderBegin() {
			this.DrawAditionalStaff();
			// Renders when there is no current step or the current step is visible.
			if( this.currentActionStep == null || this.currentActionStep != null && this.currentActionStep.visible ) {
				if( this.IsInView && this.boneAction != null ) {
					this.boneAction.RenderEffect();
				}
			}
		}

		/// <summary>
		/// Hook run before the visibility check, so it draws even when the step is hidden.
		/// </summary>
		protected virtual void DrawAditionalStaff() {
		}

		/// <summary>
		/// White at alpha 100 out of 255.
		/// </summary>
		private static int boundingBoxSideColor = Color.FromArgb( 100, Color.White ).ToArgb();
		private static ArrayList devices = new ArrayList();
	}
}
