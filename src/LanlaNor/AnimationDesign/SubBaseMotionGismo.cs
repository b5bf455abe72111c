/*
 * Positions and colours a transform gizmo for motion editing, built on BaseGismo. Update takes a
 * combined world matrix and removes scale from its rotation rows. It can move the gizmo back into
 * view when its origin would fall behind the camera or near a screen edge. It then caches the
 * render matrix, the world-view-projection matrix and the on-screen centre. The axis materials
 * switch to the shared gray material while drawInGrayColor is set, and Render rebuilds their
 * colours from the current axis colours before the base class draws.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class SubBaseMotionGismo : BaseGismo
    {
        protected Matrix moveMatrix;

        protected Vector2 selectedAxisIndex1Dir;
        protected Vector2 selectedAxisIndex2Dir;

        protected Matrix matToProj;

        protected float scale;
        protected float length;

        /// <summary>
        /// All three axis indices start at -1, before any axis has been picked.
        /// </summary>
        public int selectedAxisIndex1 = -1;
        public int selectedAxisIndex2 = -1;
        public int selectedAxisIndex3 = -1;


        private Material xAxisMaterialInternal;
        private Material yAxisMaterialInternal;
        private Material zAxisMaterialInternal;
        /// <summary>
        /// The getter returns grayMaterial whenever drawInGrayColor is true, but the setter always
        /// stores into the private field, so the axis colour survives gray mode. The y and z
        /// properties follow the same pattern.
        /// </summary>
        protected Material xAxisMaterial
        {
            get
            {
                if (drawInGrayColor)
                {
                    return grayMaterial;
                }
                else
                {
                    return xAxisMaterialInternal;
                }
            }
            set
            {
                xAxisMaterialInternal = value;
            }
        }
        protected Material yAxisMaterial
        {
            get
            {
                if (drawInGrayColor)
                {
                    return grayMaterial;
                }
                else
                {
                    return yAxisMaterialInternal;
                }
            }
            set
            {
                yAxisMaterialInternal = value;
            }
        }
        protected Material zAxisMaterial
        {
            get
            {
                if (drawInGrayColor)
                {
                    return grayMaterial;
                }
                else
                {
                    return zAxisMaterialInternal;
                }
            }
            set
            {
                zAxisMaterialInternal = value;
            }
        }
        protected Material selectedMaterial;

        public SubBaseMotionGismo(BaseGraphicWindow graphicWindow) : base(graphicWindow, false)
        {
            this.bitmapSize = 128;
            this.gismoScreenSize = 128;


            // Each axis material uses the axis colour at 0.7 saturation for both diffuse and
            // ambient, so the lit and unlit parts of a handle share one tint.
            Material tempMat = new Material();
            tempMat.Diffuse = (Color4)ColorOperator.AdjustSaturation(xAxisColor, 0.7f);
            tempMat.Ambient = tempMat.Diffuse;
            this.xAxisMaterial = tempMat;

            Material tempMaterial = new Material();
            tempMaterial.Diffuse = (Color4)ColorOperator.AdjustSaturation(yAxisColor, 0.7f);
            tempMaterial.Ambient = tempMaterial.Diffuse;
            this.yAxisMaterial = tempMaterial;

            Material tempMaterial2 = new Material();
            tempMaterial2.Diffuse = (Color4)ColorOperator.AdjustSaturation(zAxisColor, 0.7f);
            tempMaterial2.Ambient = tempMaterial2.Diffuse;
            this.zAxisMaterial = tempMaterial2;

            this.selectedMaterial = new Material();



        }

        public override void InitializeDeviceObjects(Device device)
        {
            base.InitializeDeviceObjects(device);
        }


        /// <summary>
        /// Normalizing the first three rows strips any scale from the rotation while the
        /// translation row stays as it is. This keeps the gizmo the same size however the target
        /// object is scaled.
        /// </summary>
        public virtual void Update(Matrix matCombined)
        {
            Vector3 localx = new Vector3(matCombined.M11, matCombined.M12, matCombined.M13);
            Vector3 localy = new Vector3(matCombined.M21, matCombined.M22, matCombined.M23);
            Vector3 localz = new Vector3(matCombined.M31, matCombined.M32, matCombined.M33);

            localx.Normalize();
            localy.Normalize();
            localz.Normalize();
            matCombined.M11 = localx.X;
            matCombined.M12 = localx.Y;
            matCombined.M13 = localx.Z;
            matCombined.M21 = localy.X;
            matCombined.M22 = localy.Y;
            matCombined.M23 = localy.Z;
            matCombined.M31 = localz.X;
            matCombined.M32 = localz.Y;
            matCombined.M33 = localz.Z;

            // screenPt is the projected origin used for the edge test below, and pt is the
            // translation in view space used for the near-plane test.
            Vector2 screenPt = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(Vector3.Zero, matCombined));
            Vector3 pt = Vector3.TransformCoordinate(new Vector3(matCombined.M41, matCombined.M42, matCombined.M43), graphicWindow.selectedPresentTarget.matView);
            // matrix keeps the normalized transform at its true position; only matrixRender and
            // the derived values below can carry the relocated position.
            this.matrix = matCombined;


            if (BaseGismo.MoveGizmoToScreenCenterIsOffSight && isForObjectPivotDisplay == false)
            {
                float size = gismoScreenSize;
                if (BaseGismo.imgScale != null) size *= BaseGismo.imgScale.f;
                // The margin is a quarter of the scaled gizmo size. For example, size 128 with
                // imgScale 1 gives 32 pixels, so on an 800-pixel-wide buffer an origin at x < 32
                // or x > 768 triggers relocation, as does a point in front of the near plane.
                if (pt.Z < this.graphicWindow.selectedPresentTarget.nearViewPlanePos ||
                    screenPt.X < size / 4.0f || screenPt.Y < size / 4.0f ||
                    screenPt.X > this.BackBufferWidth - size / 4.0f || screenPt.Y > this.BackBufferHeight - size / 4.0f)
                {
                    // The look-at point is the fallback position if the intersection below fails.
                    matCombined.M41 = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt.X;
                    matCombined.M42 = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt.Y;
                    matCombined.M43 = this.graphicWindow.selectedPresentTarget.vEyeLookAtPt.Z;
                    Vector3 vEyePt = this.graphicWindow.vEyePt;
                    Vector3 vEyeLookAtPt = this.graphicWindow.vEyeLookAtPt;
                    Vector3 vecCameraToPoint = vEyeLookAtPt - vEyePt;

                    int x = this.graphicWindow.selectedPresentTarget.renderTarget.Width / 2;
                    int y = this.graphicWindow.selectedPresentTarget.renderTarget.Height / 2;

                    Vector3 intersectingNormal = vecCameraToPoint;
                    Vector3 intersection = new Vector3();

                    Vector3 cursorPtOnView = this.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(x, y);

                    // A line runs from the world point under the render target's centre pixel
                    // along the view direction, and its intersection with the plane through the
                    // look-at point facing the camera places the gizmo at screen centre.
                    if (My3DUtil.GetLineIntersectionPointOnPlane(cursorPtOnView, vecCameraToPoint, vEyeLookAtPt, intersectingNormal, ref intersection))
                    {
                        matCombined.M41 = intersection.X;
                        matCombined.M42 = intersection.Y;
                        matCombined.M43 = intersection.Z;
                    }
                }
            }
            this.matrixRender = matCombined;
            // matToProj maps gizmo-local points straight to projection space for later hit-testing
            // or drawing.
            this.matToProj = matCombined * this.graphicWindow.matView * this.graphicWindow.matProj;
            screenCenterPos = graphicWindow.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(Vector3.Zero, matCombined));
        }

        /// <summary>
        /// Empty here; derived gizmos override it to set the selected axis indices from a screen
        /// position.
        /// </summary>
        public virtual void FindSelectedAxes(int screenX, int screenY)
        {

        }

        /// <summary>
        /// The colours are reapplied on every frame, so changes to the axis or selection colours
        /// show up without rebuilding the materials.
        /// </summary>
        public override void Render()
        {
            xAxisMaterialInternal.Diffuse = (Color4)ColorOperator.AdjustSaturation(xAxisColor, 0.7f);
            xAxisMaterialInternal.Ambient = xAxisMaterialInternal.Diffuse;

            yAxisMaterialInternal.Diffuse = (Color4)ColorOperator.AdjustSaturation(yAxisColor, 0.7f);
            yAxisMaterialInternal.Ambient = yAxisMaterialInternal.Diffuse;

            zAxisMaterialInternal.Diffuse = (Color4)ColorOperator.AdjustSaturation(zAxisColor, 0.7f);
            zAxisMaterialInternal.Ambient = zAxisMaterialInternal.Diffuse;

            selectedMaterial.Diffuse = (Color4)ColorOperator.AdjustSaturation(selectedColor, 0.7f);
            selectedMaterial.Ambient = selectedMaterial.Diffuse;


            base.Render();

        }


    }
}
