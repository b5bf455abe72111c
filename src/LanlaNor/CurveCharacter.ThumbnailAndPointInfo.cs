/*
 * Renders the character's curve offscreen to make a small thumbnail bitmap, and answers position
 * and tangent queries for its curves. Thumbnail generation stops the graphic window from
 * rendering, saves its render states and the view and projection transforms, draws into a 512 by
 * 512 texture, and then puts all of them back. The GetPoint overloads all feed one method that
 * samples a curve by length from its start and can map the result to world space. The GetPointInfo
 * overloads all feed one method that reads one control point's tangents, derives second-derivative
 * vectors from its neighbours, and transforms the results by the curve holding matrix.
 */
using System;
using System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;

namespace LanlaNor
{
    public partial class CurveCharacter : Character, ICurveHolder
    {
        public override System.Drawing.Bitmap GenerateThumbneilImage()
        {
            // Sets the block flag before waiting, so no new frame can start while this method
            // changes device state; the flag is cleared again only at the end.
            graphicWindow.renderBlocked = true;
            graphicWindow.WaitUntilCurrentRenderingFinish();

            graphicWindow.SaveRenderStates();

            System.Drawing.Bitmap bmResult = null;
            // View and projection are captured before the try so they can be reapplied after it,
            // including when drawing fails and the outer catch swallows the error.
            Matrix oldmatView = device.GetTransform(TransformState.View);
            Matrix oldmatProj = device.GetTransform(TransformState.Projection);

            try
            {

                int texSize = 512;

                RenderToSurface renderToSurface = null;
                Texture thumbTexture = null;
                Surface thumbSurface = null;

                // The scene is rendered into thumbSurface, which is level 0 of a managed texture,
                // so the finished image can later be read back from thumbTexture.
                renderToSurface = new RenderToSurface(device, texSize, texSize,
                    Format.A8R8G8B8, Format.D16);
                thumbTexture = new Texture(device, texSize, texSize, 1, Usage.None,
                                            Format.A8R8G8B8, Pool.Managed);
                thumbSurface = thumbTexture.GetSurfaceLevel(0);

                Viewport viewportToSet = new Viewport();
                viewportToSet.Width = texSize;
                viewportToSet.Height = texSize;
                viewportToSet.MaxZ = 1.0f;
                renderToSurface.BeginScene(thumbSurface, viewportToSet);

                UpdateEffectValues(graphicWindow);

                try
                {
                    device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, System.Drawing.Color.Gray, 1.0f, 0);

                    device.SetTransform(TransformState.World, Matrix.Identity);
                    device.SetRenderState(RenderState.FillMode, FillMode.Solid);

                    SlimDX.Vector3 cameraRay = graphicWindow.vEyePt - graphicWindow.vEyeLookAtPt;

                    // Uses a 45 degree square frustum whose clip planes scale with the
                    // eye-to-target distance. For example, a distance of 20 gives near 2 and far
                    // 60, which keeps the curve inside the depth range at any zoom.
                    Matrix matProj = Matrix.PerspectiveFovLH((float)Math.PI / 4.0f, 1.0f, cameraRay.Length()/ 10.0f, cameraRay.Length()* 3.0f);
                    // The window's stored projection is also overwritten here; it is reset to the
                    // saved matrix after the outer try.
                    graphicWindow.matProj = matProj;
                    device.SetTransform(TransformState.Projection, matProj);

                    DrawCurve();
                    // EndScene is what copies the rendered image into thumbSurface, so it must run
                    // before the texture is read back.
                    renderToSurface.EndScene(Filter.None);

                }
                catch (Exception withException)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(withException.ToString());
                    }
                    renderToSurface.EndScene(Filter.None);
                    thumbTexture.Dispose();
                    thumbSurface.Dispose();
                    renderToSurface.Dispose();
                    // Cleans up the offscreen objects and then throws a plain exception. The outer
                    // catch receives it, so bmResult stays null and the method returns null.
                    throw new Exception();
                }

                bmResult = My3DUtil.GetBitmapFromTexture(thumbTexture);
                // Shrinks the 512 by 512 readback to 128 by 128. The result is then copied into a
                // new Bitmap so that both intermediate images can be disposed.
                System.Drawing.Image img = bmResult.GetThumbnailImage(128, 128, null, IntPtr.Zero);

                bmResult.Dispose();
                bmResult = new System.Drawing.Bitmap(img);
                img.Dispose();

                if (thumbTexture != null)
                    thumbTexture.Dispose();

                if (thumbSurface != null)
                    thumbSurface.Dispose();

