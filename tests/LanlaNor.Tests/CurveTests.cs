using System;
using System.Collections;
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
}
