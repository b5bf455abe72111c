using System;
using System.Collections;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    [Collection("GraphicWindow")]
    public class CurveTests
    {
        static readonly Vector3[] Points = { new Vector3(0, 0, 0), new Vector3(10, 5, 0), new Vector3(20, 0, 3) };

        /// <summary>A curve character with the points added one by one, as the spline creation tool adds them.</summary>
        static CurveCharacter NewCurve(Vector3[] points)
        {
            BaseGraphicWindow window = AnimationTests.NewWindow();
            CurveCharacter curve = new CurveCharacter(-1, -1, "", false, "Spline", "Curve", "", Guid.NewGuid().ToString(), false,
                null, null, window, true, false);
            Assert.True(curve.InitializeCharacter(window.device));
            foreach (Vector3 p in points)
            {
                int index;
                ArrayList modified;
                Assert.True(CurveCharacter.AddPoint(curve, 0, p, false, out index, out modified));
            }
            return curve;
        }

        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).Length() < 1e-3f, "expected " + expected + " got " + actual);
        }

        [Fact]
        public void CurveThroughThreePointsPassesThroughThem()
        {
            CurveCharacter curve = NewCurve(Points);

            Assert.Equal(2, curve.GetCurve(0).segments.Count);
            for (int i = 0; i < Points.Length; i++)
            {
                float position = CurveCharacter.GetPointInCurvePosition(curve, 0, i);
                Near(Points[i], curve.GetPoint(0, position, true));
            }
            // Longer than the two chords, but not by much for this gentle bend.
            float chords = (Points[1] - Points[0]).Length() + (Points[2] - Points[1]).Length();
            Assert.InRange(curve.ComputeLengthInWorldSpace(), chords, chords * 1.1f);
        }

        [Fact]
        public void ClosedCurveReturnsToItsStart()
        {
            CurveCharacter curve = NewCurve(Points);
            ArrayList modified;
            Assert.True(CurveCharacter.CloseSpline(curve, 0, out modified));

            Assert.Equal(3, curve.GetCurve(0).segments.Count);
            Near(Points[0], curve.GetPoint(0, 1f, true));
            Near(Points[2], curve.GetPoint(0, CurveCharacter.GetPointInCurvePosition(curve, 0, 2), true));
            // A closed curve takes no more points.
            int index;
            Assert.False(CurveCharacter.AddPoint(curve, 0, new Vector3(1, 1, 1), false, out index, out modified));
        }

        [Fact]
        public void KeyedCurveVertexIsHalfwayAtHalfTime()
        {
            CurveCharacter curve = NewCurve(new Vector3[0]);
            CurveCharacter.CurveCharacterAnimation action = (CurveCharacter.CurveCharacterAnimation)curve.boneAction;
            CurveCharacter.CurveAction curveAction = (CurveCharacter.CurveAction)action.curveActionObject.curveActions[0];
            Vector3[,] keys = { { new Vector3(0, 0, 0), new Vector3(0, 0, 0) }, { new Vector3(10, 0, 0), new Vector3(10, 10, 0) } };
            curveAction.curveVertexActions = new CurveCharacter.CurveVertexAction[2];
            for (int v = 0; v < 2; v++)
            {
                CurveCharacter.CurveVertexAction vertexAction = new CurveCharacter.CurveVertexAction(action);
                for (int k = 0; k < 2; k++)
                {
                    CurveCharacter.CurveVertexActionStep step = new CurveCharacter.CurveVertexActionStep(vertexAction, new CubicPoint(keys[v, k]));
                    step.timeScaleReading = 40 * k;
                    vertexAction.steps.Add(step);
                }
                curveAction.curveVertexActions[v] = vertexAction;
            }
            action.SortTime();

            curve.UpdateCharacter(20);
            Curve shape = curve.GetCurve(0);
            Assert.Equal(2, shape.points.Count);
            Near(new Vector3(10, 5, 0), ((CubicPoint)shape.points[1]).vPos);
            Near(new Vector3(10, 5, 0), curve.GetPoint(0, 1f, false));

            curve.UpdateCharacter(40);
            Near(new Vector3(10, 10, 0), ((CubicPoint)curve.GetCurve(0).points[1]).vPos);
        }
    }

    /// <summary>The spline tools' panels, through their buttons.</summary>
    [Collection("GraphicWindow")]
    public class SplineToolPanelTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public SplineToolPanelTests(DesignerFixture f) { this.f = f; }

        /// <summary>
        /// Spline Lathe (Simple) on a profile from the Y axis outwards, Apply: one closed round of
        /// the panel's spin segments about Y, the axis point shared (a fan of triangles), the
        /// profile's end a ring at its radius and height.
        /// </summary>
        [Fact]
        public void LatheSimpleApplySpinsTheSelectedSplineRoundTheAxis()
        {
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new ArrayList { new Vector3(0, 0, 0), new Vector3(20, 10, 0), new Vector3(10, 30, 0) }, false);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            int before = f.md.AllCharacters.Count;
            f.Click("mnuModelingSplineLatheSimple");
            CurveLatheSimpleCtrl panel = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl").curveLatheSimpleCtrl;
            panel.nudSpinSegs.Value = 8;
            panel.nudCurveSegs.Value = 4;
            System.Windows.Forms.Control apply = (System.Windows.Forms.Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[panel.cbxApply];
            StartInputTests.Key(apply, "OnKeyDown", System.Windows.Forms.Keys.Space);
            StartInputTests.Key(apply, "OnKeyUp", System.Windows.Forms.Keys.Space);

            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Component c = (Component)f.md.CharacterCurrent.components[0];
            Assert.Equal(new[] { 1 + 4 * 8, 8 + 3 * 8 }, new[] { c.totalNumVertexs, c.totalNumPolys });
            Assert.Equal(8, Meshes.OpenEdges(c));
            Meshes.AssertSound(c);
            int top = 0;
            foreach (BaseVertex v in c.ar_Vertexs)
            {
                Vector3 p = Meshes.Pos(v);
                if (Math.Abs(p.Y - 30) < 1e-3f)
                {
                    top++;
                    Assert.Equal(10f, new Vector2(p.X, p.Z).Length(), 3);
                }
            }
            Assert.Equal(8, top);
        }

        /// <summary>
        /// Spline Loft, P and a click on each of two closed line-list squares (side 10, then side 20, 40 apart
        /// along X), Return: the loft's end at the second square has that square's size, not the first's.
        /// </summary>
        [Fact]
        public void LoftThroughPickedSectionsGivesEachSectionItsOwnShape()
        {
            CharacterHolder[] squares = new CharacterHolder[2];
            for (int i = 0; i < 2; i++)
            {
                float h = 5 * (i + 1), x = 40 * i;
                squares[i] = CreateCurveOp.CreateCurveObject(f.md, new ArrayList { new Vector3(x, -h, -h), new Vector3(x, h, -h), new Vector3(x, h, h), new Vector3(x, -h, h) }, true, true);
            }
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList(squares), false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList(squares));
            int before = f.md.AllCharacters.Count;
            f.Click("mnuModelingSplineLoft");
            System.Windows.Forms.Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            StartInputTests.Click(view, new Vector2(5, 5));   // the view taken into use
            StartInputTests.Key(f.form, "OnKeyDown", System.Windows.Forms.Keys.P);
            for (int i = 0; i < 2; i++)   // a click on a point of each square's side z = h
                StartInputTests.Click(view, f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(40 * i, 1, 5 * (i + 1))));
            StartInputTests.Key(f.form, "OnKeyUp", System.Windows.Forms.Keys.P);
            StartInputTests.Key(f.form, "OnKeyDown", System.Windows.Forms.Keys.Return);
            StartInputTests.Key(f.form, "OnKeyUp", System.Windows.Forms.Keys.Return);
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            float farEnd = 0;
            foreach (BaseVertex v in ((Component)f.md.CharacterCurrent.components[0]).ar_Vertexs)
            {
                Vector3 p = Meshes.Pos(v);
                if (Math.Abs(p.X - 40) < 1e-3f) farEnd = Math.Max(farEnd, Math.Abs(p.Y));
            }
            Assert.Equal(10f, farEnd, 3);
        }

        /// <summary>Spline Lathe (Simple)'s keys, as Spline Loft's: Return applies the lathe, E leaves the tool.</summary>
        [Fact]
        public void LatheSimpleReturnAppliesAndELeaves()
        {
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new ArrayList { new Vector3(5, 0, 0), new Vector3(10, 10, 0) }, false);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            int before = f.md.AllCharacters.Count;
            f.Click("mnuModelingSplineLatheSimple");
            StartInputTests.Key(f.form, "OnKeyDown", System.Windows.Forms.Keys.Return);
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Assert.Null(f.md.CurrentOperation);

            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            f.Click("mnuModelingSplineLatheSimple");
            StartInputTests.Key(f.form, "OnKeyUp", System.Windows.Forms.Keys.E);
            Assert.Null(f.md.CurrentOperation);
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
        }

        /// <summary>Spline tool: points clicked over a box are the tool's alone; the box is not selected and the scene history gets no selection step.</summary>
        [Fact]
        public void SplineToolClicksOverABoxLeaveItUnselected()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            System.Windows.Forms.Control view = f.form.graphicWindow.selectedPresentTarget.renderTarget;
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
            f.Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            f.form.Render();
            f.Click("mnuCreateSpline");
            int steps = f.md.undoRedoManager.GetActionDiscriptions(true).Count;
            try
            {
                foreach (Vector2 q in new[] { p, p + new Vector2(5, 0), p + new Vector2(5, 5) })
                    StartInputTests.Click(view, q);
                Assert.DoesNotContain(box, f.md.AllSelectedCharacters.ToArray());
                Assert.Equal(steps, f.md.undoRedoManager.GetActionDiscriptions(true).Count);
            }
            finally
            {
                if (f.md.currentOperation != null) f.Click("mnuCreateSpline");
            }
        }

        /// <summary>
        /// The Spline Tools panel's Join Splines with both ends of an open square spline selected closes it
        /// into a loop whose sides bow out about alike, the closing side no more than the others.
        /// </summary>
        [Fact]
        public void JoinSplinesClosesASquareWithEachSideBowedAlike()
        {
            CurveCharacter cc = (CurveCharacter)SelectedSpline(new Vector3(0, 0, 0), new Vector3(40, 0, 0), new Vector3(40, 40, 0), new Vector3(0, 40, 0)).CharacterObject;
            Curve curve = cc.GetCurve(0);
            ((CubicPoint)curve.points[0]).selected = ((CubicPoint)curve.points[3]).selected = true;
            DockBarTests.Press(SplineTools.cbxJoinSplines);
            Assert.True(curve.isEnclosed);
            float least = float.MaxValue, most = 0;
            for (int i = 0; i < 4; i++)
            {
                float a = CurveCharacter.GetPointInCurvePosition(cc, 0, i), b = i == 3 ? 1f : CurveCharacter.GetPointInCurvePosition(cc, 0, i + 1);
                float bow = (cc.GetPoint(0, (a + b) / 2, true) - (cc.GetPoint(0, a, true) + cc.GetPoint(0, b, true)) / 2).Length();
                least = Math.Min(least, bow);
                most = Math.Max(most, bow);
            }
            Assert.InRange(most / least, 1f, 1.25f);
        }

        /// <summary>Spline Lathe (not Simple) from the menu, Return: the selected spline is lathed into a mesh.</summary>
        [Fact]
        public void SplineLatheReturnLathesTheSelectedSpline()
        {
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new ArrayList { new Vector3(5, 0, 0), new Vector3(10, 10, 0) }, false);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            int before = f.md.AllCharacters.Count;
            f.Click("mnuModelingSplineLathe");
            StartInputTests.Key(f.form, "OnKeyDown", System.Windows.Forms.Keys.Return);
            StartInputTests.Key(f.form, "OnKeyUp", System.Windows.Forms.Keys.Return);
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Assert.Null(f.md.CurrentOperation);
            Assert.True(((Component)f.md.CharacterCurrent.components[0]).totalNumPolys > 0);
        }
    

        /// <summary>The Spline Tools panel, its window opened from View > Windows first where it is closed.</summary>
        SplineToolsControl SplineTools
        {
            get
            {
                SplineToolsControl s = DesignerFixture.Field<SplineToolsControl>(f.form, "splineToolsControl");
                if (!s.Visible) f.Click("mnuSplineToolsWindow");
                return s;
            }
        }

        /// <summary>A new spline through the points, the only selected object.</summary>
        CharacterHolder SelectedSpline(params Vector3[] points)
        {
            CharacterHolder spline = CreateCurveOp.CreateCurveObject(f.md, new ArrayList(points), false);
            CharacterHolder.AddCharactersIntoDesigner(f.md, new ArrayList { spline }, false);
            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            return spline;
        }

        /// <summary>The Spline Tools panel's Copy Curve then Paste Curve: a spline with the copied points is added.</summary>
        [Fact]
        public void SplineToolsCopyThenPasteCurveAddsACopyOfTheSpline()
        {
            SelectedSpline(new Vector3(0, 0, 0), new Vector3(10, 5, 0), new Vector3(20, 0, 0));
            int before = f.md.AllCharacters.Count;
            SplineTools.btnSplinVertexCopy.PerformClick();
            SplineTools.btnSplinVertexPaste.PerformClick();
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Curve copy = (Curve)((CurveCharacter)((CharacterHolder)f.md.AllCharacters[before]).CharacterObject).curves[0];
            Assert.Equal(3, copy.points.Count);
        }

        /// <summary>
        /// The Spline Tools panel's Spline Chamfer with an amount and Apply cuts the selected corner into
        /// two points; Spline Extrude and a drag in the view make a mesh of the spline; Spline Tube opens the tube tool.
        /// </summary>
        [Fact]
        public void SplineToolsChamferExtrudeAndTubeWorkOnTheSelectedSpline()
        {
            CharacterHolder spline = SelectedSpline(new Vector3(0, 0, 0), new Vector3(20, 20, 0), new Vector3(40, 0, 0));
            Curve curve = (Curve)((CurveCharacter)spline.CharacterObject).curves[0];
            ((CubicPoint)curve.points[1]).selected = true;
            DockBarTests.Press(SplineTools.cbxSplineChamfer);
            VertexModControl v = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl");
            v.curveChamferCtrl.nudPtxPairExtrude.Value = 5;
            v.curveChamferCtrl.btnApply.PerformClick();
            Assert.Equal(4, curve.points.Count);

            int before = f.md.AllCharacters.Count;
            DockBarTests.Press(SplineTools.cbxSplineExtrude);
            Vector2 p = f.form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(20, 10, 0));
            StartInputTests.Drag(f.form.graphicWindow.selectedPresentTarget.renderTarget, p, p + new Vector2(0, -40));
            Assert.Equal(before + 1, f.md.AllCharacters.Count);
            Assert.True(((Component)f.md.CharacterCurrent.components[0]).totalNumPolys > 0);

            CurveTubeOp.SelectObjects(f.md, new ArrayList { spline });
            DockBarTests.Press(SplineTools.cbxSplineTube);
            Assert.Same(f.md.curveTubeOp, f.md.CurrentOperation);
            f.md.CloseCurrentOperation();
        }

        /// <summary>Spline Slide's Tube box: checked again after it was cleared, it shows the rotation spinner again.</summary>
        [Fact]
        public void SplineSlideTubeBoxShowsTheRotationSpinnerAgain()
        {
            SelectedSpline(new Vector3(0, 0, 0), new Vector3(10, 5, 0), new Vector3(20, 0, 0));
            VertexModControl v = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl");
            v.SwitchMode(true);
            try
            {
                DockBarTests.Press(v.cbxCurveSlide);
                CurveSlideCtrl panel = v.curveSlideCtrl;
                Assert.True(panel.Visible);
                panel.cbxTube.Checked = true;
                panel.cbxTube.Checked = false;
                Assert.False(panel.nudNumRotation.Visible);
                panel.cbxTube.Checked = true;
                Assert.True(panel.nudNumRotation.Visible);
            }
            finally
            {
                f.md.CloseCurrentOperation();
                v.SwitchMode(false);
            }
        }

        /// <summary>Spline Chamfer Apply with an amount past the neighbouring points: the new points take the neighbours' places, none is left doubled on one spot.</summary>
        [Fact]
        public void SplineChamferApplyPastTheNeighboursLeavesNoDoublePoints()
        {
            CharacterHolder spline = SelectedSpline(new Vector3(0, 0, 0), new Vector3(20, 20, 0), new Vector3(40, 0, 0));
            Curve curve = (Curve)((CurveCharacter)spline.CharacterObject).curves[0];
            ((CubicPoint)curve.points[1]).selected = true;
            DockBarTests.Press(SplineTools.cbxSplineChamfer);
            VertexModControl v = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl");
            v.curveChamferCtrl.nudPtxPairExtrude.Value = 50;
            v.curveChamferCtrl.btnApply.PerformClick();
            f.md.CloseCurrentOperation();
            Assert.Equal(2, curve.points.Count);
        }

        /// <summary>Line List on the Spline Tools window, then on the vertex panel's spline group: each toggles the selected spline's type, one "Toggle spline type" step.</summary>
        [Fact]
        public void LineListBoxesToggleTheSelectedSplineType()
        {
            CurveCharacter cc = (CurveCharacter)SelectedSpline(new Vector3(0, 0, 0), new Vector3(10, 5, 0), new Vector3(20, 0, 0)).CharacterObject;
            VertexModControl v = DesignerFixture.Field<VertexModControl>(f.form, "vertexModControl");
            bool was = cc.lineList;
            int steps = f.md.undoRedoManager.GetActionDiscriptions(true).Count;
            DockBarTests.Press(SplineTools.cbxSwitchCurveStyle);
            Assert.Equal(!was, cc.lineList);
            v.SwitchMode(true);     // the spline group, as the vertex path tools leave it with a spline current
            try { DockBarTests.Press(v.cbxSwitchCurveStyle); }
            finally { v.SwitchMode(false); }
            Assert.Equal(was, cc.lineList);
            ArrayList undo = f.md.undoRedoManager.GetActionDiscriptions(true);
            Assert.Equal(new object[] { "Toggle spline type", "Toggle spline type" }, undo.GetRange(0, undo.Count - steps).ToArray());
        }
    }
}
