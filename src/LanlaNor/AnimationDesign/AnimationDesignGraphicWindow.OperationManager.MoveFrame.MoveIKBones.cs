/*
 * Moves bones for the MoveFrame live operation, either by solving an IK chain or by moving a
 * single bone, and then writes action keys for the frames that were touched. FindAffectedFrames
 * builds the list of frames to key for the current method and nail state. MoveFramePivots takes
 * such a list, records each frame's local pivot length, performs the move or the restore, and
 * writes keys while the pivot-length change is set. MoveIKBones either runs a two-bone solve
 * through Character helpers or steps along an extended chain, then puts the rig frames' local
 * translations back to their stored values. The methods share state held in MoveFrame fields:
 * targetFrame, method, the rig frames, the chain lists and the changed flag.
 */
using System;
using System.Collections;

using System.Windows.Forms;


using SD = System.Drawing;

using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using static LanlaNor.AnimationDesign.BonePoserOp;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
	{
		public partial class OperationManager
		{
			public partial class MoveFrame : OperationManager.LiveOnOperation
			{

				#region Nail Frame

				/// <summary>
				/// Keys a frame as nailed and selects it; a null frame does nothing, and holding
				/// Ctrl turns on fixing keys even when the caller passed false.
				/// </summary>
				private void NailFrame(FrameDerived frame, bool createFixingFrameKeys = false)
				{
					if (frame == null) return;

					// The key-creation calls below need a bone action on the character, so a
					// missing one is created first.
					if (frame.character.boneAction == null) graphicWindow.InitializeCharacterBoneAction(frame.character, false);

					if (operationManager.mainForm.Key_Ctrl_Down)
					{
						createFixingFrameKeys = true;
					}

					// Stays true unless fixing keys for the IK frames were written, which tells
					// CreateNailFrameActionKey whether consequence keys already exist.
					bool createNailFrameKeyIfConsequencesCreated = true;

					// Fixing keys are written only when the frame's current mark step is already
					// nailed; otherwise only the nail key is created.
					if (createFixingFrameKeys && frame.currentMarkStep != null && frame.currentMarkStep.isNailed)
					{
						// Refreshes frame.ikInfo at the current time, so canDoRigging and the rig
						// frames read below describe the current pose.
						Character.FindIKFrames((float)graphicWindow.timeScaler.currentScaleNum, frame, false);
						if (frame.ikInfo.canDoRigging)
						{
							ArrayList affectedFrames = new ArrayList();
							// Both kinds of rig key the master and slave frames; the third frame
							// is the fixed rig frame for center-bone offset rigging and the
							// control rig frame otherwise.
							if (frame.ikInfo.isCenterBoneOffSetRigging)
							{
								affectedFrames.Add(frame.ikInfo.masterRigFrame);
								affectedFrames.Add(frame.ikInfo.slaveRigFrame);
								affectedFrames.Add(frame.ikInfo.fixedRigFrame);
							}
							else
							{
								affectedFrames.Add(frame.ikInfo.masterRigFrame);
								affectedFrames.Add(frame.ikInfo.slaveRigFrame);
								affectedFrames.Add(frame.ikInfo.controlRigFrame);
							}
							graphicWindow.CreateFramesActionKey(affectedFrames, true, false);
							createNailFrameKeyIfConsequencesCreated = false;
						}
					}

					// Called on every path that gets past the null check, so the nail key is
					// always requested, with the flag showing whether the rig frames were just
					// keyed.
					graphicWindow.CreateNailFrameActionKey(frame, createNailFrameKeyIfConsequencesCreated);

					operationManager.SelectedFrame = frame;
				}
				#endregion

				/// <summary>
				/// Returns a unit rotation axis in world space for the gizmo's current selection,
				/// expressed in gizmo axes and then carried through the gizmo matrix.
				/// </summary>
				private Vector3 GetIKSpinAxis()
				{
					Vector3 vSpin = Vector3.Zero;

					if (motionGismo != null && motionGismo.selectedFrame != null)
					{
						// Two selected axes name a plane, and the spin axis is its normal: the 0–1
						// plane gives Z, 1–2 gives X and 2–0 gives Y. Any other pair leaves the
						// axis zero.
						if (motionGismo.selectedAxisIndex1 != -1 && motionGismo.selectedAxisIndex2 != -1)
						{
							if (motionGismo.selectedAxisIndex1 == 0 && motionGismo.selectedAxisIndex2 == 1)
							{
								vSpin = new Vector3(0, 0, 1);
							}
							else if (motionGismo.selectedAxisIndex1 == 1 && motionGismo.selectedAxisIndex2 == 2)
							{
								vSpin = new Vector3(1, 0, 0);
							}
							else if (motionGismo.selectedAxisIndex1 == 2 && motionGismo.selectedAxisIndex2 == 0)
							{
								vSpin = new Vector3(0, 1, 0);
							}
						}
						else
						{
							// With one axis selected, the spin axis is whichever of the other two
							// gizmo axes points most along the view direction.
							Vector3 vLookAtDir = graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt;
							vLookAtDir.Normalize();

							Vector3 v1 = Vector3.TransformNormal(new Vector3(1, 0, 0), motionGismo.Matrix);
							Vector3 v2 = Vector3.TransformNormal(new Vector3(0, 1, 0), motionGismo.Matrix);
							Vector3 v3 = Vector3.TransformNormal(new Vector3(0, 0, 1), motionGismo.Matrix);
							
							// The absolute dot products measure alignment with the view regardless
							// of sign. For example, if f2 = 0.9 and f3 = 0.1 while axis 0 is
							// selected, the spin axis becomes gizmo Y.
							float f1 = Math.Abs(Vector3.Dot(vLookAtDir, v1));
							float f2 = Math.Abs(Vector3.Dot(vLookAtDir, v2));
							float f3 = Math.Abs(Vector3.Dot(vLookAtDir, v3));

							if (motionGismo.selectedAxisIndex1 == 0)
							{
								if (f2 > f3)
								{
									vSpin = new Vector3(0, 1, 0);
								}
								else
								{
									vSpin = new Vector3(0, 0, 1);
								}
							}
							else if (motionGismo.selectedAxisIndex1 == 1)
							{
								if (f1 > f3)
								{
									vSpin = new Vector3(1, 0, 0);
								}
								else
								{
									vSpin = new Vector3(0, 0, 1);
								}
							}
							else if (motionGismo.selectedAxisIndex1 == 2)
							{
								if (f1 > f2)
								{
									vSpin = new Vector3(1, 0, 0);
								}
								else
								{
									vSpin = new Vector3(0, 1, 0);
								}

							}
						}
					}

					// The choice above was made in gizmo-local axes; TransformNormal turns it into
					// world space, dropping translation, and Normalize removes any scale in the
					// gizmo matrix.
					vSpin = Vector3.TransformNormal(vSpin, motionGismo.Matrix);
					vSpin.Normalize();

					return vSpin;
				}

				/// <summary>
				/// Returns false when the list is empty, when rigging is impossible, or when a
				/// restore does not apply. Otherwise it moves or restores, writes keys for every
				/// frame in the list, and returns true.
				/// </summary>
				private bool MoveFramePivots(bool isForRestoring, ArrayList affectedFrames, bool usingInput)
				{
					if (affectedFrames.Count > 0)
					{

						// The origin of each frame's local matrix gives its offset from the
						// parent. Its length is stored so the change caused by the move can be
						// measured afterwards.
						float[] pivotLengthOrg= new float[affectedFrames.Count];

						for(int i=0; i<affectedFrames.Count; i++)
						{
							Vector3 pivotPos = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[i]).TransformMatrixPrev);
							pivotLengthOrg[i]= pivotPos.Length();

							// While curve updates are suppressed for a curve character, the
							// frame's stored pivot length is set to the length measured before the
							// move.
							if (curveCharacter != null && updatingOnCurveSurpressed)
							{
								((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLength = pivotLengthOrg[i];
							}
						}

						if (!isForRestoring)
						{
							if (method == Methods.rigging)
							{
								// A rigging move needs either a two-bone rig or an extended chain
								// end. Without both, it stops before any keys are written.
								if (!candoRigging && IKEndFrame == null) return false;
								
								MoveIKBones(usingInput);
							}
							else
							{
								MoveSingleBone(targetFrame, true, usingInput);
								
								// After a single-bone move, nailing is turned off for the target
								// frame.
								targetFrame.designPurposeProperties.nailingDisabled = true;

								changed = true;

							}
						}
						else
						{
							// When this operation is the live one, a restore moves the target
							// frame again with no input. Without a target frame there is nothing
							// to restore, so it returns false.
							if (operationManager.liveOnOperationCurrent == this)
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
							else if (isInRestoreAllFramesMode)
							{
								foreach (FrameDerived affectedFrame in affectedFrames)
								{
									// Restore-all mode keeps each frame's previous rotation and
									// scale but takes the translation row from its current
									// transformation matrix.
									Matrix characterMatrix = affectedFrame.TransformMatrixPrev;
									Matrix frameMatrix = affectedFrame.TransformationMatrix;
									characterMatrix.M41 = frameMatrix.M41;
									characterMatrix.M42 = frameMatrix.M42;
									characterMatrix.M43 = frameMatrix.M43;
									affectedFrame.TransformMatrixPrev = characterMatrix;
								}
								// The character's combined matrices are recomputed once, after all
								// local matrices have been rewritten.
								operationManager.selectedCharacter.UpdateFrameMatrices();
							}
							else
							{
								return false;
							}
						}


						// The increment is the new pivot length minus the recorded one. For
						// example, 2.0 before and 2.5 after gives 0.5, which is visible to key
						// creation just below.
						for(int j=0; j<affectedFrames.Count; j++)
						{
							Vector3 pivotPos = Vector3.TransformCoordinate(Vector3.Zero, ((FrameDerived)affectedFrames[j]).TransformMatrixPrev);
							((FrameDerived)affectedFrames[j]).designPurposeProperties.pivotLengthIncreament= pivotPos.Length() - pivotLengthOrg[j];
						}

						if (method == Methods.rigging)
						{
							// Local positions are kept during keying for center-bone offset rigs,
							// or when the current time differs from the target time scale.
							if (candoRigging && (isCenterBoneOffSetRigging || !HMath.AreFloatsClose(graphicWindow.timeScaler.currentScaleNum, graphicWindow.timeScaler.targetTimeScaleNum)))
							{
								graphicWindow.maintainFrameLocalPosOnCreateFrameKey = true;
							}
						}

						graphicWindow.CreateFramesActionKey(affectedFrames, false, false);
						// The flag is turned off right away so that later key creation elsewhere
						// keeps its default behavior.
						graphicWindow.maintainFrameLocalPosOnCreateFrameKey = false;

						if (targetFrame != null)
						{
							// If the moved frame is the character's effective pin, its pin
							// information is regenerated at the current time so that it matches
							// the new keys.
							FrameDerived effectiveActingPinFrame = operationManager.FindCurrentEffectivePinFrame(targetFrame.character);;
							if (effectiveActingPinFrame == targetFrame)
							{	
								BoneAction.GeneratePinFrameInfo(targetFrame.character.boneAction, 
									effectiveActingPinFrame, operationManager.graphicWindow.timeScaler.currentScaleNum);
							}
						}

						// The keyed list is stored for later use, and each increment is then set
						// back to zero so it affects only this round of keying.
						modifiedFrames = affectedFrames;

						for (int i = 0; i < affectedFrames.Count; i++)
						{
							((FrameDerived)affectedFrames[i]).designPurposeProperties.pivotLengthIncreament = 0f;
						}

						if (!isForRestoring)
						{
							// Only real moves refresh the scene. Restores and suppressed curve
							// updates skip this step.
							if (curveCharacter == null || !updatingOnCurveSurpressed)
							{
								BoneActionStep currentStep;
								int currentEpisodeIndex;
								// Looks up the position-action step at offset zero. If that step
								// is attached to a frame with string constraints, the character
								// that owns that frame is updated instead of the selected one.
								operationManager.SelectedCharacter.boneAction.positionAction.GetCurrentStep(0f, out currentStep, out currentEpisodeIndex);
								Character characterRigFrameAffectedByString = null;
								if (currentStep.frameAttachTo != null && currentStep.stringConstraintFrames != null && currentStep.stringConstraintFrames.Length > 0)
								{
									characterRigFrameAffectedByString = currentStep.frameAttachTo.character;
								}

								if (characterRigFrameAffectedByString != null)
								{
									graphicWindow.UpdateCharacter(characterRigFrameAffectedByString, (float)graphicWindow.timeScaler.currentScaleNum, false, true, true, false);
								}
								else
								{
									graphicWindow.UpdateCharacter(operationManager.selectedCharacter, (float)graphicWindow.timeScaler.currentScaleNum, false, true, true, false);
								}
								
								graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);
							}
						}


						return true;

					}
					return false;
				}

				/// <summary>
				/// Builds the list of frames to key for the current method. It is empty when there
				/// is no target frame.
				/// </summary>
				private ArrayList FindAffectedFrames()
				{
					ArrayList result = new ArrayList();

					if (targetFrame != null)
					{
						// Cascade mode asks BonePoserOp for the frames of the cascade rotation
						// about the selected axis, unless the target is itself the effective pin
						// frame.
						if (method == Methods.cascade && targetFrame!= operationManager.FindCurrentEffectivePinFrame(targetFrame.character))
						{
							result= BonePoserOp.ShowCascadeRotationIndication_Static(
								targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1, 
									operationManager.FindCurrentEffectivePinFrame(operationManager.SelectedCharacter), false, false);
						}
						else 
						{
							if (method == Methods.rigging &&
								(candoRigging || IKEndFrame != null))
							{
								// An extended chain keys every frame in the normal and inverse
								// chain lists.
								if (IKEndFrame != null)
								{
									if (normalIKChainFrames != null)
									{
										foreach (FrameDerived frame in normalIKChainFrames)
										{
											result.Add(frame);
										}
									}

									if (inverseIKChainFrames != null)
									{
										foreach (FrameDerived frame in inverseIKChainFrames)
										{
											result.Add(frame);
										}
									}

									// When the target is nailed or half-free-child is on, keys
									// also cover the target's direct children if there is an
									// inverse chain and no cross frame, and otherwise the target
									// itself.
									if (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed ||
										operationManager.mainForm.moveBoneControl.HalfFreeChild)
									{
										if (inverseIKChainFrames != null && inverseIKChainFrames.Count > 0 && IKCrossFrame == null)
										{
											FrameDerived[] affectedFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
											foreach (FrameDerived frame in affectedFrames)
											{
												if (!result.Contains(frame))
												{
													result.Add(frame);
												}
											}
										}
										else
										{
											result.Add(targetFrame);
										}
									}
								}
								else
								{
									// Two-bone rigs key the control rig frame when it is nailed or
									// half-free. With createKeysForAllIKFrames set they also key
									// the other rig frames, and center-offset rigs add the
									// target's direct children.
									if (isCenterBoneOffSetRigging)
									{
										if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed) ||
											operationManager.mainForm.moveBoneControl.HalfFreeChild)
										{
											if (createKeysForAllIKFrames)
											{
												result.Add(slaveRigFrame);
												result.Add(fixedRigFrame);
												result.Add(masterRigFrame);
											}
											result.Add(controlRigFrame);

											FrameDerived[] affectedFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, true);
											foreach (FrameDerived frame in affectedFrames)
											{
												if (!result.Contains(frame))
												{
													result.Add(frame);
												}
											}
										}
										else
										{
											// If the control rig frame is not nailed, only the
											// frames that the rig solve rotates are keyed: slave
											// and fixed for center-offset rigs, slave and master
											// otherwise.
											result.Add(slaveRigFrame);
											result.Add(fixedRigFrame);
										}
									}
									else
									{
										if ((controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed) ||
											operationManager.mainForm.moveBoneControl.HalfFreeChild)
										{
											if (createKeysForAllIKFrames)
											{
												result.Add(slaveRigFrame);
												result.Add(masterRigFrame);
											}
											result.Add(controlRigFrame);
										}
										else
										{
											result.Add(slaveRigFrame);
											result.Add(masterRigFrame);
										}
									}
								}
							}
							else
							{
								// Single-bone mode always keys the acting frame. With free-child
								// on, it also keys the target's direct children.
								result.Add(motionGismo.actingFrame);

								FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame,true);

								ArrayList frames= new ArrayList();

								if (operationManager.mainForm.moveBoneControl.FreeChild)
								{
									if (childFrames.Length > 0)
									{
										for (int iChild = 0; iChild < childFrames.Length; iChild++)
										{
											FrameDerived childFrame = childFrames[iChild];
											frames.Add(childFrame);
										}
									}

									// The target is added only when FrameDerived.Contains(target,
									// pinned frame) holds and the target is neither the pinned
									// frame nor the acting frame.
									if (FrameDerived.Contains(targetFrame, motionGismo.pinnedFrame) && targetFrame!= motionGismo.pinnedFrame &&
										targetFrame!= motionGismo.actingFrame)
									{
										frames.Add(targetFrame);
									}
								}

								foreach (FrameDerived frame in frames)
								{
									result.Add(frame);
								}
							}
						}
						
						// A nailed or half-free target is always keyed, and the search before
						// adding stops it from appearing twice.
						if (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed ||
							operationManager.mainForm.moveBoneControl.HalfFreeChild)
						{
							bool existing = false;
							foreach(FrameDerived frame in result)
							{
								if (frame == targetFrame) 
								{
									existing = true;
									break;
								}
							}
							
							if (!existing)
							{
								result.Add(targetFrame);
							}
						}
					}

					return result;
				}
				
				
				/// <summary>
				/// Applies one IK move to the target frame and marks the operation as changed,
				/// unless the move vector is exactly zero.
				/// </summary>
				private void MoveIKBones(bool usingInput)
				{
					Vector3 vMoved;
					// Typed input uses vMoveInput; otherwise the gizmo turns the cursor's screen
					// movement into a world-space offset.
					if (usingInput)
					{ 
						vMoved= vMoveInput;
					}
					else
					{
						vMoved= motionGismo.OnGismoMove(graphicWindow.cursorClerk.GetCursorMovedScreenVector());
					}

					// A zero move returns before any pose changes, so changed stays as it was.
					if (vMoved == Vector3.Zero) return;

					// Without an extended chain end, the target is solved as a two-bone IK toward
					// its current world position plus the move.
					if (IKEndFrame== null)
					{
						Vector3 vOrgPos = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
						Vector3 vTargetPos = vOrgPos + vMoved;

						// The pose is copied before the stored pose, if any, is restored. If the
						// solve fails, the copy puts the character back where it was before this
						// call.
						Pose poseBackUp = new Pose(targetFrame.character);
						if (pose != null) pose.Restore();

						// Nailed or half-free targets are solved with only the IK frames, by
						// giving a full target matrix. Other targets use the newer solver with a
						// target position only.
						bool useOnlyIKFrames = targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed ||
							operationManager.mainForm.moveBoneControl.HalfFreeChild;

						Character.FindIKFrames((float)graphicWindow.timeScaler.currentScaleNum, targetFrame, 
							operationManager.mainForm.moveBoneControl.HalfFreeChild);

						Character.DefineOriginalIKPlane(targetFrame, useOnlyIKFrames, 
							new ReferenceVector3(vOrgPos), new ReferenceVector3(vTargetPos));

						bool ok;
						if (useOnlyIKFrames)
						{
							// The target's world matrix keeps its orientation and gets the new
							// position in its translation row, so the solve moves the frame
							// without turning it.
							Matrix _origManipulatedFrameMatrix = targetFrame.CombinedTransformationMatrix;
							_origManipulatedFrameMatrix.M41 = vTargetPos.X;
							_origManipulatedFrameMatrix.M42 = vTargetPos.Y;
							_origManipulatedFrameMatrix.M43 = vTargetPos.Z;

							// ikInfo is cleared after each solve, so code that needs it later has
							// to fill it again, as NailFrame does with FindIKFrames.
							ok = Character.SetIKFramesPoses(targetFrame, new ReferenceMatrix(_origManipulatedFrameMatrix), true);
							targetFrame.character.UpdateFrameMatrices();
							targetFrame.ikInfo = null;
						}
						else
						{
							ok = Character.SetIKFramesPoses_New(targetFrame, null, new ReferenceVector3(vTargetPos), true);
							targetFrame.ikInfo = null;
						}

						if (!ok)
						{
							poseBackUp.Restore();
						}
					}
					else if (inverseIKChainFrames == null || inverseIKChainFrames.Count == 0)
					{
						// An extended chain with no inverse part is stepped by
						// MoveExtendedIKChainNormal. An inverse chain goes to
						// MoveExtendedIKChainInversed.
						MoveExtendedIKChainNormal(vMoved);
					}
					else
					{
						MoveExtendedIKChainInversed(vMoved);
					}

					// Each rig frame's local translation is put back to its stored position, so
					// the solve changes rotations and not bone offsets.
					if (masterRigFrame != null)
					{
						masterRigFrame.transformPrev.M41 = masterRigFramePos.X;
						masterRigFrame.transformPrev.M42 = masterRigFramePos.Y;
						masterRigFrame.transformPrev.M43 = masterRigFramePos.Z;
					}
					if (slaveRigFrame != null)
					{
						slaveRigFrame.transformPrev.M41 = slaveRigFramePos.X;
						slaveRigFrame.transformPrev.M42 = slaveRigFramePos.Y;
						slaveRigFrame.transformPrev.M43 = slaveRigFramePos.Z;
					}
					if (fixedRigFrame != null)
					{
						fixedRigFrame.transformPrev.M41 = fixedRigFramePos.X;
						fixedRigFrame.transformPrev.M42 = fixedRigFramePos.Y;
						fixedRigFrame.transformPrev.M43 = fixedRigFramePos.Z;
					}
					if (controlRigFrame != null)
					{
						controlRigFrame.transformPrev.M41 = controlRigFramePos.X;
						controlRigFrame.transformPrev.M42 = controlRigFramePos.Y;
						controlRigFrame.transformPrev.M43 = controlRigFramePos.Z;
					}

					{
						// for restoring and update the model in 3D window!
						targetFrame.character.UpdateFrameMatrices();
					}

					// Set after both the two-bone path and the chain path, including when the
					// two-bone solve failed and the pose was restored.
					changed = true;
				}

				/// <summary>
				/// Moves the target along a straight line toward target + vMoved by rotating the
				/// parents of the chain links a little at each step, with every rotation capped at
				/// PI/20 per step.
				/// </summary>
				private void MoveExtendedIKChainNormal(Vector3 vMoved)
				{
					Vector3 vTargetPos = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix) + vMoved;

					// Recomputes vMoved from the same two points, so it still equals the requested
					// offset.
					vMoved =  vTargetPos - Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);

					Hashtable hashInfo = new Hashtable();

					ArrayList affectedChildFramesTransformBackupList = new ArrayList();

					// Without forceIK, step 0 is skipped, which leaves nine steps. With forceIK
					// all ten steps run.
					int iterateMaximum = 10;
					for (int fixedIterateIndex = 0; fixedIterateIndex < iterateMaximum; fixedIterateIndex++)
					{
						if (iterateMaximum > 1 && fixedIterateIndex == 0 && !forceIK) continue;

						#region Precalcute Entrance
						// The current position is read again at each step, so errors from earlier
						// steps feed into the next step's aim.
						Vector3 picking_pos = Vector3.TransformCoordinate(Vector3.Zero, targetFrame.CombinedTransformationMatrix);
						Vector3 finished_pos;
						if (!forceIK)
						{
							if (iterateMaximum > 1)
							{
								// Each step aims at a fixed waypoint on the original line. With
								// vMoved = (9,0,0) from the origin, step 1 aims at (1,0,0), step 5
								// at (5,0,0), and step 9 at the target.
								finished_pos = vTargetPos - vMoved * 
									((float)(iterateMaximum-1-fixedIterateIndex)/(float)(iterateMaximum-1));
							}
							else
							{
								finished_pos = vTargetPos;
							}
						}
						else
						{
							// With forceIK, each step moves a tenth of vMoved from wherever the
							// target is now, and there is no fixed endpoint.
							finished_pos = picking_pos + vMoved * (1.0f/iterateMaximum);
						}

						Vector3 movement= finished_pos - picking_pos;

						Vector3 vTPW= movement;
						vTPW.Normalize();

						// If the step has no usable direction, for example when the target already
						// sits on the waypoint, normalizing cannot give a unit vector and the
						// whole method returns, skipping the remaining steps.
						if (Math.Abs(1 - vTPW.Length()) > 0.1f) 
						{
							vTPW = Vector3.Zero;
							return;
						}

						Vector3 vSide;
						// The side vector is a cross product with whichever world axis, X or Y, is
						// less aligned with the move direction, so the two vectors are never close
						// to parallel.
						if (Math.Abs(vTPW.X) < Math.Abs(vTPW.Y))
						{
							vSide = Vector3.Cross(new Vector3(1, 0, 0), vTPW);
						}
						else
						{
							vSide = Vector3.Cross(new Vector3(0, 1, 0), vTPW);
						}
						vSide.Normalize();
						Vector3 vOut = Vector3.Cross(vTPW, vSide);

						// Builds an orthonormal frame at the picked position whose Z axis is the
						// move direction. Its inverse maps world points into that frame, where Z
						// measures progress along the move.
						Matrix mWorldOfStick = Matrix.Identity;
						mWorldOfStick.M11 = vSide.X;
						mWorldOfStick.M12 = vSide.Y;
						mWorldOfStick.M13 = vSide.Z;

						mWorldOfStick.M21 = vOut.X;
						mWorldOfStick.M22 = vOut.Y;
						mWorldOfStick.M23 = vOut.Z;

						mWorldOfStick.M31 = vTPW.X;
						mWorldOfStick.M32 = vTPW.Y;
						mWorldOfStick.M33 = vTPW.Z;

						mWorldOfStick.M41 = picking_pos.X;
						mWorldOfStick.M42 = picking_pos.Y;
						mWorldOfStick.M43 = picking_pos.Z;

						Matrix localMatrix2Remove = Matrix.Invert(mWorldOfStick);
						#endregion

						// Compute iterations!!!
						int maxiteration = 1;
						for (int iteratoion = 0; iteratoion < maxiteration; iteratoion++)
						{
							#region Backup!!!
							// Only the target frame is backed up. Its combined matrix is used
							// later to restore its world orientation when it is nailed.
							ArrayList affectedFrames = new ArrayList();
							ArrayList backupTransforms = new ArrayList();
							// insert effected affectedFrames here!!!
							affectedFrames.Add(targetFrame);
							backupTransforms.Add(targetFrame.CombinedTransformationMatrix);
							#endregion

							#region reset initialized for being continued!
							float min_len = 0.0f;
							Vector3 v1 = Vector3.Zero, v2 = Vector3.Zero, v3 = Vector3.Zero;
							float mid_len = 0.0f, max_len = 0.0f, angle_inverse_z = 0.0f;
							int numOfIKFrames = 0;
							int numOfAngles = 0;
							#endregion

							Vector3 frameMoved = movement;

							bool arrivedBottomDeeply = true;
							Vector3 vTarget = frameMoved;
							for (int iIKFrame = 0; iIKFrame < normalIKChainFrames.Count; iIKFrame++)
							{
								FrameDerived parentFrame;
								if (iIKFrame == 0)
								{
									parentFrame = targetFrame;
								}
								else
								{
									parentFrame = (FrameDerived)normalIKChainFrames[iIKFrame - 1];
								}
								// The list of frames to rotate is filled only on the first step
								// that runs (index 1 when stepping), so it holds each chain link's
								// parent in chain order.
								if (iterateMaximum == 1 && fixedIterateIndex == 0 ||
									iterateMaximum > 1 && fixedIterateIndex == 1)
								{
									affectedChildFramesTransformBackupList.Add(parentFrame.parentFrame);
								}
								
								#region Compute Spin Axis for IK
								bool preFrame = false;
								// The first link is the target itself, and each later link is the
								// chain frame before it. frame2 and frame3 are both the link's
								// parent.
								FrameDerived frame1 = parentFrame;
								FrameDerived frame2 = parentFrame.parentFrame;
								FrameDerived frame3 = parentFrame.parentFrame;
								
								float sum;
								// Accumulates, for each link, the rotation response vectors v1–v3
								// in the stick frame, the arm lengths and the inverse-Z angle sum.
								// The lookups below expect hashInfo to hold a
								// FrameRotationAxisInfo for each frame in the list.
								ComputeIKArmRotation(numOfIKFrames, picking_pos, ref vTarget, localMatrix2Remove,
									frame1, frame2, hashInfo, frame3, preFrame, 
									ref arrivedBottomDeeply, ref numOfAngles, ref min_len, 
									ref v1, ref v2, ref v3, ref mid_len, 
									ref max_len, ref angle_inverse_z, out sum
									);

								numOfIKFrames++;
								#endregion
							}

							// rotation adjustment!
							#region
							angle_inverse_z /= numOfAngles;

							// The weights stay at 1 with forceIK; otherwise SolveIKRotationScale
							// chooses them from the vectors' XY parts and absolute Z parts.
							float a1 = 1, a2 = 1, a3 = 1;

							if (!forceIK)
							{
								SolveIKRotationScale(new Vector2(v1.X, v1.Y), new Vector2(v2.X, v2.Y), 
									new Vector2(v3.X, v3.Y), Math.Abs(v1.Z), Math.Abs(v2.Z), Math.Abs(v3.Z), mid_len, max_len, angle_inverse_z, out a1, out a2, out a3);
							}

							// The weighted sum estimates where the target moves in the stick frame
							// per unit of rotation. Its Z part is the progress along the move.
							Vector3 pickedLocalVector = a1*v1 + a2*v2 + a3*v3;

							if (Math.Abs(pickedLocalVector.Z) > 0)
							{
								// The step is skipped when that progress is nearly sideways,
								// meaning |Z| is at most 1% of the XY length.
								if (Math.Abs(pickedLocalVector.Z) / 
									new Vector2(pickedLocalVector.X, pickedLocalVector.Y).Length() > 
									0.01f)
								{
									// Rotation scale equals step length over Z progress. For
									// example, a step of 0.5 with Z = 2 gives 0.25. A negative Z
									// is negated below, so the scale ends up positive.
									float iterateZScaler = frameMoved.Length() / pickedLocalVector.Z;

									#region Swap Back Checking
									if (!float.IsInfinity(iterateZScaler))
									{
										if (pickedLocalVector.Z < 0) iterateZScaler = -iterateZScaler;
										
										// down sacled by maximized angles!!!

										float maxIterationAngle;
										if (forceIK)
										{
											maxIterationAngle = (float)Math.PI/20;
										}
										else
										{
											maxIterationAngle = (float)Math.PI/20;
										}
										

										// Finds the largest absolute rotation that any listed
										// frame would get. Index 0 uses weight a1, index 1 uses
										// a2, and all later frames use a3.
										float distinguishMaxAngle = 0;

										for (int iRestorable = affectedChildFramesTransformBackupList.Count-1; iRestorable > -1; iRestorable--)
										{
											float scaler;
											if (iRestorable == 0) scaler = a1;
											else if (iRestorable == 1) scaler = a2;
											else scaler = a3;
											float val = scaler*iterateZScaler;
											FrameDerived currentFrame= (FrameDerived)affectedChildFramesTransformBackupList[iRestorable];

											if (!forceIK)
											{
												float armLength = ((FrameRotationAxisInfo)hashInfo[currentFrame]).localArmLength;
												float angleEffect = ((FrameRotationAxisInfo)hashInfo[currentFrame]).effectAngle;
												// Without forceIK, each angle is scaled by the
												// frame's local arm length and effect angle from
												// hashInfo.
												val *= armLength * angleEffect;
											}

											if (Math.Abs(val) > distinguishMaxAngle)
											{
												distinguishMaxAngle = Math.Abs(val);
											}
										}

										if (distinguishMaxAngle > maxIterationAngle)
										{
											// Scales every frame's angle down by the same factor.
											// For example, a largest angle of 0.3 against PI/20 ≈
											// 0.157 multiplies the scale by about 0.52.
											iterateZScaler *= (maxIterationAngle / distinguishMaxAngle);
										}

										#region Final Restore

										for (int iRestorable = affectedChildFramesTransformBackupList.Count - 1; iRestorable > -1; iRestorable--)
										{
											float scaler;
											if (iRestorable == 0) scaler = a1;
											else if (iRestorable == 1) scaler = a2;
											else scaler = a3;
											float val = scaler * iterateZScaler;
											FrameDerived currentFrame = (FrameDerived)affectedChildFramesTransformBackupList[iRestorable];
											Vector3 vSpin = ((FrameRotationAxisInfo)hashInfo[currentFrame]).vSpin;

											if (!forceIK)
											{
												float armLength = ((FrameRotationAxisInfo)hashInfo[currentFrame]).localArmLength;
												float angleEffect = ((FrameRotationAxisInfo)hashInfo[currentFrame]).effectAngle;
												val *= armLength * angleEffect;
											}

											if (!forceIK)
											{
												// Without forceIK, the angle is clamped to the range
												// from minus maxMinusAngle to maxPlusAngle. When the
												// chain arrived bottom deeply, its magnitude is also
												// capped by maxPlusAngle on both sides.
												val = Math.Max(-((FrameRotationAxisInfo)hashInfo[currentFrame]).maxMinusAngle, val);
												val = Math.Min(((FrameRotationAxisInfo)hashInfo[currentFrame]).maxPlusAngle, val);

												if (arrivedBottomDeeply)
												{
													val = Math.Sign(val) * Math.Min(((FrameRotationAxisInfo)hashInfo[currentFrame]).maxPlusAngle, Math.Abs(val));
												}

												if (currentFrame.parentFrame != null)
												{
													// A frame whose handedness differs from its parent's
													// turns the other way, so its angle is negated.
													if (currentFrame.isRightHanded != currentFrame.parentFrame.isRightHanded)
													{
														val = -val;
													}
												}
											}

											Matrix mRot = Matrix.RotationAxis(vSpin, val);

											// The rotation is multiplied on the left of the local
											// matrix, so it turns the frame about vSpin before its
											// local transform, and the result is passed through
											// CorrectMatrix.
											Matrix mTest = mRot*currentFrame.transformPrev;
											currentFrame.transformPrev = My3DUtil.CorrectMatrix(mTest, currentFrame.transformPrev);

										}
										#endregion




										// Combined matrices are recomputed so that the target's
										// new world position feeds the next step.
										targetFrame.character.UpdateFrameMatrices();

										// A nailed or half-free target gets its backed-up world
										// matrix and the parent's current combined matrix turned
										// into a new local matrix. Its local translation read just
										// before is then put back, so the target keeps its world
										// orientation while the chain moves.
										if (targetFrame.currentMarkStep != null && targetFrame.currentMarkStep.isNailed ||
											operationManager.mainForm.moveBoneControl.HalfFreeChild)
										{
											for (int i = 0; i < affectedFrames.Count; i++)
											{
												FrameDerived fixFrame = (FrameDerived)affectedFrames[i];
												Matrix fixOrg = (Matrix)backupTransforms[i];
												Vector3 vPos_frameLocalTransformation = new Vector3(fixFrame.TransformMatrixPrev.M41, 
													fixFrame.TransformMatrixPrev.M42, fixFrame.TransformMatrixPrev.M43);
												fixFrame.TransformMatrixPrev = fixOrg;
												fixFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(
													fixFrame, fixOrg, targetFrame.parentFrame.CombinedTransformationMatrix);
												fixFrame.transformPrev.M41 = vPos_frameLocalTransformation.X;
												fixFrame.transformPrev.M42 = vPos_frameLocalTransformation.Y;
												fixFrame.transformPrev.M43 = vPos_frameLocalTransformation.Z;
											}

											targetFrame.character.UpdateFrameMatrices();
										}
									}
									#endregion
								}
							}
							#endregion
						}
					}
				}

			}
		}
	}
}
