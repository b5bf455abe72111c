using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public AnimationDesignGraphicWindow graphicWindow;
            public AnimationDesignForm mainForm;

            // Every LiveOnOperation adds itself here from its constructor.
            public ArrayList operations = new ArrayList();
            public LiveOnOperation liveOnOperationCurrent;
            private LiveOnOperation liveOnOperationPrev;

            public Character selectedCharacter;
            public FrameDerived selectedFrame;

            private SetSupportBoneGroup setSupportBoneGroup;
            private ScaleBoneSize scaleBoneSize;
            private SetWater setWater;
            private SetFlag setFlag;
            private RotateBodyOnCurrent rotateBodyOnCurrent;
            // Operations started or compared by the callers whose classes are not part of the program;
            // they stay null, and starting a null operation simply leaves no operation active.
            private LiveOnOperation scaleCharacter;
            private LiveOnOperation frameCascadeRotationSetter;
            private LiveOnOperation frameCascadeMoveSetter;

            public ObjectAnimationLevelSettingFormDerived objectAnimationLevelSettingForm;
            public SetAnimationTextureFormDerived setAnimationTextureForm;

            public OperationManager(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
                this.mainForm = (AnimationDesignForm)graphicWindow.mainForm;
                this.setSupportBoneGroup = new SetSupportBoneGroup(graphicWindow, this);
                this.scaleBoneSize = new ScaleBoneSize(graphicWindow, this);
                this.setWater = new SetWater(graphicWindow, this);
                this.setFlag = new SetFlag(graphicWindow, this);
                this.selectCharacterOp = new SelectCharacter(graphicWindow, this);
                this.CreateSpecialFrameSetters();
                this.moveFrame = new MoveFrame(graphicWindow, this);
                this.moveObject = new MoveObject(graphicWindow, this);
                this.swingSpinFrameSetter = new SwingSpinFrameSetter(graphicWindow, this);
                this.objectAnimationLevelSettingForm = new ObjectAnimationLevelSettingFormDerived(this);
            }

            /// <summary>
            /// The character owning the selected frame. Setting another character drops a frame
            /// selection that belongs to a different character.
            /// </summary>
            public Character SelectedCharacter
            {
                get { return this.selectedCharacter; }
                set
                {
                    this.selectedCharacter = value;
                    if (this.selectedFrame != null && this.selectedFrame.character != value)
                    {
                        this.selectedFrame = null;
                    }
                }
            }

            /// <summary>
            /// The selected frame. Selecting a frame also selects its character; null keeps the
            /// character selection.
            /// </summary>
            public FrameDerived SelectedFrame
            {
                get { return this.selectedFrame; }
                set
                {
                    this.selectedFrame = value;
                    if (value != null)
                    {
                        this.selectedCharacter = value.character;
                    }
                }
            }

            /// <summary>
            /// The bone under the cursor, looked for on the hint frame's character only when a
            /// hint is given, otherwise on every character that is not excluded.
            /// </summary>
            public FrameDerived FindSelectedBoneUnderCursor(FrameDerived characterHintFrame, params Character[] excludeCharacters)
            {
                return this.graphicWindow.FindSelectedBoneUnderCursor(characterHintFrame == null ? null : characterHintFrame.character, excludeCharacters);
            }

            /// <summary>The frame the character is pinned by at the time scaler's current reading.</summary>
            public FrameDerived FindCurrentEffectivePinFrame(Character character)
            {
                return character.GetEffectivePinFrame(this.graphicWindow.timeScaler.currentScaleNum);
            }

            /// <summary>
            /// The frames selected in the current frame-selecting operation (its first entry is
            /// SelectedFrame); otherwise SelectedFrame alone, or an empty list.
            /// </summary>
            public ArrayList GetSelectedFrames()
            {
                FramesSelector framesSelector = this.liveOnOperationCurrent as FramesSelector;
                if (framesSelector != null && framesSelector.SelectedFrames != null)
                {
                    return new ArrayList(framesSelector.SelectedFrames);
                }
                ArrayList frames = new ArrayList();
                if (this.selectedFrame != null)
                {
                    frames.Add(this.selectedFrame);
                }
                return frames;
            }
        }
    }
}
