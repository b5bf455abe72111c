/*
 * Two selection-driven operations of the animation design window. SetSupportBoneGroup reacts to a
 * picked bone. In action design it toggles the bone among the current action step's three binding
 * start frames, then either writes a new action key or records undo and edits the step in place.
 * In embedded design mode it toggles the bone, and its containing frames unless individual
 * selection is on, in the character's list of animated frames. ScaleFrameMatrix ties the size and
 * length track bars and numeric boxes to the vScale of the selected frames through a cubic curve.
 * It re-anchors the character to a pin frame captured when a bar gains focus, and creates a frames
 * action key when focus leaves both bars with changed values, or at once when a right click or a
 * typed value changes the scale.
 */
#region Using Directives
using System;
using System.Collections;
using System.Windows.Forms;
using Drawing = System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;


#endregion

namespace LanlaNor.AnimationDesign {
	public partial class  AnimationDesignGraphicWindow : BaseGraphicWindow {
		public partial class OperationManager {

			private partial class SetSupportBoneGroup : LiveOnOperation {
				/// <summary>
				/// Stores the picked frame even when it is null, then branches on design mode; with
				/// a null frame only the view-adjust flag at the end is set.
				/// </summary>
				public override void OnFrameSelected(FrameDerived frameSelected) {
					this.prevSelectedFrame = frameSelected;
					if (frameSelected != null) {

						if (!this.graphicWindow.DesignModeForEmbeded) {
							// make sure not to change enbeded facial frames
							if (!(frameSelected.character is TerrainCharacter)) {
								BoneActionStep lastActionStep;
								int lastStepIndex;

								// lastActionStep is the character's step at the current time-scale
								// reading; the code below reads its three binding start frames and
								// may write them back.
								this.graphicWindow.GetCurrentActionStep(this.graphicWindow.timeScaler.currentScaleNum, frameSelected.character, out lastActionStep, out lastStepIndex);

								// Working copy of the three slots, so they can be cleared and
								// compacted before the undo branch decides how the new group is
								// committed.
								FrameDerived[] framesSupport = new FrameDerived[3];
								framesSupport[0] = lastActionStep.firstBindingStartFrame;
								framesSupport[1] = lastActionStep.secondBindingStartFrame;
								framesSupport[2] = lastActionStep.thirdBindingStartFrame;

								// look for the index of the selected frame
								int numberIndex = -1;
								// A slot matches when the picked frame is the slot frame itself or
								// one of the frames GetContainingFrames returns for it. The break
								// leaves only the inner loop, so if several slots match, the last
								// one wins.
								for (int i = 0; i < 3; i++) {
									FrameDerived checkFrame = framesSupport[i];
									if (checkFrame != null) {
										ArrayList containingFrames = FrameDerived.GetContainingFrames(checkFrame);
										containingFrames.Add(checkFrame);
										foreach (FrameDerived f in containingFrames) {
											if (f == frameSelected) {
												numberIndex = i;
												break;
											}
										}
									}
								}

								ArrayList framesNeedConnect = new ArrayList();
								if (numberIndex == -1) {
									// selected frame is not in the list, and its parents are not in the tree

									// previews implementation has the above meaning, but also assumes the third frame doesn't exist.
									// therefore the selected child should occupy third position
									// disregard existant parent but replace existant children of the selected frame in the framesSupport

									bool replace = false;
									// Slots for which FrameDerived.Contains(frameSelected, slot)
									// holds are emptied and flagged, so the picked frame takes
									// their place.
									for (int i = 0; i < 3; i++) {
										if (FrameDerived.Contains(frameSelected, framesSupport[i])) {
											framesSupport[i] = null;
											replace = true;
										}
									}
									// The picked frame joins only when the third slot is free or
									// something was emptied; with all three slots full and none
									// replaced it is dropped and the group stays as it was. This
									// also keeps framesNeedConnect at three entries or fewer.
									if (lastActionStep.thirdBindingStartFrame == null | replace) {
										framesNeedConnect.Add(frameSelected);
									}
								} 
								else {
									// selected frame is first, second or third binding frame; clear it and resubmit

									// get rid of the frame
									framesSupport[numberIndex] = null;
								}
								// The picked frame, when added, goes ahead of the surviving slots,
								// which keep their relative order.
								foreach (FrameDerived frame in framesSupport) {
									if (frame != null) {
										framesNeedConnect.Add(frame);
									}
								}

								// Compacts to exactly three entries, padding with null. Example:
								// slots (A, B, null) and an unrelated pick C give (C, A, B); slots
								// (A, B, C) and a pick matching B give (A, C, null).
								ArrayList groupSet = new ArrayList();
								for (int i = 0; i < 3; i++) {
									if (i <= framesNeedConnect.Count - 1) {
										groupSet.Add(framesNeedConnect[i]);
									} else {
										groupSet.Add(null);
									}
								}

								supportGroupChanged = true;

								if (supportGroupChanged) {
									// need to reset constraint specified rotating parameter since flip direction may have been changed
									this.operationManager.SelectedFrame = frameSelected;

									// record for undo
									if (lastActionStep.timeScaleReading == this.operationManager.graphicWindow.timeScaler.CurrentScaleNum & (lastActionStep.style == BoneActionStep.Style.Stride | lastActionStep.style == BoneActionStep.Style.ArcTurn)) {
										// When the step sits exactly at the current reading and is
										// a Stride or ArcTurn, the new group goes into a new
										// action key instead of being written into the step.
										this.operationManager.graphicWindow.CreateActionKey(this.operationManager.SelectedCharacter, groupSet, "Set binding bones");
									} else {
										// Undo is recorded before the step's slots are
										// overwritten, so the record holds the old group.
										this.graphicWindow.CreateKeyRecordForUndo(frameSelected.character, "Set binding bone");

										lastActionStep.firstBindingStartFrame = (FrameDerived)groupSet[0];
										lastActionStep.secondBindingStartFrame = (FrameDerived)groupSet[1];
										lastActionStep.thirdBindingStartFrame = (FrameDerived)groupSet[2];
										if (lastActionStep.style == BoneActionStep.Style.Stride | lastActionStep.style == BoneActionStep.Style.ArcTurn) {
											// Stride and ArcTurn steps edited in place are
											// followed by DummyRunToSetStepPositions for the
											// selected character.
											this.operationManager.graphicWindow.DummyRunToSetStepPositions(this.operationManager.SelectedCharacter, true);
										}
									}
								}
							}
						} else {
							// model design mode, select bones for animation
							Character workingChar = this.operationManager.selectedCharacter;
							// Embedded design mode: if the pick is already listed in
							// framesInAnimation, the whole pick set is removed; otherwise its
							// members not yet listed are added.
							if (workingChar != null) {
								// try ifinding the frame in selection
								bool isRemoving = false;

								// A null list is treated as empty, so the first pick is always an
								// add.
								if (workingChar.boneAction.framesInAnimation != null) {
									foreach (FrameDerived frame in workingChar.boneAction.framesInAnimation) {
										if (frame == frameSelected) {
											isRemoving = true;
											break;
										}
									}
								}

								// get frame selected
								ArrayList frameAdd = new ArrayList();
								frameAdd.Add(frameSelected);
								// if selectedOnIndividualBase, only selected one frame
								if (!selectOnIndividualBase) {
									// Unless individual selection is on, the pick set also holds
									// every frame GetContainingFrames returns, so one click
									// toggles that whole group.
									foreach(FrameDerived fdAdd in FrameDerived.GetContainingFrames(frameSelected)){
										frameAdd.Add(fdAdd);
									}
								}

								// Mutable copy, because framesInAnimation is an array that is
								// rebuilt at the end.
								ArrayList frameList = new ArrayList();
								if(workingChar.boneAction.framesInAnimation != null) {
									foreach (FrameDerived frame in workingChar.boneAction.framesInAnimation) {
										frameList.Add(frame);
									}
								}

								if (isRemoving) {
									// remove list from the Animation
									foreach (FrameDerived frame in frameAdd) {
										foreach (FrameDerived frameRemove in frameList) {
											if (frameRemove == frame) {
												// The break right after Remove stops the enumeration
												// before the changed list is stepped again; each
												// pick frame removes at most one match.
												frameList.Remove(frameRemove);
												break;
											}
										}
									}
								} else {
									// add the item to the Animation
									ArrayList newFrames = new ArrayList();
									// Frames already listed are skipped, so the array gets no
									// duplicates. Example: list (A, B) and pick set (B, C) give
									// (A, B, C).
									foreach (FrameDerived frameNew in frameAdd) {
										bool contain = false;
										foreach (FrameDerived frameOrigial in frameList) {
											if (frameOrigial == frameNew) {
												contain = true;
												break;
											}
										}
										if (!contain) {
											newFrames.Add(frameNew);
										}
									}
									foreach (FrameDerived frame in newFrames) {
										frameList.Add(frame);
									}
								}

								// reset the frames
								workingChar.boneAction.framesInAnimation = new FrameDerived[frameList.Count];
								// The array is replaced whole, in list order, even when nothing
								// changed.
								for (int i = 0; i < frameList.Count; i++) {
									FrameDerived frame = (FrameDerived)frameList[i];
									workingChar.boneAction.framesInAnimation[i] = frame;
								}
							}
						}
					}

					// Runs whether or not a frame was picked.
					this.graphicWindow.cursorClerk.canAdjustView = true;
				}
				/// <summary>
				/// Chooses the instruction string by design mode before the base call builds the
				/// help text from that index.
				/// </summary>
				public override void GetHelpString(int instructionIndexCurrent, out int instructionIndexNew, out string instructionString) {
					if (this.graphicWindow.DesignModeForEmbeded) {
						this.instructionStringIndex = 0;   // Instruction_02_model_bone_animation;On model design mode, select bone(s) to determine which bones are to be animated.
					} else {
						this.instructionStringIndex = 1;   // Instruction_02_action_design_mode;Shift key to select individual bone(s). Double mouse right key to clear or hide bone(s).
					}
					base.GetHelpString(instructionIndexCurrent, out instructionIndexNew, out instructionString);
				}

			}

