using System;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;
using static LanlaNor.CustomVertex;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A component's triangles in position-only buffers on a device of its own (the ambient
    /// occlusion renderer's), drawn in the component's world transform.
    /// </summary>
    public class RenderComponent
    {
        public Component component;
        public VertexBuffer vbObj;
        /// <summary>
        /// 32-bit indices when the vertex count does not fit 16 bits; otherwise ibObjShort is used
        /// and this stays null.
        /// </summary>
        public IndexBuffer ibObjInt;
        public IndexBuffer ibObjShort;

        Device device;
        int numVertices;
        int numTriangles;

        public RenderComponent(Component component, Device device)
        {
            this.component = component;
            this.device = device;

            this.numVertices = component.ar_Vertexs.Length;
            PositionOnly[] verts = new PositionOnly[Math.Max(1, this.numVertices)];
            for (int i = 0; i < this.numVertices; i++)
            {
                verts[i].Position = component.ar_VertexGeometryInfos[i].vPos_XXX;
            }

            // Each polygon is split into a fan of triangles around its first vertex.
            ArrayList indices = new ArrayList();
            foreach (BasePolygon poly in component.ar_Polys)
            {
                BaseVertex[] pv = BasePolygon.GetVertexArray(poly);
                for (int k = 1; k + 1 < pv.Length; k++)
                {
                    indices.Add(pv[0].vertexIndexInArray);
                    indices.Add(pv[k].vertexIndexInArray);
                    indices.Add(pv[k + 1].vertexIndexInArray);
                }
            }
            this.numTriangles = indices.Count / 3;

            this.vbObj = new VertexBuffer(device, verts.Length * PositionOnly.Size, Usage.WriteOnly, PositionOnly.Format, Pool.Managed);
            DataStream stm = this.vbObj.Lock(0, 0, LockFlags.None);
            stm.WriteRange(verts);
            this.vbObj.Unlock();

            int count = Math.Max(1, indices.Count);
            if (this.numVertices > ushort.MaxValue)
            {
                int[] ar = new int[count];
                for (int i = 0; i < indices.Count; i++)
                    ar[i] = (int)indices[i];
                this.ibObjInt = new IndexBuffer(device, count * 4, Usage.WriteOnly, Pool.Managed, false);
                stm = this.ibObjInt.Lock(0, 0, LockFlags.None);
                stm.WriteRange(ar);
                this.ibObjInt.Unlock();
            }
            else
            {
                short[] ar = new short[count];
                for (int i = 0; i < indices.Count; i++)
                    ar[i] = (short)(int)indices[i];
                this.ibObjShort = new IndexBuffer(device, count * 2, Usage.WriteOnly, Pool.Managed, true);
                stm = this.ibObjShort.Lock(0, 0, LockFlags.None);
                stm.WriteRange(ar);
                this.ibObjShort.Unlock();
            }
        }

        /// <summary>
        /// Binds this component's buffers and world transform, then draws it.
        /// </summary>
        public void Render()
        {
            this.device.SetTransform(TransformState.World, this.component.frame.CombinedTransformationMatrix);
            this.device.SetStreamSource(0, this.vbObj, 0, PositionOnly.Size);
            this.device.Indices = (this.ibObjInt != null) ? this.ibObjInt : this.ibObjShort;
            this.device.VertexFormat = PositionOnly.Format;
            this.Render2();
        }

        /// <summary>
        /// Draws with the buffers and states already bound (AORenderer.IniRender binds them).
        /// </summary>
        public void Render2()
        {
            if (this.numTriangles > 0)
            {
                this.device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, this.numVertices, 0, this.numTriangles);
            }
        }
    }
}
