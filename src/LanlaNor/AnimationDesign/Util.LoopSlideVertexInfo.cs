/*
 * Builds and refreshes the short curve along which one vertex moves during a loop slide.
 * CreateLoopSlideVertexInfo looks at the edges around the vertex and picks one or two of them to
 * slide along. It orders the three vertices they span and stores them as CubicPoints on a new
 * Curve. Each point keeps its Vertex or LoopSlideMidPoint in obj, so UpdateLoopSlideCurve can
 * re-read positions after the mesh moves. The refDistOut from one call can be passed as refDistIn
 * to the next, so stretched end points share one length.
 */
using System;
using System.Collections;
using System.Timers;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
		#region LoopSlide Methods
		/// <summary>
		/// Returns null, with null vertA, vertB and refDistOut, whenever no pair of slide edges is
		/// found. Otherwise the curve runs through the far end of edge1, the shared vertex and the
		/// far end of edge2. When edge1 and edge2 are the same edge, one end is instead a point
		/// pushed past the vertex.
		/// </summary>
		public static Curve CreateLoopSlideVertexInfo(bool onlyWorkOn4EdgeVertex, Vertex vertex, Polygon polyA, Polygon polyB, ArrayList edgesInLoop, out Vertex vertA, out Vertex vertB, ReferenceFloat refDistIn, out ReferenceFloat refDistOut)
		{
			// All outputs are assigned first, so every path that builds no curve still leaves them
			// null.
			refDistOut = null;

		   Curve curve = null;

			vertA = null;
			vertB = null;

            // The vertex is handled only if at least one of its edges is both selected and part of
            // the loop.
            bool anySelectedVertEdge = false;

        BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vertex);

        foreach (Edge edge in edgeArray) {
	            if (edge.selected
                    && edgesInLoop.Contains(edge)) {
	                anySelectedVertEdge = true;
	            }
        }

        if (anySelectedVertEdge) {
            // A vertex with a single edge gets no curve.
            if (edgeArray.Length > 1) {
				// This is a removable copy of the vertex's edges. Edges picked as skip edges are
				// taken out of it, and later code reads the survivors by index [0] and [1].
				ArrayList edgeAL = new ArrayList();

				foreach (Edge edge in edgeArray) {
					edgeAL.Add(edge);
				}


				// The first pass picks skipEdge, the edge the vertex does not slide along or that
				// splits its fan. The rule used depends on the edge count and on
				// onlyWorkOn4EdgeVertex.
				Edge skipEdge = null;
				Edge skipEdge2 = null;
				foreach (Edge edge in edgeAL) {
                // On a two-edge vertex, skipEdge becomes the first edge not in the loop. It is
                // left in edgeAL. If both edges are in the loop, skipEdge stays null and no curve
                // is built.
                if (!onlyWorkOn4EdgeVertex
                    && edgeArray.Length == 2) {
                    if (edgesInLoop.Contains(edge)) {
                        continue;
                    }
                    else {
                        skipEdge = edge;
                        break;
                    }
                } else if (!onlyWorkOn4EdgeVertex
                    && edgeArray.Length == 3) {

                    // On an open three-edge vertex, skipEdge is the first edge with polygons on
                    // both sides. It is removed from edgeAL only when it belongs to the loop.
                    if (Vertex.IsOpenVertex(vertex)) {
                        if (BaseEdge.GetPolyA(edge) == null
                            || BaseEdge.GetPolyB(edge) == null) {
                            continue;
                        }
                        else {
                            skipEdge = edge;
                            if (!edgesInLoop.Contains(edge)) {
                                break;
                            }
                            else {
                                edgeAL.Remove(edge);
                                // Each Remove is followed at once by break. An ArrayList
                                // enumerator throws if the list changed before its next MoveNext.
                                break;
                            }
                        }
                    }
                    else {
                        // On a closed three-edge vertex, only an interior edge that is also in the
                        // loop can become skipEdge.
                        if (BaseEdge.GetPolyA(edge) == null
                            || BaseEdge.GetPolyB(edge) == null
                            || !edgesInLoop.Contains(edge)) {
                            continue;
                        }
                        else {
                            skipEdge = edge;
                            edgeAL.Remove(edge);
                            break;
                        }
                    }

                } else {
                    // This rule covers four or more edges, and every count when
                    // onlyWorkOn4EdgeVertex is set. skipEdge is the first interior loop edge.
                    if (BaseEdge.GetPolyA(edge) == null
                        || BaseEdge.GetPolyB(edge) == null
                        || !edgesInLoop.Contains(edge)) {
                        continue;
                    }

                    skipEdge = edge;
                    edgeAL.Remove(edge);
                    break;
                }
            }

// On a four-edge vertex, skipEdge2 is the remaining edge that shares no polygon with skipEdge,
// which is the edge across the fan. After this, edgeAL holds exactly the other two edges.
if (skipEdge != null && edgeArray.Length == 4) {
    foreach (Edge edge in edgeAL) {
        if (BaseEdge.GetPolyA(edge) != BaseEdge.GetPolyA(skipEdge)
            && BaseEdge.GetPolyA(edge) != BaseEdge.GetPolyB(skipEdge)
            && BaseEdge.GetPolyB(edge) != BaseEdge.GetPolyA(skipEdge)
            && BaseEdge.GetPolyB(edge) != BaseEdge.GetPolyB(skipEdge)) {

            skipEdge2 = edge;
            edgeAL.Remove(edge);
            break;
        }
    }
}

    			Edge edge1 = null;
				Edge edge2 = null;

            // Without a skipEdge, edge1 and edge2 stay null and no curve is made.
            if (skipEdge != null) {
                if (edgeArray.Length == 4) {
                    if (skipEdge2 != null) {
                        Edge skip1 = (Edge)edgeAL[0];
                        Edge skip2 = (Edge)edgeAL[1];
                        // If the skip pair lies on the loop and the other two edges do not, the
                        // vertex slides along the other two.
                        if ((edgesInLoop.Contains(skipEdge) || edgesInLoop.Contains(skipEdge2))
                            &&
                            (!edgesInLoop.Contains(skip1) && !edgesInLoop.Contains(skip2))) {
                            edge1 = skip1;
                            edge2 = skip2;
                        } else if ((!edgesInLoop.Contains(skipEdge)
                                 && !edgesInLoop.Contains(skipEdge2))
                                &&
                                (edgesInLoop.Contains(skip1) || edgesInLoop.Contains(skip2))) {
                            edge1 = skipEdge;
                            edge2 = skipEdge2;
                        }
                    }
                } else if (edgeArray.Length == 3) {
                    if (Vertex.IsOpenVertex(vertex)) {
                        if (!edgesInLoop.Contains(skipEdge)) {
                            // The slide edge is the first edge outside the loop that borders polyA
                            // or polyB. It is used as both edge1 and edge2.
                            foreach (Edge edgeTest in edgeAL) {
                                if (!edgesInLoop.Contains(edgeTest)) {
                                    if (BaseEdge.GetPolyA(edgeTest) != null) {
                                        if (BaseEdge.GetPolyA(edgeTest) == (BasePolygon)polyA
                                            ||
                                            BaseEdge.GetPolyA(edgeTest) == (BasePolygon)polyB) {
                                            edge1 = edge2 = edgeTest;
                                            break;
                                        }
                                    }

                                    if (BaseEdge.GetPolyB(edgeTest) != null) {
                                        if (BaseEdge.GetPolyB(edgeTest) == (BasePolygon)polyA
                                            ||
                                            BaseEdge.GetPolyB(edgeTest) == (BasePolygon)polyB) {
                                            edge1 = edge2 = edgeTest;
                                            break;
                                        }
                                    }
                                }
                            }
                        } else {
                            // skipEdge was removed here, so the two edges left are the border
                            // edges. They become the slide pair only if neither is in the loop.
                            Edge nonslide1 = (Edge)edgeAL[0];
                            Edge nonslide2 = (Edge)edgeAL[1];
                            if (edgesInLoop.Contains(skipEdge)
                                &&
                                (!edgesInLoop.Contains(nonslide1) && !edgesInLoop.Contains(nonslide2))) {
                                edge1 = nonslide1;
                                edge2 = nonslide2;
                            }
                        }
                    } else {
                        // On a closed three-edge vertex, the two edges left after removing the
                        // interior loop edge form the slide pair.
                        Edge skip1 = (Edge)edgeAL[0];
                        Edge skip2 = (Edge)edgeAL[1];
                        if (edgesInLoop.Contains(skipEdge)
                            &&
                            (!edgesInLoop.Contains(skip1) && !edgesInLoop.Contains(skip2))) {
                            edge1 = skip1;
                            edge2 = skip2;
                        }
                    }
                } else if (edgeArray.Length == 2) {
                    // This single non-loop edge is used as both ends of the slide.
                    edge1 = edge2 = skipEdge;
                } else {
                    // With five or more edges, the slide edges are taken from the neighbours of
                    // the one selected edge. If zero or several edges are selected, only is null
                    // and no curve is built.
                    Edge only = null;

                    foreach (Edge edge in edgeArray) {
                        if (edge.selected) {
                            if (only == null) {
                                only = edge;
                            } else {
                                only = null;
                                break;
                            }
                        }
                    }

                    if (only != null) {
                        BasePolygon polyAOnlyEdge = BaseEdge.GetPolyA(only);
                        BasePolygon polyBOnlyEdge = BaseEdge.GetPolyB(only);

                        foreach (Edge edge in edgeArray) {
                            if (edge != only) {
                                BasePolygon polyA2 = BaseEdge.GetPolyA(edge);
                                BasePolygon polyB2 = BaseEdge.GetPolyB(edge);

                                if ((polyA2 != null && (polyA2 == polyAOnlyEdge || polyA2 == polyBOnlyEdge))
                                    ||
                                    (polyB2 != null && (polyB2 == polyAOnlyEdge || polyB2 == polyBOnlyEdge))) {
                                    // The first neighbour sharing a polygon becomes edge1 and any
                                    // later one overwrites edge2. For example, if the selected
                                    // edge lies between faces P and Q, the edges on P and Q are
                                    // picked. A vertex with only one such neighbour gets no curve.
                                    if (edge1 == null) {
                                        edge1 = edge;
                                    } else {
                                        edge2 = edge;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            if (edge1 != null 
                && edge2 != null) {
                // Layout of the array: [1] is the vertex the two edges share, [0] is edge1's other
                // end, and [2] is edge2's other end.
                Vertex[] vectArray = new Vertex[3];

                if (edge1 == edge2) {
                    // When one edge is used twice, slots [0] and [1] both hold the sliding vertex
                    // and [2] holds the edge's far end.
                    if (BaseEdge.GetVertA(edge2) == vertex) {
                        vectArray[0] = (Vertex)BaseEdge.GetVertA(edge2);
                        vectArray[1] = (Vertex)BaseEdge.GetVertA(edge2);
                        vectArray[2] = (Vertex)BaseEdge.GetVertB(edge2);
                    }
                    else {
                        vectArray[0] = (Vertex)BaseEdge.GetVertB(edge2);
                        vectArray[1] = (Vertex)BaseEdge.GetVertB(edge2);
                        vectArray[2] = (Vertex)BaseEdge.GetVertA(edge2);
                    }
                } else {
                    // edge1's end that is not on edge2 is its far end.
                    if (BaseEdge.GetVertA(edge1) != BaseEdge.GetVertA(edge2) 
                        && BaseEdge.GetVertA(edge1) != BaseEdge.GetVertB(edge2)) {
                        vectArray[0] = (Vertex)BaseEdge.GetVertA(edge1);
                    }
                    else {
                        vectArray[0] = (Vertex)BaseEdge.GetVertB(edge1);
                    }

                    if (BaseEdge.GetVertA(edge2) == BaseEdge.GetVertA(edge1) || BaseEdge.GetVertA(edge2) == BaseEdge.GetVertB(edge1)) {
                        vectArray[1] = (Vertex)BaseEdge.GetVertA(edge2);
                        vectArray[2] = (Vertex)BaseEdge.GetVertB(edge2);
                    }
                    else {
                        vectArray[1] = (Vertex)BaseEdge.GetVertB(edge2);
                        vectArray[2] = (Vertex)BaseEdge.GetVertA(edge2);
                    }
                }

                        curve = new Curve();
                        curve.points = new ArrayList();

                        // slideOnOne decides the point order. When true, the curve is written from
                        // vectArray[2] back to vectArray[0].
                        bool slideOnOne = false;

                    if (edge1 != edge2) {
                        // With two distinct edges, the order is reversed when edge1 touches polyB
                        // or edge2 touches polyA.
                        if (BaseEdge.GetPolyA(edge1) != null
                            && BaseEdge.GetPolyA(edge1) == (BasePolygon)polyB) {
                            slideOnOne = true;
                        }

                        if (BaseEdge.GetPolyB(edge1) != null
                            && BaseEdge.GetPolyB(edge1) == (BasePolygon)polyB) {
                            slideOnOne = true;
                        }

                        if (BaseEdge.GetPolyA(edge2) != null
                            && BaseEdge.GetPolyA(edge2) == (BasePolygon)polyA) {
                            slideOnOne = true;
                        }

                        if (BaseEdge.GetPolyB(edge2) != null
                            && BaseEdge.GetPolyB(edge2) == (BasePolygon)polyA) {
                            slideOnOne = true;
                        }
                    }
                    else {
                        // With a single edge, reversal is the default. It is undone only when
                        // exactly one of polyA and polyB is given and the far vertex's membership
                        // in it calls for the forward order.
                        slideOnOne = true;

                        Vertex nonslideVertex;

                        if (BaseEdge.GetVertA(edge2) == vertex) {
                            nonslideVertex = (Vertex)BaseEdge.GetVertB(edge2);
                        }
                        else {
                            nonslideVertex = (Vertex)BaseEdge.GetVertA(edge2);
                        }

                        if (polyA != null && polyB == null) {
                            BaseVertex[] polyAVerts = BasePolygon.GetVertexArray(polyA);
                            if (!BaseVertex.Contains(nonslideVertex, polyAVerts)) {
                                slideOnOne = false;
                            }
                        }

                        if (polyA == null && polyB != null) {
                            BaseVertex[] polyBVerts = BasePolygon.GetVertexArray(polyB);
                            if (BaseVertex.Contains(nonslideVertex, polyBVerts)) {
                                slideOnOne = false;
                            }
                        }
                    }

                    if (slideOnOne) {
                        // Reversed order: edge2's far end, then the shared vertex, then edge1's
                        // end or the stretched point.
                        curve.points.Add(new CubicPoint(vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX, vectArray[2]));
                        curve.points.Add(new CubicPoint(vectArray[1].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX, vectArray[1]));


                        if (edge1 == edge2) {
                            // The step runs from the far end toward the vertex, scaled by
                            // PointStratchRate. Example: with the vertex at (0,0,0) and the far
                            // end at (2,0,0), the step is (-2,0,0) times the rate. The stretched
                            // point lies that far beyond the vertex, on the side away from the
                            // edge.
                            Vector3 lastStep = (vectArray[2].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX - vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX);
                            lastStep *= Curve.PointStratchRate;
                            Vector3 norm = LanlaNor.My3DUtil.NormalizeVector3(lastStep);
                            // refDistOut keeps the computed stretch length even when refDistIn
                            // replaces the step used below.
                            refDistOut = new ReferenceFloat(lastStep.Length());

                            if (refDistIn != null) {
                                lastStep = refDistIn.f * norm;    // make slide point on triangle same distance as previous slide
                            }

                            // The stretched point carries a LoopSlideMidPoint, so updates
                            // recompute it rather than reading a vertex position.
                            curve.points.Add(new CubicPoint(vectArray[0].component.ar_VertexGeometryInfos[vectArray[0].vertexIndexInArray].vPos_XXX + lastStep, new LoopSlideMidPoint(vertex, vectArray[1], vectArray[2], refDistIn)));
                            curve.endPtStretched = true;
                        } else {

                            // For two edges, refDistOut is the length of edge2, from its far end
                            // to the shared vertex.
                            Vector3 length = (vectArray[2].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX - vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX);
                            refDistOut = new ReferenceFloat(length.Length(), true);
                            curve.points.Add(new CubicPoint(vectArray[0].component.ar_VertexGeometryInfos[vectArray[0].vertexIndexInArray].vPos_XXX, vectArray[0]));
                        }

                        // vertA is always the first point's vertex. vertB is the last point's
                        // vertex, or the sliding vertex itself when the last point is stretched.
                        vertA = vectArray[2];
                        vertB = vectArray[0];
                    } else {
                        // Forward order mirrors the branch above. The stretched point now comes
                        // first, so startPtStretched is set instead.
                        if (edge1 == edge2) {
                            Vector3 lastStep = (vectArray[2].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX - vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX);
                            lastStep *= Curve.PointStratchRate;
                            Vector3 norm = LanlaNor.My3DUtil.NormalizeVector3(lastStep);
                            refDistOut = new ReferenceFloat(lastStep.Length());

                            if (refDistIn != null) {
                                lastStep = refDistIn.f * norm;
                            }

                            curve.points.Add(new CubicPoint(vectArray[0].component.ar_VertexGeometryInfos[vectArray[0].vertexIndexInArray].vPos_XXX + lastStep, new LoopSlideMidPoint(vertex, vectArray[1], vectArray[2], refDistIn)));
                            curve.startPtStretched = true;
                        } else {
                            Vector3 length = (vectArray[2].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX - vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX);
                            refDistOut = new ReferenceFloat(length.Length(), true);
                            curve.points.Add(new CubicPoint(vectArray[0].component.ar_VertexGeometryInfos[vectArray[0].vertexIndexInArray].vPos_XXX, vectArray[0]));
                        }

                        curve.points.Add(new CubicPoint(vectArray[1].component.ar_VertexGeometryInfos[vectArray[1].vertexIndexInArray].vPos_XXX, vectArray[1]));
                        curve.points.Add(new CubicPoint(vectArray[2].component.ar_VertexGeometryInfos[vectArray[2].vertexIndexInArray].vPos_XXX, vectArray[2]));

                        // When the start is stretched, vertA is the sliding vertex, since
                        // vectArray[0] equals vectArray[1] in that case.
                        vertA = vectArray[0];
                        vertB = vectArray[2];
                    }


                    // Segments must exist before tangents are computed, and lengths are measured
                    // last. UpdateLoopSlideCurve repeats the same three steps in this order.
                    curve.SetupSegments(false);

                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                    curve.ComputeSegmentLength(false);
                }
            }
        }
			// Null unless both slide edges were found.
			return curve;
		}


		/// <summary>
		/// Call this after the mesh moves so the curve follows its vertices. Each point re-reads
		/// its vertex's current position or its LoopSlideMidPoint's Value.
		/// </summary>
		public static void UpdateLoopSlideCurve(Curve curve)
		{
			foreach (CubicPoint cP in curve.points)
			{
				// Points with a null obj, or an obj of another type, keep their old positions.
				if (cP.obj != null)
				{
					if (cP.obj is Vertex)
					{
						Vertex v = (Vertex) cP.obj;
						cP.vPos = (v.component).ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
					}
					else if (cP.obj is LoopSlideMidPoint)
					{
						LoopSlideMidPoint lv = (LoopSlideMidPoint) cP.obj;
						cP.vPos = lv.Value;
					}
				}
			}

			// The rebuild matches the one at creation, so segments, tangents and lengths agree
			// with the new positions.
			curve.SetupSegments(false);

			CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
			curve.ComputeSegmentLength(false);
		}
		#endregion
	}
}
