/*
 * Gathers vertex rotation requests into one stored record. The first call builds it from all its
 * arguments, and later calls only add their angle to it.
 */
using System.Collections;
using System.Windows.Media;
using System.Windows.Forms;
using SlimDX;
using LanlaNor.FileManager;


namespace LanlaNor.AnimationDesign
{
    #region Models and Mesh

    public partial class ModelDesigner : IVertexSelector
    {
        #region Tranform Manager
        public partial class TransformManager
        {
            #region Tranform Selection Holder
            public partial class SelectionHolder
            {
                #region Rotate Vertex
                /// <summary>
                /// Stays null until the first RotateVertex call and is not cleared in this code.
                /// </summary>
                private RotateVertexCueInfo rotateVertexCueInfo;
                public void RotateVertex(int spinAxis, float spinAngle, SlimDX.Matrix rotationMat, CharacterHolder characterHolder, ArrayList selectionUnits)
                {
                    // For example, calls with angles 10 then 5 leave spinAngle at 15. The first
                    // call's axis, matrix, character holder and selection stay in place, and the
                    // later call's other arguments are ignored.
                    if (rotateVertexCueInfo == null)
                        rotateVertexCueInfo = new RotateVertexCueInfo(spinAxis, spinAngle, rotationMat, characterHolder, selectionUnits);
                    else
                        rotateVertexCueInfo.spinAngle += spinAngle;
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
