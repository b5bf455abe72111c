/*
 * Points the selected viewport in two ways. The align commands take a point and a direction from
 * the highlighted or first selected element, a guide line or the manipulator, and all pass them to
 * AlignViewAlongDirection, which keeps the eye's current distance. The camera commands use
 * graphicWindow.cameraTable, keyed by viewport index, to attach a viewport to a camera object in
 * cameraCharacters, or to detach it. AddCamera builds a camera that copies the current view and
 * adds it through OnInfoAddCharacterHolder as one undoable step.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region aligning the view

        /// <summary>
        /// Turns the selected viewport to look at pt along -dir (the eye on the dir side of pt),
        /// keeping its eye distance.
        /// </summary>
        private void AlignViewAlongDirection(Vector3 pt, Vector3 dir)
        {
            // A zero direction gives nothing to look along, so the view is left unchanged.
            if (dir == Vector3.Zero)
            {
                return;
            }
            dir = My3DUtil.NormalizeVector3(dir);
            AbstractGraphicWindow.PresentTarget prt = graphicWindow.selectedPresentTarget;
            // The eye stays as far from the target as before. For example, an eye at (0,0,10)
            // looking at the origin gives distance 10; with pt (2,0,0) and dir (0,1,0), the new
            // eye is (2,10,0).
            float distance = (prt.vEyePt - prt.vEyeLookAtPt).Length();
            Vector3 eye = pt + dir * distance;
            prt.CalculateViewMatrix(eye, pt, AbstractGraphicWindow.CursorClerk.GetEyeUpVector(prt, eye, pt, prt.vEyeUp, prt.vFixedEyeUp, prt.vFixedEyeUp));
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The vertex the view tools work on: the highlighted one, else the first selected one.</summary>
        private Vertex GetViewTargetVertex()
        {
            // The element under the cursor wins over the selection. Without one, the first match
            // in mesh and array order is used.
            if (streamLineEngine.HighlightedVertex != null)
            {
                return streamLineEngine.HighlightedVertex;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    // Only a vertex whose weight is exactly 1 counts as selected here; vertices
                    // with a partial weight are passed over.
                    if (v != null && v.weight == 1f) return v;
                }
            }
            return null;
        }

        private Edge GetViewTargetEdge()
        {
            if (streamLineEngine.HighlightedEdge != null)
            {
                return streamLineEngine.HighlightedEdge;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected) return e;
                }
            }
            return null;
        }

        private Polygon GetViewTargetPolygon()
        {
            if (streamLineEngine.HighlightedPoly != null)
            {
                return streamLineEngine.HighlightedPoly;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p != null && p.selected) return p;
                }
            }
            return null;
        }

        private static Vector3 ToWorldNormal(BaseComponent component, Vector3 normal)
        {
            // TransformNormal drops the frame's translation. Normalizing undoes any length change
            // that the frame's scaling causes.
            return My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, component.frame.CombinedTransformationMatrix));
        }

        public void AlignViewAlongVertexNormal()
        {
            Vertex v = GetViewTargetVertex();
            if (v == null)
            {
                return;
            }
            // The area-based normals of every polygon around the vertex are summed, so larger
            // polygons pull the direction more.
            Vector3 normal = Vector3.Zero;
            foreach (BasePolygon p in BaseVertex.GetAllPolysFromEdges(v))
            {
                normal += BasePolygon.GetPolygonNormalBaseOnArea(p);
            }
            AlignViewAlongDirection(BaseVertex.ComputeWorldPosition(v), ToWorldNormal(v.component, normal));
        }

        public void AlignViewAlongEdgeNormal()
        {
            Edge e = GetViewTargetEdge();
            if (e == null)
            {
                return;
            }
            // The view target is the midpoint of the edge in world space.
            Vector3 center = (BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(e)) + BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(e))) * 0.5f;
            AlignViewAlongDirection(center, ToWorldNormal(e.component, BaseEdge.GetNormal(e)));
        }

        public void AlignViewAlongPolyNormal()
        {
            Polygon p = GetViewTargetPolygon();
            if (p == null)
            {
                return;
            }
            // The polygon centre is in the component's local space, so the frame matrix moves it
            // into world space, the same space the eye uses.
            Vector3 center = Vector3.TransformCoordinate(BasePolygon.GetPolygonCenter(p), p.component.frame.CombinedTransformationMatrix);
            AlignViewAlongDirection(center, ToWorldNormal(p.component, BasePolygon.GetPolygonNormalBaseOnArea(p)));
        }

        /// <summary>Along the normal of the element of the current mode.</summary>
        public void AlignViewAlongSubobjectNormal()
        {
            if (currentObjectMode == ObjectMode.vertex)
            {
                AlignViewAlongVertexNormal();
            }
            else if (currentObjectMode == ObjectMode.edge)
            {
                AlignViewAlongEdgeNormal();
            }
            else
            {
                AlignViewAlongPolyNormal();
            }
        }

        /// <summary>Looks along the edge, from its end A side toward end B.</summary>
        public void AlignViewAlongEdge()
        {
            Edge e = GetViewTargetEdge();
            if (e == null)
            {
                return;
            }
            Vector3 a = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(e));
            Vector3 b = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(e));
            // The direction a - b puts the eye on the A side. For example, with a=(0,0,0) and
            // b=(0,0,4), dir becomes (0,0,-1) and the target is (0,0,2), so the eye sits at
            // negative Z and looks toward B.
            AlignViewAlongDirection((a + b) * 0.5f, a - b);
        }

        /// <summary>Looks along the guide line under the cursor, at the point of it under the cursor.</summary>
        public void AlignViewToAlongGuideLine()
        {
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget.cursorClerk;
            // The first guide line under the cursor, in character and line order, is used. If no
            // line is hit, the view does not change.
            foreach (CharacterHolder ch in AllCharacters)
            {
                foreach (GuidLine gl in ch.guidLines)
                {
                    Vector3 pt;
                    if (GuidLine.IsUnderCursor(gl, clerk.xCurrent, clerk.yCurrent, out pt))
                    {
                        // The guide line's end points are stored in object space, so the
                        // character's ObjectMatrix places them in the world before the direction
                        // is taken.
                        Vector3 a = Vector3.TransformCoordinate(gl.vPtA, ch.character.ObjectMatrix);
                        Vector3 b = Vector3.TransformCoordinate(gl.vPtB, ch.character.ObjectMatrix);
                        AlignViewAlongDirection(pt, a - b);
                        return;
                    }
                }
            }
        }

        /// <summary>Looks along an axis of the manipulator (0 X, 1 Y, 2 Z) at its centre.</summary>
        public void AlignViewToAlongManipulator(int axisIndex)
        {
            // In the row-vector layout of SlimDX, rows 1 to 3 of MatTransform are the
            // manipulator's axes and row 4 is its position. The axis may be scaled, which is
            // harmless because AlignViewAlongDirection normalizes it.
            Matrix m = transformManager.MatTransform;
            Vector3 axis = axisIndex == 0 ? new Vector3(m.M11, m.M12, m.M13) : axisIndex == 1 ? new Vector3(m.M21, m.M22, m.M23) : new Vector3(m.M31, m.M32, m.M33);
            AlignViewAlongDirection(new Vector3(m.M41, m.M42, m.M43), axis);
        }

        #endregion

        #region viewport cameras

        /// <summary>
        /// Attaches the viewport prt to the camera object with the hash code, or detaches it when
        /// that camera is attached already or no camera is given (-1).
        /// </summary>
        public void AttachOrDetachCamera(int prt, int cameraHashCode)
        {
            Character attached = (Character)graphicWindow.cameraTable[prt];
            // Cameras are matched by hash code, so asking for the camera that is already attached
            // toggles it off.
            if (cameraHashCode == -1 || (attached != null && attached.GetHashCode() == cameraHashCode))
            {
                graphicWindow.cameraTable[prt] = null;
            }
            else
            {
                // If no camera object has the hash code, the table entry stays as it was, but the
                // views are still redrawn.
                foreach (CharacterHolder ch in cameraCharacters)
                {
                    if (ch.character != null && ch.character.GetHashCode() == cameraHashCode)
                    {
                        graphicWindow.cameraTable[prt] = ch.character;
                        break;
                    }
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The selected viewport is detached from its camera, or attached to the selected camera object.</summary>
        public void AttachOrDetachCamera()
        {
            int prt = graphicWindow.SelectedPresentTargetIndex;
            // This acts as a toggle: an attached viewport is always detached first, and only a
            // detached one takes the current camera object.
            if (graphicWindow.IsCameraAttached(prt))
            {
                AttachOrDetachCamera(prt, -1);
            }
            else if (characterCurrent != null && characterCurrent.IsCameraObject && characterCurrent.character != null)
            {
                AttachOrDetachCamera(prt, characterCurrent.character.GetHashCode());
            }
        }

        /// <summary>Attaches the selected viewport to the next (step 1) or previous (step -1) camera object.</summary>
        private void CycleCamera(int step)
        {
            if (cameraCharacters.Count == 0)
            {
                return;
            }
            int prt = graphicWindow.SelectedPresentTargetIndex;
            Character attached = (Character)graphicWindow.cameraTable[prt];
            // If a camera appears more than once, the last matching index is kept. Index -1 means
            // the viewport shows none of the camera objects.
            int index = -1;
            for (int i = 0; i < cameraCharacters.Count; i++)
            {
                if (((CharacterHolder)cameraCharacters[i]).character == attached) index = i;
            }
            // Adding Count keeps the modulo non-negative. With 3 cameras and index 2, step 1 gives
            // (2+1+3)%3=0 and step -1 gives 1. When no camera is attached, step 1 starts at 0 and
            // step -1 starts at the last camera, 2.
            ViewThroughCamera(index < 0 ? (step > 0 ? 0 : cameraCharacters.Count - 1) : (index + step + cameraCharacters.Count) % cameraCharacters.Count);
        }

        /// <summary>The selected viewport looks through the camera object at the index of cameraCharacters (Viewport > Cameras).</summary>
        public void ViewThroughCamera(int index)
        {
            // Index must lie within cameraCharacters. The view type is switched to Camera so that
            // the viewport renders through the attached camera.
            graphicWindow.cameraTable[graphicWindow.SelectedPresentTargetIndex] = ((CharacterHolder)cameraCharacters[index]).character;
            graphicWindow.SelectedPresentTarget.viewType = AbstractGraphicWindow.ViewType.Camera;
            graphicWindow.UpdateAllViews();
        }

        public void CycleCameraUp()
        {
            CycleCamera(1);
        }

        public void CycleCameraDown()
        {
            CycleCamera(-1);
        }

        #endregion
        #region adding a camera

        /// <summary>Adds a camera object placed and turned as the selected viewport's view (a camera looks along its -Z, see ResetView).</summary>
        private void AddCamera()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            CameraCharacter camera = new CameraCharacter(-1, -1, string.Empty, false, string.Empty, string.Empty, string.Empty, string.Empty, false,
                string.Empty, null, graphicWindow, false, false);
            camera.isInModeling = true;
            // If the camera cannot initialize on the device, nothing is added and no undo step is
            // recorded.
            if (!camera.InitializeCharacter(graphicWindow.device, true))
            {
                return;
            }
            CharacterHolder ch = new CharacterHolder(this, camera);
            ch.modified = true;
            // The name is built from "Camera" and made distinct from every existing character
            // name.
            ch.name = My3DUtil.GetUniqueName(AllExitingCharacterNames, "Camera");
            AbstractGraphicWindow.PresentTarget prt = graphicWindow.selectedPresentTarget;
            // The inverse of the LookAtLH view matrix is the eye's placement in the world, which
            // looks along its +Z. RotationY(pi) is applied first, in object space, and turns the
            // camera half a turn so that its -Z lies along the view direction.
            ch.CharacterObject.BaseMatrix = Matrix.RotationY((float)Math.PI) * Matrix.Invert(Matrix.LookAtLH(prt.vEyePt, prt.vEyeLookAtPt, prt.vEyeUp));
            // Passing true makes the new camera the selection and characterCurrent, in one
            // undoable step named "Add camera".
            this.OnInfoAddCharacterHolder("Add camera", new ArrayList { ch }, null, true);
        }

        #endregion
    }
}
