/*
 * Drives the move-bone tool of the animation design window, reading its options from the move-bone
 * control panel. A left press either starts a gizmo drag on the selected target frame, nails the
 * bone under the cursor while A is held, or picks and selects that bone. Releasing the button
 * confirms or discards the temporary undo key. MoveFramePivots moves or restores the frames that
 * FindAffectedFrames picks, then writes action keys for them and refreshes pin and character
 * state. State shared across handlers: targetFrame, motionGismo, the S-key flags settingIKEndBones
 * and settingCascadStopBones, changed and modifiedFrames. Begin must run before the mouse and key
 * handlers, and Exit resets it all.
 */
using System;
using System.Drawing;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
	{
		public partial class OperationManager
		{
			public partial class MoveFrame : LiveOnOperation, ISingleInput, IMoveable
			{
				/// <summary>
				/// Local space wins when both panel options are set; with neither set the gizmo
				/// uses the Between style.
				/// </summary>
				GismoOrientStyle gismoOrientStyle {
					get {
						if (this.operationManager.mainForm.moveBoneControl.LocalSpace)
						{
							return GismoOrientStyle.local;
						}
						else if (this.operationManager.mainForm.moveBoneControl.WorldSpace)
						{
							return GismoOrientStyle.world;
						}
						return GismoOrientStyle.Between;
					}
				}

				bool moveOnStaticAxis { get { return this.operationManager.mainForm.moveBoneControl.OnLeadingBoneAxis; } }

				bool movingAttachingToCurveFrame
				{
					get
					{
						// Reading this property also writes curveCharacter through the out
						// parameter, so any check on curveCharacter sees the value left by the
						// most recent read.
						FrameDerived[] boneFrames;
						// True only when the target's character is attached to a curve at the
						// current time scale and the first bone frame reported is the target
						// itself; with no target it is false and curveCharacter is left unchanged.
						if (targetFrame != null && BoneAction.IsAttachingToCurveCharacter(targetFrame.character, this.graphicWindow.timeScaler.currentScaleNum,
							out curveCharacter, out boneFrames) && (Frame)boneFrames[0] == (Frame)targetFrame)
						{
							return true;
						}
						return false;
					}
				}
				
				bool TargetFrameDirConstraint
				{
					get
					{

						// The direction constraint holds when the target's current mark step is
						// nailed or the panel's HalfFreeChild option is on; with no target it is
						// false.
						return targetFrame != null && ((targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed) || operationManager.mainForm.moveBoneControl.HalfFreeChild);
					}
				}

				bool updatingOnCurveSurpressed
				{
					get
					{

						return true;
					}
				}

				/// <summary>
				/// Holding Ctrl switches the right-click restore on the checkbox, and the restoring
				/// branch of MoveFramePivots, to work on all selected frames.
				/// </summary>
				bool isInRestoreAllFramesMode { get { return this.operationManager.mainForm.Key_Ctrl_Down; } }

				public override bool CanSelectFrameFromTreeView { get { return true; } }

				public override bool InAction
				{
					get
					{
						// The tool counts as busy while a gizmo drag runs, or while S is held to
						// pick IK end bones or cascade stop bones, so the tool stays in control
						// during those modes.
						if (motionGismo != null && motionGismo.IsActing)
						{
							return true;
						}
						else
						{
							if (settingCascadStopBones || settingIKEndBones)
							{
								return true;
							}
						}
						return base.InAction;
					}
				}

				#region Initializations

				public MoveFrame(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager)
					: base(graphicWindow, operationManager)
				{
                    // Path of the help topic the base operation shows for this tool.
                    helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/MoveBone.htm";
					instructionStrings = new string[] { "Mouse over the desired axis, use mouse left button for dragging to move bone/bones. Or double click mouse right button to clear selection.",
														 "Click on the desired bone to select it." };

					// most common initializations
					ControlGroupBox = this.operationManager.mainForm.moveBoneControl;
					// Begin shows this group box and checks this check box, and Exit hides the
					// group box.
					controlCheckBox = this.graphicWindow.mainForm.animationMainControl.cbxMoveBone;
					// Begin sets the checked image index on the check box when the tool becomes
					// active.
					controlCbxCheckedImgIndex = 3;
					controlCbxUnCheckedImgIndex = 2;
					// The handlers are attached each time an instance is built, so every instance
					// receives these events.
					this.graphicWindow.mainForm.animationMainControl.cbxMoveBone.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMoveBoneCheckBox_MouseDown);
					this.operationManager.mainForm.KeyDown += new System.Windows.Forms.KeyEventHandler(mainForm_KeyDown);

					#region Specific initializations
					// specific initializations
					this.operationManager.mainForm.moveBoneControl.delUpdateMethod += new MoveBoneControl.DelUpdateMethod(UpdateMethodFromUI);
					#endregion
				}

				void UpdateMethodFromUI(bool methodChanted)
				{
					// A changed method ends any pending S-key bone picking before the selection is
					// rebuilt for the new method.
					if (methodChanted)
					{
						settingIKEndBones = false;
						settingCascadStopBones = false;
					}
					UpdateMethod();
				}

				void UpdateMethod()
				{
					if (targetFrame != null)
					{
						// Clears the scale-frame highlight on the whole character tree before
						// reselecting.
						targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
						FrameDerived oldTarget = targetFrame;
						// targetFrame is cleared first so that SelectFrame treats the old target
						// as a new selection and rebuilds its state for the current method;
						// nothing happens when there is no target.
						targetFrame = null;
						SelectFrame(oldTarget, false);
						this.graphicWindow.UpdateView();
					}
				}

				public void mainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
				{
					System.Windows.Forms.Keys key = e.KeyData;
				}


				#endregion


				#region EventDealing functions

				public override void InitializeDeviceObjects(SlimDX.Direct3D9.Device device)
				{
					motionGismo.InitializeDeviceObjects(device);
				}

				public override void Begin()
				{
					controlGroupBox.Visible = true;
					controlCheckBox.Checked = true;
					controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;

					// Starts from no target and then adopts the operation manager's selection, if
					// there is one.
					targetFrame = null;
					if (operationManager.SelectedFrame != null)
					{
						SelectFrame(operationManager.SelectedFrame, false);
					}
					// -1 is the starting value given to updateTimeFromStepSave on each activation.
					updateTimeFromStepSave = -1;
					animationRefreshed = false;
				}

				public override void Exit()
				{
					
						// Drops every per-drag and IK selection reference so that nothing carries
						// over to the next activation.
						pose = null;
						fetchedFrame = null;
						moveStyleDoubleChecked = false;
						IKEndFrame = null;
						IKCrossFrame = null;
						pinFrame = null;
						normalIKChainFrames = null;
						inverseIKChainFrames = null;
					
						settingIKEndBones = false;
						settingCascadStopBones = false;
						controlGroupBox.Visible = false;
					
						// The current gizmo frame is copied to selectedFramePrev before the gizmo
						// is updated with no frame and switched off.
						motionGismo.selectedFramePrev = motionGismo.selectedFrame;
						motionGismo.Update(null, false, false, false, false, gismoOrientStyle);
						motionGismo.canUpdate = false;
						motionGismo.IsActing = false;
						// An axis index of -1 means no axis is highlighted, so no drag can start
						// from stale hover state.
						motionGismo.selectedAxisIndex1 = -1;
						motionGismo.selectedAxisIndex2 = -1;
					
						scrMat = null;
					if (operationManager.selectedCharacter != null)
					{
						// Deselects on the selected character and clears scale highlights on both
						// the previous and the current target's characters.
						operationManager.selectedCharacter.SelectFrame(null, null);
					}
					if (prevSelectedFrame != null)
					{
						prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);
					}
					if (targetFrame != null)
					{
						targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
					}
						targetFrame = null;
						masterRigFrame = null;
						slaveRigFrame = null;
						fixedRigFrame = null;
						controlRigFrame = null;
						modifiedFrames = null;
						if (highlightedCurveAttchingLeadFrame != null)
						{
							// The highlight flag is cleared before the reference is dropped; once
							// the reference is gone nothing could reset it.
							highlightedCurveAttchingLeadFrame.designPurposeProperties.isSelectedForScalingHighlight = false;
							highlightedCurveAttchingLeadFrame = null;
						}
						animationRefreshed = false;
					
					
					base.Exit();
				}

				public override void OnAppFormKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
				{
					// Key presses are ignored during a drag, so a method or selection change
					// cannot happen mid-move.
					if (!motionGismo.IsActing)
					{
						if (operationManager.mainForm.moveBoneControl.rdbMoveBoneRigging.Checked)
						{
							if (e.KeyCode == System.Windows.Forms.Keys.S)
							{
								// Clearing the axis selection makes the next left press pick a
								// bone instead of starting a drag.
								motionGismo.selectedAxisIndex1 = -1;
								motionGismo.selectedAxisIndex2 = -1;
								// The flag guard keeps key auto-repeat from reselecting on every
								// repeated S event.
								if (!settingIKEndBones)
								{
									settingIKEndBones = true;
									SelectFrame(null, true);
									this.graphicWindow.UpdateAllViews();
								}
							}
						}
						else if (operationManager.mainForm.moveBoneControl.rdbMoveBoneCascade.Checked)
						{
							if (e.KeyCode == System.Windows.Forms.Keys.S)
							{
								motionGismo.selectedAxisIndex1 = -1;
								motionGismo.selectedAxisIndex2 = -1;
								if (!settingCascadStopBones)
								{
									settingCascadStopBones = true;
									SelectFrame(null, true);
									this.graphicWindow.UpdateAllViews();
								}
							}
						}
						
						// Shift or Ctrl reselect the target so the selection follows the modifier,
						// for example Ctrl's restore mode; this is skipped during S-key picking.
						if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey || e.KeyCode == System.Windows.Forms.Keys.ControlKey)
						{
							if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones)
							{
								UpdateMethod();
								this.graphicWindow.UpdateAllViews();
							}
						}
					}
					base.OnAppFormKeyDown(sender, e);
				}

				public override void OnAppFormKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
				{
					if (!motionGismo.IsActing)
					{
						// Releasing S ends both picking modes, clears the scale highlights on the
						// selected character and rebuilds the selection for the current method.
						if (e.KeyCode == System.Windows.Forms.Keys.S)
						{
							settingIKEndBones = false;
							settingCascadStopBones = false;
							if (operationManager.SelectedCharacter != null)
							{
								operationManager.SelectedCharacter.DeselecteScaleFrames(operationManager.SelectedCharacter.frameRoot, false);
							}
							UpdateMethod();
							this.graphicWindow.UpdateAllViews();
						}
						else if (e.KeyCode == System.Windows.Forms.Keys.ShiftKey || e.KeyCode == System.Windows.Forms.Keys.ControlKey)
						{
							if (!motionGismo.IsActing && !settingCascadStopBones && !settingIKEndBones)
							{
								UpdateMethod();
								this.graphicWindow.UpdateAllViews();
							}
						}
					}
					base.OnAppFormKeyUp(sender, e);
				}

				public override void ClearKeysStatus()
				{
					// The picking flags are cleared even during a drag, but the reselection and
					// redraw wait until no drag runs.
					settingIKEndBones = false;
					settingCascadStopBones = false;
					if (!motionGismo.IsActing)
					{
						UpdateMethod();
						this.graphicWindow.UpdateAllViews();
					}
					base.ClearKeysStatus();
				}

				public override void UpdateView()
				{
					// Only lets the gizmo refresh; the gizmo does the actual update itself.
					motionGismo.canUpdate = true;
				}

				#region Mouse Click Handler
				/// <summary>
				/// A right click on the move-bone check box restores moved frames. With the tool
				/// active this applies to the target; with the tool inactive and Ctrl held it
				/// applies to all selected frames.
				/// </summary>
				void OnMoveBoneCheckBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if (e.Button == System.Windows.Forms.MouseButtons.Right && operationManager.selectedCharacter != null)
					{
						if (operationManager.liveOnOperationCurrent == this)
						{
							if (targetFrame != null)
							{
								bool dirtySelected = false;

								Matrix prevMat = targetFrame.TransformMatrixPrev;
								Matrix mat = targetFrame.TransformationMatrix;

								// M41, M42 and M43 are the translation row, so the displacement
								// compares previous and current positions only.
								Vector3 prevPos = new Vector3(prevMat.M41, prevMat.M42, prevMat.M43);
								Vector3 pos = new Vector3(mat.M41, mat.M42, mat.M43);
								Vector3 displacement = prevPos - pos;
								// The threshold scales with the model size. For example,
								// objectRadius 50 gives 0.005, so a 0.01 shift counts as moved
								// while 0.003 does nothing.
								if (displacement.Length() > 0.0001f * targetFrame.character.objectRadius)
								{
									dirtySelected = true;
								}

								if (dirtySelected)
								{
									graphicWindow.RecordTemporaryKeyForUndo(operationManager.selectedCharacter, LanguageSpecificTextManager.TranString(null, "Move bone"));
									// The target is appended when FindAffectedFrames did not
									// return it, so the restore always includes the bone the user
									// sees as selected.
									ArrayList frames = FindAffectedFrames();
									bool added = false;
									foreach (FrameDerived frame in frames)
									{
										if ((Frame)frame == (Frame)targetFrame)
										{
											added = true;
											break;
										}
									}
									if (!added)
									{
										frames.Add(targetFrame);
									}

									// The undo record is confirmed and the pin and step data are
									// rerun only when the restore succeeds; SetKeys runs in either
									// case.
									if (MoveFramePivots(true, frames, false))
									{
										graphicWindow.ConfirmTemporaryKeyRecordForUndo();
										graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);
										graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
									}
									graphicWindow.timeScaler.SetKeys();
								}
							}
						}
						else if (isInRestoreAllFramesMode)
						{
							bool dirtySelected = false;
							ArrayList frames = operationManager.GetSelectedFrames();
							// One frame past the threshold is enough to restore the whole selected
							// set, so the loop stops at the first one.
							foreach (FrameDerived frame in frames)
							{
								Matrix prevMat = frame.TransformMatrixPrev;
								Matrix mat = frame.TransformationMatrix;

								Vector3 prevPos = new Vector3(prevMat.M41, prevMat.M42, prevMat.M43);
								Vector3 pos = new Vector3(mat.M41, mat.M42, mat.M43);
								Vector3 displacement = prevPos - pos;
								if (displacement.Length() > 0.0001f * frame.character.objectRadius)
								{
									dirtySelected = true;
									break;
								}
							}

							if (dirtySelected && frames.Count > 0)
							{
								graphicWindow.RecordTemporaryKeyForUndo(operationManager.selectedCharacter, LanguageSpecificTextManager.TranString(null, "Move bone"));
								if (MoveFramePivots(true, frames, false))
								{
									graphicWindow.ConfirmTemporaryKeyRecordForUndo();
									graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);
									graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
								}
								graphicWindow.timeScaler.SetKeys();
							}
						}
					}
				}
				#endregion

				#region Mouse events
				public override void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if (e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						moveStyleDoubleChecked = false;
	
						// The cursor is reset on every left release, whether or not a drag took
						// place.
						graphicWindow.ResetCursor();
						if (fetchedFrame != null)
						{
							fetchedFrame = null;
							this.graphicWindow.UpdateAllViews();
						}
	
						// scrMat being set marks an active screen-space drag; clearing it ends the
						// drag and the axis highlight together.
						if (scrMat != null)
						{
							scrMat = null;
							motionGismo.IsActing = false;
							motionGismo.selectedAxisIndex1 = -1;
							motionGismo.selectedAxisIndex2 = -1;
							this.graphicWindow.UpdateAllViews();
						}
	
	
						// A drag that changed nothing discards its temporary undo key, so an empty
						// click leaves no undo step.
						if (changed)
						{
							graphicWindow.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							graphicWindow.modelDesigner.changeFlags.selectionChanged = true;
							graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter, graphicWindow.timeScaler.currentScaleNum);
	
							// For a bone leading a curve attachment, step positions are rerun and
							// the undo confirmed only when movedOnCurve reports it actually moved
							// on the curve.
							if (movingAttachingToCurveFrame)
							{
								if (movedOnCurve)
								{
									movedOnCurve = false;
									graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
									graphicWindow.ConfirmTemporaryKeyRecordForUndo();
								}
							}
							else
							{
								// Otherwise step positions are rerun only when the move produced
								// modified frames, while the undo record is always confirmed.
								if (modifiedFrames != null && modifiedFrames.Count > 0)
								{
									graphicWindow.DummyRunToSetStepPositions(operationManager.selectedCharacter, true);
								}
								graphicWindow.ConfirmTemporaryKeyRecordForUndo();
							}
						}
						else
						{
							graphicWindow.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
						}
	
						changed = false;
						keyDisplaySet = false;
	
						motionGismo.IsActing = false;
						if (targetFrame != null)
						{
							// The default move path disables nailing on the target during the
							// drag; release turns it back on.
							targetFrame.designPurposeProperties.nailingDisabled = false;
						}
						modifiedFrames = null;
					}
				}

				public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
				{
					if (e.Button == System.Windows.Forms.MouseButtons.Left)
					{
						fetchedFrame = null;
						// A drag starts only with a target, a highlighted axis and no S-key
						// picking. It takes a Pose snapshot, saves the character position, locks
						// view adjustment and opens a temporary undo key.
						if (targetFrame != null && (motionGismo.selectedAxisIndex1 != -1 || motionGismo.selectedAxisIndex2 != -1) &&
							!settingIKEndBones && !settingCascadStopBones)
						{
							pose = new Pose(targetFrame.character);
							
							positionSaved = targetFrame.character.Position;

							motionGismo.IsActing = true;
							graphicWindow.cursorClerk.canAdjustView = false;
							graphicWindow.RecordTemporaryKeyForUndo(targetFrame.character, "Move bone");
						}
						else if (graphicWindow.modelDesigner.mainForm.Key_A_Down)
						{
							FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
							if (frame != null)
							{
								NailFrame(frame, false);
							}
						}
						else
						{
							FrameDerived frame = operationManager.FindSelectedBoneUnderCursor(null);
							if (frame != null)
							{
								fetchedFrame = frame;
								// Stores the press position and a pose snapshot of the picked
								// bone's character for the following mouse moves.
								mouseLeftBtnDownPos = new Point(e.X, e.Y);
								pose = new Pose(frame.character);
	
								graphicWindow.cursorClerk.canAdjustView = false;
	
								SelectFrame(frame, false);
								
								// The unconditional update is skipped while picking IK end or
								// cascade stop bones, since those modes only collect bones.
								if (!settingIKEndBones && !settingCascadStopBones)
								{
									UpdateUnconditional();
								}
								this.graphicWindow.UpdateAllViews();
							}
						}
	
						// The IK spin axis is recomputed on every left press, whichever branch
						// ran.
						vIKSpinAxis = GetIKSpinAxis();
					}
					base.OnMouseDown(sender, e);
					// A right double click clears the selection after the base handler has
					// processed the press.
					if (e.Button == System.Windows.Forms.MouseButtons.Right && graphicWindow.cursorClerk.mouseRightBtnDoubleClicked)
					{
						SelectFrame(null, false);
					}
				}
				#endregion

				public override void OnMouseLeave(object sender, EventArgs e)
				{
						// Leaving the view drops the axis highlight, so a later press outside any
						// axis cannot start a drag.
						motionGismo.selectedAxisIndex1 = -1;
						motionGismo.selectedAxisIndex2 = -1;
					
					base.OnMouseLeave(sender, e);
				}

				#endregion

				#region Nailing

				private void NailFrame(FrameDerived frame, bool createFixingFrameKeys)
				{
					if (frame != null)
					{
						if (frame.character.boneAction == null)
						{
							// The character's bone action is created on demand, since nailing
							// writes keys into it.
							graphicWindow.InitializeCharacterBoneAction(frame.character, false);
						}

						// Holding Ctrl forces fixing-frame keys whatever the caller passed.
						if (operationManager.mainForm.Key_Ctrl_Down)
						{
							createFixingFrameKeys = true;
						}
	
						bool createNailKeyMorNotFinaly = true;
						// Fixing keys apply only to a bone already nailed at its current mark step
						// that can be rigged. The rig frames get keys (master and slave, plus
						// fixed for center-offset rigs or control otherwise), and the nail key
						// call then receives false.
						if (createFixingFrameKeys && frame.currentMarkStep != null && frame.currentMarkStep.isNailed)
						{
							Character.FindIKFrames(this.graphicWindow.timeScaler.currentScaleNum, frame, false);
							if (frame.ikInfo.canDoRigging)
							{
								ArrayList boneFrames = new ArrayList();
								if (frame.ikInfo.isCenterBoneOffSetRigging)
								{
									boneFrames.Add(frame.ikInfo.masterRigFrame);
									boneFrames.Add(frame.ikInfo.slaveRigFrame);
									boneFrames.Add(frame.ikInfo.fixedRigFrame);
								}
								else
								{
									boneFrames.Add(frame.ikInfo.masterRigFrame);
									boneFrames.Add(frame.ikInfo.slaveRigFrame);
									boneFrames.Add(frame.ikInfo.controlRigFrame);
								}
								graphicWindow.CreateFramesActionKey(boneFrames, true, false);

								createNailKeyMorNotFinaly = false;
							}
						}
						graphicWindow.CreateNailFrameActionKey(frame, createNailKeyMorNotFinaly);
					
						// The nailed bone becomes the selected frame.
						operationManager.SelectedFrame = frame;
					}
				}

				#endregion	
	
				#region Moving

				/// <summary>
				/// Returns false for an empty list or a refused move or restore. Each frame's pivot
				/// length is saved first: the distance of its previous-matrix translation from the
				/// origin.
				/// </summary>
				private bool MoveFramePivots(bool isForRestoring, ArrayList affectedFrames, bool usingInput)
				{
					if (affectedFrames.Count > 0)
					{
						#region Function Initialization
						float[] pivotLengthSaved = new float[affectedFrames.Count];
						for (int i = 0; i < affectedFrames.Count; i ++)
						{
							Vector3 pos = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[i]).TransformMatrixPrev);
							pivotLengthSaved[i] = pos.Length();
							// While attached to a curve, the saved length is also stored on the
							// frame.
							if (curveCharacter != null && updatingOnCurveSurpressed)
							{
								((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLength = pivotLengthSaved[i];
							}
						}
						#endregion


						if (!isForRestoring)
						{

							#region Moving
							switch (method)
							{
								case Methods.rigging:
									// Rigging needs either a riggable setup or a chosen IK end
									// bone; otherwise nothing is keyed.
									if (!candoRigging && IKEndFrame == null)
									{
										return false;
									}

									MoveIKBones(usingInput);

									break;

								default:

									MoveSingleBone(targetFrame, true, usingInput);

									// Single-bone moves set changed, so mouse-up confirms the undo
									// key.
									targetFrame.designPurposeProperties.nailingDisabled = true;
									changed = true;
									break;
							}
							#endregion
						}
						else
						{
							#region For undoing
							// With the tool active, restoring moves the target back; without a
							// target the call fails.
							if (this.operationManager.liveOnOperationCurrent == this)
							{
								if (targetFrame != null)
								{
									MoveSingleBone(targetFrame, false, false);
								}
								else
								{
									return false;
								}
							}
							else
							{
								if (this.isInRestoreAllFramesMode)
								{
									#region resore all frames to its ""

									// In restore-all mode, each frame's previous translation is
									// overwritten with the current one while its previous rotation
									// and scale rows are kept; the matrices are then recomputed.
									foreach (FrameDerived frame in affectedFrames)
									{
										Matrix prevMat = frame.TransformMatrixPrev;
										Matrix mat = frame.TransformationMatrix;
										prevMat.M41 = mat.M41;
										prevMat.M42 = mat.M42;
										prevMat.M43 = mat.M43;
										frame.TransformMatrixPrev = prevMat;
									}
									this.operationManager.selectedCharacter.UpdateFrameMatrices(); 
									#endregion
								}
								else
								{
									return false;
								}
							}
							#endregion
						}



						#region Setting Keys for affected frames
						for (int i = 0; i < affectedFrames.Count; i ++)
						{
							// Each frame's length change is stored for key creation. For example,
							// a pivot going from 2.0 to 2.5 gives an increment of 0.5.
							Vector3 pos = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[i]).TransformMatrixPrev);
							((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLengthIncreament = pos.Length() - pivotLengthSaved[i];
						}

						if (method == Methods.rigging && candoRigging)
						{
							// The flag that keeps local positions is set only for rigging and is
							// cleared right after the key call, so other key creation is not
							// affected.
							graphicWindow.maintainFrameLocalPosOnCreateFrameKey = true;
						}
						graphicWindow.CreateFramesActionKey(affectedFrames, false, false);
						graphicWindow.maintainFrameLocalPosOnCreateFrameKey = false;
						#region Set pin frame key
						if (targetFrame != null)
						{
							// When the target is the character's effective pin frame, its pin info
							// is regenerated for the current time scale.
							FrameDerived pinFrame = this.operationManager.FindCurrentEffectivePinFrame(targetFrame.character);
							if ((Frame)pinFrame == (Frame)targetFrame)
							{
								BoneAction.GeneratePinFrameInfo(targetFrame.character.boneAction, pinFrame, this.operationManager.graphicWindow.timeScaler.currentScaleNum);
							}
						}
						#endregion
						#endregion


						// modifiedFrames tells mouse-up whether step positions need rerunning.
						modifiedFrames = affectedFrames;
						for (int i = 0; i < affectedFrames.Count; i ++)
						{
							((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLengthIncreament = 0;
						}
						if (!isForRestoring)
						{
							// After a real move, the character that the current position step
							// attaches to is updated when that step has string constraint frames;
							// otherwise the selected character is updated, followed by its engaged
							// characters.
							if (curveCharacter == null || !updatingOnCurveSurpressed)
							{
								// 1. if linked on curve frame is not fine tuned
								BoneActionStep currentStep;
								int idxEmptyStep;
								this.operationManager.selectedCharacter.boneAction.positionAction.GetCurrentStep(0, out currentStep, out idxEmptyStep);
								Character affectedCharacter = null;
								if (currentStep.frameAttachTo != null && currentStep.stringConstraintFrames != null && currentStep.stringConstraintFrames.Length > 0)
								{
									affectedCharacter = currentStep.frameAttachTo.character;

								}
								if (affectedCharacter != null)
								{
									this.graphicWindow.UpdateCharacter(affectedCharacter, this.graphicWindow.timeScaler.currentScaleNum, false, true, true);
								}
								else
								{
									this.graphicWindow.UpdateCharacter(this.operationManager.selectedCharacter, this.graphicWindow.timeScaler.currentScaleNum, false, true, true);
								}
								this.graphicWindow.UpdateEngagedCharactersMatrices(this.operationManager.SelectedCharacter);
							}
						}
						return true;
					}
					return false;
				}

				#endregion

				#region IK Chain

				/// <summary>
				/// Returns the frames to key for the current method, and an empty list when there
				/// is no target. Cascade uses the static cascade indication unless the target is
				/// the pin frame. Rigging uses the IK chain or rig frames. Other cases take the
				/// acting frame plus any FreeChild children.
				/// </summary>
				ArrayList FindAffectedFrames()
				{
					ArrayList ret = new ArrayList();
					if (targetFrame != null)
					{
						if (method == Methods.cascade && targetFrame != operationManager.FindCurrentEffectivePinFrame(targetFrame.character))
						{
							ret = OperationManager.BaseRotateFrameOperation.ShowCascadeRotationIndication_Static
								(targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1, operationManager.FindCurrentEffectivePinFrame(operationManager.SelectedCharacter), false, false);
						}
						else if (method == Methods.rigging && (candoRigging || IKEndFrame != null))
						{
							#region rigging
							if (IKEndFrame != null)
							{
								if (normalIKChainFrames != null)
								{
									foreach (FrameDerived frame in normalIKChainFrames)
									{
										ret.Add(frame);
									}
								}
								if (inverseIKChainFrames != null)
								{
									foreach (FrameDerived frame in inverseIKChainFrames)
									{
										ret.Add(frame);
									}
								}
								if (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed ||
									operationManager.mainForm.moveBoneControl.HalfFreeChild)
								{
									// With an inverse chain and no cross frame, the target's
									// direct child bones are added instead of the target itself.
									if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0 && IKCrossFrame == null)
									{
										FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
										foreach (FrameDerived frame in childFrames)
										{
											if (!ret.Contains(frame))
											{
												ret.Add(frame);
											}
										}
									}
									else
									{
										ret.Add(targetFrame);
									}
								}
							}
							else if (isCenterBoneOffSetRigging)
							{
								if (controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed ||
									operationManager.mainForm.moveBoneControl.HalfFreeChild)
								{
									// Rig frames are added only when createKeysForAllIKFrames is
									// set; the control frame is always keyed in the nailed or
									// HalfFreeChild case.
									if (createKeysForAllIKFrames)
									{
										ret.Add(slaveRigFrame);
										ret.Add(fixedRigFrame);
										ret.Add(masterRigFrame);
									}
									ret.Add(controlRigFrame);

									FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
									foreach (FrameDerived frame in childFrames)
									{
										if (!ret.Contains(frame))
										{
											ret.Add(frame);
										}
									}
								}
								else
								{
									// Without a nail or HalfFreeChild, only the frames the rig
									// drives are keyed.
									ret.Add(slaveRigFrame);
									ret.Add(fixedRigFrame);
								}
							}
							else
							{
								if (controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed ||
									operationManager.mainForm.moveBoneControl.HalfFreeChild)
								{
									if (createKeysForAllIKFrames)
									{
										ret.Add(slaveRigFrame);
										ret.Add(masterRigFrame);
									}
									ret.Add(controlRigFrame);
								}
								else
								{
									ret.Add(slaveRigFrame);
									ret.Add(masterRigFrame);
								}
							}
							#endregion
						}
						else
						{
							ret.Add(motionGismo.actingFrame);
							FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
							#region FreeChild
							ArrayList inverseChainFrames = new ArrayList();
							// FreeChild adds the target's direct child bones, and the target
							// itself under the pinned-frame condition below, so they are keyed
							// with the acting frame.
							if (operationManager.mainForm.moveBoneControl.FreeChild)
							{
								if (childFrames.Length > 0)
								{
									for (int i = 0; i < childFrames.Length; i++)
									{
										FrameDerived frame = childFrames[i];
										inverseChainFrames.Add(frame);
									}
								}

								if (FrameDerived.Contains(targetFrame, motionGismo.pinnedFrame) &&
									targetFrame != motionGismo.pinnedFrame && targetFrame != motionGismo.actingFrame)
								{
									inverseChainFrames.Add(targetFrame);                
								}
							}

							foreach (FrameDerived frame in inverseChainFrames)
							{
								ret.Add(frame);
							}
							#endregion
						}

						// A nailed target or HalfFreeChild guarantees the target is in the result,
						// added once.
						if (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed || operationManager.mainForm.moveBoneControl.HalfFreeChild)
						{
							bool added = false;
							foreach (FrameDerived frame in ret)
							{
								if ((Frame)frame == (Frame)targetFrame)
								{
									added = true;
									break;
								}
							}
							if (!added)
							{
								ret.Add(targetFrame);
							}
						}
					}
					return ret;
				}
	
				#endregion
			}
		}
	}
}
