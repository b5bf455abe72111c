/*
 * Attach tool state shared by its mouse handlers, Update and CreateKey: the chosen and hovered
 * child frames, string frames, parent candidates and the hovered curve point.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private partial class AttachCharacter : LiveOnOperation
            {
                // Frames of the character being attached; Begin creates the list.
                ArrayList childCharacterFrames;
                /// <summary>
                /// Hover candidates built by SelectFrame; a left click copies them into
                /// childCharacterFrames.
                /// </summary>
                ArrayList childCharacterFramesTemperary = new ArrayList();
                ArrayList selectedStringFrames = new ArrayList();
                ArrayList hilightedStringFrames = new ArrayList();
                FrameDerived selectedParentFrame;
                FrameDerived parentFrame;
                FrameDerived attachingParentFrame;
                CurveCharacter prevSelectedCurveCharacter;
                /// <summary>
                /// Armed only while hovering a curve at a curve-attached key; any move or release
                /// disarms it.
                /// </summary>
                bool isReadyToCancelAttatchingToCurve;
                float selectedCurveLength;
                Vector3 selectedCurvePtTangent;
            }
        }
    }
}
