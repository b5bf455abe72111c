/*
 * Derives the three symmetry flags (symmetryNone, symmetryCenter, symmetryPositive) that each
 * vertex keeps in its component's ar_VertexSymmetryInfos, indexed by vertexIndexInArray, and sizes
 * geometry for edge bridging. Each vertex is read as off-axis (symmetryNone), on center, or on the
 * positive or negative side, and the states of related vertices are combined. The edge-insertion
 * routines combine the two endpoints of an edge; one returns the result through out parameters,
 * the other writes it straight into the new vertex's entry. The new-vertex routines classify from
 * a source vertex, from neighbours across edges already attached, or from a polygon's vertices.
 * The bridging helpers turn connection and edge counts into vertex, edge and polygon totals and
 * reserve that space in a component.
 */
using SlimDX;
using System.Diagnostics;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// class Util
    /// supports various utility functions that are called from many places are in the AnimationDesign namespace
    /// for example SetInsertedVertexSymmetryInfo, which is useful while inserting new vertex onto edges
    /// </summary>
    public partial class Util
    {
        /// <summary>
        /// Classifies a vertex to be inserted on the edge between edgeVertA and edgeVertB from the
        /// two endpoint states, without touching any vertex; pos picks a side only when the
        /// endpoints lie on opposite sides. Both off-axis gives off-axis, both center gives center,
        /// and one side vertex paired with an off-axis or center vertex gives that side. Off-axis
        /// paired with center matches no branch and keeps the defaults.
        /// </summary>
        public static void SetInsertedVertexSymmetryInfo(LanlaNor.Vertex edgeVertA, LanlaNor.Vertex edgeVertB, float pos, out bool symmetryNone, out bool symmetryCenter, out bool symmetryPositive)
        {
            // Defaults are off-axis with no center and no positive flag, so a combination that
            // falls through to the assert still returns well-defined values.
            symmetryNone = true;
            symmetryCenter = false;
            symmetryPositive = false;
            // edgeVertA.edgeVertB are both off the symmetry axis
            if (edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone)
            {
                // Reassigns the defaults: an edge between two off-axis vertices yields an off-axis
                // vertex.
                symmetryNone = true;
                symmetryCenter = false;
            }
            // edgeVertA.edgeVertB are both on center  
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone && edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
            {
                // Both endpoints sit on the center, so the inserted vertex also lies on the
                // center.
                symmetryNone = false;
                symmetryCenter = true;
            }
            // edgeVertA.edgeVertB are both on the positive or negative symmetry side
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && !edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
            {
                // Both endpoints are on a side, so the new vertex is on a side too and only
                // symmetryPositive remains to be settled below.
                symmetryNone = false;
                symmetryCenter = false;
                if (edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive == edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive) // = both positive or both negative
                {
                    // Both endpoints share a side, so the new vertex takes that side whatever pos
                    // is.
                    symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
                }
                else
                {
                    // The endpoints lie on opposite sides, so pos chooses: below 0.499 takes A's
                    // side, above 0.501 takes B's side. For example, pos 0.25 with A positive and
                    // B negative gives positive, and pos 0.75 gives negative.
                    if (pos < 0.499f)
                    {
                        symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
                    }
                    else if (pos > 0.501f)
                    {
                        symmetryPositive = edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive;
                    }
                    else
                    {
                        // pos from 0.499 to 0.501 inclusive, such as exactly 0.5, is close enough
                        // to the midpoint of an edge that crosses the axis to be marked center.
                        symmetryNone = false;
                        symmetryCenter = true;
                    }
                }
            }
            //EdgeA = Center of neither
            // EdgeB = Has Sym pos, or pos is neutral
            else if ((edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone || edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter)
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
            {
                // A is off-axis or on center while B is on a side, so the new vertex inherits B's
                // side. Condition order matters: both-side edges were caught above, so here A is
                // never a side vertex.
                symmetryNone = false;
                symmetryCenter = false;
                symmetryPositive = edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive;
            }
            //EdgeB = Center of neither
            //EdgeA = Has Sym pos, or pos is neutral
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone 
                && !edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                && (edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone || edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
                )
            {
                // Mirror of the branch above: A is on a side and B is off-axis or on center, so
                // the new vertex inherits A's side.
                symmetryNone = false;
                symmetryCenter = false;
                symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
            }
            else
            {
                // Reached only when one endpoint is off-axis and the other is on center.
                // Debug.Assert stops only in debug builds; elsewhere the off-axis defaults are
                // returned.
                Debug.Assert(false); // need handling for all combination here
            }
        }

        /// <summary>
        /// Applies the same classification as SetInsertedVertexSymmetryInfo, but writes the flags
        /// directly into vertex's own entry in its component's array instead of returning them. The
        /// branches, the 0.499 and 0.501 thresholds and the off-axis-with-center fallthrough behave
        /// identically.
        /// </summary>
        public static void SetInsertedVertexSymmetryInfo_Original(LanlaNor.Vertex vertex, LanlaNor.Vertex edgeVertA, LanlaNor.Vertex edgeVertB, float pos)
        {
            // Only symmetryNone is preset here. If the assert branch is reached, the entry ends
            // off-axis while symmetryCenter and symmetryPositive keep whatever they held before.
            vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;

            // edgeVertA.edgeVertB are both off the symmetry axis
            if (edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone)
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
            }
            // edgeVertA.edgeVertB are both on center
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone && edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = true;
            }
            // edgeVertA.edgeVertB are both on the positive or negative symmetry side
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone && !edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                if (edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive == edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive) // = both positive or both negative
                {
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
                }
                else
                {
                    if (pos < 0.499f)
                    {
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
                    }
                    else if (pos > 0.501f)
                    {
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive;
                    }
                    else
                    {
                        // pos lies within 0.499 to 0.501 on an edge whose endpoints are on
                        // opposite sides, so the new vertex is marked center.
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = true;
                    }
                }
            } 
            //EdgeA = Center of neither
            // EdgeB = Has Sym pos, or pos is neutral
            else if ((edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone || edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter)
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone
                    && !edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter )
             {
                 vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                 vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                 vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryPositive;
            }
            //EdgeB = Center of neither
            //EdgeA = Has Sym pos, or pos is neutral
            else if (!edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryNone
                && !edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryCenter
                && (edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryNone || edgeVertB.component.ar_VertexSymmetryInfos[edgeVertB.vertexIndexInArray].symmetryCenter)
                )
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = edgeVertA.component.ar_VertexSymmetryInfos[edgeVertA.vertexIndexInArray].symmetryPositive;
            }
            else
            {
                Debug.Assert(false); // need handling for all combination here
            }
        }

        /// <summary>
        /// Classifies a new vertex from sourceVertex when that vertex is off-axis or on a side.
        /// When sourceVertex is null or on center, it classifies from the vertex's current
        /// neighbours instead, so the edges of vertex must already exist before this call; with no
        /// edges the vertex ends off-axis.
        /// </summary>
        public static void SetNewVertexSymmetryNatrue(LanlaNor.Vertex vertex, LanlaNor.Vertex sourceVertex)
        {
            // take the element from sourceVertex if sourceVertex is off center
            if (sourceVertex != null && sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryNone)
            {
                // An off-axis source makes the new vertex off-axis; symmetryPositive is also
                // cleared so no stale side remains.
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = false;
            }
            else if (sourceVertex != null 
                && ! sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryNone 
                && !sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryCenter )
            {
                // Only side sources reach here, so this copies symmetryNone and symmetryCenter as
                // false and carries over the source's side.
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryNone;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryCenter;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = sourceVertex.component.ar_VertexSymmetryInfos[sourceVertex.vertexIndexInArray].symmetryPositive;
            }
            else // they are all on center
            {
                // pos and neg record whether any neighbour lies on the positive or on the negative
                // side. Off-axis and center neighbours set neither.
                bool pos = false;
                bool neg = false;
                foreach (LanlaNor.Edge e in vertex.GetEdgeArray())
                {
                    // Takes the endpoint of e that is not vertex, that is, the neighbour across
                    // this edge.
                    LanlaNor.Vertex ve = (e.GetVertA() != vertex ? e.GetVertA() : e.GetVertB());
                    if (!ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryNone
                        && !ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryCenter)
                    {
                        if (ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryPositive)
                        {
                            pos = true;
                        }
                        else
                        {
                            neg = true;
                        }
                    }
                }
                // Neighbours on both sides mean the vertex bridges the axis, so it becomes center.
                // For example, one positive, one negative and one center neighbour give center.
                if (pos == true && neg == true)
                {
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = true;
                }
                else if (pos == true)
                {
                    // Only positive-side neighbours were seen, so the vertex joins the positive
                    // side.
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = true;
                }
                else if (neg == true)
                {
                    // Only negative-side neighbours were seen, so the vertex joins the negative
                    // side.
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = false;
                }
                else
                {
                    // No neighbour lies on a side, because all are off-axis or center or there are
                    // none, so the vertex is left off-axis; symmetryPositive keeps its prior
                    // value.
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                }
            }
        }

        /// <summary>
        /// Classifies a new vertex from the vertices of poly. It scans them once and places the
        /// vertex on a side only when every vertex is on center or on that one side, with at least
        /// one on the side; every other mix leaves it off-axis.
        /// </summary>
        public static void SetNewVertexSymmetryNatrue(LanlaNor.Vertex vertex, Polygon poly)
        {
            bool pos = false;
            bool neg = false;
            bool offAxis = false;
            foreach (LanlaNor.Vertex ve in poly.GetVertexArray())
            {
                // A single off-axis vertex decides the result, so the scan stops at the first one.
                if (ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryNone)
                {
                    offAxis = true;
                    break;
                }
                // Center vertices are skipped and do not count toward either side.
                if (!ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryCenter)
                {
                    if (ve.component.ar_VertexSymmetryInfos[ve.vertexIndexInArray].symmetryPositive)
                    {
                        pos = true;
                    }
                    else
                    {
                        neg = true;
                    }
                }
            }
            // Off-axis if any polygon vertex is off-axis, if both sides appear, or if no side
            // appears, for example a polygon made only of center vertices. A polygon with vertices
            // center, center and positive yields positive.
            if (offAxis || (pos && neg) || (!pos && !neg))
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
            }
            else if (pos == true)
            {
                // Only positive and center vertices were found, so the new vertex takes the
                // positive side.
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = true;
            }
            else if (neg == true)
            {
                // Only negative and center vertices were found, so the new vertex takes the
                // negative side.
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = false;
            }
            else
            {
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;
                vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = false;
            }
        }

        /// <summary>
        /// Computes the bridging totals and reserves them in c in one call, so the component has
        /// room before the bridge geometry is added.
        /// </summary>
        public static void AllocateNewGeometryInMemoryForEdgeBridging(Component c, int numConnections, int numEdges)
        {
            int numNewVerts;
            int numNewEdges;
            int numNewPolys;
            ComputeNewGeometryForEdgeBridging(numConnections, numEdges, out numNewVerts, out numNewEdges, out numNewPolys);
            c.AllocateNewGeometryInMemory(numNewVerts, numNewEdges, numNewPolys);
        }

        public static void ComputeNewGeometryForEdgeBridging(int numConnections, int numEdges, out int numNewVerts, out int numNewEdges, out int numNewPolys)
        {
            // here the total edges should include:
            // 1. edgeConnections
            // 2. inside edges of the grid mesh
            numNewVerts = numConnections * numEdges;
            // Each connection adds numEdges vertices, numEdges + 1 edges plus 2 * numEdges more,
            // and 2 * numEdges polygons. For example, 3 connections over 2 edges give 6 vertices,
            // 3*3 + 2*3*2 = 21 edges and 12 polygons. Zero in either count gives zero vertices and
            // polygons.
            numNewEdges = numConnections * (numEdges + 1) + 2 * numConnections * numEdges;
            numNewPolys = 2 * numConnections * numEdges;
        }

        /// <summary>
        /// Convenience overload that calls the full CreateAnEdgeBtwTwoEdges and discards its four
        /// extra created edges, returning only the two new vertices and the edge joining them.
        /// </summary>
        public static void CreateAnEdgeBtwTwoEdges(Component component, LanlaNor.Edge edgeA, float posA, LanlaNor.Edge edgeB, float posB, out LanlaNor.Vertex createdVertex1, out LanlaNor.Vertex createdVertex2, out LanlaNor.Edge createdEdge)
        {
            LanlaNor.Edge createdEdgeA, createdEdgeB, createdEdgeC, createdEdgeD;
            CreateAnEdgeBtwTwoEdges(component, edgeA, posA, edgeB, posB, out createdVertex1, out createdVertex2, out createdEdge, out createdEdgeA, out createdEdgeB, out createdEdgeC, out createdEdgeD);
        }
    }
}