                if (renderToSurface != null)
                    renderToSurface.Dispose();

            }
            catch (Exception withException1)
            {
                // Any failure, including the rethrow above, ends here and is shown only in debug
                // mode. Execution then falls through to the restore steps, and the caller gets
                // null.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(withException1.ToString());
                }
            }

            // Restores the render states, transforms and stored projection in the reverse of how
            // they were saved, and only then lets the window render again.
            graphicWindow.RestoreRenderStates();
            device.SetTransform(TransformState.View, oldmatView);
            device.SetTransform(TransformState.Projection, oldmatProj);
            graphicWindow.matProj = oldmatProj;


            graphicWindow.renderBlocked = false;



            return bmResult;
        }

        protected override void RenderBegin()
        {
        }

        /// <summary>
        /// Returns only the position. The extra outputs of the full overload are thrown away.
        /// </summary>
        public Vector3 GetPoint(int curveIndex, float lengthFromCurveStartPoint, bool worldSpace)
        {
            Vector3 vPosition;
            Vector3 vTangent;
            int segmentIndex;

            GetPoint(curveIndex, lengthFromCurveStartPoint, worldSpace, out vPosition, out vTangent, out segmentIndex);

            return vPosition;
        }

        public void GetPoint(int curveIndex, float lengthFromCurveStartPoint, bool worldSpace, out Vector3 vPosition, out Vector3 vTangent)
        {
            int segmentIndex;

            GetPoint(curveIndex, lengthFromCurveStartPoint, worldSpace, out vPosition, out vTangent, out segmentIndex);
        }

        public void GetPoint(int curveIndex, float lengthFromCurveStartPoint, bool worldSpace, out Vector3 vPosition, out Vector3 vTangent, out int segmentIndex)
        {
            Vector3 vTangentDT;

            GetPoint(curveIndex, lengthFromCurveStartPoint, worldSpace, out vPosition, out vTangent, out vTangentDT, out segmentIndex);
        }

        /// <summary>
        /// Curve.GetPoint samples in the curve's own space. With worldSpace set, the position is
        /// moved with TransformCoordinate, which includes translation, while both tangents use
        /// TransformNormal, which ignores translation.
        /// </summary>
        public void GetPoint(int curveIndex, float lengthFromCurveStartPoint, bool worldSpace, out Vector3 vPosition, out Vector3 vTangent, out Vector3 vTangentDT, out int segmentIndex)
        {
            Curve.GetPoint(GetCurve(curveIndex), lengthFromCurveStartPoint, out vPosition, out vTangent, out vTangentDT, out segmentIndex);

            if (worldSpace)
            {
                Matrix matWorld = GetCurveSpaceMatrix();
                vPosition = Vector3.TransformCoordinate(vPosition, matWorld);
                vTangent = Vector3.TransformNormal(vTangent, matWorld);
                vTangentDT = Vector3.TransformNormal(vTangentDT, matWorld);
            }

        }

        public Matrix GetCurveSpaceMatrix()
        {
            // Uses the combined transform of the root frame's first child when there is one, and
            // the root frame itself otherwise.
            return (frameRoot.FirstChild != null ? (FrameDerived)frameRoot.FirstChild : frameRoot).CombinedTransformationMatrix;
        }

        public CubicPoint GetCubicPoint(int curveIndex, int pointIndex)
        {
            Curve curve = GetCurve(curveIndex);
            // Any index outside the point list gives a default CubicPoint instead of throwing. A
            // valid index returns a clone, so callers can change the result without touching the
            // curve.
            if (-1 < pointIndex && pointIndex < curve.points.Count)
            {
                return ((CubicPoint)curve.points[pointIndex]).Clone();
            }
            return new CubicPoint();
        }

        public void GetPointInfo(int curveIndex, int pointIndex, out Vector3 vPosition)
        {
            Vector3 inTangent;
            Vector3 inTangentDT;
            Vector3 outTangent;
            Vector3 outTangentDT;
            GetPointInfo(curveIndex, pointIndex, out vPosition, out inTangent, out inTangentDT, out outTangent, out outTangentDT);
        }
        public void GetPointInfo(int curveIndex, int pointIndex, out Vector3 vPosition, out Vector3 outTangent)
        {
            Vector3 inTangent;
            Vector3 inTangentDT;
            Vector3 outTangentDT;
            GetPointInfo(curveIndex, pointIndex, out vPosition, out inTangent, out inTangentDT, out outTangent, out outTangentDT);
        }
        public void GetPointInfo(int curveIndex, int pointIndex, out Vector3 vPosition, out Vector3 inTangent, out Vector3 inTangentDT, out Vector3 outTangent, out Vector3 outTangentDT)
        {
            GetPointInfo(curveIndex, pointIndex, false, out vPosition, out inTangent, out inTangentDT, out outTangent, out outTangentDT);
        }
        /// <summary>
        /// If pointIndex is out of range, every output stays zero and no matrix is applied. The in
        /// and out DT vectors come from the segments entering and leaving the point.
        /// </summary>
        public void GetPointInfo(int curveIndex, int pointIndex, Boolean useUserData, out Vector3 vPosition, out Vector3 inTangent, out Vector3 inTangentDT, out Vector3 outTangent, out Vector3 outTangentDT)
        {
            Curve curve = GetCurve(curveIndex);

            vPosition = Vector3.Zero;
            inTangent = Vector3.Zero;
            outTangent = Vector3.Zero;
            inTangentDT = Vector3.Zero;
            outTangentDT = Vector3.Zero;

            if (-1 < pointIndex && pointIndex < curve.points.Count)
            {
                CubicPoint point = (CubicPoint)curve.points[pointIndex];
                vPosition = point.vPos;
                inTangent = point.inTangent;
                outTangent = point.outTangent;
                inTangentDT = Vector3.Zero;
                outTangentDT = Vector3.Zero;

                // A curve with one point has no segment, so its DT vectors stay zero.
                if (curve.points.Count > 1)
                {
                    if (curve.isEnclosed)
                    {
                        CubicPoint prevpoint, nowpoint, nextpoint;

                        // On a closed curve the neighbours wrap around: the first point's previous
                        // point is the last one, and the last point's next point is the first one.
                        if (pointIndex == 0 || pointIndex == curve.points.Count - 1)
                        {
                            if (pointIndex == 0)
                            {
                                prevpoint = (CubicPoint)curve.points[curve.points.Count - 1];
                                nowpoint = (CubicPoint)curve.points[0];
                                nextpoint = (CubicPoint)curve.points[1];
                            }
                            else
                            {
                                prevpoint = (CubicPoint)curve.points[curve.points.Count - 2];
                                nowpoint = (CubicPoint)curve.points[curve.points.Count - 1];
                                nextpoint = (CubicPoint)curve.points[0];
                            }
                        }
                        else
                        {
                            prevpoint = (CubicPoint)curve.points[pointIndex - 1];
                            nowpoint = (CubicPoint)curve.points[pointIndex];
                            nextpoint = (CubicPoint)curve.points[pointIndex + 1];
                        }

                        // These equal the second derivative of a cubic Hermite segment at t equals
                        // 1 for the incoming segment and at t equals 0 for the outgoing one. For
                        // example, prev at 0 with out tangent (1,0,0) and now at (1,0,0) with a
                        // zero in tangent give inTangentDT = -6 + 2 = (-4,0,0).
                        inTangentDT = (6.0f * prevpoint.vPos - 6.0f * nowpoint.vPos + 2.0f * prevpoint.outTangent + 4.0f * nowpoint.inTangent);
                        outTangentDT = (-6.0f * nowpoint.vPos + 6.0f * nextpoint.vPos - 4.0f * nowpoint.outTangent - 2.0f * nextpoint.inTangent);

                        // When both tangents of a segment are zero it is a straight line, so its
                        // DT is forced to zero instead of keeping the point-difference term.
                        if (prevpoint.outTangent == Vector3.Zero && nowpoint.inTangent == Vector3.Zero)
                        {
                            inTangentDT = Vector3.Zero;
                        }

                        if (nowpoint.outTangent == Vector3.Zero && nextpoint.inTangent == Vector3.Zero)
                        {
                            outTangentDT = Vector3.Zero;
                        }
                    }
                    else
                    {

                        if (pointIndex == 0)
                        {
                            CubicPoint nowpoint = (CubicPoint)curve.points[0];
                            CubicPoint nextpoint = (CubicPoint)curve.points[1];

                            // Outside modeling mode, when the curve action has
                            // isCurveAutoNatralizing set and the curve has more than two points,
                            // the first point's DT becomes the vector from the tip of its out
                            // tangent to the next point, replacing the Hermite term.
                            if (!isInModeling && GetCurveAction(curveIndex) != null && GetCurveAction(curveIndex).isCurveAutoNatralizing && curve.points.Count > 2)
                            {
                                Vector3 vAdjustedNowpointOutTngPoint = nowpoint.vPos + nowpoint.outTangent;
                                outTangentDT = (nextpoint.vPos - vAdjustedNowpointOutTngPoint );
                            }
                            else
                            {
                                outTangentDT = (-6.0f * nowpoint.vPos + 6.0f * nextpoint.vPos - 4.0f * nowpoint.outTangent - 2.0f * nextpoint.inTangent);
                            }
                            // The open curve has no segment before its first point, so both DT
                            // outputs take the outgoing segment's value.
                            inTangentDT = outTangentDT;

                            if (nowpoint.outTangent == Vector3.Zero && nextpoint.inTangent == Vector3.Zero)
                            {
                                // This zeroing runs after either branch above, so it also clears a
                                // value from the auto-naturalizing branch.
                                inTangentDT = outTangentDT = Vector3.Zero;
                            }
                        }
                        else if (pointIndex == curve.points.Count - 1)
                        {
                            CubicPoint prevpoint = (CubicPoint)curve.points[curve.points.Count - 2];
                            CubicPoint nowpoint = (CubicPoint)curve.points[curve.points.Count - 1];


                            
                            // Unlike the first-point case, this branch has no point-count
                            // condition. Its result is not zeroed for zero tangents, because the
                            // zero check is only in the else branch.
                            if (!isInModeling && GetCurveAction(curveIndex) != null && GetCurveAction(curveIndex).isCurveAutoNatralizing)
                            {
                                Vector3 vAdjustedPrevpointOutTngPoint = prevpoint.vPos + prevpoint.outTangent;
                                inTangentDT = (nowpoint.vPos - vAdjustedPrevpointOutTngPoint );

                            }
                            else
                            {
                                inTangentDT = (6.0f * prevpoint.vPos - 6.0f * nowpoint.vPos + 2.0f * prevpoint.outTangent + 4.0f * nowpoint.inTangent);

                                if (prevpoint.outTangent == Vector3.Zero && nowpoint.inTangent == Vector3.Zero)
                                {
                                    inTangentDT = Vector3.Zero;
                                }
                            }
                            // The last point has no outgoing segment, so the out DT mirrors the in
                            // DT.
                            outTangentDT = inTangentDT;
                        }
                        else
                        {
                            CubicPoint prevpoint = (CubicPoint)curve.points[pointIndex - 1];
                            CubicPoint nowpoint = (CubicPoint)curve.points[pointIndex];
                            CubicPoint nextpoint = (CubicPoint)curve.points[pointIndex + 1];
                            inTangentDT = (6.0f * prevpoint.vPos - 6.0f * nowpoint.vPos + 2.0f * prevpoint.outTangent + 4.0f * nowpoint.inTangent);
                            outTangentDT = (-6.0f * nowpoint.vPos + 6.0f * nextpoint.vPos - 4.0f * nowpoint.outTangent - 2.0f * nextpoint.inTangent);

                            if (prevpoint.outTangent == Vector3.Zero && nowpoint.inTangent == Vector3.Zero)
                            {
                                inTangentDT = Vector3.Zero;
                            }

                            if (nowpoint.outTangent == Vector3.Zero && nextpoint.inTangent == Vector3.Zero)
                            {
                                outTangentDT = Vector3.Zero;
                            }
                        }
                    }
                }

                // When useUserData is set, user-supplied vectors in the point replace the stored
                // tangents and the computed DT values. The in pair and the out pair are each
                // guarded by their own null check.
                if (useUserData)
                {
                    if (point.inTangentUser != null)
                    {
                        inTangent = point.inTangentUser.v;
                        inTangentDT = point.inTangentDTUser.v;
                    }
                    if (point.outTangentDTUser != null)
                    {
                        outTangent = point.outTangentUser.v;
                        outTangentDT = point.outTangentDTUser.v;
                    }
                }
                // All outputs, including the copied and user-supplied ones, are mapped by the
                // holding matrix. Position keeps translation, and the four direction vectors do
                // not.
                Matrix matFinal = GetCurveHoldingMatrix();
                vPosition = Vector3.TransformCoordinate(vPosition, matFinal);
                inTangent = Vector3.TransformNormal(inTangent, matFinal);
                outTangent = Vector3.TransformNormal(outTangent, matFinal);
                inTangentDT = Vector3.TransformNormal(inTangentDT, matFinal);
                outTangentDT = Vector3.TransformNormal(outTangentDT, matFinal);
            }
        }

        /// <summary>
        /// Works only on curve 0. The refCuspPtTangent reference of each point is saved before
        /// CreateCurvePointMatrixInfos(0) runs and put back afterwards, so that call cannot change
        /// those values.
        /// </summary>
        public void CreateCurvePointMatrixInfosMaintainRefCuspPtTangentValue()
        {
            Curve curve = GetCurve(0);

            ReferenceVector3[] savedRefCuspPtTangent = new ReferenceVector3[curve.points.Count];
            for (int i = 0; i < curve.points.Count; i++)
            {
                savedRefCuspPtTangent[i] = ((CubicPoint)curve.points[i]).refCuspPtTangent;
            }
            CreateCurvePointMatrixInfos(0);

            // Restores by list index, using the point count as it stands after the rebuild.
            for (int i = 0; i < curve.points.Count; i++)
            {
                ((CubicPoint)curve.points[i]).refCuspPtTangent = savedRefCuspPtTangent[i];
            }
        }
    }
}
