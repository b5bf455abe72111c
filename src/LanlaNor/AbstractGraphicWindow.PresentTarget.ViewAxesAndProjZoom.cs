/*
 * Holds a viewport's view state and exposes three kinds of logic over it. The axis helpers take a
 * view direction into the shared directional frame by inverting that frame's matrix, then report
 * which signed axis the direction lies along. The 2D pan, zoom and spin are kept as nullable
 * reference objects; SetProjZoomScale stores them and reassigns matProj, whose setter rebuilds
 * matProjInternal through GetMatProjInternal while is2DanZoomSet is true. GetProjZoomCornerPoints
 * and Transform2D turn the same values into pixel positions for drawing. The constructors and
 * SetRenderTarget attach the control's events and the device manager in a fixed order.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using SlimDX.Direct3D9;
using SlimDX;

using System.Drawing;

namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        public partial class CursorClerk
        {
            /// <summary>
            /// Resets the spin only when a spin angle has been stored and farViewPlanePos is
            /// nonzero, by calling Spin2D with an angle of zero; otherwise nothing happens.
            /// </summary>
            public void Reset2DSpin()
            {
                if (presentTarget.refProjSpinAngle != null && presentTarget.farViewPlanePos != 0)
                {
                    Spin2D(0);
                }
            }
            /// <summary>
            /// Drops the offset, scale and spin together. Code reading them treats null as absent:
            /// Get2DZoomScale then returns 1, and GetMatProjInternal and GetProjZoomCornerPoints
            /// skip the missing terms.
            /// </summary>
            public void Reset2D()
            {
                if (presentTarget.refProjOffset != null ||
                   presentTarget.refProjScale != null ||
                   presentTarget.refProjSpinAngle != null)
                {
                    presentTarget.refProjOffset = null;
                    presentTarget.refProjScale = null;
                    presentTarget.refProjSpinAngle = null;
                }
            }
            /// <summary>
            /// Snapshot of one mouse event, with down, move and up flags, the sender and the event
            /// arguments.
            /// </summary>
            private class MouseEventInfo
            {
                public bool down;
                public bool move;
                public bool up;
                public object sender;
                public MouseEventArgs e;
                public float time;
                public MouseEventInfo(object sender, bool down, bool move, bool up, MouseEventArgs e)
                {
                    this.sender = sender;
                    this.down = down;
                    this.move = move;
                    this.up = up;
                    this.e = e;
                    // The timestamp comes from DXUtil.Timer when the object is built, not from the
                    // event itself.
                    this.time = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                }
            }
            /// <summary>
            /// Holds plain mouse coordinates: current and saved positions, a separate current and
            /// saved pair for the right button, movement amounts, and the position where each
            /// button went down. It has no logic of its own.
            /// </summary>
            private class MouseInfo
            {
                public int mouseX;
                public int mouseY;
                public System.Drawing.Point mouseBtnDownPoint;
                public System.Drawing.Point mouseLeftBtnPoint;
                public System.Drawing.Point mouseMiddleBtnPoint;
                public System.Drawing.Point mouseRightBtnPoint;
                public int xCurrent;
                public int yCurrent;
                public int xSaved;
                public int ySaved;
                public int xCurrentRMB;
                public int yCurrentRMB;
                public int xSavedRMB;
                public int ySavedRMB;
                public int mouseVoidMovX;
                public int mouseVoidMovY;
                public int mouseRightBtnMovX;
                public int mouseRightBtnMovY;
                public int mouseLeftBtnDownPosX;
                public int mouseLeftBtnDownPosY;
                public int mouseRightBtnDownPosX;
                public int mouseRightBtnDownPosY;
                public int mouseMiddleBtnDownPosX;
                public int mouseMiddleBtnDownPosY;
            }
        }

        public partial class PresentTarget
        {
            public static bool IndividualViewTypeViewSettingsEnabled=false;
            public static ReferenceMatrix refDirectionalViewDefinitionMatrix;
            /// <summary>
            /// Ignores prt and always returns the shared static matrix, even for a target that uses
            /// world space.
            /// </summary>
            public static Matrix GetDirectionalViewDefinitionMatrix(PresentTarget prt)
            {
                return PresentTarget.DirectionalViewDefinitionMatrix;
            }
            /// <summary>
            /// Returns the target's own frame, which is Identity when
            /// useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime is set. It falls back to the
            /// shared static matrix only when prt is null.
            /// </summary>
            public static Matrix GetDirectionalViewDefinitionMatrix2(PresentTarget prt)
            {
                if (prt != null)
                {
                    return prt.directionalViewDefinitionMatrix;
                }
                return PresentTarget.DirectionalViewDefinitionMatrix;
            }
            /// <summary>
            /// Checks only the shared static matrix against Matrix.Identity, never a target's
            /// override.
            /// </summary>
            public static bool IsDefaultDirectionalViewDefinitionMatrix
            {
                get
                {
                    return PresentTarget.DirectionalViewDefinitionMatrix == Matrix.Identity;
                }
            }
            /// <summary>
            /// True for any result of ViewDirAlignedToAxis other than -1, so it covers both signs
            /// of all three axes.
            /// </summary>
            public static bool IsViewDirAlignedToAxis(PresentTarget prt)
            {
                return !(ViewDirAlignedToAxis(prt) == -1);
            }
            /// <summary>
            /// Returns 0, 1 or 2 for a view along +X, +Y or +Z of the directional frame, 3, 4 or 5
            /// for -X, -Y or -Z, and -1 for no match. For a Camera view the eye-to-look-at
            /// direction is tested; the fixed view types come from a table; a view type outside the
            /// switch returns -1.
            /// </summary>
            public static Int32 ViewDirAlignedToAxis(PresentTarget prt)
            {
                int retValue = -1;
                if (prt.viewType == ViewType.Camera)
                {
                    // The direction is taken into frame coordinates with the inverse frame matrix,
                    // then made unit length, so the tolerance tests below compare components of a
                    // unit vector. Example: eye (0,0,-10) and look-at (0,0,0) with an identity
                    // frame give (0,0,1); X and Y are 0, so the result is 2.
                    Vector3 ptViewDir = prt.vEyeLookAtPt - prt.vEyePt;
                    ptViewDir = Vector3.TransformNormal(ptViewDir, Matrix.Invert(prt.directionalViewDefinitionMatrix));
                    ptViewDir.Normalize();

                    // This value is compared directly against components of the unit direction, so
                    // it acts as a component threshold and not as an angle in radians.
                    float angleTol = AbstractGraphicWindow.ViewDirectionSnapValue;
                    // The Z axis is tested first, then Y, then X, and only one branch runs. Within
                    // a branch the sign comes from the dot product with the positive axis: a
                    // negative dot moves the code up by 3.
                    if (Math.Abs(ptViewDir.X) < angleTol &&
                       Math.Abs(ptViewDir.Y) < angleTol)
                    {
                        retValue = 2;
                        Vector3 vDir = new Vector3(0, 0, 1);
                        if (Vector3.Dot(vDir, ptViewDir) < 0)
                        {
                            retValue = 5;
                        }
                    }
                    else if (Math.Abs(ptViewDir.X) < angleTol &&
                             Math.Abs(ptViewDir.Z) < angleTol)
                    {
                        retValue = 1;
                        Vector3 vDir = new Vector3(0, 1, 0);
                        if (Vector3.Dot(vDir, ptViewDir) < 0)
                        {
                            retValue = 4;
                        }
                    }
                    else if (Math.Abs(ptViewDir.Y) < angleTol &&
                             Math.Abs(ptViewDir.Z) < angleTol)
                    {
                        retValue = 0;
                        Vector3 vDir = new Vector3(1, 0, 0);
                        if (Vector3.Dot(vDir, ptViewDir) < 0)
                        {
                            retValue = 3;
                        }
                    }
                }
                else
                {
                    switch (prt.viewType)
                    {
                        // Front looks along +Z (2) and Back along -Z (5). Top looks along -Y (4)
                        // and Bottom along +Y (1). Right looks along -X (3) and Left along +X (0).
                        case ViewType.Front:
                            retValue = 2;
                            break;
                        case ViewType.Back:
                            retValue = 5;
                            break;
                        case ViewType.Top:
                            retValue = 4;
                            break;
                        case ViewType.Bottom:
                            retValue = 1;
                            break;
                        case ViewType.Right:
                            retValue = 3;
                            break;
                        case ViewType.Left:
                            retValue = 0;
                            break;
                    }
                }
                return retValue;
            }
            /// <summary>
            /// Picks the frame axis with the largest absolute component and gives it the sign of
            /// the direction. The result stays in frame coordinates and is not transformed back to
            /// world space. Example: (0.6,-0.8,0) in an identity frame gives Y, then the negative
            /// dot gives (0,-1,0).
            /// </summary>
            public static Vector3 GetNearestAlignToAxis(PresentTarget prt, Vector3 vDir)
            {
                vDir = Vector3.TransformNormal(vDir, Matrix.Invert(prt.directionalViewDefinitionMatrix));
                Vector3 vResult;
                // The comparisons are strict, so when the largest components tie, neither the X
                // nor the Y test passes and +Z or -Z is chosen.
                if (Math.Abs(vDir.X) > Math.Abs(vDir.Y) &&
                    Math.Abs(vDir.X) > Math.Abs(vDir.Z))
                {
                    vResult = new Vector3(1, 0, 0);
                }
                else if (Math.Abs(vDir.Y) > Math.Abs(vDir.Z) &&
                         Math.Abs(vDir.Y) > Math.Abs(vDir.X))
                {
                    vResult = new Vector3(0, 1, 0);
                }
                else
                {
                    vResult = new Vector3(0, 0, 1);
                }

                // Turns the unsigned axis toward vDir, so the result never points away from the
                // input.
                if (Vector3.Dot(vDir,vResult) < 0) vResult = -vResult;
                return vResult;
            }
            /// <summary>
            /// Same largest-component choice as GetNearestAlignToAxis, but returns only the index
            /// 0, 1 or 2 with no sign. Because the tests are strict, a tie such as (1,1,0) falls
            /// through to 2.
            /// </summary>
            public static Int32 GetNearestAlignToViewAxis(PresentTarget prt, Vector3 vDir)
            {
                vDir = Vector3.TransformNormal(vDir, Matrix.Invert(prt.directionalViewDefinitionMatrix));
                int viewAxis = -1;
                if (Math.Abs(vDir.X) > Math.Abs(vDir.Y) &&
                    Math.Abs(vDir.X) > Math.Abs(vDir.Z))
                {
                    viewAxis = 0;
                }
                else if (Math.Abs(vDir.Y) > Math.Abs(vDir.Z) &&
                         Math.Abs(vDir.Y) > Math.Abs(vDir.X))
                {
                    viewAxis = 1;
                }
                else
                {
                    viewAxis = 2;
                }
                return viewAxis;
            }
            public int index;
            public bool floated; // pop-up the render window
            public AbstractGraphicWindow graphicWindow;
            /// <summary>
            /// The control whose resize, visibility, focus, paint and drag events drive this
            /// target; SetRenderTarget swaps it.
            /// </summary>
            public Control renderTarget;
            public bool sceneRenderingBlocked;
            public bool sceneRefreshingBlocked;
            public CursorClerk cursorClerk;
            /// <summary>
            /// Built in the constructor after SetDefaultViewData, so it does not exist while the
            /// default view data is being set.
            /// </summary>
            public ChangeFlags changeFlags;
            public ViewType viewType; // camera, front, back, right, left, top, bottom
            public bool isUVView;
            public bool envMapFrozen;
            public Matrix envMapFrozenMatViewProj = Matrix.Identity;
            public Matrix envMapFrozenMatView = Matrix.Identity;

            /// <summary>
            /// Backing field for showGrid. It is public, so writing it directly skips the
            /// TurnOffPreviewAndSilhouetteStates call that the property makes.
            /// </summary>
            public bool showGrid_Internal = true;
            /// <summary>
            /// The setter calls TurnOffPreviewAndSilhouetteStates only when the value really
            /// changes and a window is attached, and does so before storing the new value. The
            /// other show flags below follow the same rule.
            /// </summary>
            public bool showGrid
            {
                get { return showGrid_Internal; }
                set { if (value != showGrid_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showGrid_Internal = value; }
            }
            public bool showMeshSelected_Internal = true;
            public bool showMeshSelected
            {
                get { return showMeshSelected_Internal; }
                set { if (value != showMeshSelected_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showMeshSelected_Internal = value; }
            }
            public bool showMeshUnselected_Internal = true;
            public bool showMeshUnselected
            {
                get { return showMeshUnselected_Internal; }
                set { if (value != showMeshUnselected_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showMeshUnselected_Internal = value; }
            }
            public bool showEdges_Internal = true;
            public bool showEdges
            {
                get { return showEdges_Internal; }
                set { if (value != showEdges_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showEdges_Internal = value; }
            }
            public bool showPolygons_Internal = true;
            public bool showPolygons
            {
                get { return showPolygons_Internal; }
                set { if (value != showPolygons_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showPolygons_Internal = value; }
            }
            public bool showVertices_Internal = true;
            public bool showVertices
            {
                get { return showVertices_Internal; }
                set { if (value != showVertices_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showVertices_Internal = value; }
            }
            public bool showBoundingBox_Internal = true;
            public bool showBoundingBox
            {
                get { return showBoundingBox_Internal; }
                set { if (value != showBoundingBox_Internal && this.graphicWindow != null) this.graphicWindow.TurnOffPreviewAndSilhouetteStates(); showBoundingBox_Internal = value; }
            }
            /// <summary>
            /// Always reads false; the setter discards the value.
            /// </summary>
            public bool UseWorldUpAxisInViewportRotation_IndividualViewport { get { return false; } set { } }
            public string viewTypeString { get { return viewType.ToString(); } }
            public string viewStyleString { get { return (!orthographicView) ? "Perspective" : "Orthographic"; } }
            /// <summary>
            /// Captured from graphicWindow.ViewRotationCenter whenever navigation switches to
            /// Rotate.
            /// </summary>
            public ReferenceVector3 refViewRotationCenter;
            /// <summary>
            /// Acts only when the value changes. It clears the cursor clerk's snap point and, on a
            /// switch to Rotate, copies the window's rotation center, so both graphicWindow and
            /// cursorClerk must already be set.
            /// </summary>
            public ViewNavigateType viewNavigateType
            {
                get { return viewNavigateTypeInternal; }
                set
                {
                    if (viewNavigateTypeInternal != value)
                    {
                        viewNavigateTypeInternal = value;
                        cursorClerk.refViewSnapPt = null;
                        if (value == ViewNavigateType.Rotate)
                        {
                            this.refViewRotationCenter = graphicWindow.ViewRotationCenter;
                        }
                    }
                }
            }
            public Vector2 viewSpinCircleCenter;
            public float viewSpinCircleRadius;
            public SlimDX.Direct3D9.Line line_WDX;
            public SlimDX.Direct3D9.Line[] lines_;
            public SlimDX.Direct3D9.Line[] lines_Stipple;
            public SlimDX.Direct3D9.Line[] lines_Dot;
            public bool orthographicView;
            /// <summary>
            /// The setter silently keeps the old value for NaN, infinity, or anything outside the
            /// open range between MinOrthoScale and MaxOrthoScale.
            /// </summary>
            public float orthoScale // magnification power, greater than 0.0f
            {
                get { return orthoScaleInternal; }
                set
                { 
                    if( !float.IsInfinity( value) && !float.IsNaN( value) &&
                        value > MinOrthoScale && value < MaxOrthoScale) orthoScaleInternal=value;
                }
            }
            private float orthoScaleInternal = 1f;
            /// <summary>
            /// The getter clamps to between 1 and 179 degrees in radians, but the setter stores the
            /// raw value, so eyeViewAngleInternal can hold values that are out of range. The
            /// default PI/4 reads as 45 degrees.
            /// </summary>
            public float eyeViewAngle // fov
            {
                get { return Math.Max(Geometry.DegreeToRadian(1.0f), Math.Min(Geometry.DegreeToRadian(179.0f), eyeViewAngleInternal)); }
                set { eyeViewAngleInternal = value; }
            }
            public float eyeViewAngleInternal = (float)Math.PI / 4;
            /// <summary>
            /// Width over height of the back buffer, with the setter ignored. With both defaults at
            /// 1 this is 1.0; a height of 0 gives a float division by zero, not an exception.
            /// </summary>
            public float fAspect { get { return (float)this.backBufferWidth / (float)this.backBufferHeight; } set { } }
            public float currentNearViewPlanePos;
            public float nearViewPlanePos = defaultNearViewPlanePos;
            public float farViewPlanePos = defaultFarViewPlanePos;
            public ReferenceFloat refFarViewPlanePos;
            public bool usingUserClippingPlanes;
            public bool computeAutoFarClipPlaneBaseOnSceneObjects = true;
            /// <summary>
            /// Near and far values used when user clipping planes are on; they default to 50 and
            /// 11000.
            /// </summary>
            public float userNearViewPlanePos = 50;
            public float userFarViewPlanePos = 11000;
            public bool maintainCameraPositionOnOrhtoViewZooming;
            /// <summary>
            /// Read from the owning window; the setter discards the value.
            /// </summary>
            public bool maintainBothCameraFocusPositionOnOrhtoViewZooming { get { return this.graphicWindow.MaintainBothCameraFocusPositionOnOrhtoViewZooming; } set { } }
            public bool MaintainCameraPosition { get { return false; } }
            /// <summary>
            /// True only when the window option is on and this viewport is orthographic.
            /// </summary>
            public bool MaintainCameraAndFocusPosition { get { return maintainBothCameraFocusPositionOnOrhtoViewZooming && this.orthographicView; } }
            public Vector3 vEyePt = new Vector3(1000, 1010, -1000);
            public Vector3 vEyeLookAtPt;
            public Vector3 vEyeUp = new Vector3(0.0f, 1.0f, 0.0f);
            public Vector3 vFixedEyeUp;
            public bool vEyePtCorrectedOnOrthographicView;
            /// <summary>
            /// The setter ignores values at or below My3DUtil.generalSnapRange, so the length never
            /// shrinks to or below that range; the default is 1.
            /// </summary>
            public float orthoLength { get { return orthoLengthInteral; }
                set
                {
                    if (value > My3DUtil.generalSnapRange)
                    {
                        orthoLengthInteral = value;
                    }
                }
            }
            public float orthoLengthInteral = 1f;
            /// <summary>
            /// Selects which projection matProj returns. The matProj setter reads this field
            /// directly, while the getter reads it through Is2DPanZoom.
            /// </summary>
            public bool is2DanZoomSet;
            public bool Is2DPanZoom
            {
                get
                {
                    return this.is2DanZoomSet;
                }
            }
            /// <summary>
            /// Scale and offset of the 2D zoom; null means not set. The offset is in normalized
            /// device units, where the screen spans -1 to 1.
            /// </summary>
            public ReferenceFloat refProjScale;
            public ReferenceVector2 refProjOffset;
            /// <summary>
            /// Falls back to 1, meaning no zoom, when no scale is stored.
            /// </summary>
            public float Get2DZoomScale()
            {
                if (refProjScale != null) return refProjScale.f;
                return 1;
            }
            public Vector2 projZoomCursorPt;
            /// <summary>
            /// Spin of the 2D view in radians, as passed to Matrix.RotationZ; null means no spin.
            /// </summary>
            public ReferenceFloat refProjSpinAngle;
            /// <summary>
            /// Keeps the current spin angle, or 0 when none is stored, and forwards to the full
            /// overload.
            /// </summary>
            public void SetProjZoomScale(float scale, Vector2 offset, bool canPanAsZoom)
            {
                float projSpinAngle = 0;
                if (refProjSpinAngle != null) projSpinAngle = refProjSpinAngle.f;
                SetProjZoomScale(scale, offset, canPanAsZoom, projSpinAngle);
            }
            /// <summary>
            /// Scale is clamped to 0.5 to 10000 and each offset component to ±2. Example: scale 0.1
            /// with offset (3,-0.5) is stored as 0.5 with (2,-0.5). New reference objects replace
            /// the old ones instead of being changed in place.
            /// </summary>
            public void SetProjZoomScale(float scale, Vector2 offset, bool canPanAsZoom, float spinAngle)
            {
                scale = Math.Min(10000, Math.Max(0.5f, scale));
                float maxOffset = 2;
                if (Math.Abs(offset.X) > maxOffset) offset.X = Math.Sign(offset.X) * maxOffset;
                if (Math.Abs(offset.Y) > maxOffset) offset.Y = Math.Sign(offset.Y) * maxOffset;
                refProjOffset = new ReferenceVector2(offset);
                refProjScale = new ReferenceFloat(scale);
                refProjSpinAngle = new ReferenceFloat(spinAngle);
                // Reassigning matProj runs its setter, which rebuilds matProjInternal from the
                // values just stored when is2DanZoomSet is true. Without this line the cached
                // matrix would keep the previous zoom.
                matProj = matProjOriginal;
            }
            /// <summary>
            /// Gives where the four normalized device corners land in pixels under the current 2D
            /// zoom. Normally the control's size is used; during a screen snapshot the back buffer
            /// size is used when it is known.
            /// </summary>
            public void GetProjZoomCornerPoints(out Vector2 vTL, out Vector2 vTR, out Vector2 vBL, out Vector2 vBR)
            {
                float wid = renderTarget.Width;
                float hgt = renderTarget.Height;
                if (graphicWindow.renderingScrSnapShot)
                {
                    if (this.refBackBufferWidth != null)
                        wid = this.refBackBufferWidth.i;
                    if (this.refBackBufferHeight != null)
                        hgt = this.refBackBufferHeight.i;
                }
                // The spin path needs all three values. If any one is missing, spin is ignored and
                // the branch below handles the offset and scale alone.
                if (refProjSpinAngle != null && refProjOffset != null && refProjScale != null)
                {
                    Matrix matProjInv = Matrix.Invert(matProjOriginal);
                    // With row vectors the chain is: undo the projection, spin by the negated
                    // angle, project again, shift, then scale. At an angle of 0 the first three
                    // steps cancel, which leaves the same matrix as the branch below.
                    Matrix matC = Matrix.RotationZ(-refProjSpinAngle.f) * matProjOriginal *
                        Matrix.Translation(refProjOffset.v.X, -refProjOffset.v.Y, 0) *
                        Matrix.Scaling(refProjScale.f, refProjScale.f, 1);
                    Matrix matD = matProjInv * matC;

                    Vector3 tl = Vector3.TransformCoordinate(new Vector3(-1, -1, 0), matD);
                    Vector3 tr = Vector3.TransformCoordinate(new Vector3(1, -1, 0), matD);
                    Vector3 bl = Vector3.TransformCoordinate(new Vector3(-1, 1, 0), matD);
                    Vector3 br = Vector3.TransformCoordinate(new Vector3(1, 1, 0), matD);

                    // Maps the range -1 to 1 onto 0 to the size. Example: scale 2, no offset, on
                    // an 800x600 view takes corner x -1 to -2, then 0.5*(-2+1)*800 = -400, so tl
                    // is (-400,-300). Zooming in therefore pushes the corners outside the
                    // viewport.
                    tl.X = (0.5f * (tl.X + 1)) * wid;
                    tl.Y = (0.5f * (tl.Y + 1)) * hgt;

                    tr.X = (0.5f * (tr.X + 1)) * wid;
                    tr.Y = (0.5f * (tr.Y + 1)) * hgt;

                    bl.X = (0.5f * (bl.X + 1)) * wid;
                    bl.Y = (0.5f * (bl.Y + 1)) * hgt;

                    br.X = (0.5f * (br.X + 1)) * wid;
                    br.Y = (0.5f * (br.Y + 1)) * hgt;

                    vTL = new Vector2(tl.X, tl.Y);
                    vTR = new Vector2(tr.X, tr.Y);
                    vBL = new Vector2(bl.X, bl.Y);
                    vBR = new Vector2(br.X, br.Y);
                }
                else
                {
                    // With neither value stored, matC stays Identity and the corners come out as
                    // the plain viewport corners (0,0), (wid,0), (0,hgt) and (wid,hgt).
                    Matrix matC = Matrix.Identity;
                    if (refProjScale != null && refProjOffset != null)
                    {
                        matC = Matrix.Translation(refProjOffset.v.X, -refProjOffset.v.Y, 0) *
                            Matrix.Scaling(refProjScale.f, refProjScale.f, 1);
                    }
                    else if (refProjOffset != null)
                    {
                        matC = Matrix.Translation(refProjOffset.v.X, -refProjOffset.v.Y, 0);
                    }
                    else if (refProjScale != null)
                    {
                        matC = Matrix.Scaling(refProjScale.f, refProjScale.f, 1);
                    }

                    Vector3 tl = Vector3.TransformCoordinate(new Vector3(-1, -1, 0), matC);
                    Vector3 tr = Vector3.TransformCoordinate(new Vector3(1, -1, 0), matC);
                    Vector3 bl = Vector3.TransformCoordinate(new Vector3(-1, 1, 0), matC);
                    Vector3 br = Vector3.TransformCoordinate(new Vector3(1, 1, 0), matC);

                    tl.X = (0.5f * (tl.X + 1)) * wid;
                    tl.Y = (0.5f * (tl.Y + 1)) * hgt;

                    tr.X = (0.5f * (tr.X + 1)) * wid;
                    tr.Y = (0.5f * (tr.Y + 1)) * hgt;

                    bl.X = (0.5f * (bl.X + 1)) * wid;
                    bl.Y = (0.5f * (bl.Y + 1)) * hgt;

                    br.X = (0.5f * (br.X + 1)) * wid;
                    br.Y = (0.5f * (br.Y + 1)) * hgt;

                    vTL = new Vector2(tl.X, tl.Y);
                    vTR = new Vector2(tr.X, tr.Y);
                    vBL = new Vector2(bl.X, bl.Y);
                    vBR = new Vector2(br.X, br.Y);
                }
            }
            /// <summary>
            /// Moves four pixel-space points by the current 2D zoom and leaves them unchanged when
            /// pan/zoom is off. Each point is made relative to the viewport center, scaled, rotated
            /// to match the top edge of the zoomed corner quad, then placed at the quad's center.
            /// </summary>
            public void Transform2D(ref Vector3 pt0, ref Vector3 pt1, ref Vector3 pt2, ref Vector3 pt3)
            {
                if (this.Is2DPanZoom)
                {
                    float wid = renderTarget.Width;
                    float hgt = renderTarget.Height;
                    if (graphicWindow.renderingScrSnapShot)
                    {
                        if (this.refBackBufferWidth != null)
                            wid = this.refBackBufferWidth.i;
                        if (this.refBackBufferHeight != null)
                            hgt = this.refBackBufferHeight.i;
                    }
                    Vector2 tl,tr,bl,br;
                    this.GetProjZoomCornerPoints(out tl, out tr, out bl, out br);
                    // The center of the quad is the mean of its corners, and the x axis runs along
                    // the top edge from tl to tr, which carries any spin. The y axis is z cross x,
                    // which is a 90 degree turn in the screen plane.
                    Vector2 vCenter = (tl + tr + bl + br) / 4;
                    Vector2 xaxis = My3DUtil.NormalizeVector2(tr - tl);
                    Vector3 org = new Vector3(vCenter.X, vCenter.Y, 0);
                    Vector3 px = new Vector3(xaxis.X, xaxis.Y, 0);
                    Vector3 pz = new Vector3(0,0,1);
                    Vector3 py = Vector3.Cross( pz, px);
                    // Translation(org) fills the fourth row with the quad center; the assignments
                    // below overwrite only the 3x3 rotation part, so that translation stays.
                    Matrix matT = Matrix.Translation(org);
                    matT.M11 = px.X; matT.M12 = px.Y; matT.M13 = px.Z;
                    matT.M21 = py.X; matT.M22 = py.Y; matT.M23 = py.Z;
                    matT.M31 = pz.X; matT.M32 = pz.Y; matT.M33 = pz.Z;
                    if (refProjScale != null)
                    {
                        matT = Matrix.Scaling(refProjScale.f, refProjScale.f, 1) * matT;
                    }
                    // Subtracting half the size first makes the viewport center the origin.
                    // Example: 800x600, scale 2, no spin or offset: the point (500,300) becomes
                    // (100,0), then (200,0), then (600,300).
                    matT = Matrix.Invert(Matrix.Translation(0.5f * wid, 0.5f * hgt, 0)) *
                        matT;
                    pt0 = Vector3.TransformCoordinate(pt0, matT);
                    pt1 = Vector3.TransformCoordinate(pt1, matT);
                    pt2 = Vector3.TransformCoordinate(pt2, matT);
                    pt3 = Vector3.TransformCoordinate(pt3, matT);
                }
            }
            /// <summary>
            /// Builds the zoomed projection as spin, then the original projection, then offset,
            /// then scale. The translation sits in the row that multiplies w, so after the divide
            /// the offset adds directly in device units, and the scale acts about the screen
            /// center. Example: offset 0.5 and scale 2 send the center 0 to (0+0.5)*2 = 1, the
            /// right edge.
            /// </summary>
            public Matrix GetMatProjInternal()
            {
                Matrix retValue = matProjOriginal;
                if (refProjScale != null && refProjOffset != null)
                {
                    retValue = retValue * Matrix.Translation(refProjOffset.v.X, refProjOffset.v.Y, 0) *
                        Matrix.Scaling(refProjScale.f, refProjScale.f, 1);
                }
                else if (refProjOffset != null)
                {
                    retValue = retValue * Matrix.Translation(refProjOffset.v.X, refProjOffset.v.Y, 0);
                }
                else if (refProjScale != null)
                {
                    retValue = retValue * Matrix.Scaling(refProjScale.f, refProjScale.f, 1);
                }

                // Placed before the projection, the rotation turns view-space coordinates about
                // the view axis and not the projected image.
                if (refProjSpinAngle != null)
                {
                    retValue = Matrix.RotationZ(refProjSpinAngle.f) * retValue;
                }
                return retValue;
            }
            /// <summary>
            /// The getter returns the zoomed matrix only while Is2DPanZoom is true. The setter
            /// always records the unzoomed matrix first, because GetMatProjInternal reads
            /// matProjOriginal.
            /// </summary>
            public Matrix matProj
            {
                get
                {
                    if (this.Is2DPanZoom)
                        return this.matProjInternal;
                    return matProjOriginal;
                }
                set
                {
                    this.matProjOriginal = value;
                    if (this.is2DanZoomSet)
                    {
                        this.matProjInternal = GetMatProjInternal();
                    }else
                    {
                        this.matProjInternal = value;
                    }
                }
            }
            public Matrix matProjInternal;
            public Matrix matProjOriginal;
            public Matrix matView;
            public bool AntiAliasEnabled { get { return graphicWindow.AntiAliasEnabled; } }
            public bool floorGridVisible { get { return gridVisible && !orthographicGridVisible; } set { floorGridVisible2 = value; } }
            public bool floorGridVisible2;
            public bool workplaneGridVisible;
            public bool orthographicGridVisible;
            public Vector3 gridStartPt;
            public int numGridH;
            public int numGridV;
            public double gridSpaceH;
            public double gridSpaceV;
            public ReferenceSizeF refGridSize, refFloorSize, refWorkplaneSize;

            public ViewNavigateType viewNavigateTypeInternal;
            public ViewPortSettingContents viewPortSettingContentsSaved;
            public ViewPortSettings ViewPortSettingsBeforeDirSnap;
            public ViewPortSettings customViewSettings;
            public ViewPortSettings frontViewSettings;
            public ViewPortSettings backViewSettings;
            public ViewPortSettings leftViewSettings;
            public ViewPortSettings rightViewSettings;
            public ViewPortSettings topViewSettings;
            public ViewPortSettings bottomViewSettings;
            public ViewPortSettings uvViewSettings;
            //
            // shared among viewports
            //
            public PresentParameters presentParametersUsed;
            /// <summary>
            /// Used in place of the control's size during screen snapshots by
            /// GetProjZoomCornerPoints and Transform2D; null means fall back to the control's size.
            /// </summary>
            public ReferenceInt refBackBufferWidth;
            public ReferenceInt refBackBufferHeight;
            /// <summary>
            /// Starting at 1 keeps fAspect at a finite 1.0 before the first real size is known.
            /// </summary>
            public int backBufferWidth = 1;
            public int backBufferHeight = 1;
            public int backBufferWidthAtLastRendering;
            public int backBufferHeightAtLastRendering;
            public bool deviceResetting;
            //
            // used in rendering window
            //
            public static bool ChangingViewportLayout;
            public bool hidden;
            public bool Hidden
            {
                get
                {
                    if (ChangingViewportLayout) return false;
                    return hidden;
                }
            }
            /// <summary>
            /// Cleared by SetRenderTarget so that the mouse hooking tracked by this flag counts as
            /// not yet done for a new control.
            /// </summary>
            private bool hookMouseEventDone;
            public bool active = true;
            GraphicsDeviceManager graphicsDeviceManager;
            /// <summary>
            /// Reached through the device manager, which the constructor creates last, so any
            /// access before that point throws a NullReferenceException.
            /// </summary>
            public Device device
            {
                get
                {
                    return graphicsDeviceManager.Direct3D9.Device;
                }
            }
            public bool gridVisible;

            public LightsViewportAttachingInfo lightsViewportAttachingInfo;
            public AOObject aoObject;
            public bool aoEnabledBase = false;
            //
            // Directional view presets
            //
            public bool useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
            /// <summary>
            /// Identity when world space is forced for this target, otherwise the shared static
            /// frame. The axis helpers invert this matrix before using it.
            /// </summary>
            public Matrix directionalViewDefinitionMatrix { get {
                    if (useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime)
                    {
                        return Matrix.Identity;
                    }
                    return PresentTarget.DirectionalViewDefinitionMatrix;
                } }
            public System.Drawing.Point[] viewportBorderPts = new System.Drawing.Point[9];
            /// <summary>
            /// SetDefaultViewData runs while graphicWindow and renderTarget are still null, and
            /// before changeFlags and cursorClerk exist. Eight control events are hooked here;
            /// drag-drop is hooked only when no render thread is used.
            /// </summary>
            public PresentTarget(AbstractGraphicWindow graphicWindow, Control renderTarget, int index)
            {
                this.aoObject = new AOObject(this);
                this.index = index;
                this.SetDefaultViewData();
                this.changeFlags = new ChangeFlags(this);
                this.graphicWindow = graphicWindow;
                this.renderTarget = renderTarget;
                this.renderTarget.Resize += new EventHandler(renderTarget_Resize);
                this.renderTarget.SizeChanged += new EventHandler(renderTarget_SizeChanged);
                this.renderTarget.VisibleChanged += new EventHandler(renderTarget_VisibleChanged);
                this.renderTarget.Move += new EventHandler(renderTarget_Move);
                this.renderTarget.GotFocus += new EventHandler(renderTarget_GotFocus);
                this.renderTarget.LostFocus += new EventHandler(renderTarget_LostFocus);
                this.renderTarget.Paint += new PaintEventHandler(renderTarget_Paint);
                this.renderTarget.MouseCaptureChanged += new EventHandler(RenderTarget_MouseCaptureChanged);
                cursorClerk = new CursorClerk(this.graphicWindow, this);

                this.renderTarget.Cursor = Cursors.Arrow;

                active = true;

                if (!UsingRenderThread)
                {
                    SetDragDropSettings();
                }
                // Marking the saved contents as applied lets the first SaveViewPortSettingContents
                // call take a snapshot.
                viewPortSettingContentsSaved.applied = true;
                graphicsDeviceManager = new GraphicsDeviceManager(this);
            }
            /// <summary>
            /// Runs the basic constructor first, then replaces the AOObject and ChangeFlags it
            /// created with new ones, and creates the device from the given adapter, type, flags
            /// and parameters.
            /// </summary>
            public PresentTarget(AbstractGraphicWindow graphicWindow,
                Control renderTarget, 
                int adapterOrdinal, 
                DeviceType deviceType, 
                CreateFlags createFlags, 
                PresentParameters presentParameters,
                int index)
                : this(graphicWindow, renderTarget, index)
            {
                this.aoObject = new AOObject(this);
                this.changeFlags = new ChangeFlags(this);
                CreateDevice(adapterOrdinal, deviceType, createFlags, presentParameters);
                active = true;
            }

            private void RenderTarget_MouseCaptureChanged(object sender, EventArgs e)
            {
            }
            
            /// <summary>
            /// Each call adds one more subscription to each of the three drag events, so a repeated
            /// call on the same control makes each handler run more than once.
            /// </summary>
            public void SetDragDropSettings()
            {
                renderTarget.AllowDrop = true;
			    renderTarget.DragEnter += new DragEventHandler(renderTarget_DragEnter);
			    renderTarget.DragOver += new DragEventHandler(renderTarget_DragOver);
			    renderTarget.DragDrop += new DragEventHandler(renderTarget_DragDrop);
            }
            /// <summary>
            /// Hooks every event onto the new control, then rebuilds the device for it. Handlers on
            /// the previous control are removed first.
            /// </summary>
            public void SetRenderTarget(Control renderTarget)
            {
                // The remaining steps must run in order: detach from the old control, attach to
                // the new one, then call ChangeDevice.
                hookMouseEventDone = false;
                if (this.renderTarget != null)
                {
                    // A new delegate for the same instance method compares equal to the one that
                    // was added, so removal works. Removing a handler that was never added, such
                    // as the drag handlers under a render thread, does nothing.
                    this.renderTarget.Resize -= new EventHandler(renderTarget_Resize);
                    this.renderTarget.SizeChanged -= new EventHandler(renderTarget_SizeChanged);
                    this.renderTarget.VisibleChanged -= new EventHandler(renderTarget_VisibleChanged);
                    this.renderTarget.Move -= new EventHandler(renderTarget_Move);
                    this.renderTarget.GotFocus -= new EventHandler(renderTarget_GotFocus);
                    this.renderTarget.LostFocus -= new EventHandler(renderTarget_LostFocus);
                    this.renderTarget.Paint -= new PaintEventHandler(renderTarget_Paint);
                    this.renderTarget.MouseCaptureChanged -= new EventHandler(RenderTarget_MouseCaptureChanged);
                    this.renderTarget.DragEnter -= new DragEventHandler(renderTarget_DragEnter);
                    this.renderTarget.DragOver -= new DragEventHandler(renderTarget_DragOver);
                    this.renderTarget.DragDrop -= new DragEventHandler(renderTarget_DragDrop);
                }
                this.renderTarget = renderTarget;
                this.renderTarget.Resize += new EventHandler(renderTarget_Resize);
                this.renderTarget.SizeChanged += new EventHandler(renderTarget_SizeChanged);
                this.renderTarget.VisibleChanged += new EventHandler(renderTarget_VisibleChanged);
                this.renderTarget.Move += new EventHandler(renderTarget_Move);
                this.renderTarget.GotFocus += new EventHandler(renderTarget_GotFocus);
                this.renderTarget.LostFocus += new EventHandler(renderTarget_LostFocus);
                this.renderTarget.Paint += new PaintEventHandler(renderTarget_Paint);
                this.renderTarget.Cursor = Cursors.Arrow;
                // Drag-drop is enabled here whatever UsingRenderThread holds, unlike in the
                // constructor.
                this.renderTarget.AllowDrop = true;
                this.renderTarget.DragEnter += new DragEventHandler(renderTarget_DragEnter);
                this.renderTarget.DragOver += new DragEventHandler(renderTarget_DragOver);
                this.renderTarget.DragDrop += new DragEventHandler(renderTarget_DragDrop);
                ChangeDevice();
            }
            /// <summary>
            /// Takes a snapshot only when the previous one is marked applied, and then clears that
            /// mark. Later calls keep the first snapshot until something sets applied again.
            /// </summary>
            public void SaveViewPortSettingContents()
            {
                if (viewPortSettingContentsSaved.applied)
                {
                    viewPortSettingContentsSaved.applied = false;
                    viewPortSettingContentsSaved.orthographicView = this.orthographicView;
                    viewPortSettingContentsSaved.orthoScale = this.orthoScale;
                    viewPortSettingContentsSaved.showGrid = this.showGrid;
                    viewPortSettingContentsSaved.viewType = viewType;
                    viewPortSettingContentsSaved.isUVView = isUVView;
                    viewPortSettingContentsSaved.matView = matView;
                    // Read through the properties, so the saved projection includes the 2D zoom
                    // when it is active, and the saved view angle is the clamped one.
                    viewPortSettingContentsSaved.matProj = matProj;
                    viewPortSettingContentsSaved.vEyePt = vEyePt;
                    viewPortSettingContentsSaved.vLookAtPt = vEyeLookAtPt;
                    viewPortSettingContentsSaved.vEyeUp = vEyeUp;
                    viewPortSettingContentsSaved.vFixedEyeUp = vFixedEyeUp;
                    viewPortSettingContentsSaved.nearPlanePos = nearViewPlanePos;
                    viewPortSettingContentsSaved.farPlanePos = farViewPlanePos;
                    viewPortSettingContentsSaved.eyeViewAngle = eyeViewAngle;
                    viewPortSettingContentsSaved.fAspect = this.fAspect;
                    viewPortSettingContentsSaved.orthoLength = orthoLength;
                }
            }
        }
    }
}
