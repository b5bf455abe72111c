using System;
using System.Collections;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	public abstract partial class Character
	{
		/// <summary>
		/// A vertex with position, normal, packed ARGB colour and one texture coordinate.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct PositionNormalColoredTextured
		{
			public float X, Y, Z;
			public float Nx, Ny, Nz;
			public int Color;
			public float Tu, Tv;

			public PositionNormalColoredTextured(Vector3 position, Vector3 normal, int color, float tu, float tv)
			{
				this.X = position.X;
				this.Y = position.Y;
				this.Z = position.Z;
				this.Nx = normal.X;
				this.Ny = normal.Y;
				this.Nz = normal.Z;
				this.Color = color;
				this.Tu = tu;
				this.Tv = tv;
			}

			public Vector3 Position
			{
				get { return new Vector3(this.X, this.Y, this.Z); }
				set { this.SetPosition(value); }
			}

			public Vector3 Normal
			{
				get { return new Vector3(this.Nx, this.Ny, this.Nz); }
				set { this.SetNormal(value); }
			}

			public Vector3 GetPosition()
			{
				return new Vector3(this.X, this.Y, this.Z);
			}

			public void SetPosition(Vector3 position)
			{
				this.X = position.X;
				this.Y = position.Y;
				this.Z = position.Z;
			}

			public Vector3 GetNormal()
			{
				return new Vector3(this.Nx, this.Ny, this.Nz);
			}

			public void SetNormal(Vector3 normal)
			{
				this.Nx = normal.X;
				this.Ny = normal.Y;
				this.Nz = normal.Z;
			}

			/// <summary>
			/// Position 12, normal 12, colour 4 and texture coordinates 8 bytes.
			/// </summary>
			public static int Size
			{
				get { return 36; }
			}

			public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Diffuse | VertexFormat.Texture1;
		}

		/// <summary>
		/// An environment (cube or sphere) map: the texture files it is made of, the textures
		/// built from them per device, and where it came from.
		/// </summary>
		public class EnvMapUnit : IDisposable
		{
			public string name;
			public ArrayList textureFiles = new ArrayList();
			public ArrayList textureBundles = new ArrayList();
			public byte[] fileBytes;
			public object sourceObj;
			/// <summary>
			/// One texture file is a sphere map (mat cap); six are the faces of a cube map.
			/// </summary>
			public bool isSphereMat
			{
				get { return this.textureFiles.Count == 1 || this.textureBundles.Count == 1; }
			}

			public EnvMapUnit(string name)
			{
				this.name = name;
			}

			/// <summary>
			/// True when a texture of the map has see-through pixels; set by SetAlphaState.
			/// </summary>
			public bool hasAlpha;

			public void SetAlphaState()
			{
				this.hasAlpha = false;
				foreach (DeviceTextureBundle bundle in this.textureBundles)
				{
					if (bundle != null && DeviceTextureBundle.IsTransparent(bundle))
					{
						this.hasAlpha = true;
						break;
					}
				}
			}

			public void Dispose()
			{
				foreach (DeviceTextureBundle bundle in this.textureBundles)
				{
					if (bundle != null)
					{
						bundle.Dispose();
					}
				}
				this.textureBundles.Clear();
			}
		}

		/// <summary>
		/// Orders characters by the distance of their centres along the view direction from
		/// the eye: far to near (for transparent drawing), or near to far with nearFirst.
		/// </summary>
		public class PositionSortClass : IComparer
		{
			private Vector3 vEyePt;
			private Vector3 vViewDir;
			private bool nearFirst;

			public PositionSortClass(Vector3 vEyePt, Vector3 vViewDir, bool nearFirst)
			{
				this.vEyePt = vEyePt;
				this.vViewDir = vViewDir;
				this.nearFirst = nearFirst;
			}

			public int Compare(object left, object right)
			{
				Character a = left as Character;
				Character b = right as Character;
				if (a == null || b == null)
				{
					return 0;
				}
				float da = Vector3.Dot(a.ObjectCenter - this.vEyePt, this.vViewDir);
				float db = Vector3.Dot(b.ObjectCenter - this.vEyePt, this.vViewDir);
				int result = da.CompareTo(db);
				return this.nearFirst ? result : -result;
			}
		}

		/// <summary>
		/// An embedded animation blended into the main one with a weight; its
		/// frameBlendingObjects (FrameDerived.FrameBlendingObject) give the pose per frame.
		/// </summary>
		public class EmbededAnimationBlendingObject
		{
			public float weight;
			public ArrayList frameBlendingObjects = new ArrayList();

			public EmbededAnimationBlendingObject()
			{
			}
		}

		/// <summary>
		/// A cube map taken around a still object for its reflections: the texture per device
		/// and where and at what resolution it was taken.
		/// </summary>
		public class StaticCubeMapInfo
		{
			public Hashtable cubeTextures = new Hashtable();
			public Vector3 position;
			public int resolution = CubeMapResolution;
		}

		/// <summary>
		/// Embedded animations blended into this character's pose each update.
		/// </summary>
		public ArrayList embededAnimationBlendingObjects;
	}
}
