/*
 * Moves the selected character, and any others handed to it, by dragging a move gizmo. Left mouse
 * down either starts a drag on a gizmo axis or picks a character by clicking one of its bones.
 * While dragging, each nonzero step adds the same offset as a moved action key to every moved
 * character. Mouse up ends the drag. Between drags the gizmo follows the root bone's position. The
 * undoRecorded flag ties the mouse handlers together: it is set on the first step of a drag and
 * cleared on left mouse up.
 */
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private MoveObject moveObject;

            /// <summary>
            /// Moves the selected character, together with the other characters handed over by
            /// SetCharacterSelection, with a move gizmo at the selected character's root bone; each
            /// drag step becomes a moved action key of every moved character at the current time.
            /// </summary>
            private class MoveObject : LiveOnOperation
            {
                private MotionGismo motionGismo;
                // The characters moved besides operationManager.selectedCharacter.
                private ArrayList otherCharacters = new ArrayList();
                /// <summary>
                /// True after the first nonzero step of the current drag has made its undo records;
                /// cleared on left mouse up.
                /// </summary>
                private bool undoRecorded;

                public MoveObject(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    motionGismo = new MotionGismo(this.operationManager.graphicWindow);
                    controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxMoveObject;
                    controlCbxUnCheckedImgIndex = 7;
                    controlCbxCheckedImgIndex = 8;
                }

                public override void InitializeDeviceObjects(SlimDX.Direct3D9.Device device)
                {
                    motionGismo.InitializeDeviceObjects(device);
                    base.InitializeDeviceObjects(device);
                }

                /// <summary>Makes newSelectedCharacter the selected character and newCharacters the others moved with it.</summary>
                public void SetCharacterSelection(Character newSelectedCharacter, ArrayList newCharacters)
                {
                    operationManager.SelectedCharacter = newSelectedCharacter;
                    // The old list is replaced rather than cleared. A null newCharacters leaves
                    // only the selected character to move.
                    otherCharacters = new ArrayList();
                    if (newCharacters != null)
                    {
                        foreach (Character character in newCharacters)
                        {
                            // The selected character is left out of the others, so it is not moved
                            // twice per drag step.
                            if (character != newSelectedCharacter)
                            {
                                otherCharacters.Add(character);
                            }
                        }
                    }
                    graphicWindow.UpdateView();
                }

                /// <summary>
                /// The selected character comes first, then the others. With no selected character,
                /// only the others are returned.
                /// </summary>
                private ArrayList MovedCharacters()
                {
                    ArrayList characters = new ArrayList();
                    if (operationManager.selectedCharacter != null)
                    {
                        characters.Add(operationManager.selectedCharacter);
                    }
                    characters.AddRange(otherCharacters);
                    return characters;
                }

                public override void OnSelectedCharacterRemoved(Character characerToRemove)
                {
                    // Keeps a removed character from being moved. Removing a character that is not
                    // in the list does nothing.
                    otherCharacters.Remove(characerToRemove);
                    base.OnSelectedCharacterRemoved(characerToRemove);
                }

                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // A drag starts only when the hover check has picked a gizmo axis (index
                        // not -1). View adjustment stays off until left mouse up.
                        if (operationManager.selectedCharacter != null && motionGismo.selectedAxisIndex1 != -1)
                        {
                            motionGismo.IsActing = true;
                            graphicWindow.cursorClerk.canAdjustView = false;
                        }
                        else
                        {
                            // A click on a bone selects that bone's character alone.
                            FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
                            if (frame != null)
                            {
                                graphicWindow.cursorClerk.canAdjustView = false;
                                // Passing null clears any characters added to the selection
                                // earlier.
                                SetCharacterSelection(frame.character, null);
                            }
                        }
                    }
                    base.OnMouseDown(sender, e);
                }

                public override void OnMouseMove(object sender, MouseEventArgs e)
                {
                    if (motionGismo.IsActing && e.Button == MouseButtons.Left)
                    {
                        // The gizmo turns the cursor's screen movement into a world offset along
                        // its picked axis. A zero offset makes no key and no redraw.
                        Vector3 delta = motionGismo.OnGismoMove(graphicWindow.cursorClerk.GetCursorMovedScreenVector());
                        if (delta != Vector3.Zero)
                        {
                            ArrayList characters = MovedCharacters();
                            // Undo records are made only on the first nonzero step, before any key
                            // is changed. A whole drag therefore gives one record per moved
                            // character, not one per step.
                            if (!undoRecorded)
                            {
                                foreach (Character character in characters)
                                {
                                    graphicWindow.CreateKeyRecordForUndo(character, "Move object");
                                }
                                undoRecorded = true;
                            }
                            foreach (Character character in characters)
                            {
                                // Each step keys only that step's offset. The total movement
                                // builds up over the drag's keys, for example three steps of 0.1
                                // on X move each character 0.3.
                                graphicWindow.CreateMovedActionKey(character, delta, true, false, "Move object");
                            }
                            graphicWindow.UpdateView();
                        }
                    }
                    else if (!motionGismo.IsActing)
                    {
                        // Only while no drag is running does hovering re-pick the axis under the
                        // cursor, so the next mouse down sees it.
                        motionGismo.FindSelectedAxes(e.X, e.Y);
                    }
                    base.OnMouseMove(sender, e);
                }

                public override void OnMouseUp(object sender, MouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // These resets run on every left button release, even when no drag had
                        // started.
                        motionGismo.canUpdate = false;
                        motionGismo.IsActing = false;
                        undoRecorded = false;
                        graphicWindow.cursorClerk.canAdjustView = true;
                    }
                    base.OnMouseUp(sender, e);
                }

                public override void Render()
                {
                    Character character = operationManager.selectedCharacter;
                    // A character without a root frame shows no gizmo.
                    if (character != null && character.frameRoot != null)
                    {
                        // During a drag the gizmo is not repositioned, so it stays where the drag
                        // began.
                        if (!motionGismo.IsActing)
                        {
                            Matrix root = character.frameRoot.CombinedTransformationMatrix;
                            // Only the root's translation (M41, M42, M43) is used. The gizmo keeps
                            // its own orientation whatever the root's rotation is.
                            motionGismo.Update(Matrix.Translation(root.M41, root.M42, root.M43));
                        }
                        motionGismo.Render();
                    }
                    base.Render();
                }
            }
        }
    }
}
