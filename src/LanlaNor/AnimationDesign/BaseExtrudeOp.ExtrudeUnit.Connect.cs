/*
 * Stitches the border loop left by an extrusion to the cut-point vertex loops on either side of
 * it, and supplies three helpers used by the extrusion unit. Connect runs once per border line: it
 * subdivides border edges so each slot has as many anchors as cut-point vertices, picks which side
 * loop becomes the weld target, may delete an isolated cut-out shell, welds the vertex pairs, and
 * then repairs the mesh around the seam. The vertices it appends to borderAppearVerts drive the
 * flag tests of the next call. RetrieveProjectInfo turns each vertex's pre-extrusion position into
 * a unit direction, RetrievExtrusionPolys gathers the polygons the extrusion produced or touched,
 * and RemovePolys deletes polygons by briefly replacing the component's selection.
 */
using LanlaNor;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;

using D3D = SlimDX.Direct3D9;

using ArrayList = System.Collections.ArrayList;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A base class for Extrude & Gap opration classes
    /// </summary>
    public partial class BaseExtrudeOp : BaseModelingOperation
    {
        /// <summary>
        /// A collection of informations for extrusion
        /// </summary>
        protected partial class ExtrudeUnit
        {
            #region Connect two borders when extrusion has two borders-------......
            /// <summary>
            ///  Create internal polygons-tring connecting between two border lines
            /// </summary>
            /// <param name="eg">One of ExtrudeGroup units</param>
            /// <param name="isSingleBorder">This is true when only one border used for extrusion</param>
            /// <param name="borderLineIndex">This indicates what number of border line</param>
            /// <param name="borderEdges">Border edges</param>            
            /// <param name="verts"></param>
            /// <param name="vertsNew">  One of new verts resulted from extrusion</param>
            /// <param name="cutPtInfos"></param>
            /// <param name="resultVerts0">Verts used to build polys on one side of border line</param>
            /// <param name="arResultVerts0">Verts used to build polys on one side of border line</param>
            /// <param name="resultVerts1">Verts used to build polys on the other side of border line</param>
            /// <param name="arResultVerts1">Verts used to build polys on the other side of border line</param>
            /// <param name="flagsOwn">Verts on a one of borders of this particular extrusion operation</param>
            /// <param name="flagsOthers">Verts on a borders of other extrusion operations</param>
            /// <param name="isolatedLoopVerts">Isolated loops for new polygons</param>
            /// <param name="counter_isolatedLoopVerts">Remainder of verts from 'isolatedLoopVerts'</param>
            private void Connect(ExtrudeGroup eg, bool isSingleBorder,
                int borderLineIndex, ArrayList borderEdges, ArrayList verts, ArrayList vertsNew, ArrayList cutPtInfos,
                ArrayList resultVerts0, ArrayList arResultVerts0,
                ArrayList resultVerts1, ArrayList arResultVerts1,
                ref bool[] flagsOwn, ref bool[] flagsOthers,
                out ArrayList isolatedLoopVerts, out ArrayList counter_isolatedLoopVerts, ref bool successful)
            {
                // Both outputs start as null, so a call that fails the size check below still
                // returns them defined, and as null.
                isolatedLoopVerts = null;
                counter_isolatedLoopVerts = null;
                // Precondition: there must be one result vertex per cut point. On a mismatch only
                // the failure flag is cleared; successful is never set back to true here. The
                // trailing borderAppearVerts update at the end of the method still runs.
                if (resultVerts0 == null || resultVerts0.Count != cutPtInfos.Count)
                {
                    successful = false;
                }

                if (resultVerts0 != null && resultVerts0.Count == cutPtInfos.Count)
                {
                    // The group's included polygons are removed only on the first border line, so
                    // a second call for the same group does not try to remove them again.
                    if (borderLineIndex == 0)
                    {
                        RemovePolys(component, eg.includedPolys);
                    }


                    // Sums the sizes of the non-null per-slot cut-point lists to reserve capacity.
                    // For lists of sizes 2, null and 3 the total is 5, giving room for 5 vertices
                    // and 10 polygons. The loop is bounded by resultVerts0.Count, so
                    // arResultVerts0 must be at least that long.
                    int totalEnclosureVerts = 0;
                    for (int i = 0; i < resultVerts0.Count; i++)
                    {
                        ArrayList arCutPtVerts = (ArrayList)arResultVerts0[i];
                        if (arCutPtVerts != null)
                        {
                            totalEnclosureVerts += arCutPtVerts.Count;
                        }
                    }
                    int vertexExtent = totalEnclosureVerts; int polyExtent = 2 * totalEnclosureVerts;
                    // Reserved before Util.InsertVerticesOnAnEdge below adds vertices to the
                    // component.
                    component.AllocateNewGeometryInMemory(vertexExtent, polyExtent, 0);

                    // Index-aligned weld pairs: entry i of verts_Loops is later joined with entry
                    // i of the chosen side list. Vertices that belong to this group's weld tables
                    // are kept out of these lists.
                    ArrayList verts_Loops = new ArrayList();
                    ArrayList verts_Others0 = new ArrayList();
                    ArrayList verts_Others1 = new ArrayList();

                    // Index-aligned lists of every border and side vertex, including weld-table
                    // ones. They feed the shell searches, the winding comparison and the later
                    // cleanup.
                    ArrayList apVerts = new ArrayList();
                    ArrayList apVerts_Others0 = new ArrayList();
                    ArrayList apVerts_Others1 = new ArrayList();

                    // Slot i reads resultVerts0, resultVerts1, arResultVerts0, arResultVerts1,
                    // verts and borderEdges at the same index, so all of them must be at least
                    // resultVerts0.Count long.
                    for (int i = 0; i < resultVerts0.Count; i++)
                    {
                            //for adding new border verts to the runtime array for rendering
                            Vertex newVertToAdd = (Vertex)resultVerts0[i];
                            ArrayList arOtherVerts = (ArrayList)arResultVerts0[i];

                            Vertex newVertToAdd_2 = (Vertex)resultVerts1[i];
                            ArrayList arOtherVerts_2 = (ArrayList)arResultVerts1[i];

  
                            Vertex pickedVert = (Vertex)verts[i];
                            Edge pickedEdge = (Edge)borderEdges[i];

                            apVerts.Add(pickedVert);
                            apVerts_Others0.Add(newVertToAdd);
                            apVerts_Others1.Add(newVertToAdd_2);


                            // The mirrored partner is looked up only while symmetry editing is on
                            // and the component has a symmetry axis; otherwise it stays null and
                            // the mirror test below passes.
                            BaseVertex weldMirrorOf = null;
                            if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                            {
                                weldMirrorOf = Vertex.GetSymmetricalVertex(pickedVert);
                            }

                            // A border vertex that takes part in a weld of this group, in either
                            // direction, or whose mirror does, is left out of the weld pairs. It
                            // is still recorded in the ap lists above.
                            if (!(eg.tb_vertWelding_vertWeldTo.Contains(pickedVert) || eg.tb_vertWeldTo_vertWelding.Contains(pickedVert)))
                            {
                                if (weldMirrorOf == null || !(eg.tb_vertWelding_vertWeldTo.Contains(weldMirrorOf) || eg.tb_vertWeldTo_vertWelding.Contains(weldMirrorOf)))
                                {
                                    verts_Loops.Add(pickedVert);
                                    verts_Others0.Add(newVertToAdd);
                                    verts_Others1.Add(newVertToAdd_2);
                                    // Moves the border vertex onto its side-0 partner, or onto its
                                    // side-1 partner if side 0 is gone, so the later weld joins
                                    // points that already coincide. Side 0 wins when both exist.
                                    if (Vertex.ContainedInComponent(newVertToAdd))
                                    {
                                        component.ar_VertexGeometryInfos[pickedVert.vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[newVertToAdd.vertexIndexInArray].vPos_XXX;
                                    }
                                    else if (Vertex.ContainedInComponent(newVertToAdd_2))
                                    {
                                        component.ar_VertexGeometryInfos[pickedVert.vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[newVertToAdd_2.vertexIndexInArray].vPos_XXX;
                                    }
                                }
                            }

                            // The edge is subdivided only when this slot has intermediate
                            // cut-point vertices and the border edge still belongs to the
                            // component.
                            if (arOtherVerts != null && arOtherVerts.Count > 0 && Edge.ContainedInComponent(pickedEdge))
                            {
                                // If the picked border vertex is no longer in the component, the
                                // slot's entry from vertsNew stands in for it in the orientation
                                // test below.
                                if (!Vertex.ContainedInComponent(pickedVert))
                                {
                                    pickedVert = (Vertex)vertsNew[i];
                                }

                                if (Edge.ContainedInComponent(pickedEdge))
                                {
                                    ArrayList ar_created0, ar_created1;
                                    // Splits the border edge into arOtherVerts.Count new vertices.
                                    // ar_created0 is then walked in step with the slot's side
                                    // lists.
                                    Util.InsertVerticesOnAnEdge(component, pickedEdge, arOtherVerts.Count, out ar_created0, out ar_created1);
                                    // Ordering only matters when the edge received more than one
                                    // new vertex.
                                    if (ar_created0.Count > 1)
                                    {
                                        // By default the new vertices are taken as running from
                                        // the edge's vertex A, and are reversed when the picked
                                        // vertex is not A.
                                        bool reverseOrder = !(Edge.GetVertA(pickedEdge) == pickedVert);

                                        // When the picked vertex is not in the component, the
                                        // endpoint test cannot be trusted, so orientation is
                                        // chosen by distance. The code sums the anchor-to-partner
                                        // distances for forward and for reversed pairing and keeps
                                        // the shorter. Example: anchors at x = 0, 1, 2 and
                                        // partners at x = 2, 1, 0 give 2+0+2 = 4 forward and 0
                                        // reversed, so the order is reversed. arOtherVerts must
                                        // hold at least as many vertices as were created.
                                        if (!Vertex.ContainedInComponent(pickedVert))
                                        {
                                            Vector3[] vPos_AnchorVerts = new Vector3[ar_created0.Count];
                                            Vector3[] vPos_OtherVerts = new Vector3[ar_created0.Count];
                                            float dist_FromStart = 0.0f;

                                            for (int k = 0; k < ar_created0.Count; k++)
                                            {
                                                Vertex newAnchor = (Vertex)ar_created0[k];
                                                Vertex newOther = (Vertex)arOtherVerts[k];

                                                vPos_AnchorVerts[k] = component.ar_VertexGeometryInfos[newAnchor.vertexIndexInArray].vPos_XXX;
                                                vPos_OtherVerts[k] = component.ar_VertexGeometryInfos[newOther.vertexIndexInArray].vPos_XXX;

                                                dist_FromStart += (vPos_AnchorVerts[k] - vPos_OtherVerts[k]).Length();
                                            }

                                            float dist_FromEnd = 0.0f;
                                            for (int k = 0; k < ar_created0.Count; k++)
                                            {
                                                dist_FromEnd += (vPos_AnchorVerts[ar_created0.Count - 1 - k] - vPos_OtherVerts[k]).Length();
                                            }

                                            reverseOrder = dist_FromEnd < dist_FromStart;
                                        }

                                        // Builds a reversed copy instead of reordering in place.
                                        if (reverseOrder)
                                        {
                                            ArrayList order_reversed = new ArrayList();
                                            for (int k = 0; k < ar_created0.Count; k++)
                                            {
                                                order_reversed.Add(ar_created0[ar_created0.Count - 1 - k]);
                                            }
                                            ar_created0 = order_reversed;
                                        }
                                    }

                                    // Pairs the k-th new anchor with the k-th cut-point vertex on
                                    // both sides, so arOtherVerts_2 must be at least as long as
                                    // ar_created0. Unlike the slot's own border vertex, these
                                    // anchors are not filtered by the weld tables. Each anchor is
                                    // snapped with the same side-0-first rule as above.
                                    for (int k = 0; k < ar_created0.Count; k++)
                                    {
                                        Vertex newAnchor = (Vertex)ar_created0[k];
                                        Vertex newOther = (Vertex)arOtherVerts[k];
                                        Vertex newOther_2 = (Vertex)arOtherVerts_2[k];

                                        verts_Loops.Add(newAnchor);
                                        verts_Others0.Add(newOther);
                                        verts_Others1.Add(newOther_2);

                                        apVerts.Add(newAnchor);
                                        apVerts_Others0.Add(newOther);
                                        apVerts_Others1.Add(newOther_2);
                                        if (Vertex.ContainedInComponent(newOther))
                                        {
                                            component.ar_VertexGeometryInfos[newAnchor.vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[newOther.vertexIndexInArray].vPos_XXX;
                                        }
                                        else if (Vertex.ContainedInComponent(newOther_2))
                                        {
                                            component.ar_VertexGeometryInfos[newAnchor.vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[newOther_2.vertexIndexInArray].vPos_XXX;
                                        }
                                    }
                                }
                                
                            }
                    }
                    // Runs after all edge subdivisions and before any shell search or any flagging
                    // by vertexIndexInArray.
                    component.TidyUpSubobjectArrays();

                    ArrayList shellVerts_Others0, shellEdges_Others0, shellPolys_Others0;
                    ArrayList shellVerts_Others1, shellEdges_Others1, shellPolys_Others1;

                    bool others0_hasSelected = false; bool others0_hasOthers = false;
                    bool others1_hasSelected = false; bool others1_hasOthers = false;

                    // Only side-0 vertices still in the component are passed to the shell search.
                    // The result is split into per-shell vertex, edge and polygon lists, and only
                    // the vertex lists are read below.
                    ArrayList contained_Others0 = new ArrayList();
                    foreach (Vertex v in apVerts_Others0)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            contained_Others0.Add(v);
                        }
                    }
                    Vertex[][] shells_Others0 = Component.BuildShellVertices_Static(this.component, contained_Others0);
                    Component.RetrieveShellInfos(this.component, shells_Others0,
                        out shellVerts_Others0, out shellEdges_Others0, out shellPolys_Others0);

                    // The same shell search as above, run for the side-1 vertices.
                    ArrayList contained_Others1 = new ArrayList();
                    foreach (Vertex v in apVerts_Others1)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            contained_Others1.Add(v);
                        }
                    }
                    Vertex[][] shells_Others1 = Component.BuildShellVertices_Static(this.component, contained_Others1);
                    Component.RetrieveShellInfos(this.component, shells_Others1,
                        out shellVerts_Others1, out shellEdges_Others1, out shellPolys_Others1);

                    // The caller's flag arrays are reused across calls and replaced only when they
                    // cannot index every vertex. The new size is twice the vertex count to leave
                    // room for growth. Both arrays are replaced together, so flagsOthers is
                    // assumed to match flagsOwn in length.
                    if (flagsOwn.Length < component.ar_Vertexs.Length)
                    {
                        flagsOwn = new bool[2 * component.ar_Vertexs.Length];
                        flagsOthers = new bool[2 * component.ar_Vertexs.Length];
                    }
                    // Clears the whole length, because the reused arrays still hold marks from the
                    // previous call.
                    for (int i = 0; i < flagsOwn.Length; i++)
                    {
                        flagsOwn[i] = false; flagsOthers[i] = false;
                    }
                    // Marks this group's border vertices. These include the result vertices
                    // appended at the end of earlier Connect calls, which is how a second border
                    // line sees the first.
                    foreach (Vertex v in eg.borderAppearVerts)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            flagsOwn[v.vertexIndexInArray] = true;
                        }
                    }

                    // Marks the border vertices of every other extrusion group in a separate
                    // array, so the two kinds of contact can be told apart.
                    foreach (ExtrudeGroup otherGroup in this.extrudeGroups)
                    {
                        if (otherGroup != eg)
                        {
                            foreach (Vertex v in otherGroup.borderAppearVerts)
                            {
                                if (Vertex.ContainedInComponent(v))
                                {
                                    flagsOthers[v.vertexIndexInArray] = true;
                                }
                            }
                        }
                    }

                    // A side counts as touching this group's border, or another group's border, if
                    // any vertex anywhere in its shells carries the matching flag.
                    foreach (ArrayList arOneSide in shellVerts_Others0)
                    {
                        foreach (Vertex v in arOneSide)
                        {
                            if (flagsOwn[v.vertexIndexInArray])
                            {
                                others0_hasSelected = true;
                            }
                            if (flagsOthers[v.vertexIndexInArray])
                            {
                                others0_hasOthers = true;
                            }
                        }
                    }
                    foreach (ArrayList arOneSide in shellVerts_Others1)
                    {
                        foreach (Vertex v in arOneSide)
                        {
                            if (flagsOwn[v.vertexIndexInArray])
                            {
                                others1_hasSelected = true;
                            }
                            if (flagsOthers[v.vertexIndexInArray])
                            {
                                others1_hasOthers = true;
                            }
                        }
                    }

                    
                    // By default side 0 is the weld target (the counter loop) and side 1 is the
                    // isolated loop.
                    isolatedLoopVerts = apVerts_Others1; counter_isolatedLoopVerts = apVerts_Others0;
                    // With a single border, if exactly one side reaches this group's own border,
                    // that side becomes the weld target. When side 1 is chosen, verts_Others0 and
                    // apVerts_Others0 are rebound to the side-1 lists, so later code reads them as
                    // "the chosen side".
                    if (isSingleBorder && others0_hasSelected != others1_hasSelected)
                    {
                        if (!others0_hasSelected)
                        {
                            isolatedLoopVerts = apVerts_Others0;
                            counter_isolatedLoopVerts = apVerts_Others1;
                            verts_Others0 = verts_Others1;
                            apVerts_Others0 = apVerts_Others1;
                        }
                    }
                    else
                    {
                        // Otherwise the side whose loop has more polygons winding the same way as
                        // the border loop is chosen. On a tie side 0 stays the target.
                        int num_other0 = GetNumberOfTwoLoopsPolyWindingTheSameDirection(apVerts, apVerts_Others0);
                        int num_other1 = GetNumberOfTwoLoopsPolyWindingTheSameDirection(apVerts, apVerts_Others1);
                        if (num_other1 > num_other0)
                        {
                            isolatedLoopVerts = apVerts_Others0;
                            counter_isolatedLoopVerts = apVerts_Others1;
                            verts_Others0 = verts_Others1;
                            apVerts_Others0 = apVerts_Others1;
                        }
                    }

                    // The isolated loop's geometry is deleted only for a single border, when the
                    // cut-out geometry is not to be kept, and when the isolated side does not
                    // touch another group's border. The two negated terms cover the isolated side
                    // being side 0 (the swapped case) and side 1 (the default case).
                    if (isSingleBorder && !KeepCutOutGeosOnAutoConnect &&
                        !(counter_isolatedLoopVerts == apVerts_Others1 && others0_hasOthers) &&
                        !(isolatedLoopVerts == apVerts_Others1 && others1_hasOthers))
                    {
                        ArrayList tPolyVerts = new ArrayList();
                        foreach (Vertex v in isolatedLoopVerts)
                        {
                            if (Vertex.ContainedInComponent(v))
                            {
                                tPolyVerts.Add(v);
                            }
                        }
                        // Collects the shells reachable from the isolated loop's surviving
                        // vertices; these are the candidates for deletion.
                        Vertex[][] shellVertsToBeRemoved = Component.BuildShellVertices_Core_Static(this.component, tPolyVerts);

                        bool feasible = true;
                        ArrayList verts_counterLoops = new ArrayList();
                        foreach (Vertex v in counter_isolatedLoopVerts)
                        {
                            if (Vertex.ContainedInComponent(v))
                            {
                                verts_counterLoops.Add(v);
                            }
                        }

                        // With no surviving weld-target vertices there is nothing to weld to, so
                        // the deletion is abandoned.
                        if (verts_counterLoops.Count == 0)
                        {
                            feasible = false;
                        }

                        // Marks weld-target vertices with generalFlag after clearing it on every
                        // shell vertex, so a flagged shell vertex means the shell is connected to
                        // the weld target. Deleting such a shell would destroy the target, so the
                        // deletion is abandoned.
                        if (feasible)
                        {
                            foreach (Vertex[] shellVerts in shellVertsToBeRemoved)
                            {
                                foreach (Vertex currV in shellVerts)
                                {
                                    currV.generalFlag = false;
                                }
                            }
                            foreach (Vertex v in verts_counterLoops)
                            {
                                v.generalFlag = true;
                            }

                            foreach (Vertex[] shellVerts in shellVertsToBeRemoved)
                            {
                                foreach (Vertex currV in shellVerts)
                                {
                                    if (currV.generalFlag)
                                    {
                                        feasible = false;
                                        break;
                                    }
                                }
                                if (!feasible)
                                {
                                    break;
                                }
                            }
                        }

                        // Gathers every polygon of every shell to be deleted and removes them in
                        // one call.
                        if (feasible)
                        {
                            ArrayList arOut0, arOut1, ar2;
                            Component.RetrieveShellInfos(this.component, shellVertsToBeRemoved,
                                out arOut0, out arOut1, out ar2);
                            ArrayList polysToBeRemoved = new ArrayList();
                            foreach (ArrayList ar in ar2)
                            {
                                foreach (Polygon p in ar)
                                {
                                    polysToBeRemoved.Add(p);
                                }
                            }
                            RemovePolys(this.component, polysToBeRemoved);
                        }
                    }

                    // Walks the weld pairs by index. verts_Others0 now refers to whichever side
                    // was chosen. Pairs that are already the same vertex, or have lost a member,
                    // are skipped.
                    ArrayList polysToRemove = new ArrayList();
                    for (int i = 0; i < verts_Loops.Count; i++)
                    {
                        Vertex v1 = (Vertex)verts_Loops[i];
                        Vertex v2 = (Vertex)verts_Others0[i];

                        if (v1 != v2)
                        {
                            if (Vertex.ContainedInComponent(v1) && Vertex.ContainedInComponent(v2))
                            {
                                // If Weld2Vertices reports failure, a polygon is dropped instead:
                                // the one attached to v1 if v1 has exactly one polygon, otherwise
                                // the one attached to v2 if it has exactly one.
                                if (!this.Weld2Vertices(v2, v1))
                                {
                                    ArrayList polyLinksA = Vertex.GetAllPolysFromSmoothGroups(v1);
                                    ArrayList polyLinksB = Vertex.GetAllPolysFromSmoothGroups(v2);
                                    if (polyLinksA.Count == 1)
                                    {
                                        polysToRemove.Add(polyLinksA[0]);
                                    }
                                    else if (polyLinksB.Count == 1)
                                    {
                                        polysToRemove.Add(polyLinksB[0]);
                                    }
                                }
                            }
                        }

                        // Removal happens inside the loop, so later pairs see the updated
                        // topology. The list is not cleared, and RemovePolys passes on only the
                        // polygons still in the component.
                        if (polysToRemove.Count > 0)
                        {
                            RemovePolys(component, polysToRemove);
                        }
                    }

                    // Distinct surviving vertices from the border loop and from the chosen side
                    // form the region where the cleanup steps below are confined.
                    ArrayList verts_Remained = new ArrayList();
                    foreach (Vertex v in apVerts)
                    {
                        if (Vertex.ContainedInComponent(v) && !verts_Remained.Contains(v))
                        {
                            verts_Remained.Add(v);
                        }
                    }
                    foreach (Vertex v in apVerts_Others0)
                    {
                        if (Vertex.ContainedInComponent(v) && !verts_Remained.Contains(v))
                        {
                            verts_Remained.Add(v);
                        }
                    }

                    // Every polygon touching that region is checked for overlaps within its
                    // smoothing group.
                    ArrayList polys_Affected = new ArrayList();
                    foreach (Vertex v in verts_Remained)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            foreach (Polygon p in Vertex.GetAllPolysFromSmoothGroups(v))
                            {
                                if (!polys_Affected.Contains(p))
                                {
                                    polys_Affected.Add(p);
                                }
                            }
                        }
                    }

                    ArrayList rubbishPolys;
                    Util.RemoveOverlappingPolygons_WithinSamGroup(component, polys_Affected, out rubbishPolys);                                

                    // The list is rebuilt after the overlap removal, keeping only polygons still
                    // in the component, before they are optimized.
                    ArrayList polys_Remained = new ArrayList();
                    foreach (Vertex v in verts_Remained)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            foreach (Polygon p in Vertex.GetAllPolysFromSmoothGroups(v))
                            {
                                if (!polys_Remained.Contains(p) && Polygon.ContainedInComponent(p))
                                {
                                    polys_Remained.Add(p);
                                }
                            }
                        }
                    }
                    Component.OptimizePolygons(this.component, true, polys_Remained);

                    component.TidyUpSubobjectArrays();

                    // Drops vertices lost during optimization, so the edge scan below only reads
                    // live vertices.
                    ArrayList verts_Contained = new ArrayList();
                    foreach (Vertex v in verts_Remained)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            verts_Contained.Add(v);
                        }
                    }
                    verts_Remained = verts_Contained;

                    // Finds pairs of distinct edges at one vertex that join the same two
                    // endpoints, in either direction, where each edge has at least one missing
                    // polygon side. For each such pair, the edge recorded in edges_Rubbish is kept
                    // and the edge in edges_Obsolete is deleted. Both lists are checked, so an
                    // edge takes part in at most one pair, and the break stops after the first
                    // match for e. connected0 and connected1 record the endpoints at the same
                    // index.
                    ArrayList edges_Rubbish = new ArrayList();
                    ArrayList edges_Obsolete = new ArrayList();
                    ArrayList connected0 = new ArrayList();
                    ArrayList connected1 = new ArrayList();
                    foreach (Vertex v in verts_Remained)
                    {
                        BaseEdge[] edgs = Vertex.GetEdgeArray(v);
                        for (int i = 0; i < edgs.Length; i++)
                        {
                            Edge e = (Edge)edgs[i];
                            if (!edges_Rubbish.Contains(e) && !edges_Obsolete.Contains(e))
                            {
                                BaseVertex A = Edge.GetVertA(e); BaseVertex B = Edge.GetVertB(e);
                                for (int j = 0; j < edgs.Length; j++)
                                {
                                    Edge eAnother = (Edge)edgs[j];
                                    if (!edges_Rubbish.Contains(eAnother) && !edges_Obsolete.Contains(eAnother))
                                    {
                                        if (eAnother != e)
                                        {
                                            BaseVertex C = Edge.GetVertA(eAnother); BaseVertex D = Edge.GetVertB(eAnother);
                                            if ((A == C && B == D) || (A == D && B == C))
                                            {
                                                if (
                                                    (Edge.GetPolyA(e) == null || Edge.GetPolyB(e) == null)
                                                    &&
                                                    (Edge.GetPolyA(eAnother) == null || Edge.GetPolyB(eAnother) == null))
                                                {
                                                    edges_Rubbish.Add(e);
                                                    edges_Obsolete.Add(eAnother);
                                                    connected0.Add(A);
                                                    connected1.Add(B);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // For each pair, a polygon of the deleted edge is moved onto the open side of
                    // the kept edge. If the kept edge's PolyA is empty it fills A; otherwise it
                    // fills B, which the open-edge test guarantees is empty. The polygon's edge
                    // reference is swapped too, and the deleted edge is then detached from both
                    // endpoints and from the component.
                    if (edges_Rubbish.Count > 0)
                    {
                        for (int i = 0; i < edges_Rubbish.Count; i++)
                        {
                            Edge rubbish = (Edge)edges_Rubbish[i];
                            Edge obsoleteEdge = (Edge)edges_Obsolete[i];
                            BasePolygon p0 = Edge.GetPolyA(rubbish);
                            BasePolygon p1 = Edge.GetPolyB(rubbish);
                            BasePolygon p2 = Edge.GetPolyA(obsoleteEdge);
                            BasePolygon p3 = Edge.GetPolyB(obsoleteEdge);
                            BasePolygon usable = p2 != null ? p2 : p3;
                            if (p0 == null)
                            {
                                Edge.SetPolyA(rubbish, usable);
                                Polygon.ReplaceEdge(usable, obsoleteEdge, rubbish);
                            }
                            else
                            {
                                Edge.SetPolyB(rubbish, usable);
                                Polygon.ReplaceEdge(usable, obsoleteEdge, rubbish);
                            }

                            Vertex v0 = (Vertex)connected0[i];
                            Vertex v1 = (Vertex)connected1[i];
                            Vertex.RemoveEdge(v0, obsoleteEdge);
                            Vertex.RemoveEdge(v1, obsoleteEdge);
                            component.RemoveEdgeFromArray(obsoleteEdge);
                        }
                    }

                    // Each surviving seam vertex has its smoothing record flagged as modified, and
                    // its smoothing groups are recomputed from the hard-edge threshold, which is
                    // converted from degrees to radians.
                    foreach (Vertex v in verts_Remained)
                    {
                        if (Vertex.ContainedInComponent(v))
                        {
                            if (v.vertexSmoothGroupInfoRecord != null)
                            {
                                v.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                            }
                            Vertex.SetSmoothingGroupBaseOnThresholdAngle(v, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle)
                                , false, true);

                        }
                    }
                }
                // Runs whether or not the call succeeded, so the result vertices of this border
                // line count as this group's border in the next Connect call.
                if (resultVerts0 != null)
                {
                    foreach (Vertex v in resultVerts0)
                    {
                        eg.borderAppearVerts.Add(v);
                    }
                }
                if (resultVerts1 != null)
                {
                    foreach (Vertex v in resultVerts1)
                    {
                        eg.borderAppearVerts.Add(v);
                    }
                }
            }


            #endregion

            /// <summary>
            /// For each vertex, finds its pre-extrusion position and the unit direction from that
            /// position to its current one. Lookup order: the vertex's own entry, then the entry of
            /// the vertex it is welded to, then under symmetry its mirror's entry with one
            /// coordinate negated. If nothing matches, the position stays at the coordinate origin.
            /// aveDir is the plain sum of the unit directions; nothing here divides or normalizes
            /// it.
            /// </summary>
            private void RetrieveProjectInfo(ExtrudeGroup eg, ArrayList verts, out Vector3[] dirs, out Vector3[] positions, out Vector3 aveDir)
            {
                dirs = new Vector3[verts.Count];
                positions = new Vector3[verts.Count];
                aveDir = Vector3.Zero;
                for(int i = 0; i<verts.Count; i++)
                {
                    Vertex currV = (Vertex)verts[i];
                    Vector3 originPos = Vector3.Zero;
                    // The Hashtable indexer yields null for a missing key, so each test just
                    // checks whether an original position was recorded.
                    if (eg.extrudedVertexOriginalPositionTable[currV] != null)
                    {
                        Vertex tV = currV;
                        originPos = (Vector3)eg.extrudedVertexOriginalPositionTable[ tV ];
                    }
                    else if(eg.tb_vertWeldTo_vertWelding[currV] != null 
                        && eg.extrudedVertexOriginalPositionTable[eg.tb_vertWeldTo_vertWelding[currV]] != null)
                    {
                        Vertex tV = (Vertex)eg.tb_vertWeldTo_vertWelding[currV];
                        originPos = (Vector3)eg.extrudedVertexOriginalPositionTable[tV];
                    }
                    else if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                    {
                          // A vertex that has left the component is replaced by its weld target
                          // before its mirror is looked up.
                          Vertex tV = currV;
                          if (!Vertex.ContainedInComponent(currV))
                          {
                              tV = (Vertex)eg.tb_vertWelding_vertWeldTo[currV];
                          }
                          if (tV != null && Vertex.ContainedInComponent(tV))
                          {
                              BaseVertex weldMirrorOf = Vertex.GetSymmetricalVertex(tV);
                              if (weldMirrorOf != null)
                              {
                                  if (eg.extrudedVertexOriginalPositionTable[weldMirrorOf] != null)
                                  {
                                      originPos = (Vector3)eg.extrudedVertexOriginalPositionTable[weldMirrorOf];
                                      // The recorded position belongs to the mirrored vertex, so
                                      // it is reflected across the symmetry plane. With axis 0,
                                      // the point (2, 1, 3) becomes (-2, 1, 3).
                                      switch (this.component.symmetryAxis)
                                      {
                                          case 0: originPos.X = -originPos.X; break;
                                          case 1: originPos.Y = -originPos.Y; break;
                                          case 2: originPos.Z = -originPos.Z; break;
                                      }
                                  }
                                  else if (eg.tb_vertWeldTo_vertWelding[weldMirrorOf] != null
                                        && eg.extrudedVertexOriginalPositionTable[eg.tb_vertWeldTo_vertWelding[weldMirrorOf]] != null)
                                  {
                                      originPos = (Vector3)eg.extrudedVertexOriginalPositionTable[eg.tb_vertWeldTo_vertWelding[weldMirrorOf]];
                                      switch (this.component.symmetryAxis)
                                      {
                                          case 0: originPos.X = -originPos.X; break;
                                          case 1: originPos.Y = -originPos.Y; break;
                                          case 2: originPos.Z = -originPos.Z; break;
                                      }
                                  }
                              }
                          }
                    }
                    // Both outputs use index i, so they stay aligned with the input list.
                    dirs[i] = My3DUtil.NormalizeVector3(component.ar_VertexGeometryInfos[currV.vertexIndexInArray].vPos_XXX - originPos);
                    positions[i] = originPos;
                    aveDir += dirs[i];
                }
            }

            /// <summary>
            /// Gathers the polygons produced or changed by the extrusion. It flags every polygon,
            /// unflags the original ones, keeps the flagged rest, and then adds each constructed
            /// group's affected polygons. Under symmetry it also adds the mirrors of everything
            /// gathered, and the order of these passes matters because generalFlag is shared
            /// scratch state.
            /// </summary>
            private ArrayList RetrievExtrusionPolys()
            {
                ArrayList resultPolys = new ArrayList();

								// ht0 stays null unless the symmetry side is rebuilt, so the
								// mirror fallback in the group pass only applies in overlapping
								// style.
								Hashtable ht0 = null;

                if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1
                    && this.baseExtrudeOp.IsOverlappingStyle)
                {
                    Hashtable ht1;
                    Util.RebuildSymmetrySide(this.component, this.hasSelectedPositivePoly, out ht0, out ht1);
                }

                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                        {
                            // Under symmetry, polygons on the symmetry centre start unflagged.
                            // They can still enter the result through a group's affected polygons
                            // or as a mirror.
                            if (!Polygon.IsSymmetricalCenter(component.ar_Polys[i]))
                            {
                                component.ar_Polys[i].generalFlag = true;
                            }
                            else
                            {
                                component.ar_Polys[i].generalFlag = false;
                            }
                        }
                        else
                        {
                            component.ar_Polys[i].generalFlag = true;
                        }
                    }
                }
                // Original polygons, and their mirrors under symmetry, are excluded from the flag
                // pass.
                foreach (Polygon p in this.originalPolys)
                {
                    if (Polygon.ContainedInComponent(p))
                    {
                        component.ar_Polys[p.polyIndexInArray].generalFlag = false;

                        if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                        {
                            BasePolygon mirrorP = Polygon.GetSymmetricalPolygon(p);
                            if (mirrorP != null)
                            {
                                component.ar_Polys[mirrorP.polyIndexInArray].generalFlag = false;
                            }
                        }
                    }
                }

                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        if (component.ar_Polys[i].generalFlag)
                        {
                            resultPolys.Add(component.ar_Polys[i]);
                        }
                    }
                }

                // Affected polygons no longer in the component are mapped through ht0, when it
                // exists, to the polygon that replaced them. Duplicates are skipped.
                foreach (ExtrudeGroup eg in this.extrudeGroups)
                {
                    if (eg.constructed)
                    {
                        ArrayList affectedPolys = new ArrayList();
                        eg.RetrieveAffectedPolys(affectedPolys);
                        foreach (Polygon p in affectedPolys)
                        {
                            if (Polygon.ContainedInComponent(p))
                            {
                                if (!resultPolys.Contains(p))
                                {
                                    resultPolys.Add(p);
                                }
                            }
                            else if (ht0 != null && (Polygon)ht0[p] != null)
                            {
                                Polygon mirrorPoly = (Polygon)ht0[p];
                                if (!resultPolys.Contains(mirrorPoly))
                                {
                                    resultPolys.Add(mirrorPoly);
                                }
                            }
                        }
                    }
                }

                if (this.baseExtrudeOp.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1)
                {
                    // Mirrors are collected into a separate list first, because adding to
                    // resultPolys while enumerating it would make the ArrayList enumerator throw.
                    ArrayList others = new ArrayList();
                    foreach (Polygon p in resultPolys)
                    {
                        BasePolygon symmetricalP = Polygon.GetSymmetricalPolygon(p);
                        if (symmetricalP != null && symmetricalP != p)
                        {
                            others.Add(symmetricalP);
                        }
                    }
                    foreach (Polygon p in others)
                    {
                        if (!resultPolys.Contains(p))
                        {
                            resultPolys.Add(p);
                        }
                    }
                }

                return resultPolys;
            }

          
            /// <summary>
            /// Removes polygons through the component's selection. Every current selection is
            /// cleared, only the given polygons are marked, and the ones still in the component go
            /// to Util.RemovePolygons. Afterwards, previously selected polygons that survived are
            /// reselected.
            /// </summary>
            private static void RemovePolys(Component c, ArrayList polys)
            {
                ArrayList alreadySelected = new ArrayList();
                foreach (Polygon p in c.ar_Polys)
                {
                    if (p != null)
                    {
                        if (p.selected)
                        {
                            alreadySelected.Add(p);
                        }
                        p.selected = false;
                    }
                }
                foreach (Polygon p in polys)
                {
                    p.selected = true;
                }
                ArrayList arContainedPolys = new ArrayList();
                foreach (Polygon p in polys)
                {
                    if (Polygon.ContainedInComponent(p))
                    {
                        arContainedPolys.Add(p);
                    }
                }
                // Polygons already removed from the component are filtered out before the call.
                Util.RemovePolygons(c, arContainedPolys);

                foreach (Polygon p in alreadySelected)
                {
                    if (Polygon.ContainedInComponent(p))
                    {
                        p.selected = true;
                    }
                }
            }
        }
    }
}
