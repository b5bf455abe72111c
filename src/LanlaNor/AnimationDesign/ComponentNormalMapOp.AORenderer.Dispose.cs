/*
 * Frees the GPU resources of an AORenderer in a fixed order: the per-component buffers first, then
 * the box and ground buffers, query, render targets and texture, and the device last.
 */
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        partial class AORenderer
        {
            /// <summary>Releases the renderer's own device and every GPU object made on it.</summary>
            public void Dispose()
            {
                // A component may hold both index buffers or only one, so each buffer is checked
                // for null on its own.
                foreach (RenderComponent rc in this.renderComponents)
                {
                    if (rc.vbObj != null) rc.vbObj.Dispose();
                    if (rc.ibObjInt != null) rc.ibObjInt.Dispose();
                    if (rc.ibObjShort != null) rc.ibObjShort.Dispose();
                }
                // Emptying the list means a later Dispose call finds no components to free again.
                this.renderComponents.Clear();
                if (this.vbBox != null) this.vbBox.Dispose();
                if (this.vbGround != null) this.vbGround.Dispose();
                if (this.occlusionQuery != null) this.occlusionQuery.Dispose();
                if (this.rts != null) this.rts.Dispose();
                if (this.renderSurface != null) this.renderSurface.Dispose();
                if (this.texture != null) this.texture.Dispose();
                // The device is disposed after everything created on it.
                if (this.device != null) this.device.Dispose();
                // Nulling the fields makes a repeated Dispose skip them.
                this.vbBox = null;
                this.vbGround = null;
                this.occlusionQuery = null;
                this.rts = null;
                this.renderSurface = null;
                this.texture = null;
                this.device = null;
            }
        }
    }
}
