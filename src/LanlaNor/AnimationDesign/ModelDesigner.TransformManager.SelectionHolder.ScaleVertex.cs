/*
 * Collects vertex scaling for the selection into one pending cue. The first call stores the
 * factors with the character holder and selection list. Later calls fold new factors into the
 * stored ones instead of replacing them.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using LanlaNor.AnimationDesign;
using SlimDX;
using SlimDX.Direct3D9;

using System.Windows.Forms;
using System.Resources;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

        public partial class TransformManager
        {
            public partial class SelectionHolder
            {
                #region Public Methods and Operators

                /// <summary>
                /// Stays null until the first ScaleVertex call.
                /// </summary>
                private ScaleVertexCueInfo scaleVertexCueInfo;

                public void ScaleVertex(Vector3 vScale, CharacterHolder characterHolder, ArrayList selectionUnits)
                {
                    ScaleVertexCueInfo scaleCueCurrent = scaleVertexCueInfo;
                    // Factors are offsets from 1, so composing multiplies (1+a)(1+b) and subtracts
                    // 1; for example, 0.5 then 0.2 gives 1.5*1.2-1 = 0.8.
                    if (scaleCueCurrent != null)
                    {
                        //Add the current scaling
                        vScale = new Vector3(
                            (1 + scaleCueCurrent.vScale.X) * (1 + vScale.X) - 1,
                            (1 + scaleCueCurrent.vScale.Y) * (1 + vScale.Y) - 1,
                            (1 + scaleCueCurrent.vScale.Z) * (1 + vScale.Z) - 1);
                        scaleCueCurrent.vScale = vScale;
                    }
                    else
                    {
                        // Later calls keep this first characterHolder and selectionUnits and
                        // ignore their own.
                        scaleVertexCueInfo = new ScaleVertexCueInfo(vScale, characterHolder, selectionUnits);
                    }
                }
                #endregion
            }

        }
    }
}
