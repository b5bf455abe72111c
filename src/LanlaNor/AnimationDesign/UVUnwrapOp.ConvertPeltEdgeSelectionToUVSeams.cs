using System;
using System.Collections;
using System.Windows.Forms;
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

        /// <summary>
        /// Builds the projection object of the checked mapping style (sphere, cylinder or box) with
        /// its own UVs; it is not added to the scene. The sizes are unit sizes, PoseMappingCharacter fits it.
        /// </summary>
        private CharacterHolder CreateCharacter()
        {
            UVUnwrapCtrl ctrl = this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl;
            Component component;
            ArrayList materials;
            string name;
            if (ctrl.cbxSphere.Checked)
            {
                CreateSphereOp.CreateComponentStatic(this.modelDesigner, false, 1f, 24, 12, 0, null, out component, out materials);
                name = "SphereMap";
            }
            else if (ctrl.cbxCylinder.Checked)
            {
                CreateCylinderOp.CreateComponentStatic(this.modelDesigner, false, false, false, 1f, 1f, 2f, 24, 1, 1, out component, out materials);
                name = "CylinderMap";
            }
            else
            {
                return this.modelDesigner.createBoxOp.Create(2f, 2f, 2f, 1, 1, 1, false);
            }
            return CharacterHolder.CreateCharacter(this.modelDesigner, name, component, null, materials, false, false, false);
        }

        /// <summary>
        /// Centres the mapping object on the selected polygons of the current component (all of them
        /// when none is selected) and scales it to their extent; a flat axis takes the largest extent.
        /// </summary>
        private void PoseMappingCharacter(CharacterHolder character)
        {
            if (character == null || this.uvUnwrapForm == null || !this.uvUnwrapForm.HasContents)
                return;
            Component c = this.uvUnwrapForm.ComponentCurrent;
            bool anySelected = false;
            foreach (Polygon poly in c.ar_Polys)
            {
                if (poly.selected)
                {
                    anySelected = true;
                    break;
                }
            }
            Vector3 min = new Vector3(float.MaxValue);
            Vector3 max = new Vector3(float.MinValue);
            foreach (Polygon poly in c.ar_Polys)
            {
                if (anySelected && !poly.selected)
                    continue;
                foreach (Vertex vertex in poly.GetVertexArray())
                {
                    Vector3 p = vertex.ComputeWorldPosition();
                    min = new Vector3(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
                    max = new Vector3(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
                }
            }
            if (min.X > max.X)
                return;
            Vector3 half = (max - min) * 0.5f;
            float largest = Math.Max(half.X, Math.Max(half.Y, half.Z));
            if (half.X <= 0f) half.X = largest;
            if (half.Y <= 0f) half.Y = largest;
            if (half.Z <= 0f) half.Z = largest;
            character.CharacterObject.Position = (min + max) * 0.5f;
            character.CharacterObject.VScale = half;
            character.CharacterObject.UpdateFrameMatrices();
        }

        /// <summary>
        /// Gives the selected polygons of the current component their own UV group. With
        /// planarMapping they are mapped flat into the 0..1 square as Planar Options say (all
        /// together, or each polygon alone with Individual); without it they keep their UVs and are
        /// only split from the unselected polygons.
        /// </summary>
        private bool MakeTextureGroup(string textureGroupName, bool planarMapping)
        {
            if (this.uvUnwrapForm == null || !this.uvUnwrapForm.HasContents || this.modelDesigner.UIProcessBlocked)
                return false;
            Component c = this.uvUnwrapForm.ComponentCurrent;
            ArrayList selectedPolys = new ArrayList();
            foreach (Polygon poly in c.ar_Polys)
            {
                if (poly.selected)
                    selectedPolys.Add(poly);
            }
            if (selectedPolys.Count == 0)
                return false;

            // Each vertex of the selection once, in component order.
            foreach (Vertex vertex in c.ar_Vertexs)
                vertex.generalFlag = false;
            foreach (Polygon poly in selectedPolys)
            {
                foreach (Vertex vertex in poly.GetVertexArray())
                    vertex.generalFlag = true;
            }
            ArrayList vertices = new ArrayList();
            foreach (Vertex vertex in c.ar_Vertexs)
            {
                if (vertex.generalFlag)
                    vertices.Add(vertex);
            }

            Cursor currentCursor = this.modelDesigner.mainForm.Cursor;
            this.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
            this.modelDesigner.undoRedoManager.CreateTemperaryTextureGroupKey(planarMapping ? "Planar map" : "Make texture group", c, selectedPolys);
            try
            {
                UVUnwrapCtrl ctrl = this.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl;
                if (planarMapping && ctrl.individualFacingMapping)
                {
                    // Individual: each polygon is mapped along its own facing into the square.
                    foreach (Polygon poly in selectedPolys)
                        PlanarMap(new ArrayList { poly }, new ArrayList(poly.GetVertexArray()), ctrl);
                }
                else if (planarMapping)
                    PlanarMap(selectedPolys, vertices, ctrl);
                else
                {
                    foreach (Vertex vertex in vertices)
                    {
                        ArrayList polysToUse = new ArrayList();
                        foreach (Polygon poly in vertex.GetAllPolysFromSmoothGroups())
                        {
                            if (selectedPolys.Contains(poly))
                                polysToUse.Add(poly);
                        }
                        if (polysToUse.Count > 0)
                            BuildPolyAttachingGroup(vertex, polysToUse, 0f, 0f, true);
                    }
                }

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
            this.modelDesigner.mainForm.Cursor = currentCursor;
            this.modelDesigner.graphicWindow.UpdateAllViews();
            this.uvUnwrapForm.BuildItems();
            UpdateItems();
            CollectTextureGroupingInfo();
            UpdateTextureGroupList(textureGroupName);
            return true;
        }

        /// <summary>
        /// Maps the polygons flat into the 0..1 square, repeated Tile U and Tile V times: along the
        /// X, Y or Z picked under Planar Options, the current view's direction (View), else their
        /// average facing, and along Z where the facings cancel out.
        /// </summary>
        private void PlanarMap(ArrayList polys, ArrayList vertices, UVUnwrapCtrl ctrl)
        {
            Vector3 normal = ctrl.xfacingMapping ? Vector3.UnitX : ctrl.yfacingMapping ? Vector3.UnitY : ctrl.zfacingMapping ? Vector3.UnitZ : Vector3.Zero;
            AbstractGraphicWindow.PresentTarget view = ctrl.viewfacingMapping ? this.modelDesigner.graphicWindow.selectedPresentTarget : null;
            if (view != null)
                normal = view.vEyePt - view.vEyeLookAtPt;
            if (normal == Vector3.Zero)
            {
                foreach (Polygon poly in polys)
                {
                    ArrayList pts = new ArrayList();
                    foreach (Vertex vertex in poly.GetVertexArray())
                        pts.Add(vertex.ComputeWorldPosition());
                    normal += BasePolygon.GetAverageNormalOfPoints(pts);
                }
                // Facings that cancel out (a closed selection such as a whole box) leave no
                // average; the map then projects along Z.
                if (normal.Length() < 0.001f * polys.Count)
                    normal = Vector3.UnitZ;
            }
            normal.Normalize();
            // The view keeps its own up direction, so the map stands as the view shows it.
            Vector3 up = view != null ? view.vEyeUp : Math.Abs(normal.Y) < 0.99f ? Vector3.UnitY : Vector3.UnitZ;
            Vector3 uAxis = Vector3.Normalize(Vector3.Cross(up, normal));
            Vector3 vAxis = Vector3.Cross(normal, uAxis);
            float minU = float.MaxValue, minV = float.MaxValue, maxU = float.MinValue, maxV = float.MinValue;
            foreach (Vertex vertex in vertices)
            {
                Vector3 p = vertex.ComputeWorldPosition();
                float pu = Vector3.Dot(p, uAxis), pv = Vector3.Dot(p, vAxis);
                minU = Math.Min(minU, pu); maxU = Math.Max(maxU, pu);
                minV = Math.Min(minV, pv); maxV = Math.Max(maxV, pv);
            }
            float size = Math.Max(maxU - minU, maxV - minV);
            if (size <= 0f)
                size = 1f;
            float tileU = (float)ctrl.nudTileU.Value, tileV = (float)ctrl.nudTileV.Value;

            foreach (Vertex vertex in vertices)
            {
                // Only the given polygons of the vertex's smooth groups take the new group.
                ArrayList polysToUse = new ArrayList();
                foreach (Polygon poly in vertex.GetAllPolysFromSmoothGroups())
                {
                    if (polys.Contains(poly))
                        polysToUse.Add(poly);
                }
                if (polysToUse.Count == 0)
                    continue;
                Vector3 p = vertex.ComputeWorldPosition();
                // Texture v runs downwards, so the upper side of the plane maps to v = 0.
                float u = (Vector3.Dot(p, uAxis) - minU) / size;
                float v = 1f - (Vector3.Dot(p, vAxis) - minV) / size;
                BuildPolyAttachingGroup(vertex, polysToUse, u * tileU, v * tileV);
            }
        }
    }
}
