using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class Strln_DrawRetopo
        {
            private partial class EdgeDragUnit
            {
                /// <summary>
                /// One point of a dragged loop and the spline drawn from it: the spline starts at
                /// the loop vertex (vert) or, for a loop of drawn points, at finalPt, and ends at
                /// vEndPt. Point 0 of the spline is the anchor and is never moved; the points after
                /// it run evenly to the end. endPtVert is the vertex the end snapped onto, if any.
                /// </summary>
                public class VertexHolder
                {
                    public Vertex vert;
                    public FinalPoint finalPt;
                    public Vertex endPtVert;
                    public CharacterHolder chCurve;

                    public Vector3 vStartPt;
                    public Vector3 vEndPt;
                    /// <summary>The drag of this point, vEndPt - vStartPt.</summary>
                    public Vector3 vDir3;

                    /// <summary>The move of the loop, from its start frame to its end frame.</summary>
                    public Matrix endMatrix = Matrix.Identity;

                    /// <summary>Segments of the spline; it has one point more.</summary>
                    public int numSegments = 1;

                    public VertexHolder(Vertex vert, FinalPoint finalPt, CharacterHolder chCurve)
                    {
                        this.vert = vert;
                        this.finalPt = finalPt;
                        this.chCurve = chCurve;
                        if (finalPt != null && finalPt.refVPos != null)
                            this.vStartPt = finalPt.refVPos.v;
                        else if (vert != null)
                            this.vStartPt = BaseVertex.ComputeWorldPosition(vert);
                        this.vEndPt = this.vStartPt;
                    }

                    /// <summary>
                    /// Places the end: on the snap target when one is given, otherwise where the
                    /// loop's move takes the start; then redraws the spline.
                    /// </summary>
                    public void UpdateSpline(object bridgeObject, bool isFinal, ReferenceVector3 snapPt)
                    {
                        this.vEndPt = snapPt != null ? snapPt.v : Vector3.TransformCoordinate(this.vStartPt, this.endMatrix);
                        this.vDir3 = this.vEndPt - this.vStartPt;
                        if (isFinal && this.endPtVert != null)
                        {
                            this.vEndPt = BaseVertex.ComputeWorldPosition(this.endPtVert);
                            this.vDir3 = this.vEndPt - this.vStartPt;
                        }
                        this.ResetSpline();
                    }

                    /// <summary>
                    /// Redraws the spline straight from the start to the end, dropping any change
                    /// made to its points since.
                    /// </summary>
                    public void ResetSpline()
                    {
                        if (this.chCurve == null) return;
                        CurveCharacter cC = (CurveCharacter)this.chCurve.character;
                        Curve curve = (Curve)cC.curves[0];
                        Matrix toCurve = Matrix.Invert(cC.GetCurveHoldingMatrix());
                        Vector3 a = Vector3.TransformCoordinate(this.vStartPt, toCurve);
                        Vector3 b = Vector3.TransformCoordinate(this.vEndPt, toCurve);
                        int n = System.Math.Max(1, this.numSegments);
                        curve.points.Clear();
                        for (int i = 0; i <= n; i++)
                            curve.points.Add(new CubicPoint(Vector3.Lerp(a, b, (float)i / n)));
                        curve.isEnclosed = false;
                        cC.lineList = false;
                        CurveCharacter.SetupCurveSegment(cC, 0);
                    }
                }
            }
        }
    }
}
