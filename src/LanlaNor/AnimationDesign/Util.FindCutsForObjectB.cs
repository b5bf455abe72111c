/*
 * Tests every FaceEdge in the shared Util.es list against one target face, in parallel. Edges
 * whose centres fall within both radii plus twice booleanSnapRange on every axis go to
 * FindEdgeCutOnSingleFace, and hasCutPoint tells whether any of them then holds cut points.
 */
using System;
using System.Threading.Tasks;
using static LanlaNor.AnimationDesign.ModelDesigner;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private static void FindCutsForObjectB(Component c, Face targetFace, Util.BooleanBlockUnit bluA, Util.BooleanBlockUnit bluB, float booleanSnapRange, CutPointTarget objectBCutPtTarget, CutPointTarget objectACutPtTarget, out bool hasCutPoint)
        {
            hasCutPoint = false;
            {
                // Lambdas cannot use an out parameter, so iterations set this local, only ever to
                // true, and it is copied out after the loop.
                bool hasCutPointTemp = false;

                Parallel.ForEach(Util.esPartitioner, (range, loopState) =>
                {
                    for (int a = range.Item1; a < range.Item2; a++)
                    {
                        FaceEdge fe = (FaceEdge)Util.es[a];
                        float checkLen = fe.radius + targetFace.radius + 2 * booleanSnapRange;
                        if (System.Math.Abs(fe.center.X - targetFace.center.X) < checkLen &&
                            System.Math.Abs(fe.center.Y - targetFace.center.Y) < checkLen &&
                            System.Math.Abs(fe.center.Z - targetFace.center.Z) < checkLen)
                        {
                            FindEdgeCutOnSingleFace(booleanSnapRange, fe, targetFace, bluA, bluB, objectBCutPtTarget, objectACutPtTarget);

                            if (fe.cutPoints.Count > 0)
                            {
                                hasCutPointTemp = true;
                            }
                        }
                    }
                });

                hasCutPoint = hasCutPointTemp;
            }
        }
    }
}
