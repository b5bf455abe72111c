using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The vertex colour tool. Paint mode: a drag paints the vertices under the panel's brush, the
    /// buttons paint the selected vertices with the chosen swatch colour, copy the colour of the first
    /// selected vertex, paste it, select the noise and bake the texture into the colours; Symmetry
    /// copies the colours of one side to the other; Curvature and AO work out per-vertex curvature and
    /// ambient occlusion (by the Embree ray casting) and colour the vertices by them. Each change of
    /// colours is one undo step.
    /// </summary>
    public class VertexColorOp : BaseModelingOperation
    {
        /// <summary>Colour taken by Copy, ARGB; null until something was copied.</summary>
        private object copiedColor;
        /// <summary>An undo key is open: a paint stroke or a slide of a colour map scale runs.</summary>
        private bool keyOpen;
        private bool painting;
        private bool painted;

        /// <summary>The radius, in pixels, of each of the panel's six brushes.</summary>
        private static readonly int[] brushRadii = { 8, 16, 32, 48, 80, 120 };

        private VertexColorCtrl Ctrl
        {
            get { return modelDesigner.mainForm.vertexModControl.vertexColorCtrl; }
        }

        public VertexColorOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxVertexColor, modelDesigner.mainForm.vertexModControl.vertexColorCtrl)
        {
            gbxSettings = Ctrl.gbxMain;
            Ctrl.setCustomColor = new VertexColorCtrl.SetCustomColor(this.SetCustomColor);
            Ctrl.paintSelectedVertices = delegate { PaintSelected(Ctrl.lblCustPaintColorSelected.BackColor.ToArgb(), "Paint vertex color"); };
            Ctrl.copy = new VertexColorCtrl.Copy(this.CopyColor);
            Ctrl.paste = delegate
            {
                if (copiedColor != null) PaintSelected((int)copiedColor, "Paste vertex color");
            };
            Ctrl.setCursor = delegate { graphicWindow.SetRenderTargetCursor(BrushCursor); };
            Ctrl.onColorChanged = delegate { graphicWindow.UpdateAllViews(); };
            Ctrl.selectByNoise = new VertexColorCtrl.SelectByNoise(this.SelectByNoise);
            Ctrl.bakeFromTexture = delegate { Recolor("Bake vertex color from texture", TextureColors, true); };
            Ctrl.btnSkinSymmetryLeftToRight.Click += delegate { Recolor("Vertex color symmetry", mesh => SymmetryColors(mesh, true), true); };
            Ctrl.btnSkinSymmetryRightToLeft.Click += delegate { Recolor("Vertex color symmetry", mesh => SymmetryColors(mesh, false), true); };
            Ctrl.btnToggleVertexColorRenderOption.Click += delegate { modelDesigner.mainForm.mnuEnableVertexColorRender.PerformClick(); };

            Ctrl.btnComputeVertexCurvature.Click += delegate { ComputeForSelected(ComputeCurvature); };
            Ctrl.btnSetColorByCurvature.Click += delegate { Recolor("Vertex curvature color", CurvatureColors, true); };
            Ctrl.curvatureModifierChanged = delegate { Recolor("Vertex curvature color", CurvatureColors, false); };
            Ctrl.curvatureModifierChangedOnSlideFinished = new VertexColorCtrl.CurvatureModifierChangedOnSlideFinished(this.CloseKey);
            Ctrl.priorCurvatureColorChanged = delegate { OpenKey("Vertex curvature color"); };
            Ctrl.onCurvatureColorChanged = delegate { Recolor("Vertex curvature color", CurvatureColors, true); };
            Ctrl.btnUpdateSettings_Curvature.Click += delegate { TakeCurvatureSettings(); };

            Ctrl.btnComputeVertexAO.Click += delegate { ComputeForSelected(ComputeAO); };
            Ctrl.btnSetColorByAO.Click += delegate { Recolor("Vertex AO color", AOColors, true); };
            Ctrl.btnSetCurrentColorToAO.Click += delegate { Recolor("Vertex AO color", CurrentColorsToAO, true); };
            Ctrl.aOModifierChanged = delegate { Recolor("Vertex AO color", AOColors, false); };
            Ctrl.aOModifierChangedOnSlideFinished = new VertexColorCtrl.AOModifierChangedOnSlideFinished(this.CloseKey);
            Ctrl.btnUpdateSettings_AO.Click += delegate { TakeAOSettings(); };
        }

        /// <summary>Paint mode locks the item selection (a drag paints); with Ctrl held it selects as usual.</summary>
        public override bool ItemSelectionOpLocked
        {
            get { return PaintMode || base.ItemSelectionOpLocked; }
        }

        private bool PaintMode
        {
            get { return Ctrl.rdbPaint.Checked && !modelDesigner.mainForm.Key_Ctrl_Down; }
        }

        /// <summary>The index of the panel's checked brush.</summary>
        private int BrushIndex
        {
            get
            {
                RadioButton[] brushes = { Ctrl.rdbPaintBrush0, Ctrl.rdbPaintBrush1, Ctrl.rdbPaintBrush2, Ctrl.rdbPaintBrush3, Ctrl.rdbPaintBrush4, Ctrl.rdbPaintBrush5 };
                return Math.Max(0, Array.FindIndex(brushes, r => r.Checked));
            }
        }

        private Cursor BrushCursor
        {
            get
            {
                Cursor[] cursors = { graphicWindow.circleCorsor_R8, graphicWindow.circleCorsor_R16, graphicWindow.circleCorsor_R32, graphicWindow.circleCorsor_R48, graphicWindow.circleCorsor_R80, graphicWindow.circleCorsor_R120 };
                return cursors[BrushIndex];
            }
        }

        /// <summary>Shows the colour dialog for a swatch; canceled when the dialog is not confirmed.</summary>
        private void SetCustomColor(Color originalColor, out bool canceled, out Color color)
        {
            MyColorDialog dialog = new MyColorDialog((BaseGraphicWindow)this.graphicWindow);
            dialog.Color = originalColor;
            dialog.FullOpen = true;
            canceled = dialog.ShowMyDialog() != DialogResult.OK;
            color = canceled ? originalColor : dialog.Color;
        }

        /// <summary>The selected vertices of a mesh.</summary>
        private static ArrayList SelectedVertices(Component mesh)
        {
            ArrayList verts = new ArrayList();
            foreach (Vertex v in mesh.ar_Vertexs)
            {
                if (v != null && v.weight == 1f) verts.Add(v);
            }
            return verts;
        }

        /// <summary>The vertices joined to v by an edge.</summary>
        private static ArrayList Neighbours(BaseVertex v)
        {
            ArrayList near = new ArrayList();
            foreach (BaseEdge e in BaseVertex.GetAllEdges(v))
            {
                near.Add(e.GetVertA() == v ? e.GetVertB() : e.GetVertA());
            }
            return near;
        }

        /// <summary>The vertex colours of a mesh, ARGB, by vertex index.</summary>
        private static int[] Colors(Component mesh)
        {
            int[] colors = new int[mesh.ar_Vertexs.Length];
            for (int i = 0; i < colors.Length; i++) colors[i] = mesh.ar_VertexGeometryInfos[i].vertexColor;
            return colors;
        }

        /// <summary>Whether values holds one value per vertex of the mesh.</summary>
        private static bool PerVertex(float[] values, Component mesh)
        {
            return values != null && values.Length == mesh.ar_Vertexs.Length;
        }

        private void OpenKey(string description)
        {
            if (keyOpen) return;
            modelDesigner.undoRedoManager.CreateTemperary(description, null, modelDesigner.AllSelectedEditableMeshes);
            keyOpen = true;
        }

        private void CloseKey()
        {
            if (!keyOpen) return;
            keyOpen = false;
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
        }

        /// <summary>
        /// Gives each selected mesh the colours colorsOf works out for it (null leaves the mesh as it
        /// is), as one undo step; a live change (a slide of a colour map scale) keeps the step open
        /// until CloseKey. When nothing changed, no step is made.
        /// </summary>
        private void Recolor(string description, Func<Component, int[]> colorsOf, bool closeKey)
        {
            if (modelDesigner.UIProcessBlocked) return;
            bool opened = !keyOpen;
            OpenKey(description);
            bool changed = false;
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes)
            {
                int[] colors = colorsOf(mesh);
                if (colors == null) continue;
                for (int i = 0; i < colors.Length; i++) mesh.ar_VertexGeometryInfos[i].vertexColor = colors[i];
                mesh.UpdateMesh();
                changed = true;
            }
            if (!changed && (opened || closeKey))
            {
                keyOpen = false;
                modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
            }
            else if (closeKey)
            {
                CloseKey();
            }
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Gives the selected vertices the colour argb, as one undo step.</summary>
        private void PaintSelected(int argb, string description)
        {
            Recolor(description, mesh =>
            {
                ArrayList verts = SelectedVertices(mesh);
                if (verts.Count == 0) return null;
                int[] colors = Colors(mesh);
                foreach (Vertex v in verts) colors[v.vertexIndexInArray] = argb;
                return colors;
            }, true);
        }

        /// <summary>Takes the colour of the first selected vertex and makes it the panel's current colour.</summary>
        private void CopyColor()
        {
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes)
            {
                ArrayList verts = SelectedVertices(mesh);
                if (verts.Count == 0) continue;
                int argb = mesh.ar_VertexGeometryInfos[((Vertex)verts[0]).vertexIndexInArray].vertexColor;
                copiedColor = argb;
                Ctrl.SetColor(Color.FromArgb(argb));
                return;
            }
        }

        #region Paint mode: the brush

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(sender, e);
            if (e.Button != MouseButtons.Left || !PaintMode || modelDesigner.UIProcessBlocked) return;
            if (Ctrl.cbxFindColor.Checked)
            {
                PickColor(e.X, e.Y);
                return;
            }
            OpenKey("Paint vertex color");
            painting = true;
            painted = false;
            PaintAt(e.X, e.Y);
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (PaintMode) graphicWindow.SetRenderTargetCursor(BrushCursor);
            if (painting && e.Button == MouseButtons.Left) PaintAt(e.X, e.Y);
            base.OnMouseMove(sender, e);
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (painting && e.Button == MouseButtons.Left)
            {
                painting = false;
                if (painted)
                {
                    CloseKey();
                }
                else
                {
                    keyOpen = false;
                    modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }
            }
            base.OnMouseUp(sender, e);
        }

        /// <summary>Paints the vertices under the brush at (x, y) towards the current colour by the paint weight.</summary>
        private void PaintAt(int x, int y)
        {
            int radius = brushRadii[BrushIndex];
            bool through = Ctrl.cbxPainthrough.Checked;
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes)
            {
                Vector3 paintPoint;
                bool hit;
                ArrayList verts, contained;
                mesh.FindPaintPoint(new Vector2(x, y), radius, through, out paintPoint, out hit, out verts);
                if (hit && verts.Count > 0 && mesh.PaintVertex(verts, paintPoint, new System.Drawing.Point(x, y), radius, true, false,
                    Ctrl.lblCustPaintColorSelected.BackColor, (float)Ctrl.nudVertexPaintIncreament.Value, -1, through, out contained))
                {
                    painted = true;
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Find colour: the colour of the vertex under the brush nearest its centre becomes the current colour.</summary>
        private void PickColor(int x, int y)
        {
            float best = float.MaxValue;
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes)
            {
                Vector3 paintPoint;
                bool hit;
                ArrayList verts;
                mesh.FindPaintPoint(new Vector2(x, y), brushRadii[BrushIndex], Ctrl.cbxPainthrough.Checked, out paintPoint, out hit, out verts);
                foreach (Vertex v in verts)
                {
                    float d = mesh.ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength;
                    if (d >= best) continue;
                    best = d;
                    Ctrl.SetColor(Color.FromArgb(mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor));
                }
            }
        }

        /// <summary>Selects the vertices of the selected meshes whose colour none of their neighbours has, as one undo step.</summary>
        private void SelectByNoise()
        {
            if (modelDesigner.UIProcessBlocked) return;
            modelDesigner.undoRedoManager.CreateTemperaryVertexSelectionKey();
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes)
            {
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    ArrayList near = Neighbours(v);
                    bool noise = near.Count > 0;
                    foreach (BaseVertex q in near)
                    {
                        if (mesh.ar_VertexGeometryInfos[q.vertexIndexInArray].vertexColor == mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor) noise = false;
                    }
                    Vertex.SetVertexWeight(v, noise ? 1f : 0f);
                }
                ((CharacterHolder)mesh.characterHolder).selectionChanged = true;
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Each vertex takes the colour of its material's texture at its texture coordinate.</summary>
        private int[] TextureColors(Component mesh)
        {
            int[] colors = Colors(mesh);
            bool baked = false;
            Hashtable bitmaps = new Hashtable();
            foreach (Vertex v in mesh.ar_Vertexs)
            {
                foreach (BasePolygon poly in BaseVertex.GetAllPolysFromEdges(v))
                {
                    SkinMaterial material = poly.skinMaterial;
                    string file = material == null ? null : material.fileNameOnMachine ?? material.fileNameOriginal;
                    if (file == null || !File.Exists(file)) continue;
                    if (bitmaps[file] == null) bitmaps[file] = new Bitmap(file);
                    Bitmap bitmap = (Bitmap)bitmaps[file];
                    VertexAttachingGroup uv = mesh.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0;
                    int px = (int)((uv.u - Math.Floor(uv.u)) * bitmap.Width), py = (int)((uv.v - Math.Floor(uv.v)) * bitmap.Height);
                    colors[v.vertexIndexInArray] = bitmap.GetPixel(Math.Min(px, bitmap.Width - 1), Math.Min(py, bitmap.Height - 1)).ToArgb();
                    baked = true;
                    break;
                }
            }
            foreach (Bitmap bitmap in bitmaps.Values) bitmap.Dispose();
            return baked ? colors : null;
        }

        #endregion

        #region Symmetry

        /// <summary>
        /// The colours with each vertex of the pink (positive) side taking the colour of its mirror
        /// vertex on the blue (negative) side, or the other way, about the panel's axis and offset;
        /// partners are matched within the panel's threshold (worked out from the mesh when none).
        /// </summary>
        private int[] SymmetryColors(Component mesh, bool blueToPink)
        {
            int axis = Ctrl.rdbSkinSymmetryX.Checked ? 0 : Ctrl.rdbSkinSymmetryY.Checked ? 1 : 2;
            float offset;
            float.TryParse(Ctrl.txtSkinSymmetryOffSet.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out offset);
            float threshold = Ctrl.nTxtThreshold.Value;
            ArrayList negative, positive, neutral;
            float used;
            SkinSymmetryOp.UpdateSkinSymmetryInfo_s(mesh, axis, offset, threshold > 0 ? threshold : 0.0001f, threshold <= 0, true,
                out negative, out positive, out neutral, out used);
            int[] colors = Colors(mesh);
            foreach (Vertex v in blueToPink ? positive : negative)
            {
                int partner = mesh.ar_VertexGeoSymmetryInfos[v.vertexIndexInArray].matchingSymmetricVertexIndex;
                if (partner != -1) colors[v.vertexIndexInArray] = colors[partner];
            }
            return colors;
        }

        #endregion

        #region Curvature and AO

        /// <summary>Runs compute on each selected mesh, showing the time it took.</summary>
        private void ComputeForSelected(Action<Component> compute)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Ctrl.StartTimeCounting();
            foreach (Component mesh in modelDesigner.AllSelectedEditableMeshes) compute(mesh);
            Ctrl.DisplayTime();
        }

        /// <summary>
        /// Each vertex's curvature, convex positive, into mesh.vertexCurvatures. Algorithm 1: the
        /// mean edge's rise over the tangent plane per mean edge length; Algorithm 2: the mean cosine
        /// of the edges to the normal. Each denoise iteration averages a value with its neighbours'.
        /// </summary>
        private void ComputeCurvature(Component mesh)
        {
            float[] curvatures = new float[mesh.ar_Vertexs.Length];
            foreach (BaseVertex v in mesh.ar_Vertexs)
            {
                Vector3 p = mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                Vector3 normal = BaseVertex.GetAverageNormal(v, false);
                float rise = 0, length = 0;
                int count = 0;
                foreach (BaseVertex q in Neighbours(v))
                {
                    Vector3 d = mesh.ar_VertexGeometryInfos[q.vertexIndexInArray].vPos_XXX - p;
                    if (d.Length() == 0) continue;
                    rise += Vector3.Dot(normal, Ctrl.rdbCurvAlgorithem1.Checked ? d : Vector3.Normalize(d));
                    length += d.Length();
                    count++;
                }
                if (count > 0) curvatures[v.vertexIndexInArray] = -rise / (Ctrl.rdbCurvAlgorithem1.Checked ? length : count);
            }
            for (int k = 0; k < (int)Ctrl.nudDenoiseIteration.Value; k++)
            {
                float[] smoothed = new float[curvatures.Length];
                foreach (BaseVertex v in mesh.ar_Vertexs)
                {
                    ArrayList near = Neighbours(v);
                    float sum = curvatures[v.vertexIndexInArray];
                    foreach (BaseVertex q in near) sum += curvatures[q.vertexIndexInArray];
                    smoothed[v.vertexIndexInArray] = sum / (near.Count + 1);
                }
                curvatures = smoothed;
            }
            mesh.vertexCurvatures = curvatures;
        }

        /// <summary>
        /// Each vertex's ambient occlusion into mesh.vertexAOs, 1 open and 0 covered: the share of
        /// rays over the half sphere round its normal, weighted by their cosine, that no visible mesh
        /// blocks, cast through the Embree scene on the panel's number of threads.
        /// </summary>
        private void ComputeAO(Component mesh)
        {
            Vector3[] directions = new Vector3[128];
            for (int i = 0; i < directions.Length; i++)
            {
                float y = 1 - (2 * i + 1f) / directions.Length, r = (float)Math.Sqrt(1 - y * y);
                directions[i] = new Vector3(r * (float)Math.Cos(i * 2.39996f), y, r * (float)Math.Sin(i * 2.39996f));
            }
            int n = mesh.ar_Vertexs.Length;
            Vector3[] points = new Vector3[n], normals = new Vector3[n];
            float lift = 0.001f * mesh.characterHolder.CharacterObject.ObjectRadius;
            foreach (BaseVertex v in mesh.ar_Vertexs)
            {
                normals[v.vertexIndexInArray] = My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(v, false), mesh.frame.CombinedTransformationMatrix));
                points[v.vertexIndexInArray] = BaseVertex.ComputeWorldPosition(v) + normals[v.vertexIndexInArray] * lift;
            }
            float[] aos = new float[n];
            using (Embree.Scene<EmbreeSample.Model> scene = VisibleMeshesScene())
            {
                Parallel.For(0, n, new ParallelOptions { MaxDegreeOfParallelism = Ctrl.NumThreads }, i =>
                {
                    EmbreeSample.Point origin = new EmbreeSample.Point(points[i].X, points[i].Y, points[i].Z);
                    float open = 0, all = 0;
                    foreach (Vector3 d in directions)
                    {
                        float w = Vector3.Dot(d, normals[i]);
                        if (w <= 0) continue;
                        all += w;
                        if (!scene.Occludes(new EmbreeSample.Ray(origin, new EmbreeSample.Vector(d.X, d.Y, d.Z)), 0, float.PositiveInfinity, 0)) open += w;
                    }
                    aos[i] = all > 0 ? open / all : 1;
                });
                foreach (EmbreeSample.Model model in scene) model.Dispose();
            }
            mesh.vertexAOs = aos;
        }

        /// <summary>An Embree scene of the visible meshes, placed where they stand.</summary>
        private Embree.Scene<EmbreeSample.Model> VisibleMeshesScene()
        {
            Embree.Scene<EmbreeSample.Model> scene = new Embree.Scene<EmbreeSample.Model>(Embree.RTC.device, Embree.SceneFlags.Static, Embree.TraversalFlags.Single);
            ArrayList models = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                if (!ch.isMeshObject || !ch.IsVisible) continue;
                foreach (Component c in ch.components)
                {
                    if (c.hidden || c.ar_Polys.Length == 0) continue;
                    float[] vertices;
                    int[] indices, facePolyIndices, faceInPolyIndices;
                    Util.RetrieveVerticesAndFaceIndices(c, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);
                    Matrix m = c.frame.CombinedTransformationMatrix;
                    EmbreeSample.Model model = new EmbreeSample.Model(c, Embree.RTC.device, m.M11, m.M12, m.M13, m.M21, m.M22, m.M23, m.M31, m.M32, m.M33, m.M41, m.M42, m.M43);
                    model.AddMesh(Embree.RTC.device, vertices, indices, facePolyIndices, faceInPolyIndices);
                    models.Add(model);
                }
            }
            EmbreeSample.Renderer.AddModels(models, scene);
            scene.Commit();
            return scene;
        }

        /// <summary>The curvature colour of vertex i by the mesh's curvature settings: flat blended towards convex or concave.</summary>
        private static Color CurvatureColor(Component mesh, int i)
        {
            float t = Math.Max(-1f, Math.Min(1f, mesh.vertexCurvatures[i] * mesh.vertexCurvatureMapScale));
            if (mesh.vertexCurvatureColorContrastEnabled) t = Math.Sign(t) * (float)Math.Sqrt(Math.Abs(t));
            Color towards = t >= 0 ? mesh.vertexCurvatureConvexColor : mesh.vertexCurvatureConcaveColor;
            return ColorOperator.Interpulate(mesh.vertexCurvatureFlatColor, ref towards, Math.Abs(t));
        }

        /// <summary>
        /// color darkened by the ambient occlusion of vertex i by the mesh's AO settings: the colour map
        /// scale weakens (up to 1) or strengthens (down to -1) the occlusion, Darker squares the shade.
        /// </summary>
        private static Color AOShaded(Color color, Component mesh, int i)
        {
            float shade = Math.Max(0f, Math.Min(1f, 1 - (1 - mesh.vertexAOs[i]) * (1 - mesh.vertexAOScale)));
            if (mesh.vertexAOColorDarker) shade *= shade;
            return Color.FromArgb(color.A, (int)(color.R * shade), (int)(color.G * shade), (int)(color.B * shade));
        }

        /// <summary>Set Color By Curvature: the panel's curvature settings go to the mesh, which is coloured by them.</summary>
        private int[] CurvatureColors(Component mesh)
        {
            if (!PerVertex(mesh.vertexCurvatures, mesh)) return null;
            mesh.vertexCurvatureMapScale = Ctrl.nTxtPairAngleRange.Value;
            mesh.vertexCurvatureColorContrastEnabled = Ctrl.cbxContrastEnabled.Checked;
            mesh.vertexCurvatureColorIncludeAO = Ctrl.cbxIncludeAO.Checked;
            mesh.vertexCurvatureFlatColor = Ctrl.lblFlatColor.BackColor;
            mesh.vertexCurvatureConvexColor = Ctrl.lblConvexColor.BackColor;
            mesh.vertexCurvatureConcaveColor = Ctrl.lblConcaveColor.BackColor;
            bool withAO = mesh.vertexCurvatureColorIncludeAO && PerVertex(mesh.vertexAOs, mesh);
            int[] colors = new int[mesh.ar_Vertexs.Length];
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = CurvatureColor(mesh, i);
                colors[i] = (withAO ? AOShaded(c, mesh, i) : c).ToArgb();
            }
            return colors;
        }

        /// <summary>The panel's AO settings go to the mesh; false when it has no AO values.</summary>
        private bool StoreAOSettings(Component mesh)
        {
            if (!PerVertex(mesh.vertexAOs, mesh)) return false;
            mesh.vertexAOScale = Ctrl.nTxtPairAORange.Value;
            mesh.vertexAOColorIncludeCurvature = Ctrl.cbxIncludeCurvatureColor.Checked;
            mesh.vertexAOColorDarker = Ctrl.cbxAODarker.Checked;
            return true;
        }

        /// <summary>Set Color By AO: white, or the curvature colour when mixed with it, shaded by the AO.</summary>
        private int[] AOColors(Component mesh)
        {
            if (!StoreAOSettings(mesh)) return null;
            bool withCurvature = mesh.vertexAOColorIncludeCurvature && PerVertex(mesh.vertexCurvatures, mesh);
            int[] colors = new int[mesh.ar_Vertexs.Length];
            for (int i = 0; i < colors.Length; i++) colors[i] = AOShaded(withCurvature ? CurvatureColor(mesh, i) : Color.White, mesh, i).ToArgb();
            return colors;
        }

        /// <summary>Set Current Color To AO: the present colours shaded by the AO.</summary>
        private int[] CurrentColorsToAO(Component mesh)
        {
            if (!StoreAOSettings(mesh)) return null;
            int[] colors = Colors(mesh);
            for (int i = 0; i < colors.Length; i++) colors[i] = AOShaded(Color.FromArgb(colors[i]), mesh, i).ToArgb();
            mesh.vertexColorIncludeAO = true;
            return colors;
        }

        private Component FirstSelectedMesh()
        {
            ArrayList meshes = modelDesigner.AllSelectedEditableMeshes;
            return meshes.Count > 0 ? (Component)meshes[0] : null;
        }

        /// <summary>The curvature settings of the first selected mesh come to the panel.</summary>
        private void TakeCurvatureSettings()
        {
            Component mesh = FirstSelectedMesh();
            if (mesh == null) return;
            Ctrl.nTxtPairAngleRange.Value = mesh.vertexCurvatureMapScale;
            Ctrl.cbxContrastEnabled.Checked = mesh.vertexCurvatureColorContrastEnabled;
            Ctrl.cbxIncludeAO.Checked = mesh.vertexCurvatureColorIncludeAO;
            Ctrl.lblFlatColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureFlatColor = mesh.vertexCurvatureFlatColor;
            Ctrl.lblConvexColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureConvexColor = mesh.vertexCurvatureConvexColor;
            Ctrl.lblConcaveColor.BackColor = AnimationDesignGraphicWindow.VertexCurvatureConcaveColor = mesh.vertexCurvatureConcaveColor;
        }

        /// <summary>The AO settings of the first selected mesh come to the panel.</summary>
        private void TakeAOSettings()
        {
            Component mesh = FirstSelectedMesh();
            if (mesh == null) return;
            Ctrl.nTxtPairAORange.Value = mesh.vertexAOScale;
            Ctrl.cbxIncludeCurvatureColor.Checked = mesh.vertexAOColorIncludeCurvature;
            Ctrl.cbxAODarker.Checked = mesh.vertexAOColorDarker;
        }

        #endregion
    }
}
