namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Places the points added by one subdivision step of parentComponent into component. The
        /// new vertex array is laid out in three blocks: parent vertices at [0, V), one edge point
        /// per parent edge at [V, V+E), and one face point per parent polygon at [V+E, V+E+P). V, E
        /// and P are parentComponent's vertex, edge and polygon counts. Positions are set first,
        /// edges before faces, then texture coordinates for every new vertex that has no parent
        /// vertex.
        /// </summary>
        private static void SubdivideComponentGeometry(LanlaNor.AnimationDesign.Component component, LanlaNor.AnimationDesign.Component parentComponent, bool vertexSymmetrized, System.Collections.Hashtable vertexEdgeTable, System.Collections.Hashtable edgeVertexTable, System.Collections.Hashtable vertexPolyTable, System.Collections.Hashtable polyVertexTable, int finalSubLevel)
        {
            // Each phase appends its elapsed time since this start value to s, one line per phase.
            float time = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
            string s = ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " subStart";
            int subdivisionLevel = component.subdivisionLevel;
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " create new geometry start";
            // The passes below read component's subdivision info arrays (source indices, divide
            // positions, crease info, parent indices), so the geometry creation and the control
            // data update are called before them.
            Util.CreateSubdivideComponentGeometry(component, parentComponent, vertexSymmetrized, vertexEdgeTable, edgeVertexTable, vertexPolyTable, polyVertexTable);
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " UpdateSubdvisionControlData start";
            Util.UpdateSubdvisionControlData(component, parentComponent, finalSubLevel, true);
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " crease info data start";
            // With no parent edges the edge block is empty and this pass is skipped.
            if (parentComponent.totalNumEdges > 0)
            {
                // The serial and parallel branches compute the same result. Only the
                // multithreading switch and the count decide which one runs.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumEdges < 1)
                {
                    for (int i = 0; i < parentComponent.totalNumEdges; i++)
                    {
                        // An edge point's slot is offset past the V parent vertices, so parent
                        // edge i maps to new vertex V + i.
                        int num3 = parentComponent.totalNumVertexs + i;
                        float edgeDividePos = component.vertexSubdivisionInfosEdgeDividePos[num3];
                        // Linear blend between the edge's two source vertices, weighted by the
                        // divide position. For example, position 0.25 between (0,0,0) and (4,0,0)
                        // gives (1,0,0). Position 0 lands on sourceEdgeVertexIndex0 and position 1
                        // lands on sourceEdgeVertexIndex1.
                        component.ar_VertexGeometryInfos[num3].vPos_XXX = ((1f - edgeDividePos) * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + i].sourceEdgeVertexIndex0].vPos_XXX) + (edgeDividePos * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + i].sourceEdgeVertexIndex1].vPos_XXX);
                    }
                }
                else
                {
                    // Partitioner.Create splits [0, E) into contiguous ranges, so each task runs a
                    // plain loop instead of one delegate call per edge. Each iteration writes only
                    // its own slot V + i. The result therefore stays independent of scheduling
                    // only while no edge point is listed as the source of another edge point in
                    // the same pass.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, parentComponent.totalNumEdges), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        for (int num1 = range.Item1; num1 < range.Item2; num1++)
                        {
                            // This is the same V + i slot mapping as the serial branch.
                            int num2 = parentComponent.totalNumVertexs + num1;
                            float amount = component.vertexSubdivisionInfosEdgeDividePos[num2];
                            // This is the same lerp as the serial branch. Parallel.ForEach returns
                            // only after every range is done, so the face pass that follows sees
                            // all edge points in their final positions.
                            component.ar_VertexGeometryInfos[num2].vPos_XXX = ((1f - amount) * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + num1].sourceEdgeVertexIndex0].vPos_XXX) + (amount * component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosSourceEdgeVertexIndices[parentComponent.totalNumVertexs + num1].sourceEdgeVertexIndex1].vPos_XXX);
                        }
                    });
                }
            }
            // With no parent polygons the face block is empty and this pass is skipped.
            if (parentComponent.totalNumPolys > 0)
            {
                // Same switch as the edge pass: the serial loop runs only when multithreading is
                // disabled.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumPolys < 1)
                {
                    for (int i = 0; i < parentComponent.totalNumPolys; i++)
                    {
                        // A face point's slot is offset past both the parent vertices and the edge
                        // points, so polygon i maps to new vertex V + E + i.
                        int num3 = ((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i);
                        // The accumulator starts at zero so that dividing by numVerts below yields
                        // the plain average of the polygon's source vertices.
                        SlimDX.Vector3 zero = SlimDX.Vector3.Zero;
                        for (int index = 0; index < component.vertexSubdivisionInfosSourceEdgeVertexIndices[((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i)].numVerts; index++)
                        {
                            int num6=0;
                            // The first four source indices sit in named fields and any further
                            // ones in sourceEdgeVertexIndicesExtended. Source k >= 4 is read from
                            // extended[k - 4]. A pentagon therefore uses fields 0 to 3 plus
                            // extended[0].
                            switch (index)
                            {
                                case 0:
                                    {
                                        num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex0;
                                        break;
                                    }
                                case 1:
                                    {
                                        num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex1;
                                        break;
                                    }
                                case 2:
                                    {
                                        num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex2;
                                        break;
                                    }
                                case 3:
                                    {
                                        num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndex3;
                                        break;
                                    }
                                default:
                                    {
                                        // This branch is only reached for polygons with more than
                                        // four source vertices. The extended array must hold at
                                        // least numVerts - 4 entries.
                                        num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].sourceEdgeVertexIndicesExtended[index - 4];
                                        break;
                                    }
                            }
                            // Positions are read from ar_VertexGeometryInfos of this same
                            // component. Any source that is an edge point already holds the value
                            // written by the edge pass.
                            zero += component.ar_VertexGeometryInfos[num6].vPos_XXX;
                        }
                        // Average of the sources. A quad with corners (0,0,0), (2,0,0), (2,2,0)
                        // and (0,2,0) gives (1,1,0).
                        zero *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].numVerts);
                        // Crease info, when assigned, replaces or shifts the average. Unassigned
                        // entries keep the plain average.
                        if (component.vertexSubdivisionInfosCreaseInfo[num3].assigned)
                        {
                            // A corner crease ignores the average entirely. The point is rebuilt
                            // from the corner vertex, moved toward two side vertices by their own
                            // divide positions.
                            if (component.vertexSubdivisionInfosCreaseInfo[num3].contents.cornerCreased)
                            {
                                SlimDX.Vector3 vector2 = SlimDX.Vector3.Zero;
                                // The offset toward side vertex B1 is scaled by
                                // creaseSideEdgeDividePos1 and measured from the corner.
                                vector2 += component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideEdgeDividePos1 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideVertexIndexB1].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex].vPos_XXX);
                                // The offset toward B2 is added the same way. Both offsets share
                                // the corner as origin, so they add as vectors.
                                vector2 += component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideEdgeDividePos2 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideVertexIndexB2].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex].vPos_XXX);
                                int creaseCornerVertexIndex = component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex;
                                // For example, corner (0,0,0), B1 (2,0,0), B2 (0,2,0) and both
                                // positions 0.5 give (1,1,0). With both positions 0 the face point
                                // sits exactly on the corner.
                                zero = component.ar_VertexGeometryInfos[creaseCornerVertexIndex].vPos_XXX + vector2;
                            }
                            else
                            {
                                // A non-corner crease keeps the average and shifts it once per
                                // creased side listed in arCreaseSideEdgeDividePos. The A, B and
                                // divide-position arrays are indexed together and must be at least
                                // that long.
                                SlimDX.Vector3 vector3 = SlimDX.Vector3.Zero;
                                for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[num3].contents.arCreaseSideEdgeDividePos.Length; k++)
                                {
                                    int num9 = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideVertexIndexA[k];
                                    int num10 = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideVertexIndexB[k];
                                    // Each side subtracts 0.5 * (0.5 - d) * (B - A). With d = 0.5
                                    // the side adds nothing. With d = 0.25, A = (0,0,0) and B =
                                    // (4,0,0), the term is 0.5 * 0.25 * 4 = 0.5 along x, so the
                                    // point moves to -0.5 in x. This moves it by half of the edge
                                    // point's displacement from the midpoint of A and B.
                                    vector3 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + i].contents.arCreaseSideEdgeDividePos[k])) * (component.ar_VertexGeometryInfos[num10].vPos_XXX - component.ar_VertexGeometryInfos[num9].vPos_XXX);
                                }
                                zero += vector3;
                            }
                        }
                        // Face points are written only after all their reads, and each polygon
                        // writes only its own slot.
                        component.ar_VertexGeometryInfos[num3].vPos_XXX = zero;
                    }
                }
                else
                {
                    // Parallel version of the face pass. It is correct under the same rule: a face
                    // point's sources and crease vertices must lie outside [V+E, V+E+P), so no
                    // task reads a slot another task is writing.
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, parentComponent.totalNumPolys), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        for (int num2 = range.Item1; num2 < range.Item2; num2++)
                        {
                            // Same V + E + i slot mapping as the serial branch.
                            int num3 = ((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2);
                            SlimDX.Vector3 zero = SlimDX.Vector3.Zero;
                            for (int index = 0; index < component.vertexSubdivisionInfosSourceEdgeVertexIndices[((parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2)].numVerts; index++)
                            {
                                int num6=0;
                                // Indices 0 to 3 come from named fields and k >= 4 from extended[k
                                // - 4], matching the serial branch.
                                switch (index)
                                {
                                    case 0:
                                        {
                                            num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].sourceEdgeVertexIndex0;
                                            break;
                                        }
                                    case 1:
                                        {
                                            num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].sourceEdgeVertexIndex1;
                                            break;
                                        }
                                    case 2:
                                        {
                                            num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].sourceEdgeVertexIndex2;
                                            break;
                                        }
                                    case 3:
                                        {
                                            num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].sourceEdgeVertexIndex3;
                                            break;
                                        }
                                    default:
                                        {
                                            num6 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].sourceEdgeVertexIndicesExtended[index - 4];
                                            break;
                                        }
                                }
                                zero += component.ar_VertexGeometryInfos[num6].vPos_XXX;
                            }
                            // Average of the polygon's source positions, as in the serial branch.
                            zero *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].numVerts);
                            if (component.vertexSubdivisionInfosCreaseInfo[num3].assigned)
                            {
                                // Corner crease: the point is rebuilt from the corner plus the two
                                // scaled side offsets, with the average discarded.
                                if (component.vertexSubdivisionInfosCreaseInfo[num3].contents.cornerCreased)
                                {
                                    SlimDX.Vector3 vector2 = SlimDX.Vector3.Zero;
                                    vector2 += component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideEdgeDividePos1 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideVertexIndexB1].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex].vPos_XXX);
                                    vector2 += component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideEdgeDividePos2 * (component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseSideVertexIndexB2].vPos_XXX - component.ar_VertexGeometryInfos[component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex].vPos_XXX);
                                    int creaseCornerVertexIndex = component.vertexSubdivisionInfosCreaseInfo[num3].contents.creaseCornerVertexIndex;
                                    zero = component.ar_VertexGeometryInfos[creaseCornerVertexIndex].vPos_XXX + vector2;
                                }
                                else
                                {
                                    // Non-corner crease: the average is shifted by 0.5 * (0.5 - d)
                                    // * (B - A) for each listed side.
                                    SlimDX.Vector3 vector3 = SlimDX.Vector3.Zero;
                                    for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[num3].contents.arCreaseSideEdgeDividePos.Length; k++)
                                    {
                                        int num9 = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].contents.arCreaseSideVertexIndexA[k];
                                        int num10 = component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].contents.arCreaseSideVertexIndexB[k];
                                        vector3 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[(parentComponent.totalNumVertexs + parentComponent.totalNumEdges) + num2].contents.arCreaseSideEdgeDividePos[k])) * (component.ar_VertexGeometryInfos[num10].vPos_XXX - component.ar_VertexGeometryInfos[num9].vPos_XXX);
                                    }
                                    zero += vector3;
                                }
                            }
                            // Each iteration writes only its own slot.
                            component.ar_VertexGeometryInfos[num3].vPos_XXX = zero;
                        }
                    });
                }
            }
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " uv values start";
            // Texture coordinates are set for every vertex added beyond the parent count. When the
            // step adds no vertices, this block is skipped.
            if ((component.totalNumVertexs - parentComponent.totalNumVertexs) > 0)
            {
                // Here the serial loop is also chosen when the parent has no vertices, besides
                // when multithreading is disabled.
                if (AbstractGraphicWindow.MultiThreadingDisabled || parentComponent.totalNumVertexs < 1)
                {
                    for (int j = 0; j < (component.totalNumVertexs - parentComponent.totalNumVertexs); j++)
                    {
                        // j counts new vertices, so num4 runs over [V, component.totalNumVertexs).
                        int num4 = j + parentComponent.totalNumVertexs;
                        // Only vertices without a parent vertex (-1) get blended coordinates here.
                        // Vertices carried over from a parent vertex are left untouched by this
                        // pass.
                        if (component.vertexSubdivisionInfosParentVertexIndex[num4] == -1)
                        {
                            Vertex vertex = (Vertex)component.ar_Vertexs[num4];
                            // A new vertex with exactly two sources is treated as an edge point
                            // and interpolated. Any other count goes down the averaging path used
                            // for face points.
                            if (component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].numVerts == 2)
                            {
                                Vertex vertex2 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex0];
                                Vertex vertex3 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex1];
                                float u;
                                float v;
                                // Each source vertex may carry several attaching groups, each with
                                // its own u and v. A VAG index of 0 selects attachingGroup0, and n
                                // > 0 selects attachingGroupsExtended[n - 1].
                                if (component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex0 == 0)
                                {
                                    // Coordinates are read through the source vertex's own
                                    // component and vertexIndexInArray rather than through num4's
                                    // component.
                                    u = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.u;
                                    v = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.v;
                                }
                                else
                                {
                                    u = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex0 - 1].u;
                                    v = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex0 - 1].v;
                                }
                                float num8;
                                float num9;
                                // Second endpoint, using the same 0 / n - 1 group selection with
                                // sourceVertexVAGIndex1.
                                if (component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex1 == 0)
                                {
                                    num8 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.u;
                                    num9 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.v;
                                }
                                else
                                {
                                    num8 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex1 - 1].u;
                                    num9 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex1 - 1].v;
                                }
                                // Same weighting as the position lerp. For example, position 0.25
                                // with u values 0.2 and 0.6 gives 0.2 * 0.75 + 0.6 * 0.25 = 0.3.
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = (u * (1f - component.vertexSubdivisionInfosEdgeDividePos[num4])) + (num8 * component.vertexSubdivisionInfosEdgeDividePos[num4]);
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = (v * (1f - component.vertexSubdivisionInfosEdgeDividePos[num4])) + (num9 * component.vertexSubdivisionInfosEdgeDividePos[num4]);
                                // A new edge vertex with more than one attaching group also gets a
                                // second coordinate pair. It is blended from the same two
                                // endpoints, using VAG indices 2 and 3 instead of 0 and 1. Only
                                // attachingGroupsExtended[0] is written, so at most two groups are
                                // filled here.
                                if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups != 1)
                                {
                                    float num10;
                                    float num11;
                                    // Group choice for the second pair on the first endpoint
                                    // (vertex2).
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex2 == 0)
                                    {
                                        num10 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.u;
                                        num11 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        num10 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex2 - 1].u;
                                        num11 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex2 - 1].v;
                                    }
                                    float num12;
                                    float num13;
                                    // Group choice for the second pair on the second endpoint
                                    // (vertex3).
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex3 == 0)
                                    {
                                        num12 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.u;
                                        num13 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        num12 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex3 - 1].u;
                                        num13 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex3 - 1].v;
                                    }
                                    // Same divide position as the first pair, so both groups stay
                                    // aligned along the edge.
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].u = (num10 * (1f - component.vertexSubdivisionInfosEdgeDividePos[num4])) + (num12 * component.vertexSubdivisionInfosEdgeDividePos[num4]);
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].v = (num11 * (1f - component.vertexSubdivisionInfosEdgeDividePos[num4])) + (num13 * component.vertexSubdivisionInfosEdgeDividePos[num4]);
                                }
                            }
                            else
                            {
                                // Face-style vertex: u and v are summed over all sources, then
                                // divided by numVerts.
                                float num14 = 0f;
                                float num15 = 0f;
                                for (int k = 0; k < component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].numVerts; k++)
                                {
                                    int index;
                                    // Source vertex k is selected with the same 0 to 3 /
                                    // extended[k - 4] layout as the position pass.
                                    switch (k)
                                    {
                                        case 0:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndex3;
                                                break;
                                            }
                                        default:
                                            {
                                                index = component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].sourceEdgeVertexIndicesExtended[k - 4];
                                                break;
                                            }
                                    }
                                    Vertex vertex4 = (Vertex)component.ar_Vertexs[index];
                                    int num18;
                                    // The group index for source k follows the same layout in
                                    // sourceVertexVAGIndices. Each source can therefore contribute
                                    // from a different attaching group.
                                    switch (k)
                                    {
                                        case 0:
                                            {
                                                num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex0;
                                                break;
                                            }
                                        case 1:
                                            {
                                                num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex1;
                                                break;
                                            }
                                        case 2:
                                            {
                                                num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex2;
                                                break;
                                            }
                                        case 3:
                                            {
                                                num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndex3;
                                                break;
                                            }
                                        default:
                                            {
                                                num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[num4].sourceVertexVAGIndicesExtended[k - 4];
                                                break;
                                            }
                                    }
                                    if (num18 == 0)
                                    {
                                        num14 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroup0.u;
                                        num15 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        num14 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroupsExtended[num18 - 1].u;
                                        num15 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroupsExtended[num18 - 1].v;
                                    }
                                }
                                // Average of the summed coordinates. For example, four sources
                                // with u values 0, 1, 1 and 0 give 0.5.
                                num14 *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].numVerts);
                                num15 *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[num4].numVerts);
                                // Crease handling mirrors the position pass in texture space, so
                                // coordinates follow the same crease rules as the geometry.
                                if (component.vertexSubdivisionInfosCreaseInfo[num4].assigned)
                                {
                                    // Corner crease: u and v are rebuilt from the corner vertex's
                                    // coordinates, and the average is discarded.
                                    if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.cornerCreased)
                                    {
                                        float num19 = 0f;
                                        float num20 = 0f;
                                        float num23;
                                        float num24;
                                        float num25;
                                        float num26;
                                        float num27;
                                        float num28;
                                        Vertex vertex5 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseCornerVertexIndex];
                                        // The corner's coordinates come from the group named by
                                        // creaseCornerVertexVAGIndex, selected the same 0 / n - 1
                                        // way.
                                        if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseCornerVertexVAGIndex == 0)
                                        {
                                            num24 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroup0.u;
                                            num25 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num24 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseCornerVertexVAGIndex - 1].u;
                                            num25 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseCornerVertexVAGIndex - 1].v;
                                        }
                                        Vertex vertex6 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexIndexB1];
                                        // Coordinates for side vertex B1, from its own group
                                        // index.
                                        if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB1 == 0)
                                        {
                                            num26 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroup0.u;
                                            num27 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num26 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB1 - 1].u;
                                            num27 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB1 - 1].v;
                                        }
                                        Vertex vertex7 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexIndexB2];
                                        // Coordinates for side vertex B2. num28 holds u and num23
                                        // holds v.
                                        if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB2 == 0)
                                        {
                                            num28 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroup0.u;
                                            num23 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num28 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB2 - 1].u;
                                            num23 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideVertexVAGIndexB2 - 1].v;
                                        }
                                        // Offsets toward B1 and B2 are scaled by their divide
                                        // positions from the corner. For example, a corner at u 0,
                                        // B1 at u 1 and position 0.5 contribute 0.5.
                                        num19 += component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideEdgeDividePos1 * (num26 - num24);
                                        num20 += component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideEdgeDividePos1 * (num27 - num25);
                                        num19 += component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideEdgeDividePos2 * (num28 - num24);
                                        num20 += component.vertexSubdivisionInfosCreaseInfo[num4].contents.creaseSideEdgeDividePos2 * (num23 - num25);
                                        // Final value is the corner plus both offsets, exactly as
                                        // for positions.
                                        num14 = num24 + num19;
                                        num15 = num25 + num20;
                                    }
                                    else
                                    {
                                        // Non-corner crease: the average is shifted once per
                                        // creased side.
                                        float num29 = 0f;
                                        float num30 = 0f;
                                        for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideEdgeDividePos.Length; k++)
                                        {
                                            float num33;
                                            float num34;
                                            float num35;
                                            float num36;
                                            // vertex8 and vertex9 are held as BaseVertex. Only the
                                            // component and vertexIndexInArray members are read
                                            // from them.
                                            LanlaNor.BaseVertex vertex8 = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexIndexA[k]];
                                            LanlaNor.BaseVertex vertex9 = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexIndexB[k]];
                                            if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexA[k] == 0)
                                            {
                                                num33 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroup0.u;
                                                num34 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                num33 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexA[k] - 1].u;
                                                num34 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexA[k] - 1].v;
                                            }
                                            if (component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexB[k] == 0)
                                            {
                                                num35 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroup0.u;
                                                num36 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                num35 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexB[k] - 1].u;
                                                num36 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideVertexVAGIndexB[k] - 1].v;
                                            }
                                            // Same 0.5 * (0.5 - d) * (B - A) shift as positions. A
                                            // side with d = 0.5 changes nothing.
                                            num29 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideEdgeDividePos[k])) * (num35 - num33);
                                            num30 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[num4].contents.arCreaseSideEdgeDividePos[k])) * (num36 - num34);
                                        }
                                        num14 += num29;
                                        num15 += num30;
                                    }
                                }
                                // Only attachingGroup0 is written for non-edge vertices. Any
                                // extended groups they carry are not set by this pass.
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = num14;
                                vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = num15;
                            }
                        }
                    }
                }
                else
                {
                    // Parallel version of the texture pass. Each iteration writes only its own
                    // vertex's attaching-group entry and reads its source vertices' entries. This
                    // is consistent only while no vertex written here is also read as a source by
                    // another vertex in the same pass.
                    int edgeBlockEnd = System.Math.Min(parentComponent.totalNumEdges, component.totalNumVertexs - parentComponent.totalNumVertexs);
                    for (int phase = 0; phase < 2; phase++)
                    {
                    int phaseFrom = (phase == 0) ? 0 : edgeBlockEnd;
                    int phaseTo = (phase == 0) ? edgeBlockEnd : (component.totalNumVertexs - parentComponent.totalNumVertexs);
                    if (phaseFrom >= phaseTo)
                    {
                        continue;
                    }
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(phaseFrom, phaseTo), delegate(System.Tuple<int, int> range, System.Threading.Tasks.ParallelLoopState loopState)
                    {
                        for (int num2 = range.Item1; num2 < range.Item2; num2++)
                        {
                            // Same mapping as the serial branch: the range offset by V gives the
                            // new vertex index.
                            int index = num2 + parentComponent.totalNumVertexs;
                            // Vertices with a parent vertex are skipped, as in the serial branch.
                            if (component.vertexSubdivisionInfosParentVertexIndex[index] == -1)
                            {
                                Vertex vertex = (Vertex)component.ar_Vertexs[index];
                                // Two sources mean an edge-style interpolation. Any other count is
                                // averaged.
                                if (component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts == 2)
                                {
                                    Vertex vertex2 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex0];
                                    Vertex vertex3 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex1];
                                    float u;
                                    float v;
                                    // VAG index 0 selects attachingGroup0, and n selects
                                    // attachingGroupsExtended[n - 1].
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 == 0)
                                    {
                                        u = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.u;
                                        v = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        u = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 - 1].u;
                                        v = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0 - 1].v;
                                    }
                                    float num8;
                                    float num9;
                                    if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 == 0)
                                    {
                                        num8 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.u;
                                        num9 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.v;
                                    }
                                    else
                                    {
                                        num8 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 - 1].u;
                                        num9 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1 - 1].v;
                                    }
                                    // Same divide-position lerp as the serial branch.
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = (u * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (num8 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = (v * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (num9 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    // The second group is blended from VAG indices 2 and 3 only
                                    // when the vertex has more than one group, and it is written
                                    // to attachingGroupsExtended[0].
                                    if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups != 1)
                                    {
                                        float num10;
                                        float num11;
                                        if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 == 0)
                                        {
                                            num10 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.u;
                                            num11 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num10 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 - 1].u;
                                            num11 = vertex2.component.ar_VertexAttachingGroupInfos[vertex2.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2 - 1].v;
                                        }
                                        float num12;
                                        float num13;
                                        if (component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 == 0)
                                        {
                                            num12 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.u;
                                            num13 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num12 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 - 1].u;
                                            num13 = vertex3.component.ar_VertexAttachingGroupInfos[vertex3.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3 - 1].v;
                                        }
                                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].u = (num10 * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (num12 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[0].v = (num11 * (1f - component.vertexSubdivisionInfosEdgeDividePos[index])) + (num13 * component.vertexSubdivisionInfosEdgeDividePos[index]);
                                    }
                                }
                                else
                                {
                                    float num14 = 0f;
                                    float num15 = 0f;
                                    // u and v are averaged over all sources, each taken from its
                                    // own listed group.
                                    for (int k = 0; k < component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts; k++)
                                    {
                                        int num16;
                                        switch (k)
                                        {
                                            case 0:
                                                {
                                                    num16 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex0;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    num16 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex1;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    num16 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex2;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    num16 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndex3;
                                                    break;
                                                }
                                            default:
                                                {
                                                    num16 = component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].sourceEdgeVertexIndicesExtended[k - 4];
                                                    break;
                                                }
                                        }
                                        Vertex vertex4 = (Vertex)component.ar_Vertexs[num16];
                                        int num18;
                                        switch (k)
                                        {
                                            case 0:
                                                {
                                                    num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex0;
                                                    break;
                                                }
                                            case 1:
                                                {
                                                    num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex1;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex2;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndex3;
                                                    break;
                                                }
                                            default:
                                                {
                                                    num18 = component.vertexSubdivisionInfosSourceVertexVAGIndices[index].sourceVertexVAGIndicesExtended[k - 4];
                                                    break;
                                                }
                                        }
                                        if (num18 == 0)
                                        {
                                            num14 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroup0.u;
                                            num15 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroup0.v;
                                        }
                                        else
                                        {
                                            num14 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroupsExtended[num18 - 1].u;
                                            num15 += vertex4.component.ar_VertexAttachingGroupInfos[vertex4.vertexIndexInArray].attachingGroupsExtended[num18 - 1].v;
                                        }
                                    }
                                    num14 *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts);
                                    num15 *= 1f / ((float)component.vertexSubdivisionInfosSourceEdgeVertexIndices[index].numVerts);
                                    // Crease adjustments match the serial branch and the position
                                    // pass.
                                    if (component.vertexSubdivisionInfosCreaseInfo[index].assigned)
                                    {
                                        // Corner crease: corner coordinates plus the two scaled
                                        // side offsets.
                                        if (component.vertexSubdivisionInfosCreaseInfo[index].contents.cornerCreased)
                                        {
                                            float num19 = 0f;
                                            float num20 = 0f;
                                            float num23;
                                            float num24;
                                            float num25;
                                            float num26;
                                            float num27;
                                            float num28;
                                            Vertex vertex5 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexIndex];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex == 0)
                                            {
                                                num24 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroup0.u;
                                                num25 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                num24 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex - 1].u;
                                                num25 = vertex5.component.ar_VertexAttachingGroupInfos[vertex5.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseCornerVertexVAGIndex - 1].v;
                                            }
                                            Vertex vertex6 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexIndexB1];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 == 0)
                                            {
                                                num26 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroup0.u;
                                                num27 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                num26 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 - 1].u;
                                                num27 = vertex6.component.ar_VertexAttachingGroupInfos[vertex6.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB1 - 1].v;
                                            }
                                            Vertex vertex7 = (Vertex)component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexIndexB2];
                                            if (component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 == 0)
                                            {
                                                num28 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroup0.u;
                                                num23 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroup0.v;
                                            }
                                            else
                                            {
                                                num28 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 - 1].u;
                                                num23 = vertex7.component.ar_VertexAttachingGroupInfos[vertex7.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideVertexVAGIndexB2 - 1].v;
                                            }
                                            num19 += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos1 * (num26 - num24);
                                            num20 += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos1 * (num27 - num25);
                                            num19 += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos2 * (num28 - num24);
                                            num20 += component.vertexSubdivisionInfosCreaseInfo[index].contents.creaseSideEdgeDividePos2 * (num23 - num25);
                                            num14 = num24 + num19;
                                            num15 = num25 + num20;
                                        }
                                        else
                                        {
                                            // Non-corner crease: the 0.5 * (0.5 - d) * (B - A)
                                            // shift is applied for each side.
                                            float num29 = 0f;
                                            float num30 = 0f;
                                            for (int k = 0; k < component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos.Length; k++)
                                            {
                                                float num33;
                                                float num34;
                                                float num35;
                                                float num36;
                                                LanlaNor.BaseVertex vertex8 = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexIndexA[k]];
                                                LanlaNor.BaseVertex vertex9 = component.ar_Vertexs[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexIndexB[k]];
                                                if (component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] == 0)
                                                {
                                                    num33 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroup0.u;
                                                    num34 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroup0.v;
                                                }
                                                else
                                                {
                                                    num33 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] - 1].u;
                                                    num34 = vertex8.component.ar_VertexAttachingGroupInfos[vertex8.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexA[k] - 1].v;
                                                }
                                                if (component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] == 0)
                                                {
                                                    num35 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroup0.u;
                                                    num36 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroup0.v;
                                                }
                                                else
                                                {
                                                    num35 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] - 1].u;
                                                    num36 = vertex9.component.ar_VertexAttachingGroupInfos[vertex9.vertexIndexInArray].attachingGroupsExtended[component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideVertexVAGIndexB[k] - 1].v;
                                                }
                                                num29 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos[k])) * (num35 - num33);
                                                num30 -= (0.5f * (0.5f - component.vertexSubdivisionInfosCreaseInfo[index].contents.arCreaseSideEdgeDividePos[k])) * (num36 - num34);
                                            }
                                            num14 += num29;
                                            num15 += num30;
                                        }
                                    }
                                    // Only attachingGroup0 is written for averaged vertices.
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = num14;
                                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = num15;
                                }
                            }
                        }
                    });
                    }
                }
            }
            // This final line records the end of all three passes in s.
            s += "\r\n" + ((float)(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - time)).ToString() + " sub ends";
        }
    }
}
