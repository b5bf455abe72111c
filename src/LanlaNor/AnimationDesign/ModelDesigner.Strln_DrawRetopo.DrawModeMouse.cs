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
            /// <summary>
            /// Viewport mouse events while the tool runs in Draw mode. A LMB drag draws a line
            /// through the cursor points; a LMB click starts a line, or adds its next point (the
            /// point following the cursor), and a click on its first point closes it; an RMB click
            /// ends the line, and a MMB click builds the mesh from the lines.
            /// </summary>
            public void OnMouseDown(MouseEventArgs e)
            {
                if (!DrawMeshControlUsed.Draw)
                {
                    return;
                }
                if (e.Button == MouseButtons.Left)
                {
                    capturedSplinePt = null;
                    capturedSplinePt_MousePt = new System.Drawing.Point(e.X, e.Y);
                    capturedSplinePt_MoveEnabled = false;
                    capturedSplinePtMoved = false;
                    if ((object)chCurve == null)
                    {
                        ReferenceVector3 pos = GetPoint(e.X, e.Y, false);
                        if ((object)pos == null)
                        {
                            return;
                        }
                        isInSplineMode = false;
                        chCurve = CreateACurveObject(false);
                        AddLinePoint(pos.v, false);
                        capturedSplinePt = (CubicPoint)((Curve)((CurveCharacter)chCurve.character).curves[0]).points[0];
                    }
                    else
                    {
                        CurveCharacter chc = (CurveCharacter)chCurve.character;
                        if ((object)underCursorSplinePt != null)
                        {
                            // a click on a point of the line grabs it (the first one closes the line)
                            CurveCharacter.DeleteTemperaryPoint(chc, 0, out _);
                            capturedSplinePt = underCursorSplinePt;
                        }
                        else
                        {
                            CurveCharacter.ConfirmTemperaryPoint(chc, 0);
                        }
                        CurveCharacter.SetupCurveSegment(chc, 0);
                    }
                }
            }

            public void OnMouseMove(MouseEventArgs e)
            {
                if (!DrawMeshControlUsed.Draw || (object)chCurve == null)
                {
                    // with no line being drawn, a hover highlights the line under the cursor (Delete and the line menu remove it)
                    if (DrawMeshControlUsed.Draw && e.Button == MouseButtons.None && !modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                    {
                        DetectUnderCursorLine(e);
                    }
                    return;
                }
                if (e.Button == MouseButtons.Left && !isInSplineMode && (object)capturedSplinePt != null &&
                    ((Curve)((CurveCharacter)chCurve.character).curves[0]).points.IndexOf(capturedSplinePt) == 0)
                {
                    // the drag from the first point draws the line
                    OnMouseMove_DrawCurve(e);
                    ArrayList es;
                    HandleCurveDrawMouseEventArgsInWait(null, out es);
                    if (es != null)
                    {
                        foreach (MouseEventArgs ev in es)
                        {
                            AddDrawnPoint(ev);
                        }
                    }
                }
                else if (e.Button == MouseButtons.None || e.Button == MouseButtons.Left)
                {
                    OnMouseMove_InSplineModeCore(e);
                }
            }

            public void OnMouseUp(MouseEventArgs e)
            {
                if (!DrawMeshControlUsed.Draw)
                {
                    return;
                }
                if (e.Button == MouseButtons.Middle)
                {
                    EndLine();
                    ConvertLinesToMesh();
                }
                else if (e.Button == MouseButtons.Right)
                {
                    EndLine();
                }
                else if (e.Button == MouseButtons.Left && (object)chCurve != null)
                {
                    Curve c0 = (Curve)((CurveCharacter)chCurve.character).curves[0];
                    if (!isInSplineMode && c0.points.Count > 1)
                    {
                        // a drawn stroke is a whole line
                        EndLine();
                    }
                    else
                    {
                        isInSplineMode = true;
                        OnMouseUp_InSplineMode(e);
                        if (c0.isEnclosed)
                        {
                            EndLine();
                        }
                    }
                    capturedSplinePt = null;
                }
            }

            /// <summary>Adds the drag point to the line when the cursor moved far enough from its last point.</summary>
            void AddDrawnPoint(MouseEventArgs e)
            {
                CurveCharacter chc = (CurveCharacter)chCurve.character;
                Curve c0 = (Curve)chc.curves[0];
                Vector3 vLast = Vector3.TransformCoordinate(((CubicPoint)c0.points[c0.points.Count - 1]).vPos, chc.GetCurveHoldingMatrix());
                ReferencePointF p = GetScreenPoint(vLast);
                if ((object)p != null && Math.Abs(p.X - e.X) + Math.Abs(p.Y - e.Y) < StreamLineTool.CursorMoveResolution)
                {
                    return;
                }
                ReferenceVector3 pos = GetPoint(e.X, e.Y, false, new ReferenceVector3(vLast));
                if ((object)pos != null)
                {
                    AddLinePoint(pos.v, false);
                }
            }

            void AddLinePoint(Vector3 v, bool isTemperaryPoint)
            {
                CurveCharacter chc = (CurveCharacter)chCurve.character;
                int idx;
                ArrayList modified;
                CurveCharacter.AddPoint(chc, 0, v, isTemperaryPoint, out idx, out modified);
                if (modelDesigner_sceneExplorerControl_RetopoModeEnabled && idx > -1)
                {
                    ((CubicPoint)((Curve)chc.curves[0]).points[idx]).refSnapNormal = GetReferenceSurfaceNormal(v);
                }
                CurveCharacter.SetupCurveSegment(chc, 0);
            }

            /// <summary>Ends the line being drawn: with two points or more it joins the lines (one undo step), else it is dropped.</summary>
            void EndLine()
            {
                if ((object)chCurve == null)
                {
                    return;
                }
                CurveCharacter chc = (CurveCharacter)chCurve.character;
                CurveCharacter.DeleteTemperaryPoint(chc, 0, out _);
                if (((Curve)chc.curves[0]).points.Count > 1)
                {
                    CurveCharacter.SetupCurveSegment(chc, 0);
                    undoRedoManager.AddLines(new ArrayList { chCurve }, "Draw line");
                    AddCurveObject(chCurve);
                }
                else
                {
                    DisposeCurveObject(chCurve);
                }
                chCurve = null;
                capturedSplinePt = null;
                underCursorSplinePt = null;
                isInSplineMode = false;
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }
    }
}
