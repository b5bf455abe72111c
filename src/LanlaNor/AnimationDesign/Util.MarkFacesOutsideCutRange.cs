/*
 * Marks faces of object A that cannot meet object B, so that FindCutsForObjectA skips them. Each
 * unmarked face of bluA is compared with every unmarked face of bluB through
 * IsTwoFaceIntersectWithEachother. If no pair qualifies, the face and all of its FaceEdges get
 * outsideCutRange set.
 */
using System.Threading.Tasks;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private static void MarkFacesOutsideCutRange(Component c, Util.BooleanBlockUnit bluA, Util.BooleanBlockUnit bluB, float booleanSnapRange)
        {
            {
                Parallel.ForEach(bluA.facesPartitioner, (range, loopState) =>
                {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    Face faceA = (Face)bluA.faces[i];

                    // faces that do not possibly interect with objectB are marked.
                    if (!faceA.outsideCutRange)
                    {
                        bool bRange = false;
                        foreach (Face iFaceB in bluB.faces)
                        {
                            if (!iFaceB.outsideCutRange)
                            {
                                if (Util.IsTwoFaceIntersectWithEachother(
                                    faceA, iFaceB, bluA, bluB, booleanSnapRange))
                                {
                                    bRange = true;
                                    // One intersecting face of B is enough to keep faceA in range,
                                    // so the scan stops there.
                                    break;
                                }
                            }
                        }
                        if (!bRange)
                        {
                            faceA.outsideCutRange = true;

                            // An edge that BuildFaceEdges linked to two faces is marked here even
                            // when its other face stays in range.
                            foreach (FaceEdge fe in faceA.faceEdges)
                            {
                                fe.outsideCutRange = true;
                            }
                        }
                    }
                }
                });
            }
        }
    }
}
