/*
 * Keeps a bone action's per-mesh texture animations in two sorted levels. A mesh GUID selects a
 * SubTextureAnimationObject, and a mesh container name within it selects a TextureAnimation. That
 * entry holds a texture container, lighting flags, effect strength and speed. The outer methods
 * look up the GUID and pass the call to the inner object, and a lookup that misses returns false
 * or null with default outputs. Entries are created only when a texture container is supplied.
 * Removing by GUID alone clears the bone action's reference once no meshes remain.
 */
using System;
using System.Collections;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public class TextureAnimationObject
	{
		private BoneAction boneAction = null;

		public int NumSubTextureAnimationObjects { get { return subTextureAnimationObjects.Count;} }

		/// <summary>
		/// Returns the mesh GUIDs in SortedList key order; a null object gives an empty list.
		/// </summary>
		public static ArrayList GetKeys(TextureAnimationObject textureAnimationObject)
		{
			ArrayList list = new ArrayList();
			if (textureAnimationObject != null)
			{
				foreach (string meshGuid in textureAnimationObject.subTextureAnimationObjects.Keys)
				{
					list.Add(meshGuid);
				}
			}
			return list;
		}

		/// <summary>
		/// Finds the mesh's sub-object and returns its container names. An unknown GUID passes null
		/// on, which yields an empty list.
		/// </summary>
		public static ArrayList GetSubKeys(TextureAnimationObject textureAnimationObject, string meshGuid)
		{
			SubTextureAnimationObject subTextureAnimationObject = null;
			if (textureAnimationObject.subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = textureAnimationObject.subTextureAnimationObjects.IndexOfKey(meshGuid);
				subTextureAnimationObject = (SubTextureAnimationObject)textureAnimationObject.subTextureAnimationObjects.GetByIndex(index);
			}
			return SubTextureAnimationObject.GetKeys(subTextureAnimationObject);
		}

		/// <summary>
		/// Returns one texture container per container name of the mesh, in the same order as
		/// GetSubKeys.
		/// </summary>
		public static ArrayList GetTextureContainerCharacters(TextureAnimationObject textureAnimationObject, string meshGuid)
		{
			ArrayList subkeys = GetSubKeys(textureAnimationObject, meshGuid);
			ArrayList list = new ArrayList();
			foreach (string meshContainerName in subkeys)
			{
				list.Add(textureAnimationObject.GetTextureContainerCharacter(meshGuid, meshContainerName));
			}
			return list;
		}

		/// <summary>
		/// Maps mesh container names to TextureAnimation entries. Null names are stored and looked
		/// up as the empty string because SortedList does not accept null keys.
		/// </summary>
		private class SubTextureAnimationObject
		{
			public int NumTextureAnimations { get { return textureAnimationList.Count;} }

			private SortedList textureAnimationList = new SortedList();

			public SubTextureAnimationObject()
			{

			}

			public static ArrayList GetKeys(SubTextureAnimationObject subTextureAnimationObject)
			{
				ArrayList list = new ArrayList();
				if (subTextureAnimationObject != null)
				{
					foreach (string textureContainerName in subTextureAnimationObject.textureAnimationList.Keys)
					{
						list.Add(textureContainerName);
					}
				}
				return list;
			}

			/// <summary>
			/// Updates an existing entry or adds a new one. A missing entry is not created when the
			/// container is null. On an existing entry, a null container keeps the old container,
			/// while brighten, side, strength and speed are still overwritten.
			/// </summary>
			public void SetTextureAnimation(string meshContainerName, TextureContainerCharacter txContainer,
				bool brighten, bool onMainLightSide, float effectStrenth, int speed)
			{
				if (meshContainerName == null)
					meshContainerName = string.Empty;

				TextureAnimation textureAnimation;
				if (textureAnimationList.Contains(meshContainerName))
				{
					int index = textureAnimationList.IndexOfKey(meshContainerName);
					textureAnimation = (TextureAnimation)textureAnimationList.GetByIndex(index);
				}
				else
				{
					if (txContainer == null)
						return;

					textureAnimation = new TextureAnimation();
					textureAnimationList.Add(meshContainerName, textureAnimation);
				}
				if (txContainer != null)
					textureAnimation.txContainer = txContainer;
				textureAnimation.brighten = brighten;
				textureAnimation.onMainLightSide = onMainLightSide;
				textureAnimation.effectStrength = effectStrenth;
				textureAnimation.speed = speed;

			}

			/// <summary>
			/// Fills the outputs from the matching entry's current frame and returns true; on a
			/// miss the outputs stay null, false and zero.
			/// </summary>
			public bool GetTextureAnimation(string meshContainerName, float animtionPosition, out Texture texture, 
				out bool brighten, out bool onMainLightSide, out float effectStrength)
			{
				if (meshContainerName == null)
					meshContainerName = string.Empty;
				texture = null;
				brighten = false;
				onMainLightSide = false;
				effectStrength = 0;

				if (textureAnimationList.Contains(meshContainerName))
				{
					int index = textureAnimationList.IndexOfKey(meshContainerName);
					TextureAnimation textureAnimation = (TextureAnimation)textureAnimationList.GetByIndex(index);
					textureAnimation.GetValues(animtionPosition, out texture, 
						out brighten, out onMainLightSide, out effectStrength);
					return true;
				}
				return false;
			}

			/// <summary>
			/// Returns the stored settings without picking a frame; on a miss speed stays at 1 and
			/// the GUID stays null.
			/// </summary>
			public bool GetTextureAnimationInfo(string meshContainerName,
				out bool brighten, out bool onMainLightSide, out float effectStrength,
				out int speed, out string textureContainerGuid)
			{
				if (meshContainerName == null)
					meshContainerName = string.Empty;
				brighten = false;
				onMainLightSide = false;
				effectStrength = 0;
				speed = 1;
				textureContainerGuid = null;
				if (textureAnimationList.Contains(meshContainerName))
				{
					int index = textureAnimationList.IndexOfKey(meshContainerName);
					TextureAnimation textureAnimation = (TextureAnimation)textureAnimationList.GetByIndex(index);
					textureAnimation.GetInfo(out brighten, out onMainLightSide, out effectStrength, 
						out speed, out textureContainerGuid);
					return true;
				}

				return false;
			}

			public TextureContainerCharacter GetTextureContainerCharacter(string meshContainerName)
			{
				if (meshContainerName == null)
					meshContainerName = string.Empty;
				if (textureAnimationList.Contains(meshContainerName))
				{
					int index = textureAnimationList.IndexOfKey(meshContainerName);
					TextureAnimation textureAnimation = (TextureAnimation)textureAnimationList.GetByIndex(index);
					return textureAnimation.txContainer;
				}
				return null;
			}

			public void Remove(string meshContainerName)
			{
				if (meshContainerName == null)
					meshContainerName = string.Empty;
				textureAnimationList.Remove(meshContainerName);
			}

			/// <summary>
			/// One animated texture slot: the container supplies the frames, and speed is the
			/// number of cycles run per unit of animation position.
			/// </summary>
			private class TextureAnimation
			{
				public TextureContainerCharacter txContainer;
				public bool brighten;
				public bool onMainLightSide;
				public float effectStrength;
				public int speed;

				public TextureAnimation()
				{

				}

				/// <summary>
				/// Picks a frame by cycling. The position is wrapped into a period of 1/speed,
				/// turned into a fraction of that period, and scaled to a pack index with rounding.
				/// With speed 2, position 0.3 and 5 packs: step is 0.5, relativeTime is 0.6, and id
				/// = (int)(0.6 * 4 + 0.5) = 2. The clamp keeps the index within the pack list.
				/// </summary>
				public void GetValues(float animtionPosition, out Texture texture, 
					out bool brighten, out bool onMainLightSide, out float effectStrength)
				{
					float step = 1.0f / speed;
					float relativeTime = (animtionPosition % step) / step;
					ArrayList texturePacks = txContainer.texturePacks;
					int id = (int)(relativeTime * (texturePacks.Count - 1) + 0.5f);
					if (id > texturePacks.Count - 1)
						id = texturePacks.Count - 1;
					TextureContainerCharacter.TexturePack texturePack = (TextureContainerCharacter.TexturePack)texturePacks[id];
					texture = texturePack.GetNormalTexture();
					brighten = this.brighten;
					onMainLightSide = this.onMainLightSide;
					effectStrength = this.effectStrength;
				}

				/// <summary>
				/// Reports the stored settings together with the container's characterGuid.
				/// </summary>
				public void GetInfo(out bool brighten, out bool onMainLightSide, out float effectStrength, 
					out int speed, out string textureContainerGuid)
				{
					brighten = this.brighten;
					onMainLightSide = this.onMainLightSide;
					effectStrength = this.effectStrength;
					speed = this.speed;
					textureContainerGuid = txContainer.characterGuid;
				}
			}

		}

		public TextureAnimationObject(BoneAction boneAction)
		{
			this.boneAction = boneAction;
		}

		/// <summary>
		/// Creates the mesh's sub-object only when a container is given, then passes the call on.
		/// With a null container and an unknown GUID, nothing changes.
		/// </summary>
		public void SetTextureAnimation(string meshGuid, string meshContainerName, TextureContainerCharacter txContainer, 
			bool brighten, bool onMainLightSide, float effectStrenth, int speed)
		{
			SubTextureAnimationObject subTextureAnimationObject;
			if (subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = subTextureAnimationObjects.IndexOfKey(meshGuid);
				subTextureAnimationObject = (SubTextureAnimationObject)subTextureAnimationObjects.GetByIndex(index);
			}
			else
			{
				if (txContainer == null)
					return;

				subTextureAnimationObject = new SubTextureAnimationObject();
				subTextureAnimationObjects.Add(meshGuid, subTextureAnimationObject);
			}
			subTextureAnimationObject.SetTextureAnimation(meshContainerName, txContainer, 
				brighten, onMainLightSide, effectStrenth, speed);
		}

		/// <summary>
		/// Returns true only when both the GUID and the container name are found; otherwise the
		/// outputs keep their defaults.
		/// </summary>
		public bool GetTextureAnimation(string meshGuid, string meshContainerName, float animtionPosition, out Texture texture, 
				out bool brighten, out bool onMainLightSide, out float effectStrength)
		{
			texture = null;
			brighten = false;
			onMainLightSide = false;
			effectStrength = 0;

			if (subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = subTextureAnimationObjects.IndexOfKey(meshGuid);
				SubTextureAnimationObject subTextureAnimationObject = (SubTextureAnimationObject)subTextureAnimationObjects.GetByIndex(index);
				if (subTextureAnimationObject.GetTextureAnimation(meshContainerName, animtionPosition, out texture,
					out brighten, out onMainLightSide, out effectStrength))
					return true;
			}
			return false;
		}

		/// <summary>
		/// A miss at either level leaves speed at 1 and the container GUID null.
		/// </summary>
		public bool GetTextureAnimationInfo(string meshGuid, string meshContainerName,
			out bool brighten, out bool onMainLightSide, out float effectStrength,
			out int speed, out string textureContainerGuid)
		{
			brighten = false;
			onMainLightSide = false;
			effectStrength = 0;
			speed = 1;
			textureContainerGuid = null;
			if (subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = subTextureAnimationObjects.IndexOfKey(meshGuid);
				SubTextureAnimationObject subTextureAnimationObject = (SubTextureAnimationObject)subTextureAnimationObjects.GetByIndex(index);
				if (subTextureAnimationObject.GetTextureAnimationInfo(meshContainerName, out brighten, out onMainLightSide, 
					out effectStrength, out speed, out textureContainerGuid))
					return true;
			}
			return false;
		}

		public TextureContainerCharacter GetTextureContainerCharacter(string meshGuid, string meshContainerName)
		{
			if (subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = subTextureAnimationObjects.IndexOfKey(meshGuid);
				SubTextureAnimationObject subTextureAnimationObject = (SubTextureAnimationObject)subTextureAnimationObjects.GetByIndex(index);
				return subTextureAnimationObject.GetTextureContainerCharacter(meshContainerName);
			}
			return null;
		}

		/// <summary>
		/// Removes all of a mesh's animations. When no meshes remain, it clears the owning bone
		/// action's reference to this object.
		/// </summary>
		public void Remove(string meshGuid)
		{
			subTextureAnimationObjects.Remove(meshGuid);
			if (subTextureAnimationObjects.Count == 0)
			{
				boneAction.textureAnimationObject = null;
			}
		}

		/// <summary>
		/// Removes one container entry and drops the mesh GUID once its last entry is gone; the
		/// bone action's reference is left as it is.
		/// </summary>
		public void Remove(string meshGuid, string meshContainerName)
		{
			if (subTextureAnimationObjects.Contains(meshGuid))
			{
				int index = subTextureAnimationObjects.IndexOfKey(meshGuid);
				SubTextureAnimationObject subTextureAnimationObject = (SubTextureAnimationObject)subTextureAnimationObjects.GetByIndex(index);
				subTextureAnimationObject.Remove(meshContainerName);
				if (subTextureAnimationObject.NumTextureAnimations == 0)
				{
					subTextureAnimationObjects.Remove(meshGuid);
				}
			}
		}

		/// <summary>
		/// Maps each mesh GUID to its SubTextureAnimationObject, kept sorted by key.
		/// </summary>
		private SortedList subTextureAnimationObjects = new SortedList();
	}
}
