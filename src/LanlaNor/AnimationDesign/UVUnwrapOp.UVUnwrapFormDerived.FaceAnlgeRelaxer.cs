using System.Collections;
using System.Threading;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>
            /// One relaxer per processor; relaxer 0 runs on the calling thread, the others on
            /// the threads in faceAnlgeRelaxThreads.
            /// </summary>
            private ArrayList faceAnlgeRelaxers = new ArrayList();
            private ArrayList faceAnlgeRelaxThreads = new ArrayList();

            /// <summary>
            /// A worker of the UV centre relax. SetDataCenter gives it a range of the vertex list;
            /// RelaxCenter writes into each vertex's vMove the position it should move to: its UV
            /// position pulled by weight toward the centre of its UV neighbours. The vertices are
            /// not moved here, so all workers read the same positions.
            /// </summary>
            private class FaceAnlgeRelaxer
            {
                private ArrayList vertexInfos;
                private float weight;
                private int startPos;
                private int endPos;
                public bool done;

                /// <summary>
                /// Configures a centre-relax pass over vertexInfos[startPos, startPos+count) and
                /// resets done.
                /// </summary>
                public void SetDataCenter(ArrayList vertexInfos, float weight, int startPos, int count)
                {
                    this.vertexInfos = vertexInfos;
                    this.weight = weight;
                    this.startPos = startPos;
                    this.endPos = startPos + count;
                    this.done = false;
                }

                /// <summary>
                /// Runs the set job, raises done, then sleeps until the thread is interrupted for
                /// the next pass; the interrupt lands in the catch and the loop runs the job again.
                /// </summary>
                public void Run()
                {
                    while (true)
                    {
                        try
                        {
                            if (this.vertexInfos != null && !this.done)
                            {
                                RelaxCenter();
                            }
                            this.done = true;
                            Thread.Sleep(Timeout.Infinite);
                        }
                        catch
                        {
                        }
                    }
                }

                public void RelaxCenter()
                {
                    for (int i = this.startPos; i < this.endPos; i++)
                    {
                        UVVertex vert = (UVVertex)this.vertexInfos[i];
                        Vector2 pos = new Vector2(vert.vagu, vert.vagv);
                        Vector2 center = Vector2.Zero;
                        int numNeighbours = 0;
                        if (vert.uvEdges != null)
                        {
                            foreach (UVEdge edge in vert.uvEdges)
                            {
                                UVVertex other = edge.vertA != vert ? edge.vertA : edge.vertB;
                                if (other != null && other != vert)
                                {
                                    center += new Vector2(other.vagu, other.vagv);
                                    numNeighbours++;
                                }
                            }
                        }
                        if (numNeighbours > 0)
                        {
                            center /= numNeighbours;
                            vert.vMove = pos + this.weight * (center - pos);
                        }
                        else
                        {
                            vert.vMove = pos;
                        }
                    }
                    this.done = true;
                }
            }
        }
    }
}
