using System.Collections;
using SlimDX;

namespace LanlaNor
{
	public partial class BaseComponent
	{
		/// <summary>
		/// Brings the per-vertex custom-normal flags in line with the component's normalsModified
		/// state: all customised when the component's normals are modified, none otherwise.
		/// </summary>
		public static void SynclonizeCustomNormalInfo(BaseComponent component)
		{
			foreach (BaseVertex v in component.ar_Vertexs)
			{
				if (v != null)
					v.normalCustomized = component.normalsModified;
			}
		}

		/// <summary>
		/// As UpdateAfterDeforming, first marking the recorded normals of the vertices as moved so
		/// their custom normals are turned along with the surface.
		/// </summary>
		public void UpdateAfterDeformingAndSetVertexNormalTransformedFlag(ArrayList vertices)
		{
			SetVertexNormalTransformedFlags(vertices);
			UpdateAfterDeforming(vertices);
		}

		protected static void SetVertexNormalTransformedFlags(ArrayList vertices)
		{
			if (vertices == null) return;
			foreach (BaseVertex v in vertices)
			{
				if (v != null && v.vertexSmoothGroupInfoRecord != null)
					v.vertexSmoothGroupInfoRecord.normalChanged = true;
			}
		}

		/// <summary>
		/// Writes the attaching-group UVs of every vertex into the mesh vertices built from them
		/// and uploads the mesh.
		/// </summary>
		public virtual void UpdateMeshUVMappings()
		{
			if (this.frame == null) return;
			MeshContainerDerived mesh = this.frame.MeshContainer as MeshContainerDerived;
			if ((object)mesh == null) return;
			for (int i = 0; i < this.ar_Vertexs.Length && i < this.ar_VertexAttachingGroupInfos.Length; i++)
			{
				if (this.ar_Vertexs[i] == null) continue;
				VertexAttachingGroupInfo info = this.ar_VertexAttachingGroupInfos[i];
				for (int ag = 0; ag < info.numAttachingGroups; ag++)
				{
					VertexAttachingGroup g = ag == 0 ? info.attachingGroup0 : info.attachingGroupsExtended[ag - 1];
					SetMeshVertexUV(mesh, g.smoothGroup0.meshVertexIndex, g.u, g.v);
					if (g.smoothGroupsExtended != null)
					{
						foreach (VertexAttachingSmoothGroup sg in g.smoothGroupsExtended)
							SetMeshVertexUV(mesh, sg.meshVertexIndex, g.u, g.v);
					}
				}
			}
			UpdateOnDesignMode();
		}

		private static void SetMeshVertexUV(MeshContainerDerived mesh, int mi, float u, float v)
		{
			if (mi < 0) return;
			if (mesh.vertsPositionNormalTextured != null && mi < mesh.vertsPositionNormalTextured.Length)
			{
				mesh.vertsPositionNormalTextured[mi].Tu = u;
				mesh.vertsPositionNormalTextured[mi].Tv = v;
			}
			else if (mesh.vertsPositionNormalColoredTextured != null && mi < mesh.vertsPositionNormalColoredTextured.Length)
			{
				mesh.vertsPositionNormalColoredTextured[mi].Tu = u;
				mesh.vertsPositionNormalColoredTextured[mi].Tv = v;
			}
		}

		/// <summary>Instance form of ApplyVertexSmoothGroupInfoRecord(component, updateSymmetryNormals).</summary>
		public void ApplyVertexSmoothGroupInfoRecord(bool updateSymmetryNormals)
		{
			ApplyVertexSmoothGroupInfoRecord(this, updateSymmetryNormals);
		}

		/// <summary>True when the component is listed in its character holder.</summary>
		public static bool ContainedInCharacterHolder(BaseComponent component)
		{
			return component != null && component.characterHolder != null && component.characterHolder.components.Contains(component);
		}

