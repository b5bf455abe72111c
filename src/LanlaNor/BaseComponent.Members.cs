using System;
using System.Collections;
using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// Fields and simple state of BaseComponent that the rest of the class and its callers use:
	/// the owning frame and holder, the subdivision links, the counts kept by the add/remove code,
	/// the bounds, the per-element info arrays and the import/export maps.
	/// </summary>
	public partial class BaseComponent
	{
		#region Owner and subdivision links

		/// <summary>The frame whose mesh container holds this component's mesh.</summary>
		public FrameDerived frame;
		/// <summary>The character holder the component belongs to.</summary>
		public BaseCharacterHolder characterHolder;
		/// <summary>The mesh container of frame, cached while a mesh is built.</summary>
		public MeshContainerDerived meshContainer;

		/// <summary>The less subdivided level this one was made from, or null for a base mesh.</summary>
		public BaseComponent subdivisionParentComponent;
		/// <summary>The next subdivision level made from this one, or null.</summary>
		public BaseComponent subdivisionComponent;
		/// <summary>The component whose vertices this one's vertices are bound to.</summary>
		public BaseComponent vertexBaryBindingComponent;

		/// <summary>True for a subdivision level, i.e. a component made from a parent mesh.</summary>
		public bool Subdivided
		{
			get { return this.subdivisionParentComponent != null; }
		}

		public int stateSubdivisionLevel;
		/// <summary>
		/// Level the subdivision toggle restores: 0 when nothing is stored (the toggle takes the
		/// preset level), below 0 while toggled off (see ModelDesigner.DisableSubdivisionOnToggling).
		/// </summary>
		public int subdToggleLevel;
		/// <summary>1 for even edge spacing on creases, -1 for off, 0 when not set.</summary>
		public int evenEdgeSpacingOnCreaseSubdivisionFlag;

		#endregion

		#region Counts and state

		public int totalNumVertexs;
		public int totalNumISOVertexs;
		public int totalNumEdges;
		public int totalNumPolys;
		public int numMeshVertices;
		public int numFaces;
		public int numNgons;

		public ChangeFlags changeFlags;

		public bool selected;
		public bool freezed;
		public bool symmetryWeld;
		public bool hasSelectedVertices;
		public bool isCC3StyleImport;

		public bool normalsModified;
		public bool normalsModifiedBeforeOperation;
		public bool normalsModifiedOnPositiveSide;

		public bool createShadowRelatedData;
		public bool fetchingMesh;
		public bool updateWithUV;
		public bool texturedAlways;
		public bool useVertsPositionNormalStruct;
		public bool canCreateRenderBuffers = true;
		private bool inVertexColorModeInternal;
		/// <summary>Time of the last mesh build.</summary>
		public float meshBuildTime;

		public bool meshUpdated_Embree_Vertex;
		public bool meshUpdated_Embree_Edge;
		public bool meshUpdated_Embree_Poly;

		#endregion

		#region Bounds

		public float boundingRadius;
		public float boundingBoxWidth;
		public float boundingBoxHeight;
		public float boundingBoxLength;
		public Vector3 boundingBoxCenterPoint;
		public Vector3 objectSpaceBoundingCenter;
		/// <summary>Average of all vertex and isolated vertex positions.</summary>
		public Vector3 massCenter;
		/// <summary>Average of the mesh vertex positions.</summary>
		public Vector3 meshMassCenter;

		#endregion

		#region Per-element infos

		public VertexSkinInfo[] ar_VertexSkinInfos;
		public VertexAttachingGroupMiscInfo[] ar_VertexAttachingGroupMiscInfos = new VertexAttachingGroupMiscInfo[0];
		public VertexBaryBindingInfo[] ar_VertexBaryBindingInfos;
		public LanlaNor.AnimationDesign.VertexRenderingInfo[] ar_VertexRenderingInfos = new LanlaNor.AnimationDesign.VertexRenderingInfo[0];
		public LanlaNor.AnimationDesign.VertexModelingAidInfo[] ar_VertexModelingAidInfos = new LanlaNor.AnimationDesign.VertexModelingAidInfo[0];
		public LanlaNor.AnimationDesign.VertexModelingAidInfo[] ar_ISOVertexModelingAidInfos = new LanlaNor.AnimationDesign.VertexModelingAidInfo[0];
		public LanlaNor.AnimationDesign.EdgeModelingAidInfo[] ar_EdgeModelingAidInfos = new LanlaNor.AnimationDesign.EdgeModelingAidInfo[0];
		public LanlaNor.AnimationDesign.PolygonModelingAidInfo[] ar_PolygonModelingAidInfos = new LanlaNor.AnimationDesign.PolygonModelingAidInfo[0];
		public LanlaNor.AnimationDesign.PolygonScrPresentInfo[] ar_PolygonScrPresentInfos = new LanlaNor.AnimationDesign.PolygonScrPresentInfo[0];
		public LanlaNor.AnimationDesign.PolygonFaceInfo[] ar_PolygonFaceInfos = new LanlaNor.AnimationDesign.PolygonFaceInfo[0];
		/// <summary>Ids attached to single elements; null until one is assigned.</summary>
		public LanlaNor.AnimationDesign.SubobjectMiscInfo[] ar_SubobjectMiscInfo_Vertex;
		public LanlaNor.AnimationDesign.SubobjectMiscInfo[] ar_SubobjectMiscInfo_Edge;
		public LanlaNor.AnimationDesign.SubobjectMiscInfo[] ar_SubobjectMiscInfo_Polygon;

		// Copies kept while an operation may restore them.
		public VertexSmoothGroupInfo[] ar_VertexSmoothGroupInfosSaved;
		public VertexAttachingGroupInfo[] ar_VertexAttachingGroupInfosSaved;
		public VertexEdgeInfo[] ar_VertexEdgeInfosSaved;
		public EdgeSubdCreaseValues[] ar_EdgeSubdCreaseValuesSaved;

		/// <summary>Face bindings, keyed by the bound component.</summary>
		public Hashtable tb_FaceBaryBindingInfo;
		public Hashtable tb_FaceBaryBindingDirectionInfo;
		// Face and vertex bindings as loaded from a file, resolved by name once all objects exist.
		public ArrayList faceBaryBindingInfoCharacterNames;
		public ArrayList faceBaryBindingInfoComponentNames;
		public ArrayList rAr_FaceBaryBindingInfo;
		public ArrayList rAr_FaceBaryBindingDirectionInfo;
		public string vertexBaryBindingInfoCharacterName;
		public string vertexBaryBindingInfoComponentName;

		#endregion

		#region Mesh building data

		/// <summary>User normals, one Vector3 per mesh vertex, or null.</summary>
		public ArrayList normals;
		public Vector3[] faceNormals;
		public int[] edgeAdjs;
		public EdgeIndexInPolyInfo[] edgeIndexInPolyInfos;
		public int[] tri_polyIndex;
		public int[] tri_faceIndex;
		// Mesh vertex index -> component vertex / uv vertex / attaching group.
		public int[] vertexIndexMap;
		public int[] uvVertexIndexMap;
		public int[] attachingGroupIndexMap;
		/// <summary>Triangle corner indices of the mesh being exported, three per face.</summary>
		public ArrayList exportingMeshFaceIndices;

		// Index maps and extra positions/UVs/normals an imported file held beyond the vertices,
		// kept so that the object can be written back as it came.
		public int vLength;
		public int[] vIndexMap;
		public int[] vIndexMap2;
		public float[] vsExtraX;
		public float[] vsExtraY;
		public float[] vsExtraZ;
		public int vtLength;
		public int[] vtIndexMap;
		public int[] vtIndexMap2;
		public float[] vtsExtraX;
		public float[] vtsExtraY;
		public int vnLength;
		public int[] vnIndexMap;
		public int[] vnIndexMap2;
		public float[] vnsExtraX;
		public float[] vnsExtraY;
		public float[] vnsExtraZ;

		#endregion

		#region Mesh update after vertices moved

		/// <summary>
		/// Writes the current positions of the given vertices into every mesh vertex made from
		/// them, in whichever vertex array the mesh container holds, and uploads the mesh.
		/// </summary>
		public void UpdateMeshVerticesPositions(ArrayList vertices)
		{
			if (vertices == null || this.frame == null) return;
			MeshContainerDerived mesh = this.frame.MeshContainer as MeshContainerDerived;
			if ((object)mesh == null) return;
			foreach (BaseVertex v in vertices)
			{
				if (v == null || v.component != this || v.vertexIndexInArray < 0 || v.vertexIndexInArray >= this.ar_VertexMeshVerticesIndexInfos.Length) continue;
				Vector3 pos = this.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
				int[] meshIndices = VertexMeshVerticesIndexInfo.GetVertexMeshVerticesIndices(v.vertexIndexInArray, this.ar_VertexMeshVerticesIndexInfos);
				if (meshIndices == null) continue;
				foreach (int mi in meshIndices)
				{
					if (mi < 0) continue;
					if (mesh.vertsPositionNormalTextured != null && mi < mesh.vertsPositionNormalTextured.Length)
						mesh.vertsPositionNormalTextured[mi].Position = pos;
					else if (mesh.vertsPositionNormal != null && mi < mesh.vertsPositionNormal.Length)
						mesh.vertsPositionNormal[mi].Position = pos;
					else if (mesh.vertsPositionNormalColoredTextured != null && mi < mesh.vertsPositionNormalColoredTextured.Length)
					{
						mesh.vertsPositionNormalColoredTextured[mi].X = pos.X;
						mesh.vertsPositionNormalColoredTextured[mi].Y = pos.Y;
						mesh.vertsPositionNormalColoredTextured[mi].Z = pos.Z;
					}
					else if (mesh.vertsPositionNormalColored != null && mi < mesh.vertsPositionNormalColored.Length)
						mesh.vertsPositionNormalColored[mi].Position = pos;
				}
			}
			this.meshUpdated_Embree_Vertex = true;
			this.meshUpdated_Embree_Edge = true;
			this.meshUpdated_Embree_Poly = true;
			if (this.changeFlags != null) this.changeFlags.geometryTransformed = true;
			UpdateOnDesignMode();
		}

		/// <summary>Moves the mesh vertices of the given vertices and recomputes the normals around them.</summary>
		public void UpdateAfterDeforming(ArrayList vertices)
		{
			UpdateMeshVerticesPositions(vertices);
			UpdateNormals(vertices);
		}

		/// <summary>As UpdateAfterDeforming, also dropping the custom-normal flag of the vertices.</summary>
		public void UpdateAfterDeformingAndClearNormalCustomizedFlag(ArrayList vertices)
		{
			UpdateMeshVerticesPositions(vertices);
			UpdateNormalsAndClearNormalCustomizedFlag(vertices);
		}

		#endregion

		#region Screen bounds and symmetry

		/// <summary>Screen rectangle of the component's bounding box in the active view.</summary>
		public System.Drawing.RectangleF scrBoundingRect;

		public bool BoundingRectContainsPoint(float x, float y)
		{
			return this.scrBoundingRect.Contains(x, y);
		}

		public bool BoundingRectIntersectWith(System.Drawing.RectangleF rect)
		{
			return this.scrBoundingRect.IntersectsWith(rect);
		}

		/// <summary>Marks every vertex as having no symmetry partner.</summary>
		public virtual void ClearSymmetryInfo()
		{
			for (int i = 0; i < this.ar_VertexSymmetryInfos.Length; i++)
			{
				this.ar_VertexSymmetryInfos[i].symmetryNone = true;
				this.ar_VertexSymmetryInfos[i].symmetryCenter = false;
				this.ar_VertexSymmetryInfos[i].symmetryPositive = false;
				this.ar_VertexSymmetryInfos[i].symmetryVertexIndex = -1;
			}
		}

		public static void ClearSymmetryInfo(BaseComponent component)
		{
			if (component != null) component.ClearSymmetryInfo();
		}

		#endregion
	}
}
