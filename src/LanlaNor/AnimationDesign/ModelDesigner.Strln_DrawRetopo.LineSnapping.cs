using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>Screen distance (pixels) within which the cursor picks a spline point.</summary>
            const float splinePointPickPixels = 8f;

            /// <summary>The point of a drawn or guide line that GetLineSnapPoint last snapped to; null when none.</summary>
            CubicPoint SnappedCubicPoint { get; set; }

            /// <summary>The point on the viewport plane under the screen point.</summary>
            ReferenceVector3 GetViewportPlaneSnapPoint(float x, float y)
            {
                return modelDesigner.GetViewportPlaneSnapPoint(x, y);
            }

            /// <summary>Finds the drawn line and the (unfrozen) guide line under the cursor.</summary>
            void DetectUnderCursorLine(MouseEventArgs e)
            {
                underCursorCharacter = FindLineUnderCursor(chCurves, e);
                underCursorGuideLine = guideLineFrozen ? null : FindLineUnderCursor(guideLines, e);
            }

            static CharacterHolder FindLineUnderCursor(ArrayList lines, MouseEventArgs e)
            {
                foreach (object o in lines)
                {
                    CharacterHolder ch = o as CharacterHolder;
                    float lengthFromStart;
                    if (ch != null && CurveCharacter.FindMouseOverPosition((CurveCharacter)ch.character, 0, new System.Drawing.Point(e.X, e.Y), out lengthFromStart))
                    {
                        return ch;
                    }
                }
                return null;
            }

            /// <summary>The spline point pt of curve c0 is within pick distance of the screen point (x, y).</summary>
            bool IsCubicPointUnderCursor(float x, float y, CurveCharacter chc, Curve c0, CubicPoint pt)
            {
                ReferencePointF p = GetScreenPoint(Vector3.TransformCoordinate(pt.vPos, chc.GetCurveHoldingMatrix()));
                if ((object)p == null)
                {
                    return false;
                }
                float dx = p.X - x, dy = p.Y - y;
                return dx * dx + dy * dy <= splinePointPickPixels * splinePointPickPixels;
            }

            /// <summary>
            /// With Shift held, keeps the cursor on the nearest 45-degree direction from basePt
            /// (found is then true and m the constrained point); otherwise m is the cursor.
            /// </summary>
            void GetConstraintPoint(Vector2 basePt, Vector2 cursorPt, out Vector2 m, out bool found)
            {
                m = cursorPt;
                found = false;
                Vector2 d = cursorPt - basePt;
                if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift || d.Length() == 0f)
                {
                    return;
                }
                double step = Math.PI / 4;
                double angle = Math.Round(Math.Atan2(d.Y, d.X) / step) * step;
                Vector2 dir = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
                m = basePt + Vector2.Dot(d, dir) * dir;
                found = true;
            }

            /// <summary>
            /// The world position of a drawn or guide line's point within pick distance of the
            /// screen point (sx, sy), also kept in SnappedCubicPoint; null when there is none.
            /// The preview point trailing the line being drawn is left out.
            /// </summary>
            ReferenceVector3 GetLineSnapPoint(float sx, float sy)
            {
                SnappedCubicPoint = null;
                ArrayList lines = new ArrayList(chCurves);
                lines.AddRange(guideLines);
                foreach (object o in lines)
                {
                    CharacterHolder ch = o as CharacterHolder;
                    if (ch == null)
                    {
                        continue;
                    }
                    CurveCharacter chc = (CurveCharacter)ch.character;
                    Curve c0 = (Curve)chc.curves[0];
                    for (int i = 0; i < c0.points.Count; i++)
                    {
                        if (ch == chCurve && c0.lastPointIsTemperary && i == c0.points.Count - 1)
                        {
                            break;
                        }
                        CubicPoint pt = (CubicPoint)c0.points[i];
                        if (IsCubicPointUnderCursor(sx, sy, chc, c0, pt))
                        {
                            SnappedCubicPoint = pt;
                            return new ReferenceVector3(Vector3.TransformCoordinate(pt.vPos, chc.GetCurveHoldingMatrix()));
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Puts a world point lying within snap range of the symmetry plane (of the mesh
            /// symmetry works on) onto the plane; returns the plane's axis, or -1 when not snapped.
            /// </summary>
            int SnapToSymmetryPlane(ref Vector3 v)
            {
                Component comp;
                int axis;
                GetSymmetryIndex(out comp, out axis);
                if (comp == null || axis < 0)
                {
                    return -1;
                }
                Matrix toWorld = comp.frame.CombinedTransformationMatrix;
                Vector3 local = Vector3.TransformCoordinate(v, Matrix.Invert(toWorld));
                float c = axis == 0 ? local.X : axis == 1 ? local.Y : local.Z;
                if (Math.Abs(c) > My3DUtil.generalSnapRange)
                {
                    return -1;
                }
                if (axis == 0) local.X = 0; else if (axis == 1) local.Y = 0; else local.Z = 0;
                v = Vector3.TransformCoordinate(local, toWorld);
                return axis;
            }

            /// <summary>
            /// The point counts as on the symmetry plane: a point snapped to a vertex when that
            /// vertex is a symmetry centre vertex, any other point when it lies within snap range
            /// of the plane.
            /// </summary>
            bool CubicPointSnappedToSymmetryPlane(CurveCharacter chc, CubicPoint pt)
            {
                Vertex v = pt.obj as Vertex;
                if (v != null)
                {
                    return v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter;
                }
                Vector3 w = Vector3.TransformCoordinate(pt.vPos, chc.GetCurveHoldingMatrix());
                return SnapToSymmetryPlane(ref w) > -1;
            }

            /// <summary>Records on point idx of the first curve what it snapped to, and whether that is a symmetry centre vertex.</summary>
            void AssignVertexSnapInfo(CurveCharacter chc, int idx, object snappingObject)
            {
                CubicPoint cp = (CubicPoint)((Curve)chc.curves[0]).points[idx];
                cp.obj = snappingObject;
                Vertex v = snappingObject as Vertex;
                cp.snappedToSymmetryCenter = v != null && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter;
            }

            /// <summary>Closes the open line ch, with an undo record when createRecord is set.</summary>
            void CloseLine(CharacterHolder ch, bool createRecord)
            {
                CurveCharacter cc = (CurveCharacter)ch.character;
                if (cc.IsEnclosed)
                {
                    return;
                }
                if (createRecord)
                {
                    undoRedoManager.CreateRecord("Close line");
                }
                ArrayList modified;
                CurveCharacter.CloseSpline(cc, 0, out modified);
                ClearHelperLines(ch);
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }
    }
}
