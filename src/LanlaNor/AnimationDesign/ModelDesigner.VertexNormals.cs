/*
 * These are vertex normal edits and the Orient Selection command. Both normal commands gather the
 * selected vertices of each mesh through SelectedVerticesOfMeshes and build an array for each
 * vertex with one normal per smooth group. ApplyCustomNormals then writes these arrays, all inside
 * one temporary undo key that covers those meshes. Smoothing adds up the normals of each vertex's
 * edge neighbours. Transferring searches the other selected meshes through NearestSurfaceNormal,
 * which splits polygons into fans, finds the closest point with ClosestPointOnTriangle, and blends
 * corner normals taken from VertexNormalInPolygon. Orient Selection hands
 * TransformSelectedVertices a per-mesh delegate that returns a point mapping.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region custom vertex normals

        /// <summary>
        /// Vertex menu "Smooth Normal": each smooth group normal of the selected vertices is
        /// averaged with the normals of the vertices joined to it by edges, and kept as custom.
        /// </summary>
        private void SmoothVertexNormal()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // The table is empty in body mode or when no vertex is selected, so nothing changes
            // and no undo key is made.
            Hashtable table = SelectedVerticesOfMeshes();
            if (table.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperary("Smooth vertex normal", null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                ArrayList verts = (ArrayList)entry.Value;
                // New normals are collected first and written after the loop, so
                // SummedVertexNormal still reads the neighbours' old normals even when those
                // neighbours are themselves selected.
                Hashtable newNormals = new Hashtable();
                foreach (BaseVertex vertex in verts)
                {
                    // A neighbour reached through several edges adds its normal once for each
                    // edge.
                    Vector3 around = Vector3.Zero;
                    foreach (BaseEdge edge in BaseVertex.GetAllEdges(vertex))
                    {
                        BaseVertex other = BaseEdge.GetVertA(edge) == vertex ? BaseEdge.GetVertB(edge) : BaseEdge.GetVertA(edge);
                        around += SummedVertexNormal(other);
                    }
                    // Every smooth group keeps its own normal but is shifted by the same neighbour
                    // sum. For example, a group normal (0,0,1) with neighbours (1,0,0) and (0,0,1)
                    // gives (1,0,2), which normalizes to about (0.447,0,0.894).
                    int count = mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups;
                    Vector3[] normals = new Vector3[count];
                    for (int i = 0; i < count; i++)
                    {
                        normals[i] = My3DUtil.NormalizeVector3(BaseVertex.GetNormal(vertex, i) + around);
                    }
                    newNormals[vertex] = normals;
                }
                ApplyCustomNormals(mesh, newNormals);
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Vertex menu "Transfer Normal": the selected vertices take the normal of the nearest
        /// surface point of the other selected meshes (those with no subobject selection).
        /// </summary>
        private void TransferVertexNormal()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            Hashtable table = SelectedVerticesOfMeshes();
            // The sources are the selected editable meshes with no selected vertices. The Contains
            // check keeps each mesh in the list only once.
            ArrayList sources = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                if (!table.ContainsKey(mesh) && !sources.Contains(mesh))
                {
                    sources.Add(mesh);
                }
            }
            // The command needs both vertices to change and at least one source mesh to sample.
            if (table.Count == 0 || sources.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperary("Transfer vertex normal", null, new ArrayList(table.Keys));
            bool changed = false;
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                // The world normal found on a source is carried back into this mesh's local space
                // through the inverse of its combined transform.
                Matrix toLocal = Matrix.Invert(mesh.frame.CombinedTransformationMatrix);
                Hashtable newNormals = new Hashtable();
                foreach (BaseVertex vertex in (ArrayList)entry.Value)
                {
                    Vector3 normal;
                    // A vertex is skipped when the sources have no visible polygon, and it keeps
                    // its current normals.
                    if (!NearestSurfaceNormal(sources, BaseVertex.ComputeWorldPosition(vertex), out normal))
                    {
                        continue;
                    }
                    normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, toLocal));
                    // Every smooth group gets the same transferred normal.
                    Vector3[] normals = new Vector3[mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups];
                    for (int i = 0; i < normals.Length; i++)
                    {
                        normals[i] = normal;
                    }
                    newNormals[vertex] = normals;
                }
                if (newNormals.Count > 0)
                {
                    ApplyCustomNormals(mesh, newNormals);
                    changed = true;
                }
            }
            // The undo key is kept only if some vertex was actually given a normal, and otherwise
            // it is dropped.
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The selected editable meshes that have selected vertices (by the current mode), each with them.</summary>
        private Hashtable SelectedVerticesOfMeshes()
        {
            Hashtable table = new Hashtable();
            // In body mode the empty table makes both normal commands return without doing
            // anything.
            if (currentObjectMode == ObjectMode.body)
            {
                return table;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList verts = GetSelectionVertices(mesh);
                if (verts.Count > 0)
                {
                    table[mesh] = verts;
                }
            }
            return table;
        }

        /// <summary>Stores the per smooth group normals of each vertex as custom normals and refreshes the render mesh.</summary>
        private static void ApplyCustomNormals(Component mesh, Hashtable newNormals)
        {
            foreach (DictionaryEntry entry in newNormals)
            {
                BaseVertex vertex = (BaseVertex)entry.Key;
                Vector3[] normals = (Vector3[])entry.Value;
                for (int i = 0; i < normals.Length; i++)
                {
                    BaseVertex.SetNormal(vertex, i, normals[i]);
                }
                // Each written vertex is flagged as customized, and the mesh is flagged as
                // modified before its render normals are rebuilt.
                vertex.normalCustomized = true;
            }
            mesh.normalsModified = true;
            mesh.UpdateRenderMeshNormals();
        }

        /// <summary>The sum of a vertex's smooth group normals, normalized.</summary>
        private static Vector3 SummedVertexNormal(BaseVertex vertex)
        {
            Vector3 sum = Vector3.Zero;
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                sum += BaseVertex.GetNormal(vertex, i);
            }
            return My3DUtil.NormalizeVector3(sum);
        }

        /// <summary>The normal the vertex has in the smooth group holding poly (the first group's when none does).</summary>
        private static Vector3 VertexNormalInPolygon(BaseVertex vertex, BasePolygon poly)
        {
            BaseComponent component = vertex.component;
            int index = vertex.vertexIndexInArray;
            // Group 0 is stored in smoothGroup0, and groups from 1 up are stored in
            // smoothGroupsExtended at j-1. For example, with three groups, j=1 and j=2 test
            // entries 0 and 1. Group 0 itself is never tested and serves as the fallback.
            for (int j = 1; j < component.ar_VertexSmoothGroupInfos[index].numSmoothGroups; j++)
            {
                if (VertexSmoothGroup.ContainsPoly(ref component.ar_VertexSmoothGroupInfos[index].smoothGroupsExtended[j - 1], poly))
                {
                    return component.ar_VertexSmoothGroupInfos[index].smoothGroupsExtended[j - 1].normal;
                }
            }
            return component.ar_VertexSmoothGroupInfos[index].smoothGroup0.normal;
        }

        /// <summary>
        /// The world normal at the point of the meshes' visible polygons nearest to p, blended
        /// from the corner normals of the (fan) triangle it lies on. False when there is no polygon.
        /// </summary>
        private static bool NearestSurfaceNormal(ArrayList meshes, Vector3 p, out Vector3 normal)
        {
            normal = Vector3.Zero;
            // best holds the smallest squared distance found so far.
            float best = float.MaxValue;
            foreach (Component mesh in meshes)
            {
                Matrix toWorld = mesh.frame.CombinedTransformationMatrix;
                foreach (Polygon poly in mesh.ar_Polys)
                {
                    if (poly == null || poly.hidden)
                    {
                        continue;
                    }
                    BaseVertex[] corners = poly.GetVertexArray();
                    // The polygon is split into a fan from corner 0, so five corners give
                    // triangles (0,1,2), (0,2,3) and (0,3,4). Fewer than three corners give no
                    // triangle at all.
                    for (int k = 1; k + 1 < corners.Length; k++)
                    {
                        BaseVertex a = corners[0], b = corners[k], c = corners[k + 1];
                        float u, v, w;
                        Vector3 q = ClosestPointOnTriangle(p, BaseVertex.ComputeWorldPosition(a), BaseVertex.ComputeWorldPosition(b), BaseVertex.ComputeWorldPosition(c), out u, out v, out w);
                        // The squared distance is enough for comparison and avoids a square root.
                        // On a tie, the triangle found first wins.
                        float d = Vector3.Dot(p - q, p - q);
                        if (d >= best)
                        {
                            continue;
                        }
                        best = d;
                        // The corner normals come from the smooth group that holds this polygon
                        // and are weighted by the barycentric weights of q. The blend is then
                        // taken to world space with the source mesh's transform.
                        Vector3 n = VertexNormalInPolygon(a, poly) * u + VertexNormalInPolygon(b, poly) * v + VertexNormalInPolygon(c, poly) * w;
                        normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(n, toWorld));
                    }
                }
            }
            // The result is false only when no triangle was tested.
            return best < float.MaxValue;
        }

        /// <summary>The point of triangle a b c nearest to p, with its barycentric weights for a, b and c.</summary>
        private static Vector3 ClosestPointOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c, out float u, out float v, out float w)
        {
            // The point p is classified against the triangle's regions in turn: corner a, corner
            // b, edge ab, corner c, edge ac, edge bc, and finally the face. Each returned point
            // comes with weights that sum to 1.
            Vector3 ab = b - a, ac = c - a, ap = p - a;
            float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
            u = 1; v = 0; w = 0;
            // When p lies behind a along both ab and ac, a is the nearest point, and the default
            // weights (1,0,0) stand.
            if (d1 <= 0 && d2 <= 0) return a;
            Vector3 bp = p - b;
            float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
            if (d3 >= 0 && d4 <= d3) { u = 0; v = 1; return b; }
            float vc = d1 * d4 - d3 * d2;
            // This is the edge ab region, where t is the fraction along ab. For example, with
            // a=(0,0,0), b=(2,0,0), c=(0,2,0) and p=(1,-1,0): d1=2, d2=-2, d3=-2, d4=-2, so vc=-8
            // and t=0.5, giving the point (1,0,0) with u=v=0.5.
            if (vc <= 0 && d1 >= 0 && d3 <= 0)
            {
                float t = d1 / (d1 - d3);
                u = 1 - t; v = t;
                return a + ab * t;
            }
            Vector3 cp = p - c;
            float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
            // Corner c is nearest here, with weights (0,0,1).
            if (d6 >= 0 && d5 <= d6) { u = 0; w = 1; return c; }
            float vb = d5 * d2 - d1 * d6;
            if (vb <= 0 && d2 >= 0 && d6 <= 0)
            {
                float t = d2 / (d2 - d6);
                u = 1 - t; w = t;
                return a + ac * t;
            }
            float va = d3 * d6 - d5 * d4;
            // This is the edge bc region, where t runs from b toward c.
            if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0)
            {
                float t = (d4 - d3) / ((d4 - d3) + (d5 - d6));
                u = 0; v = 1 - t; w = t;
                return b + (c - b) * t;
            }
            // Otherwise p projects inside the face, and v and w are its barycentric weights for b
            // and c.
            float denom = 1f / (va + vb + vc);
            v = vb * denom;
            w = vc * denom;
            u = 1 - v - w;
            return a + ab * v + ac * w;
        }

        #endregion
        #region orient selection

        /// <summary>
        /// Modeling menu "Orient Selection": turns the selected vertices of each mesh about their
        /// centre so the average normal of the polygons around them points along the nearest axis
        /// of the workplane (of the world when the workplane is hidden).
        /// </summary>
        private void OrientSubobjectSelection()
        {
            // Orient Selection works only on elements, so body mode returns at once.
            if (UIProcessBlocked || currentObjectMode == ObjectMode.body)
            {
                return;
            }
            // The axes are the first three rows of the workplane matrix, or world X, Y and Z when
            // the workplane is hidden.
            Matrix frame = graphicWindow.workPlane.visible ? graphicWindow.workPlane.matrix : Matrix.Identity;
            Vector3[] axes = new Vector3[]
            {
                My3DUtil.NormalizeVector3(new Vector3(frame.M11, frame.M12, frame.M13)),
                My3DUtil.NormalizeVector3(new Vector3(frame.M21, frame.M22, frame.M23)),
                My3DUtil.NormalizeVector3(new Vector3(frame.M31, frame.M32, frame.M33)),
            };
            TransformSelectedVertices("Orient Selection", delegate (Component mesh, ArrayList verts)
            {
                Vector3 center = Vector3.Zero;
                Vector3 normal = Vector3.Zero;
                // The polys table makes sure a polygon shared by several selected vertices adds
                // its normal only once.
                Hashtable polys = new Hashtable();
                foreach (BaseVertex v in verts)
                {
                    center += BaseVertex.ComputeWorldPosition(v);
                    foreach (BasePolygon p in BaseVertex.GetAllPolysFromEdges(v))
                    {
                        if (!polys.ContainsKey(p))
                        {
                            polys[p] = true;
                            normal += BasePolygon.GetPolygonNormalBaseOnArea(p);
                        }
                    }
                }
                // Max(1, …) keeps an empty vertex list from dividing by zero.
                center /= Math.Max(1, verts.Count);
                // The summed normal is built in the mesh's space and taken to world space, where
                // the axes are.
                normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, mesh.frame.CombinedTransformationMatrix));
                Vector3 target = axes[0];
                float bestDot = -1f;
                // The axis with the largest absolute dot product wins and is flipped to the side
                // the normal faces, so the turn is never more than 90 degrees. For example, a
                // normal (0.6,0,0.8) picks +Z with dot 0.8, which is a turn of about 36.9 degrees.
                foreach (Vector3 axis in axes)
                {
                    float dot = Vector3.Dot(axis, normal);
                    if (Math.Abs(dot) > bestDot)
                    {
                        bestDot = Math.Abs(dot);
                        target = dot < 0 ? -axis : axis;
                    }
                }
                Matrix rotation = Matrix.Identity;
                Vector3 turnAxis = Vector3.Cross(normal, target);
                // A nearly zero cross product means the normal already lies along the target, or
                // is zero, so the rotation stays identity.
                if (turnAxis.Length() > 1e-6f)
                {
                    // The dot product is clamped to [-1,1] so that rounding cannot make Acos
                    // return NaN.
                    float angle = (float)Math.Acos(Math.Max(-1f, Math.Min(1f, Vector3.Dot(normal, target))));
                    rotation = Matrix.RotationAxis(Vector3.Normalize(turnAxis), angle);
                }
                // The centre and rotation are captured for this mesh, and each point handed in is
                // turned about the centre by that rotation.
                return delegate (BaseVertex v, Vector3 p) { return center + Vector3.TransformNormal(p - center, rotation); };
            });
        }

        #endregion
    }
}
