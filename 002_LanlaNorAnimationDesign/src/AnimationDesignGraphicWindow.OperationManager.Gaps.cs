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
        }
    }
}