			// repeatedly nudge to scale, 20080717
			private partial class ScaleFrameMatrix : FramesSelector {
				/// <summary>
				/// Frame the character is held to while bars change scale; found when a bar gains
				/// focus, cleared when a bar loses it.
				/// </summary>
				private FrameDerived pinFrame = null;
				/// <summary>
				/// The pin frame's combined-to-base matrix at focus time; Identity when there is no
				/// pin.
				/// </summary>
				private Matrix pinMatrix;
				/// <summary>
				/// Scale reached at a bar's right end; the curve's left end gives its inverse.
				/// </summary>
				private float maxScale;
				/// <summary>
				/// Bar values snapshotted on focus and compared on focus loss; set to -1 in Begin
				/// so a fresh session holds no earlier snapshot.
				/// </summary>
				private int trackBarSizeValueSave = -1, trackBarLengthValueSave = -1;
				/// <summary>
				/// Exponent of the curve that maps a bar's offset from its middle to a scale.
				/// </summary>
				private float power = 3;
				// step ratio on the exponent side
				private float sizeStepEff;
				/// <summary>
				/// Same ratio for the length bar: maxScale to the power 1 / (Maximum / 2).
				/// </summary>
				private float lengthStepEff;
				/// <summary>
				/// Curve coefficient chosen so the cubic reaches maxScale at the length bar's right
				/// end; both bars use it.
				/// </summary>
				private float k;
				/// <summary>
				/// Also reports an operation in progress while the left button is held on either
				/// bar.
				/// </summary>
				public override bool InAction {
					get {
						if (this.trbSizeCaptured | this.trbLengthCaptured) {
							return true;
						} else {
							return base.InAction;
						}
					}
				}
				/// <summary>
				/// Set by a left MouseDown on the size bar, cleared by its left MouseUp and by
				/// Exit.
				/// </summary>
				private bool trbSizeCaptured = false;
				private bool trbLengthCaptured = false;
				/// <summary>
				/// Numeric box values snapshotted on focus, compared on focus loss so unchanged
				/// edits are ignored.
				/// </summary>
				private decimal nudSizeValueSave;
				private decimal nudLengthValueSave;
				// initial setting
				public ScaleFrameMatrix(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager) : base(graphicWindow, operationManager) {
					this.helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/ScaleObjectSkin.htm";
					this.instructionStrings = new string[]{
						"Click on the desired bone to select/deselect bones. Or double click mouse right button to clear selection. Slide [size/length track bar] to scale bone and skin."
					};

					// The check box, its two image indices and the group box are what Begin and
					// Exit toggle for this operation.
					this.controlCheckBox = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.cbxBoneSize;
					this.controlCbxCheckedImgIndex = 9;
					this.controlCbxUnCheckedImgIndex = 8;

					this.ControlGroupBox = this.operationManager.mainForm.animationMainControl.gbxSkinScaling;

					this.operationManager.mainForm.animationMainControl.cbxScaleSkinLengthEnabled.CheckedChanged += new EventHandler(this.cbxScaleSkinLengthEnabled_CheckedChanged);
					this.operationManager.mainForm.animationMainControl.trackBarBoneLength.EnabledChanged += new EventHandler(this.trackBarBoneLength_EnabledChanged);

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.GotFocus += new EventHandler(trackBar_GotFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.GotFocus += new EventHandler(trackBar_GotFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.LostFocus += new EventHandler(trackBar_LostFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.LostFocus += new EventHandler(trackBar_LostFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Scroll += new EventHandler(this.SizeTrackBar_Scrolled);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Scroll += new EventHandler(this.LengthTrackBar_Scrolled);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarBoneSizeMouseDown);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trackBarBoneLengthMouseDown);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarBoneSizeMouseUp);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarBoneLengthMouseUp);

					// for setting the size directly
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.DecimalPlaces = 3;
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.DecimalPlaces = 3;
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.GotFocus += new EventHandler(nudFrameScaleSize_GotFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.LostFocus += new EventHandler(nudFrameScaleSize_LostFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.GotFocus += new EventHandler(nudFrameScaleLength_GotFocus);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.LostFocus += new EventHandler(nudFrameScaleLength_LostFocus);

					// sizeStepEff is the per-tick ratio with maxScale = step^(Maximum / 2).
					// Example: maxScale 4 and Maximum 100 give 4^(1/50), so 50 ticks multiply by
					// 4. The right-click reset in the MouseDown handlers inverts this to land on
					// the middle tick.
					this.maxScale = graphicWindow.maxCharacterMatrixScale;
					this.sizeStepEff = (float)Math.Pow(this.maxScale, 1.0f / (((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Maximum / 2.0f));
					this.lengthStepEff = (float)Math.Pow(this.maxScale, 1.0f / (((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Maximum / 2.0f));

					// k makes the cubic end at maxScale: with maxScale 4 and length Maximum 100, k
					// = 3 / 50^3 = 0.000024. The numeric boxes then accept 0.001 up to 10 ×
					// maxScale, a wider range than the bars reach.
					this.k = (this.maxScale - 1) / (float)Math.Pow(((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Maximum / 2.0f, this.power);

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Minimum = new decimal(1, 0, 0, false, (byte)3);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Maximum = (decimal)(10 * this.maxScale);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Minimum = new decimal(1, 0, 0, false, (byte)3);
					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Maximum = (decimal)(10 * this.maxScale);
				}
				/// <summary>
				/// Snapshot for the comparison made when the box loses focus.
				/// </summary>
				private void nudFrameScaleSize_GotFocus(object sender, EventArgs e) {
					this.nudSizeValueSave = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value;
				}
				private void nudFrameScaleSize_LostFocus(object sender, EventArgs e) {
					// Ignores focus moving between the box's own child controls.
					if (((NumericUpDown)sender).ContainsFocus) {
						return;
					}

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value;
					// Reading Value and writing it back first makes the box take up text still
					// being typed; only a change above 0.000001 from the focus snapshot is then
					// applied.
					if (Math.Abs(this.nudSizeValueSave - ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value) > new decimal(1, 0, 0, false, (byte)6)) {
						float eltValue = (float)((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value;
						// The bar only follows the typed value; the frames are scaled from the box
						// value itself in UpdateCharacterFrameScaleBySettingSize2, which creates a
						// key when anything changed.
						int trackBarValue = this.ScaleValueToTrackBarValue(eltValue);
						if (trackBarValue != ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Value) {
							My3DUtil.SetTrackBarValue(trackBarValue, this.operationManager.mainForm.animationMainControl.trackBarBoneSize);
						}
						this.UpdateCharacterFrameScaleBySettingSize2();
					}
				}
				private void nudFrameScaleLength_GotFocus(object sender, EventArgs e) {
					this.nudLengthValueSave = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value;
				}
				private void nudFrameScaleLength_LostFocus(object sender, EventArgs e) {
					if (((NumericUpDown)sender).ContainsFocus) {
						return;
					}

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value;
					if (Math.Abs(this.nudLengthValueSave - ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value) > new decimal(1, 0, 0, false, (byte)6)) {
						float eltValue = (float)((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value;
						// Same path as the size box; the length value becomes each frame's X to Y
						// ratio.
						int trackBarValue = this.ScaleValueToTrackBarValue(eltValue);
						if (trackBarValue != ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Value) {
							My3DUtil.SetTrackBarValue(trackBarValue, this.operationManager.mainForm.animationMainControl.trackBarBoneLength);
						}
						this.UpdateCharacterFrameScaleBySettingLength2();
					}
				}

				/// <summary>
				/// The length bar, its two labels and its numeric box all follow the check box's
				/// state.
				/// </summary>
				private void cbxScaleSkinLengthEnabled_CheckedChanged(object sender, EventArgs e) {
					this.operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled = this.operationManager.mainForm.animationMainControl.cbxScaleSkinLengthEnabled.Checked;
					this.operationManager.mainForm.animationMainControl.lblSkinLength.Enabled = this.operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
					this.operationManager.mainForm.animationMainControl.lblFrameScaleLength.Enabled = this.operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
					this.operationManager.mainForm.animationMainControl.nudFrameScaleLength.Enabled = this.operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
				}
				private void trackBarBoneLength_EnabledChanged(object sender, EventArgs e) {
				}
				/// <summary>
				/// Runs on focus and again after each key: finds the pin frame for the first
				/// selected frame's character, stores its combined-to-base matrix, and snapshots
				/// both bar values so the next focus loss compares against the state just keyed.
				/// </summary>
				private void trackBar_GotFocus(object sender, EventArgs e) {
					if (this.selectedFrames != null) {
						if (this.selectedFrames.Count > 0) {
							Character character = ((FrameDerived)this.selectedFrames[0]).character;

							// look for pin frame
							this.pinFrame = null;
							this.pinMatrix = Matrix.Identity;
							this.pinFrame = this.operationManager.FindCurrentEffectivePinFrame(character);

							if (this.pinFrame != null) {
								this.pinMatrix = FrameDerived.GetFrameCombineToBaseMarix(this.pinFrame);
							}
							this.trackBarSizeValueSave = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Value;
							this.trackBarLengthValueSave = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Value;
						}
					}
				}
				private void trackBar_LostFocus(object sender, EventArgs e) {
					this.pinFrame = null;
					this.pinMatrix = Matrix.Identity;
					// check if the TrackBar both lost focus
					if (!((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Focused & !((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Focused) {
						// A key is made only once focus has left both bars and either bar moved
						// since the snapshot, so moving focus from one bar to the other makes no
						// key.
						if (((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Value != this.trackBarSizeValueSave | ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength.Value != this.trackBarLengthValueSave) {
							this.CreateKey();
						}
					}
				}
				// creating bone scaling keys
				private void CreateKey() {
					// Pin frame info is set by a dummy run at the current reading before one key
					// covering all selected frames is created.
					if (this.selectedFrames.Count > 0) {
						this.graphicWindow.DummyRunToSetPinFrameInfo(this.operationManager.selectedCharacter, this.graphicWindow.timeScaler.currentScaleNum);
						this.graphicWindow.CreateFramesActionKey(this.selectedFrames);
					}
				}
				/// <summary>
				/// Plain scrolling only previews; its key waits for focus loss.
				/// </summary>
				public void SizeTrackBar_Scrolled(object sender, EventArgs e) {
					this.UpdateCharacterFrameScaleBySettingSize(false);
				}
				public void LengthTrackBar_Scrolled(object sender, EventArgs e) {
					this.UpdateCharacterFrameScaleBySettingLength(false);
				}
				// update character frame scales by scaling size, by 20080808
				private void UpdateCharacterFrameScaleBySettingSize(bool byMouseRightButton) {
					if (this.selectedFrames != null) {
						if (this.selectedFrames.Count > 0) {
							Character character = ((FrameDerived)this.selectedFrames[0]).character;
							// TrackBar setting
							TrackBar trackBarSize = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize;
							float resultIndex = (float)Math.Pow(this.sizeStepEff, trackBarSize.Value) / this.maxScale;
							// calculate the setting value
							if (trackBarSize.Value < (float)(trackBarSize.Maximum / 2)) {
								// use the second half of the exponential function
								float d = this.k * (float)Math.Pow(trackBarSize.Maximum / 2 - trackBarSize.Value, power);
								// Left of the middle the scale is the reciprocal of the mirrored
								// cubic: with k = 0.000024 and Maximum 100, value 0 gives 1 / (1 +
								// 3) = 0.25, the inverse of maxScale 4.
								resultIndex = 1f / ((float)d + 1f);
							} else {
								// use the first half of the exponential function
								resultIndex = this.k * (float)Math.Pow(trackBarSize.Value - trackBarSize.Maximum / 2, power) + 1f;
							}

							// Right of the middle the cubic rises from 1: value 75 gives 0.000024
							// × 25^3 + 1 = 1.375, value 100 gives 4, and the middle gives 1.
							float resultX = resultIndex;
							float resultY = resultX;
							float resultZ = resultX;

							this.operationManager.mainForm.animationMainControl.lblFrameScaleSize.Text = resultIndex.ToString("f4");
							My3DUtil.SetNudControlValue(resultIndex, this.operationManager.mainForm.animationMainControl.nudFrameScaleSize);

							bool didChange = false;
							foreach (FrameDerived frame in this.selectedFrames) {
								Vector3 vScale = frame.vScale;
								// ww keeps the old X to Y ratio, so the length setting survives a
								// size change: old (2, 1, 1) with size 1.375 becomes (2.75, 1.375,
								// 1.375).
								float ww = vScale.X / vScale.Y;
								frame.vScale = new Vector3(ww * resultZ, resultX, resultY);

								float min = 0.00001f;
								// A frame counts as changed when any component moved more than
								// 0.00001; only a change lets a key be created below.
								if (Math.Abs(frame.vScale.X - vScale.X) > min | Math.Abs(frame.vScale.Y - vScale.Y) > min | Math.Abs(frame.vScale.Z - vScale.Z) > min) {
									didChange = true;
								}
							}

							// Matrices are rebuilt once for the new scales, then again after the
							// root is re-anchored to the pin.
							character.UpdateFrameMatrices();

							if (this.pinFrame != null) {
								Matrix pinFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);
								// Root transform = inverse(pin frame to root) × pinMatrix, so the
								// pin frame's combined-to-root matrix times this root transform
								// equals the matrix captured on focus, keeping the pin frame where
								// it was as the bones grow or shrink.
								character.frameRoot.TransformMatrixPrev = Matrix.Multiply(Matrix.Invert(pinFrameMatrix), this.pinMatrix);
								character.UpdateFrameMatrices();
							}

							this.graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);

							this.operationManager.graphicWindow.UpdateView();

							// Only the right-click reset keys at once; re-snapshotting right after
							// stops the next focus loss from keying the same change again.
							if (didChange & byMouseRightButton) {
								this.CreateKey();
								// save the setting value
								this.trackBar_GotFocus(null, null);
							}

						}
					}
				}
				private void UpdateCharacterFrameScaleBySettingLength(bool byMouseRightButton) {
					if (this.selectedFrames != null) {
						if (this.selectedFrames.Count > 0) {
							Character character = ((FrameDerived)this.selectedFrames[0]).character;
							// TrackBar setting
							TrackBar trackBarLength = ((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneLength;
							float resultIndex = (float)Math.Pow(this.lengthStepEff, trackBarLength.Value) / this.maxScale;
							// calculate the setting value
							if (trackBarLength.Value < (float)(trackBarLength.Maximum / 2)) {
								// use the second half of the exponential function
								float d = this.k * (float)Math.Pow(trackBarLength.Maximum / 2 - trackBarLength.Value, power);
								// Same curve and same k as the size bar.
								resultIndex = 1f / ((float)d + 1f);
							} else {
								// use the first half of the exponential function
								resultIndex = this.k * (float)Math.Pow(trackBarLength.Value - trackBarLength.Maximum / 2, power) + 1f;
							}

							this.operationManager.mainForm.animationMainControl.lblFrameScaleLength.Text = resultIndex.ToString("f4");
							My3DUtil.SetNudControlValue(resultIndex, this.operationManager.mainForm.animationMainControl.nudFrameScaleLength);

							bool didChange = false;
							foreach(FrameDerived frame in this.selectedFrames) {
								Vector3 vScale = frame.vScale;
								// Length sets X to value × Y and keeps Y and Z: (2.75, 1.375,
								// 1.375) with length 3 becomes (4.125, 1.375, 1.375).
								frame.vScale = new Vector3(resultIndex * vScale.Y, vScale.Y, vScale.Z);

								float min = 0.00001f;
								if (Math.Abs(frame.vScale.X - vScale.X) > min | Math.Abs(frame.vScale.Y - vScale.Y) > min | Math.Abs(frame.vScale.Z - vScale.Z) > min) {
									didChange = true;
								}
							}

							character.UpdateFrameMatrices();

							if (this.pinFrame != null) {
								Matrix pinFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);
								character.frameRoot.TransformMatrixPrev = Matrix.Multiply(Matrix.Invert(pinFrameMatrix), this.pinMatrix);
								character.UpdateFrameMatrices();
							}

							this.graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);

							this.operationManager.graphicWindow.UpdateView();

							if (didChange & byMouseRightButton) {
								this.CreateKey();
								// save the setting value
								this.trackBar_GotFocus(null, null);
							}
						}
					}
				}

				/// <summary>
				/// Box-driven form of the size update: no curve, the typed value is the scale, and
				/// any change is keyed at once.
				/// </summary>
				private void UpdateCharacterFrameScaleBySettingSize2() {
					if (this.selectedFrames != null) {
						if (this.selectedFrames.Count > 0) {
							Character character = ((FrameDerived)this.selectedFrames[0]).character;
							float resultIndex = (float)(float)((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleSize.Value;
							float resultX = resultIndex;
							float resultY = resultX;
							float resultZ = resultX;
							bool didChange = false;
							foreach (FrameDerived frame in this.selectedFrames) {
								Vector3 vScale = frame.vScale;
								float ww = vScale.X / vScale.Y;
								frame.vScale = new Vector3(ww * resultZ, resultX, resultY);

								float min = 0.00001f;
								if (Math.Abs(frame.vScale.X - vScale.X) > min | Math.Abs(frame.vScale.Y - vScale.Y) > min | Math.Abs(frame.vScale.Z - vScale.Z) > min) {
									didChange = true;
								}
							}

							character.UpdateFrameMatrices();
							if (this.pinFrame != null) {
								Matrix pinFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);
								character.frameRoot.TransformMatrixPrev = Matrix.Multiply(Matrix.Invert(pinFrameMatrix), this.pinMatrix);
								character.UpdateFrameMatrices();
							}

							this.graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);
							this.operationManager.graphicWindow.UpdateView();

							if (didChange) {
								this.CreateKey();
								// save the setting value
								this.trackBar_GotFocus(null, null);
							}

						}
					}
				}
				private void UpdateCharacterFrameScaleBySettingLength2() {
					if (this.selectedFrames != null) {
						if (this.selectedFrames.Count > 0) {
							Character character = ((FrameDerived)this.selectedFrames[0]).character;
							// Box-driven form of the length update: the typed value becomes the X
							// to Y ratio directly, and any change is keyed at once.
							float resultIndex = (float)(float)((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.nudFrameScaleLength.Value;
							bool didChange = false;
							foreach(FrameDerived frame in this.selectedFrames) {
								Vector3 vScale = frame.vScale;
								frame.vScale = new Vector3(resultIndex * vScale.Y, vScale.Y, vScale.Z);

								float min = 0.00001f;
								if (Math.Abs(frame.vScale.X - vScale.X) > min | Math.Abs(frame.vScale.Y - vScale.Y) > min | Math.Abs(frame.vScale.Z - vScale.Z) > min) {
									didChange = true;
								}
							}

							character.UpdateFrameMatrices();
							if (this.pinFrame != null) {
								Matrix pinFrameMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinFrame);
								character.frameRoot.TransformMatrixPrev = Matrix.Multiply(Matrix.Invert(pinFrameMatrix), this.pinMatrix);
								character.UpdateFrameMatrices();
							}

							this.graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);
							this.operationManager.graphicWindow.UpdateView();

							if (didChange) {
								this.CreateKey();
								// save the setting value
								this.trackBar_GotFocus(null, null);
							}
						}
					}
				}

				// setting size by mouse right button
				private void trackBarBoneSizeMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
					// Right click focuses the bar first, so trackBar_GotFocus can capture the pin
					// frame and snapshot before the reset is applied and keyed.
					if (e.Button == MouseButtons.Right) {
						((Control)sender).Focus();
						// Log10(maxScale) / Log10(sizeStepEff) equals Maximum / 2, e.g. 50 for
						// Maximum 100, the tick where the curve gives scale 1; the +0.5 absorbs
						// float error before the int cast.
						My3DUtil.SetTrackBarValue((int)((float)Math.Log10(maxScale) / (float)Math.Log10(sizeStepEff) + 0.5), this.operationManager.mainForm.animationMainControl.trackBarBoneSize);
						this.UpdateCharacterFrameScaleBySettingSize(true);
					} else if (e.Button == MouseButtons.Left) {
						// A left press marks a drag so InAction reports true until the matching
						// MouseUp.
						trbSizeCaptured = true;
					}
				}
				private void trackBarBoneLengthMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
					if (e.Button == MouseButtons.Right) {
						((Control)sender).Focus();
						My3DUtil.SetTrackBarValue((int)((float)Math.Log10(maxScale) / (float)Math.Log10(lengthStepEff) + 0.5), this.operationManager.mainForm.animationMainControl.trackBarBoneLength);
						this.UpdateCharacterFrameScaleBySettingLength(true);
					} else if (e.Button == MouseButtons.Left) {
						trbLengthCaptured = true;
					}
				}
				private void trackBarBoneSizeMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
					if (e.Button == MouseButtons.Left) {
						trbSizeCaptured = false;
					}
				}
				private void trackBarBoneLengthMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
					if (e.Button == MouseButtons.Left) {
						trbLengthCaptured = false;
					}
				}
				/// <summary>
				/// Shows the group box and checks the operation's button before base.Begin; only
				/// the size bar is enabled here, while the length bar follows its check box.
				/// </summary>
				public override void Begin() {
					this.controlGroupBox.Visible = true;
					this.controlCheckBox.Checked = true;
					this.controlCheckBox.ImageIndex = this.controlCbxCheckedImgIndex;
					base.Begin();

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Enabled = true;
					this.operationManager.mainForm.animationMainControl.lblSkinSiz.Enabled = true;

					this.trackBarSizeValueSave = -1;
					this.trackBarLengthValueSave = -1;
				}
				/// <summary>
				/// Clears both drag flags so InAction falls back to the base, hides the group box,
				/// and disables the size bar after base.Exit.
				/// </summary>
				public override void Exit() {
					this.trbSizeCaptured = false;
					this.trbLengthCaptured = false;
					this.controlGroupBox.Visible = false;
					base.Exit();

					((AnimationDesignForm)this.graphicWindow.mainForm).animationMainControl.trackBarBoneSize.Enabled = false;
					this.operationManager.mainForm.animationMainControl.lblSkinSiz.Enabled = false;
				}
				public override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
					base.OnMouseMove(sender, e);
				}
				/// <summary>
				/// After base handling of the click, a left click on a highlighted frame that is in
				/// the selection moves the bars to that frame's scale.
				/// </summary>
				public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
					base.OnMouseDown(sender, e);

					if (e.Button == MouseButtons.Left) {
						// update the TrackBar value based on the Frame clicked
						if (this.highlightedFrame != null) {
							if (this.IsFrameInSelected(this.highlightedFrame)) {
								this.UpdateTrackBarValueFromFrame(this.highlightedFrame);
							}
						}
					}
				}
			}
		}
	}
}
