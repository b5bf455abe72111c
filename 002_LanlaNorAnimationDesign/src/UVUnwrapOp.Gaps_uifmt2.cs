using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>Opens the designer's main radial menu at the cursor (shift + right click in the UV window).</summary>
        public void FireUpRadialMenu()
        {
            if (this.modelDesigner.radialMenuManager != null)
                this.modelDesigner.radialMenuManager.ShortcutActivateMainRadialMenu(null);
        }

        /// <summary>
        /// Rebuilds the UV splits of the current component from its pelt edge flags: a vertex keeps
        /// one UV per polygon group between pelt edges, so cleared flags sew and set flags cut.
        /// Each vertex of sewVerticesA first takes the UV of its partner in sewVerticesB. When
        /// movedVertices is given, the undo step starts from positionsBefore and ends at
        /// positionsAfter (both in the order of movedVertices).
        /// </summary>
        private void ConvertPeltEdgeSelectionToUVSeams(ArrayList sewVerticesA, ArrayList sewVerticesB, ArrayList movedVertices,
            ArrayList positionsBefore, ArrayList positionsAfter, string undoName)
        {
            if (this.uvUnwrapForm == null || !this.uvUnwrapForm.HasContents)
                return;
            Component c = this.uvUnwrapForm.ComponentCurrent;
            bool hasMoves = movedVertices != null && positionsBefore != null && positionsAfter != null &&
                positionsBefore.Count == movedVertices.Count && positionsAfter.Count == movedVertices.Count;
            if (hasMoves)
                SetUVPositions(movedVertices, positionsBefore);
            this.modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey(undoName != null ? undoName : "Convert pelt lines to UV seams", c, c.ar_Polys);
            try
            {
                if (hasMoves)
                    SetUVPositions(movedVertices, positionsAfter);
                if (sewVerticesA != null && sewVerticesB != null)
                {
                    for (int i = 0; i < sewVerticesA.Count && i < sewVerticesB.Count; i++)
                    {
                        UVVertex a = (UVVertex)sewVerticesA[i];
                        UVVertex b = (UVVertex)sewVerticesB[i];
                        a.vagu = b.vagu;
                        a.vagv = b.vagv;
                    }
                }
                foreach (Vertex vertex in c.ar_Vertexs)
                    BuildPolyAttachingGroupMarkedUVSeam(vertex);

                ArrayList normals = c.RetrieveNormals();
                c.UpdateMesh();
                c.ApplyNormals(normals);
                this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                this.modelDesigner.undoRedoManager.RemoveRedundantData();
            }
            catch
            {
                this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
            }
            this.uvUnwrapForm.BuildItems();
            UpdateItems();
            this.modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Writes the UV positions (Vector2) onto the UV vertices, pairwise in list order.</summary>
        private static void SetUVPositions(ArrayList uvVertices, ArrayList positions)
        {
            for (int i = 0; i < uvVertices.Count; i++)
            {
                Vector2 position = (Vector2)positions[i];
                ((UVVertex)uvVertices[i]).vagu = position.X;
                ((UVVertex)uvVertices[i]).vagv = position.Y;
            }
        }
    }
}
