/*
 * Draws a cone arrow mesh with a world matrix the caller supplies and tests a cursor ray against
 * it. The first constructor call loads the vertices, indices, triangle list and bounding sphere
 * into static fields that later instances reuse. Render chooses a highlight, supplied or default
 * material. isUnderCursor needs the same matrix that was passed to Render so picking matches the
 * drawing.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.IO;
using CustomVertex = LanlaNor.CustomVertex;

namespace LanlaNor
{
	public class ConeArrow
	{
		private static CustomVertex.PositionNormal[] verts;

		private static short[] indices;

		private BaseGraphicWindow graphicWindow;

		private float scale = 10f;

		private static SurfaceTriangle[] triangleList;

		private static Vector3 arrowCenterPt;

		private static float arrowRadius;

		private Material normalMaterial;

		private Material hilightedMaterial;

		public ConeArrow(BaseGraphicWindow graphicWindow)
		{
			this.graphicWindow = graphicWindow;
			// The first construction loads the static geometry; later ones skip straight to
			// setting up materials.
			if (verts == null)
			{
				try
				{
					Mesh mesh = Mesh.FromFile(this.graphicWindow.device, Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "Character", "Mis", "lightArrow.x"), MeshFlags.Managed);
					DataStream vertexStream = mesh.LockVertexBuffer(LockFlags.None);
					vertexStream.Seek(0L, SeekOrigin.Begin);
					CustomVertex.PositionNormalTextured[] vertexData = new CustomVertex.PositionNormalTextured[mesh.VertexCount];
					vertexStream.ReadRange(vertexData, 0, vertexData.Length);
					mesh.UnlockVertexBuffer();
					verts = new CustomVertex.PositionNormal[vertexData.Length];
					for (int i = 0; i < vertexData.Length; i++)
					{
						verts[i].Position = vertexData[i].Position;
						verts[i].Normal = vertexData[i].Normal;
					}
					short[] indexData = new short[mesh.FaceCount * 3];
					DataStream indexStream = mesh.LockIndexBuffer(LockFlags.None);
					indexStream.Seek(0L, SeekOrigin.Begin);
					indexStream.ReadRange(indexData, 0, indexData.Length);
					mesh.UnlockIndexBuffer();
					indices = new short[indexData.Length];
					for (int j = 0; j < indexData.Length; j++)
					{
						indices[j] = indexData[j];
					}
					// The triangle list and bounding sphere are taken in model space before the
					// mesh is disposed, and isUnderCursor uses them.
					triangleList = My3DUtil.GetPositionNormalMeshTriangleList(mesh);
					BoundingSphere boundingSphere = My3DUtil.ComputeBoundingSphere(mesh);
					arrowRadius = boundingSphere.Radius;
					arrowCenterPt = boundingSphere.Center;
					mesh.Dispose();
				}
				catch
				{
					System.Windows.Forms.MessageBox.Show("Failed to initialize arrow object");
					System.Windows.Forms.Application.Exit();
					// The statics are reset to null and the exception is rethrown, so the
					// constructor fails and the next construction tries the load again.
					verts = null;
					indices = null;
					triangleList = null;
					throw;
				}
			}
			normalMaterial = default(Material);
			normalMaterial.Diffuse = (Color4)System.Drawing.Color.LightGray;
			normalMaterial.Ambient = normalMaterial.Diffuse;
			hilightedMaterial = default(Material);
			hilightedMaterial.Diffuse = (Color4)System.Drawing.Color.Red;
			hilightedMaterial.Ambient = hilightedMaterial.Diffuse;
		}

		public bool isUnderCursor(Vector3 projectPt, Vector3 projectDir, Matrix matrix)
		{
			// Uniform scale 10 is applied before the caller's matrix, as in Render, and the
			// inverse maps the ray into model space for the sphere and triangle tests below.
			Matrix worldToModel = Matrix.Invert(Matrix.Scaling(scale, scale, scale) * matrix);
			projectPt = Vector3.TransformCoordinate(projectPt, worldToModel);
			projectDir = Vector3.TransformNormal(projectDir, worldToModel);
			projectDir.Normalize();
			if (!My3DUtil.IsProjectionLineGoesThroughObject(-1f, arrowCenterPt, arrowRadius, projectPt, projectDir))
			{
				return false;
			}
			if (Vector3.Dot(projectDir, arrowCenterPt - projectPt) < 0f)
			{
				return false;
			}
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

		public void Render(Matrix matrix, bool underCursor)
		{
			// Passes a default material with hasMaterialIn false, so the material is ignored.
			Render(matrix, underCursor, default(Material), false);
		}

		public void Render(Matrix matrix, bool underCursor, Material material, bool hasMaterialIn)
		{
			graphicWindow.device.SetTransform(TransformState.World, Matrix.Scaling(scale, scale, scale) * matrix);
			// Precedence: highlight when under the cursor, then the supplied material if
			// hasMaterialIn, otherwise light gray.
			if (hasMaterialIn && !underCursor)
			{
				graphicWindow.device.Material = material;
			}
			else if (underCursor)
			{
				graphicWindow.device.Material = hilightedMaterial;
			}
			else
			{
				graphicWindow.device.Material = normalMaterial;
			}
			// Sets the vertex format to match the PositionNormal array drawn below.
			graphicWindow.device.VertexFormat = CustomVertex.PositionNormal.Format;
			graphicWindow.device.SetTexture(0, null);
			graphicWindow.device.DrawIndexedUserPrimitives<short, CustomVertex.PositionNormal>(PrimitiveType.TriangleList, 0, verts.Length, indices.Length / 3, indices, Format.Index16, verts, CustomVertex.PositionNormal.Size);
		}

		public void Dispose()
		{
			// triangleList is static, so this clears the list shared by every instance.
			triangleList = null;
		}
	}
}
