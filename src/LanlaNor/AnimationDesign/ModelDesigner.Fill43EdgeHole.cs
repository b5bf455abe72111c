using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Closes a hole of three or four border edges (holeVertices in loop order) with one
        /// polygon, wound against the polygon beside the first edge so it faces the same way.
        /// With createKey the fill is its own undo step.
        /// </summary>
        private bool Fill43EdgeHole(Component component, ArrayList holeEdges, ArrayList holeVertices, bool positiveSide, bool createKey)
        {
            ArrayList verts = new ArrayList(holeVertices);
            if (verts.Count == holeEdges.Count + 1 && verts[0] == verts[verts.Count - 1])
            {
                verts.RemoveAt(verts.Count - 1);
            }
            if (verts.Count < 3 || verts.Count > 4)
            {
                return false;
            }
            // The neighbour runs its border edge one way; the new polygon must run it the other way.
            Edge firstEdge = (Edge)holeEdges[0];
            BasePolygon neighbour = firstEdge.GetPolyA() != null ? firstEdge.GetPolyA() : firstEdge.GetPolyB();
            if (neighbour != null)
            {
                BaseVertex[] nVerts = BasePolygon.GetVertexArray(neighbour);
                int a = System.Array.IndexOf(nVerts, firstEdge.GetVertA());
                bool neighbourAToB = a >= 0 && nVerts[(a + 1) % nVerts.Length] == firstEdge.GetVertB();
                int ia = verts.IndexOf(firstEdge.GetVertA()), ib = verts.IndexOf(firstEdge.GetVertB());
                bool oursAToB = ia >= 0 && ib == (ia + 1) % verts.Count;
                if (neighbourAToB == oursAToB)
                {
                    verts.Reverse();
                }
            }
            CharacterHolder ch = component.characterHolder;
            if (createKey)
            {
                UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
                flags.vertexSymmetryInfoClearingSuppressed = this.IsSymmetryFlagOn;
                this.undoRedoManager.CreateTemperaryPolygonCreateKey("Fill hole", new ArrayList { ch }, new ArrayList { new ArrayList { component } }, new ArrayList { new ArrayList { new ArrayList() } }, flags);
            }
            Polygon created;
            Util.CreatePolygon(component, verts, null, out created);
            component.UpdateMesh();
            ch.modified = true;
            if (createKey)
            {
                this.undoRedoManager.ConfirmTemperaryKey();
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
            return created != null;
        }
    }
}
