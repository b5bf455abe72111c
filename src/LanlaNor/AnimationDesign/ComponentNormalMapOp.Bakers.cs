/*
 * Bakes per-point ambient occlusion for a component by rendering its surroundings from each sample
 * point and measuring how much of the view is covered. AORenderUnit takes the slice of points
 * [indexStart, indexStart + amount) and runs it on its own thread. It works in one of two modes:
 * it hands the slice to AORenderer.ComputeByRays, or it renders with an occlusion query per ray
 * direction, averages the results and writes them into the shared rs array. AORenderer owns a
 * private Direct3D device on a hidden panel, with a square render target and the per-component
 * vertex data, and IniRender must run before Render_Ambient2 calls and EndRender after them.
 * SideThreadBaker adds a one-sided ray/triangle hit test.
 */
using System;
using System.IO;
using System.Windows;
using System.Drawing;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using static LanlaNor.CustomVertex;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        partial class SideThreadBaker
        {
            /// <summary>
            /// Möller–Trumbore test that returns only whether the ray hits the face at a distance
            /// of at least snapRange; it gives no hit point or distance. Example, taking
            /// face.normal as (0,0,1): triangle (0,0,0),(1,0,0),(0,1,0) with a ray from
            /// (0.2,0.2,-1) along (0,0,1) gives det = -1, t = 1, u = 0.2 and v = 0.2, so it hits
            /// whenever snapRange &lt;= 1.
            /// </summary>
            bool RayTriangleIntersect1(Component.FaceNormalInfo face, Vector3 rayPt, Vector3 rayDir, float snapRange)
            {
                // snip to only one side

                Vector3 E1, E2;
                Vector3 T, P, Q;
                float det;

                // Faces whose normal points against the ray direction are rejected, so only faces
                // seen from their back, with the normal along the ray, can be hit.
                if (Vector3.Dot(face.normal, rayDir) < 0)
                    return false;

                // Triangle edges from vPos1; u is measured along E1 and v along E2.
                E1 = face.vPos2 - face.vPos1;
                E2 = face.vPos3 - face.vPos1;

                // P is shared by the determinant and the u term; det is zero when the ray lies
                // parallel to the triangle plane.
                P = Vector3.Cross(rayDir, E2);
                det = Vector3.Dot(E1, P);
                // The exact-zero check misses tiny determinants, so the infinity and NaN check on
                // the reciprocal is what catches those.
                if (det == 0)
                    return false;
                float invDet = 1f / det;
                if (float.IsInfinity(invDet) || float.IsNaN(invDet))
                    return false;

                // T is the ray origin relative to vPos1, and Q is reused for both the distance and
                // the v term.
                T = rayPt - face.vPos1;

                Q = Vector3.Cross(T, E1);

                // invDet * (E2·Q) is the distance along rayDir when rayDir is unit length; hits
                // behind the origin, or nearer than snapRange, are dropped.
                if (invDet * Vector3.Dot(E2, Q) < snapRange)
                    return false;

                // u must lie in [0,1]; NaN or infinity from a degenerate face also rejects.
                float u = invDet * Vector3.Dot(T, P);
                if (float.IsInfinity(u) || float.IsNaN(u)
                    || u < 0 || u > 1)
                    return false;

                // v must be non-negative and u + v must not pass 1, which keeps the hit inside the
                // triangle and not just inside the parallelogram spanned by E1 and E2.
                float v = invDet * Vector3.Dot(rayDir, Q);
                if (float.IsInfinity(v) || float.IsNaN(v)
                    || v < 0 || u + v > 1)
                    return false;

                return true;
            } // RayTriangleIntersect1
        } // SideThreadBaker

        /// <summary>
        /// One worker over a contiguous slice of sample points; it writes only rs[indexStart ..
        /// indexStart + amount - 1], so several units can share the same arrays.
        /// </summary>
        class AORenderUnit
        {
            ComponentNormalMapOp componentNormalMapOp;
            AORenderer aoRenderer;
            Component component;
            /// <summary>
            /// Sample points and their normals in the component's local space, indexed in step with
            /// rs.
            /// </summary>
            Vector3[] rayPts;
            Vector3[] rayPtNormals;
            /// <summary>
            /// Output occlusion values, one per sample point, clamped to [0,1] in rasterization
            /// mode.
            /// </summary>
            float[] rs;

            /// <summary>
            /// Inputs for the ray mode only; a non-null ccc selects that mode in Render and in
            /// Dispose.
            /// </summary>
            Vector3[] arRays;
            My3DUtil.TriObj[] tris;
            Component.CubicCellContainer ccc;

            int indexStart;
            int amount;
            System.Threading.Thread thread;

            /// <summary>
            /// Set when either mode finishes, including after a cancelled loop; it is a plain field
            /// with no memory barrier.
            /// </summary>
            public bool isActionDone;

            /// <summary>
            /// Rasterization-mode constructor; arRays, tris and ccc stay null, so Render uses the
            /// occlusion-query path.
            /// </summary>
            public AORenderUnit
            (
                ComponentNormalMapOp componentNormalMapOp,
                AORenderer aoRenderer,
                Component component,
                float[] rs, Vector3[] rayPts, Vector3[] rayPtNormals,
                int indexStart, int amount
            )
            {
                this.componentNormalMapOp = componentNormalMapOp;
                this.aoRenderer = aoRenderer;
                this.component = component;
                this.rs = rs;
                this.rayPts = rayPts;
                this.rayPtNormals = rayPtNormals;
                this.indexStart = indexStart;
                this.amount = amount;
            }
            /// <summary>
            /// Ray-mode constructor; passing a non-null ccc makes Render delegate to ComputeByRays.
            /// </summary>
            public AORenderUnit
            (
                ComponentNormalMapOp componentNormalMapOp,
                AORenderer aoRenderer,
                Component component,
                float[] rs, Vector3[] rayPts, Vector3[] rayPtNormals,
                int indexStart, int amount,
                Vector3[] arRays, My3DUtil.TriObj[] tris, Component.CubicCellContainer ccc
             ) : this(componentNormalMapOp, aoRenderer, component, rs, rayPts, rayPtNormals, indexStart, amount)
            {
                this.arRays = arRays;
                this.tris = tris;
                this.ccc = ccc;
            }

            /// <summary>
            /// Runs Render on a new thread and returns at once; callers learn of completion through
            /// isActionDone.
            /// </summary>
            public void Start()
            {
                thread = new System.Threading.Thread(new System.Threading.ThreadStart(Render));
                thread.Start();
            }

            /// <summary>
            /// For each point, the ambient value is the mean over all AO ray directions of what
            /// Render_Ambient2 returns for a view looking out from the point.
            /// </summary>
            void Render()
            {
                if (ccc != null)
                {
                    RenderByRays();
                    return;
                }
                // Opens the device scene and binds the first render component's buffers; EndRender
                // below closes it, even after a cancel.
                aoRenderer.IniRender();
                for (int i = indexStart; i < indexStart + amount; i++)
                {
                    // Cancelling leaves the rest of the slice unwritten.
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;

                    // Shared progress counter, advanced by 0.9 per point from every worker without
                    // synchronisation.
                    AbstractGraphicWindow.RefProcessCount.f += 0.9f;

                    Vector3 pt = rayPts[i];
                    Vector3 n = rayPtNormals[i];


                    // The point and normal go to world space through the component frame's
                    // combined matrix, the same matrix IniRender sets as the world transform.
                    pt = Vector3.TransformCoordinate(pt, component.frame.CombinedTransformationMatrix);
                    Vector3 normal = Vector3.TransformNormal(n, component.frame.CombinedTransformationMatrix);
                    normal = My3DUtil.NormalizeVector3(normal);

                    // Degenerate normals are skipped, so rs[i] keeps whatever value it already
                    // had.
                    if (normal == Vector3.Zero)
                    { //bad vertex don't process
                        continue;
                    }

                    // Local frame whose X axis is the normal and whose origin is the point; the
                    // stored eye, look-at and up vectors are given in this frame.
                    Matrix matBaseFrame = My3DUtil.BuildMatrixFromXAxis(normal);
                    matBaseFrame.M41 = pt.X;
                    matBaseFrame.M42 = pt.Y;
                    matBaseFrame.M43 = pt.Z;

                    float r = 0;
                    int iTerm = 0;
                    // The loop count comes from aoRays, while aoEyePts, aoEyeLookAtPts and
                    // aoEyeUps are indexed by k, so all four lists must be at least that long.
                    for (int k = 0; k < componentNormalMapOp.aoRays.Count; k++)
                    {
                        Vector3 aoEyePt = Vector3.TransformCoordinate((Vector3)componentNormalMapOp.aoEyePts[k], matBaseFrame);
                        Vector3 aoEyeLookAtPt = Vector3.TransformCoordinate((Vector3)componentNormalMapOp.aoEyeLookAtPts[k], matBaseFrame);
                        Vector3 rayDir = My3DUtil.NormalizeVector3(aoEyeLookAtPt - aoEyePt);
                        Vector3 aoEyeUp = Vector3.TransformNormal((Vector3)componentNormalMapOp.aoEyeUps[k], matBaseFrame);
                        // LookAtLH needs an up vector that is not parallel to the view direction,
                        // so in that case the frame's own Y axis is used.
                        if (My3DUtil.NormalizeVector3(Vector3.Cross(aoEyeUp, rayDir)) == Vector3.Zero)
                        {
                            aoEyeUp = Vector3.TransformNormal(new Vector3(0, 1f, 0), matBaseFrame);
                        }

                        // The view is set here because Render_Ambient2 draws with whatever view is
                        // already on the device.
                        Matrix matView = Matrix.LookAtLH(aoEyePt, aoEyeLookAtPt, aoEyeUp);
                        aoRenderer.device.SetTransform(TransformState.View, matView);

                        r += aoRenderer.Render_Ambient2(matView);
                        iTerm++;
                    }
                    // With no AO rays iTerm stays 0 and rs[i] is left untouched. Example: results
                    // 0.6 and 0.8 average to 0.7; a mean of 1.2 would clamp to 1.
                    if (iTerm > 0)
                    {
                        r /= iTerm;
                        rs[i] = Math.Min(1f, Math.Max(0f, r));
                    }
                }
                aoRenderer.EndRender();
                isActionDone = true;

            } // Render


            /// <summary>
            /// The ray path does not touch the device scene; all work and writes into rs happen
            /// inside ComputeByRays.
            /// </summary>
            public void RenderByRays()
            {
                aoRenderer.ComputeByRays(rs, indexStart, amount, arRays, rayPts, rayPtNormals, tris, ccc);
                isActionDone = true;
            }

            /// <summary>
            /// Only the rasterization mode disposes the renderer; in ray mode this unit leaves it
            /// alone.
            /// </summary>
            internal void Dispose()
            {
                if (ccc == null)
                    aoRenderer.Dispose();
            }
        } // AORenderUnit

        partial class AORenderer
        {
            ComponentNormalMapOp operation;

            /// <summary>
            /// Side length in pixels of the back buffer, render texture, RenderToSurface and
            /// viewport.
            /// </summary>
            public int txSize;

            /// <summary>
            /// Scene bounds that size the far plane and the backdrop box and ground.
            /// </summary>
            float boundingSizeX;
            float boundingSizeY;
            float boundingSizeZ;
            Vector3 vBoundingCenter;
            float nearPlanePos;

            int whiteColor = Color.White.ToArgb();
            /// <summary>
            /// Clear colour, also compared against the centre pixel in Render_Shadow.
            /// </summary>
            int backColor = Color.Red.ToArgb();

            public Device device;
            public Texture texture;
            public RenderToSurface rts;
            public Viewport viewport;
            public Surface renderSurface;

            VertexBuffer vbBox;
            VertexBuffer vbGround;
            Matrix matBox;
            Matrix matGround;

            /// <summary>
            /// Counts the pixels drawn between Issue.Begin and Issue.End, which gives the ambient
            /// estimate.
            /// </summary>
            Query occlusionQuery;
            /// <summary>
            /// Denominator for the ambient fraction, taken from operation.aoRenderSize and not from
            /// txSize.
            /// </summary>
            float totalPixels;


            public AORenderer(ComponentNormalMapOp operation)
            {
                this.operation = operation;
            }

            /// <summary>
            /// One RenderComponent per input component, each holding buffers built on this
            /// renderer's device.
            /// </summary>
            public ArrayList renderComponents = new ArrayList();
            /// <summary>
            /// Builds a separate hardware device bound to a hidden panel, so the renderer draws
            /// off-screen with its own device.
            /// </summary>
            public AORenderer(ComponentNormalMapOp operation,
                                ArrayList components,
                                int txSizeIn,
                                float boundingSizeX,
                                float boundingSizeY,
                                float boundingSizeZ,
                                Vector3 vBoundingCenter,
                                float nearPlanePos)
            {
                renderComponents = new ArrayList();

                this.operation = operation;
                this.txSize = txSizeIn;
                this.boundingSizeX = boundingSizeX;
                this.boundingSizeY = boundingSizeY;
                this.boundingSizeZ = boundingSizeZ;
                this.vBoundingCenter = vBoundingCenter;
                this.nearPlanePos = nearPlanePos;

                PresentParameters pp = new PresentParameters();
                {
                    pp.Windowed = true;
                    pp.SwapEffect = SwapEffect.Discard;
                    pp.EnableAutoDepthStencil = false;
                    pp.AutoDepthStencilFormat = Format.D16;
                    pp.BackBufferWidth = (int)txSize;
                    pp.BackBufferHeight = (int)txSize;

                    // The panel is never shown; it only supplies a window handle for the device.
                    System.Windows.Forms.Panel panelMain = new System.Windows.Forms.Panel();
                    panelMain.Size = new System.Drawing.Size((int)txSize, (int)txSize);
                    panelMain.Visible = false;

                    device = new Device(new Direct3D(), 0, DeviceType.Hardware, panelMain.Handle,
                                        CreateFlags.HardwareVertexProcessing, pp);
                    // Starting view copied from the main window's default present target; the AO
                    // paths replace it per sample.
                    device.SetTransform(TransformState.View,
                                        ((AbstractGraphicWindow)this.operation.modelDesigner.graphicWindow).defaultPresentTarget.matView);

                    // set projection matrix
                    float farZ = 1.1f * (float)Math.Sqrt(4 * boundingSizeX * boundingSizeX + 4 * boundingSizeY * boundingSizeY + 4 * boundingSizeZ * boundingSizeZ);
                    // farZ from the line above equals 1.1 times twice the bounds' diagonal.
                    // Example: sizes 1,1,1 give 1.1 * sqrt(12) ≈ 3.81.
                    float nearZ = nearPlanePos;
                    // Default field of view is π/3 (about 1.047 rad); the single-ray mode uses a
                    // wider fixed angle.
                    float fieldOfView = (float)Math.PI / 3f;
                    if (ComponentNormalMapOp.UseOneAORay)
                    {
                        fieldOfView = 1.4959966f;
                    }
                    // Aspect ratio 1 matches the square target.
                    Matrix matProj = Matrix.PerspectiveFovLH(fieldOfView, 1f, nearZ, farZ);
                    device.SetTransform(TransformState.Projection, matProj);

                    // Managed single-level texture whose level-0 surface is the target for
                    // RenderToSurface scenes in Render_1 and Render_Shadow.
                    texture = new Texture(device, txSize, txSize, 1, Usage.None, Format.A8R8G8B8, Pool.Managed);
                    renderSurface = texture.GetSurfaceLevel(0);
                    {
                        rts = new RenderToSurface(device, txSize, txSize, Format.A8R8G8B8, Format.D16);
                    }
                } //pp;

                // Covers the whole square target with depth range 0 to 1.
                viewport = new Viewport();
                viewport.Width = txSize;
                viewport.Height = txSize;
                viewport.MaxZ = 1;

                // Box and ground are unit-sized meshes scaled to twice the bounding size on each
                // axis, so the box encloses the scene around vBoundingCenter.
                float blockEnlargeCoe = 2f;
                {
                    Matrix matScale = Matrix.Scaling(blockEnlargeCoe * boundingSizeX, blockEnlargeCoe * boundingSizeY, blockEnlargeCoe * boundingSizeZ);
                    matBox = matScale * Matrix.Translation(vBoundingCenter);

                    // The ground sits 0.75 * boundingSizeY below the centre. Example: centre Y 0
                    // and size 2 put it at Y = -1.5.
                    matGround = matScale * Matrix.Translation(
                        new Vector3(
                        vBoundingCenter.X,
                        vBoundingCenter.Y - 0.75f * boundingSizeY,
                        vBoundingCenter.Z));

                    // 36 vertices, 12 triangles for the cube; 6 vertices, 2 triangles for the
                    // ground. Both are filled once right after creation.
                    vbBox = new VertexBuffer(device, 6 * 6 * PositionColored.Size, Usage.WriteOnly | Usage.Dynamic, PositionColored.Format, Pool.Default);
                    vbBox_Created(vbBox, null);

                    occlusionQuery = new Query(device, QueryType.Occlusion);
                    // Example: aoRenderSize 64 gives 4096.
                    totalPixels = operation.aoRenderSize * operation.aoRenderSize;

                    vbGround = new VertexBuffer(device, 6 * PositionColored.Size, Usage.WriteOnly | Usage.Dynamic, PositionColored.Format, Pool.Default);
                    vbGround_Created(vbGround, null);
                }

                // Each component gets its own GPU buffers on this device.
                foreach (Component c in components)
                    renderComponents.Add(new RenderComponent(c, device));
            } // AORenderer

            /// <summary>
            /// Copies the settings and components into a new renderer, which builds a fresh device,
            /// texture and buffers; nothing is shared with the source.
            /// </summary>
            public AORenderer Clone()
            {
                ArrayList cs = new ArrayList();
                foreach (RenderComponent rc in renderComponents)
                    cs.Add(rc.component);

                return new AORenderer(operation, cs, txSize, boundingSizeX, boundingSizeY,
                                        boundingSizeZ, vBoundingCenter, nearPlanePos);
            }

            /// <summary>
            /// Unit square in the XZ plane at Y = 0, drawn as two white triangles.
            /// </summary>
            void vbGround_Created(object sender, EventArgs e)
            {
                PositionColored[] astvt = new PositionColored[6];

                astvt[0] = new PositionColored(new Vector3(-0.5f, 0, 0.5f), Color.White.ToArgb());
                astvt[1] = new PositionColored(new Vector3(-0.5f, 0, -0.5f), Color.White.ToArgb());
                astvt[2] = new PositionColored(new Vector3(0.5f, 0, -0.5f), Color.White.ToArgb());

                astvt[3] = new PositionColored(new Vector3(-0.5f, 0, 0.5f), Color.White.ToArgb());
                astvt[4] = new PositionColored(new Vector3(0.5f, 0, -0.5f), Color.White.ToArgb());
                astvt[5] = new PositionColored(new Vector3(0.5f, 0, 0.5f), Color.White.ToArgb());

                // Discard lock over the whole buffer, which is rewritten from offset 0.
                DataStream stm = vbGround.Lock(0, 0, LockFlags.Discard);
                stm.Seek(0, System.IO.SeekOrigin.Begin);
                stm.WriteRange(astvt);
                vbGround.Unlock();
            }


            /// <summary>
            /// Unit cube centred at the origin, two triangles per face, each face in its own
            /// colour.
            /// </summary>
            void vbBox_Created(object sender, EventArgs e)
            {
                PositionColored[] astvt = new PositionColored[6 * 6];

                astvt[0] = new PositionColored(new Vector3(-0.5f, 0.5f, 0.5f), Color.Red.ToArgb());
                astvt[1] = new PositionColored(new Vector3(-0.5f, -0.5f, 0.5f), Color.Red.ToArgb());
                astvt[2] = new PositionColored(new Vector3(0.5f, 0.5f, 0.5f), Color.Red.ToArgb());
                astvt[3] = new PositionColored(new Vector3(-0.5f, -0.5f, 0.5f), Color.Red.ToArgb());
                astvt[4] = new PositionColored(new Vector3(0.5f, -0.5f, 0.5f), Color.Red.ToArgb());
                astvt[5] = new PositionColored(new Vector3(0.5f, 0.5f, 0.5f), Color.Red.ToArgb());

                astvt[6] = new PositionColored(new Vector3(-0.5f, 0.5f, -0.5f), Color.Blue.ToArgb());
                astvt[7] = new PositionColored(new Vector3(0.5f, 0.5f, -0.5f), Color.Blue.ToArgb());
                astvt[8] = new PositionColored(new Vector3(-0.5f, -0.5f, -0.5f), Color.Blue.ToArgb());
                astvt[9] = new PositionColored(new Vector3(-0.5f, -0.5f, -0.5f), Color.Blue.ToArgb());
                astvt[10] = new PositionColored(new Vector3(0.5f, 0.5f, -0.5f), Color.Blue.ToArgb());
                astvt[11] = new PositionColored(new Vector3(0.5f, -0.5f, -0.5f), Color.Blue.ToArgb());

                astvt[12] = new PositionColored(new Vector3(-0.5f, 0.5f, 0.5f), Color.Yellow.ToArgb());
                astvt[13] = new PositionColored(new Vector3(0.5f, 0.5f, -0.5f), Color.Yellow.ToArgb());
                astvt[14] = new PositionColored(new Vector3(-0.5f, 0.5f, -0.5f), Color.Yellow.ToArgb());

                astvt[15] = new PositionColored(new Vector3(-0.5f, 0.5f, 0.5f), Color.Yellow.ToArgb());
                astvt[16] = new PositionColored(new Vector3(0.5f, 0.5f, 0.5f), Color.Yellow.ToArgb());
                astvt[17] = new PositionColored(new Vector3(0.5f, 0.5f, -0.5f), Color.Yellow.ToArgb());

                astvt[18] = new PositionColored(new Vector3(-0.5f, -0.5f, 0.5f), Color.Purple.ToArgb());
                astvt[19] = new PositionColored(new Vector3(-0.5f, -0.5f, -0.5f), Color.Purple.ToArgb());
                astvt[20] = new PositionColored(new Vector3(0.5f, -0.5f, -0.5f), Color.Purple.ToArgb());

                astvt[21] = new PositionColored(new Vector3(-0.5f, -0.5f, 0.5f), Color.Purple.ToArgb());
                astvt[22] = new PositionColored(new Vector3(0.5f, -0.5f, -0.5f), Color.Purple.ToArgb());
                astvt[23] = new PositionColored(new Vector3(0.5f, -0.5f, 0.5f), Color.Purple.ToArgb());

                astvt[24] = new PositionColored(new Vector3(-0.5f, 0.5f, 0.5f), Color.Lime.ToArgb());
                astvt[25] = new PositionColored(new Vector3(-0.5f, -0.5f, -0.5f), Color.Lime.ToArgb());
                astvt[26] = new PositionColored(new Vector3(-0.5f, -0.5f, 0.5f), Color.Lime.ToArgb());

                astvt[27] = new PositionColored(new Vector3(-0.5f, 0.5f, -0.5f), Color.Lime.ToArgb());
                astvt[28] = new PositionColored(new Vector3(-0.5f, -0.5f, -0.5f), Color.Lime.ToArgb());
                astvt[29] = new PositionColored(new Vector3(-0.5f, 0.5f, 0.5f), Color.Lime.ToArgb());

                astvt[30] = new PositionColored(new Vector3(0.5f, 0.5f, 0.5f), Color.Green.ToArgb());
                astvt[31] = new PositionColored(new Vector3(0.5f, -0.5f, 0.5f), Color.Green.ToArgb());
                astvt[32] = new PositionColored(new Vector3(0.5f, -0.5f, -0.5f), Color.Green.ToArgb());

                astvt[33] = new PositionColored(new Vector3(0.5f, 0.5f, -0.5f), Color.Green.ToArgb());
                astvt[34] = new PositionColored(new Vector3(0.5f, 0.5f, 0.5f), Color.Green.ToArgb());
                astvt[35] = new PositionColored(new Vector3(0.5f, -0.5f, -0.5f), Color.Green.ToArgb());

                DataStream stm = vbBox.Lock(0, 0, LockFlags.Discard);
                stm.Seek(0, System.IO.SeekOrigin.Begin);
                stm.WriteRange(astvt);
                vbBox.Unlock();
            }

            /// <summary>
            /// Draws only the ground and backdrop box, in wireframe, into the texture surface, then
            /// puts back the lighting, cull and fill states read before drawing.
            /// </summary>
            public void Render_1(Matrix matView, Matrix matProj)
            {
                device.SetTransform(TransformState.View, matView);
                device.SetTransform(TransformState.Projection, matProj);

                rts.BeginScene(renderSurface, viewport);

                Character.UpdateEffectValues((AbstractGraphicWindow)operation.graphicWindow);

                // These states are read after the caller's matrices are set, so only the render
                // states get back their earlier values.
                bool renderLightProp_old = device.GetRenderState<bool>(RenderState.Lighting);
                Cull cullingProp_old = (Cull)device.GetRenderState<Cull>(RenderState.CullMode);
                FillMode shadingProp_old = (FillMode)device.GetRenderState<FillMode>(RenderState.FillMode);
                Matrix matViewOld = device.GetTransform(TransformState.View);
                Matrix matProjOld = device.GetTransform(TransformState.Projection);

                device.SetRenderState(RenderState.Lighting, false);
                device.SetRenderState(RenderState.CullMode, Cull.None);
                device.SetRenderState(RenderState.FillMode, FillMode.Wireframe);
                device.SetRenderState(RenderState.AlphaBlendEnable, false);

                // Cleared to gray with zero alpha before drawing.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                                System.Drawing.Color.FromArgb(0, System.Drawing.Color.Gray), 1.0f, 0);

                //white base plane
                device.SetTransform(TransformState.World, matGround);
                device.SetStreamSource(0, vbGround, 0, PositionColored.Size);
                device.VertexFormat = PositionColored.Format;
                // Ground first, then the 12 cube triangles, each with its own world matrix.
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, 2);//draw base plane

                device.SetTransform(TransformState.World, matBox);
                device.SetStreamSource(0, vbBox, 0, PositionColored.Size);
                device.VertexFormat = PositionColored.Format;
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, 12);

                rts.EndScene(Filter.None);

                device.SetRenderState<bool>(RenderState.Lighting, renderLightProp_old);
                device.SetRenderState<Cull>(RenderState.CullMode, cullingProp_old);
                device.SetRenderState<FillMode>(RenderState.FillMode, shadingProp_old);
                device.SetTransform(TransformState.View, matViewOld);
                device.SetTransform(TransformState.Projection, matProjOld);
            } //Render_1

            /// <summary>
            /// Occlusion-query ambient estimate that sets the view and clears itself. Example: 1024
            /// of 4096 pixels drawn returns 0.75.
            /// </summary>
            public float Render_Ambient(Matrix matView)
            {
                occlusionQuery.Issue(Issue.Begin);

                // no need for render target because we are using occlusion queries

                device.SetTransform(TransformState.View, matView);

                // Clearing to backColor resets colour and depth, so only this draw counts.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, backColor, 1.0f, 0);

                foreach (RenderComponent rc in renderComponents)
                {
                    rc.Render();
                }
                occlusionQuery.Issue(Issue.End);
                // Spins until the query result is ready; a cancel breaks out before that, and the
                // data read then is not a finished count.
                while (!occlusionQuery.CheckStatus(true))
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        break;
                }
                // The count is divided as float. When the whole view is covered the result is 0,
                // and when nothing is drawn it is 1.
                uint occludedPixels = (uint)occlusionQuery.GetData<uint>(false);
                return (1f - occludedPixels / totalPixels);
            }

            /// <summary>
            /// Opens a scene and fixes state for a run of Render_Ambient2 calls: no lighting, no
            /// culling, no alpha, and depth testing and writing off, so every rasterised pixel
            /// counts.
            /// </summary>
            public void IniRender()
            {
                device.BeginScene();
                Character.UpdateEffectValues((AbstractGraphicWindow)operation.graphicWindow);

                device.SetRenderState<bool>(RenderState.Lighting, false);
                device.SetRenderState<Cull>(RenderState.CullMode, Cull.None);
                device.SetRenderState<FillMode>(RenderState.FillMode, FillMode.Solid);
                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
                device.SetRenderState(RenderState.ZEnable, false);
                device.SetRenderState(RenderState.ZWriteEnable, false);

                // Only the first component's world matrix, vertex buffer and index buffer are
                // bound, and renderComponents must not be empty.
                RenderComponent rc = (RenderComponent)renderComponents[0];
                device.SetTransform(TransformState.World, rc.component.frame.CombinedTransformationMatrix);

                device.SetStreamSource(0, rc.vbObj, 0, PositionOnly.Size);

                // 32-bit indices are used when present, otherwise the 16-bit buffer.
                if (rc.ibObjInt != null)
                    device.Indices = rc.ibObjInt;
                else
                    device.Indices = rc.ibObjShort;

                device.VertexFormat = PositionOnly.Format;
            }

            /// <summary>
            /// Closes the scene opened by IniRender.
            /// </summary>
            public void EndRender()
            {
                device.EndScene();
            }

            /// <summary>
            /// Query-only variant for use between IniRender and EndRender; it neither sets the view
            /// nor clears, so the caller supplies the view and earlier draws stay in the target.
            /// </summary>
            public float Render_Ambient2(Matrix matView)
            {

                occlusionQuery.Issue(Issue.Begin);
                foreach (RenderComponent rc in renderComponents)
                {
                    rc.Render2();
                }
                occlusionQuery.Issue(Issue.End);
                // The wait also ends when the character holder is quitting body paint setup.
                while (!occlusionQuery.CheckStatus(true))
                {
                    if ((operation.componentA != null && operation.componentA.characterHolder.quitingBodyPaintDataSetup)
                        || AbstractGraphicWindow.IsSideProcessThreadCancelled
                       )
                        break;
                }
                uint occludedPixels = (uint)occlusionQuery.GetData<uint>(false);
                return (1f - occludedPixels / totalPixels);
            }

            /// <summary>
            /// Returns 1 when the centre pixel keeps the clear colour after drawing all components,
            /// meaning nothing covers the view centre, and 0 otherwise.
            /// </summary>
            public float Render_Shadow(Matrix matView)
            {

                device.SetTransform(TransformState.View, matView);

                rts.BeginScene(renderSurface, viewport);
                Character.UpdateEffectValues((AbstractGraphicWindow)operation.graphicWindow);

                device.SetRenderState<bool>(RenderState.Lighting, false);
                device.SetRenderState<Cull>(RenderState.CullMode, Cull.None);
                device.SetRenderState<FillMode>(RenderState.FillMode, FillMode.Solid);
                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
                // Clearing to backColor lets the centre-pixel test tell empty from covered.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, backColor, 1.0f, 0);



                foreach (RenderComponent rc in renderComponents)
                {
                    rc.Render();
                }

                rts.EndScene(Filter.None);

                // Reads the texture's pixels into a row-major array.
                int[] pixelColors = My3DUtil.GetColorIntArrayFromTexture(texture);
                float ret = 0;
                // Centre index for aoRenderSize 64: 32 * 64 + 32 = 2080.
                if (pixelColors[operation.aoRenderSize / 2 * operation.aoRenderSize + operation.aoRenderSize / 2] == backColor)
                    ret = 1f;

                // Level 0 is unlocked once the pixel read is done, before returning.
                texture.UnlockRectangle(0);

                return ret;
            }


        } // AORenderer
    }
}
