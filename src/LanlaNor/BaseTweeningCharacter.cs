/*
 * Holds a character whose body is one mesh on the root frame, with vertex buffers kept as morph
 * targets, and the step and action types its animations use. CreateAnimation loads the body. If no
 * targets were read before, it makes the body's own vertex buffer the first target and records the
 * index buffer, sizes, counts, materials and subsets that GetProperties and the surface code read
 * later. Materials are kept twice: an untouched original array and a working copy. Specular
 * changes edit the copy, and a reset rebuilds it from the original. This type writes no special
 * animation data and reads none back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Data;

namespace LanlaNor
{
	/// <summary>
	/// Summary description for BaseTweenigCharacter.
	/// </summary>
	public class BaseTweeningCharacter : Character
	{

		#region Tween

		/// <summary>
		/// Serves as the additional action of every BaseTweeningCharacterAnimation, so tween steps
		/// are attached to it.
		/// </summary>
		public class TweenAction : AdditionalAction
		{
			public TweenAction( BoneAction action ) : base( action )
			{
			}
		}
		
		/// <summary>
		/// An animation step carrying a single tweening position and an optional array of
		/// per-target positions, on top of the base step settings.
		/// </summary>
		public class TweenActionStep : BaseStep
		{
			public float tweeningPos = 0f;
		    public float[] advancedTweeningPositions;
			

#region constructor
			
			public TweenActionStep(): base()
			{
			}

			#endregion

			#region cloning

			/// <summary>
			/// Copies from Clone() carry the base step settings and the tweening positions, with the
			/// time scale reading set here.
			/// </summary>
			public override BasicStep Clone( int timeScaleReading )
			{
				BasicStep basicStepCopied = Clone();
				basicStepCopied.timeScaleReading = timeScaleReading;
				
				return basicStepCopied;
			}
			/// <summary>
			/// base.Clone fills a fresh TweenActionStep with the base step settings, so the cast
			/// always holds. The array field is copied by reference, so the copy and the source
			/// share one array, and writing an element through either is seen by both.
			/// </summary>
			public override BasicStep Clone()
			{
				BaseTweeningCharacter.TweenActionStep tweenActionStepCopied = (BaseTweeningCharacter.TweenActionStep)base.Clone(new BaseTweeningCharacter.TweenActionStep());
				tweenActionStepCopied.tweeningPos = this.tweeningPos;
				tweenActionStepCopied.advancedTweeningPositions = this.advancedTweeningPositions;
				
				return tweenActionStepCopied;
			}
			/// <summary>
			/// Same copy as Clone(), moved under another container by replacing its parent.
			/// </summary>
			public override BasicStep Clone( BaseStepContainer parent )
			{
				BasicStep basicStepCopied = Clone();
				basicStepCopied.parent = parent;
				
				return basicStepCopied;
			}
			#endregion
		}

		#endregion


		#region members

		#region meshes
		/// <summary>
		/// Morph targets. When CreateAnimation builds them, element 0 is the body mesh's own vertex
		/// buffer.
		/// </summary>
		public VertexBuffer[] tweenVBs;
		public IndexBuffer tweenIB;

		/// <summary>
		/// Bytes per vertex, and vertex and face counts, taken from the body mesh. GetProperties
		/// reports the two counts.
		/// </summary>
		public int tweenVertexSize;
		public int tweenVertices;
		public int numFaces;

		public ExtendedMaterial[] tweenMaterialsOriginal;
		/// <summary>
		/// Write-only. Setting it stores the array as the original and builds tweenMaterials as a
		/// new array of the same length. Only MaterialD3D is copied into each element, and SlimDX
		/// Material is a value type, so later edits to tweenMaterials leave the originals
		/// unchanged. Assigning an array with no entries gives an empty working copy.
		/// </summary>
		public ExtendedMaterial[] TweenMaterialsOriginal
		{
			set
			{
				tweenMaterialsOriginal = value;
				tweenMaterials = new ExtendedMaterial[tweenMaterialsOriginal.Length];
				for ( int i = 0; i < tweenMaterialsOriginal.Length; i++ )
				{
					tweenMaterials[i].MaterialD3D = tweenMaterialsOriginal[i].MaterialD3D;
				}
			}
		}
		/// <summary>
		/// Working materials that SetTweenSpecular edits. They are rebuilt from
		/// tweenMaterialsOriginal by ResetSpecular.
		/// </summary>
		protected ExtendedMaterial[] tweenMaterials;
		
		/// <summary>
		/// One slot per material. All entries are null when CreateAnimation creates the array.
		/// </summary>
		public Texture[] tweenTextures;
		/// <summary>
		/// The body mesh's attribute table, one range per subset, as returned by GetAttributeTable.
		/// </summary>
		public AttributeRange[] tweenAttributeRanges;

		public bool tweenExplosionInitialezed = false;
		public float tweenExplodeSpinSpeed;
		public Vector3 tweenExplodeSpinDir;
		public Vector3 tweenExplodeInfluenceDir;
		public Matrix tweenExplodeMatrice;
		public Vector3 tweenExplodeInfluenceCenter;
		protected float tweenExplosionSize;

		#endregion

		public BaseTweeningCharacter() : base()
		{
		}


		public BaseTweeningCharacter( int characterID, int meshID, string meshGUID, bool isMeshIntrinsic, string characterName, string typeName, string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying ) : base( characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying )
		{
		}

		/// <summary>
		/// Reports the counts stored from the body mesh rather than reading a mesh container.
		/// </summary>
		public override void GetProperties(out int numVertices, out int numFaces)
		{
			numVertices = this.tweenVertices;
			numFaces = this.numFaces;
		}

		#endregion




		#region BoneAnimation

		public class BaseTweeningCharacterAnimation : BoneAction
		{
			public BaseTweeningCharacterAnimation( Character character, Type type, float scale ) : base( character, type, scale )
			{
				// Every tweening animation gets a TweenAction as its additional action, which the
				// step list hangs from.
				this.additionalAction = new TweenAction( this );
			}


			/// <summary>
			/// Returns a fresh animation for the same character, type and scale, carrying none of
			/// this one's steps.
			/// </summary>
			public override BoneAction CreateNewInstance()
			{
				BaseTweeningCharacter.BaseTweeningCharacterAnimation boneActionCreated = new BaseTweeningCharacter.BaseTweeningCharacterAnimation( this.character, this.type, this.scale );
				return boneActionCreated;
			}

			protected override void TransplantCommonProperties( BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData )
			{
				base.TransplantCommonProperties( sourceAction, targetAction, changeDefaultData );
			}
			
			public override BoneAction Clone()
			{
				// The cast requires base.Clone to produce this subtype. Otherwise it throws
				// InvalidCastException.
				BaseTweeningCharacter.BaseTweeningCharacterAnimation boneActionCloned = (BaseTweeningCharacter.BaseTweeningCharacterAnimation)base.Clone();
				return boneActionCloned;
			}

			public override void Transplant( BoneAction boneAction, bool changeDefaultData )
			{
				base.Transplant( boneAction, changeDefaultData );

				// The explicit cast throws InvalidCastException when the given action is not a
				// tweening animation, so only actions of this type can be transplanted here.
				BaseTweeningCharacter.BaseTweeningCharacterAnimation boneActionFromData = (BaseTweeningCharacter.BaseTweeningCharacterAnimation)boneAction;
			}

			public override BoneAction Clone( Character character, BaseSoundManager soundManager )
			{
				BaseTweeningCharacter.BaseTweeningCharacterAnimation boneActionCloned = (BaseTweeningCharacter.BaseTweeningCharacterAnimation)base.Clone( character, soundManager );
				return boneActionCloned;
			}
		}

		#endregion


		#region method
		
		// Tweening Character Stuff

		public override BoneAction CreateNewBoneAction( BoneAction.Type boneActionType, float scale )
		{
			// Hands the base class the tweening animation type, so new actions get a TweenAction.
			return new BaseTweeningCharacter.BaseTweeningCharacterAnimation( this, boneActionType, scale );
		}

		public override System.IO.MemoryStream GetAnimationSepecialDataSetStream()
		{
			// The instance overrides forward to the private static overloads that take the
			// character as a parameter.
			return BaseTweeningCharacter.GetAnimationSepecialDataSetStream( this );
		}

		public override void SetSpecialAnimationData( System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid )
		{
			BaseTweeningCharacter.SetSpecialAnimationData( this, st, boneAction, out txUser, out txCharacterGuid, out txMeshGuid );
		}


#region static methods

		private static void SetSpecialAnimationData( Character characterIn, System.IO.MemoryStream st, BoneAction boneAction, out IUseTexcturePack txUser, out string txCharacterGuid, out string txMeshGuid )
		{
			// No texture pack is involved, so all three outputs are null and the stream is not
			// read.
			txUser = null;
			txCharacterGuid = null;
			txMeshGuid = null;
		}
		private static System.IO.MemoryStream GetAnimationSepecialDataSetStream( Character characterIn )
		{
			// A new MemoryStream with nothing written to it, length 0.
			System.IO.MemoryStream stMaterial = new System.IO.MemoryStream();
			return stMaterial;
		}
		private static System.Data.DataSet GenerateAnimationSepecialDataSet( string characterTypeName )
		{
			System.Data.DataSet dataSet = new System.Data.DataSet( characterTypeName );

			return dataSet;
		}

		public static DataSet GetExportDataSet( System.IO.MemoryStream st, float secondsPerTimeScale, System.Collections.ArrayList morphNames )
		{
			return null;
		}

#endregion




		protected override Character Clone( Character character )
		{
			return base.Clone( character );
		}




		public override void ChangeCharacterSkin( Character characterWithNewSkin )
		{
			base.ChangeCharacterSkin( characterWithNewSkin );
		}


		/// <summary>
		/// Loads the body as one mesh on the root frame (from the body file, or from xFileStream
		/// when the object comes from the library) with its materials, and hands the tween the
		/// mesh's buffers: its vertex buffer as the morph target, its index buffer, vertex size,
		/// counts (reported by GetProperties), materials and subsets. The file's bytes are kept
		/// for storing the object.
		/// </summary>
		protected override void CreateAnimation( string file )
		{
			Mesh mesh;
			ExtendedMaterial[] materials;
			this.CreateSingleMeshBody( file, out mesh, out materials );

			// A morph object from the library has its targets read already (AnimationStorer's
			// CreateCharacterTweenMeshes); a new one starts with its body as the only target.
			if ( this.tweenVBs == null )
			{
				// A new object starts with exactly one target, the body itself. The buffers belong
				// to the mesh loaded just above.
				this.tweenVBs = new VertexBuffer[] { mesh.VertexBuffer };
				this.tweenIB = mesh.IndexBuffer;
				this.tweenVertexSize = mesh.BytesPerVertex;
				this.tweenVertices = mesh.VertexCount;
				this.numFaces = mesh.FaceCount;
				// Goes through the setter so the working material copy is built at the same time.
				this.TweenMaterialsOriginal = materials;
				this.tweenTextures = new Texture[materials.Length];
				this.tweenAttributeRanges = mesh.GetAttributeTable();
			}
		}
		public override System.Collections.ArrayList GetAnimationTextureHoldingFrames()
		{
			System.Collections.ArrayList meshFrames = new System.Collections.ArrayList();

			// The body is a single mesh on the root frame, so the root is the only frame that
			// holds textures.
			meshFrames.Add( this.frameRoot );
			
			return meshFrames;
		}



		#region surface

		protected override void CheckIfFrameIsBoneFrame( FrameDerived frame )
		{
			// Every frame of this character is marked as a bone frame, whatever its content.
			frame.isBoneFrame = true;
		}

		protected override void SetSpecular( Color specularColor, int specularPower )
		{
			// Specular is changed only when mainAnimationBlendingCharacter is null. Otherwise the
			// call leaves the materials as they are.
			if ( mainAnimationBlendingCharacter == null )
			{
				if ( specularPower != -1 )
				{
					SetTweenSpecular( specularColor, specularPower );
					return;
				}
				else
				{
					// Power of -1 means RESET
					ResetSpecular();
				}
			}
		}

		private void SetTweenSpecular( Color specularColor, int specularPower )
		{
			// Material is a value type: each element is copied out, edited and written back into
			// the array, or the change would be lost.
			ExtendedMaterial[] materials = tweenMaterials;
			for ( int i = 0; i < materials.Length; i++ )
			{
				Material materialLocal = materials[i].MaterialD3D;
				materialLocal.Specular = (Color4)specularColor;
				if ( specularColor == Color.Empty )
				{
					materialLocal.Specular = (Color4)Color.Empty;
				}
				// The power is stored as given. For example, 20 gives Power 20.0.
				materialLocal.Power = specularPower;
				
				materials[i].MaterialD3D = materialLocal;
			}
		}

		protected override void ResetSpecular()
		{
			// Reassigning the original through the setter discards every specular edit and
			// rebuilds the working copy.
			this.TweenMaterialsOriginal = tweenMaterialsOriginal;
		}

		#endregion





		#region Explosive
		protected void SetTweenExplosion( float explosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling )
		{
		}

		public override void SetMeshExplodeMatrices( bool initializing, float maxExplosionSize, float explosionGravity, float explosionTime, float downTime, bool isSwirling )
		{
			base.SetMeshExplodeMatrices( initializing, maxExplosionSize, explosionGravity, explosionTime, downTime, isSwirling );

			// The size scales with the object: a maxExplosionSize of 2 with objectRadius 5 gives
			// 10.
			float explosionSize = maxExplosionSize * this.objectRadius;

			SetTweenExplosion( explosionSize, explosionGravity, explosionTime, downTime, isSwirling );
		}
		#endregion

		public override void SetOnGroundPosition( Vector3 vPos )
		{
			base.SetOnGroundPosition( vPos );
			// Raises the position the base call set by ObjectRadius. For example, with radius 3 a
			// y of 0 becomes 3.
			this.Position += new Vector3( 0, this.ObjectRadius, 0 );
		}

		#region IDisposable Members

		public override void Dispose()
		{
			base.Dispose();
		}

		#endregion

		#endregion
	}


}
