/*
 * Subdivides a bridge unit's cross edge and joins the new vertices to those of the neighbouring
 * units. CreateDivisionVertices has to run on a unit and its neighbours before Connect, which
 * pairs division vertices by index. Connect skips a neighbour whose list is null or differs in
 * length, so units given different division counts stay unjoined.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        public partial class BridgeEdgeUnit
        {
            /// <summary>
            /// Splits the cross edge into numDivisions + 1 even pieces; divisionVertices holds the new
            /// vertices in order from the old border edge to the new one.
            /// </summary>
            public void CreateDivisionVertices(int numDivisions, int shapeStyle, float curveStrength)
            {
                // The list is reset before the early return, so Connect later sees an empty list
                // rather than vertices left from an earlier call.
                divisionVertices = new ArrayList();
                if (numDivisions < 1)
                {
                    return;
                }
                Component component = (Component)edge.component;
                BaseVertex vA = BaseEdge.GetVertA(edge);
                // If vertex A of the cross edge lies on the old border edge, the cross edge starts
                // at the old border edge.
                bool startsAtOld = vA == BaseEdge.GetVertA(edgeOld) || vA == BaseEdge.GetVertB(edgeOld);
                ArrayList positions = new ArrayList();
                for (int i = 1; i <= numDivisions; i++)
                {
                    // Fractions are evenly spaced and exclude both ends: numDivisions 3 gives
                    // 0.25, 0.5 and 0.75.
                    positions.Add((float)i / (numDivisions + 1));
                }
                ArrayList createdVertices, createdEdges;
                Util.InsertVerticesOnAnEdge(component, edge, positions, false, out createdVertices, out createdEdges);
                // Reversed when vertex A is not on the old border edge, so index 0 is nearest the
                // old edge in both orientations and matches index 0 on each neighbour.
                if (!startsAtOld)
                {
                    createdVertices.Reverse();
                }
                divisionVertices = createdVertices;
            }

            /// <summary>
            /// Joins each division vertex to the matching one of the neighbouring units across the
            /// polygon between them, splitting the bridge into rows.
            /// </summary>
            public void Connect()
            {
                foreach (BridgeEdgeUnit adj in new BridgeEdgeUnit[] { adjBridgeEdgeUnitA, adjBridgeEdgeUnitB })
                {
                    if (adj == null || divisionVertices == null || adj.divisionVertices == null || adj.divisionVertices.Count != divisionVertices.Count)
                    {
                        continue;
                    }
                    for (int i = 0; i < divisionVertices.Count; i++)
                    {
                        Vertex a = (Vertex)divisionVertices[i];
                        Vertex b = (Vertex)adj.divisionVertices[i];
                        // An existing edge between the pair is searched for first, so repeated
                        // calls or shared neighbours never add a duplicate edge.
                        bool connected = false;
                        foreach (BaseEdge e in BaseVertex.GetEdgeArray(a))
                        {
                            if (BaseEdge.GetVertA(e) == b || BaseEdge.GetVertB(e) == b)
                            {
                                connected = true;
                                break;
                            }
                        }
                        if (!connected)
                        {
                            Edge created;
                            Util.CreateAnEdgeBtwTwoVertices((Component)a.component, a, b, out created);
                        }
                    }
                }
            }
        }
    }
}
