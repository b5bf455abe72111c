using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            // The retopo variants of the draw-option help strings, swapped in by the constructor.
            // Their RTF text is not in the sources; left empty until it is supplied.
            string str_DRAW2 = "";
            string str_CUT2 = "";
            string str_TRANSFORM2 = "";
            string str_TWEAK2 = "";
            string str_EXTRUDE2 = "";
            string str_PATCH2 = "";
            string str_BRIDGE2 = "";
            string str_FILL2 = "";
            string str_MeshTweak2 = "";
            string str_MeshBrush2 = "";
            string str_MeshCut2 = "";

            /// <summary>Position (0..1) along the highlighted line under the cursor.</summary>
            float selectedCurveLength;

            // Spline drawing: the point under the cursor, the point grabbed by LMB and its drag state.
            CubicPoint underCursorSplinePt;
            CubicPoint capturedSplinePt;
            System.Drawing.Point capturedSplinePt_MousePt;
            bool capturedSplinePt_MoveEnabled;
            bool capturedSplinePtMoved;
            CubicPoint splineNewPt;
            ReferenceVector3 splineNewPtPos;
            Vector3 vSplineInsertPos;
            bool highlightedSplinePtIsolated;
            bool isInSplineMode;
            bool useAutomaticExtensionSplineDraw;
            MouseEventArgs curveDrawMouseEventArgsInWait;

            /// <summary>Point pairs of the patch border test lines.</summary>
            ArrayList testLinePts = new ArrayList();
            Patch patch;

            /// <summary>Several patches built into one mesh: the character the first one created.</summary>
            class PatchBundle
            {
                public CharacterHolder createdCharacter;
            }

            PatchBundle patchBundle;

            bool modelDesigner_sceneExplorerControl_RetopoModeEnabled
            {
                get { return modelDesigner.sceneExplorerControl.RetopoModeEnabled; }
            }

            /// <summary>An empty retopo line (one curve, not in the scene lists).</summary>
            CharacterHolder CreateACurveObject(bool lineList)
            {
                Curve curve = new Curve();
                curve.isRetopoLine = true;
                curve.isSelectedForAnimationDesign = true;
                curve.isCurveAutoNatralizing = false;
                CharacterHolder ch = CharacterHolder.CreateCharacter(this.modelDesigner, "Spline", null, curve, null, false, false, false);
                ch.character.UpdateFrameMatrices();
                CurveCharacter curveCh = (CurveCharacter)ch.character;
                curveCh.lineList = lineList;
                curveCh.isSelectedForAnimationDesign = true;
                curveCh.isForRetopo = true;
                return ch;
            }

            void DisposeCurveObject(CharacterHolder ch)
            {
                if (ch != null)
                    ch.Dispose();
            }

            void AddCurveObject(CharacterHolder ch)
            {
                if (!chCurves.Contains(ch))
                    chCurves.Add(ch);
            }

            /// <summary>Copies the points of src's curve into dst's curve at the same world positions.</summary>
            void CopyContents(CharacterHolder src, CharacterHolder dst)
            {
                CurveCharacter cs = (CurveCharacter)src.character;
                CurveCharacter cd = (CurveCharacter)dst.character;
                Curve s = (Curve)cs.curves[0];
                Curve d = (Curve)cd.curves[0];
                Matrix relation = cs.GetCurveHoldingMatrix() * Matrix.Invert(cd.GetCurveHoldingMatrix());
                ArrayList points = new ArrayList();
                foreach (CubicPoint p in s.points)
                {
                    CubicPoint q = p.Clone();
                    q.vPos = Vector3.TransformCoordinate(p.vPos, relation);
                    points.Add(q);
                }
                d.points = points;
                d.isEnclosed = s.isEnclosed;
                if (s.refColor != null)
                    d.refColor = new ReferenceInt(s.refColor.i);
                CurveCharacter.SetupCurveSegment(cd, 0);
            }

            /// <summary>True when both lines run through the same world points, in either direction.</summary>
            bool IsTwoLineIdentical(CharacterHolder a, CharacterHolder b)
            {
                if (a == null || b == null) return false;
                CurveCharacter ca = (CurveCharacter)a.character;
                CurveCharacter cb = (CurveCharacter)b.character;
                Curve la = (Curve)ca.curves[0];
                Curve lb = (Curve)cb.curves[0];
                int n = la.points.Count;
                if (n != lb.points.Count || la.isEnclosed != lb.isEnclosed) return false;
                Matrix ma = ca.GetCurveHoldingMatrix();
                Matrix mb = cb.GetCurveHoldingMatrix();
                bool forward = true, backward = true;
                for (int i = 0; i < n && (forward || backward); i++)
                {
                    Vector3 va = Vector3.TransformCoordinate(((CubicPoint)la.points[i]).vPos, ma);
                    if (forward && (va - Vector3.TransformCoordinate(((CubicPoint)lb.points[i]).vPos, mb)).Length() > My3DUtil.generalSnapRange)
                        forward = false;
                    if (backward && (va - Vector3.TransformCoordinate(((CubicPoint)lb.points[n - 1 - i]).vPos, mb)).Length() > My3DUtil.generalSnapRange)
                        backward = false;
                }
                return forward || backward;
            }

            /// <summary>Screen position of a world point; null when it lies outside the clipping planes.</summary>
            public ReferencePointF GetScreenPoint(Vector3 v)
            {
                var clerk = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk;
                if (!clerk.IsWorldPointBetweenClippingPlane(v))
                    return null;
                Vector2 p = clerk.GetScreenPtFromWorldSpacePt(v);
                return new ReferencePointF(p.X, p.Y);
            }

            /// <summary>The retopo reference surface point under the screen point, or null.</summary>
            public ReferenceVector3 GetRetopReferenceSurfacePoint(float x, float y)
            {
                return CreateCurveOp.GetRetopoSnapPoint(modelDesigner, x, y);
            }

            /// <summary>
            /// The 3D point for a screen point: on the reference surface in retopo mode, otherwise on
            /// the plane facing the view through refPt (the viewport plane when refPt is null).
            /// </summary>
            public ReferenceVector3 GetPoint(float x, float y, bool realTimeDetecting, ReferenceVector3 refPt = null)
            {
                if (modelDesigner_sceneExplorerControl_RetopoModeEnabled)
                    return GetRetopReferenceSurfacePoint(x, y);
                if (refPt == null)
                    return modelDesigner.GetViewportPlaneSnapPoint(x, y);
                AbstractGraphicWindow.PresentTarget prt = modelDesigner.graphicWindow.selectedPresentTarget;
                Vector3 vStart, vDir;
                prt.cursorClerk.GetCursorPtAndDirInWorldSpace(x, y, out vStart, out vDir);
                Vector3 planeNormal = My3DUtil.NormalizeVector3(prt.vEyeLookAtPt - prt.vEyePt);
                Vector3 vHit = Vector3.Zero;
                bool notParallel = false, contLength = false;
                My3DUtil.GetLineAndPlaneIntersetPoint(vStart, vDir, refPt.v, planeNormal, ref vHit, ref notParallel, ref contLength);
                return notParallel ? new ReferenceVector3(vHit) : null;
            }

            // Undo and redo of the drawn lines (this tool's records) and of the scene.
            void UndoLine()
            {
                undoRedoManager.Undo();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void RedoLine()
            {
                undoRedoManager.Redo();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void UndoScene()
            {
                modelDesigner.undoRedoManager.Undo();
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            void RedoScene()
            {
                modelDesigner.undoRedoManager.Redo();
                modelDesigner.graphicWindow.UpdateAllViews();
            }
        }
    }
}
