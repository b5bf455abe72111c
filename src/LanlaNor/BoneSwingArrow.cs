/*
 * Draws an arrow mesh as a gizmo attached to a parent transform and tests a cursor ray against it.
 * InitializeDeviceObjects loads the mesh once into static arrays shared by every instance, and
 * must run before Render draws. SetScale fixes a base size from the bone size, while Render
 * recomputes lengthScale each frame from the gizmo's world-space size. isUnderCursor rebuilds the
 * same world transform from that last lengthScale, so picking follows the most recently drawn
 * arrow. Parent and local matrices are combined with their axis rows normalized, so scale in
 * either matrix does not distort the arrow.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.IO;
using CustomVertex = LanlaNor.CustomVertex;

namespace LanlaNor
{
	public class BoneSwingArrow
	{
		/// <summary>
		/// Static, so the first successful load is shared by every instance; only positions and
		/// normals are kept, and texture coordinates are dropped.
		/// </summary>
		private static CustomVertex.PositionNormal[] verts;

		private static short[] indices;

		private BaseGraphicWindow graphicWindow;

		private float lengthAfterSizeScale;

		public bool isSelectedFrameSetForSwingSpinOp;

		private SurfaceTriangle[] triangleList;

		private Vector3 arrowCenterPt;

		private float arrowRadius;

		private bool selected;

		/// <summary>
		/// Red when selected; the unselected material is blue unless the colour constructor
		/// overrides it.
		/// </summary>
		private Material selectedMaterial;

		private Material unSelectedMaterialSwingSpinSet;

		/// <summary>
		/// Render draws nothing while this is false.
		/// </summary>
		public bool canRender;

		private Device device
		{
			get
			{
				return graphicWindow.device;
			}
		}

		public Matrix ParentMatrix
		{
			get
			{
				return parentMatrix;
			}
			set
			{
				parentMatrix = value;
				// Rows 1 to 3 hold the transformed X, Y and Z axes; normalizing each one removes
				// scale but keeps rotation, and M41 to M43 (translation) are left alone. For
				// example, an X row of (2,0,0) becomes (1,0,0).
				Vector3 axisX = new Vector3(parentMatrix.M11, parentMatrix.M12, parentMatrix.M13);
				Vector3 axisY = new Vector3(parentMatrix.M21, parentMatrix.M22, parentMatrix.M23);
				Vector3 axisZ = new Vector3(parentMatrix.M31, parentMatrix.M32, parentMatrix.M33);
				axisX.Normalize();
				axisY.Normalize();
				axisZ.Normalize();
				parentMatrix.M11 = axisX.X;
				parentMatrix.M12 = axisX.Y;
				parentMatrix.M13 = axisX.Z;
				parentMatrix.M21 = axisY.X;
				parentMatrix.M22 = axisY.Y;
				parentMatrix.M23 = axisY.Z;
				parentMatrix.M31 = axisZ.X;
				parentMatrix.M32 = axisZ.Y;
				parentMatrix.M33 = axisZ.Z;
			}
		}

		private Matrix parentMatrix = Matrix.Identity;

		public Matrix matrix = Matrix.Identity;

		private float scale = 5f;

		private float lengthScale = 1f;

		public BoneSwingArrow(BaseGraphicWindow graphicWindow)
		{
			this.graphicWindow = graphicWindow;
			selectedMaterial.Diffuse = (Color4)System.Drawing.Color.Red;
			selectedMaterial.Ambient = selectedMaterial.Diffuse;
			unSelectedMaterialSwingSpinSet.Diffuse = (Color4)System.Drawing.Color.Blue;
			unSelectedMaterialSwingSpinSet.Ambient = unSelectedMaterialSwingSpinSet.Diffuse;
		}

		/// <summary>
		/// Chains to the base constructor, then replaces only the unselected colour.
		/// </summary>
		public BoneSwingArrow(BaseGraphicWindow graphicWindow, System.Drawing.Color materialColor) : this(graphicWindow)
		{
			unSelectedMaterialSwingSpinSet.Diffuse = (Color4)materialColor;
			unSelectedMaterialSwingSpinSet.Ambient = unSelectedMaterialSwingSpinSet.Diffuse;
		}

		public void InitializeDeviceObjects(Device device)
		{
			// Checks the static verts, so the file is read at most once per process whatever the
			// number of instances.
			if (verts == null)
			{
				try
				{
					// Loads the mesh with graphicWindow's device.
					Mesh mesh = Mesh.FromFile(graphicWindow.device, Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "AnimationDesign", "swingArrow.x"), MeshFlags.Managed);
					// Vertex data is read as PositionNormalTextured structs, so the file's vertex
					// layout must match that struct's size for the reads to line up.
					CustomVertex.PositionNormalTextured[] vertexData = new CustomVertex.PositionNormalTextured[mesh.VertexCount];
					DataStream vertexStream = mesh.LockVertexBuffer(LockFlags.None);
					vertexStream.Seek(0L, SeekOrigin.Begin);
					vertexStream.ReadRange(vertexData, 0, mesh.VertexCount);
					mesh.UnlockVertexBuffer();
					verts = new CustomVertex.PositionNormal[vertexData.Length];
					for (int i = 0; i < vertexData.Length; i++)
					{
						verts[i].Position = vertexData[i].Position;
						verts[i].Normal = vertexData[i].Normal;
					}
					DataStream indexStream = mesh.LockIndexBuffer(LockFlags.None);
					indexStream.Seek(0L, SeekOrigin.Begin);
					// Three 16-bit indices per face, matching the 16-bit index buffer a mesh gets
					// when loaded without a 32-bit flag.
					short[] indexData = new short[mesh.FaceCount * 3];
					indexStream.ReadRange(indexData, 0, indexData.Length);
					mesh.UnlockIndexBuffer();
					indices = new short[indexData.Length];
					for (int j = 0; j < indexData.Length; j++)
					{
						indices[j] = indexData[j];
					}
					mesh.Dispose();
				}
				catch
				{
					// On any load failure the user is told and the application is asked to exit,
					// and verts stays null.
					System.Windows.Forms.MessageBox.Show("Failed to initialize arrow object");
					System.Windows.Forms.Application.Exit();
				}
			}
		}

		public void SetScale(float boneSize, float boneLength)
		{
			// For example, boneSize 1.8 gives scale 2 and lengthAfterSizeScale 16.
			scale = boneSize / 0.9f;
			float num = 8f;
			lengthAfterSizeScale = num * scale;
		}

		public bool isUnderCursor(Vector3 projectPt, Vector3 projectDir)
		{
			// Builds the same world matrix Render used, including the lengthScale Render last
			// computed.
			Matrix matrix = this.matrix * parentMatrix;
			Vector3 axisX = new Vector3(matrix.M11, matrix.M12, matrix.M13);
			Vector3 axisY = new Vector3(matrix.M21, matrix.M22, matrix.M23);
			Vector3 axisZ = new Vector3(matrix.M31, matrix.M32, matrix.M33);
			axisX.Normalize();
			axisY.Normalize();
			axisZ.Normalize();
			matrix.M11 = axisX.X;
			matrix.M12 = axisX.Y;
			matrix.M13 = axisX.Z;
			matrix.M21 = axisY.X;
			matrix.M22 = axisY.Y;
			matrix.M23 = axisY.Z;
			matrix.M31 = axisZ.X;
			matrix.M32 = axisZ.Y;
			matrix.M33 = axisZ.Z;
			// Inverting the world transform brings the ray into the mesh's model space, so the
			// model-space sphere and triangles are tested without being transformed.
			Matrix worldToModel = Matrix.Invert(Matrix.Scaling(lengthScale, 1f, 1f) * Matrix.Scaling(scale, scale, scale) * matrix);
			projectPt = Vector3.TransformCoordinate(projectPt, worldToModel);
			projectDir = Vector3.TransformNormal(projectDir, worldToModel);
			projectDir.Normalize();
			// Cheap bounding-sphere rejection before any triangle test.
			if (!My3DUtil.IsProjectionLineGoesThroughObject(-1f, arrowCenterPt, arrowRadius, projectPt, projectDir))
			{
				return false;
			}
			// A sphere centre behind the ray origin counts as a miss.
			if (Vector3.Dot(projectDir, arrowCenterPt - projectPt) < 0f)
			{
				return false;
			}
			// Each triangle's edge planes are built from cross products of the vectors from the
			// ray origin to its vertices. The ray passes through the triangle when its direction
			// lies on one side of all three planes, and which side depends on whether the origin
			// is in front of the face, so both windings are accepted. The first hit returns true.
			for (int i = 0; i < triangleList.Length; i++)
			{
				Vector3 toVertex0 = projectPt - triangleList[i].vPt0;
				Vector3 toVertex1 = projectPt - triangleList[i].vPt1;
				Vector3 toVertex2 = projectPt - triangleList[i].vPt2;
				Vector3 edgeNormal01 = Vector3.Cross(toVertex0, toVertex1);
				edgeNormal01.Normalize();
				Vector3 edgeNormal12 = Vector3.Cross(toVertex1, toVertex2);
				edgeNormal12.Normalize();
				Vector3 edgeNormal20 = Vector3.Cross(toVertex2, toVertex0);
				edgeNormal20.Normalize();
				if (Vector3.Dot(projectPt - triangleList[i].vCenterPt, triangleList[i].vNormal) > 0f)
				{
					if (Vector3.Dot(projectDir, edgeNormal01) > 0f || Vector3.Dot(projectDir, edgeNormal12) > 0f || Vector3.Dot(projectDir, edgeNormal20) > 0f)
					{
						continue;
					}
				}
				else if (Vector3.Dot(projectDir, edgeNormal01) < 0f || Vector3.Dot(projectDir, edgeNormal12) < 0f || Vector3.Dot(projectDir, edgeNormal20) < 0f)
				{
					continue;
				}
				return true;
			}
			return false;
		}

		public void MakeSelectedLooking()
		{
			selected = true;
		}

		public void MakeUnSelectedLooking()
		{
			selected = false;
		}

		public void Render()
		{
			if (canRender)
			{
				// Clearing depth makes the arrow draw over the scene already rendered.
				graphicWindow.ClearZBuffer();
				// Fill and cull modes are saved here and restored after drawing.
				FillMode fillMode = (FillMode)device.GetRenderState(RenderState.FillMode);
				Cull cull = (Cull)device.GetRenderState(RenderState.CullMode);
				device.SetRenderState(RenderState.FillMode, FillMode.Solid);
				Matrix matrix = this.matrix * parentMatrix;
				Vector3 axisX = new Vector3(matrix.M11, matrix.M12, matrix.M13);
				Vector3 axisY = new Vector3(matrix.M21, matrix.M22, matrix.M23);
				Vector3 axisZ = new Vector3(matrix.M31, matrix.M32, matrix.M33);
				axisX.Normalize();
				axisY.Normalize();
				axisZ.Normalize();
				matrix.M11 = axisX.X;
				matrix.M12 = axisX.Y;
				matrix.M13 = axisX.Z;
				matrix.M21 = axisY.X;
				matrix.M22 = axisY.Y;
				matrix.M23 = axisY.Z;
				matrix.M31 = axisZ.X;
				matrix.M32 = axisZ.Y;
				matrix.M33 = axisZ.Z;
				float gismoWorldSpaceHalfSize = GetGismoWorldSpaceHalfSize();
				// For example, a half size of 32 with lengthAfterSizeScale 16 gives 2. Only X is
				// stretched, so the arrow's length follows its size on screen while its thickness
				// follows the bone size.
				lengthScale = gismoWorldSpaceHalfSize / lengthAfterSizeScale;
				device.SetRenderState(RenderState.CullMode, Cull.None);
				// Order matters: stretch along X first, then uniform scale, then the
				// orthonormalized placement.
				device.SetTransform(TransformState.World, Matrix.Scaling(lengthScale, 1f, 1f) * Matrix.Scaling(scale, scale, scale) * matrix);
				graphicWindow.device.SetTexture(0, null);
				if (selected)
				{
					graphicWindow.device.Material = selectedMaterial;
				}
				else
				{
					graphicWindow.device.Material = unSelectedMaterialSwingSpinSet;
				}
				// Draws straight from the static arrays on each call, with no vertex buffer.
				graphicWindow.device.DrawIndexedUserPrimitives<short, CustomVertex.PositionNormal>(PrimitiveType.TriangleList, 0, verts.Length, indices.Length / 3, indices, Format.Index16, verts, CustomVertex.PositionNormal.Size);
				device.SetRenderState(RenderState.FillMode, fillMode);
				device.SetRenderState(RenderState.CullMode, cull);
			}
		}

		private float GetGismoWorldSpaceHalfSize()
		{
			// The gizmo size is measured at the parent's translation (M41 to M43).
			return My3DUtil.GetGismoWroldSpaceHalfSizeStatic(graphicWindow, new Vector3(parentMatrix.M41, parentMatrix.M42, parentMatrix.M43), new Vector2(28f, 0f));
		}

		public void Dispose()
		{
		}
	}
}
