/*
 * Repositions a component's vertices that are bound to triangles of a surface so they follow the
 * surface's current shape. Binding records come from a per-component table on the surface's base
 * mesh, or from the surface's own table when the base has none. Each record holds a triangle's
 * recorded corners and the component vertices bound to it. Each vertex is rebuilt on the current
 * triangle, carried into component space, optionally blended toward its original position, and all
 * moved vertices go to the component's deform update in one call.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Moves the vertices of component that are bound to triangles of surface (its binding
        /// kept in the surface base mesh's tb_FaceBaryBindingInfo) along with those triangles:
        /// each vertex keeps its barycentric place over its triangle as recorded and its distance
        /// along the triangle normal. A vertex's stored weight (1 - vertex weight) blends back
        /// towards its original position.
        /// </summary>
        public static void UpdateSurfaceAttaching(Component surface, Component component)
        {
            if (surface == null || component == null || component.ar_VertexBaryBindingInfos == null)
            {
                return;
            }
            Component surfaceBase = surface.baseMeshComponent ?? surface;
            Hashtable table = surfaceBase.tb_FaceBaryBindingInfo ?? surface.tb_FaceBaryBindingInfo;
            FaceBaryBindingInfo[] faces = table == null ? null : table[component] as FaceBaryBindingInfo[];
            if (faces == null)
            {
                return;
            }
            // With SlimDX row vectors this maps surface-local points through world space into the
            // component's local space.
            Matrix toComponent = surface.frame.CombinedTransformationMatrix * Matrix.Invert(component.frame.CombinedTransformationMatrix);
            ArrayList moved = new ArrayList();
            foreach (FaceBaryBindingInfo face in faces)
            {
                if (face.verts == null || face.vertA >= surface.ar_Vertexs.Length || face.vertB >= surface.ar_Vertexs.Length || face.vertC >= surface.ar_Vertexs.Length)
                {
                    continue;
                }
                Vector3 oldNormal = My3DUtil.NormalizeVector3(Vector3.Cross(face.vPosC - face.vPosA, face.vPosB - face.vPosA));
                Vector3 n0 = surface.ar_VertexGeometryInfos[face.vertA].vPos_XXX;
                Vector3 n1 = surface.ar_VertexGeometryInfos[face.vertB].vPos_XXX;
                Vector3 n2 = surface.ar_VertexGeometryInfos[face.vertC].vPos_XXX;
                Vector3 newNormal = My3DUtil.NormalizeVector3(Vector3.Cross(n2 - n0, n1 - n0));
                Vector3 e1 = face.vPosB - face.vPosA, e2 = face.vPosC - face.vPosA;
                float d00 = Vector3.Dot(e1, e1), d01 = Vector3.Dot(e1, e2), d11 = Vector3.Dot(e2, e2);
                float det = d00 * d11 - d01 * d01;
                // A near-zero Gram determinant means the recorded corners are collinear or
                // coincident, so no barycentric solution exists and that face's vertices are left
                // unchanged.
                if (Math.Abs(det) < 1e-20f)
                {
                    continue;
                }
                foreach (int vi in face.verts)
                {
                    VertexBaryBindingInfo info = component.ar_VertexBaryBindingInfos[vi];
                    // Drops the recorded position onto the old triangle's plane, relative to
                    // corner A, so v and w below solve onPlane = v*e1 + w*e2.
                    Vector3 onPlane = info.vPos - info.distToFace * oldNormal - face.vPosA;
                    float d20 = Vector3.Dot(onPlane, e1), d21 = Vector3.Dot(onPlane, e2);
                    float v = (d11 * d20 - d01 * d21) / det;
                    float w = (d00 * d21 - d01 * d20) / det;
                    Vector3 bound = n0 + v * (n1 - n0) + w * (n2 - n0) + info.distToFace * newNormal;
                    Vector3 pos = Vector3.TransformCoordinate(bound, toComponent);
                    if (info.weight > 0f)
                    {
                        // Example: weight 0.25 moves the rebuilt position a quarter of the way to
                        // vPosOriginal, and weight 1 restores it fully.
                        pos += info.weight * (info.vPosOriginal - pos);
                    }
                    component.ar_VertexGeometryInfos[vi].vPos_XXX = pos;
                    moved.Add(component.ar_Vertexs[vi]);
                }
            }
            if (moved.Count > 0)
            {
                // A vertex listed under several faces is moved once per face, so the last such
                // face decides its position.
                component.UpdateAfterDeforming(moved);
            }
        }
    }
}
