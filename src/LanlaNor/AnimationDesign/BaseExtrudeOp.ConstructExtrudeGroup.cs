/*
 * Builds the extrusion for each extrude group and works out a per-vertex inset move direction, and
 * also exposes two state checks used by the extrude operation. ConstructExtrudeGroup runs the
 * polygon extrusion for one group's selection and appends the non-empty bridge-edge lists it
 * returns to that group's unit. The direction pass later sets generalFlag1 on those bridge edges
 * so it can tell them apart from the component's other edges. It uses the vertex generalFlag to
 * visit each vertex of a group once, and it writes one direction per vertex into the unit's shared
 * vertexMoveDirTable. The two properties gate axis-constrained dragging and overlapping-style
 * output on UI toggles, modifier keys and per-unit settings.
 */
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics.Eventing.Reader;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;
using LanlaNor.AnimationDesign;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Summary description for BaseExtrudeOp.
    /// </summary>
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        /// <summary>
        /// For each vertex of every extrude group, picks a direction by looking at the edges around
        /// the vertex at the far end of its bridge edge, and stores it in the unit's
        /// vertexMoveDirTable.
        /// </summary>
        private void ComputeVertexInsetMoveDirections_ExtrudeIndividualPoly_FollowOutSideShape()
        {
            foreach (ExtrudeUnit etElement in ot)
            {
                //Step 1: prepare bridgeEdge and included polys
                foreach (BaseEdge edge in etElement.component.ar_Edges)
                {
                    ((Edge)edge).generalFlag1 = false;
                }

                // The component's edges were all cleared just above, so after this loop
                // generalFlag1 is true on the listed bridge edges and false on every other
                // component edge.
                foreach (object arBridgeEdgesElement in etElement.arBridgeEdges)
                {
                    foreach (object bridgeEdgeElement in ((ArrayList)arBridgeEdgesElement))
                    {
                        ((Edge)bridgeEdgeElement).generalFlag1 = true;
                    }
                }

                //Step 2
                foreach (ExtrudeGroup extrudeGroup in etElement.extrudeGroups)
                {
                    // The table is created once per unit and shared by all its groups, so a vertex
                    // that belongs to two groups keeps the value written by the later group.
                    if (etElement.vertexMoveDirTable == null)
                    {
                        etElement.vertexMoveDirTable = new Hashtable();
                    }

                    //Prepare data

                    ExtrudeGroup polyGroup = extrudeGroup;

                    // An edge shared by two included polygons is added twice; the vertex flag set
                    // below still makes each vertex get processed only once.
                    ArrayList originalSelectionEdges = new ArrayList();

                    foreach (Polygon polyElement in polyGroup.includedPolys)
                    {
                        foreach (Edge edge in BasePolygon.GetEdgeArray(polyElement))
                        {
                            originalSelectionEdges.Add(edge);
                        }
                    }

                    foreach (Edge edge in originalSelectionEdges)
                    {
                        ((Vertex)BaseEdge.GetVertA(edge)).generalFlag = true;
                        ((Vertex)BaseEdge.GetVertB(edge)).generalFlag = true;
                    }

                    foreach (Edge edge in originalSelectionEdges)
                    {
                        for (int j = 0; j < 2; ++j)
                        {
                            Vertex v;

                            if (j == 0)
                            {
                                v = (Vertex)BaseEdge.GetVertA(edge);
                            }
                            else
                            {
                                v = (Vertex)BaseEdge.GetVertB(edge);
                            }

                            // The first visit clears the flag, so later edges that reach the same
                            // vertex skip it.
                            if (v.generalFlag == true)
                            {
                                v.generalFlag = false;

                                bool hasExtrudeResult = false;
                                
                                //Incase extruded, check extruded geometry first
                                Vector3 finalPullDir = Vector3.Zero;

                                // Outside this mode, or when the vertex has no bridge edge below,
                                // finalPullDir stays Vector3.Zero and zero is what gets stored.
                                if (!FollowInsideShapInInset && extrudeIndividualPoly/*only in this case*/)
                                {
                                    if (polyGroup.extrudedVertex_extrudedEdge_table[v] != null)
                                    {
                                        Edge bridgeEdge = (Edge)polyGroup.extrudedVertex_extrudedEdge_table[v];

                                        // extrudedV is the bridge edge's endpoint that is not v.
                                        Vertex extrudedV = ((Vertex)BaseEdge.GetVertA(bridgeEdge) == v) ? ((Vertex)BaseEdge.GetVertB(bridgeEdge)) : ((Vertex)BaseEdge.GetVertA(bridgeEdge));

                                        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(extrudedV);

                                        // Edges that touch either polygon beside the bridge edge
                                        // are left out of the sum below, as are the bridge edges
                                        // flagged in step 1.
                                        Polygon matchedPolyA = (Polygon)BaseEdge.GetPolyA(bridgeEdge);
                                        Polygon matchedPolyB = (Polygon)BaseEdge.GetPolyB(bridgeEdge);

                                        int validEdgeCount = 0;

                                        Vector3 dirSum = Vector3.Zero;
                                        foreach (Edge edgeElement in edgeArray)
                                        {
                                            Polygon polyA = (Polygon)BaseEdge.GetPolyA(edgeElement);
                                            Polygon polyB = (Polygon)BaseEdge.GetPolyB(edgeElement);

                                            if (edgeElement.generalFlag1 == false && edgeElement != bridgeEdge
                                                && matchedPolyA != polyA && matchedPolyA != polyB && matchedPolyB != polyA && matchedPolyB != polyB
                                                )
                                            {
                                                ++validEdgeCount;

                                                // v1 is always extrudedV and v2 the far end, so each
                                                // summed term is a unit vector pointing away from
                                                // extrudedV.
                                                var v1 = (BaseEdge.GetVertA(edgeElement) == extrudedV) ? BaseEdge.GetVertA(edgeElement) : BaseEdge.GetVertB(edgeElement);
                                                var v2 = (BaseEdge.GetVertA(edgeElement) == extrudedV) ? BaseEdge.GetVertB(edgeElement) : BaseEdge.GetVertA(edgeElement);

                                                dirSum += My3DUtil.NormalizeVector3(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);
                                            }
                                        }

                                        // Fallback when every edge was excluded: this loop uses
                                        // all edges except the bridge edge and subtracts their
                                        // directions, so after the negation at the end the result
                                        // points along them, away from extrudedV.
                                        if (validEdgeCount == 0)
                                        {
                                            foreach (Edge edgeElement in edgeArray)
                                            {
                                                Polygon polyA = (Polygon)BaseEdge.GetPolyA(edgeElement);
                                                Polygon polyB = (Polygon)BaseEdge.GetPolyB(edgeElement);

                                                if (edgeElement != bridgeEdge)
                                                {
                                                    ++validEdgeCount;

                                                    var v1 = (BaseEdge.GetVertA(edgeElement) == extrudedV) ? BaseEdge.GetVertA(edgeElement) : BaseEdge.GetVertB(edgeElement);
                                                    var v2 = (BaseEdge.GetVertA(edgeElement) == extrudedV) ? BaseEdge.GetVertB(edgeElement) : BaseEdge.GetVertA(edgeElement);

                                                    dirSum -= My3DUtil.NormalizeVector3(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);

                                                }
                                            }
                                        }

                                        finalPullDir = dirSum;

                                        // Example: valid unit directions (1,0,0) and (0,1,0) sum
                                        // to (1,1,0), which normalizes to about (0.707,0.707,0)
                                        // and is stored negated as about (-0.707,-0.707,0).
                                        finalPullDir = -My3DUtil.NormalizeVector3(finalPullDir);
                                    }

                                    
                                }

                                etElement.vertexMoveDirTable[v] = finalPullDir;
                                hasExtrudeResult = true;

                                //Set all vertices to zero movement
                                if (hasExtrudeResult == false)
                                {
                                    etElement.vertexMoveDirTable[v] = Vector3.Zero;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Extrudes one group's polygon selection on the unit's component and keeps the bridge
        /// edges that the direction pass needs.
        /// </summary>
        private void ConstructExtrudeGroup(ExtrudeUnit u, ExtrudeGroup eg)
        {
            ArrayList polygonGroups = new ArrayList();
            polygonGroups.Add(eg.polygonSelectionGroup);

            ArrayList solidBridgePoly;
            ArrayList newNormalList;
            ArrayList arBridgeEdgeGroups;

            // The selection is wrapped in a one-element list. The direction flag is set when os or
            // cursor-direction extrusion is on, but never for the inset tool. The returned value
            // is stored as the group's constructed flag.
            eg.constructed = Util.ConstructPolygonExtrude(
                createNewPoly,
                u.component,
                polygonGroups,
                1,
                (os || extrudeInCursorDirection) && !isInsetTool,
                extrudeIndividualPoly,

                out solidBridgePoly,
                out newNormalList, //Query
                out arBridgeEdgeGroups); //Query

            // The returned normal list is not used here.
            newNormalList = null;

            // Empty bridge-edge groups are skipped. Calling this again for the same unit appends
            // more groups instead of replacing the earlier ones.
            foreach (ArrayList tempEdgeElement in arBridgeEdgeGroups)
            {
                if (tempEdgeElement.Count > 0)
                {
                    u.arBridgeEdges.Add(tempEdgeElement);
                }
            }
        }

        /// <summary>
        /// True only when all of these hold: cursor-direction extrusion is on internally, an axis
        /// mode is selected, the transform gizmo is highlighted, and Shift and Alt are not both
        /// held.
        /// </summary>
        private bool IsExtrudingInAxisDirection
        {
            get
            {
                if (extrudeInCursorDirectionInternal)
                {
                    // Any one of these enables the axis mode: the bottom-bar checkbox,
                    // AxisDirection, or an external axis move during a channeled operation.
                    if ((modelDesigner.mainForm.modellingControlBottomBar.cbxUM.Checked) || (AxisDirection == true) || (isInChanneledOperationMode && externalCallAxisMove))
                    {
                        if (modelDesigner.transformManager.gizmoHighlighted)
                        {
                            // Holding Shift and Alt together turns off axis-constrained extrusion
                            // even while the gizmo is highlighted.
                            if (!((ShiftKeyDown && AltKeyDown)))
                            {
                                return true;
                            }

                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Returns the stored isOverlappingStyle setting only when new polygons are being created,
        /// a channeled operation is running, and no extrude unit has turned the style off;
        /// otherwise returns false.
        /// </summary>
        public bool IsOverlappingStyle
        {
            get
            {
                if (createNewPoly == false)
                {
                    return false;
                }

                if (!isInChanneledOperationMode)
                {
                    return false;
                }

                // When ot is null, the per-unit check is skipped and the stored setting decides
                // the result.
                if (ot != null)
                {
                    foreach (ExtrudeUnit extrudeElement in ot)
                    {
                        if (extrudeElement.overlappingStyleDisabled == true)
                            return false;
                    }
                }
                return isOverlappingStyle;
            }
        }

        /// <summary>
        /// Parameterless form that calls the overload with null.
        /// </summary>
        protected void SortExtrudeGroup()
        {
            SortExtrudeGroup(null);
        }
    }
}
