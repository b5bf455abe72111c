/*
 * Connects the swing/spin panel to the bone keys of the selected character. Begin, a left click on
 * a bone and frame selection all follow the same order: clear the bone marks, mark the selected
 * bone, then refresh the panel from that bone's key at the current time. Edits on the panel, paste
 * and cascade each build a FrameSwingSpinSet and pass it to ApplySet. ApplySet records one undo
 * step, writes the set into every given bone that has a key at the current time, re-poses the
 * character and refreshes the panel. Bones without a key there are skipped.
 */
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            private SwingSpinFrameSetter swingSpinFrameSetter;

            /// <summary>
            /// Sets the swing/spin settings of the picked bone's key at the current time from the
            /// swing/spin panel: speeds, standard or free swing, suit-next-key flags, copy/paste of
            /// a setting and passing it on to all child bones.
            /// </summary>
            private class SwingSpinFrameSetter : LiveOnOperation
            {
                // The setting copied by the panel's copy button.
                private FrameSwingSpinSet copiedSet;

                /// <summary>
                /// Read through the main form on every access, so each call reaches the panel the
                /// form holds at that moment.
                /// </summary>
                private SwingSpinBoneControl control
                {
                    get { return this.operationManager.mainForm.swingSpinBoneControl; }
                }

                public SwingSpinFrameSetter(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
                    : base(graphicWindow, operationManager)
                {
                    // The animation control's swing/spin check box is the toggle for this
                    // operation, with image index 0 shown unchecked and 1 shown checked.
                    controlCheckBox = ((AnimationDesignForm)graphicWindow.mainForm).animationMainControl.cbxSwingSpin;
                    controlCbxUnCheckedImgIndex = 0;
                    controlCbxCheckedImgIndex = 1;

                    // The panel calls back into this object for every edit. Both suit-next-key
                    // check boxes share one handler, which goes through the same key check as the
                    // style check box.
                    SwingSpinBoneControl ctrl = this.control;
                    ctrl.onSwingSpinValueChanged = this.OnSwingSpinValueChanged;
                    ctrl.onSwingStyleChanging = this.OnSwingStyleChanging;
                    ctrl.onSwingToSuitNextKeyChanging = this.OnSuitNextKeyChanging;
                    ctrl.onSpinToSuitNextKeyChanging = this.OnSuitNextKeyChanging;
                    ctrl.oncopyData = this.CopyData;
                    ctrl.onPasteData = this.PasteData;
                    ctrl.onCascadeData = this.CascadeData;
                }

                public override void Begin()
                {
                    // The base runs first, then the selected bone is marked before the panel reads
                    // its key.
                    base.Begin();
                    this.MarkSettingBone();
                    this.UpdateUnconditional();
                }

                public override void Exit()
                {
                    // The marks are cleared and the panel disabled before the base exit, so no
                    // bone stays marked once the operation ends.
                    this.ClearSettingBoneMarks();
                    this.control.EnableUISeting(false);
                    base.Exit();
                }

                public override void OnMouseDown(object sender, MouseEventArgs e)
                {
                    base.OnMouseDown(sender, e);
                    // Only a left press picks a bone; other buttons get only the base handling.
                    if (e.Button == MouseButtons.Left)
                    {
                        FrameDerived frame = this.operationManager.FindSelectedBoneUnderCursor(null);
                        if (frame != null)
                        {
                            // The press is used to pick a bone, so the cursor handler is told not
                            // to adjust the view for it.
                            this.graphicWindow.cursorClerk.canAdjustView = false;
                            // The marks are cleared while the old selection is still current; the
                            // new bone is marked only after SelectedFrame and the character's
                            // selection have changed.
                            this.ClearSettingBoneMarks();
                            this.operationManager.SelectedFrame = frame;
                            frame.character.SelectFrame(frame, null);
                            this.MarkSettingBone();
                            this.UpdateUnconditional();
                            this.graphicWindow.UpdateAllViews();
                        }
                    }
                }

                public override void OnFrameSelected(FrameDerived frame)
                {
                    // Same order as a click, but without redrawing all views.
                    this.ClearSettingBoneMarks();
                    this.MarkSettingBone();
                    this.UpdateUnconditional();
                }

                /// <summary>Shows the settings of the selected bone's key at the current time; the panel is disabled without such a key.</summary>
                public override void Update()
                {
                    FrameActionStep step = this.GetKey(this.operationManager.selectedFrame);
                    SwingSpinBoneControl ctrl = this.control;
                    // The panel's saved values are reset before new ones are set.
                    ctrl.ResetSwingSpinSavedValues();
                    // With no key at the current time, the panel is disabled and its fields keep
                    // whatever they held.
                    ctrl.EnableUISeting(step != null);
                    if (step != null)
                    {
                        BoneActionSettings settings = step.boneActionSettings;
                        ctrl.SetSwingNudValue(settings.swingSpeed);
                        ctrl.SetSpinNudValue(settings.spinSpeed);
                        // Every style other than FreeSwing, including Rotate and RotateSpin, shows
                        // as standard swing.
                        ctrl.IsStandardSwing = settings.style != BoneActionSettings.BoneActionStyle.FreeSwing;
                        ctrl.IsSwingSuitNextKey = settings.isSwingToSuitNextKey;
                        ctrl.IsSpinSuitNextKey = settings.isSpinToSuitNextKey;
                    }
                }

                /// <summary>Undo/redo may have changed the keys; the panel shows them again.</summary>
                public void UpdateFromUndoRedo()
                {
                    this.UpdateUnconditional();
                }

                /// <summary>The frame's key at the current time, or null.</summary>
                private FrameActionStep GetKey(FrameDerived frame)
                {
                    if (frame == null || frame.character == null || frame.character.boneAction == null)
                    {
                        return null;
                    }
                    // A frame's action is found by using the frame itself as the key in the
                    // hashtable. A bone that has no entry has no keys at all.
                    FrameAction frameAction = (FrameAction)frame.character.boneAction.frameActionsHashtable[frame];
                    if (frameAction == null)
                    {
                        return null;
                    }
                    // The first step whose time scale reading equals the current scale number
                    // exactly is returned; a key one step off is not found.
                    foreach (FrameActionStep step in frameAction.steps)
                    {
                        if (step.timeScaleReading == this.graphicWindow.timeScaler.currentScaleNum)
                        {
                            return step;
                        }
                    }
                    return null;
                }

                /// <summary>The setting the panel shows now.</summary>
                private FrameSwingSpinSet GetControlSet()
                {
                    SwingSpinBoneControl ctrl = this.control;
                    FrameSwingSpinSet set = new FrameSwingSpinSet();
                    set.swingSpeed = ctrl.GetSwingSpeed();
                    set.spinSpeed = ctrl.GetSpinSpeed();
                    set.IsSwingToSuitNextKey = ctrl.IsSwingSuitNextKey;
                    // Each value comes from the panel's current state, whether or not the panel
                    // shows a key.
                    set.IsSpinToSuitNextKey = ctrl.IsSpinSuitNextKey;
                    // A swing speed makes the bone swing (standard or free); a spin alone spins it
                    // on its rotation; no speed leaves a plain rotation key.
                    if (set.swingSpeed != 0f)
                    {
                        set.style = ctrl.IsStandardSwing ? BoneActionSettings.BoneActionStyle.Swing : BoneActionSettings.BoneActionStyle.FreeSwing;
                    }
                    else if (set.spinSpeed != 0f)
                    {
                        set.style = BoneActionSettings.BoneActionStyle.RotateSpin;
                    }
                    else
                    {
                        set.style = BoneActionSettings.BoneActionStyle.Rotate;
                    }
                    FrameActionStep step = this.GetKey(this.operationManager.selectedFrame);
                    // The panel has no field for vSwing, so it is taken from the selected bone's
                    // key. Without a key, the value the new set was created with is kept.
                    set.vSwing = step != null ? step.boneActionSettings.vSwing : set.vSwing;
                    return set;
                }

                /// <summary>Writes the setting into the frames' keys at the current time (one undo step) and re-poses the character.</summary>
                private void ApplySet(FrameSwingSpinSet set, ArrayList frames)
                {
                    Character character = this.operationManager.selectedCharacter;
                    // A null set means nothing was copied yet (paste before copy); nothing is
                    // recorded or changed.
                    if (character == null || set == null)
                    {
                        return;
                    }
                    // The undo record is taken before any key is changed, so a single undo reverts
                    // the whole batch, as in a cascade.
                    this.graphicWindow.CreateKeyRecordForUndo(character, "Set swing/spin");
                    // Bones without a key at the current time are skipped without notice. The undo
                    // record, keyChanged flag and re-pose below still happen even if no bone was
                    // written.
                    foreach (FrameDerived frame in frames)
                    {
                        FrameActionStep step = this.GetKey(frame);
                        if (step == null)
                        {
                            continue;
                        }
                        BoneActionSettings settings = step.boneActionSettings;
                        settings.style = set.style;
                        settings.vSwing = set.vSwing;
                        settings.swingSpeed = set.swingSpeed;
                        settings.spinSpeed = set.spinSpeed;
                        settings.isSwingToSuitNextKey = set.IsSwingToSuitNextKey;
                        settings.isSpinToSuitNextKey = set.IsSpinToSuitNextKey;
                    }
                    // The keys are marked as changed before the character is re-posed at the
                    // current time with the new settings.
                    this.graphicWindow.keyChanged = true;
                    this.graphicWindow.UpdateCharacter(character, this.graphicWindow.timeScaler.currentScaleNum, false, true, false, false);
                    // The panel is refreshed from the key so it shows the stored values, including
                    // the style derived in GetControlSet.
                    this.UpdateUnconditional();
                    this.graphicWindow.UpdateView();
                }

                private ArrayList SelectedFrameOnly()
                {
                    // Without a selection the list is empty, and ApplySet still records undo but
                    // writes no key.
                    ArrayList frames = new ArrayList();
                    if (this.operationManager.selectedFrame != null)
                    {
                        frames.Add(this.operationManager.selectedFrame);
                    }
                    return frames;
                }

                private void OnSwingSpinValueChanged()
                {
                    this.ApplySet(this.GetControlSet(), this.SelectedFrameOnly());
                }

                // The check box changes are accepted only while the bone has a key here.
                private bool OnSwingStyleChanging()
                {
                    // Returning false rejects the check box change, so the box does not change for
                    // a bone without a key at the current time.
                    if (this.GetKey(this.operationManager.selectedFrame) == null)
                    {
                        return false;
                    }
                    this.ApplySet(this.GetControlSet(), this.SelectedFrameOnly());
                    return true;
                }

                private bool OnSuitNextKeyChanging()
                {
                    return this.OnSwingStyleChanging();
                }

                private void CopyData()
                {
                    // Copying from a bone without a key at the current time does nothing and
                    // leaves any earlier copy in place.
                    FrameActionStep step = this.GetKey(this.operationManager.selectedFrame);
                    if (step == null)
                    {
                        return;
                    }
                    BoneActionSettings settings = step.boneActionSettings;
                    // A new set is filled from the key's fields, so a later copy replaces this
                    // object rather than changing it.
                    this.copiedSet = new FrameSwingSpinSet();
                    this.copiedSet.style = settings.style;
                    this.copiedSet.vSwing = settings.vSwing;
                    this.copiedSet.swingSpeed = settings.swingSpeed;
                    this.copiedSet.spinSpeed = settings.spinSpeed;
                    this.copiedSet.IsSwingToSuitNextKey = settings.isSwingToSuitNextKey;
                    this.copiedSet.IsSpinToSuitNextKey = settings.isSpinToSuitNextKey;
                    // Paste becomes enabled only once something has been copied.
                    this.control.EnablePaste();
                }

                private void PasteData()
                {
                    // The copied set replaces the selected bone's key settings, including its
                    // style and vSwing, which the panel's own edits derive instead.
                    this.ApplySet(this.copiedSet, this.SelectedFrameOnly());
                }

                /// <summary>Applies the shown setting to the selected bone and all bones below it.</summary>
                private void CascadeData()
                {
                    FrameDerived top = this.operationManager.selectedFrame;
                    if (top == null)
                    {
                        return;
                    }
                    ArrayList frames = new ArrayList();
                    // Each frame's parent chain is walked up to the root. The frame is kept if the
                    // chain reaches the selected bone. The walk starts at the frame itself, so the
                    // selected bone is included. Example: for hand, whose parent is arm, the walk
                    // goes hand, arm; if arm is selected, hand is added.
                    foreach (FrameDerived frame in top.character.allFrames)
                    {
                        for (FrameDerived f = frame; f != null; f = f.parentFrame)
                        {
                            if (f == top)
                            {
                                frames.Add(frame);
                                break;
                            }
                        }
                    }
                    // The frames come from the selected bone's character, while ApplySet records
                    // undo and re-poses operationManager.selectedCharacter.
                    this.ApplySet(this.GetControlSet(), frames);
                }

                private void MarkSettingBone()
                {
                    if (this.operationManager.selectedFrame != null)
                    {
                        // The flag is set only on the selected bone; a null selection marks
                        // nothing.
                        this.operationManager.selectedFrame.designPurposeProperties.isBoneInSwingSpinStyleSeting = true;
                    }
                }

                private void ClearSettingBoneMarks()
                {
                    if (this.operationManager.selectedCharacter != null)
                    {
                        // Both flags are cleared on all frames of the selected character, not just
                        // the one that was marked. Frames of other characters keep their flags.
                        foreach (FrameDerived frame in this.operationManager.selectedCharacter.allFrames)
                        {
                            frame.designPurposeProperties.isBoneInSwingSpinStyleSeting = false;
                            frame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight = false;
                        }
                    }
                }
            }
        }
    }
}