		/// <summary>
		/// Builds the component from a triangle list: one vertex per point, one polygon per
		/// triangle (faceIndices holds three point indices per face), edges shared between
		/// neighbouring triangles, and per vertex one smooth group (normal from normals when given)
		/// and one UV group (from us/vs when given). Degenerate triangles, indices outside the
		/// points and triangles that would give an edge a third face are dropped; newFaceIndex maps
		/// each source face to its polygon index, -1 when dropped.
		/// </summary>
		public static void ConstructComponentGeometryContent(BaseComponent component, Vector3[] points, Vector3[] normals, float[] us, float[] vs, int[] faceIndices, out int[] newFaceIndex)
		{
			int numFaces = faceIndices == null ? 0 : faceIndices.Length / 3;
			newFaceIndex = new int[numFaces];
			component.AllocateNewGeometryInMemory(points.Length, 0, numFaces);
			// The designer's components get the designer's element types; others keep the bases.
			bool designer = component is LanlaNor.AnimationDesign.Component;
			BaseVertex[] verts = new BaseVertex[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				verts[i] = designer ? new Vertex(component) : new BaseVertex(component);
				component.AddVertexIntoArray(verts[i]);
				component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_XXX = points[i];
			}
			Hashtable edgeTable = new Hashtable();
			for (int f = 0; f < numFaces; f++)
			{
				newFaceIndex[f] = -1;
				int[] idx = { faceIndices[3 * f], faceIndices[3 * f + 1], faceIndices[3 * f + 2] };
				if (idx[0] == idx[1] || idx[1] == idx[2] || idx[2] == idx[0]) continue;
				bool valid = true;
				for (int k = 0; k < 3 && valid; k++)
				{
					if (idx[k] < 0 || idx[k] >= points.Length) { valid = false; break; }
					BaseEdge existing = (BaseEdge)edgeTable[EdgeKey(idx[k], idx[(k + 1) % 3])];
					if (existing != null && component.ar_EdgeGeometryInfos[existing.edgeIndexInArray].polyB > -1) valid = false;
				}
				if (!valid) continue;
				BasePolygon poly = designer ? new LanlaNor.AnimationDesign.Polygon(component) : new BasePolygon(component);
				component.AddPolyIntoArray(poly);
				for (int k = 0; k < 3; k++)
				{
					BasePolygon.AddVertex(poly, verts[idx[k]]);
				}
				for (int k = 0; k < 3; k++)
				{
					long key = EdgeKey(idx[k], idx[(k + 1) % 3]);
					BaseEdge edge = (BaseEdge)edgeTable[key];
					if (edge == null)
					{
						edge = designer ? new Edge(component) : new BaseEdge(component);
						component.AddEdgeIntoArray(edge);
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertA = verts[idx[k]].vertexIndexInArray;
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].vertB = verts[idx[(k + 1) % 3]].vertexIndexInArray;
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA = poly.polyIndexInArray;
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = -1;
						BaseVertex.AddEdge(verts[idx[k]], edge);
						BaseVertex.AddEdge(verts[idx[(k + 1) % 3]], edge);
						edgeTable[key] = edge;
					}
					else
					{
						component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB = poly.polyIndexInArray;
					}
					BasePolygon.AddEdge(poly, edge);
				}
				newFaceIndex[f] = poly.polyIndexInArray;
			}
			for (int i = 0; i < verts.Length; i++)
			{
				ArrayList polys = BaseVertex.GetAllPolysFromEdges(verts[i]);
				if (polys.Count == 0) continue;
				VertexSmoothGroup smoothGroup = new VertexSmoothGroup();
				VertexSmoothGroup.AssignPolys(ref smoothGroup, polys);
				if (normals != null && i < normals.Length) smoothGroup.normal = normals[i];
				BaseVertex.AddSmoothGroup(verts[i], ref smoothGroup);
				VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
				VertexAttachingGroup.AssignPolys(ref attachingGroup, BaseVertex.GetAllPolysFromSmoothGroups(verts[i]));
				if (us != null && i < us.Length) attachingGroup.u = us[i];
				if (vs != null && i < vs.Length) attachingGroup.v = vs[i];
				BaseVertex.AssignAttachingGroup(verts[i], ref attachingGroup);
			}
		}

		private static long EdgeKey(int a, int b)
		{
			return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
		}
	}
}
