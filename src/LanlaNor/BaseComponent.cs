/*
 * Holds one mesh component's geometry as parallel per-vertex, per-edge and per-polygon arrays, and
 * links it to the other components of its subdivision chain. The component is also tied to a
 * rendering frame and its mesh container. Subdivision components form a chain through
 * subdivisionParentComponent and subdivisionComponent, and several properties walk it up or down.
 * Edge softening and hardening swap in a temporary edge selection, process each endpoint vertex,
 * then restore the user's selection. Material and state arrays are pushed from skinMaterialsUsed
 * into the frame's mesh container. Normals are computed polygons first, then per-vertex smooth
 * groups, either serially or in parallel ranges.
 */
using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using System.Threading.Tasks;
using System.Collections.Concurrent;


namespace LanlaNor
{
	/// <summary>
	/// Summary description for BaseComponent.
	/// 
	/// Usage
	/// 
	/// This is a coded model that has to be converted to voxel data
	/// and possibly add skin material data to build a volume 
	/// 
	/// Uses
	/// 
	/// Main format for most core component operations
	/// 
	/// </summary>
	public partial class BaseComponent
	{
		#region Data

		/// <summary>
		/// Proxies the mesh container's name. The getter returns null when there is no frame or
		/// container, and the setter then silently does nothing.
		/// </summary>
		public System.String Name
		{
			get
			{
				if(frame != null && frame.MeshContainer != null)
				{
					return frame.MeshContainer.Name;
				}
				else 
				{
					return null;
				}
			}
			set
			{
				if(frame != null && frame.MeshContainer != null)
				{
					frame.MeshContainer.Name = value;
				}
			}
		}

		public System.Collections.ArrayList borders = new System.Collections.ArrayList();

		public int symmetryAxis = -1;

        public System.Collections.ArrayList skinMaterialsUsed = new System.Collections.ArrayList();
        /// <summary>
        /// The last*Index fields start at -1 and every ar_ array starts empty. Per-vertex arrays
        /// must stay aligned by index: EnableVertexRefPosition pairs ar_Vertexs[i] with
        /// ar_VertexGeometryInfos[i], while ComputeBoundingInfo looks the same info up through
        /// bv.vertexIndexInArray, so a vertex's slot and its vertexIndexInArray must agree.
        /// </summary>
        public int lastISOVertexIndex = -1;
        /// <summary>
        /// ComputeBoundingInfo reads refVPos on every entry here without a null check. Every ISO
        /// vertex must therefore be non-null and have refVPos set before bounds are computed.
        /// </summary>
        public BaseVertex[] ar_ISOVertexs = new BaseVertex[0];
        public int lastVertexIndex = -1;
        /// <summary>
        /// Slots in this array may be null, and every loop over it in this class skips null
        /// entries.
        /// </summary>
        public BaseVertex[] ar_Vertexs = new BaseVertex[0];
        public VertexGeometryInfo[] ar_VertexGeometryInfos = new VertexGeometryInfo[0];
        public VertexSymmetryInfo[] ar_VertexSymmetryInfos = new VertexSymmetryInfo[0];
        public VertexEdgeInfo[] ar_VertexEdgeInfos = new VertexEdgeInfo[0];
        public VertexFlag[] ar_VertexFlags = new VertexFlag[0];
        public VertexMeshVerticesIndexInfo[] ar_VertexMeshVerticesIndexInfos = new VertexMeshVerticesIndexInfo[0];
        public VertexSmoothGroupInfo[] ar_VertexSmoothGroupInfos = new VertexSmoothGroupInfo[0];
        public VertexAttachingGroupInfo[] ar_VertexAttachingGroupInfos = new VertexAttachingGroupInfo[0];
        public bool[] ar_BaseVertexThreadingFlags = new bool[0];
        public int lastEdgeIndex = -1;
        public BaseEdge[] ar_Edges = new BaseEdge[0];
        public EdgeGeometryInfo[] ar_EdgeGeometryInfos = new EdgeGeometryInfo[0];
        public EdgeSubdCreaseValues[] ar_EdgeSubdCreaseValues = new EdgeSubdCreaseValues[0];
        public bool[] ar_BaseEdgeThreadingFlags = new bool[0];
        /// <summary>
        /// ar_PolygonFlags is indexed in step with ar_Polys, and ar_PolyVertexInfos through each
        /// polygon's polyIndexInArray. Both must be at least as long as the slots that are in use.
        /// </summary>
        public int lastPolyIndex = -1;
        public BasePolygon[] ar_Polys = new BasePolygon[0];
        public bool[] ar_BasePolygonThreadingFlags = new bool[0];
        public BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos0 = new BasePolygonFrontFacingInfo[0];
        public BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos1 = new BasePolygonFrontFacingInfo[0];
        public BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos2 = new BasePolygonFrontFacingInfo[0];
        public BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos3 = new BasePolygonFrontFacingInfo[0];
        public BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos0 = new BasePolygonBackFacingInfo[0];
        public BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos1 = new BasePolygonBackFacingInfo[0];
        public BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos2 = new BasePolygonBackFacingInfo[0];
        public BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos3 = new BasePolygonBackFacingInfo[0];
        public BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos0 = new BasePolygonVisibleInfo[0];
        public BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos1 = new BasePolygonVisibleInfo[0];
        public BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos2 = new BasePolygonVisibleInfo[0];
        public BasePolygonVisibleInfo[] ar_BasePolygonVisibleInfos3 = new BasePolygonVisibleInfo[0];
        public PolyVertexInfo[] ar_PolyVertexInfos = new PolyVertexInfo[0];
        public PolyEdgeInfo[] ar_PolyEdgeInfos = new PolyEdgeInfo[0];

