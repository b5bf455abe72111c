using System;
using System.Collections;
using System.Linq;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Modeling steps below the designer's commands (see Meshes.BareDesigner).</summary>
    public class ModelingTests
    {
        [Fact]
        public void ExtrudingTheTopFaceAddsFourClosedSideWalls()
        {
            Component c = Meshes.Cube();
            c.modelDesignerLocal = Meshes.BareDesigner();
            Polygon top = (Polygon)c.ar_Polys[3];

            // what ExtrudePolygonOp does per selection group before it moves the extruded vertices
            ArrayList groups = Util.BuildPolygonSelectionGroups(new ArrayList { top });
            ArrayList extruded, layers, bridges;
            Assert.True(Util.ConstructPolygonExtrude(true, c, groups, 1, false, false, out extruded, out layers, out bridges));

            Assert.Equal(new[] { 12, 20, 10 }, new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys });
            Assert.Equal(0, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            // the top face now stands on the four new vertices, which are the ones to move
            BaseVertex[] topVerts = BasePolygon.GetVertexArray(top);
            Assert.Equal(4, extruded.Count);
            foreach (BaseVertex v in topVerts)
            {
                Assert.Contains(v, extruded.ToArray());
                Assert.True(v.vertexIndexInArray >= 8);
                Assert.Equal(1f, Meshes.Pos(v).Y);
            }
        }

        [Fact]
        public void EdgeLoopAndRingOnATubePickTheWholeRound()
        {
            Vertex[,] v;
            Meshes.Tube(8, 2, out v);
            ModelDesigner md = Meshes.BareDesigner();

            ArrayList loop;
            md.CollectLoopEdges((Edge)BaseVertex.GetCommonEdge(v[1, 0], v[1, 1]), null, true, false, false, true, false, false, out loop);
            Assert.Equal(8, loop.Count);
            for (int i = 0; i < 8; i++) Assert.Contains(BaseVertex.GetCommonEdge(v[1, i], v[1, (i + 1) % 8]), loop.ToArray());

            ArrayList ring;
            md.CollectLoopEdges((Edge)BaseVertex.GetCommonEdge(v[0, 3], v[1, 3]), null, true, false, false, false, true, false, out ring);
            Assert.Equal(8, ring.Count);
            for (int i = 0; i < 8; i++) Assert.Contains(BaseVertex.GetCommonEdge(v[0, i], v[1, i]), ring.ToArray());

            // a vertical loop ends at the open borders: it crosses the middle ring only
            md.CollectLoopEdges((Edge)BaseVertex.GetCommonEdge(v[0, 3], v[1, 3]), null, true, false, false, true, false, false, out loop);
            Assert.Equal(2, loop.Count);

            ArrayList border;
            md.CollectOpenLoopEdges((Edge)BaseVertex.GetCommonEdge(v[2, 5], v[2, 6]), null, true, false, false, out border);
            Assert.Equal(8, border.Count);
            foreach (Edge e in border) Assert.True(Meshes.Pos(BaseEdge.GetVertA(e)).Y == 2f && Meshes.Pos(BaseEdge.GetVertB(e)).Y == 2f);
        }

        [Fact]
        public void PokingAFaceKeepsTheMeshClosed()
        {
            // the poke command's steps: a fan of triangles made over the face, then the face removed
            Component c = Meshes.Cube();
            Polygon face = (Polygon)c.ar_Polys[0];
            BaseVertex[] corners = BasePolygon.GetVertexArray(face);
            BaseVertex center = null;
            for (int i = 0; i < 4; i++)
            {
                Polygon tri;
                ArrayList made;
                Util.CreatePolygon(c, new ArrayList { corners[i], corners[(i + 1) % 4], center ?? (object)new Vector3(0, 0, -1) }, null, out tri, out made);
                if (made.Count > 0) center = (BaseVertex)made[0];
            }
            face.selected = true;
            Util.RemovePolygons(c, new ArrayList { face });
            c.TidyUpSubobjectArrays();

            Assert.Equal(new[] { 9, 16, 9 }, new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys });
            Assert.Equal(0, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            Assert.Equal(4, BaseVertex.GetEdgeArray(center).Length);
        }

        internal static float Volume(Component c)
        {
            float v = 0;
            foreach (BasePolygon p in c.ar_Polys)
            {
                if (p == null) continue;
                BaseVertex[] pv = BasePolygon.GetVertexArray(p);
                for (int i = 1; i + 1 < pv.Length; i++)
                    v += Vector3.Dot(Meshes.Pos(pv[0]), Vector3.Cross(Meshes.Pos(pv[i]), Meshes.Pos(pv[i + 1]))) / 6f;
            }
            return v;
        }

        [Fact]
        public void SubtractingAnOverlappingBoxCutsItsVolumeOut()
        {
            Component a = Meshes.Cube(), b = Meshes.Cube();
            foreach (BaseVertex x in b.ar_Vertexs) b.ar_VertexGeometryInfos[x.vertexIndexInArray].vPos_XXX += new Vector3(0.5f, 0.6f, 0.7f);
            Meshes.InHolder(a);
            Meshes.InHolder(b);

            // what BooleanOp runs for A - B
            Util.DoMeshBoolean(a, b, false, false, false, false, false, true, false, false, false, false, false, false, false, false);
            a.TidyUpSubobjectArrays();

            Assert.Equal(0, Meshes.OpenEdges(a));
            Meshes.AssertSound(a);
            Assert.Equal(8f - 1.5f * 1.4f * 1.3f, Volume(a), 3);
        }

        [Fact]
        public void WeldingTheEndsOfAnEdgeCollapsesIt()
        {
            Vertex[,] v;
            Component tube = Meshes.Tube(8, 2, out v);
            Vector3 target = Meshes.Pos(v[1, 1]);

            Assert.True(Util.Weld2Vertices(v[1, 0], v[1, 1], false, false, false, true, false, null));
            tube.TidyUpSubobjectArrays();

            Assert.Equal(new[] { 23, 39, 16 }, new[] { tube.totalNumVertexs, tube.totalNumEdges, tube.totalNumPolys });
            Assert.Equal(16, Meshes.OpenEdges(tube));
            Meshes.AssertSound(tube);
            GeometryTests.AssertNear(target, Meshes.Pos(v[1, 1]));
            Assert.Equal(6, BaseVertex.GetEdgeArray(v[1, 1]).Length);
        }

        [Fact]
        public void ExtrudingTwoJoinedFacesBuildsOneWallAroundThem()
        {
            Component c = Meshes.Cube();
            c.modelDesignerLocal = Meshes.BareDesigner();
            // top and +X side form one group: its border has six edges
            ArrayList groups = Util.BuildPolygonSelectionGroups(new ArrayList { c.ar_Polys[3], c.ar_Polys[5] });
            ArrayList extruded, layers, bridges;
            Assert.True(Util.ConstructPolygonExtrude(true, c, groups, 1, false, false, out extruded, out layers, out bridges));
            c.TidyUpSubobjectArrays();

            Assert.Equal(new[] { 14, 24, 12 }, new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys });
            Assert.Equal(6, extruded.Count);
            Assert.Equal(0, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
        }

        /// <summary>
        /// An edge of B whose one end met a corner of A holds that meeting; it is already done for
        /// that end on an edge of A from the corner, but not for B's other end, which may still lie on it.
        /// </summary>
        [Fact]
        public void ABooleanMeetingAtAnEdgeEndCountsOnlyForItsOwnPartner()
        {
            Component a = Meshes.Cube(), b = Meshes.Cube();
            Vertex a0 = (Vertex)a.ar_Vertexs[0], a1 = (Vertex)a.ar_Vertexs[1], b0 = (Vertex)b.ar_Vertexs[0], b1 = (Vertex)b.ar_Vertexs[1];
            FaceEdge edgeA = new FaceEdge { vertA = a0, vertB = a1 }, edgeB = new FaceEdge { vertA = b0, vertB = b1 };
            // the pair a vertex-to-vertex meeting leaves on B's edge: the point at A's corner, partnered with B's end
            ModelDesigner.FaceCutPoint atB = new ModelDesigner.FaceCutPoint(edgeB, null) { vertex = b0 };
            ModelDesigner.FaceCutPoint atA = new ModelDesigner.FaceCutPoint(edgeB, null) { vertex = a0, cutPtOnBooleanObject = atB };
            atB.cutPtOnBooleanObject = atA;
            edgeB.cutPoints_Add(atA);

            Assert.True(edgeB.CheckCutPoint(b0, edgeA, null, 1));
            Assert.False(edgeB.CheckCutPoint(b1, edgeA, null, 1));
        }

        /// <summary>A new bone hierarchy without one of a vertex's two bones (skinned 1:3) leaves the vertex wholly on the other bone.</summary>
        [Fact]
        public void NewRootFrameWithoutOneOfAVertexsTwoBonesLeavesItWhollyOnTheOther()
        {
            CharacterHolder ch = Meshes.InHolder(Meshes.Cube());
            Component c = (Component)ch.components[0];
            Character withoutBone = ch.CharacterObject.Clone();
            FrameDerived bone;
            string name;
            CharacterHolder.CreateNewFrame(ch, "", Vector3.Zero, false, out bone, out name);
            ((MeshContainerDerived)c.frame.MeshContainer).SetFrames(new[] { c.frame, ch.CharacterObject.GetFrame(bone.Name) });
            c.ar_VertexSkinInfos[0].blendingFrameIndices = new[] { 0, 1 };
            c.ar_VertexSkinInfos[0].blendingWeights = new[] { 0.25f, 0.75f };

            ch.AssignNewRootFrame(withoutBone.frameRoot);
            Assert.Equal(new[] { 0 }, c.ar_VertexSkinInfos[0].blendingFrameIndices);
            Assert.Equal(new[] { 1f }, c.ar_VertexSkinInfos[0].blendingWeights);
        }
    }

    /// <summary>Draw Mesh's convert button and the light tool's arrows, through the designer's buttons, menu items and viewport mouse.</summary>
    [Collection("GraphicWindow")]
    public class DrawMeshAndLightToolTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public DrawMeshAndLightToolTests(DesignerFixture f) { this.f = f; }

        /// <summary>Each click of Convert Lines To Mesh builds a mesh of the lines drawn since the last one (the lines used are taken out).</summary>
        [Fact]
        public void ConvertLinesToMeshWorksOnEveryClick()
        {
            System.Windows.Forms.Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            f.md.ClearSelection(true);
            int before = f.md.AllCharacters.Count;
            f.Click("mnuDrawMesh");
            try
            {
                for (int n = 0; n < 2; n++)
                {
                    foreach (Vector2 dir in new[] { new Vector2(1, 0), new Vector2(0, 1) })
                        for (int i = -1; i <= 1; i++)
                        {
                            Vector2 s = p + new Vector2(300 * n, 0) + new Vector2(dir.Y, dir.X) * (60 * i) - dir * 100;
                            ModelingCommandTests.Mouse(view, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, s.X, s.Y);
                            for (int k = 1; k <= 20; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", System.Windows.Forms.MouseButtons.Left, s.X + dir.X * 10 * k, s.Y + dir.Y * 10 * k);
                            ModelingCommandTests.Mouse(view, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, s.X + dir.X * 200, s.Y + dir.Y * 200);
                        }
                    f.md.streamLineEngine.drawMeshControl.btnConvertLinesToMesh.PerformClick();
                    Assert.Equal(before + n + 1, f.md.AllCharacters.Count);
                    Assert.Equal(4, ((Component)f.md.CharacterCurrent.components[0]).totalNumPolys);   // this grid's 2x2 only
                }
            }
            finally
            {
                f.md.streamLineEngine.drawMeshControl.mnuDeleteAll.PerformClick();
                f.md.streamLineEngine.ExitBasicStreamLineTool();
            }
        }

        /// <summary>
        /// View > Light Options > Light Tool On, a drag on light 0's arrow in the viewport turns the
        /// light as that viewport holds it (its lights follow its camera), and File > Save User
        /// Settings keeps the new direction (LightViewportAttachDir of the viewport).
        /// </summary>
        [Fact]
        public void DraggingALightArrowTurnsTheLightAndTheSaveKeepsIt()
        {
            AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)f.form.graphicWindow;
            AbstractGraphicWindow.PresentTarget target = window.selectedPresentTarget;
            // the tool reads its arrow from the program's folder (Media beside LanlaNor.exe), here the test host's
            string arrow = System.IO.Path.Combine(AbstractGraphicWindow.ApplicationFolderPath, "Media", "Character", "Mis", "lightArrow.x");
            bool copied = !System.IO.File.Exists(arrow);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(arrow));
            if (copied) System.IO.File.Copy(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ModelingTests).Assembly.Location), "Media", "Character", "Mis", "lightArrow.x"), arrow);
            f.Click("mnuLightToolOn");
            try
            {
                f.form.Render();
                Vector3 before = Vector3.Normalize(target.lightsViewportAttachingInfo.refDir0);
                // a point a third along light 0's arrow as drawn (10 units long from its base on the circle)
                Matrix m = DesignerFixture.Field<Matrix>(DesignerFixture.Field<ArrayList>(window.lightManager, "lights")[0], "matrix");
                Vector2 p = target.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(m.M41 + 3 * m.M11, m.M42 + 3 * m.M12, m.M43 + 3 * m.M13));
                System.Windows.Forms.Application.DoEvents();   // the pointer's own moves first, as they come before a user's
                ModelingCommandTests.Mouse(target.renderTarget, "OnMouseMove", System.Windows.Forms.MouseButtons.None, p.X, p.Y);
                ModelingCommandTests.Mouse(target.renderTarget, "OnMouseDown", System.Windows.Forms.MouseButtons.Left, p.X, p.Y);
                for (int k = 1; k <= 10; k++)
                {
                    ModelingCommandTests.Mouse(target.renderTarget, "OnMouseMove", System.Windows.Forms.MouseButtons.Left, p.X + 5 * k, p.Y);
                    f.form.Render();   // the arrow is moved from where it was last drawn
                }
                ModelingCommandTests.Mouse(target.renderTarget, "OnMouseUp", System.Windows.Forms.MouseButtons.Left, p.X + 50, p.Y);
                Vector3 after = target.lightsViewportAttachingInfo.refDir0;
                Assert.True(Vector3.Dot(before, Vector3.Normalize(after)) < 0.99f, before + " -> " + after);
                using (new Modal(System.Windows.Forms.DialogResult.OK)) f.Click("mnuSaveUserSettings");
                System.Data.DataSet saved = new System.Data.DataSet();
                using (System.IO.FileStream fs = System.IO.File.OpenRead(AnimationDesignGraphicWindow.GetPreferenceFileName())) saved.ReadXml(fs, System.Data.XmlReadMode.ReadSchema);
                string n = target.index + "0";
                System.Data.DataRow row = System.Linq.Enumerable.Single(System.Linq.Enumerable.Cast<System.Data.DataTable>(saved.Tables), t => t.Columns.Contains("LightViewportAttachDirX" + n)).Rows[0];
                Assert.Equal(after, new Vector3((float)row["LightViewportAttachDirX" + n], (float)row["LightViewportAttachDiry" + n], (float)row["LightViewportAttachDirz" + n]));
            }
            finally
            {
                f.Click("mnuLightToolOn");
                if (copied) System.IO.File.Delete(arrow);
            }
        }
    }

    /// <summary>Edge mode's Visual Tools > Extrude, through its panel's buttons.</summary>
    [Collection("GraphicWindow")]
    public class EdgeExtrudePanelTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public EdgeExtrudePanelTests(DesignerFixture f) { this.f = f; }

        static float MaxX(Component c)
        {
            float x = float.MinValue;
            foreach (BaseVertex v in c.ar_Vertexs) if (v != null) x = Math.Max(x, Meshes.Pos(v).X);
            return x;
        }

        /// <summary>
        /// With all edges of a plane selected, Apply raises a wall on the open border by the panel's
        /// amount; Preview builds another and its form's Apply keeps it.
        /// </summary>
        [Fact]
        public void ApplyAndPreviewExtrudeTheOpenBorder()
        {
            f.Click("mnuCreatePlane");
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            Component c = (Component)f.md.CharacterCurrent.components[0];
            int border = Meshes.OpenEdges(c);
            float width = MaxX(c);
            int[] before = { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys };
            f.Click("mnuSetEdgeMode");
            f.Click("mnuSelectAll");
            f.Click("mnuEdgeExtrude");
            ExtrudeEdgeCtrl panel = DesignerFixture.Field<EdgeModControl>(f.form, "edgeModControl").extrudeEdgeCtrl;
            panel.nudPtxPairExtrude.Value = 5;
            try
            {
                panel.btnExtrude.PerformClick();
                c = (Component)f.md.CharacterCurrent.components[0];
                Assert.Equal(new[] { before[0] + border, before[1] + 2 * border, before[2] + border }, new[] { c.totalNumVertexs, c.totalNumEdges, c.totalNumPolys });
                Assert.Equal(border, Meshes.OpenEdges(c));
                Meshes.AssertSound(c);
                Assert.Equal(width + 5, MaxX(c), 3);

                f.Click("mnuSelectAll");   // the new border
                panel.btnPreview.PerformClick();
                System.Windows.Forms.Form preview = DesignerFixture.Field<System.Windows.Forms.Form>(f.md.extrudeEdgeOp, "extrudPreviewForm");
                foreach (System.Windows.Forms.Control b in preview.Controls)
                    if (b.Text == "Apply") ((System.Windows.Forms.Button)b).PerformClick();
                c = (Component)f.md.CharacterCurrent.components[0];
                Assert.Equal(before[2] + 2 * border, c.totalNumPolys);
            }
            finally
            {
                f.Click("mnuEdgeExtrude");
            }
        }
    }

    /// <summary>Geometry > Common Commands n Tools > Shell, through its panel.</summary>
    [Collection("GraphicWindow")]
    public class ShellPanelTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public ShellPanelTests(DesignerFixture f) { this.f = f; }

        ComponentShellCtrl Panel { get { return DesignerFixture.Field<ComponentModControl>(f.form, "componentModControl").componentShellCtrl; } }

        Component Current { get { return (Component)f.md.CharacterCurrent.components[0]; } }

        /// <summary>A new menu box or plane, alone selected, in the given element mode.</summary>
        Component New(string item, ModelDesigner.ObjectMode mode)
        {
            f.Click(item);
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.md.CharacterCurrent.Selected = true;
            f.md.SetObjectMode(mode);
            return Current;
        }

        /// <summary>Opens Shell, sets its panel, presses Create and closes the tool; the panel's boxes are set back.</summary>
        void Create(float thickness, System.Windows.Forms.CheckBox tick)
        {
            f.Click("mnuMeshShell");
            try
            {
                Panel.Thickness = thickness;
                if (tick != null) tick.Checked = true;
                DeformToolTests.Press(DesignerFixture.Field<System.Windows.Forms.Button>(Panel, "btnCreate"));
            }
            finally
            {
                if (tick != null) tick.Checked = false;
                f.Click("mnuMeshShell");
            }
        }

        /// <summary>The box's top alone, shelled 10, is split off as a closed slab (walls where it met the sides); the sides keep their rim open.</summary>
        [Fact]
        public void ShellingTheTopOfABoxClosesItWithWallsWhereItMetTheSides()
        {
            Component c = New("mnuCreateBox", ModelDesigner.ObjectMode.polygon);
            ArrayList top = new ArrayList();
            foreach (Polygon p in c.ar_Polys) if (Array.TrueForAll(BasePolygon.GetVertexArray(p), v => Meshes.Pos(v).Y == 50f)) top.Add(p);
            c.MergePolygonSelection(top, ModelDesigner.SelectionOperator.replace);
            Create(10, null);
            c = Current;
            Assert.Equal(new[] { 16, 11 }, new[] { c.totalNumVertexs, c.totalNumPolys });
            Assert.Equal(4, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            foreach (BaseEdge e in c.ar_Edges)
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null) Assert.Equal(50f, Meshes.Pos(BaseEdge.GetVertA(e)).Y);
            Assert.Equal(new[] { -50f, 40f, 50f }, c.ar_Vertexs.Where(v => v != null).Select(v => Meshes.Pos(v).Y).Distinct().OrderBy(y => y));
        }

        /// <summary>Opening Shell (in mesh mode) greys the soft selection boxes, which the panel offers in vertex, edge and polygon mode only.</summary>
        [Fact]
        public void OpeningShellGreysSoftSelectionOutsideElementModes()
        {
            New("mnuCreateBox", ModelDesigner.ObjectMode.vertex);
            f.Click("mnuMeshShell");
            bool offered = Panel.cbxUseSoftSelectionA.Enabled;
            f.Click("mnuMeshShell");
            Assert.False(offered);
        }

        /// <summary>With Use material Alpha B, the copy layer moves by the thickness times its polygons' material alpha.</summary>
        [Fact]
        public void TheCopyLayerTakesTheMaterialAlpha()
        {
            Component c = New("mnuCreatePlane", ModelDesigner.ObjectMode.body);
            float y = Meshes.Pos(c.ar_Vertexs[0]).Y;
            Color4 was = c.ar_Polys[0].skinMaterial.material.Diffuse;
            foreach (Polygon p in c.ar_Polys) p.skinMaterial.material.Diffuse = new Color4(0.5f, 1f, 1f, 1f);
            try
            {
                Create(2, Panel.cbxUseMaterialB);
            }
            finally
            {
                foreach (Polygon p in c.ar_Polys) p.skinMaterial.material.Diffuse = was;
            }
            Assert.Equal(new[] { y - 1f, y }, Current.ar_Vertexs.Where(v => v != null).Select(v => (float)Math.Round(Meshes.Pos(v).Y, 3)).Distinct().OrderBy(h => h));
        }

        /// <summary>A closed box shelled deeper than its half size: the turned-over inner layer is merged into one point and welded away when overlapping fixing is on.</summary>
        [Fact]
        public void OverlappingFixingMergesTheTurnedOverInnerLayer()
        {
            New("mnuCreateBox", ModelDesigner.ObjectMode.body);
            Panel.AllowClosedMesh = true;
            try
            {
                Create(60, Panel.cbxOverlapFixingEnabled);
            }
            finally
            {
                Panel.AllowClosedMesh = false;
            }
            Component c = Current;
            Assert.Equal(new[] { 8, 6 }, new[] { c.totalNumVertexs, c.totalNumPolys });
        }
    }
}
