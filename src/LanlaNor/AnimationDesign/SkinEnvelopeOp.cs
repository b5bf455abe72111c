using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Skin envelope tool of the skin panel (Envelope button and SkinEnvelopeCtrl): a click picks
    /// the bone whose envelope lies nearest the cursor on screen.
    /// </summary>
    public class SkinEnvelopeOp : BaseModelingOperation
    {
        /// <summary>Screen distance in pixels within which an envelope is picked.</summary>
        const float PickRadius = 12f;

        /// <summary>The bone whose envelope was picked last, or null.</summary>
        public FrameDerived selectedFrame;

        public SkinEnvelopeOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.skinModControl.cbxEnvelope, modelDesigner.mainForm.skinModControl.skinEnvelopeCtrl)
        {
            this.gbxSettings = modelDesigner.mainForm.skinModControl.skinEnvelopeCtrl.gbxMain;
        }

        public override void Exit()
        {
            this.selectedFrame = null;
            base.Exit();
        }

        /// <summary>
        /// Picks the envelope (of the current object's bones) whose origin is drawn nearest to
        /// (x, y), within PickRadius. False when none is that near; the pick is kept then.
        /// </summary>
        public bool SelectAtPoint(int x, int y)
        {
            CharacterHolder ch = modelDesigner.characterCurrent;
            AbstractGraphicWindow gw = (AbstractGraphicWindow)modelDesigner.graphicWindow;
            if (ch == null || gw.selectedPresentTarget == null || gw.selectedPresentTarget.cursorClerk == null)
            {
                return false;
            }
            FrameDerived best = null;
            float bestDist = PickRadius;
            foreach (FrameDerived frame in ch.CharacterObject.allFrames)
            {
                if (frame == null || frame.designPurposeProperties == null || frame.designPurposeProperties.skinEnvelope == null)
                {
                    continue;
                }
                Matrix m = frame.designPurposeProperties.skinEnvelope.matrix * frame.CombinedTransformationMatrix;
                Vector2 sp = gw.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(m.M41, m.M42, m.M43));
                float d = (sp - new Vector2(x, y)).Length();
                if (d < bestDist)
                {
                    bestDist = d;
                    best = frame;
                }
            }
            if (best == null)
            {
                return false;
            }
            this.selectedFrame = best;
            modelDesigner.changeFlags.selectionChanged = true;
            modelDesigner.graphicWindow.UpdateAllViews();
            return true;
        }
    }
}
