using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                /// <summary>
                /// Set while a file is read from its animation scaling style entry: true keeps the
                /// traditional scaling, so a node's "scale_animation" scale is not applied.
                /// </summary>
                private static bool traditionalAnimationScaling = true;

                private partial class Model
                {
                    /// <summary>The top-level nodes of the model, in file order.</summary>
                    public ArrayList nodes = new ArrayList();

                    /// <summary>Each node to the frame built for it.</summary>
                    private Hashtable node_frame_Table = new Hashtable();

                    /// <summary>Frames whose bind pose the skinning steps already applied.</summary>
                    private ArrayList skinedFrames = new ArrayList();
                }

                private partial class Trifans
                {
                    /// <summary>The poly point at position i of a p element.</summary>
                    private PolyPoint ReadPolyPoint(P current, int i)
                    {
                        PolyPoint polyPoint = new PolyPoint();
                        int vertexIndex = (int)current.indices[this.dataStride * i + this.vertexSourceOffset];
                        int normalIndex = this.normalSourceOffset > -1 ? (int)current.indices[this.dataStride * i + this.normalSourceOffset] : -1;
                        int colorIndex = this.colorSourceOffset > -1 ? (int)current.indices[this.dataStride * i + this.colorSourceOffset] : -1;
                        int txcoordIndex = this.txcoordSourceOffset > -1 ? (int)current.indices[this.dataStride * i + this.txcoordSourceOffset] : -1;
                        this.SetPolyPointContents(polyPoint, vertexIndex, normalIndex, colorIndex, txcoordIndex);
                        return polyPoint;
                    }

                    /// <summary>
                    /// Each p element is one fan: its first point is shared by every triangle, and
                    /// each following pair of points closes one triangle with it. A p with fewer
                    /// than three points gives nothing.
                    /// </summary>
                    protected override void ConvertToMeshData_Internal()
                    {
                        if (this.vertexSourceOffset > -1)
                        {
                            try
                            {
                                this.arPolyPoints = new ArrayList();
                                foreach (P current in this.ar_p)
                                {
                                    int n = current.indices.Length / this.dataStride;
                                    if (n < 3) continue;
                                    for (int i = 2; i < n; i++)
                                    {
                                        // Every triangle gets poly points of its own, as the triangle lists do.
                                        this.arPolyPoints.Add(new PolyPoint[] { ReadPolyPoint(current, 0), ReadPolyPoint(current, i - 1), ReadPolyPoint(current, i) });
                                    }
                                }
                                if (this.arPolyPoints.Count == 0 || this.indexOutoffRange)
                                {
                                    this.arPolyPoints = null;
                                }
                            }
                            catch
                            {
                                this.arPolyPoints = null;
                            }
                        }
                    }
                }
            }
        }
    }
}
