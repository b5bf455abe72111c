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

		/// <summary>Restores the recorded normals without touching the symmetry side.</summary>
		public static void ApplyVertexSmoothGroupInfoRecord(BaseComponent component)
		{
			ApplyVertexSmoothGroupInfoRecord(component, false);
		}

		/// <summary>True when the component is listed in its character holder.</summary>
		public static bool ContainedInCharacterHolder(BaseComponent component)
		{
			return component != null && component.characterHolder != null && component.characterHolder.components.Contains(component);
		}
	}
}
