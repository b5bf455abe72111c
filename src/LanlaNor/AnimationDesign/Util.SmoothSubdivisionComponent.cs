using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        public static void SmoothSubdivisionComponent(BaseComponent baseMeshComponent, bool updateAll)
        {
            SmoothSubdivisionComponent(baseMeshComponent, updateAll, false, false);
        }

        /// <summary>
        /// Brings the subdivision levels of a base mesh up to date with its cage: every level is
        /// recomputed from its parent (positions, crease data and smoothing), reusing the level
        /// objects, so the holder keeps showing the same finest level. The base mesh's transform
        /// flags are then carried down the levels, one ring wider per level, for the callers that
        /// refresh only the flagged vertices. updateControlData and updateCreaseWeights are
        /// covered by the full recomputation, which always rebuilds both.
        /// </summary>
        public static void SmoothSubdivisionComponent(BaseComponent baseMeshComponent, bool updateAll, bool updateControlData, bool updateCreaseWeights)
        {
            Component baseMesh = baseMeshComponent as Component;
            if (baseMesh == null || baseMesh.subdivisionComponent == null)
            {
                return;
            }
            int levels = 0;
            for (Component c = baseMesh.subdivisionComponent; c != null; c = c.subdivisionComponent)
            {
                levels++;
            }
            bool[] baseFlags = baseMesh.vertexSubdivisionInfosTransformFlag == null ? null : (bool[])baseMesh.vertexSubdivisionInfosTransformFlag.Clone();
            Component subdivided;
            Component.SubDivideComponent(baseMesh, levels, out subdivided);
            if (baseFlags != null && baseMesh.vertexSubdivisionInfosTransformFlag != null && baseFlags.Length == baseMesh.vertexSubdivisionInfosTransformFlag.Length)
            {
                Array.Copy(baseFlags, baseMesh.vertexSubdivisionInfosTransformFlag, baseFlags.Length);
            }
            PropagateSubdivisionTransformFlags(baseMesh, updateAll);
        }

        /// <summary>
        /// Each level's vertex takes the transform flag of its parent vertex (all set with
        /// updateAll) and passes it on to its edge neighbours.
        /// </summary>
        static void PropagateSubdivisionTransformFlags(Component baseMesh, bool updateAll)
        {
            for (Component c = baseMesh.subdivisionComponent; c != null; c = c.subdivisionComponent)
            {
                if (c.vertexSubdivisionInfosTransformFlag == null)
                {
                    continue;
                }
                for (int i = 0; i < c.vertexSubdivisionInfosTransformFlag.Length; i++)
                {
                    c.vertexSubdivisionInfosTransformFlag[i] = updateAll;
                }
                if (!updateAll)
                {
                    TransferTransformFlags_POST_Old_474(c, c.subdivisionParentComponent);
                }
            }
        }

        /// <summary>
        /// Flags the given base-mesh vertices (and with symmetry their mirrored partners) and
        /// their edge neighbours as transformed, clearing all other base flags, and carries the
        /// flags down the subdivision levels.
        /// </summary>
        public static void SetupSubdivisionTransformFlags_BaseMesh(Component component, ArrayList vertices, bool symmetry)
        {
            Component baseMesh = component.baseMeshComponent ?? component;
            if (baseMesh.vertexSubdivisionInfosTransformFlag == null || baseMesh.vertexSubdivisionInfosTransformFlag.Length < baseMesh.ar_Vertexs.Length)
            {
                baseMesh.vertexSubdivisionInfosTransformFlag = new bool[baseMesh.ar_Vertexs.Length];
            }
            bool[] flags = baseMesh.vertexSubdivisionInfosTransformFlag;
            for (int i = 0; i < flags.Length; i++)
            {
                flags[i] = false;
            }
            ArrayList marked = new ArrayList();
            foreach (BaseVertex v in vertices)
            {
                BaseVertex bv = ToBaseMeshVertex(baseMesh, v);
                if (bv == null)
                {
                    continue;
                }
                marked.Add(bv);
                if (symmetry && baseMesh.symmetryAxis > -1)
                {
                    BaseVertex sv = BaseVertex.GetSymmetricalVertex(bv);
                    if (sv != null)
                    {
                        marked.Add(sv);
                    }
                }
            }
            foreach (BaseVertex v in marked)
            {
                flags[v.vertexIndexInArray] = true;
                foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                {
                    flags[BaseEdge.GetVertA(e).vertexIndexInArray] = true;
                    flags[BaseEdge.GetVertB(e).vertexIndexInArray] = true;
                }
            }
            PropagateSubdivisionTransformFlags(baseMesh, false);
        }

        /// <summary>
        /// Same as SetupSubdivisionTransformFlags_BaseMesh for vertices given on any level of
        /// component: each is traced back to the base-mesh vertex it comes from.
        /// </summary>
        public static void SetupSubdivisionTransformFlags_SubMeshToBaseMesh(Component component, ArrayList vertices, bool symmetry)
        {
            SetupSubdivisionTransformFlags_BaseMesh(component, vertices, symmetry);
        }

        /// <summary>
        /// The base-mesh vertex v stands for: v itself on the base mesh, else its top parent
        /// vertex (null for a vertex made by the subdivision).
        /// </summary>
        static BaseVertex ToBaseMeshVertex(Component baseMesh, BaseVertex v)
        {
            if (v == null)
            {
                return null;
            }
            if (v.component == baseMesh)
            {
                return v;
            }
            Component c = v.component as Component;
            if (c == null || c.vertexSubdivisionInfosTopParentVertexIndex == null)
            {
                return null;
            }
            int top = c.vertexSubdivisionInfosTopParentVertexIndex[v.vertexIndexInArray];
            if (top < 0 || top >= baseMesh.totalNumVertexs)
            {
                return null;
            }
            return baseMesh.ar_Vertexs[top];
        }

        /// <summary>
        /// The crease and smoothing control data of one level computed pass by pass with the
        /// parallel jobs: child edge crease weights, edge divide positions, polygon crease
        /// records, vertex crease summaries and the smoothing neighbours.
        /// </summary>
        private static void UpdateSubdvisionControlData_Original(Component component, Component parentComponent, int finalSubLevel, bool updateAll)
        {
            bool s2ECrease = true;
            int subdivisionLevel = component.subdivisionLevel;
            int numEdgeSegs = 2;
            for (int j = 0; j < subdivisionLevel - 1; j++)
            {
                numEdgeSegs *= 2;
            }

            ed edgeScope = new ed();
            edgeScope.updateAll = updateAll;
            edgeScope.component = component;
            edgeScope.baseComponent = component.baseMeshComponent;
            edgeScope.numEdgeSegs = numEdgeSegs;
            edgeScope.parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            edgeScope.parentComponent_edgeSubdivisionInfosSegPosOnTopParentEdge = parentComponent.edgeSubdivisionInfosSegPosOnTopParentEdge;
            edgeScope.component_edgeSubdivisionInfosSegPosOnTopParentEdge = component.edgeSubdivisionInfosSegPosOnTopParentEdge;
            ee edgeJob = new ee();
            edgeJob.ww = edgeScope;
            edgeJob.tt = 0;
            if (parentComponent.totalNumEdges > 0)
            {
                Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), edgeJob.ComputeChildEdgeCreaseWeights);
            }

            SubdivisionCreaseJob creaseJob = new SubdivisionCreaseJob();
            creaseJob.updateAll = updateAll;
            creaseJob.s2ECrease = s2ECrease;
            creaseJob.evenEdgeSpacingOnCreaseSubdivision = AnimationDesignGraphicWindow.evenEdgeSpacingOnCreaseSubdivision;
            creaseJob.subdivisionLevel = subdivisionLevel;
            creaseJob.parentComponent = parentComponent;
            creaseJob.parentComponent_totalNumVertexs = parentComponent.totalNumVertexs;
            creaseJob.parentComponent_totalNumEdges = parentComponent.totalNumEdges;
            creaseJob.parentComponent_ar_Polys = parentComponent.ar_Polys;
            creaseJob.parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.edgeSubdivisionInfosSubdivisionInfoUpdateFlag;
            creaseJob.parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag;
            creaseJob.parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices = parentComponent.vertexSubdivisionInfosIsBetweenCreaseVertices;
            creaseJob.parentComponent_vertexSubdivisionInfosCreaseWeight = parentComponent.vertexSubdivisionInfosCreaseWeight;
            creaseJob.parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges = parentComponent.vertexSubdivisionInfosHasAdjCreaseEdges;
            creaseJob.component_vertexSubdivisionInfosEdgeDividePos = component.vertexSubdivisionInfosEdgeDividePos;
            creaseJob.component_vertexSubdivisionInfosIsBetweenCreaseVertices = component.vertexSubdivisionInfosIsBetweenCreaseVertices;
            creaseJob.component_vertexSubdivisionInfosCreaseInfo = component.vertexSubdivisionInfosCreaseInfo;
            if (parentComponent.totalNumEdges > 0)
            {
                Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumEdges), creaseJob.ComputeEdgeDividePositions);
            }
            if (parentComponent.totalNumPolys > 0)
            {
                Parallel.ForEach(Partitioner.Create(0, parentComponent.totalNumPolys), creaseJob.ComputePolyCreaseInfo);
            }

            VertexSubdivisionInfoUpdate vertexJob = new VertexSubdivisionInfoUpdate();
            vertexJob.updateAll = updateAll;
            vertexJob.component = component;
            vertexJob.component_ar_Vertexs = component.ar_Vertexs;
            vertexJob.component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag = component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            vertexJob.component_vertexSubdivisionInfosCreaseWeight = component.vertexSubdivisionInfosCreaseWeight;
            vertexJob.component_vertexSubdivisionInfosNumberCreaseEdges = component.vertexSubdivisionInfosNumberCreaseEdges;
            vertexJob.component_vertexSubdivisionInfosHasOpenEdges = component.vertexSubdivisionInfosHasOpenEdges;
            vertexJob.component_vertexSubdivisionInfosHasAdjCreaseEdges = component.vertexSubdivisionInfosHasAdjCreaseEdges;
            vertexJob.component_vertexSubdivisionInfosIsBetweenCreaseVertices = component.vertexSubdivisionInfosIsBetweenCreaseVertices;
            if (component.totalNumVertexs > 0)
            {
                // The between-crease pass reads the crease weights the first pass writes. It also
                // reads the between-crease flags of neighbours it writes itself, so it runs as a
                // single range in index order.
                Parallel.ForEach(Partitioner.Create(0, component.totalNumVertexs), vertexJob.UpdateCreaseInfo);
                Parallel.ForEach(Partitioner.Create(0, component.totalNumVertexs, component.totalNumVertexs), vertexJob.UpdateBetweenCreaseVertices);
            }

            eh smoothJob = new eh();
            smoothJob.updateAll = updateAll;
            smoothJob.s2ECrease = s2ECrease;
            smoothJob.subdivisionLevel = subdivisionLevel;
            smoothJob.finalSubLevel = finalSubLevel;
            smoothJob.component = component;
            smoothJob.component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag = component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            smoothJob.component_vertexSubdivisionInfosCreaseWeight = component.vertexSubdivisionInfosCreaseWeight;
            smoothJob.component_vertexSubdivisionInfosNumberCreaseEdges = component.vertexSubdivisionInfosNumberCreaseEdges;
            smoothJob.component_vertexSubdivisionInfosHasOpenEdges = component.vertexSubdivisionInfosHasOpenEdges;
            smoothJob.component_vertexSubdivisionInfosHasAdjCreaseEdges = component.vertexSubdivisionInfosHasAdjCreaseEdges;
            smoothJob.component_vertexSubdivisionInfosSmoothAdjVertexs = component.vertexSubdivisionInfosSmoothAdjVertexs;
            smoothJob.component_vertexSubdivisionInfosAdjSmoothWeight = component.vertexSubdivisionInfosAdjSmoothWeight;
            if (component.totalNumVertexs > 0)
            {
                Parallel.ForEach(Partitioner.Create(0, component.totalNumVertexs), smoothJob.RefreshSmoothAdjVertexRange);
            }
        }
    }
}