        public BasePolygonModelingAidInfo[] ar_BasePolygonModelingAidInfos = new BasePolygonModelingAidInfo[0];
        public PolygonFlag[] ar_PolygonFlags = new PolygonFlag[0];

        /// <summary>
        /// The setter marks the character holder's materialChanged whenever it is assigned, even if
        /// the value does not change. It does nothing extra when there is no holder.
        /// </summary>
        public bool inVertexColorMode
        {
            get { return inVertexColorModeInternal; }
            set
            {
                inVertexColorModeInternal = value;

                if (this.characterHolder != null)
                    this.characterHolder.materialChanged = true;
            }
        }

        private bool buildMeshInVertexColor { get { return inVertexColorMode; } }

		/// <summary>
		/// The bounding radius world.
		/// </summary>
		public float BoundingRadiusWorld
		{
			// Needs a non-null frame, unlike Name. Each axis vector of length boundingRadius is
			// transformed with TransformNormal, so translation is ignored, and the longest result
			// is returned. With radius 3 and a scale of (2,1,1), the X vector becomes length 6 and
			// the result is 6.
			get {
				Matrix m = frame.CombinedTransformationMatrix;
				Vector3 v1 = new Vector3(this.boundingRadius, 0, 0);
				Vector3 v2 = new Vector3(0, this.boundingRadius, 0);
				Vector3 v3 = new Vector3(0, 0, this.boundingRadius);
				v1 = Vector3.TransformNormal(v1, m);
				v2 = Vector3.TransformNormal(v2, m);
				v3 = Vector3.TransformNormal(v3, m);
				return Math.Max(v1.Length(), Math.Max(v2.Length(), v3.Length()));
			}
		}

