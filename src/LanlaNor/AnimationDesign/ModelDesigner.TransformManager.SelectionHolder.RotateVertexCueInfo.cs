using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class TransformManager
        {
            public partial class SelectionHolder
            {
                /// <summary>
                /// A vertex rotation waiting to be applied: the axis, matrix, character and
                /// selection of the first request, and the angle of all requests added together.
                /// </summary>
                private class RotateVertexCueInfo
                {
                    public int spinAxis;
                    public float spinAngle;
                    public SlimDX.Matrix rotationMat;
                    public CharacterHolder characterHolder;
                    public ArrayList selectionUnits;

                    public RotateVertexCueInfo(int spinAxis, float spinAngle, SlimDX.Matrix rotationMat, CharacterHolder characterHolder, ArrayList selectionUnits)
                    {
                        this.spinAxis = spinAxis;
                        this.spinAngle = spinAngle;
                        this.rotationMat = rotationMat;
                        this.characterHolder = characterHolder;
                        this.selectionUnits = selectionUnits;
                    }
                }
            }
        }
    }
}
