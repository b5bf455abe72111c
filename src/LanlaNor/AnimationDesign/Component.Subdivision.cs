/*
 * Builds and maintains a chain of subdivision levels on a component's base mesh. Each level is a
 * Component linked forward by subdivisionComponent and back by subdivisionParentComponent, and
 * shares the base mesh's holder, frame, mesh container and symmetry axis. SubDivideComponent first
 * prepares the base mesh's tables and crease weights. It then creates or reuses one level per
 * step, fills it with empty element objects sized from its parent, and hands the geometry work to
 * Util.SubDivideComponent; afterwards every level's vertices and polygons are mapped to the top
 * level. When the base mesh only moves, RecomputeSubdivisionPositions replays positions level by
 * level from the stored tables instead of rebuilding them, and the top level's mesh is then
 * updated.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        #region subdivision levels

        /// <summary>
        /// Subdivides the base mesh of component to the given level and puts the most subdivided
        /// level, with its mesh built, in place of the component in its holder's list. Level 0
        /// removes the subdivision and shows the base mesh again.
        /// </summary>
        public static void SubDivideComponent(Component component, int subdivisionLevel)
        {
            // Captured before the overload runs, because this is the key used to find the holder's
            // list entry to replace.
            Component baseMesh = component.baseMeshComponent;
            Component subdivided;
            SubDivideComponent(component, subdivisionLevel, out subdivided);
            // Without a holder no list entry is swapped, but the resulting level still has its
            // mesh rebuilt below.
            if (baseMesh.characterHolder != null)
            {
                ArrayList components = baseMesh.characterHolder.components;
                for (int i = 0; i < components.Count; i++)
                {
                    Component c = components[i] as Component;
                    // An entry matches if it is the base mesh itself or any component naming it as
                    // its base mesh. Only the first match is replaced, so the holder shows one
                    // level of this mesh.
                    if (c != null && (c == baseMesh || c.baseMeshComponent == baseMesh))
                    {
                        // For level 0 the resulting component is baseMesh, so this puts the base
                        // mesh back into the slot a subdivided level held.
                        components[i] = subdivided;
                        break;
                    }
                }
            }
            // The shown level owns the shared mesh container, so its mesh is rebuilt.
            subdivided.UpdateMesh();
        }

        /// <summary>
        /// Builds levels 1..subdivisionLevel on the base mesh of component, reusing the level
        /// objects that already exist, and returns the most subdivided level (the base mesh for
        /// level 0). The holder's list and the meshes are left to the caller.
        /// </summary>
        public static void SubDivideComponent(Component component, int subdivisionLevel, out Component subdividedComponent)
        {
            Component baseMesh = component.baseMeshComponent;
            // Zero and negative levels are treated alike, as no subdivision.
            if (subdivisionLevel <= 0)
            {
                // Only the forward link is cut: the old levels still lead back to the base mesh,
                // so callers can find the holder entry that showed them.
                baseMesh.subdivisionComponent = null;
                subdividedComponent = baseMesh;
                return;
            }

            // Runs before the tables are sized, since AllocateSubdivisionInfos takes its lengths
            // from ar_Vertexs, ar_Edges and ar_Polys as they stand after this call.
            baseMesh.TidyUpSubobjectArrays();
            baseMesh.AllocateSubdivisionInfos();
            for (int i = 0; i < baseMesh.ar_Vertexs.Length; i++)
            {
                // Base vertices and edges are the originals the levels carry forward (and show
                // when subdivision edges are hidden).
                if (baseMesh.ar_Vertexs[i] != null) ((Vertex)baseMesh.ar_Vertexs[i]).isOriginalSubVertex = true;
                // A base vertex has no parent (-1) and is its own top parent, so base vertex 7
                // records top parent 7.
                baseMesh.vertexSubdivisionInfosParentVertexIndex[i] = -1;
                baseMesh.vertexSubdivisionInfosTopParentVertexIndex[i] = i;
            }
            for (int i = 0; i < baseMesh.ar_Edges.Length; i++)
            {
                // Base edges are likewise their own top parents, with segment position 0 on that
                // edge.
                baseMesh.ar_EdgeModelingAidInfos[i].isFromOriginalSubEdge = true;
                baseMesh.edgeSubdivisionInfosParentEdgeIndex[i] = -1;
                baseMesh.edgeSubdivisionInfosTopParentEdgeIndex[i] = i;
                baseMesh.edgeSubdivisionInfosSegPosOnTopParentEdge[i] = 0;
            }
            for (int i = 0; i < baseMesh.ar_Polys.Length; i++)
            {
                // Base polygons get no parent and are their own top polygon, which ends the parent
                // walk in UpdateSubdivisionSubIndices.
                baseMesh.polySubdivisionInfosParentPolyIndex[i] = -1;
                baseMesh.polySubdivisionInfosTopParentPolyIndex[i] = i;
            }
            // Edge crease weights must be settled first, because ComputeVertexCreaseWeight
            // averages them, including automatic weights just set or removed.
            SetAutoSubdCrease(baseMesh);
            ComputeVertexCreaseWeight(baseMesh);

            Component parent = baseMesh;
            // Walks the previous chain so existing level objects are reused in order; old levels
            // past subdivisionLevel are no longer linked once the loop ends.
            Component reusable = baseMesh.subdivisionComponent;
            for (int level = 1; level <= subdivisionLevel; level++)
            {
                Component child = reusable;
                if (child == null)
                {
                    child = new Component();
                }
                else
                {
                    reusable = child.subdivisionComponent;
                    child.ClearSubobjectArrays();
                }
                // Every level points at the same holder, frame and mesh container as the base mesh
                // rather than owning its own.
                child.characterHolder = baseMesh.characterHolder;
                child.frame = baseMesh.frame;
                child.meshContainer = baseMesh.meshContainer;
                child.symmetryAxis = baseMesh.symmetryAxis;
                child.subdivisionParentComponent = parent;
                child.subdivisionComponent = null;
                parent.subdivisionComponent = child;

                // Slots are created against the parent's current counts, so the parent must
                // already be complete, which the loop order guarantees.
                child.CreateSubdivisionSlots(parent);
                // A rebuilt level starts from empty tables, never from the previous build's.
                child.ClearSubdivisionInfos();
                child.AllocateSubdivisionInfos();
                // The total level count is passed, not the current step's number.
                Util.SubDivideComponent(child, parent, subdivisionLevel);
                parent = child;
            }
            parent.subdivisionComponent = null;
            subdividedComponent = parent;
            // Runs only after the whole chain is linked, since it walks from the base mesh to the
            // top and traces polygons back down.
            UpdateSubdivisionSubIndices(baseMesh);
        }

        /// <summary>
        /// Fills this empty level with the vertex, edge and polygon objects one subdivision step
        /// of parent makes: V+E+P vertices, 2E+S edges and S quads, S being the parent's corner
        /// count summed over its polygons.
        /// </summary>
        private void CreateSubdivisionSlots(Component parent)
        {
            // S sums numVertexs_XXX over the parent's polygons; each corner yields one quad.
            int numCorners = 0;
            for (int p = 0; p < parent.totalNumPolys; p++)
            {
                numCorners += parent.ar_PolyVertexInfos[p].numVertexs_XXX;
            }
            // Worked cube: 8 vertices, 12 edges and 6 quads give S = 24. Level 1 then has 8+12+6 =
            // 26 vertices, 2·12+24 = 48 edges and 24 quads. Slots are laid out as parent vertices,
            // then one per edge, then one per polygon, which RecomputeSubdivisionPositions relies
            // on.
            int numVertexs = parent.totalNumVertexs + parent.totalNumEdges + parent.totalNumPolys;
            int numEdges = 2 * parent.totalNumEdges + numCorners;
            // Storage is reserved before the elements are added one by one; corner count and
            // polygon count are the same number here.
            this.AllocateNewGeometryInMemory(numVertexs, numEdges, numCorners);
            for (int i = 0; i < numVertexs; i++)
            {
                this.AddVertexIntoComponent(new Vertex(this));
            }
            for (int i = 0; i < numEdges; i++)
            {
                this.AddEdgeIntoArray(new Edge(this));
            }
            for (int i = 0; i < numCorners; i++)
            {
                this.AddPolyIntoArray(new Polygon(this));
            }
        }

        /// <summary>
        /// Sizes every subdivision table to the element arrays; tables that already fit are kept.
        /// </summary>
        private void AllocateSubdivisionInfos()
        {
            // Lengths are taken from the arrays, not from the totalNum counts, so tables can have
            // slots past the live elements.
            int nv = this.ar_Vertexs.Length, ne = this.ar_Edges.Length, np = this.ar_Polys.Length;
            Fit(ref this.vertexSubdivisionInfos, nv);
            Fit(ref this.vertexSubdivisionInfosParentVertexIndex, nv);
            Fit(ref this.vertexSubdivisionInfosTopParentVertexIndex, nv);
            Fit(ref this.vertexSubdivisionInfosChildVertexIndex, nv);
            Fit(ref this.vertexSubdivisionInfosSubVertexIndex, nv);
            Fit(ref this.vertexSubdivisionInfosTransformFlag, nv);
            Fit(ref this.vertexSubdivisionInfosPosBeforeSmooth, nv);
            Fit(ref this.vertexSubdivisionInfosSmoothAdjVertexs, nv);
            Fit(ref this.vertexSubdivisionInfosSourceEdgeVertexIndices, nv);
            Fit(ref this.vertexSubdivisionInfosSourceVertexVAGIndices, nv);
            Fit(ref this.vertexSubdivisionInfosCreaseInfo, nv);
            Fit(ref this.vertexSubdivisionInfosCreaseWeight, nv);
            Fit(ref this.vertexSubdivisionInfosEdgeDividePos, nv);
            Fit(ref this.vertexSubdivisionInfosAdjSmoothWeight, nv);
            Fit(ref this.vertexSubdivisionInfosNumberCreaseEdges, nv);
            Fit(ref this.vertexSubdivisionInfosHasOpenEdges, nv);
            Fit(ref this.vertexSubdivisionInfosIsBetweenCreaseVertices, nv);
            Fit(ref this.vertexSubdivisionInfosHasAdjCreaseEdges, nv);
            Fit(ref this.vertexSubdivisionInfosSubdivisionInfoUpdateFlag, nv);
            // Smoothing offsets are accumulated with +=, so they always start from zero.
            this.vertexSubdSmoothingValues = new Vector3[nv];
            Fit(ref this.edgeSubdivisionInfos, ne);
            Fit(ref this.edgeSubdivisionInfosParentEdgeIndex, ne);
            Fit(ref this.edgeSubdivisionInfosTopParentEdgeIndex, ne);
            Fit(ref this.edgeSubdivisionInfosSegPosOnTopParentEdge, ne);
            Fit(ref this.edgeSubdivisionInfosSubdivisionInfoUpdateFlag, ne);
            Fit(ref this.polySubdivisionInfos, np);
            Fit(ref this.polySubdivisionInfosParentPolyIndex, np);
            Fit(ref this.polySubdivisionInfosTopParentPolyIndex, np);
            Fit(ref this.polySubdivisionInfosSubPolyIndices, np);
            Fit(ref this.polySubdivisionInfosSubdivisionInfoUpdateFlag, np);
        }

        /// <summary>
        /// Drops every subdivision table so the next AllocateSubdivisionInfos builds them all anew.
        /// The smoothing values are not touched here because allocation always replaces them.
        /// </summary>
        private void ClearSubdivisionInfos()
        {
            this.vertexSubdivisionInfos = null;
            this.vertexSubdivisionInfosParentVertexIndex = this.vertexSubdivisionInfosTopParentVertexIndex = null;
            this.vertexSubdivisionInfosChildVertexIndex = this.vertexSubdivisionInfosSubVertexIndex = null;
            this.vertexSubdivisionInfosTransformFlag = null;
            this.vertexSubdivisionInfosPosBeforeSmooth = null;
            this.vertexSubdivisionInfosSmoothAdjVertexs = null;
            this.vertexSubdivisionInfosSourceEdgeVertexIndices = null;
            this.vertexSubdivisionInfosSourceVertexVAGIndices = null;
            this.vertexSubdivisionInfosCreaseInfo = null;
            this.vertexSubdivisionInfosCreaseWeight = this.vertexSubdivisionInfosEdgeDividePos = this.vertexSubdivisionInfosAdjSmoothWeight = null;
            this.vertexSubdivisionInfosNumberCreaseEdges = null;
            this.vertexSubdivisionInfosHasOpenEdges = this.vertexSubdivisionInfosIsBetweenCreaseVertices = null;
            this.vertexSubdivisionInfosHasAdjCreaseEdges = this.vertexSubdivisionInfosSubdivisionInfoUpdateFlag = null;
            this.edgeSubdivisionInfos = null;
            this.edgeSubdivisionInfosParentEdgeIndex = this.edgeSubdivisionInfosTopParentEdgeIndex = this.edgeSubdivisionInfosSegPosOnTopParentEdge = null;
            this.edgeSubdivisionInfosSubdivisionInfoUpdateFlag = null;
            this.polySubdivisionInfos = null;
            this.polySubdivisionInfosParentPolyIndex = this.polySubdivisionInfosTopParentPolyIndex = null;
            this.polySubdivisionInfosSubPolyIndices = null;
            this.polySubdivisionInfosSubdivisionInfoUpdateFlag = null;
        }

        /// <summary>
        /// A missing or wrongly sized table becomes a new default-filled array and its old contents
        /// are discarded; a table of the right length keeps its values.
        /// </summary>
        private static void Fit<T>(ref T[] array, int length)
        {
            if (array == null || array.Length != length)
            {
                array = new T[length];
            }
        }

        /// <summary>
        /// Points every level's vertices and polygons at their descendants in the most subdivided
        /// level. Vertices keep their index from level to level, so a vertex maps to the same index;
        /// a polygon maps to the top polygons whose parent chain reaches it.
        /// </summary>
        private static void UpdateSubdivisionSubIndices(Component baseMesh)
        {
            // Top-level polygons are traced down from here; every level in the chain, the base
            // mesh included, gets its lists filled.
            Component top = baseMesh.mostSubDivisionMeshComponent;
            for (Component c = baseMesh; c != null; c = c.subdivisionComponent)
            {
                for (int i = 0; i < c.vertexSubdivisionInfosSubVertexIndex.Length; i++)
                {
                    // Vertex i of any level is vertex i of the top level. Slots past
                    // totalNumVertexs map to -1.
                    c.vertexSubdivisionInfosSubVertexIndex[i] = i < c.totalNumVertexs ? i : -1;
                }
                ArrayList[] subPolys = new ArrayList[c.ar_Polys.Length];
                // Example with two levels: top polygon 40 has parent 10 on level 1, and that has
                // parent 2 on the base. So 40 is added to level 1's polygon 10 and to base polygon
                // 2. For c equal to top the walk does not run, and p maps to itself.
                for (int p = 0; p < top.totalNumPolys; p++)
                {
                    int index = p;
                    Component level = top;
                    while (level != c && level.subdivisionParentComponent != null && index > -1)
                    {
                        index = level.polySubdivisionInfosParentPolyIndex[index];
                        level = level.subdivisionParentComponent;
                    }
                    // Chains that end at -1, run out of parents before reaching c, or land outside
                    // c's polygon range are not recorded.
                    if (level == c && index > -1 && index < subPolys.Length)
                    {
                        if (subPolys[index] == null)
                        {
                            subPolys[index] = new ArrayList();
                        }
                        subPolys[index].Add(p);
                    }
                }
                for (int i = 0; i < subPolys.Length; i++)
                {
                    // A polygon that no top polygon reaches gets an empty array rather than null,
                    // so readers can loop without a null check.
                    c.polySubdivisionInfosSubPolyIndices[i] = subPolys[i] == null ? new int[0] : (int[])subPolys[i].ToArray(typeof(int));
                }
            }
        }

        /// <summary>
        /// Auto Subd Crease of the object: its hard edges not creased by hand get Preference's Auto
        /// subd crease weight; with the option off (or an edge no longer hard) such an automatic
        /// crease is taken off again.
        /// </summary>
        static void SetAutoSubdCrease(Component baseMesh)
        {
            // With no holder, automatic creasing counts as off.
            bool auto = baseMesh.characterHolder != null && baseMesh.characterHolder.autoSubdCrease;
            foreach (BaseEdge e in baseMesh.ar_Edges)
            {
                if (e == null) continue;
                // An edge is auto-creased only if it is hard and either uncreased or already
                // marked automatic. A nonzero weight set by hand is never overwritten, while an
                // automatic one is refreshed to the current preference weight.
                if (auto && BaseEdge.IsHardEdge(e) && (baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight == 0f || baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet))
                {
                    baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight = BaseCharacterHolder.AutoSubDCreaseWeight;
                    baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet = true;
                }
                else if (baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet)
                {
                    // Reached when the option is off or the edge is no longer hard. Only automatic
                    // creases are reset, so hand-set weights survive.
                    baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight = 0f;
                    baseMesh.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet = false;
                }
            }
        }

        /// <summary>
        /// A vertex's crease weight is the mean weight of its creased edges, 0 when none is creased.
        /// </summary>
        public static void ComputeVertexCreaseWeight(Component component)
        {
            // Makes sure the weight and count tables exist at the vertex array's length before
            // they are written; existing values are overwritten below.
            component.AllocateSubdivisionInfos();
            for (int v = 0; v < component.ar_Vertexs.Length; v++)
            {
                float weight = 0f;
                int numCreaseEdges = 0;
                if (component.ar_Vertexs[v] != null)
                {
                    // Example: edges creased 1.0 and 0.5 plus two uncreased edges give weight 1.5
                    // / 2 = 0.75 and a count of 2. A null vertex slot records 0 and 0.
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(component.ar_Vertexs[v]))
                    {
                        float w = component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight;
                        if (w != 0f)
                        {
                            weight += w;
                            numCreaseEdges++;
                        }
                    }
                }
                component.vertexSubdivisionInfosCreaseWeight[v] = numCreaseEdges > 0 ? weight / numCreaseEdges : 0f;
                component.vertexSubdivisionInfosNumberCreaseEdges[v] = numCreaseEdges;
            }
        }

        /// <summary>
        /// Copies the subdivision tables of source into target, which holds the same elements.
        /// </summary>
        public static void CopySubdivisionContents(Component source, Component target)
        {
            // Each table is cloned, so target gets its own arrays. Array.Clone is shallow: struct
            // elements are copied by value, while reference elements would be shared.
            target.vertexSubdivisionInfos = Dup(source.vertexSubdivisionInfos);
            target.vertexSubdivisionInfosParentVertexIndex = Dup(source.vertexSubdivisionInfosParentVertexIndex);
            target.vertexSubdivisionInfosTopParentVertexIndex = Dup(source.vertexSubdivisionInfosTopParentVertexIndex);
            target.vertexSubdivisionInfosChildVertexIndex = Dup(source.vertexSubdivisionInfosChildVertexIndex);
            target.vertexSubdivisionInfosSubVertexIndex = Dup(source.vertexSubdivisionInfosSubVertexIndex);
            target.vertexSubdivisionInfosTransformFlag = Dup(source.vertexSubdivisionInfosTransformFlag);
            target.vertexSubdivisionInfosPosBeforeSmooth = Dup(source.vertexSubdivisionInfosPosBeforeSmooth);
            target.vertexSubdivisionInfosSmoothAdjVertexs = Dup(source.vertexSubdivisionInfosSmoothAdjVertexs);
            target.vertexSubdivisionInfosSourceEdgeVertexIndices = Dup(source.vertexSubdivisionInfosSourceEdgeVertexIndices);
            target.vertexSubdivisionInfosSourceVertexVAGIndices = Dup(source.vertexSubdivisionInfosSourceVertexVAGIndices);
            target.vertexSubdivisionInfosCreaseInfo = Dup(source.vertexSubdivisionInfosCreaseInfo);
            target.vertexSubdivisionInfosCreaseWeight = Dup(source.vertexSubdivisionInfosCreaseWeight);
            target.vertexSubdivisionInfosEdgeDividePos = Dup(source.vertexSubdivisionInfosEdgeDividePos);
            target.vertexSubdivisionInfosAdjSmoothWeight = Dup(source.vertexSubdivisionInfosAdjSmoothWeight);
            target.vertexSubdivisionInfosNumberCreaseEdges = Dup(source.vertexSubdivisionInfosNumberCreaseEdges);
            target.vertexSubdivisionInfosHasOpenEdges = Dup(source.vertexSubdivisionInfosHasOpenEdges);
            target.vertexSubdivisionInfosIsBetweenCreaseVertices = Dup(source.vertexSubdivisionInfosIsBetweenCreaseVertices);
            target.vertexSubdivisionInfosHasAdjCreaseEdges = Dup(source.vertexSubdivisionInfosHasAdjCreaseEdges);
            target.vertexSubdivisionInfosSubdivisionInfoUpdateFlag = Dup(source.vertexSubdivisionInfosSubdivisionInfoUpdateFlag);
            target.vertexSubdSmoothingValues = Dup(source.vertexSubdSmoothingValues);
            target.edgeSubdivisionInfos = Dup(source.edgeSubdivisionInfos);
            target.edgeSubdivisionInfosParentEdgeIndex = Dup(source.edgeSubdivisionInfosParentEdgeIndex);
            target.edgeSubdivisionInfosTopParentEdgeIndex = Dup(source.edgeSubdivisionInfosTopParentEdgeIndex);
            target.edgeSubdivisionInfosSegPosOnTopParentEdge = Dup(source.edgeSubdivisionInfosSegPosOnTopParentEdge);
            target.edgeSubdivisionInfosSubdivisionInfoUpdateFlag = Dup(source.edgeSubdivisionInfosSubdivisionInfoUpdateFlag);
            target.polySubdivisionInfos = Dup(source.polySubdivisionInfos);
            target.polySubdivisionInfosParentPolyIndex = Dup(source.polySubdivisionInfosParentPolyIndex);
            target.polySubdivisionInfosTopParentPolyIndex = Dup(source.polySubdivisionInfosTopParentPolyIndex);
            target.polySubdivisionInfosSubdivisionInfoUpdateFlag = Dup(source.polySubdivisionInfosSubdivisionInfoUpdateFlag);
            // The jagged table is copied row by row; cloning only the outer array would leave both
            // components sharing the inner index arrays.
            target.polySubdivisionInfosSubPolyIndices = null;
            if (source.polySubdivisionInfosSubPolyIndices != null)
            {
                target.polySubdivisionInfosSubPolyIndices = new int[source.polySubdivisionInfosSubPolyIndices.Length][];
                for (int i = 0; i < target.polySubdivisionInfosSubPolyIndices.Length; i++)
                {
                    target.polySubdivisionInfosSubPolyIndices[i] = Dup(source.polySubdivisionInfosSubPolyIndices[i]);
                }
            }
        }

        private static T[] Dup<T>(T[] array)
        {
            return array == null ? null : (T[])array.Clone();
        }

        #endregion

        #region updates after the base mesh moved

        /// <summary>
        /// Re-derives the positions of every subdivision level from the moved base mesh (topology
        /// and subdivision tables unchanged) and updates the most subdivided level's mesh.
        /// </summary>
        public static void UpdateSubdivisionComponentAfterBaseComponentTransformed(Component component, ArrayList vertices, bool symmetry)
        {
            // Topology is assumed unchanged, so positions are replayed from the stored tables
            // instead of running SubDivideComponent again.
            Component top = RecomputeSubdivisionPositions(component);
            // All top-level vertices are passed, because any subdivided position may have moved
            // when the base mesh did.
            top.UpdateAfterDeforming(top.ConvertVertexArrayToArrayList());
        }

        /// <summary>
        /// As UpdateSubdivisionComponentAfterBaseComponentTransformed, also dropping the custom
        /// normal flag of the moved base vertices and of the whole subdivided mesh.
        /// </summary>
        public static void UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(Component component, ArrayList vertices, bool symmetry)
        {
            // The base mesh shares its mesh container with the top level, so only its flags change.
            if (vertices != null)
            {
                // Only the vertices passed in lose the flag; a null list leaves base flags as they
                // are.
                foreach (BaseVertex v in vertices)
                {
                    v.normalCustomized = false;
                }
            }
            Component top = RecomputeSubdivisionPositions(component);
            // The top level's whole vertex set is updated and has its flags cleared, as the
            // summary states.
            top.UpdateAfterDeformingAndClearNormalCustomizedFlag(top.ConvertVertexArrayToArrayList());
        }

        /// <summary>
        /// Replays each subdivision step's positions: parent vertices copied, edge points on their
        /// divide positions, face points averaged (with crease shifts), then the smoothing offsets.
        /// Returns the most subdivided level.
        /// </summary>
        private static Component RecomputeSubdivisionPositions(Component component)
        {
            // Always starts from the base mesh, whichever level was passed in.
            Component parent = component.baseMeshComponent;
            Component child = parent.subdivisionComponent;
            while (child != null)
            {
                // These parent counts mark the child's slot ranges: vertices [0, nv), edge points
                // [nv, nv+ne) and face points from nv+ne.
                int nv = parent.totalNumVertexs, ne = parent.totalNumEdges, np = parent.totalNumPolys;
                VertexGeometryInfo[] geo = child.ar_VertexGeometryInfos;
                for (int i = 0; i < nv; i++)
                {
                    // A parent vertex keeps its index in the child, so it is copied to the same
                    // slot. This must happen first because edge and face points read these slots.
                    geo[i].vPos_XXX = parent.ar_VertexGeometryInfos[i].vPos_XXX;
                }
                for (int i = nv; i < nv + ne; i++)
                {
                    float d = child.vertexSubdivisionInfosEdgeDividePos[i];
                    SubdivisionInfosSourceEdgeVertexIndices s = child.vertexSubdivisionInfosSourceEdgeVertexIndices[i];
                    // Linear blend along the source edge: d = 0.5 gives the midpoint, and d = 0.25
                    // gives 0.75 of the first end plus 0.25 of the second. The ends are read from
                    // the child's own slots filled just above.
                    geo[i].vPos_XXX = (1f - d) * geo[s.sourceEdgeVertexIndex0].vPos_XXX + d * geo[s.sourceEdgeVertexIndex1].vPos_XXX;
                }
                for (int i = nv + ne; i < nv + ne + np; i++)
                {
                    // Face points come last, because their source and crease indices may point at
                    // child slots filled by the two loops above.
                    geo[i].vPos_XXX = ComputeFacePoint(child, i);
                }
                // As in the build, a holder with sudNotSmooth keeps the unsmoothed points.
                if (child.characterHolder != null && child.characterHolder.sudNotSmooth)
                {
                    // This level keeps its unsmoothed points, and its smoothing offsets are left
                    // as they were; the walk moves on to the next level.
                    parent = child;
                    child = child.subdivisionComponent;
                    continue;
                }
                for (int i = 0; i < child.totalNumVertexs; i++)
                {
                    // Every position is saved before any vertex moves, so each offset is computed
                    // only from unsmoothed neighbours. Applying the offsets is a separate third
                    // pass.
                    child.vertexSubdivisionInfosPosBeforeSmooth[i] = geo[i].vPos_XXX;
                }
                for (int i = 0; i < child.totalNumVertexs; i++)
                {
                    Vector3 sum = Vector3.Zero;
                    SubdivisionInfosSmoothAdjVertexs adj = child.vertexSubdivisionInfosSmoothAdjVertexs[i];
                    for (int k = 0; k < adj.numEffectedEdges; k++)
                    {
                        // The first four neighbours sit in fields and the rest in the extended
                        // array, so k = 5 reads extended[1].
                        SubdivisionInfosSmoothAdjVertex a = k == 0 ? adj.subdivisionInfosSmoothAdjVertex0 : k == 1 ? adj.subdivisionInfosSmoothAdjVertex1 :
                            k == 2 ? adj.subdivisionInfosSmoothAdjVertex2 : k == 3 ? adj.subdivisionInfosSmoothAdjVertex3 : adj.subdivisionInfosSmoothAdjVertexsExtended[k - 4];
                        // Each neighbour adds its modifier times its offset from this vertex.
                        sum += a.adjVertexModifier * (child.vertexSubdivisionInfosPosBeforeSmooth[a.adjVertexIndex] - child.vertexSubdivisionInfosPosBeforeSmooth[i]);
                    }
                    // Example: one neighbour with modifier 1 lying (2,0,0) away and a smooth
                    // weight of 0.25 gives an offset of (0.5,0,0). The value is overwritten rather
                    // than added to, so earlier contents do not matter.
                    child.vertexSubdSmoothingValues[i] = child.vertexSubdivisionInfosAdjSmoothWeight[i] * sum;
                }
                for (int i = 0; i < child.totalNumVertexs; i++)
                {
                    geo[i].vPos_XXX = child.vertexSubdivisionInfosPosBeforeSmooth[i] + child.vertexSubdSmoothingValues[i];
                }
                parent = child;
                child = child.subdivisionComponent;
            }
            // This is the last level walked; with no levels it is the base mesh itself, which the
            // callers then update.
            return parent;
        }

        /// <summary>
        /// The face point at slot i: the mean of its source corners, or the corner-crease point, or
        /// the mean shifted by half of each creased side's edge-point offset.
        /// </summary>
        private static Vector3 ComputeFacePoint(Component child, int i)
        {
            VertexGeometryInfo[] geo = child.ar_VertexGeometryInfos;
            SubdivisionInfosSourceEdgeVertexIndices s = child.vertexSubdivisionInfosSourceEdgeVertexIndices[i];
            Vector3 pos = Vector3.Zero;
            // Sources are stored like the smoothing neighbours: four fields, then the extended
            // array from k = 4.
            for (int k = 0; k < s.numVerts; k++)
            {
                int src = k == 0 ? s.sourceEdgeVertexIndex0 : k == 1 ? s.sourceEdgeVertexIndex1 :
                    k == 2 ? s.sourceEdgeVertexIndex2 : k == 3 ? s.sourceEdgeVertexIndex3 : s.sourceEdgeVertexIndicesExtended[k - 4];
                pos += geo[src].vPos_XXX;
            }
            // With no sources the point stays at the origin unless a crease sets it below.
            if (s.numVerts > 0)
            {
                pos *= 1f / s.numVerts;
            }
            Vertex.SubdivisionInfo.CreaseInfo crease = child.vertexSubdivisionInfosCreaseInfo[i];
            if (crease.assigned)
            {
                Vertex.SubdivisionInfo.CreaseContents c = crease.contents;
                if (c.cornerCreased)
                {
                    // A corner crease replaces the mean: the point starts at the corner and moves
                    // a fraction of the way toward each side vertex. With both fractions at 0.5 it
                    // lands at corner + half of each side vector.
                    Vector3 corner = geo[c.creaseCornerVertexIndex].vPos_XXX;
                    pos = corner + c.creaseSideEdgeDividePos1 * (geo[c.creaseSideVertexIndexB1].vPos_XXX - corner)
                        + c.creaseSideEdgeDividePos2 * (geo[c.creaseSideVertexIndexB2].vPos_XXX - corner);
                }
                else if (c.arCreaseSideEdgeDividePos != null)
                {
                    for (int k = 0; k < c.arCreaseSideEdgeDividePos.Length; k++)
                    {
                        // Each creased side moves the mean by 0.5·(0.5 − t) of its A-to-B vector.
                        // At t = 0.5 there is no shift, and at t = 0.3 the point moves back by
                        // 0.1·(B − A).
                        pos -= (0.5f * (0.5f - c.arCreaseSideEdgeDividePos[k])) * (geo[c.arCreaseSideVertexIndexB[k]].vPos_XXX - geo[c.arCreaseSideVertexIndexA[k]].vPos_XXX);
                    }
                }
            }
            return pos;
        }

        #endregion
    }
}