        /// <summary>
        /// The base implementation always reports false and discards assignments; subclasses can
        /// override both accessors.
        /// </summary>
        public virtual bool hidden
        {
            set
            {
            }
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The mesh container's hiding flag.
        /// </summary>
        public virtual bool meshHidden
        {
            // Casts the container to MeshContainerDerived, so any other container type throws
            // InvalidCastException. Without a frame or container, the setter is ignored and the
            // getter returns false.
            set
            {
                if (this.frame != null && this.frame.MeshContainer != null)
                    ((MeshContainerDerived)this.frame.MeshContainer).modelMeshHidden = value;
            }
            get
            {
                if (this.frame != null && this.frame.MeshContainer != null)
                    return ((MeshContainerDerived)this.frame.MeshContainer).modelMeshHidden;
                return false;
            }
        }

        /// <summary>
        /// The base subdivision based mesh which is the first or least subdivided mesh component.
        /// </summary>
        public BaseComponent baseMeshComponent
		{
			// Walks parent links to the root of the chain and returns this when there is no
			// parent.
			get
			{
				BaseComponent c = this;
				while(c.subdivisionParentComponent != null) 
				{
					c = c.subdivisionParentComponent;
				}
				return c;
			}
		}

        /// <summary>
        /// The most subdivision based mesh component which is the highest level subdivision mesh component.
        /// </summary>
        public BaseComponent mostSubDivisionMeshComponent
		{
			// Walks child links to the last component of the chain and returns this when nothing
			// is subdivided below it.
			get
			{
				BaseComponent c = this;
				while(c.subdivisionComponent != null) 
				{
					c = c.subdivisionComponent;
				}
				return c;
			}
		}

		/// <summary>
		/// The clear subdivision components.
		/// </summary>
		public void ClearSubdivisionComponents()
		{
			// Clears the subobject arrays of each component below this one, but not this
			// component's own arrays. The chain links are left in place.
			BaseComponent c = this;
			while(c.subdivisionComponent != null) 
			{
				c.subdivisionComponent.ClearSubobjectArrays();
				c = c.subdivisionComponent;
			}
		}
		
		/// <summary>
		/// The subdivision level.
		/// </summary>
		public int subdivisionLevel
		{
			// The value means different things by position. A component with a parent counts the
			// steps up to the root; a root counts the levels below it. For a chain A→B→C, C gives
			// 2, B gives 1, and A also gives 2. A standalone component gives 0.
			get 
			{
				int level;
				if(this.subdivisionParentComponent != null) 
				{
					level = 0;
					BaseComponent c = this;
					while(c.subdivisionParentComponent != null) 
					{
						c = c.subdivisionParentComponent;
						level++;
					}
					return level;
				}
				else 
				{
					level = 0;
					BaseComponent c = this;
					while(c.subdivisionComponent != null) 
					{
						c = c.subdivisionComponent;
						level++;
					}
					return level;
				}
			}
		}

		/// <summary>
		/// The is subd base mesh.
		/// </summary>
		public bool IsSubdBaseMesh
		{
			get
			{
				// True only for a root that has at least one subdivided child; a standalone
				// component gives false.
				if(this.subdivisionParentComponent == null && this.subdivisionComponent != null)
					return true;
				else 
					return false;
			}
		}

		/// <summary>
		/// The top subdivided mesh.
		/// </summary>
		public bool IsTopSubdMesh
		{
			get
			{
				// True only for the last component of a chain that has a parent; a standalone
				// component gives false.
				if(this.subdivisionParentComponent != null && this.subdivisionComponent == null)
					return true;
				else 
					return false;
			}
		}

		/// <summary>
		/// The contains in character holder flag.
		/// </summary>
		public bool ContainsInCharacterHolder
		{
			// Also counts as contained when the holder lists a component whose base mesh is this
			// one. This lets a base mesh be found through its subdivided version. It uses the same
			// test as ContainedInCharacterHoler.
			get
			{
				if(this.characterHolder != null) 
				{
					foreach(BaseComponent c in this.characterHolder.components) 
					{
						if(c == this || c.baseMeshComponent == this)
							return true;
					}
				}
				return false;
			}
		}

        /// <summary>
        /// A specific edge state determining flag to speed it up.
        /// </summary>
        protected virtual bool SharpEdgesOffOnSubdMesh
        {
            get { return false; }
        }

		/// <summary>
		/// The render in sharp edges used flag.
		/// </summary>
		bool renderInSharpEdgesUsed
		{
			// subdivisionLevel is also positive for a root that has subdivisions. So with the
			// override on, only a component with no chain reaches the holder check.
			get 
			{
                // You turn sharp edge off for sides of buttons which are cylinder for example.
                if (this.SharpEdgesOffOnSubdMesh && this.subdivisionLevel > 0)
                    return false;

                // With no character holder, sharp-edge rendering is always off.
                return this.characterHolder != null && this.characterHolder.renderInSharpEdges;
			}
		}

		#region NUM_VERTEXS_FACES

		/// <summary>
		/// The number vertices.
		/// </summary>
		public int NumVertices		{
			get { return totalNumVertexs; }
		}

		/// <summary>
		/// The number faces.
		/// </summary>
		public int NumFaces		{
			get { 
				// Sums n - 2 for each non-null polygon with n vertices, which is the number of
				// triangles a fan split produces. Two quads and one triangle give 2 + 2 + 1 = 5.
				int faces = 0;
				foreach(BasePolygon bp in this.ar_Polys)
				{
					if (bp != null)
						faces += this.ar_PolyVertexInfos[bp.polyIndexInArray].numVertexs_XXX - 2;
				}
				return faces;
			}
		}
		#endregion NUM_VERTEXS_FACES

		#endregion

		#region Methods

		/// <summary>
		/// The soften edges.
		/// </summary>
		/// <returns></returns>
		public static bool SoftenEdges(BaseComponent component, ArrayList edges)
		{
			// Saves the current edge selection, selects exactly the given edges, and runs
			// BaseVertex.SoftenSelectedEdges once per endpoint vertex. It then restores the saved
			// selection. The result is true if any of those vertex calls returned true.
			bool falgDilution = false; 
			ArrayList formerSelectedEdges = new ArrayList();
			foreach (BaseEdge e in component.ar_Edges)
			{
				if (e != null && e.selected)
					formerSelectedEdges.Add(e);
			}
			foreach (BaseEdge e in component.ar_Edges)
			{
				if (e != null)
					e.selected = false;
			}
			// Every item must be a non-null BaseEdge; the foreach cast and the member accesses
			// below rely on it.
			foreach (BaseEdge e in edges)
			{
				e.selected = true;
			}

            // Both endpoints of every given edge are flagged before any processing starts. The
            // next loop then knows which vertices still need handling.
            foreach (BaseEdge e in edges)
            {
				BaseEdge.GetVertA(e).generalFlag = true;
				BaseEdge.GetVertB(e).generalFlag = true;
			}

            // The flag is cleared before the call. A vertex shared by several given edges is
            // handled at its first occurrence and skipped after that.
            foreach (BaseEdge e in edges)
            {
				if (BaseEdge.GetVertA(e).generalFlag)
				{
					BaseEdge.GetVertA(e).generalFlag = false;
					if (BaseVertex.SoftenSelectedEdges(BaseEdge.GetVertA(e))) falgDilution = true;
				}

                if (BaseEdge.GetVertB(e).generalFlag)
                {
                    BaseEdge.GetVertB(e).generalFlag = false;
                    if (BaseVertex.SoftenSelectedEdges(BaseEdge.GetVertB(e))) falgDilution = true;
                }
			}
			// All edges are unselected first, then only the saved ones are reselected. A given
			// edge that was not selected before ends up unselected.
			foreach (BaseEdge e in component.ar_Edges)
			{
				if (e != null)
					e.selected = false;
			}
			foreach (BaseEdge e in formerSelectedEdges)
			{
				e.selected = true;
			}

			return falgDilution;
		}

        /// <summary>
        /// The harden edges.
        /// </summary>
        public static void HardenEdges(BaseComponent component, ArrayList edges)
		{
            // For an organic character holder, hardening becomes softening, and SoftenEdges'
            // return value is discarded.
            if (component.characterHolder != null && component.characterHolder.isOrganicType)
            {
                BaseComponent.SoftenEdges(component, edges);
                return;
            }

            ArrayList formerSelectedEdges = new ArrayList();
            foreach (BaseEdge e in component.ar_Edges)
            {
                if (e != null)
                {
                    if (e.selected)
                        formerSelectedEdges.Add(e);
                    // Unlike SoftenEdges, the working selection starts with every edge for which
                    // IsHardEdge holds, and the given edges are added to it. HardenSelectedEdges
                    // therefore sees existing hard edges as selected.
                    e.selected = BaseEdge.IsHardEdge(e);
                }
            }
            foreach (BaseEdge e in edges)
            {
                e.selected = true;
            }

            foreach (BaseEdge e in edges)
            {
                BaseEdge.GetVertA(e).generalFlag = true;
                BaseEdge.GetVertB(e).generalFlag = true;
			}
            // Each endpoint is processed once, using the same flag-clearing scheme as SoftenEdges.
            foreach (BaseEdge e in edges)
            {
                if (BaseEdge.GetVertA(e).generalFlag)
                {
                    BaseEdge.GetVertA(e).generalFlag = false;
					BaseVertex.HardenSelectedEdges(BaseEdge.GetVertA(e));
                }

                if (BaseEdge.GetVertB(e).generalFlag)
                {
                    BaseEdge.GetVertB(e).generalFlag = false;
                    BaseVertex.HardenSelectedEdges(BaseEdge.GetVertB(e));
                }
			}
			// Restores exactly the selection saved above, discarding the hard-edge selection built
			// for the vertex calls.
			foreach (BaseEdge e in component.ar_Edges)
			{
                if (e != null)
                    e.selected = false;
			}

            foreach (BaseEdge e in formerSelectedEdges)
            {
                e.selected = true;
			}
		}

		/// <summary>
		/// The contained in character holer.
		/// </summary>
		public static bool ContainedInCharacterHoler(BaseComponent c)
		{
			// Same test as the ContainsInCharacterHolder property, taking the component as an
			// argument.
			if(c.characterHolder != null) 
			{
				foreach(BaseComponent bc in c.characterHolder.components) 
				{
					if(bc == c || bc.baseMeshComponent == c)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The retrieve snapping size.
		/// </summary>
		public static float RetrieveSnappingSize(BaseComponent c)
		{
			// A zero radius occurs when ComputeBoundingInfo found no vertices or all vertices
			// coincide. It also occurs before bounds were ever computed. In those cases the fixed
			// volume snap range is used instead of one derived from size.
			if (c.boundingRadius == 0)
			{
				return My3DUtil.VolumeScaleSnapRange;
			}

			return My3DUtil.GetSnapRange(c.boundingRadius);
		}

		/// <summary>
		/// The create shadow related data.
		/// </summary>
		public void CreateShadowRelatedData(AbstractGraphicWindow g)
		{
			// The flag is set before UpdateMeshWithCustomNormalsMaintained runs, so that call
			// already sees it set.
			this.createShadowRelatedData = true;
			UpdateMeshWithCustomNormalsMaintained(g);
		}

		/// <summary>
		/// The clear shadow related data.
		/// </summary>
		public void ClearShadowRelatedData()
		{
			// Besides clearing the flag, this drops the face normals and edge adjacency arrays.
			this.createShadowRelatedData = false;
			this.faceNormals = null;
			this.edgeAdjs = null;
		}

		/// <summary>
		/// The pass vt vn index map info.
		/// </summary>
		public static void PassVtVnIndexMapInfo(BaseComponent cSource, BaseComponent cTarget)
		{
			// The CC3-style flag is always copied, but the maps are copied only when the source
			// has it set; otherwise the target's maps are left untouched. The v, vt and vn groups
			// are handled independently, and each array is deep-copied so the two components share
			// nothing. A null source map nulls only the target's map, not its companion arrays or
			// length.
			cTarget.isCC3StyleImport = cSource.isCC3StyleImport;

			if (cSource.isCC3StyleImport)
			{
				// A non-null vIndexMap requires vIndexMap2 and all three extra arrays to be
				// non-null, because their Length is read unconditionally.
				if (cSource.vIndexMap != null)
				{
					cTarget.vLength = cSource.vLength;
					cTarget.vIndexMap = new int[cSource.vIndexMap.Length];
					cSource.vIndexMap.CopyTo(cTarget.vIndexMap, 0);

					cTarget.vIndexMap2 = new int[cSource.vIndexMap2.Length];
					cSource.vIndexMap2.CopyTo(cTarget.vIndexMap2, 0);

					cTarget.vsExtraX = new float[cSource.vsExtraX.Length];
					cSource.vsExtraX.CopyTo(cTarget.vsExtraX, 0);

					cTarget.vsExtraY = new float[cSource.vsExtraY.Length];
					cSource.vsExtraY.CopyTo(cTarget.vsExtraY, 0);

					cTarget.vsExtraZ = new float[cSource.vsExtraZ.Length];
					cSource.vsExtraZ.CopyTo(cTarget.vsExtraZ, 0);
				}
				else
				{
					cTarget.vIndexMap = null;
				}

				if (cSource.vtIndexMap != null)
				{
					// The vt group carries only X and Y extras, while the v and vn groups carry X,
					// Y and Z.
					cTarget.vtLength = cSource.vtLength;
					cTarget.vtIndexMap = new int[cSource.vtIndexMap.Length];
					cSource.vtIndexMap.CopyTo(cTarget.vtIndexMap, 0);

					cTarget.vtIndexMap2 = new int[cSource.vtIndexMap2.Length];
					cSource.vtIndexMap2.CopyTo(cTarget.vtIndexMap2, 0);

					cTarget.vtsExtraX = new float[cSource.vtsExtraX.Length];
					cSource.vtsExtraX.CopyTo(cTarget.vtsExtraX, 0);

					cTarget.vtsExtraY = new float[cSource.vtsExtraY.Length];
					cSource.vtsExtraY.CopyTo(cTarget.vtsExtraY, 0);
				}
				else
				{
					cTarget.vtIndexMap = null;
				}

				if (cSource.vnIndexMap != null)
				{
					cTarget.vnLength = cSource.vnLength;
					cTarget.vnIndexMap = new int[cSource.vnIndexMap.Length];
					cSource.vnIndexMap.CopyTo(cTarget.vnIndexMap, 0);

					cTarget.vnIndexMap2 = new int[cSource.vnIndexMap2.Length];
					cSource.vnIndexMap2.CopyTo(cTarget.vnIndexMap2, 0);

					cTarget.vnsExtraX = new float[cSource.vnsExtraX.Length];
					cSource.vnsExtraX.CopyTo(cTarget.vnsExtraX, 0);

					cTarget.vnsExtraY = new float[cSource.vnsExtraY.Length];
					cSource.vnsExtraY.CopyTo(cTarget.vnsExtraY, 0);

					cTarget.vnsExtraZ = new float[cSource.vnsExtraZ.Length];
					cSource.vnsExtraZ.CopyTo(cTarget.vnsExtraZ, 0);
				}
				else
				{
					cTarget.vnIndexMap = null;
				}
			}
		}

        public BaseComponent()
		{
			// Every instance gets its own ChangeFlags object tied to this component.
			changeFlags = new BaseComponent.ChangeFlags(this);
		}

        #region Cloning

        /// <summary>
        /// The clone.
        /// </summary>
        public virtual void Clone(BaseComponent component, System.Collections.Hashtable materialTable, System.Collections.Hashtable polyGroupTable, System.Collections.Hashtable edgeGroupTable, System.Collections.Hashtable vertexGroupTable, out ArrayList userNormals)
        {
            // Normals are copied only when this component is a chain root. For subdivided
            // components, userNormals stays null and the target's normals are untouched.
            // userNormals is this component's own list, not a copy. When that list is null but
            // normals were modified, it comes from RetrieveNormals instead. The target receives a
            // new list of the same vectors.
            component.stateSubdivisionLevel = this.stateSubdivisionLevel;
            userNormals = null;

            if (this.subdivisionParentComponent == null)
            {
                component.normalsModified = this.normalsModified;

                userNormals = this.normals;
                if (userNormals == null && this.normalsModified)
                {
                    userNormals = this.RetrieveNormals();
                }

                if (this.normals != null)
                {
                    component.normals = new ArrayList();
                    foreach (SlimDX.Vector3 v in this.normals)
                    {
                        component.normals.Add(v);
                    }
                }
            }

            // Scalars and bounds are copied directly. Each index map is deep-copied only when the
            // source has one; a null source map leaves the target's map as it was.
            component.numMeshVertices = this.numMeshVertices;
            component.numFaces = this.numFaces;
            component.inVertexColorMode = this.inVertexColorMode;
            component.massCenter = this.massCenter;
            component.meshMassCenter = this.meshMassCenter;
            component.boundingRadius = this.boundingRadius;
            component.boundingBoxCenterPoint = this.boundingBoxCenterPoint;
            component.boundingBoxWidth = this.boundingBoxWidth;
            component.boundingBoxLength = this.boundingBoxLength;
            component.boundingBoxHeight = this.boundingBoxHeight;

            if (this.vertexIndexMap != null)
            {
                component.vertexIndexMap = new int[this.vertexIndexMap.Length];
                this.vertexIndexMap.CopyTo(component.vertexIndexMap, 0);
            }

            if (this.attachingGroupIndexMap != null)
            {
                component.attachingGroupIndexMap = new int[this.attachingGroupIndexMap.Length];
                this.attachingGroupIndexMap.CopyTo(component.attachingGroupIndexMap, 0);
            }

            if (this.uvVertexIndexMap != null)
            {
                component.uvVertexIndexMap = new int[this.uvVertexIndexMap.Length];
                this.uvVertexIndexMap.CopyTo(component.uvVertexIndexMap, 0);
            }
        }

        #endregion

        /// <summary>
        /// The enable vertex ref position.
        /// </summary>
        public void EnableVertexRefPosition()
		{
			// Each non-null vertex gets a ReferenceVector3 built from the position stored at the
			// same index. This relies on the vertex and geometry arrays being aligned.
			for (int i = 0; i < this.ar_Vertexs.Length; i++)
			{
				if (this.ar_Vertexs[i] != null)
					this.ar_Vertexs[i].refVPos = new ReferenceVector3(this.ar_VertexGeometryInfos[i].vPos_XXX);
			}
		}

		/// <summary>
		/// The disable vertex ref position.
		/// </summary>
		public void DisableVertexRefPosition()
		{
			// Drops the reference position from every vertex in ar_Vertexs; ISO vertices are not
			// touched here.
			foreach (BaseVertex bv in this.ar_Vertexs)
			{
				if (bv != null)
					bv.refVPos = null;
			}
		}
		
		/// <summary>
		/// The assign material to mesh.
		/// </summary>
		protected void AssignMaterialToMesh()
		{
			// Builds four arrays, one entry per material in skinMaterialsUsed order, and hands
			// them to the mesh container. Nothing happens without a frame and container.
			if (this.frame != null && this.frame.MeshContainer != null)
			{

				ExtendedMaterial[] skinMat = new ExtendedMaterial[this.skinMaterialsUsed.Count];
				DeviceTextureBundle[] textures = new DeviceTextureBundle[this.skinMaterialsUsed.Count];
				bool[] alphaStates = new bool[this.skinMaterialsUsed.Count];
				bool[] flatShadingStates = new bool[this.skinMaterialsUsed.Count];

				MeshContainerDerived meshContainer = (MeshContainerDerived)this.frame.MeshContainer;
				meshContainer.skinMaterialUsed = new SkinMaterial[this.skinMaterialsUsed.Count];

				for (int i = 0; i < this.skinMaterialsUsed.Count; i++)
				{
					// Fields are written into the array elements in place. This works because
					// ExtendedMaterial is a value type, so a fresh array already holds default
					// elements.
					skinMat[i].MaterialD3D = ((SkinMaterial)this.skinMaterialsUsed[i]).material;

					// A texture bundle is cloned only when it has at least one device; otherwise
					// that slot is null.
					if(((SkinMaterial)this.skinMaterialsUsed[i]).textureBundle != null 
						&& ((SkinMaterial)this.skinMaterialsUsed[i]).textureBundle.devices.Count > 0) 
					{
						textures[i] = ((SkinMaterial)this.skinMaterialsUsed[i]).textureBundle.Clone();
					}
					else 
					{
						textures[i] = null;
					}

					skinMat[i].TextureFileName = ((SkinMaterial)this.skinMaterialsUsed[i]).fileNameOnObject;
					// A material counts as alpha-blended only when both its alpha state and its
					// texture-transparency flag are set.
					alphaStates[i] = ((SkinMaterial)this.skinMaterialsUsed[i]).alphaState && ((SkinMaterial)this.skinMaterialsUsed[i]).renderTextureTransparency;
					flatShadingStates[i] = ((SkinMaterial)this.skinMaterialsUsed[i]).isFlatShading;

					meshContainer.skinMaterialUsed[i] = (SkinMaterial)this.skinMaterialsUsed[i];
				}
				meshContainer.SetTextureBundles(textures);
				meshContainer.SetTextureAlphaStates(alphaStates);
				meshContainer.SetFlatShadingStates(flatShadingStates);
				this.frame.MeshContainer.SetMaterials(skinMat);
			}

		}

		/// <summary>
		/// The assign texture alpha states to mesh.
		/// </summary>
		public void AssignTextureAlphaStatesToMesh()
		{
			// Recomputes the alpha and flat-shading flags from skinMaterialsUsed.
			if (this.frame != null && this.frame.MeshContainer != null)
			{
				MeshContainerDerived meshContainer = (MeshContainerDerived)this.frame.MeshContainer;

				bool[] isAlphaState = new bool[this.skinMaterialsUsed.Count];
				for(int i = 0; i < this.skinMaterialsUsed.Count; i++)
				{
					isAlphaState[i] = ((SkinMaterial)this.skinMaterialsUsed[i]).alphaState && ((SkinMaterial)this.skinMaterialsUsed[i]).renderTextureTransparency;
                }

				// Flags are pushed only when the container already holds an array of the same
				// length. After the material count changes, AssignMaterialToMesh must run first,
				// or these updates are skipped.
				if (meshContainer.GetTextureAlphaStates() != null 
					&& isAlphaState.Length == meshContainer.GetTextureAlphaStates().Length)
				{
					meshContainer.SetTextureAlphaStates(isAlphaState);
				}

				bool[] isFlatShdingState = new bool[this.skinMaterialsUsed.Count];
				for (int i = 0; i < this.skinMaterialsUsed.Count; i++)
				{
					isFlatShdingState[i] = ((SkinMaterial)this.skinMaterialsUsed[i]).isFlatShading;
				}

				if (meshContainer.GetFlatShadingStates() != null
					&& isFlatShdingState.Length == meshContainer.GetFlatShadingStates().Length)
				{
					meshContainer.SetFlatShadingStates(isFlatShdingState);
				}
			}
		}

		/// <summary>
		/// The compute bounding info.
		/// </summary>
		public void ComputeBoundingInfo()
		{
			// All outputs are reset first. A component with no vertices and no ISO vertices ends
			// with zero bounds, zero radius and zero centers.
			massCenter = Vector3.Zero;
			meshMassCenter = Vector3.Zero;

			this.boundingBoxWidth = 0;
			this.boundingBoxLength = 0;
			this.boundingBoxHeight = 0;
			this.boundingBoxCenterPoint = Vector3.Zero;
			this.boundingRadius = 0;

			// The min/max start values are the int extremes stored as floats. The first vertex
			// replaces all six.
			float minX = Int32.MaxValue,
			maxX = Int32.MinValue,
			minY = Int32.MaxValue,
			maxY = Int32.MinValue,
			minZ = Int32.MaxValue,
			maxZ = Int32.MinValue;

			foreach (BaseVertex bv in this.ar_Vertexs)
			{
				if (bv != null)
				{
					if (minX > this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.X)
						minX = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.X;
					if (maxX < this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.X)
						maxX = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.X;
					if (minY > this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Y)
						minY = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Y;
					if (maxY < this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Y)
						maxY = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Y;
					if (minZ > this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Z)
						minZ = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Z;
					if (maxZ < this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Z)
						maxZ = this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX.Z;

					// Regular vertices feed both centers. ISO vertices below feed only massCenter
					// and the box, so meshMassCenter is the centroid of the mesh vertices alone.
					massCenter += this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX;
					meshMassCenter += this.ar_VertexGeometryInfos[bv.vertexIndexInArray].vPos_XXX;
				}

			}

			foreach (BaseVertex bv in this.ar_ISOVertexs)
			{
				if (minX > bv.refVPos.v.X)
					minX = bv.refVPos.v.X;
				if (maxX < bv.refVPos.v.X)
					maxX = bv.refVPos.v.X;
				if (minY > bv.refVPos.v.Y)
					minY = bv.refVPos.v.Y;
				if (maxY < bv.refVPos.v.Y)
					maxY = bv.refVPos.v.Y;
				if (minZ > bv.refVPos.v.Z)
					minZ = bv.refVPos.v.Z;
				if (maxZ < bv.refVPos.v.Z)
					maxZ = bv.refVPos.v.Z;

				massCenter += bv.refVPos.v;
			}

			// The sums are divided by the counters totalNumVertexs and totalNumISOVertexs, not by
			// the number of non-null entries visited. Those counters must match the live entries,
			// or the centers are scaled wrongly.
			if (this.totalNumVertexs > 0)
			{
				meshMassCenter *= (1f / this.totalNumVertexs);
			}


			if (this.totalNumVertexs > 0 || this.totalNumISOVertexs > 0)
			{
				massCenter *= (1f / (this.totalNumVertexs + this.totalNumISOVertexs));
				// Width is the X extent, height the Y extent and length the Z extent.
				this.boundingBoxWidth = maxX - minX;
				this.boundingBoxLength = maxZ - minZ;
				this.boundingBoxHeight = maxY - minY;
				// The box center is the midpoint of the extents, which generally differs from
				// massCenter.
				this.boundingBoxCenterPoint = new Vector3(minX + this.boundingBoxWidth / 2f, minY + this.boundingBoxHeight / 2, minZ + this.boundingBoxLength / 2);

				// The radius is half the box diagonal. Width 2, height 2 and length 1 give sqrt(4
				// + 4 + 1) = 3, so the radius is 1.5.
				this.boundingRadius = .5f * (float)Math.Sqrt(
					this.boundingBoxWidth * this.boundingBoxWidth
					+ this.boundingBoxLength * this.boundingBoxLength
					+ this.boundingBoxHeight * this.boundingBoxHeight);
			}
		}

		/// <summary>
		/// The compute normals.
		/// </summary>
		private void ComputeNormals(bool faceWeightedNormal)
		{
			// Splits ar_Polys into one range per loader and executes the loaders; it then
			// re-splits ar_Vertexs and executes them again. Polygon ranges are set up and run
			// before vertex ranges are assigned. Fields set for the polygon phase stay on the
			// loaders during the vertex phase.
			int[] starts, ends;

			My3DUtil.GetMultiThreadDistribution(ar_Polys.Length, meshUpdateLoaders.Count, out starts, out ends);

			int i;
			for (i = 0; i < meshUpdateLoaders.Count; i++)
			{
				MeshUpdateLoader ibl = (MeshUpdateLoader)meshUpdateLoaders[i];
				ibl.startPosition = starts[i];
				ibl.endPosition = ends[i];
				ibl.component = this;
				ibl.arPolysToComputeNormal = ar_Polys;
				// done is reset on every loader before ExecuteMeshUpdateLoader runs.
				ibl.done = false;


			}
			ExecuteMeshUpdateLoader();

			My3DUtil.GetMultiThreadDistribution(ar_Vertexs.Length, meshUpdateLoaders.Count, out starts, out ends);
			for (i = 0; i < meshUpdateLoaders.Count; i++)
			{
				MeshUpdateLoader ibl = (MeshUpdateLoader)meshUpdateLoaders[i];
				ibl.startPosition = starts[i];
				ibl.endPosition = ends[i];
				ibl.component = this;
				ibl.arVertsToComputNormal = ar_Vertexs;
				ibl.faceWeightedNormal = faceWeightedNormal;
				ibl.done = false;
			}
			ExecuteMeshUpdateLoader();
		}

		/// <summary>
		/// The compute normals.
		/// </summary>
		private void ComputeNormals(ArrayList affectedVertices, ArrayList affectedPolys, bool faceWeightedNormal)
		{
			// Same two-phase scheme as the array overload, but ranges index into the affected
			// lists. The loaders receive them through polysToComputeNormal and vertsToComputNormal
			// instead of the array fields.
			int[] starts, ends;
			My3DUtil.GetMultiThreadDistribution(affectedPolys.Count, meshUpdateLoaders.Count, out starts, out ends);

			int i;
			for (i = 0; i < meshUpdateLoaders.Count; i++)
			{
				MeshUpdateLoader ibl = (MeshUpdateLoader)meshUpdateLoaders[i];
				ibl.startPosition = starts[i];
				ibl.endPosition = ends[i];
				ibl.component = this;
				ibl.polysToComputeNormal = affectedPolys;
				ibl.done = false;
			}
			ExecuteMeshUpdateLoader();

			My3DUtil.GetMultiThreadDistribution(affectedVertices.Count, meshUpdateLoaders.Count, out starts, out ends);
			for (i = 0; i < meshUpdateLoaders.Count; i++)
			{
				MeshUpdateLoader ibl = (MeshUpdateLoader)meshUpdateLoaders[i];
				ibl.startPosition = starts[i];
				ibl.endPosition = ends[i];
				ibl.component = this;
				ibl.vertsToComputNormal = affectedVertices;
				ibl.faceWeightedNormal = faceWeightedNormal;
				ibl.done = false;
			}
			ExecuteMeshUpdateLoader();
		}

        /// <summary>
        /// The compute normals.
        /// </summary>
        public void ComputeNormals()
        {
            // Only polygons and vertices whose normalUpdateFlag is set are recomputed. Polygon
            // normals come first, then vertex smooth-group normals.
            if (this.ar_Polys.Length != 0)
            {
                if(AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Polys.Length < 1)
                {
                    for (int i = 0; i < this.ar_Polys.Length; i++)
                    {
                        if (this.ar_Polys[i] != null)
                        {
                            if (this.ar_PolygonFlags[i].normalUpdateFlag)
                            {
                                BasePolygon.ComputeNormals(this.ar_Polys[i]);
                            }
                        }
                    }
                }
                else 
                {
                    // Partitioner.Create(0, n) hands out half-open index ranges [Item1, Item2).
                    // Parallel.ForEach returns only after every range finishes, so the vertex pass
                    // never overlaps the polygon pass.
                    Parallel.ForEach(Partitioner.Create(0, this.ar_Polys.Length), (range, loopState) =>
                    {

                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            if (this.ar_Polys[i] != null)
                            {
                                if (this.ar_PolygonFlags[i].normalUpdateFlag)
                                {
                                    BasePolygon.ComputeNormals(this.ar_Polys[i]);
                                }
                            }
                        }

                    });
                }
            }

            if (this.ar_Vertexs.Length != 0)
            {
                if (AbstractGraphicWindow.MultiThreadingDisabled || this.ar_Vertexs.Length < 1)
                {
                    for (int i = 0; i < this.ar_Vertexs.Length; i++)
                    {
                        if (this.ar_Vertexs[i] != null)
                        {
                            if (this.ar_VertexFlags[i].normalUpdateFlag)
                            {
                                // The serial and parallel branches apply the same per-vertex test,
                                // so results do not depend on the threading setting.
                                this.ComputeVertexSmoothGroupNormal(i);
                            }
                        }
                    }
                }
                else
                {
                    // Each vertex index is visited by exactly one range.
                    // ComputeVertexSmoothGroupNormal therefore runs concurrently only for
                    // different vertices.
                    Parallel.ForEach(Partitioner.Create(0, this.ar_Vertexs.Length), (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            if (this.ar_Vertexs[i] != null)
                            {
                                if (this.ar_VertexFlags[i].normalUpdateFlag)
                                {
                                    this.ComputeVertexSmoothGroupNormal(i);
                                }
                            }
                        }
                    });
                }
            }
        }

		/// <summary>
		/// The compute vertex smooth group normal.
		/// </summary>
		private void ComputeVertexSmoothGroupNormal(int vertex)
		{
			// Smooth group 0 is stored inline, and group i > 0 lives at smoothGroupsExtended[i -
			// 1]. With numSmoothGroups 3, the groups are smoothGroup0, smoothGroupsExtended[0] and
			// smoothGroupsExtended[1]. Each is passed by ref, so the overload updates the stored
			// element in place.
			for (int i = 0; i < (int)this.ar_VertexSmoothGroupInfos[vertex].numSmoothGroups; i++)
			{
				if (i == 0)
				{
					ComputeVertexSmoothGroupNormal(ref this.ar_VertexSmoothGroupInfos[vertex].smoothGroup0, vertex);
				}
				else 
				{ 
					ComputeVertexSmoothGroupNormal(ref this.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[i - 1], vertex); 
				}
			}
		}
		#endregion
	}
}
