using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// This class controls the UV deform operation. Three components are picked in turn: A, the
    /// mesh to deform; B, the surface A lies on now; C, a surface with the same UV layout as B.
    /// Each vertex of A is located on B (UV of its closest surface point and its height above
    /// it) and moved to the point of C with that UV, at the same height along C's normal.
    /// </summary>
    public class UVDeformOp : BaseModelingOperation
    {
        private Component componentA;
        private Component componentB;
        private Component componentC;
        private bool operationActing;

        /// <summary>True while B is being picked: A is chosen, B is not.</summary>
        public bool PickingB
        {
            get { return componentA != null && componentB == null; }
        }

        /// <summary>True while C is being picked: A and B are chosen.</summary>
        public bool PickingC
        {
            get { return componentA != null && componentB != null; }
        }

        public Component ComponentA
        {
            get { return componentA; }
            set
            {
                componentA = value;
                componentB = null;
                componentC = null;
                // A stays visible and editable while B and C are picked in the view.
                if (componentA != null)
                {
                    componentA.hidden = false;
                    componentA.Freezed = false;
                }
            }
        }

        public Component ComponentB
        {
            get { return componentB; }
            set
            {
                if (componentA != null && value != null && value != componentA)
                {
                    componentB = value;
                }
            }
        }

        /// <summary>Picking C runs the deform at once; the tool exits after every accepted pick.</summary>
        public Component ComponentC
        {
            get { return componentC; }
            set
            {
                if (componentA == null || componentB == null || value == null || value == componentA)
                {
                    return;
                }
                componentC = value;
                Cursor currentCursor = modelDesigner.mainForm.Cursor;
                modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                modelDesigner.undoRedoManager.CreateTemperary("UV deform", null, new ArrayList { componentA });
                try
                {
                    operationActing = true;
                    DoAction();
                    componentA.selected = false;
                    componentA.ClearItemSelection();
                    modelDesigner.changeFlags.selectionChanged = true;
                    modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }
                catch
                {
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                operationActing = false;
                modelDesigner.mainForm.Cursor = currentCursor;
                Exit();
            }
        }

        /// <summary>
        /// Mouse up for deselection may change activity status.
        /// </summary>
        public override bool CanPerformMouseUpSelectionClearAction
        {
            get { return !operationActing; }
        }

        public UVDeformOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxUVDeform, modelDesigner.mainForm.componentModControl.uvDeformCtrl)
        {
            gbxSettings = modelDesigner.mainForm.componentModControl.uvDeformCtrl.gbxMain;
            allowSelectAtPointOnly = true;
            itemTransformOpLocked = true;
            constraintObjectSelectionToOneOnAtivated = true;
        }

        public override void Begin()
        {
            operationActing = false;
            ComponentA = null;
            base.Begin();
        }

        public override void Exit()
        {
            ComponentA = null;
            base.Exit();
        }

        public override void OnCharacterChanged()
        {
            ComponentA = null;
            base.OnCharacterChanged();
        }

        public override void OnUndoRedo()
        {
            ComponentA = null;
            base.OnUndoRedo();
        }

        /// <summary>
        /// Returns true only when a chosen A was actually dropped.
        /// </summary>
        public override bool ClearHoldingData()
        {
            if (componentA != null)
            {
                ComponentA = null;
                return true;
            }
            return false;
        }

        public override void OnSelectionCleared()
        {
            ComponentA = null;
            base.OnSelectionCleared();
        }

        /// <summary>A triangle of a surface: world corners, corner UVs and unit normal.</summary>
        private class SurfaceTriangle
        {
            public Vector3 p0, p1, p2, normal;
            public Vector2 uv0, uv1, uv2;
        }

        /// <summary>The fan triangles of every visible polygon of c in world space.</summary>
        private static ArrayList BuildTriangles(Component c)
        {
            ArrayList triangles = new ArrayList();
            foreach (Polygon poly in c.ar_Polys)
            {
                if (poly == null || poly.hidden) continue;
                BaseVertex[] verts = poly.GetVertexArray();
                for (int k = 1; k + 1 < verts.Length; k++)
                {
                    SurfaceTriangle t = new SurfaceTriangle();
                    t.p0 = BaseVertex.ComputeWorldPosition(verts[0]);
                    t.p1 = BaseVertex.ComputeWorldPosition(verts[k]);
                    t.p2 = BaseVertex.ComputeWorldPosition(verts[k + 1]);
                    Vector3 n = Vector3.Cross(t.p1 - t.p0, t.p2 - t.p0);
                    if (n.Length() < 1e-12f) continue;
                    t.normal = Vector3.Normalize(n);
                    t.uv0 = BaseVertex.GetUVValue(verts[0], Util.GetAttachingGroupIndexOfPoly(verts[0], poly));
                    t.uv1 = BaseVertex.GetUVValue(verts[k], Util.GetAttachingGroupIndexOfPoly(verts[k], poly));
                    t.uv2 = BaseVertex.GetUVValue(verts[k + 1], Util.GetAttachingGroupIndexOfPoly(verts[k + 1], poly));
                    triangles.Add(t);
                }
            }
            return triangles;
        }

        /// <summary>Barycentric weights of p on triangle a b c (p projected onto its plane).</summary>
        private static Vector3 Barycentric(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 v0 = b - a, v1 = c - a, v2 = p - a;
            float d00 = Vector3.Dot(v0, v0), d01 = Vector3.Dot(v0, v1), d11 = Vector3.Dot(v1, v1);
            float d20 = Vector3.Dot(v2, v0), d21 = Vector3.Dot(v2, v1);
            float denom = d00 * d11 - d01 * d01;
            if (Math.Abs(denom) < 1e-20f) return new Vector3(1, 0, 0);
            float v = (d11 * d20 - d01 * d21) / denom;
            float w = (d00 * d21 - d01 * d20) / denom;
            return new Vector3(1 - v - w, v, w);
        }

        /// <summary>Barycentric weights of p clamped onto the triangle, giving its closest point.</summary>
        private static Vector3 ClampedBarycentric(Vector3 p, SurfaceTriangle t)
        {
            Vector3 b = Barycentric(p, t.p0, t.p1, t.p2);
            if (b.X >= 0 && b.Y >= 0 && b.Z >= 0) return b;
            // Outside: the closest point lies on one of the three edges.
            Vector3[] corners = { t.p0, t.p1, t.p2 };
            Vector3 best = b;
            float bestDist = float.MaxValue;
            for (int k = 0; k < 3; k++)
            {
                Vector3 a = corners[k], e = corners[(k + 1) % 3] - a;
                float len2 = Vector3.Dot(e, e);
                float s = len2 > 0 ? Math.Max(0, Math.Min(1, Vector3.Dot(p - a, e) / len2)) : 0;
                Vector3 off = a + e * s - p;
                float dist = Vector3.Dot(off, off);
                if (dist < bestDist)
                {
                    bestDist = dist;
                    float[] w = new float[3];
                    w[k] = 1 - s;
                    w[(k + 1) % 3] = s;
                    best = new Vector3(w[0], w[1], w[2]);
                }
            }
            return best;
        }

        private static Vector3 PointAt(SurfaceTriangle t, Vector3 b)
        {
            return t.p0 * b.X + t.p1 * b.Y + t.p2 * b.Z;
        }

        /// <summary>Barycentric weights of uv in the UV triangle of t.</summary>
        private static Vector3 UVBarycentric(Vector2 uv, SurfaceTriangle t)
        {
            return Barycentric(new Vector3(uv.X, uv.Y, 0), new Vector3(t.uv0.X, t.uv0.Y, 0), new Vector3(t.uv1.X, t.uv1.Y, 0), new Vector3(t.uv2.X, t.uv2.Y, 0));
        }

        private void DoAction()
        {
            if (componentA == null || componentB == null || componentC == null) return;
            ArrayList trianglesB = BuildTriangles(componentB);
            ArrayList trianglesC = BuildTriangles(componentC);
            if (trianglesB.Count == 0 || trianglesC.Count == 0) return;

            Matrix toLocalA = Matrix.Invert(componentA.frame.CombinedTransformationMatrix);
            ArrayList moved = new ArrayList();
            foreach (Vertex v in componentA.ar_Vertexs)
            {
                if (v == null) continue;
                Vector3 p = BaseVertex.ComputeWorldPosition(v);

                // The closest point of B gives the UV and the height above the surface.
                SurfaceTriangle tB = null;
                Vector3 bB = Vector3.Zero;
                float best = float.MaxValue;
                foreach (SurfaceTriangle t in trianglesB)
                {
                    Vector3 b = ClampedBarycentric(p, t);
                    Vector3 off = PointAt(t, b) - p;
                    float d = Vector3.Dot(off, off);
                    if (d < best)
                    {
                        best = d;
                        tB = t;
                        bB = b;
                    }
                }
                Vector2 uv = tB.uv0 * bB.X + tB.uv1 * bB.Y + tB.uv2 * bB.Z;
                float height = Vector3.Dot(p - PointAt(tB, bB), tB.normal);

                // The triangle of C holding that UV; when none does, the one it lies least outside of.
                SurfaceTriangle tC = null;
                Vector3 bC = Vector3.Zero;
                float leastOutside = float.MaxValue;
                foreach (SurfaceTriangle t in trianglesC)
                {
                    Vector3 b = UVBarycentric(uv, t);
                    float outside = Math.Max(0, -Math.Min(b.X, Math.Min(b.Y, b.Z)));
                    if (outside < leastOutside)
                    {
                        leastOutside = outside;
                        tC = t;
                        bC = b;
                        if (outside == 0) break;
                    }
                }
                Vector3 target = PointAt(tC, bC) + tC.normal * height;
                componentA.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(target, toLocalA);
                moved.Add(v);
            }
            if (moved.Count == 0) return;
            componentA.UpdateAfterDeforming(moved);
            componentA.UpdateMesh();
            componentA.changeFlags.transformed = true;
            componentA.characterHolder.ComputeProfileData();
        }
    }
}
