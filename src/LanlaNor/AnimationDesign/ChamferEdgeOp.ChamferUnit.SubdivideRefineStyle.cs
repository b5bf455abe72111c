using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        private partial class ChamferUnit
        {
            /// <summary>
            /// Refine style: each internal edge (from its chamfer vertex, vertA, to a chamfer point)
            /// is divided into totalSegments segments by the chop-off style's ring connection. Each
            /// becomes a smooth control edge with its couple, its divide vertices (from the chamfer
            /// vertex out) go into edge_divideVerts_table, and those inside the offsetSegments outer
            /// rings are refit between the chamfer vertex and the last offset ring (UpdatePos2).
            /// No internal edges are grouped (arInternalEdges), so each counts on its own.
            /// Then Smooth shapes the profile: round, or flat for the Flat chamfer.
            /// </summary>
            public void SubdivideRefineStyle(int totalSegments, int offsetSegments)
            {
                ArrayList loopEdges = new ArrayList();
                foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                {
                    foreach (Edge e in vci.internalEdges)
                    {
                        loopEdges.Add(e);
                        vci.smoothControlInternalEdges.Add(e);
                        vci.smoothControlInternalEdgeVertAs.Add(e.GetVertA());
                        vci.smoothControlInternalEdgeVertBs.Add(e.GetVertB());
                        vci.adjEdgePairCouples.Add(new AdjEdgePairCouple(e));
                    }
                }
                this.internalLoopEdges = loopEdges;
                SubdivideChopOffStyle(totalSegments);

                foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                {
                    this.vertex_vertexSmoothInfo_table[vci.vertex] = new VertexSmoothInfo(vci.vertex);
                    vci.arInternalEdges = new ArrayList();
                    foreach (AdjEdgePairCouple couple in vci.adjEdgePairCouples)
                    {
                        this.vertex_vertexSmoothInfo_table[couple.vertB] = new VertexSmoothInfo(couple.vertB);
                        ArrayList divideVerts = new ArrayList();
                        ArrayList eivs = new ArrayList();
                        foreach (EdgeInsertVertex eiv in this.edgeInsertVerts)
                        {
                            if (eiv.edgeVertA == couple.vertA && eiv.edgeVertB == couple.vertB)
                            {
                                divideVerts.Add(eiv.vert);
                                eivs.Add(eiv);
                            }
                        }
                        this.edge_divideVerts_table[couple.edge] = divideVerts;
                        ArrayList chain = new ArrayList();
                        chain.Add(couple.vertA);
                        chain.AddRange(divideVerts);
                        chain.Add(couple.vertB);
                        EdgeInsertVertexInfo info = new EdgeInsertVertexInfo(couple.edge, (BaseVertex[])chain.ToArray(typeof(BaseVertex)));
                        info.SetSecondVertexArray((BaseVertex)chain[totalSegments - offsetSegments], couple.vertA);
                        for (int i = 0; i < eivs.Count; i++)
                        {
                            EdgeInsertVertex eiv = (EdgeInsertVertex)eivs[i];
                            this.vertex_vertexSmoothInfo_table[eiv.vert] = new VertexSmoothInfo((Vertex)eiv.vert);
                            eiv.offset = eivs.Count - i;
                            eiv.edgeInsertVertexInfo = info;
                            eiv.SetInfoOnSecondArray();
                        }
                    }
                }
                this.smoothOffsetSegments = offsetSegments;
                if (this.chamferEdgeOp.extrudeStyle || this.chamferEdgeOp.Rounded)
                    this.roundSegments = totalSegments;
                else
                {
                    this.flatSegments = totalSegments;
                    // A border vertex has one chamfer point, nothing to flatten towards: Flatten
                    // would average it onto that point. Without controls it stays, and its divide
                    // vertices keep their even places on the edge (UpdatePos).
                    foreach (VertexChamferInfo vci in this.vertexChamferInfoTable.Values)
                    {
                        if (vci.chamferPoints.Count < 2)
                        {
                            vci.adjEdgePairCouples.Clear();
                            vci.internalEdges.Clear();
                        }
                    }
                }
                Smooth(true);
            }
        }
    }
}
