/*
 * Wraps Embree scenes for two jobs: rendering a small sample scene with point-light shading and
 * shadows, and picking mesh faces, edges and vertices near a mouse cursor. Static scene fields are
 * created by CreateScene or the per-kind Create methods, then filled by AddModels, toggled by the
 * Enable and Disable methods, refreshed by the UpdateModel methods, queried by the Trace family,
 * and freed by the Clear and Dispose methods, so creation must come first. Most picking methods
 * cast a ray, project each hit (or a point derived from it) through a view-projection matrix to
 * pixels, and accept it only if it lies near the cursor, stepping past rejected hits. The Renderer
 * instance borrows scene_Static, so CreateScene must run before it is constructed.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using Embree;
using System.Collections;
using LanlaNor;
using LanlaNor.AnimationDesign;
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.Runtime.InteropServices;
using SlimDX;
using System.Windows.Media.Media3D;
using System.Collections.Generic;
using System.Linq;

namespace EmbreeSample {
    public class Renderer : IDisposable {

        /// <summary>
        /// Raw native scene handles for point and line picking. Zero means there is no scene, and
        /// the ClearExistingScene_ methods set them back to Zero after deleting.
        /// </summary>
        public static IntPtr scene_Static_Point;
        public static IntPtr scene_Static_Line;
        /// <summary>
        /// Scenes of screen-space vertex and edge pick geometry. They are created by CreateScene
        /// only when UseEmbree_IncludeEdgeVertex_Scr is set, or by CreateScene_Vertex and
        /// CreateScene_Edge.
        /// </summary>
        public static Scene<Model> scene_Static_Vertex;
        public static Scene<Model> scene_Static_Edge;
        /// <summary>
        /// Scenes typed for Model_Edge instances. Only the _Edge methods that take a Model_Edge
        /// list act on scene_Static_Edge_New.
        /// </summary>
        public static Scene<Model_Edge> scene_Static_Vertex_New;
        /// <summary>
        /// Poly scenes hold the tube and tetrahedron pick meshes rebuilt by
        /// UpdateModelGeometry_Edge and UpdateModelGeometry_Vertex. CreateScene makes them only
        /// when UseEmbree_InludeEdgeVertex is set.
        /// </summary>
        public static Scene<Model> scene_Static_Edge_Poly;
        public static Scene<Model> scene_Static_Vertex_Poly;
        public static Scene<Model_Edge> scene_Static_Edge_New;
        /// <summary>
        /// Main scene of mesh models. CastScreenSpaceRay, DeleteModels, EnableModels,
        /// DisableModels, the two-argument UpdateModelGeometry, UpdateModelTransform and the
        /// Renderer instance all use it.
        /// </summary>
        public static Scene<Model> scene_Static;
        /// <summary>
        /// Created by CreateScene only when UseEmbree_Retopo is set; DeleteModels_Retopo assumes it
        /// exists.
        /// </summary>
        public static Scene<Model> scene_Static_Retopo;
        /// <summary>
        /// Track the Model_Point and Model_Line wrappers so the clear methods can dispose each one
        /// and then empty the list.
        /// </summary>
        public static ArrayList models_Point = new ArrayList();
        public static ArrayList models_Line = new ArrayList();
        /// <summary>
        /// Set once in the constructor and read by Render for the inverse-square light term and the
        /// shadow ray.
        /// </summary>
        private readonly float lightIntensity;
        private readonly Point lightPosition;
        private readonly Camera camera;
        /// <summary>
        /// The scene this instance renders. It is the same object as scene_Static at construction,
        /// so disposing it through Dispose also clears scene_Static.
        /// </summary>
        private readonly Scene<Model> scene;

        /// <summary>
        /// Hit filter that rejects an intersection candidate whose projected screen position lies
        /// more than MaxAllowedPixelRadius pixels from the target cursor, by setting ray.geomID to
        /// -1. userPtr is not read; every parameter comes from EdgePointFilterState.Current, which
        /// the camera-aware Trace overload fills before casting.
        /// </summary>
        public static void DynamicScreenRadiusFilter(IntPtr userPtr, ref RTC.RTCRay ray)
        {
            // Retrieve the filter context (state) containing screen parameters...
            FilterContext flist = EdgePointFilterState.Current;
            // Without a context the candidate is left unchanged and is therefore accepted.
            if (flist == null)
            {
                return;
            }

            // Get the exact 3D world-space intersection point (T-hit along the ray)...
            float worldX = ray.org_x + ray.dir_x * ray.tfar;
            // At filter time tfar holds the candidate's hit distance, so origin plus direction
            // times tfar is this candidate's world point.
            float worldY = ray.org_y + ray.dir_y * ray.tfar;
            float worldZ = ray.org_z + ray.dir_z * ray.tfar;

            // Project the 3D world intersection point back onto the 2D Screen Space using the active matrix...
            SlimDX.Matrix viewProj = flist.ActiveViewProjection;

            // Transform World Pos to Clip Space...
            float clipW = worldX * viewProj.M14 + worldY * viewProj.M24 + worldZ * viewProj.M34 + viewProj.M44;

            // Ignore if the point is behind the camera (clipW <= 0)...
            if (clipW <= 0.0f)
            {
                // A point at or behind the camera plane cannot be mapped to pixels, because
                // dividing by a zero or negative clipW would blow up or flip the result. Such a
                // candidate is rejected outright.
                ray.geomID = -1;
                return;
            }

            // The point is treated as the row vector (x, y, z, 1) multiplied by the matrix. Column
            // 1 gives clip X, column 2 gives clip Y, and column 4 (used above) gives clip W.
            float clipX = worldX * viewProj.M11 + worldY * viewProj.M21 + worldZ * viewProj.M31 + viewProj.M41;
            float clipY = worldX * viewProj.M12 + worldY * viewProj.M22 + worldZ * viewProj.M32 + viewProj.M42;

            // The perspective divide gives normalised device coordinates, which run from -1 to 1
            // across the visible screen.
            float ndcX = clipX / clipW;
            float ndcY = clipY / clipW;

            // Map to pixel coordinates on screen...
            float screenX = (ndcX + 1.0f) * 0.5f * flist.ScreenWidth;
            // NDC maps to pixels with Y flipped, so pixel row 0 is the top. Example: width 800 and
            // ndcX 0.5 give 1.5 × 0.5 × 800 = 600; height 600 and ndcY 0.5 give 0.5 × 0.5 × 600 =
            // 150.
            float screenY = (1.0f - ndcY) * 0.5f * flist.ScreenHeight;

            // Calculate 2D pixel distance from the current cursor position...
            float deltaX = screenX - flist.TargetMouseX;
            float deltaY = screenY - flist.TargetMouseY;
            // Comparing squared distances avoids a square root; the limit is squared below to
            // match.
            float pixelDistSq = deltaX * deltaX + deltaY * deltaY;

            // Strict Screen-Radius Clamp:
            // If the calculated intersection distance on screen is outside the limit, kill this hit candidate...
            float maxAllowed = flist.MaxAllowedPixelRadius;
            // Written as "not less-or-equal", so a NaN distance also rejects. Example: radius 5
            // allows 25; a delta of (3, 4) gives 25 and is kept, while (4, 4) gives 32 and is
            // rejected.
            if (!(pixelDistSq <= (maxAllowed * maxAllowed)))
            {
                // An invalid geomID marks the candidate as rejected, so Embree ignores it and
                // keeps traversing for other hits.
                ray.geomID = -1;

            }
        }
        /// <summary>
        /// Tears down every static scene and then the shared device. Scenes are released while
        /// RTC.device still exists; the device is disposed last, and only if it holds a non-zero
        /// pointer.
        /// </summary>
        public static void Dispose_Static() {
            // Disposes scene_Static and scene_Static_Vertex, then deletes the native point scene
            // and disposes the tracked point models.
            ClearExistingScene();
            ClearExistingScene_Point();

            DisposeScene_Vertex();
            DisposeScene_Edge();

            if (scene_Static_Vertex != null)
                scene_Static_Vertex.Dispose();
            if (scene_Static_Edge != null)
                scene_Static_Edge.Dispose();

            if (scene_Static_Vertex_New != null)
                scene_Static_Vertex_New.Dispose();

            if (scene_Static_Edge_New != null)
                scene_Static_Edge_New.Dispose();

            if (scene_Static_Vertex_Poly != null)
                scene_Static_Vertex_Poly.Dispose();

            if (scene_Static_Edge_Poly != null)
                scene_Static_Edge_Poly.Dispose();

            if (scene_Static_Retopo != null)
                scene_Static_Retopo.Dispose();

            if (RTC.device != null && RTC.device.DevicePtr != IntPtr.Zero)
                RTC.device.Dispose();
        }
        /// <summary>
        /// Has no body; calling it creates nothing and scene_Static_Point keeps its value.
        /// </summary>
        public static void CreateScene_Point(IntPtr device) {
        }
        /// <summary>
        /// Wraps the world points in a Model_Point bound to the current scene_Static_Point handle
        /// and records it in models_Point, so ClearExistingScene_Point can dispose it later. The
        /// view-projection, screen size and pixel radius are passed through unchanged.
        /// </summary>
        public static void AddMode_Point(
                object objSrc,
                Vector3[] worldPoints,
                Matrix4x4 viewProj, 
                float width, 
                float height, 
                float clickRadiusPixels
        )
        {
            var md = new Model_Point(objSrc,scene_Static_Point, worldPoints, viewProj, width, height, clickRadiusPixels);
            models_Point.Add(md);
        }
        /// <summary>
        /// Casts one ray from (mouseX, mouseY, -1) straight along +Z, with no camera projection,
        /// into scene_Static. All outputs start at -1; on a hit only primID is replaced by the hit
        /// primitive index, while hitDepth and geomID stay -1.
        /// </summary>
        public static void CastScreenSpaceRay(
            IntPtr scene, 
            float mouseX,
            float mouseY,
            out float hitDepth, 
            out int geomID, 
            out int primID
        )
        {
            hitDepth = -1.0f;
            geomID = -1;
            primID = -1;

            Point p = new Point(mouseX, mouseY,-1.0f);
            Vector v = new Vector(0f, 0f, 1.0f);
            Ray ray = new Ray(p, v);
            // Intersecting over the range 0 to infinity returns the nearest hit. ToIntersection
            // turns the raw packet into an Intersection<Model> that carries the instance,
            // primitive and distance.
            RTC.RayPacket1 rayPacket = scene_Static.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
            // Calling CheckLastError after each Embree call reports a device error at the step
            // that caused it.
            RTC.device.CheckLastError();
            Embree.Intersection<Model>[] intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene_Static) };
            RTC.device.CheckLastError();
            Embree.Intersection<Model> isct = intersections[0];
            if (isct.HasHit)
            {
                primID = (int)isct.Primitive;
            }
        }
        /// <summary>
        /// Picks a point under the cursor and turns the primitive index into a point index by
        /// halving it, treating each point as two consecutive primitives. Example: primitive 7
        /// gives point 3. A miss stays -1 and is not divided.
        /// </summary>
        public static void ProcessSelection_Point(float mouseX, float mouseY, out int geomID, out int primID) {
          
            CastScreenSpaceRay(scene_Static_Point, mouseX, mouseY, out float _, out geomID, out primID);
            if (primID != -1) {
                primID = primID / 2;
            }
        }
        /// <summary>
        /// Releases point picking in three steps: delete the native scene, dispose each
        /// Model_Point, then empty the list. It does nothing when no device exists. Resetting the
        /// handle to Zero keeps a second call from deleting the same native scene again.
        /// </summary>
        public static void ClearExistingScene_Point() {

            if (RTC.device == null)
                return;

            RTC.device.CheckLastError();
            // 1. Release the embree graph
            if (scene_Static_Point != IntPtr.Zero) {
                RTC.rtcDeleteScene(scene_Static_Point);
                scene_Static_Point = IntPtr.Zero;
            }
            RTC.device.CheckLastError();
            // 2. Dispose the C# wrapper classes
            foreach (Model_Point m in models_Point) {
                m.Dispose();
            }
            RTC.device.CheckLastError();
            // 3. Clear the internal tracking list
            models_Point.Clear();
        }
        /// <summary>
        /// Has no body; calling it creates nothing.
        /// </summary>
        public static void CreateScene_Line(IntPtr device) {
        }
        /// <summary>
        /// Uses the same three-step release as ClearExistingScene_Point, applied to
        /// scene_Static_Line and models_Line.
        /// </summary>
        public static void ClearExistingScene_Line() {

            if (RTC.device == null)
                return;

            RTC.device.CheckLastError();
            // 1. Release the embree graph
            if (scene_Static_Line != IntPtr.Zero) {
                RTC.rtcDeleteScene(scene_Static_Line);
                scene_Static_Line = IntPtr.Zero;
            }

            RTC.device.CheckLastError();

            // 2. Dispose the C# wrapper classes
            foreach (Model_Line m in models_Line) {
                m.Dispose();
            }

            RTC.device.CheckLastError();
            // 3. Clear the internal tracking list
            models_Line.Clear();
        }
        /// <summary>
        /// Replaces scene_Static_Vertex with a new Dynamic scene that supports single, 4-ray and
        /// 8-ray queries. Any earlier scene in the field is not disposed here, so dispose it first
        /// if one exists.
        /// </summary>
        public static void CreateScene_Vertex(Device device) {
            scene_Static_Vertex = new Scene<Model>(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8);
        }
        /// <summary>
        /// Disposes the scene but keeps the reference, so the field still points at the disposed
        /// scene afterwards.
        /// </summary>
        public static void DisposeScene_Vertex() {
            if (scene_Static_Vertex != null)
                scene_Static_Vertex.Dispose();
        }
        /// <summary>
        /// Same as CreateScene_Vertex for scene_Static_Edge; an existing scene is not disposed here
        /// either.
        /// </summary>
        public static void CreateScene_Edge(Device device) {
            scene_Static_Edge = new Scene<Model>(device, SceneFlags.Dynamic, TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8);
        }
        public static void DisposeScene_Edge() {
            if (scene_Static_Edge != null)
                scene_Static_Edge.Dispose();
        }
        /// <summary>
        /// Always creates scene_Static; every other scene is created only when its
        /// AbstractGraphicWindow switch is on. Methods that use the poly, screen-space or retopo
        /// scenes therefore need the matching switch set at this call. All scenes are Dynamic, with
        /// single, 4-ray and 8-ray traversal.
        /// </summary>
        public static void CreateScene(Device device) {
            scene_Static = new Scene<Model>(
                device,
                SceneFlags.Dynamic,
                TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8);

            if (AbstractGraphicWindow.UseEmbree_InludeEdgeVertex) {
                scene_Static_Edge_Poly = new Scene<Model>(
                    device,
                    SceneFlags.Dynamic,
                    TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8);

                scene_Static_Vertex_Poly = new Scene<Model>(
                    device,
                    SceneFlags.Dynamic,
                    TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8
                );
            }

            if (AbstractGraphicWindow.UseEmbree_IncludeEdgeVertex_Scr) {
                scene_Static_Vertex = new Scene<Model>(
                    device,
                    SceneFlags.Dynamic,
                    TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8
                );
                scene_Static_Edge = new Scene<Model>(
                    device,
                    SceneFlags.Dynamic,
                    TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8
                );
            }
            if (AbstractGraphicWindow.UseEmbree_Retopo) {
                scene_Static_Retopo = new Scene<Model>(
                    device,
                    SceneFlags.Dynamic,
                    TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8);
            }
        }
        /// <summary>
        /// Adds every model first, then for each one commits its geometry, sends its transform,
        /// sets its enabled state and, in a Dynamic scene, marks it updated. Because all adds come
        /// first, each model already has its InstanceID when its transform and state are set.
        /// </summary>
        public static void AddModels_Old(ArrayList models, Scene<Model> scene) {
            //Использованный в конструкторе сцены флаг SceneFlags.Dynamic указывает Embree о том, что сцена будет
            //обновляться динамически - иными словами, некоторые объекты на сцене могут перемещаться.

            foreach (Model m in models) {
                // Добавление модели в scene
                scene.Add(m);
            }

            foreach (Model m in models) {
                // Применение изменений
                m.Geometry.Commit();

                //Матрица трансформации является матрицей размером 3×4 и хранит радиус-векторы объекта
                // после трансформации (перемасштабирования, вращения и смещения).
                // matrix = { x.x, x.y, x.z, y.x, y.y, y.z, z.x, z.y, z.z, pos.x, pos.y, pos.z },
                // где: u = (x.x, x.y, x.z), v = (y.x, y.y, y.z), w = (z.x, z.y, z.z) – радиус-векторы базиса, pos = (pos.x, pos.y, pos.z) – радиус-вектор начала координат
                GCHandle handle = GCHandle.Alloc(new float[] { m.Transform.U.X, m.Transform.U.Y, m.Transform.U.Z, m.Transform.V.X, m.Transform.V.Y, m.Transform.V.Z, m.Transform.W.X, m.Transform.W.Y, m.Transform.W.Z, m.Transform.T.X, m.Transform.T.Y, m.Transform.T.Z }, GCHandleType.Pinned);
                // The array is pinned so the garbage collector cannot move it while the native
                // call reads from its address; it is unpinned right after the call.
                RTC.SetTransform(scene.scenePtr, m.InstanceID, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
                handle.Free();
                scene.Device.CheckLastError();

                // Enabled decides whether the instance takes part in ray queries from the start.
                if (m.Enabled) {
                    RTC.EnableGeometry(scene.scenePtr, m.InstanceID);
                } else {
                    RTC.DisableGeometry(scene.scenePtr, m.InstanceID);
                }
                scene.Device.CheckLastError();
                // Сигнализация Embree о том, что геометрия была обновлена динамически.
                if (scene.sceneFlags.HasFlag(SceneFlags.Dynamic)) {
                    RTC.UpdateGeometry(scene.scenePtr, m.InstanceID);
                    scene.Device.CheckLastError();
                }
            }
        }
        /// <summary>
        /// Each model's geometry is committed before it is added, so the instance sees its meshes.
        /// Add gives the model its InstanceID and applies its transform and enabled state. Models
        /// whose geometry could not be built are skipped.
        /// </summary>
        public static void AddModels(ArrayList models, Scene<Model> scene) {
            foreach (Model m in models) {
                if (m.Geometry == null)
                    continue;
                m.Geometry.Commit();
                scene.Add(m);
            }
            // One CheckLastError after the loop reports an error from any of the adds, but does
            // not show which model caused it.
            scene.Device.CheckLastError();
        }
        /// <summary>
        /// Same as AddModels for Model_Edge instances and a Scene&lt;Model_Edge&gt;: commit each
        /// non-null geometry, add it, then check for errors once.
        /// </summary>
        public static void AddModels_Edge(ArrayList models, Scene<Model_Edge> scene) {
            foreach (Model_Edge m in models) {
                if (m.Geometry == null)
                    continue;
                m.Geometry.Commit();
                scene.Add(m);
            }
            scene.Device.CheckLastError();
        }
        /// <summary>
        /// Removes each model from scene_Static. The list must hold Model instances, since each
        /// element is cast.
        /// </summary>
        public static void DeleteModels(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static.Delete(m);
            }
        }
        /// <summary>
        /// Same as DeleteModels, but for scene_Static_Retopo, which exists only if UseEmbree_Retopo
        /// was set when CreateScene ran.
        /// </summary>
        public static void DeleteModels_Retopo(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static_Retopo.Delete(m);
            }
        }
        /// <summary>
        /// Removes models from scene_Static_Edge, which exists only after CreateScene with
        /// UseEmbree_IncludeEdgeVertex_Scr set, or after CreateScene_Edge.
        /// </summary>
        public static void DeleteModels_Edge_Scr(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static_Edge.Delete(m);
            }
        }
        /// <summary>
        /// Same as DeleteModels_Edge_Scr, but for scene_Static_Vertex.
        /// </summary>
        public static void DeleteModels_Vertex_Scr(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static_Vertex.Delete(m);
            }
        }
        /// <summary>
        /// Casts each element to Model_Edge, the type held by scene_Static_Edge_New.
        /// </summary>
        public static void DeleteModels_Edge(ArrayList models) {
            foreach (Model_Edge m in models) {
                // Delete модели в scene
                scene_Static_Edge_New.Delete(m);
            }
        }
        /// <summary>
        /// Removes models from scene_Static_Edge_Poly, which exists only if
        /// UseEmbree_InludeEdgeVertex was set when CreateScene ran.
        /// </summary>
        public static void DeleteModels_Edge_Poly(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static_Edge_Poly.Delete(m);
            }
        }
        public static void DeleteModels_Vertex_Poly(ArrayList models) {
            foreach (Model m in models) {
                // Delete модели в scene
                scene_Static_Vertex_Poly.Delete(m);
            }
        }
        /// <summary>
        /// Takes each model out of ray queries without deleting it, and sets hidden.
        /// UpdateModelGeometry(scene, ...) reads that flag, so a later geometry refresh does not
        /// re-enable the model. No commit happens here; the change applies once the scene is next
        /// committed.
        /// </summary>
        public static void DisableModels(ArrayList models) {
            foreach (Model m in models) {
                RTC.DisableGeometry(scene_Static.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        /// <summary>
        /// Stops at the first model seen while embreeBreak is set. Models after that point keep
        /// their previous enabled state and hidden flag.
        /// </summary>
        public static void DisableModels_Edge_Scr(ArrayList models) {
            foreach (Model m in models) {
                if (AbstractGraphicWindow.embreeBreak)
                    return;

                RTC.DisableGeometry(scene_Static_Edge.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        /// <summary>
        /// Same early stop as DisableModels_Edge_Scr, applied to scene_Static_Vertex.
        /// </summary>
        public static void DisableModels_Vertex_Scr(ArrayList models) {
            foreach (Model m in models) {

                if (AbstractGraphicWindow.embreeBreak)
                    return;

                RTC.DisableGeometry(scene_Static_Vertex.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        /// <summary>
        /// Model_Edge version, acting on scene_Static_Edge_New.
        /// </summary>
        public static void DisableModels_Edge(ArrayList models) {
            foreach (Model_Edge m in models) {
                RTC.DisableGeometry(scene_Static_Edge_New.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        public static void DisableModels_Edge_Poly(ArrayList models) {
            foreach (Model m in models) {
                RTC.DisableGeometry(scene_Static_Edge_Poly.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        public static void DisableModels_Vertex_Poly(ArrayList models) {
            foreach (Model m in models) {
                RTC.DisableGeometry(scene_Static_Vertex_Poly.scenePtr, m.InstanceID);
                m.hidden = true;
            }
        }
        /// <summary>
        /// Reverses DisableModels: re-enables each model in scene_Static and clears hidden.
        /// </summary>
        public static void EnableModels(ArrayList models) {
            foreach (Model m in models) {
                RTC.EnableGeometry(scene_Static.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        /// <summary>
        /// A raised embreeBreak leaves the remaining models disabled and still marked hidden.
        /// </summary>
        public static void EnableModels_Edge_Scr(ArrayList models) {
            foreach (Model m in models) {

                if (AbstractGraphicWindow.embreeBreak)
                    return;

                RTC.EnableGeometry(scene_Static_Edge.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        public static void EnableModels_Vertex_Scr(ArrayList models) {
            foreach (Model m in models) {

                if (AbstractGraphicWindow.embreeBreak)
                    return;

                RTC.EnableGeometry(scene_Static_Vertex.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        public static void EnableModels_Edge(ArrayList models) {
            foreach (Model_Edge m in models) {
                RTC.EnableGeometry(scene_Static_Edge_New.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        public static void EnableModels_Edge_Poly(ArrayList models) {
            foreach (Model m in models) {
                RTC.EnableGeometry(scene_Static_Edge_Poly.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        public static void EnableModels_Vertex_Poly(ArrayList models) {
            foreach (Model m in models) {
                RTC.EnableGeometry(scene_Static_Vertex_Poly.scenePtr, m.InstanceID);
                m.hidden = false;
            }
        }
        /// <summary>
        /// Overwrites each model's first mesh with new vertex positions and tells Embree it
        /// changed. models and arVertices are parallel lists: entry ps of arVertices is a float
        /// array of x, y, z triples for model ps. A model whose vertex count times three differs
        /// from the array length is skipped without notice. Example: 100 vertices need exactly 300
        /// floats.
        /// </summary>
        public static void UpdateModelGeometry(Scene<Model> scene, ArrayList models, ArrayList arVertices, bool canBreak) {
            for (int ps = 0; ps < models.Count; ps++) {

                // With canBreak set, a raised embreeBreak stops the loop before the next model;
                // models already handled stay updated.
                if (canBreak && AbstractGraphicWindow.embreeBreak)
                    break;

                var model = (Model)models[ps];
                var vetrices = (float[])arVertices[ps];
                // Only the first geometry of the model is touched, and it must be a
                // TriangleMesh2<Point>. For any other type the as-cast gives null, which then
                // throws at mesh.Vertices.
                var mesh = model.Geometry.First() as TriangleMesh2<Point>;
                if (mesh.Vertices.Count * 3 == vetrices.Length) {
                    for (int i = 0; i < mesh.Vertices.Count; i++) { 
                        // Vertex i takes floats 3i, 3i+1 and 3i+2; for i = 2 those are indices 6,
                        // 7 and 8.
                        mesh.Vertices[i] = new Point(vetrices[3 * i], vetrices[3 * i + 1], vetrices[3 * i + 2]);
                    }
                    // The geometry is committed before UpdateGeometry so that Embree sees the new
                    // positions when it rebuilds.
                    model.Geometry.Commit();

                    RTC.UpdateGeometry(scene.scenePtr, model.InstanceID);

                    // Only visible models are re-enabled; models hidden by the Disable methods
                    // stay out of queries.
                    if (!model.hidden) {
                        RTC.EnableGeometry(scene.scenePtr, model.InstanceID);
                    }
                }
            }
        }
        /// <summary>
        /// Does the same refresh as the four-argument overload, but always on scene_Static, with no
        /// break check and no re-enable step.
        /// </summary>
        public static void UpdateModelGeometry(ArrayList models, ArrayList arVertices) {
            for (int ps = 0; ps < models.Count; ps++) {
                var model = (Model)models[ps];
                var vetrices = (float[])arVertices[ps];
                var mesh = model.Geometry.First() as TriangleMesh2<Point>;
                if (mesh.Vertices.Count * 3 == vetrices.Length) {
                    for (int i = 0; i < mesh.Vertices.Count; i++) { 
                        mesh.Vertices[i] = new Point(vetrices[3 * i], vetrices[3 * i + 1], vetrices[3 * i + 2]);
                    }
                    model.Geometry.Commit();

                    RTC.UpdateGeometry(scene_Static.scenePtr, model.InstanceID);
                }
            }
        }
        /// <summary>
        /// Rebuilds the edge pick tubes in scene_Static_Edge_Poly. Each arVertices entry is a
        /// Vector3 array of endpoint pairs, and each pair becomes two rings of four points at
        /// radius 0.3, one ring around each end. Example: 6 positions make 3 edges and 3 × 8 = 24
        /// points, which equals 4 × 6, the size of v. The mesh is updated only if its vertex count
        /// equals that size.
        /// </summary>
        public static void UpdateModelGeometry_Edge(ArrayList models, ArrayList arVertices) {
            int segments = 4;
            float radius = 0.3f;
            for (int ps = 0; ps < models.Count; ps++) {

                if (AbstractGraphicWindow.embreeBreak)
                    break;

                var model = (Model)models[ps];
                var positions = (SlimDX.Vector3[])arVertices[ps];
                Point[] v = new Point[4 * positions.Length]; // each edge gives two rings of points

                // Positions are read as pairs (2id, 2id+1); an odd trailing position is dropped by
                // the integer division.
                int count = positions.Length / 2;
                int tMesh = 0;
                for (int id = 0; id < count; id++) {
                    if (AbstractGraphicWindow.embreeBreak)
                        break;

                    SlimDX.Vector3 pA = positions[id * 2];
                    SlimDX.Vector3 pB = positions[id * 2 + 1];
                    SlimDX.Vector3 d = pB - pA;
                    float len = d.Length();

                    // Edges shorter than one millionth are skipped before normalising, because
                    // dividing by a near-zero length would give huge or invalid direction values.
                    if (len < 0.000001f) continue; // strongly suppress a division
                    d /= len;

                    // Построение базиса
                    SlimDX.Vector3 up = Math.Abs(d.Y) < 0.99f ? new SlimDX.Vector3(0, 1, 0) : new SlimDX.Vector3(1, 0, 0);
                    // up is world Y unless the edge is within about 8 degrees of vertical (|d.Y| ≥
                    // 0.99), where the cross product would be tiny; in that case world X is used.
                    // u and V are then unit vectors perpendicular to d and to each other.
                    var u = SlimDX.Vector3.Normalize(SlimDX.Vector3.Cross(up, d));
                    var V = SlimDX.Vector3.Cross(d, u);


                    // i = 0 builds the ring around pA and i = 1 the ring around pB. Points are
                    // written in order, so each edge's 8 points sit in consecutive slots starting
                    // at the current tMesh.
                    for (int i = 0; i < 2; i++) {
                        var center = (i == 0) ? pA : pB;
                        for (int s = 0; s < segments; s++) {
                            // Four segments place points at 0, 90, 180 and 270 degrees, so each
                            // ring is a square of offsets u·0.3, V·0.3, -u·0.3 and -V·0.3 around
                            // its centre.
                            float angle = s * 2 * (float)Math.PI / segments;
                            float cos = (float)Math.Cos(angle) * radius;
                            float sin = (float)Math.Sin(angle) * radius;

                            SlimDX.Vector3 offset = u * cos + V * sin;
                            v[tMesh] = new Point(center.X + offset.X, center.Y + offset.Y, center.Z + offset.Z);
                            tMesh++;
                        }
                    }
                }
                var mesh = model.Geometry.First() as TriangleMesh2<Point>;
                // The copy and commit run only when the mesh already has the same vertex count, so
                // this method never changes the mesh's topology.
                if (mesh.Vertices.Count == v.Length) {
                    for (int i = 0; i < mesh.Vertices.Count; i++) {

                        if (AbstractGraphicWindow.embreeBreak)
                            break;

                        mesh.Vertices[i] = new Point(v[i].X, v[i].Y, v[i].Z);

                    }
                    // If a break was raised mid-copy, the commit and update are skipped, so Embree
                    // is not told about any positions already written.
                    if (!AbstractGraphicWindow.embreeBreak) {
                        model.Geometry.Commit();
                        RTC.UpdateGeometry(scene_Static_Edge_Poly.scenePtr, model.InstanceID);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the vertex pick tetrahedra in scene_Static_Vertex_Poly. Each position becomes
        /// four points 0.3 units away, so entry ps of arVertices (a Vector3 array) must pair with a
        /// mesh of 4 × positions.Length vertices; otherwise the model is skipped. Example: 10
        /// positions need a 40-vertex mesh.
        /// </summary>
        public static void UpdateModelGeometry_Vertex(ArrayList models, ArrayList arVertices) {
            float size = 0.3f;
       
            for (int ps = 0; ps < models.Count; ps++) {

                if (AbstractGraphicWindow.embreeBreak)
                    break;


                var model = (Model)models[ps];

                var positions = (SlimDX.Vector3[])arVertices[ps];
                Point[] v = new Point[4 * positions.Length];

                for (int id = 0; id < positions.Length; id++) {

                    if (AbstractGraphicWindow.embreeBreak)
                        break;


                    SlimDX.Vector3 p = positions[id];

                    // Small tetrahedron around the vertex
                    v[id * 4] = new Point(p.X, p.Y + size, p.Z);
                    // With size 0.3 the four points are the apex at (0, +0.3, 0) and base corners
                    // at (-0.3, -0.3, -0.3), (+0.3, -0.3, -0.3) and (0, -0.3, +0.3), relative to
                    // p. Position id fills slots 4id to 4id+3.
                    v[id * 4 + 1] = new Point(p.X - size, p.Y - size, p.Z - size);
                    v[id * 4 + 2] = new Point(p.X + size, p.Y - size, p.Z - size);
                    v[id * 4 + 3] = new Point(p.X, p.Y - size, p.Z + size);
                }

                var mesh = model.Geometry.First() as TriangleMesh2<Point>;
                if ( mesh.Vertices.Count == v.Length) {
                    for (int i = 0; i < mesh.Vertices.Count; i++) {

                        if (AbstractGraphicWindow.embreeBreak )
                            break;

                        mesh.Vertices[i] = new Point(v[i].X, v[i].Y, v[i].Z);
                    }
                    // The commit comes before UpdateGeometry, and both are skipped after a break,
                    // as in UpdateModelGeometry_Edge.
                    if (!AbstractGraphicWindow.embreeBreak) {
                        model.Geometry.Commit();
                        RTC.UpdateGeometry(scene_Static_Vertex_Poly.scenePtr, model.InstanceID);
                    }
                }
            }
        }
        /// <summary>
        /// Same as the two-argument UpdateModelGeometry, except that the first geometry must be a
        /// TriangleMesh rather than a TriangleMesh2&lt;Point&gt;.
        /// </summary>
        public static void UpdateModelGeometry_Old(ArrayList models, ArrayList arVertices) {
            for (int ps = 0; ps < models.Count; ps++) {
                var model = (Model)models[ps];
                var vetrices = (float[])arVertices[ps];
                var mesh = model.Geometry.First() as TriangleMesh;
                if (mesh.Vertices.Count * 3 == vetrices.Length) {
                    for (int i = 0; i < mesh.Vertices.Count; i++) {
                        mesh.Vertices[i] = new Point(vetrices[3 * i], vetrices[3 * i + 1], vetrices[3 * i + 2]);
                    }
                    model.Geometry.Commit();

                    RTC.UpdateGeometry(scene_Static.scenePtr, model.InstanceID);
                }
            }
        }
        /// <summary>
        /// Applies new transforms to scene_Static models. Each arTransforms entry holds 12 floats:
        /// basis vectors u, v and w in indices 0–8 and translation t in 9–11. The model's own
        /// transform is set first and then read back into the pinned array, so Embree receives
        /// Model.Transform as stored, in column-major layout. Example: identity with translation
        /// (1, 2, 3) is 1,0,0, 0,1,0, 0,0,1, 1,2,3.
        /// </summary>
        public static void UpdateModelTransform(ArrayList models, ArrayList arTransforms) {
            for (int ps = 0; ps < models.Count; ps++) {
                var model = (Model)models[ps];
                float[] tr = (float[])arTransforms[ps];

                var u = new Vector(tr[0], tr[1], tr[2]);
                var v = new Vector(tr[3], tr[4], tr[5]);
                var w = new Vector(tr[6], tr[7], tr[8]);
                var t = new Vector(tr[9], tr[10], tr[11]);
                var TRArray = new Matrix(u, v, w, t);

                model.SetTransform(TRArray);

                GCHandle handle = GCHandle.Alloc(new float[] { model.Transform.U.X, model.Transform.U.Y, model.Transform.U.Z, model.Transform.V.X, model.Transform.V.Y, model.Transform.V.Z, model.Transform.W.X, model.Transform.W.Y, model.Transform.W.Z, model.Transform.T.X, model.Transform.T.Y, model.Transform.T.Z }, GCHandleType.Pinned);
                RTC.SetTransform(scene_Static.scenePtr, model.InstanceID, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
                handle.Free();

                // UpdateGeometry flags the instance as changed; the scene still needs a commit
                // before queries see the new transform.
                RTC.UpdateGeometry(scene_Static.scenePtr, model.InstanceID);
            }
        }
        /// <summary>
        /// Same steps as UpdateModelTransform, for Model_Edge instances in scene_Static_Edge_New.
        /// </summary>
        public static void UpdateModelTransform_Edge(ArrayList models, ArrayList arTransforms) {
            for (int ps = 0; ps < models.Count; ps++) {
                var model = (Model_Edge)models[ps];
                float[] tr = (float[])arTransforms[ps];

                var u = new Vector(tr[0], tr[1], tr[2]);
                var v = new Vector(tr[3], tr[4], tr[5]);
                var w = new Vector(tr[6], tr[7], tr[8]);
                var t = new Vector(tr[9], tr[10], tr[11]);
                var TRArray = new Matrix(u, v, w, t);

                model.SetTransform(TRArray);

                GCHandle handle = GCHandle.Alloc(new float[] { model.Transform.U.X, model.Transform.U.Y, model.Transform.U.Z, model.Transform.V.X, model.Transform.V.Y, model.Transform.V.Z, model.Transform.W.X, model.Transform.W.Y, model.Transform.W.Z, model.Transform.T.X, model.Transform.T.Y, model.Transform.T.Z }, GCHandleType.Pinned);
                RTC.SetTransform(scene_Static_Edge_New.scenePtr, model.InstanceID, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
                handle.Free();

                RTC.UpdateGeometry(scene_Static_Edge_New.scenePtr, model.InstanceID);
            }
        }
        /// <summary>
        /// Same steps, for scene_Static_Vertex_Poly, with elements cast to Model.
        /// </summary>
        public static void UpdateModelTransform_Vertex(ArrayList models, ArrayList arTransforms) {
            for (int ps = 0; ps < models.Count; ps++) {
                var model = (Model)models[ps];
                float[] tr = (float[])arTransforms[ps];

                var u = new Vector(tr[0], tr[1], tr[2]);
                var v = new Vector(tr[3], tr[4], tr[5]);
                var w = new Vector(tr[6], tr[7], tr[8]);
                var t = new Vector(tr[9], tr[10], tr[11]);
                var TRArray = new Matrix(u, v, w, t);

                model.SetTransform(TRArray);

                GCHandle handle = GCHandle.Alloc(new float[] { model.Transform.U.X, model.Transform.U.Y, model.Transform.U.Z, model.Transform.V.X, model.Transform.V.Y, model.Transform.V.Z, model.Transform.W.X, model.Transform.W.Y, model.Transform.W.Z, model.Transform.T.X, model.Transform.T.Y, model.Transform.T.Z }, GCHandleType.Pinned);
                RTC.SetTransform(scene_Static_Vertex_Poly.scenePtr, model.InstanceID, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
                handle.Free();

                RTC.UpdateGeometry(scene_Static_Vertex_Poly.scenePtr, model.InstanceID);
            }
        }
        /// <summary>
        /// Casts one ray against a Model_Edge scene and reports the nearest hit: the world hit
        /// point, the source object, and the primitive index in faceIndex. polyIndex and
        /// faceIndexInPoly are not filled here and stay -1. A null or empty scene returns the
        /// default values.
        /// </summary>
        public static void Trace_Edge(
            Scene<Model_Edge> scene, 
            float x, float y, float z,
            float dx, float dy, float dz,
            out object hitObj, out int polyIndex, out int faceIndex, out int faceIndexInPoly,
            out float hitPtX, out float hitPtY, out float hitPtZ) {

            // This check runs first, so an error left by an earlier call is reported here rather
            // than being blamed on this trace.
            RTC.device.CheckLastError();
            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f; hitPtY = 0.0f; hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;
            
            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz);
            var ray = new Ray(p, v);
            RTC.device.CheckLastError();
            var rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
            RTC.device.CheckLastError();
            var intersections = new Intersection<Model_Edge>[] { rayPacket.ToIntersection<Model_Edge>(scene) };
            var isct = intersections[0];
            if (isct.HasHit) {

                // The hit point is rebuilt from the ray origin, direction and hit distance.
                Point bp = ray.PointAt(isct.Distance);
                hitPtX = bp.X;
                hitPtY = bp.Y;
                hitPtZ = bp.Z;

                hitObj = isct.Instance.objSrc;
                faceIndex = (int)(isct.Primitive);
            }
        }
        /// <summary>
        /// Single nearest-hit pick on a Model scene. Besides the point, object and triangle index,
        /// it maps the triangle to its polygon through the instance's per-triangle arrays. Example:
        /// triangle 5 gives polyIndex = facePolyIndices[5] and faceIndexInPoly =
        /// faceInPolyIndices[5]; without those arrays both stay -1.
        /// </summary>
        public static void Trace(
            Scene<Model> scene, 
            float x, float y, float z,
            float dx, float dy, float dz,
            out object hitObj, out int polyIndex, out int faceIndex, out int faceIndexInPoly, 
            out float hitPtX, out float hitPtY, out float hitPtZ) {

            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f; hitPtY = 0.0f; hitPtZ = 0.0f;

            // Returns with the miss values (hitObj null, indices -1, point at the origin) when
            // there is nothing to hit.
            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz);
            var ray = new Ray(p, v);
            RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
            var intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene) };
            var isct = intersections[0];
            if (isct.HasHit) {

                Point bp = ray.PointAt(isct.Distance);
                hitPtX = bp.X;
                hitPtY = bp.Y;
                hitPtZ = bp.Z;

                hitObj = isct.Instance.objSrc;

                faceIndex = (int)(isct.Primitive);
                if (isct.Instance.facePolyIndices != null) {
                    polyIndex = isct.Instance.facePolyIndices[faceIndex];
                    faceIndexInPoly = isct.Instance.faceInPolyIndices[faceIndex];
                }
            }
        }
        /// <summary>
        /// Picks the screen-space edge closest to the cursor among up to four hits along the ray.
        /// For each hit it finds the edge behind the primitive, takes the point on that edge given
        /// by rayIntersectPos, projects it to pixels, and keeps the candidate with the smallest
        /// squared pixel distance; no radius limit is applied. Hidden edges, points behind the
        /// camera and indices outside ar_Edges are skipped.
        /// </summary>
        public static void Trace_Loop_Edge_Scr(
                    Scene<Model> scene,
                    float x,
                    float y,
                    float z,
                    float dx,
                    float dy,
                    float dz,
                    SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
                    float sWidth,          // Active Camera Screen Width
                    float sHeight,         // Active Camera Screen Height
                    float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
                    float mouseX,
                    float mouseY,
                    out object hitObj,
                    out int polyIndex,
                    out int faceIndex,
                    out int faceIndexInPoly,
                    out float hitPtX,
                    out float hitPtY,
                    out float hitPtZ)
        {
            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f;
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz);

            int edgeHitCount = 0;
            float minDistance2 = float.MaxValue;

            while (true) {

                // The counter is checked first, so at most four rays are cast and the fifth pass
                // breaks.
                edgeHitCount++;
                if (edgeHitCount > 4) {
                    break;
                }

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene) };
                var isct = intersections[0];

                if (!isct.HasHit)
                    break;
              
                Point r2 = ray.PointAt(isct.Distance);
                // Each instance's objSrc must be a Component; the cast throws otherwise.
                Component comp = (Component)isct.Instance.objSrc;
                // Primitives come in pairs per edge: primitives 6 and 7 both give edge 3.
                int id_UnityEdge = (int)(isct.Primitive) / 2;
                if (id_UnityEdge > -1 && id_UnityEdge < comp.ar_Edges.Length) {
                    Edge edg = (Edge)comp.ar_Edges[id_UnityEdge];
                    if (!BaseEdge.IsHidden(edg) ) {
                        // This call runs before this edge's rayIntersectPos is read below, and its
                        // return value is discarded; keep it ahead of that read.
                        comp.IsCursorOverEdge(mouseX, mouseY, edg, float.NaN,false);
                        var vA = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edg));
                        var vB = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edg));

                        // Linear interpolation along the edge: with vA at (0,0,0), vB at (2,0,0)
                        // and rayIntersectPos 0.25, the point is (0.5,0,0).
                        var calculatedPoint = vA + comp.ar_EdgeScrPresentInfos[edg.edgeIndexInArray].rayIntersectPos * (vB - vA);
                        // 2. Project the 3D point THROUGH your camera
                        float clipW = calculatedPoint.X * viewProj.M14 + calculatedPoint.Y * viewProj.M24 + calculatedPoint.Z * viewProj.M34 + viewProj.M44;

                        // Reject points behind the camera completely (negative or zero clipW)
                        if (clipW > 0.0f) {
                            float clipX = calculatedPoint.X * viewProj.M11 + calculatedPoint.Y * viewProj.M21 + calculatedPoint.Z * viewProj.M31 + viewProj.M41;
                            float clipY = calculatedPoint.X * viewProj.M12 + calculatedPoint.Y * viewProj.M22 + calculatedPoint.Z * viewProj.M32 + viewProj.M42;

                            float ndcX = clipX / clipW;
                            float ndcY = clipY / clipW;

                            float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                            float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                            float deltaX = screenX - mouseX;
                            float deltaY = screenY - mouseY;
                            float dist2 = (deltaX * deltaX) + (deltaY * deltaY);

                            // 4. Update Best Candidate
                            if (minDistance2 > dist2) {
                                // Only a strictly smaller distance replaces the best, so on a tie
                                // the hit met earlier along the ray wins.
                                minDistance2 = dist2;
                                hitPtX = calculatedPoint.X;
                                hitPtY = calculatedPoint.Y;
                                hitPtZ = calculatedPoint.Z;

                                hitObj = isct.Instance.objSrc;
                                hitObj = isct.Instance.objSrc;
                                faceIndex = (int)(isct.Primitive);
                            }
                        }

                    }
                }
                // Step forward along the ray with a tiny epsilon padding
                p = r2 + 0.001f * v;

            }
        }
        /// <summary>
        /// Same search as Trace_Loop_Edge_Scr, but over vertices: up to four hits, two primitives
        /// per vertex, and the candidate is the vertex's world position rather than an interpolated
        /// edge point. The vertex with the smallest squared pixel distance wins, and maxPixelRadius
        /// is not read.
        /// </summary>
        public static void Trace_Loop_Vertex_Scr(
                    Scene<Model> scene,
                    float x,
                    float y,
                    float z,
                    float dx,
                    float dy,
                    float dz,
                    SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
                    float sWidth,          // Active Camera Screen Width
                    float sHeight,         // Active Camera Screen Height
                    float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
                    float mouseX,
                    float mouseY,
                    out object hitObj,
                    out int polyIndex,
                    out int faceIndex,
                    out int faceIndexInPoly,
                    out float hitPtX,
                    out float hitPtY,
                    out float hitPtZ)
        {
            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f;
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz);

            int vertHitCount = 0;
            float minDistance2 = float.MaxValue;

            while (true) {

                vertHitCount++;
                if (vertHitCount > 4) {
                    break;
                }

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene) };
                var isct = intersections[0];

                if (!isct.HasHit)
                    break;

                Point r2 = ray.PointAt(isct.Distance);
                Component comp = (Component)isct.Instance.objSrc;
                // Pairs of primitives map to one vertex: primitive 9 gives vertex 4.
                int id_UnityVert = (int)(isct.Primitive) / 2;
                if (id_UnityVert > -1 && id_UnityVert < comp.ar_Vertexs.Length) {
                    Vertex vert = (Vertex)comp.ar_Vertexs[id_UnityVert];
                    if (!BaseVertex.IsHidden(vert) ) {
                        var calculatedPoint = BaseVertex.ComputeWorldPosition(vert);
                        // 2. Project the 3D point THROUGH your camera
                        float clipW = calculatedPoint.X * viewProj.M14 + calculatedPoint.Y * viewProj.M24 + calculatedPoint.Z * viewProj.M34 + viewProj.M44;

                        // Reject points behind the camera completely (negative or zero clipW)
                        if (clipW > 0.0f) {
                            float clipX = calculatedPoint.X * viewProj.M11 + calculatedPoint.Y * viewProj.M21 + calculatedPoint.Z * viewProj.M31 + viewProj.M41;
                            float clipY = calculatedPoint.X * viewProj.M12 + calculatedPoint.Y * viewProj.M22 + calculatedPoint.Z * viewProj.M32 + viewProj.M42;

                            float ndcX = clipX / clipW;
                            float ndcY = clipY / clipW;

                            float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                            float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                            float deltaX = screenX - mouseX;
                            float deltaY = screenY - mouseY;
                            float dist2 = (deltaX * deltaX) + (deltaY * deltaY);

                            // 4. Update Best Candidate
                            if (minDistance2 > dist2) {
                                minDistance2 = dist2;
                                hitPtX = calculatedPoint.X;
                                hitPtY = calculatedPoint.Y;
                                hitPtZ = calculatedPoint.Z;

                                hitObj = isct.Instance.objSrc;
                                hitObj = isct.Instance.objSrc;
                                faceIndex = (int)(isct.Primitive);
                            }
                        }

                    }
                }
                // Step forward along the ray with a tiny epsilon padding
                p = r2 + 0.001f * v;

            }
        }
        /// <summary>
        /// Nearest-hit pick like the simpler Trace overload, but it first stores the camera matrix,
        /// screen size, cursor and pixel radius in EdgePointFilterState.Current.
        /// DynamicScreenRadiusFilter reads exactly those fields, so they must be in place before
        /// Intersects runs. The context is written even before the null-scene check and stays set
        /// after the call.
        /// </summary>
        public static void Trace( 
            Scene<Model> scene, 
            float x, float y, float z, 
            float dx, float dy, float dz,
            SlimDX.Matrix viewProj,          
            float sWidth,          
            float sHeight,         
            float mouseX, 
            float mouseY,
            float maxPixelRadius,  
            out object hitObj, 
            out int polyIndex, 
            out int faceIndex, 
            out int faceIndexInPoly,
            out float hitPtX, out float hitPtY, out float hitPtZ) {

            FilterContext flist = EdgePointFilterState.Current;

            // Push the current screen constraints down into the thread-local storage cache...
            flist.ActiveViewProjection = viewProj;
            flist.ScreenWidth = sWidth;
            flist.ScreenHeight = sHeight;
            flist.TargetMouseX = mouseX;
            flist.TargetMouseY = mouseY;
            flist.MaxAllowedPixelRadius = maxPixelRadius;

            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f; hitPtY = 0.0f; hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz);
            var ray = new Ray(p, v);
            RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
            var intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene) };
            var isct = intersections[0];
            if (isct.HasHit) {

                Point bp = ray.PointAt(isct.Distance);
                hitPtX = bp.X;
                hitPtY = bp.Y;
                hitPtZ = bp.Z;

                hitObj = isct.Instance.objSrc;

                faceIndex = (int)(isct.Primitive);
                if (isct.Instance.facePolyIndices != null) {
                    polyIndex = isct.Instance.facePolyIndices[faceIndex];
                    faceIndexInPoly = isct.Instance.faceInPolyIndices[faceIndex];
                }
            }
        }
        /// <summary>
        /// Walks along the ray hit by hit and returns the first hit whose own world point projects
        /// within maxPixelRadius of the cursor, filling face and polygon indices as Trace does.
        /// After each rejected hit the ray restarts 0.001 units beyond it. The loop ends only on an
        /// accepted hit or when the ray finds nothing more; there is no cap on the number of casts.
        /// </summary>
        public static void Trace_Loop(
            Scene<Model> scene,
            float x, float y, float z,
            float dx, float dy, float dz,
            SlimDX.Matrix viewProj,          
            float sWidth,          
            float sHeight,         
            float mouseX,
            float mouseY,
            float maxPixelRadius,  
            out object hitObj,
            out int polyIndex,
            out int faceIndex,
            out int faceIndexInPoly,
            out float hitPtX, out float hitPtY, out float hitPtZ)
        {



            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f; hitPtY = 0.0f; hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;


            var p = new Point(x, y, z);
            // The direction is normalised so that the 0.001 step is 0.001 world units whatever the
            // input length.
            var v = new Vector(dx, dy, dz).Normalize();

            // monitor order has reached its end
            bool isHit = true;
            while (isHit) {
       
                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var isct = rayPacket.ToIntersection<Model>(scene);

                if (!isct.HasHit)
                    break;

                // Each Intersects call starts at the moved origin, so isct.Distance is measured
                // from the current p, not from the first origin.
                Point deepPt = ray.PointAt(isct.Distance);

                // Calculate screen-distance directly at this deep 3D hit location
                float clipW = deepPt.X * viewProj.M14 + deepPt.Y * viewProj.M24 + deepPt.Z * viewProj.M34 + viewProj.M44;

                if (clipW > 0.0f) { // Only process candidates in front of the camera lens
                    
                    float clipX = deepPt.X * viewProj.M11 + deepPt.Y * viewProj.M21 + deepPt.Z * viewProj.M31 + viewProj.M41;
                    float clipY = deepPt.X * viewProj.M12 + deepPt.Y * viewProj.M22 + deepPt.Z * viewProj.M32 + viewProj.M42;

                    float ndcX = clipX / clipW;
                    float ndcY = clipY / clipW;

                    // Project 3D hit into 2D plane space matching multi-pass architecture
                    float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                    float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                    // Compute pure 2D distance from cursor location
                    float deltaX = screenX - mouseX;
                    float deltaY = screenY - mouseY;
                    float pixelDistSq = deltaX * deltaX + deltaY * deltaY;

                    // If within the pixel box, pin it down!
                    if (pixelDistSq <= (maxPixelRadius * maxPixelRadius)) {
                        // A distance equal to the radius counts as inside: radius 4 accepts a
                        // squared distance of exactly 16.
                        hitPtX = deepPt.X;
                        hitPtY = deepPt.Y;
                        hitPtZ = deepPt.Z;
                        hitObj = isct.Instance.objSrc;
                        faceIndex = (int)(isct.Primitive);
                        if (isct.Instance.facePolyIndices != null) {
                            polyIndex = isct.Instance.facePolyIndices[faceIndex];
                            faceIndexInPoly = isct.Instance.faceInPolyIndices[faceIndex];
                        }
                        // isHit is cleared alongside the return; the return alone ends the method.
                        isHit = false;
                        return;
                    }
                }


                // Restarting just beyond the rejected hit lets the next cast find whatever lies
                // behind it.
                p = deepPt + 0.001f * v;
            }
        }
        /// <summary>
        /// Edge pick on a Model_Edge scene where each primitive is one edge. It walks along the
        /// ray, skipping hidden or out-of-range edges and edges whose interpolated point falls
        /// outside maxPixelRadius, and returns the first edge that fits. primitive receives the hit
        /// primitive index. At most 100 casts are made.
        /// </summary>
        public static void Trace_Loop_Edge_Line(
             Scene<Model_Edge> scene,
             float x,
             float y,
             float z,
             float dx,
             float dy,
             float dz,
             SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
             float sWidth,          // Active Camera Screen Width
             float sHeight,         // Active Camera Screen Height
             float mouseX,
             float mouseY,
             float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
             out object hitObj,
             out int primitive,   
             out float hitPtX,
             out float hitPtY,
             out float hitPtZ) {

            hitObj = null;
            primitive = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f; 
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz).Normalize();

            // monitor order has reached its end
            bool isHit = true;
            // ppObj and ppPrim remember the last hit, so a repeat of the same primitive (as when
            // the 0.001 step does not clear it) is stepped past without being processed again.
            object ppObj = null;
            int ppPrim = -1;
            int count = 0;

            while (isHit) {

                count++;

                if (count > 100) {
                    break;
                }

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var isct = rayPacket.ToIntersection<Model_Edge>(scene);

                if (!isct.HasHit)
                    break;

                Point deepPt = ray.PointAt(isct.Distance);

                // Skip the primitive that was just examined
                if ((ppObj == isct.Instance.objSrc) && (ppPrim == (int)isct.Primitive)) {
                    // A repeat still counts toward the 100-cast limit, so a ray that keeps meeting
                    // one primitive still ends.
                    p = deepPt + 0.001f * v;
                    continue;
                }
                ppObj = isct.Instance.objSrc;
                ppPrim = (int)isct.Primitive;

                Component comp = (Component)isct.Instance.objSrc;
                // No division here, unlike the Model scenes: primitive 3 is edge 3.
                int id_Edge = (int)(isct.Primitive);
                if (id_Edge > -1 && id_Edge < comp.ar_Edges.Length) {
                    Edge edg = (Edge)comp.ar_Edges[id_Edge];
                    if (!BaseEdge.IsHidden(edg)) {
                        comp.IsCursorOverEdge(mouseX, mouseY, edg, float.NaN, false);
                        var vA = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edg));
                        var vB = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edg));

                        var calculatedPoint = vA + comp.ar_EdgeScrPresentInfos[edg.edgeIndexInArray].rayIntersectPos * (vB - vA);

                        // Project the 3D point through the camera
                        float clipW = calculatedPoint.X * viewProj.M14 + calculatedPoint.Y * viewProj.M24 + calculatedPoint.Z * viewProj.M34 + viewProj.M44;

                        if (clipW > 0.0f) { // Only process candidates in front of the camera lens

                            float clipX = calculatedPoint.X * viewProj.M11 + calculatedPoint.Y * viewProj.M21 + calculatedPoint.Z * viewProj.M31 + viewProj.M41;
                            float clipY = calculatedPoint.X * viewProj.M12 + calculatedPoint.Y * viewProj.M22 + calculatedPoint.Z * viewProj.M32 + viewProj.M42;

                            float ndcX = clipX / clipW;
                            float ndcY = clipY / clipW;

                            float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                            float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                            float deltaX = screenX - mouseX;
                            float deltaY = screenY - mouseY;
                            float dist2 = (deltaX * deltaX) + (deltaY * deltaY);

                            // Hit that fits the mouse box
                            if (dist2 <= maxPixelRadius * maxPixelRadius) {
                                hitPtX = calculatedPoint.X;
                                hitPtY = calculatedPoint.Y;
                                hitPtZ = calculatedPoint.Z;

                                hitObj = isct.Instance.objSrc;
                                primitive = (int)(isct.Primitive);
                                isHit = false;
                                return;
                            }
                        }
                    }
                }

                // Advance past the current primitive to discover any models hidden directly behind it
                p = deepPt + 0.001f * v;
            }
        }
        /// <summary>
        /// Edge pick on the tube meshes of a Model scene, where twelve primitives belong to one
        /// edge. Each edge is examined at most once, guarded by its generalFlag, which this method
        /// sets and never clears; flags left set by a previous search make those edges be skipped.
        /// The first visible edge whose interpolated point lies within maxPixelRadius wins, and the
        /// cast count is then stored in StreamLineEngine.hitCount if it is a new maximum.
        /// </summary>
        public static void Trace_Loop_Edge(
            Scene<Model> scene,
            float x,
            float y,
            float z,
            float dx,
            float dy,
            float dz,
            SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
            float sWidth,          // Active Camera Screen Width
            float sHeight,         // Active Camera Screen Height
            float mouseX,
            float mouseY,
            float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
            out object hitObj,
            out int primitive,   
            out float hitPtX,
            out float hitPtY,
            out float hitPtZ)
        {


            hitObj = null;
            primitive = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f;
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz).Normalize();

            // monitor order has reached its end
            bool isHit = true;
            int count = 0;
            int hit = 0;

            while (isHit) {

                count++;

                // Every pass that gets past the no-hit check increments hit, so the hit limit ends
                // the loop first: after 11 hits the 12th pass breaks, with count at 12.
                if (count > 100 || hit > 10) {
                    break;
                }

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var isct = rayPacket.ToIntersection<Model>(scene);

                if (!isct.HasHit)
                    break;

                hit++;

                Point deepPt = ray.PointAt( isct.Distance);

                Component comp = (Component)isct.Instance.objSrc;

                // Twelve primitives per edge: primitives 24 to 35 all give edge 2.
                int id_UnityEdge = (int)(isct.Primitive) / 12;
                if (id_UnityEdge > -1 && id_UnityEdge < comp.ar_Edges.Length) {
                    Edge edg = (Edge)comp.ar_Edges[id_UnityEdge];
                    // A flagged edge was already handled by an earlier hit, in this search or an
                    // earlier one, and is stepped past.
                    if (edg.generalFlag) {
                        p = deepPt + 0.001f * v;
                        continue;
                    }
                    edg.generalFlag = true;
                    if (!BaseEdge.IsHidden(edg) ) {
                        comp.IsCursorOverEdge(mouseX, mouseY, edg, float.NaN,false);
                        var vA = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edg));
                        var vB = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edg));

                        var calculatedPoint = vA + comp.ar_EdgeScrPresentInfos[edg.edgeIndexInArray].rayIntersectPos * (vB - vA);
                        // 2. Project the 3D point THROUGH your camera
                        float clipW = calculatedPoint.X * viewProj.M14 + calculatedPoint.Y * viewProj.M24 + calculatedPoint.Z * viewProj.M34 + viewProj.M44;

                        // Reject points behind the camera completely (negative or zero clipW)
                        if (clipW > 0.0f) {
                            float clipX = calculatedPoint.X * viewProj.M11 + calculatedPoint.Y * viewProj.M21 + calculatedPoint.Z * viewProj.M31 + viewProj.M41;
                            float clipY = calculatedPoint.X * viewProj.M12 + calculatedPoint.Y * viewProj.M22 + calculatedPoint.Z * viewProj.M32 + viewProj.M42;

                            float ndcX = clipX / clipW;
                            float ndcY = clipY / clipW;

                            float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                            float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                            float deltaX = screenX - mouseX;
                            float deltaY = screenY - mouseY;
                            float dist2 = (deltaX * deltaX) + (deltaY * deltaY);

                            // We finally got a hit that fits our mouse box
                            if (dist2 <= maxPixelRadius * maxPixelRadius) {
                                hitPtX = calculatedPoint.X;
                                hitPtY = calculatedPoint.Y;
                                hitPtZ = calculatedPoint.Z;

                                hitObj = isct.Instance.objSrc;
                                primitive = (int)(isct.Primitive);
                                isHit = false;
                                // break rather than return, so the hitCount update below still
                                // runs.
                                break;
                            }
                        }

                    }
                }
                p = deepPt + 0.001f * v;
            }

            // hitCount keeps the largest cast count seen across calls; it is only raised here,
            // never lowered.
            if (count > StreamLineEngine.hitCount) {
                StreamLineEngine.hitCount = count;
            }
        }
        /// <summary>
        /// Vertex pick on the tetrahedron meshes of a Model scene, with four primitives per vertex.
        /// Repeats of the last primitive are skipped as in Trace_Loop_Edge_Line, and the first
        /// visible vertex whose world position lies within maxPixelRadius of the cursor wins. At
        /// most 100 casts are made.
        /// </summary>
        public static void Trace_Loop_Vertex(
             Scene<Model> scene,
             float x,
             float y,
             float z,
             float dx,
             float dy,
             float dz,
             SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
             float sWidth,          // Active Camera Screen Width
             float sHeight,         // Active Camera Screen Height
             float mouseX,
             float mouseY,
             float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
             out object hitObj,
             out int primitive,   
             out float hitPtX,
             out float hitPtY,
             out float hitPtZ) {

            hitObj = null;
            primitive = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f;
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz).Normalize();

            // monitor order has reached its end
            bool isHit = true;
            object ppObj = null;
            int ppPrim = -1;
            int count = 0;

            while (isHit) {

                count++;

                if (count > 100) {
                    break;
                }

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var isct = rayPacket.ToIntersection<Model>(scene);


                if (!isct.HasHit)
                    break;

                Point deepPt = ray.PointAt(isct.Distance);

                if ((ppObj == isct.Instance.objSrc) && (ppPrim == (int)isct.Primitive)) {
                    p = deepPt + 0.001f * v;
                    continue;
                }
                ppObj = isct.Instance.objSrc;
                ppPrim = (int)isct.Primitive;



                Component comp = (Component)isct.Instance.objSrc;
                // Four primitives per vertex: primitives 8 to 11 all give vertex 2.
                int id_UnityVert = (int)(isct.Primitive) / 4;
                if (id_UnityVert > -1 && id_UnityVert < comp.ar_Vertexs.Length) {
                    Vertex vert = (Vertex)comp.ar_Vertexs[id_UnityVert];
                    if (!BaseVertex.IsHidden(vert)) {

                        // Calculate screen-distance directly at this deep 3D hit location
                        var calculatedPoint = BaseVertex.ComputeWorldPosition(vert);

                        // 2. Project the 3D point THROUGH your camera
                        float clipW = calculatedPoint.X * viewProj.M14 + calculatedPoint.Y * viewProj.M24 + calculatedPoint.Z * viewProj.M34 + viewProj.M44;

                        // Reject points behind the camera completely (negative or zero clipW)
                        if (clipW > 0.0f) {
                            float clipX = calculatedPoint.X * viewProj.M11 + calculatedPoint.Y * viewProj.M21 + calculatedPoint.Z * viewProj.M31 + viewProj.M41;
                            float clipY = calculatedPoint.X * viewProj.M12 + calculatedPoint.Y * viewProj.M22 + calculatedPoint.Z * viewProj.M32 + viewProj.M42;

                            float ndcX = clipX / clipW;
                            float ndcY = clipY / clipW;

                            float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                            float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                            float deltaX = screenX - mouseX;
                            float deltaY = screenY - mouseY;
                            float dist2 = (deltaX * deltaX) + (deltaY * deltaY);

                            // We found an actual hit that fits our mouse box
                            if (dist2 <= maxPixelRadius * maxPixelRadius) {
                                hitPtX = calculatedPoint.X;
                                hitPtY = calculatedPoint.Y;
                                hitPtZ = calculatedPoint.Z;

                                hitObj = isct.Instance.objSrc;
                                primitive = (int)(isct.Primitive);
                                isHit = false;
                                return;
                            }
                        }

                    }
                }


                p = deepPt + 0.001f * v;
            }
        }
        /// <summary>
        /// Like Trace_Loop, it returns the first hit along the ray whose own world point lies
        /// within maxPixelRadius of the cursor, with face and polygon indices. It also stops once a
        /// single cast's hit distance plus the step exceeds 10000.
        /// </summary>
        public static void Trace_Search(
                    Scene<Model> scene,
                    float x,
                    float y,
                    float z,
                    float dx,
                    float dy,
                    float dz,
                    SlimDX.Matrix viewProj,          // Active Camera View-Projection Matrix
                    float sWidth,          // Active Camera Screen Width
                    float sHeight,         // Active Camera Screen Height
                    float mouseX,
                    float mouseY,
                    float maxPixelRadius,  // Maximum screen distance limit from cursor: sizeMouse
                    out object hitObj,
                    out int polyIndex,
                    out int faceIndex,
                    out int faceIndexInPoly,
                    out float hitPtX,
                    out float hitPtY,
                    out float hitPtZ) {

            hitObj = null;
            polyIndex = -1;
            faceIndex = -1;
            faceIndexInPoly = -1;
            hitPtX = 0.0f;
            hitPtY = 0.0f;
            hitPtZ = 0.0f;

            if (scene == null || scene.instances.Count == 0)
                return;

            var p = new Point(x, y, z);
            var v = new Vector(dx, dy, dz).Normalize();

            bool isHit = true;

            while (isHit) {

                var ray = new Ray(p, v);
                RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(ray, 0, float.PositiveInfinity, 0);
                var isct = rayPacket.ToIntersection<Model>(scene);

                if (!isct.HasHit)
                    break;

                Point deepPt = ray.PointAt(isct.Distance);


                // Calculate screen-distance directly at this deep 3D hit location
                float clipW = deepPt.X * viewProj.M14 + deepPt.Y * viewProj.M24 + deepPt.Z * viewProj.M34 + viewProj.M44;

                if (clipW > 0.0f) { // Only process candidates in front of the camera lens
                    float clipX = deepPt.X * viewProj.M11 + deepPt.Y * viewProj.M21 + deepPt.Z * viewProj.M31 + viewProj.M41;
                    float clipY = deepPt.X * viewProj.M12 + deepPt.Y * viewProj.M22 + deepPt.Z * viewProj.M32 + viewProj.M42;

                    float ndcX = clipX / clipW;
                    float ndcY = clipY / clipW;

                    // Project 3D hit into 2D plane space matching multi-pass architecture
                    float screenX = (ndcX + 1.0f) * 0.5f * sWidth;
                    float screenY = (1.0f - ndcY) * 0.5f * sHeight;

                    // Compute pure 2D distance from cursor location
                    float deltaX = screenX - mouseX;
                    float deltaY = screenY - mouseY;
                    float pixelDistSq = deltaX * deltaX + deltaY * deltaY;

                    // 💡 If within the pixel box, pin it down!
                    if (pixelDistSq <= (maxPixelRadius * maxPixelRadius)) {
                        hitPtX = deepPt.X;
                        hitPtY = deepPt.Y;
                        hitPtZ = deepPt.Z;

                        hitObj = isct.Instance.objSrc;
                        faceIndex = (int)(isct.Primitive);
                        if (isct.Instance.facePolyIndices != null) {
                            polyIndex = isct.Instance.facePolyIndices[faceIndex];
                            faceIndexInPoly = isct.Instance.faceInPolyIndices[faceIndex];
                        }
                        isHit = false;
                        return;
                    }

                }
                // isct.Distance is measured from the current origin p, so this limits the gap
                // between consecutive hits, not the total distance from the start. Example: a hit
                // 10000.5 from p stops the walk, while one at 5000 continues.
                if ((isct.Distance + 0.001f) > 10000f)
                    break;

                p = deepPt + 0.001f * v;
            }
        }
        /// <summary>
        /// Disposes scene_Static and scene_Static_Vertex if present, checking for device errors
        /// around each step; both fields keep their references. Does nothing if no device exists.
        /// </summary>
        public static void ClearExistingScene() {

            if (RTC.device == null)
                return;

            RTC.device.CheckLastError();
            // Release resources from previous scene
            if (scene_Static != null)
                scene_Static.Dispose();

            RTC.device.CheckLastError();
            if (scene_Static_Vertex != null)
                scene_Static_Vertex.Dispose();

            RTC.device.CheckLastError();
        }
        /// <summary>
        /// Meshes are stored by name, so one loaded mesh can back several model instances.
        /// </summary>
        private readonly Dictionary<string, IMesh> meshes = new Dictionary<string, IMesh>();

        /// <summary>
        /// Builds a demo scene in scene_Static, which must already exist because mesh loading and
        /// every model use scene.Device. Four instances are added and committed; then the buddha
        /// transform changes, two instances are disabled and the ground is raised. Each change is
        /// followed by UpdateGeometry where geometry or a transform changed, and then by a commit.
        /// </summary>
        public Renderer(Device device) {

            scene = scene_Static;


            // Load meshes
            meshes.Add("buddha", ObjLoader.LoadMesh(device, "Models/buddha.obj"));
            meshes.Add("lucy", ObjLoader.LoadMesh(scene.Device, "Models/lucy.obj"));
            meshes.Add("ground", ObjLoader2.LoadMesh(scene.Device, "Models/ground.obj"));

            // Create models（экземпляры одной и той же модели размещаются на сцене)
            var buddha = new Model(scene.Device,
                Matrix.Combine(
                    Matrix.Scaling(8),
                    Matrix.Rotation(-(float)Math.PI / 2, 0f, 0.5f),
                    Matrix.Translation(new Vector(-2.5f, -1.8f, -4.5f))
                )
            );

            // lucy and lucy2 share meshes["lucy"] but get different transforms and materials.
            var lucy = new Model(scene.Device,
                Matrix.Combine(
                    Matrix.Scaling(1 / 175.0f),
                    Matrix.RotationY((float)Math.PI / 2)
                )
            );

            var lucy2 = new Model(scene.Device,
                Matrix.Combine(
                    Matrix.Scaling(1 / 600.0f),
                    Matrix.Rotation(0f, -0.22920358f, 0f),
                    Matrix.Translation(new Vector(-2.5f, -3.98f, -8))
                )
            );

            var ground = new Model(scene.Device,
                Matrix.Combine(
                    Matrix.Scaling(10),
                    Matrix.Translation(new Vector(0, -5f, 0))
                )
            );

            // Assign materials to model meshes
            buddha.AddMesh(meshes["buddha"], new Phong(new Vector(0.55f, 0.25f, 0.40f), 0.65f, 48.0f));
            lucy.AddMesh(meshes["lucy"], new Phong(new Vector(0.35f, 0.65f, 0.15f), 0.85f, 256.0f));
            ground.AddMesh(meshes["ground"], new Phong(new Vector(0.25f, 0.25f, 0.95f), 0.45f, 1024.0f));
            lucy2.AddMesh(meshes["lucy"], new Diffuse(new Vector(0.95f, 0.85f, 0.05f) * 0.318f));

            // Add the models to the scene
            scene.Add(buddha);
            scene.Add(lucy);
            scene.Add(lucy2);
            scene.Add(ground);
            // Применение всех изменений сцены
            scene.Commit();

            // Изменение трансформации модели с последующим обновлением сцены
            buddha.SetTransform(Matrix.Combine(
                    Matrix.Scaling(8),
                    Matrix.Rotation(-(float)Math.PI / 3, 0f, 0.5f),
                    Matrix.Translation(new Vector(-2.5f, -2.8f, -4.5f))
                    )
            );

            // The new transform is read back from buddha.Transform and pinned for SetTransform, as
            // in UpdateModelTransform; UpdateGeometry and a commit then make it take effect.
            GCHandle handle = GCHandle.Alloc(new float[] { buddha.Transform.U.X, buddha.Transform.U.Y, buddha.Transform.U.Z, buddha.Transform.V.X, buddha.Transform.V.Y, buddha.Transform.V.Z, buddha.Transform.W.X, buddha.Transform.W.Y, buddha.Transform.W.Z, buddha.Transform.T.X, buddha.Transform.T.Y, buddha.Transform.T.Z }, GCHandleType.Pinned);
            RTC.SetTransform(scene.scenePtr, buddha.InstanceID, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
            handle.Free();

            RTC.UpdateGeometry(scene.scenePtr, buddha.InstanceID);
            RTC.Commit(scene.scenePtr);

            // Исключение объектов из последующей трассировки
            RTC.DisableGeometry(scene.scenePtr, lucy2.InstanceID);
            // After this commit only lucy and ground take part in ray queries.
            RTC.DisableGeometry(scene.scenePtr, buddha.InstanceID);
            RTC.Commit(scene.scenePtr);

            // Динамическое обновление геометрии: смещение вершин объекта ground по оси Y
            var groundMesh = ground.Geometry.First() as TriangleMesh;
            // Every ground vertex moves up by 0.1 in Y; each index is read and written once, so
            // each vertex is shifted exactly once.
            for (int i = 0; i < groundMesh.Vertices.Count; i++) {
                groundMesh.Vertices[i] = new Point(groundMesh.Vertices[i].X, groundMesh.Vertices[i].Y + 0.1f, groundMesh.Vertices[i].Z);
            }
            // Committing the mesh, marking the instance updated and then committing the scene, in
            // that order, makes the edited vertices visible to queries.
            ground.Geometry.Commit();
            RTC.UpdateGeometry(scene.scenePtr, ground.InstanceID);
            RTC.Commit(scene.scenePtr);

            // lightPosition and lightIntensity specify the position and intensity of the point light
            lightPosition = new Point(-11.85f, 11.0f, -13.0f);
            // Used in Render's inverse-square term: at 30 units from the light the factor is 900 /
            // 900 = 1 before the cosine is applied.
            lightIntensity = 900;

            // Camera: field of view, aspect ratio, position, direction and vertical skew
            camera = new Camera((float)Math.PI / 5, 1.0f,
                 new Point(-2.5f, -0.45f, -12.0f),
                 new Vector(0.0f, 0.0f, 1.0f), 0.0f);
        }
        /// <summary>
        /// Writes vertex data straight into a mapped native buffer of one geometry in subScenePtr,
        /// then unmaps it and marks it updated. All of newVertexData is copied, so it must not be
        /// longer than the mapped buffer. If mapping returns Zero the method returns without
        /// changing anything.
        /// </summary>
        public void UpdateVertices(IntPtr subScenePtr, uint meshGeomID, float[] newVertexData) {
            // 1. Map the vertex buffer of the mesh geometry...
            IntPtr rawBuffer = RTC.rtcMapBuffer(subScenePtr, meshGeomID, 0x01000000u);

            if (rawBuffer != IntPtr.Zero) {
                // 2. Overwrite contiguous positions (x,y,z) directly into mapped block...
                Marshal.Copy(newVertexData, 0, rawBuffer, newVertexData.Length);

                // 3. Unmap and mark geometry as changed so Embree rebuilds the BVH fast...
                RTC.rtcUnmapBuffer(subScenePtr, meshGeomID, 0x01000000u);
                RTC.UpdateGeometry(subScenePtr, meshGeomID);
            }
        }
        /// <summary>
        /// Renders the instance scene into pixbuf in parallel, one task per pixel. mode selects one
        /// ray, a 4-ray packet on a 2×2 grid at ±0.25 pixel, or an 8-ray packet at fixed offsets;
        /// any other value throws. Each hitting sample adds 0.1 ambient, plus material shading when
        /// the light is not occluded. The pixel colour is the average over all samples, with misses
        /// counting as black.
        /// </summary>
        public void Render(PixelBuffer pixbuf, TraversalFlags mode = TraversalFlags.Single) {
            // Compute step sizes
            float dx = 1.0f / pixbuf.Width;
            // Example: a 400-pixel-wide buffer gives dx = 0.0025, so pixel 200 maps to ncx = 0.5.
            float dy = 1.0f / pixbuf.Height;

            // Update camera aspect ratio to ensure image has no stretching
            camera.AspectRatio = (float)pixbuf.Width / pixbuf.Height;

            // Trace and shade all rays in parallel.
            Parallel.ForEach(pixbuf, pixel => {
                // Initialize result color to black
                var wcol = Vector.Zero;
                // Pixel center in normalized coordinates
                var ncx = pixel.X * dx;
                var ncy = pixel.Y * dy;
                Ray[] rayList = null;
                Embree.Intersection<Model>[] intersections = null;

                // Camera coordinates run from -1 to 1 via 2·nc - 1. The single ray is offset by
                // -0.25 of a pixel on both axes, so ncx 0.5 with dx 0.0025 gives 2·(0.5 -
                // 0.000625) - 1 = -0.00125.
                if (mode == TraversalFlags.Single) { // Single ray trace
                    // Generate rays
                    rayList = new Ray[] { camera.Trace(2.0f * (ncx - 0.25f * dx) - 1.0f, 2.0f * (ncy - 0.25f * dy) - 1.0f) };
                    RTC.RayPacket1 rayPacket = scene.Intersects<Ray>(rayList[0], 0, float.PositiveInfinity, 0);
                    intersections = new Embree.Intersection<Model>[] { rayPacket.ToIntersection<Model>(scene) };
                } else if (mode == TraversalFlags.Packet4) { // Packet mode
                    rayList = new Ray[]{
                        camera.Trace( 2.0f * (ncx - 0.25f * dx) - 1.0f, 2.0f * (ncy - 0.25f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.25f * dx) - 1.0f, 2.0f * (ncy - 0.25f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx - 0.25f * dx) - 1.0f, 2.0f * (ncy + 0.25f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.25f * dx) - 1.0f, 2.0f * (ncy + 0.25f * dy) - 1.0f )
                    };
                    // Intersects4 returns its results in the same order as rayList, so
                    // intersections[i] pairs with rayList[i] in the shading loop.
                    intersections = scene.Intersects4<Ray>(rayList, 0, float.PositiveInfinity, 0)
                                             .ToIntersection<Model>(scene);
                } else if (mode == TraversalFlags.Packet8) {
                    rayList = new Ray[]{
                        camera.Trace( 2.0f * (ncx - 0.333f * dx) - 1.0f, 2.0f * (ncy - 0.166f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx - 0.166f * dx) - 1.0f, 2.0f * (ncy - 0.333f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx - 0.3f * dx) - 1.0f, 2.0f * (ncy + 0.3f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx - 0.1f * dx) - 1.0f, 2.0f * (ncy + 0.1f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.1f * dx) - 1.0f, 2.0f * (ncy - 0.1f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.3f * dx) - 1.0f, 2.0f * (ncy - 0.3f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.166f * dx) - 1.0f, 2.0f * (ncy + 0.333f * dy) - 1.0f ),
                        camera.Trace( 2.0f * (ncx + 0.333f * dx) - 1.0f, 2.0f * (ncy + 0.166f * dy) - 1.0f )
                    };
                    intersections = scene.Intersects8<Ray>(rayList, 0, float.PositiveInfinity, 0)
                                             .ToIntersection<Model>(scene);
                } else throw new Exception("Invalid mode");

                // Расчет цвета и яркости в точках попадания лучей в объекты сцены:
                for (int i = 0; i < intersections.Length; ++i) {
                    if (intersections[i].HasHit) {
                        // Ambient is added per hitting sample, so a pixel where two of four
                        // samples hit gains 0.1 × 2 / 4 = 0.05 after averaging.
                        wcol += new Vector(0.1f, 0.1f, 0.1f); // Slight ambient
                        Ray ray = rayList[i];
                        var model = intersections[i].Instance;

                        // Расчет нормали
                        Vector normal = new Vector(intersections[i].NX, intersections[i].NY, intersections[i].NZ);
                        // The normal returned by CorrectNormal is used for both the shadow-ray
                        // offset and the cosine term.
                        Vector normalLocalized = model.CorrectNormal(normal);

                        Point hitPt = ray.PointAt((float)intersections[i].Distance);

                        var hitPtLocalized = hitPt;

                        // lightDir is not normalised, so its length is the distance to the light,
                        // which bounds the occlusion test below.
                        Vector lightDir = lightPosition - hitPtLocalized;

                        // Trace a shadow ray
                        Ray shadowRay = new Ray(hitPtLocalized + normalLocalized * 0.0001f, lightDir);

                        // Check occlusion
                        if (!scene.Occludes<Ray>(shadowRay, 0, lightDir.Length(), 0)) {
                            // Количество света зависит от угла между нормалью и направлением на источник
                            // и от расстояния до источника света
                            float dot = Vector.Dot(normalLocalized, lightDir.Normalize());
                            // Irradiance falls with the square of the distance: intensity 900,
                            // cosine 0.5 and distance 30 give 900 × 0.5 / 900 = 0.5.
                            float irrad = lightIntensity * dot / Vector.Dot(lightDir, lightDir);

                            // Цвет пикселя по материалу модели с учетом облучения
                            wcol += model.Material(intersections[i].Mesh).BRDF(lightDir.Normalize(), ray.Direction, normalLocalized) * irrad;
                        }
                    }
                }
                // Dividing by the sample count averages the samples: 1 in single mode, 4 or 8 in
                // the packet modes.
                pixbuf.SetColor(pixel, wcol / (float)(rayList.Length));
            });
        }
        // Finalizer in case user forgets to call Dispose
        ~Renderer() => Dispose(false);

        // Releases all resources used by this class
        public void Dispose() {
            // Dispose(true) releases the models and the scene; SuppressFinalize then keeps the
            // finalizer from running later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the disposing path releases anything; with disposing false, nothing happens.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // Manually release all unmanaged resources
                foreach (Model model in scene)
                    model.Dispose();
                scene.Dispose();
                // Clearing scene_Static keeps the static field from pointing at the disposed
                // scene; the other static scenes are left untouched.
                if (scene_Static == scene)
                    scene_Static = null;
            }
        }
    }
}
