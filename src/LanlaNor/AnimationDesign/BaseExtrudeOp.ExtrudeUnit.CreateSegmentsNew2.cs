/*
 * Snaps the vertices of a push-pull extrusion to nearby geometry, places vertices inserted on
 * edges, sorts extrusion groups by which side of the symmetry plane they lie on, and runs one
 * update step of an ExtrudeUnit, a unit nested in BaseExtrudeOp. CreateSegmentsNew2 runs its
 * snapping once per unit, because the subdivided flag guards it. It tries, in order, a welded
 * group's direction length, existing vertices ahead of the move, and lengths of edges around the
 * original vertex. The static ReferenceFloats refWeldSnapLength, refTopSnapLength and
 * refBottomSnapLength are shared by all units and only grow. Whenever a snap is applied,
 * baseExtrudeOp.ou is set. Update1 gathers affected vertices once after subdivision, then
 * delegates to SetSmoothingGroup and CreateSegmentsNew1.
 */
using System;
using System.IO;
using System.Collections;

using System.Windows.Forms;
using System.Xml.Serialization;
using SlimDX;
using SlimDX.Direct3D9;
using DevExpress.XtraBars;
using LanlaNor;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        protected partial class ExtrudeUnit
        {
			/// <summary>
			/// Snaps each constructed, unwelded extrude group in push-pull mode, then refreshes the
			/// mesh. First it tries to snap to a welded group's weld length, then to existing
			/// vertices lying along each vertex's move ray. Groups still unsnapped get one common
			/// length measured from the edges around their original vertices. The whole body runs
			/// at most once per unit, and weldPerformed becomes true only when that last kind of
			/// snap is applied.
			/// </summary>
			private void CreateSegmentsNew2(int extrusionDivision, out bool weldPerformed)
            {
                weldPerformed = false;
                // Once the push-pull transform lock is released, no snapping or mesh refresh
                // happens here at all.
                if (baseExtrudeOp.IsInPushPullMode && baseExtrudeOp.pushPullTransformLockReleased)
                {
                    return;
                }

                if (!subdivided)
                {
                    // The flag is set before any work, so later calls for this unit skip straight
                    // past this block even if no snap was found.
                    subdivided = true;

                    if (baseExtrudeOp.IsInPushPullMode)
                    {
                        foreach (ExtrudeGroup eg in extrudeGroups)
                        {
                            if (eg.constructed && !eg.welded)
                            {
                                // The per-axis tolerance is 1% of the group's shortest nonzero
                                // edge. For example, a shortest edge of 2 gives a tolerance of
                                // 0.02.
                                float threshold = 0.01f * eg.shortestNoneZeroEdgeSize;

                                ArrayList verts = new ArrayList();
                                // The keys of extrudedVertexOriginalPositionTable are the extruded
                                // vertices; those no longer contained in the component are dropped
                                // from consideration.
                                foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
                                {
                                    if (v.ContainedInComponent())
                                    {
                                        verts.Add(v);
                                    }
                                }

                                if (verts.Count > 0)
                                {
                                    int vci = 0;
                                    Vertex vert = (Vertex)verts[vci];

                                    Vector3 vertOriginalPos = (Vector3)eg.extrudedVertexOriginalPositionTable[vert];
                                    // The move direction is taken from the first vertex only and
                                    // is left unnormalized: its current position minus its
                                    // position before the extrusion.
                                    Vector3 moveDir = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX - vertOriginalPos;

                                    ReferenceVector3 snapVector = null;
                                    // Starting at float.MinValue means the first welded direction
                                    // found is accepted even when its dot product is negative.
                                    float snapValue = float.MinValue;

                                    // Pass 0 looks only at this unit's own groups and pass 1 only
                                    // at other units. The break after a pass that found a
                                    // direction gives this unit's welded groups priority over
                                    // those of other units.
                                    for (int oPass = 0; oPass < 2; oPass++)
                                    {
                                        foreach (ExtrudeUnit targetAfi in baseExtrudeOp.ot)
                                        {
                                            if (oPass == 0 && targetAfi != this)
                                            { continue; }

                                            if (oPass == 1 && targetAfi == this)
                                            { continue; }

                                            foreach (ExtrudeGroup targetEg in targetAfi.extrudeGroups)
                                            {
                                                if (targetEg.welded)
                                                {
                                                    ReferenceVector3 refWeldDir = targetEg.RefWeldDir;
                                                    if (refWeldDir != null)
                                                    {
                                                        if (targetAfi != this)
                                                        {
                                                            // Maps the direction from the target unit's frame
                                                            // into this component's frame: the target's combined
                                                            // matrix times the inverse of this one.
                                                            // TransformNormal ignores translation. The result is
                                                            // written back into the target group's
                                                            // ReferenceVector3 object.
                                                            refWeldDir.v = Vector3.TransformNormal(refWeldDir.v, targetAfi.component.frame.CombinedTransformationMatrix * SlimDX.Matrix.Invert(component.frame.CombinedTransformationMatrix));
                                                        }

                                                        // The dot product with the normalized weld direction
                                                        // is the length of the move projected onto that
                                                        // direction. The direction with the largest
                                                        // projection, the one most aligned with the move,
                                                        // becomes the snap source.
                                                        float d = Vector3.Dot(moveDir, My3DUtil.NormalizeVector3(refWeldDir.v));
                                                        if (snapValue < d)
                                                        {
                                                            snapValue = d;
                                                            snapVector = refWeldDir;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (snapVector != null)
                                        {
                                            break;
                                        }
                                    }                                    

                                    if (snapVector != null)
                                    {
                                        eg.snapped = true;
                                        baseExtrudeOp.ou = true;
                                        // Only the length of the chosen weld direction is used.
                                        // The static record keeps the largest such length seen
                                        // across all units.
                                        float snapLength = snapVector.v.Length();
                                        if (ExtrudeUnit.refWeldSnapLength == null)
                                        {
                                            ExtrudeUnit.refWeldSnapLength = new ReferenceFloat(snapLength);
                                        }
                                        else if (ExtrudeUnit.refWeldSnapLength.f < snapLength)
                                        {
                                            ExtrudeUnit.refWeldSnapLength.f = snapLength;
                                        }

                                        for (int vc = 0; vc < verts.Count; vc++)
                                        {
                                            Vertex v = (Vertex)verts[vc];
                                            Vector3 vop = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
                                            // Every vertex keeps its own current direction of
                                            // travel but is set to exactly snapLength from its
                                            // original position. For example, original (0,0,0),
                                            // current (0,0,2) and snapLength 5 give (0,0,5).
                                            Vector3 md = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - vop);
                                            component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)eg.extrudedVertexOriginalPositionTable[v] + snapLength * md;
                                            baseExtrudeOp.MoveSymmetryVertex(this, v);
                                        }
                                    }
                                    else if (this.component.ar_Vertexs.Length < 100000 && !baseExtrudeOp.modelDesigner.mainForm.Key_Alt_Down && baseExtrudeOp.modelDesigner.mainForm.modellingControlBottomBar.moveStepValue == 0f)
                                    {                                        
                                        // This branch runs only for components with fewer than
                                        // 100000 vertices, with Alt not held and a move step of
                                        // zero. vertsSnap[i] receives the existing vertex that the
                                        // i-th extruded vertex will jump to.
                                        Vertex[] vertsSnap = new Vertex[verts.Count];
                                        bool valid = true;

                                        // Runs sequentially when multithreading is disabled.
                                        // Otherwise Parallel.ForEach runs over index ranges, with
                                        // the same per-vertex search in each branch.
                                        if (AbstractGraphicWindow.MultiThreadingDisabled || verts.Count < 1)
                                        {
                                            for (int vci2 = 0; vci2 < verts.Count; vci2++)
                                            {
                                                if (!valid)
                                                {
                                                    break;
                                                }

                                                Vertex cv = (Vertex)verts[vci2];
                                                Vertex ov = (Vertex)eg.extrudedVertex_originalVertex_table[cv];
                                                Vector3 ovPos = (Vector3)eg.extrudedVertexOriginalPositionTable[cv];
                                                Vector3 cvMoveDir = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[cv.vertexIndexInArray].vPos_XXX - ovPos);
                                                Vertex fv = null;
                                                float fvd = float.MaxValue;

                                                // Every visible vertex except the extruded vertex
                                                // itself and its original vertex is a candidate
                                                // target.
                                                foreach (Vertex w in component.ar_Vertexs)
                                                {
                                                    if (!w.IsHidden() && w != null && w != cv && w != ov)
                                                    {
                                                        Vector3 wVert = component.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX;
                                                        Vector3 diffToOVert = wVert - ovPos;
                                                        // A candidate must lie ahead of the original
                                                        // position along the move direction, meaning a
                                                        // positive dot product.
                                                        if (Vector3.Dot(cvMoveDir, diffToOVert) > 0)
                                                        {
                                                            float sumVMLength = diffToOVert.Length();
                                                            // The point at the candidate's distance along the
                                                            // ray from the original position, minus the
                                                            // candidate's position. This is near zero only when
                                                            // the candidate sits on the ray. For example, ray
                                                            // origin (0,0,0), direction (0,0,1) and candidate
                                                            // (0,0.01,3) give about (0,-0.01,0); with a
                                                            // tolerance of 0.02 that candidate passes.
                                                            Vector3 distVector = ovPos + sumVMLength * cvMoveDir - wVert;

                                                            // Among the candidates within tolerance on all three
                                                            // axes, the one closest to the original position
                                                            // wins.
                                                            if (Math.Abs(distVector.X) < threshold && Math.Abs(distVector.Y) < threshold && Math.Abs(distVector.Z) < threshold && fvd > sumVMLength)
                                                            {
                                                                fvd = sumVMLength;
                                                                fv = w;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (fv != null)
                                                {
                                                    vertsSnap[vci2] = fv;
                                                }
                                                else
                                                {
                                                    // One extruded vertex with no target cancels the
                                                    // snap for the whole group. No vertex in the group
                                                    // moves in this branch.
                                                    valid = false;
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Each iteration writes only its own slot of
                                            // vertsSnap. A miss clears the shared valid flag, and
                                            // the other ranges stop when they next check it.
                                            ParallelLoopResult plr = Parallel.ForEach(Partitioner.Create(0, verts.Count), (range, loopState) =>
                                            {
                                                  for (int vci2 = range.Item1; vci2 < range.Item2; vci2++)
                                                  {
                                                      if (!valid)
                                                      {
                                                          break;
                                                      }
                                                      Vertex cv = (Vertex)verts[vci2];
                                                      Vertex ov = (Vertex)eg.extrudedVertex_originalVertex_table[cv];
                                                      Vector3 ovPos = (Vector3)eg.extrudedVertexOriginalPositionTable[cv];
                                                      Vector3 cvMoveDir = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[cv.vertexIndexInArray].vPos_XXX - ovPos);
                                                      Vertex fv = null;
                                                      float fvd = float.MaxValue;

                                                      foreach (Vertex w in component.ar_Vertexs)
                                                      {
                                                          if (!w.IsHidden() && w != null && w != cv && w != ov)
                                                          {
                                                              Vector3 wVert = component.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX;
                                                              Vector3 diffToOVert = wVert - ovPos;
                                                              if (Vector3.Dot(cvMoveDir, diffToOVert) > 0)
                                                              {
                                                                  float sumVMLength = diffToOVert.Length();
                                                                  Vector3 distVector = ovPos + sumVMLength * cvMoveDir - wVert;

                                                                  if (Math.Abs(distVector.X) < threshold && Math.Abs(distVector.Y) < threshold && Math.Abs(distVector.Z) < threshold && fvd > sumVMLength)
                                                                  {
                                                                      fvd = sumVMLength;
                                                                      fv = w;
                                                                  }
                                                              }
                                                          }
                                                      }

                                                      if (fv != null)
                                                      {
                                                          vertsSnap[vci2] = fv;
                                                      }
                                                      else
                                                      {
                                                          valid = false;
                                                          break;
                                                      }
                                                  }
                                                  return;
                                            });
                                        }

                                        // The group is moved only if every vertex found a target.
                                        if ((verts.Count > 0) & valid)
                                        {
                                            eg.snapped = true;
                                            baseExtrudeOp.ou = true;
                                            for (int vci2 = 0; vci2 < verts.Count; vci2++)
                                            {
                                                Vertex v = (Vertex)verts[vci2];
                                                Vertex tv = vertsSnap[vci2];
                                                Vector3 op = component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                                // The measuring origin defaults to the current
                                                // position and is replaced by the original position
                                                // when one is recorded. It is used only to measure
                                                // how far the vertex jumped.
                                                if (eg.extrudedVertexOriginalPositionTable[v] != null)
                                                {
                                                    op = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
                                                }
                                                // The vertex takes the target's exact coordinates,
                                                // so the two coincide.
                                                component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[tv.vertexIndexInArray].vPos_XXX;

                                                // If the target is this vertex's mirror, both must
                                                // sit on the symmetry plane. The coordinate on axis
                                                // 0, 1 or 2 (X, Y or Z) is therefore forced to zero.
                                                if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 && (Vertex)tv.GetSymmetricalVertex() == v)
                                                {
                                                    switch (component.symmetryAxis)
                                                    {
                                                        case 0:
                                                            component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X = 0;
                                                            break;
                                                        case 1:
                                                            component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y = 0;
                                                            break;
                                                        case 2:
                                                            component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z = 0;
                                                            break;
                                                        default:
                                                            break;

                                                    }
                                                }
                                                baseExtrudeOp.MoveSymmetryVertex(this, v);

                                                // The jump distance from the original position feeds
                                                // the static refTopSnapLength. That record only
                                                // grows, so it ends up holding the longest jump
                                                // across all units.
                                                float dis = (component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - op).Length();
                                                if (ExtrudeUnit.refTopSnapLength == null)
                                                {
                                                    ExtrudeUnit.refTopSnapLength = new ReferenceFloat(dis);
                                                }
                                                else if (ExtrudeUnit.refTopSnapLength.f < dis)
                                                {
                                                    ExtrudeUnit.refTopSnapLength.f = dis;
                                                }
                                            }
                                        }                                        
                                    }
                                }
                            }
                        }

                        // If no group snapped to a weld direction, the weld snap length falls back
                        // to the longest weld direction among this unit's own welded groups.
                        if (ExtrudeUnit.refWeldSnapLength == null)
                        {
                            foreach (ExtrudeGroup eg in extrudeGroups)
                            {
                                if (eg.welded)
                                {
                                    ReferenceVector3 refWeldDir = eg.RefWeldDir;
                                    if (refWeldDir != null)
                                    {
                                        float snapLength = refWeldDir.v.Length();
                                        if (ExtrudeUnit.refWeldSnapLength == null)
                                        {
                                            ExtrudeUnit.refWeldSnapLength = new ReferenceFloat(snapLength);
                                        }
                                        else if (ExtrudeUnit.refWeldSnapLength.f < snapLength)
                                        {
                                            ExtrudeUnit.refWeldSnapLength.f = snapLength;
                                        }
                                    }
                                }
                            }
                        }

                        // These three lists are filled together and read by the same index later:
                        // a group, its vertex list and its move directions.
                        ArrayList vertSnapFinishedEgs = new ArrayList();
                        ArrayList vertSnapFinishedVertsList = new ArrayList();
                        ArrayList vertSnapFinishedMoveDirVecList = new ArrayList();                        

                        float bottomSnapLength = 0;
                        bool bottomSnapLengthSet = false;
                        bool hasBottomSnap = false;

                        // A nonzero move step from the bottom bar replaces the computed length in
                        // the next stage. Its sign is discarded.
                        float bottomLengthFromUI = Math.Abs(baseExtrudeOp.modelDesigner.mainForm.modellingControlBottomBar.MoveStepValue(true));

                        foreach (ExtrudeGroup eg in extrudeGroups)
                        {
                            // Only groups that neither are welded nor snapped in the stage above
                            // take part in the edge-length snap.
                            if (eg.constructed && !eg.welded && !eg.snapped)
                            {
                                float threshold = 0.01f * eg.shortestNoneZeroEdgeSize;

                                ArrayList verts = new ArrayList();
                                foreach (Vertex v in eg.extrudedVertexOriginalPositionTable.Keys)
                                {
                                    if (v.ContainedInComponent())
                                    {
                                        verts.Add(v);
                                    }
                                }

                                if (verts.Count > 0)
                                {
                                    Vector3[] vertMoveDirs = new Vector3[verts.Count];
                                    float[] snappedLenths = new float[verts.Count];
                                    bool[] snappedFlags = new bool[verts.Count];
                                    bool vertSnapped = false;

                                    float averageSnapLength = 0;
                                    bool useThreshold = true;
                                    float shortestSnap = 0;
                              
                                    // Three levels, each looser than the last. Level 0 counts
                                    // neighbours lying on the line back from the original
                                    // position, within tolerance. Level 1 counts neighbours within
                                    // 60 degrees of the reverse move direction. Level 2 counts
                                    // every neighbour. The loop stops at the first level that
                                    // counts anything.
                                    for (int offsetLevel = 0; offsetLevel < 3; offsetLevel++)
                                    {
                                        averageSnapLength = 0;
                                        shortestSnap = 0;
                                        if (offsetLevel > 0)
                                        {
                                            // useThreshold stays true only when level 0 produced
                                            // the match.
                                            useThreshold = false;
                                        }						        				
					
                                        for (int vci = 0; vci < verts.Count; vci++)
                                        {
                                            Vertex v = (Vertex)verts[vci];
                                            Vector3 vop = (Vector3)eg.extrudedVertexOriginalPositionTable[v];
                                            Vector3 md = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX - vop);
                                            vertMoveDirs[vci] = md;

                                            ArrayList aroundVerts = new ArrayList();
                                            // The neighbours are the far endpoints of the edges of
                                            // the vertex the extruded vertex came from.
                                            Vertex ssOVert = (Vertex)eg.extrudedVertex_originalVertex_table[v];
                                            if (ssOVert != null && ssOVert.ContainedInComponent())
                                            {
                                                foreach (Edge edge in ssOVert.GetEdgeArray())
                                                {
                                                    aroundVerts.Add(edge.vertA != ssOVert ? edge.vertA : edge.vertB);
                                                }

                                                foreach (Vertex av in aroundVerts)
                                                {
                                                    // The extruded vertex itself is skipped, since it
                                                    // may also be an endpoint of an edge of the original
                                                    // vertex.
                                                    if (av != v)
                                                    {
                                                        Vector3 avLoc = component.ar_VertexGeometryInfos[av.vertexIndexInArray].vPos_XXX;
                                                        Vector3 diffToOVert = vop - avLoc;
                                                        float diffDist = diffToOVert.Length();

                                                        if (offsetLevel == 0)
                                                        {
                                                            if (Vector3.Dot(md, diffToOVert) > 0.5f)
                                                            {
                                                                // diffToOVert runs from the neighbour to the
                                                                // original position, and the unnormalized dot must
                                                                // exceed 0.5. For example, vop (0,0,1), md (0,0,1)
                                                                // and neighbour (0,0,0) give a dot of 1 and
                                                                // distVector (0,0,0), so a length of 1 is counted.
                                                                Vector3 distVector = vop - diffDist * md - avLoc;
                                                                if (Math.Abs(distVector.X) < threshold && Math.Abs(distVector.Y) < threshold && Math.Abs(distVector.Z) < threshold)
                                                                {
                                                                    averageSnapLength += diffDist;
                                                                    shortestSnap++;
                                                                }
                                                            }
                                                        }
                                                        else if (offsetLevel == 1)
                                                        {
                                                            // With both vectors normalized, a dot above 0.5
                                                            // means an angle under 60 degrees between the move
                                                            // direction and the direction from the neighbour to
                                                            // the original position.
                                                            if (Vector3.Dot(md, My3DUtil.NormalizeVector3(diffToOVert)) > 0.5f)
                                                            {
                                                                averageSnapLength += diffDist;
                                                                shortestSnap++;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            averageSnapLength += diffDist;
                                                            shortestSnap++;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // shortestSnap counts the matched neighbours. Here any
                                        // count above zero ends the level search.
                                        if (shortestSnap > 0)
                                        {
                                            break;
                                        }
                                    }

                                    if (shortestSnap > 0)
                                    {
                                        vertSnapped = true;
                                        // The group's snap length is the mean of the matched edge
                                        // lengths. For example, matches of 1 and 3 give 2.
                                        averageSnapLength = averageSnapLength / shortestSnap;

                                        for (int vci = 0; vci < verts.Count; vci++)
                                        {
                                            snappedFlags[vci] = true;
                                            snappedLenths[vci] = averageSnapLength;
                                        }
                                    }                                   

                                    if (vertSnapped)
                                    {
                                        // The group is queued rather than moved now, so that all
                                        // queued groups can share the one length computed over
                                        // every group.
                                        vertSnapFinishedEgs.Add(eg);
                                        vertSnapFinishedVertsList.Add(verts);
                                        vertSnapFinishedMoveDirVecList.Add(vertMoveDirs);

                                        // bottomSnapLength becomes the largest average among the
                                        // queued groups. bottomSnapLengthSet records that some
                                        // group matched at level 0.
                                        if (bottomSnapLength < averageSnapLength)
                                        {
                                            bottomSnapLength = averageSnapLength;
                                        }

                                        hasBottomSnap = true;

                                        if (useThreshold)
                                        {
                                            if (bottomSnapLengthSet)
                                            {
                                                if (bottomSnapLength < averageSnapLength)
                                                {
                                                    bottomSnapLength = averageSnapLength;
                                                }
                                            }
                                            else
                                            {
                                                bottomSnapLength = averageSnapLength;
                                                bottomSnapLengthSet = true;
                                            }
                                        }
                                        else if (!bottomSnapLengthSet && bottomSnapLength < averageSnapLength)
                                        {
                                            bottomSnapLength = averageSnapLength;
                                        }
                                    }
                                }
                            }
                        }

                        // Every queued group is extruded to the same final length, which is the
                        // largest average unless the bottom bar supplies a step.
                        if (hasBottomSnap)
                        {
                            for (int ig = 0; ig < vertSnapFinishedEgs.Count; ig++)
                            {
                                ExtrudeGroup eg = (ExtrudeGroup)vertSnapFinishedEgs[ig];
                                ArrayList verts = (ArrayList)vertSnapFinishedVertsList[ig];
                                Vector3[] vertMoveDirs = (Vector3[])vertSnapFinishedMoveDirVecList[ig];

                                weldPerformed = true;
                                eg.snapped = true;
                                baseExtrudeOp.ou = true;

                                float finalSnapLength = bottomSnapLength;
                                if (bottomLengthFromUI != 0)
                                {
                                    finalSnapLength = bottomLengthFromUI;
                                }

                                // The static refBottomSnapLength keeps the largest bottom length
                                // applied across all units.
                                if (ExtrudeUnit.refBottomSnapLength == null)
                                {
                                    ExtrudeUnit.refBottomSnapLength = new ReferenceFloat(finalSnapLength);
                                }
                                else if (ExtrudeUnit.refBottomSnapLength.f < finalSnapLength)
                                {
                                    ExtrudeUnit.refBottomSnapLength.f = finalSnapLength;
                                }

                                for (int vci = 0; vci < verts.Count; vci++)
                                {
                                    Vertex v = (Vertex)verts[vci];
                                    Vector3 md = vertMoveDirs[vci];
                                    // With individual vertex normals, the unit direction is scaled
                                    // by the length of that vertex's stored normal. The vertex
                                    // then lands at finalSnapLength times that length.
                                    if (baseExtrudeOp.extrudeIndividualVertexNormal && eg.vertex_normal_table[v] != null)
                                    {
                                        md = ((Vector3)eg.vertex_normal_table[v]).Length() * md;
                                    }
                                    // Positions are measured from the original position, not from
                                    // where the drag left the vertex.
                                    component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)eg.extrudedVertexOriginalPositionTable[v] + finalSnapLength * md;
                                    baseExtrudeOp.MoveSymmetryVertex(this, v);
                                }
                            }
                        }
                    }

                    // This runs after the push-pull branch whether or not any snap happened.
                    component.TidyUpSubobjectArrays();

                    // Pending weld smoothing takes precedence. The mesh update and subdivision
                    // below run only when no vertex waits for a weld smoothing group.
                    if (vertsToSetSmoothGroup_Weld.Count > 0)
                    {
                        SetSmoothingGroup_Weld();
                    }
                    else
                    {
                        if (updateMeshNeeded)
                        {
                            component.UpdateMesh();
                            component.SynclonizeSelectionByPolygons();

                            // Recorded smoothing-group info is reapplied. The flag passed is true
                            // only when symmetry is on and new polygons are created; symmetry info
                            // is cleared when symmetry is off.
                            BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && baseExtrudeOp.createNewPoly);

                            if (!baseExtrudeOp.modelDesigner.IsSymmetryFlagOn)
                            {
                                BaseComponent.ClearSymmetryInfo(component);
                            }
                        }

                        if (component.subdivisionComponent != null || component.subDivisionLevelInWait > 0)
                        {
                            // The component is subdivided again, at its existing subdivision level
                            // if it has a subdivision component, otherwise at the level waiting to
                            // be applied.
                            Component.SubDivideComponent(component, (int)(component.subdivisionComponent != null ? component.subdivisionLevel : component.subDivisionLevelInWait));
                        }
                    }
                }
            }

            /// <summary>
            /// Recomputes the position of each inserted edge vertex that is not deleted, then
            /// mirrors it to its symmetrical vertex.
            /// </summary>
            public void MoveEdgeInsertVertices()
            {
                foreach (EdgeInsertVertex eiv in edgeInsertVerts)
                {
                    if (!eiv.deleted)
                    {
                        eiv.UpdatePos();
                        baseExtrudeOp.MoveSymmetryVertex(this, (Vertex)eiv.vert);
                    }
                }
            }

            /// <summary>
            /// With symmetry on, pairs up groups whose polygons mirror each other and flags each
            /// group as positive-only or mixed. It then removes groups from extrudeGroups according
            /// to hasSelectedPositivePoly.
            /// </summary>
            public void SetupSymmetryExtrudeGroup()
            {
                if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                {
                    foreach (ExtrudeGroup eg in extrudeGroups)
                    {
                        // generaFlag marks groups not yet paired. Pairs found below clear it, so
                        // each group joins at most one pair.
                        eg.generaFlag = true;
                    }

                    for (int i = 0; i < extrudeGroups.Count; i++)
                    {
                        ExtrudeGroup egA = (ExtrudeGroup)extrudeGroups[i];
                        if (egA.generaFlag)
                        {
                            for (int j = i + 1; j < extrudeGroups.Count; j++)
                            {
                                ExtrudeGroup egB = (ExtrudeGroup)extrudeGroups[j];

                                if (egB.generaFlag)
                                {
                                    bool opposite = false;
                                    // Groups can mirror each other only if they hold the same
                                    // number of polygons.
                                    if (egA.polygonSelectionGroup.polys.Count == egB.polygonSelectionGroup.polys.Count)
                                    {
                                        opposite = true;

                                        // A's polygons are unmarked, the mirror of each polygon of
                                        // B is marked, and then every polygon of A must be marked.
                                        // With equal counts, each polygon of A is then the mirror
                                        // of some polygon of B.
                                        foreach (Polygon p in egA.polygonSelectionGroup.polys)
                                        {
                                            p.generalFlag = false;
                                        }

                                        foreach (Polygon p in egB.polygonSelectionGroup.polys)
                                        {
                                            Polygon tp = (Polygon)p.GetSymmetricalPolygon();
                                            if (tp != null)
                                            {
                                                tp.generalFlag = true;
                                            }                                            
                                        }
                                        foreach (Polygon p in egA.polygonSelectionGroup.polys)
                                        {
                                            if (!p.generalFlag)
                                            {
                                                opposite = false;
                                                break;
                                            }
                                        }
                                    }

                                    if (opposite)
                                    {
                                        egA.generaFlag = false;
                                        egB.generaFlag = false;
                                    }
                                }    
                            }
                        }
                    }

                    foreach (ExtrudeGroup eg in extrudeGroups)
                    {
                        bool hasPositive = false;
                        bool hasNone = false;
                        // The loop exits as soon as both kinds of polygon are seen. For example,
                        // polygons on the positive side plus one off it make the group
                        // isSymmetryNone.
                        foreach (Polygon p in eg.polygonSelectionGroup.polys)
                        {
                            if (p.IsSymmetricalPositive())
                            {
                                hasPositive = true;
                            }
                            else
                            {
                                hasNone = true;
                            }

                            if (hasPositive &  hasNone)
                            {
                                break;
                            }
                        }

                        // Mixed groups get isSymmetryNone and purely positive groups get
                        // isSymmetryPositive. A group with no positive polygons gets neither flag.
                        if (hasPositive & hasNone)
                        {
                            eg.isSymmetryNone = true;
                        }
                        else if (hasPositive)
                        {
                            eg.isSymmetryPositive = true;
                        }
                    }

                    ArrayList egRemove = new ArrayList();
                    // With a positive polygon selected, groups with no positive polygon are
                    // dropped. Otherwise, purely positive groups are dropped and mixed ones kept.
                    if (hasSelectedPositivePoly)
                    {
                        foreach (ExtrudeGroup eg in extrudeGroups)
                        {
                            if (!eg.isSymmetryNone && !eg.isSymmetryPositive)
                            {
                                egRemove.Add(eg);
                            }
                        }
                    }
                    else
                    {
                        foreach (ExtrudeGroup eg in extrudeGroups)
                        {
                            if (!eg.isSymmetryNone && eg.isSymmetryPositive)
                            {
                                egRemove.Add(eg);
                            }
                        }
                    }

                    // Removal is deferred to a separate list so that extrudeGroups is not changed
                    // while it is being enumerated.
                    foreach (ExtrudeGroup eg in egRemove)
                    {
                        extrudeGroups.Remove(eg);
                    }
                }
            }

            /// <summary>
            /// Does nothing while the component's mesh is not updated. Otherwise it adds the
            /// inserted edge vertices to affectedVertices once after subdivision, then updates
            /// smoothing groups and segments for the segment count in use.
            /// </summary>
            public void Update1(out bool weldPerformed)
            {
                weldPerformed = false;
                if (component.meshNotUpdated)
                {
                    return;
                }

                if (subdivided && !edgeInsertVertsAddedToUpdateVerts)
                {
                    edgeInsertVertsAddedToUpdateVerts = true;
                    // generalFlag is cleared on all vertices so that only the marks set below
                    // count.
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        if (v != null)
                        {
                            v.generalFlag = false;
                        }
                    }

                    foreach (EdgeInsertVertex ei in edgeInsertVerts)
                    {
                        if (!ei.deleted)
                        {
                            ei.vert.generalFlag = true;
                        }
                    }

                    // Unmarking vertices already in affectedVertices keeps them from being added a
                    // second time.
                    foreach (Vertex v in affectedVertices)
                    {
                        v.generalFlag = false;
                    }
                    foreach (Vertex v in component.ar_Vertexs)
                    {
                        if (v != null && v.generalFlag)
                        {
                            v.generalFlag = false;
                            affectedVertices.Add(v);

                            // With symmetry on, each newly added vertex's mirror is added too,
                            // unless it is already present.
                            if (baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                BaseVertex sv = v.GetSymmetricalVertex();
                                if (sv != null && !affectedVertices.Contains(sv))
                                {
                                    affectedVertices.Add(sv);
                                }
                            }
                        }
                    }
                }

                SetSmoothingGroup(baseExtrudeOp.SegmentUsed);

                bool weldPerformed_in;
                // weldPerformed reports only what CreateSegmentsNew1 performed in this call.
                CreateSegmentsNew1(baseExtrudeOp.SegmentUsed, out weldPerformed_in);
                if (weldPerformed_in)
                {
                    weldPerformed = true;
                }
            }
        }
    }
}
