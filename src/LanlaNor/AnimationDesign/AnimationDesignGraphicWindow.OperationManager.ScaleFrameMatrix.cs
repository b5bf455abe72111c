/*
 * Drives a bone-scaling mode. A size factor is written to the Y and Z scale of every selected
 * frame. A length factor is written as the ratio X/Y. Both can come from a track bar or a numeric
 * box. Bar positions map to a factor through a cubic curve around the bar's midpoint. The boxes
 * and a frame's current scale map back to bar positions through a logarithm whose base is the
 * per-step ratio. Each edit updates the character's frame matrices, re-derives the root transform
 * from a pin frame captured when a bar gained focus, refreshes engaged characters and redraws.
 * Keys are created on bar focus loss after a change, on a right-click reset, or when a box commits
 * a change; a second selector groups selected frames under those whose parent is not selected.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Xml.Serialization;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using DF = LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : LanlaNor.BaseGraphicWindow
	{
		/// <summary>
		/// Manager class for all operation
		/// </summary>
		public partial class OperationManager
		{
			//********************** VIEWER CONTROL OPERATION CLASS ***************************************
			#region "VIEWER CONTROL OPERATION CLASS"

			private partial class ScaleFrameMatrix : FramesSelector
			{
				/// <summary>
				/// Pin frame of the selected character, found when a track bar gains focus. It is
				/// null when the character has none or after focus loss; while set, every scale
				/// update re-derives the root transform from it.
				/// </summary>
				private FrameDerived pinFrame = null;
				/// <summary>
				/// The pin frame's matrix combined to base, taken when pinFrame is found; reset to
				/// identity whenever pinFrame is cleared.
				/// </summary>
				private Matrix pinMatrix;
				/// <summary>
				/// Factor reached at the top end of a bar (and its reciprocal at the bottom), read
				/// from graphicWindow.maxCharacterMatrixScale in the constructor.
				/// </summary>
				private float maxScale;
				/// <summary>
				/// Bar positions saved when a bar gains focus and compared on focus loss to decide
				/// on a key. -1 differs from any non-negative bar value, so a loss with no capture
				/// since Begin counts as a change.
				/// </summary>
				private int trackBarSizeValueSave = -1, trackBarLengthValueSave = -1;
				/// <summary>
				/// Exponent of the bar curve: an offset d from the midpoint adds k times d cubed to
				/// the factor.
				/// </summary>
				private float power = 3;
				// step ratio on the exponent side
				private float sizeStepEff;
				/// <summary>
				/// Same ratio for the length bar; it equals sizeStepEff when both bars share one
				/// Maximum.
				/// </summary>
				private float lengthStepEff;
				/// <summary>
				/// Set so that k times (Maximum/2) to the power of power equals maxScale - 1, so a
				/// full offset from the midpoint reaches maxScale. It is computed from the length
				/// bar's Maximum and used by both bars.
				/// </summary>
				private float k;
				private bool trbSizeCaptured = false;
				private bool trbLengthCaptured = false;
				/// <summary>
				/// Box values taken on focus, so focus loss applies only a real change.
				/// </summary>
				private decimal nudSizeValueSave;
				private decimal nudLengthValueSave;
				/// <summary>
				/// Sets help and instruction text and binds the mode's check box and group box.
				/// Subscribes to focus, scroll and mouse events of both bars and both boxes. Then
				/// derives the step ratios, k and the box range (3 decimals, 0.001 to 10 ×
				/// maxScale) from maxScale and the bars' Maximum.
				/// </summary>
				public ScaleFrameMatrix(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager) :
					base(graphicWindow, operationManager) 
				{
					trackBarSizeValueSave = -1;
					trackBarLengthValueSave = -1;

					power = 3.0f;
										
					helpKeyString = "Topics/Animation Design/Key Level Setting/Object Bone Control/ScaleObjectSkin.htm";
					instructionStrings = new string[] {"Click on the desired bone to select/deselect bones. Or double click mouse right button to clear selection. Slide [size/length track bar] to scale bone and skin."};

					controlCheckBox = ((AnimationDesignForm)graphicWindow.mainForm).animationMainControl.cbxBoneSize;
					controlCbxCheckedImgIndex = 9;
					controlCbxUnCheckedImgIndex = 8;
					ControlGroupBox = operationManager.mainForm.animationMainControl.gbxSkinScaling;

					operationManager.mainForm.animationMainControl.
						cbxScaleSkinLengthEnabled.CheckedChanged += 
						new EventHandler(cbxScaleSkinLengthEnabled_CheckedChanged);
					operationManager.mainForm.animationMainControl.trackBarBoneLength.EnabledChanged +=
						new EventHandler(trackBarBoneLength_EnabledChanged);
					

					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.GotFocus +=
							new EventHandler(trackBar_GotFocus);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.GotFocus +=
							new EventHandler(trackBar_GotFocus);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.LostFocus +=
							new EventHandler(trackBar_LostFocus);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.LostFocus +=
							new EventHandler(trackBar_LostFocus);

					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.Scroll +=
							new EventHandler(SizeTrackBar_Scrolled);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.Scroll +=
							new EventHandler(LengthTrackBar_Scrolled);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.MouseDown +=
						new MouseEventHandler(trackBarBoneSizeMouseDown);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.MouseDown +=
						new MouseEventHandler(trackBarBoneLengthMouseDown);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.MouseUp +=
						new MouseEventHandler(trackBarBoneSizeMouseUp);
					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.MouseUp +=
						new MouseEventHandler(trackBarBoneLengthMouseUp);

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.DecimalPlaces = 3;

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.DecimalPlaces = 3;

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.GotFocus += 
							new EventHandler(nudFrameScaleSize_GotFocus);

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.LostFocus +=
							new EventHandler(nudFrameScaleSize_LostFocus);

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.GotFocus +=
							new EventHandler(nudFrameScaleLength_GotFocus);

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.LostFocus +=
							new EventHandler(nudFrameScaleLength_LostFocus);

					maxScale = graphicWindow.maxCharacterMatrixScale;
					// Example with maxScale 4 and Maximum 100: the step is 4^(1/50), about 1.028.
					// Position v maps to step^v / maxScale on the logarithmic side, so 0 gives
					// 0.25, 50 gives 1 and 100 gives 4.
					sizeStepEff = (float)Math.Pow((double)maxScale,
						(1.0f / (((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.Maximum / 2.0f)))
						;
					lengthStepEff = (float)Math.Pow((double)maxScale,
							(1.0f / (((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneLength.Maximum / 2.0f)))
							;
					// With the same numbers k = 3 / 50^3 = 0.000024. Position 100 gives 1 +
					// 0.000024 × 125000 = 4, and position 75 gives 1 + 0.000024 × 15625 = 1.375.
					k = (maxScale - 1.0f) /
						(float)Math.Pow(((double)
								(((AnimationDesignForm)graphicWindow.mainForm).
								animationMainControl.trackBarBoneLength.Maximum / 2.0)),
							(double)power);


					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.nudFrameScaleSize.Minimum = (decimal)(0.001f);
					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Maximum = (decimal)(10.0f * maxScale);

					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.nudFrameScaleLength.Minimum = (decimal)(0.001f);
					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Maximum = (decimal)(10.0f * maxScale);

					return;
				}

				/// <summary>
				/// Saves the size box value so focus loss can tell whether it was edited.
				/// </summary>
				private void nudFrameScaleSize_GotFocus(object sender, EventArgs e)
				{
					nudSizeValueSave = ((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Value; 
				}

				private void nudFrameScaleSize_LostFocus(object sender, EventArgs e)
				{
				 	NumericUpDown nudCurrent = (NumericUpDown)sender; 
					// NumericUpDown holds an inner edit box; while focus is still inside the
					// control, ContainsFocus is true and nothing is applied.
					if(nudCurrent.ContainsFocus){ return; }

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Value = 
							((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Value;

					// The value is read and written back just above, then compared with the saved
					// one within 0.000001; the box shows 3 decimals, so any shown change passes.
					// Example: saved 1.000, typed 1.250, so the bar moves and the frames get 1.25
					// and a key.
					if(Math.Abs(nudSizeValueSave - ((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.nudFrameScaleSize.Value)
						> 0.0000010M)
					{
						float value = (float)((decimal)((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Value);
						// Logarithmic position with lengthStepEff: with maxScale 4 and step
						// 4^(1/50), a value of 2 gives log(8)/log(step) = 75.
						int currentTrackBarValue = ScaleValueToTrackBarValue(value);
						if (currentTrackBarValue != ((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneSize.Value)
						{
							My3DUtil.SetTrackBarValue(currentTrackBarValue,
									operationManager.mainForm.animationMainControl.trackBarBoneSize);
						}

						// Applies the exact typed factor, not one read back from the bar curve,
						// and keys it.
						UpdateCharacterFrameScaleBySettingSize2();
					}
				}
				

				private void nudFrameScaleLength_GotFocus(object sender, EventArgs e)
				{
					nudLengthValueSave = ((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value;
				}

				/// <summary>
				/// Mirror of the size box handler for the length box, ending in the length variant
				/// that keys the change.
				/// </summary>
				private void nudFrameScaleLength_LostFocus(object sender, EventArgs e)
				{
					NumericUpDown nudCurrent = (NumericUpDown)sender;
					if (nudCurrent.ContainsFocus) { return; }

					((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value = 
							((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value;

					if(Math.Abs(nudLengthValueSave - ((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value)
							> 0.0000010M)
					{
						float value = (float)((decimal)((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value);
						// Same rounded logarithmic position as for size.
						int currentTrackBarValue = ScaleValueToTrackBarValue(value);
						if (currentTrackBarValue != ((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneLength.Value)
						{
							My3DUtil.SetTrackBarValue(currentTrackBarValue,
									operationManager.mainForm.animationMainControl.trackBarBoneLength);
						}

						UpdateCharacterFrameScaleBySettingLength2();

					}
				}

				/// <summary>
				/// Enables or disables the length bar, its two labels and its box together from the
				/// check box state.
				/// </summary>
				private void cbxScaleSkinLengthEnabled_CheckedChanged(
					object sender, EventArgs e)
				{
					operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled =
						operationManager.mainForm.animationMainControl.cbxScaleSkinLengthEnabled.Checked;
					operationManager.mainForm.animationMainControl.lblSkinLength.Enabled =
						operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
					operationManager.mainForm.animationMainControl.lblFrameScaleLength.Enabled =
						operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
					operationManager.mainForm.animationMainControl.nudFrameScaleLength.Enabled =
						operationManager.mainForm.animationMainControl.trackBarBoneLength.Enabled;
				}

				

				private void trackBarBoneLength_EnabledChanged(
					object sender, EventArgs e)
				{
					
				}

				/// <summary>
				/// Starts an edit. Takes the selected character's pin frame and its base matrix,
				/// and saves both bar positions. Also called with null arguments after a key is
				/// made, to start a fresh edit from the keyed state. With an empty selection it
				/// does nothing, leaving earlier captures in place.
				/// </summary>
				private void trackBar_GotFocus(
					object sender, EventArgs e)
				{
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						Character character =
							((FrameDerived)
							selectedFrames[0]).character;
						pinFrame = null;
						pinMatrix = Matrix.Identity;
						// pinFrame is cleared first so a character without a pin frame does not
						// keep one from an earlier edit.
						pinFrame = operationManager.FindCurrentEffectivePinFrame(character);
						if (pinFrame != null)
						{
							pinMatrix = DF.FrameDerived.GetFrameCombineToBaseMarix(pinFrame);
						}

						trackBarSizeValueSave =
							((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneSize.Value;
						trackBarLengthValueSave =
							((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneLength.Value;
					}
				}

				/// <summary>
				/// Always drops the pin. Creates a key only once neither bar reports focus, and
				/// only if either bar left its saved position.
				/// </summary>
				private void trackBar_LostFocus(
					object sender, EventArgs e)
				{
					pinFrame = null;
					pinMatrix = Matrix.Identity;
					if (!((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneSize.Focused &&
						!((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneLength.Focused)
					{
						if (((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneSize.Value != trackBarSizeValueSave ||
							((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.trackBarBoneLength.Value != trackBarLengthValueSave
							)
						{
							CreateKey();
						} 
					}
				}

				/// <summary>
				/// With a selection, runs DummyRunToSetPinFrameInfo for the selected character at
				/// the time scaler's current position before creating action keys for the selected
				/// frames.
				/// </summary>
				private void CreateKey()
				{
					if (selectedFrames.Count > 0)
					{
						graphicWindow.DummyRunToSetPinFrameInfo(operationManager.selectedCharacter,
							graphicWindow.timeScaler.currentScaleNum);
						graphicWindow.CreateFramesActionKey(selectedFrames);
					}
				}

				/// <summary>
				/// Scrolling applies the factor live without a key; the key comes on focus loss.
				/// </summary>
				public void SizeTrackBar_Scrolled(object sender, EventArgs e)
				{
					UpdateCharacterFrameScaleBySettingSize(false);
				}

				public void LengthTrackBar_Scrolled(
					object sender, EventArgs e)
				{
					UpdateCharacterFrameScaleBySettingLength(false);
				}

				/// <summary>
				/// Maps the size bar position to a factor, shows it in the label and box, and
				/// writes it to every selected frame. byMouseRightButton makes a change key at
				/// once.
				/// </summary>
				private void UpdateCharacterFrameScaleBySettingSize(bool byMouseRightButton)
				{
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						Character character =
							((FrameDerived)
							selectedFrames[0]).character;
						TrackBar sizeTrackBar = ((AnimationDesignForm)graphicWindow.mainForm).
								animationMainControl.trackBarBoneSize;
						float sizeValue = (float)Math.Pow(sizeStepEff, sizeTrackBar.Value)
							/ maxScale;

						// Maximum/2 is integer division. Below the midpoint the factor is the
						// reciprocal of the value mirrored above it: 25 steps below gives 1/1.375,
						// about 0.727, with the example numbers.
						if (sizeTrackBar.Value < sizeTrackBar.Maximum / 2)
						{
							float powerValue = k *
								(float)Math.Pow((double)(sizeTrackBar.Maximum / 2 - sizeTrackBar.Value),
								(double)power);
							sizeValue = 1.0f / (powerValue + 1.0f);
						}
						else
						{
							float powerValue = k *
								(float)Math.Pow((double)(sizeTrackBar.Value - sizeTrackBar.Maximum / 2),
								(double)power);
							sizeValue = 1.0f + powerValue;
						}

						float targetScale = sizeValue;
						float yzScale = targetScale;
						float zScale = targetScale;

						operationManager.mainForm.animationMainControl.lblFrameScaleSize.Text =
							sizeValue.ToString("f4");
						My3DUtil.SetNudControlValue(sizeValue,
							operationManager.mainForm.animationMainControl.nudFrameScaleSize);

						bool frameScaleChanged = false;
						foreach (FrameDerived frame in selectedFrames)
						{
							Vector3 vScale = frame.vScale;
							// X/Y is the frame's length ratio; multiplying it by the new size
							// keeps that ratio. Example: (2, 1, 1) with size 1.5 becomes (3, 1.5,
							// 1.5). The ratio needs a non-zero Y.
							float xScaleKeep = vScale.X / vScale.Y;
							frame.vScale =
								new Vector3(xScaleKeep * zScale, targetScale, yzScale);

							// A frame counts as changed when any component moves by more than
							// 0.00001; only then can a key be created.
							float tolerance = 0.00001f;
							if ((Math.Abs(frame.vScale.X - vScale.X) > tolerance) ||
								(Math.Abs(frame.vScale.Y - vScale.Y) > tolerance) ||
								(Math.Abs(frame.vScale.Z - vScale.Z) > tolerance)
								)
							{
								frameScaleChanged = true;
							}
						}

						// Matrices are updated first so the pin frame's root-relative matrix
						// reflects the new scales.
						character.UpdateFrameMatrices();

						if (pinFrame != null)
						{
							// With the root's matrix set to inverse(mtxNow) × pinMatrix, the
							// product mtxNow × root equals pinMatrix, the matrix captured at
							// focus. The frames are then updated again with that root.
							Matrix mtxNow = DF.FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
							character.frameRoot.TransformMatrixPrev =
								Matrix.Invert(mtxNow) * pinMatrix;
							character.UpdateFrameMatrices();
						}

						// Characters engaged with the selected one are refreshed before the view
						// is redrawn.
						graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);

						operationManager.graphicWindow.UpdateView();

						if (frameScaleChanged)
						{
							// A right-click reset keys at once and re-captures the pin and bar
							// positions, so the next focus loss does not key the same change
							// again.
							if (byMouseRightButton)
							{
								CreateKey();
								trackBar_GotFocus(null, null);
							}
						}
					}
					return;
				}

				/// <summary>
				/// Same flow for the length bar. The factor sets X to factor × Y and leaves Y and
				/// Z, so the new X/Y equals the factor; (3, 1.5, 1.5) with length 0.5 becomes
				/// (0.75, 1.5, 1.5).
				/// </summary>
				private void UpdateCharacterFrameScaleBySettingLength(bool byMouseRightButton)
				{
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						Character character =
							((FrameDerived)
							selectedFrames[0]).character;
						TrackBar lengthTrackBar = ((AnimationDesignForm)graphicWindow.mainForm).
								animationMainControl.trackBarBoneLength;
						float lengthValue = (float)Math.Pow(lengthStepEff, lengthTrackBar.Value)
							 / maxScale;

						if(lengthTrackBar.Value < lengthTrackBar.Maximum/2)
						{
							float powerValue = k *
								(float)Math.Pow((double)(lengthTrackBar.Maximum / 2 - lengthTrackBar.Value),
								(double)power);
							lengthValue = 1.0f/(powerValue + 1.0f);
						} else
						{
							float powerValue = k *
								(float)Math.Pow((double)(lengthTrackBar.Value - lengthTrackBar.Maximum / 2),
								(double)power);
							lengthValue = 1.0f + powerValue;
						}

						operationManager.mainForm.animationMainControl.lblFrameScaleLength.Text =
							lengthValue.ToString("f4");
						My3DUtil.SetNudControlValue(lengthValue,
							operationManager.mainForm.animationMainControl.nudFrameScaleLength);

						bool frameScaleChanged = false;
						foreach (FrameDerived frame in selectedFrames)
						{
							Vector3 vScale = frame.vScale;
							frame.vScale =
								new Vector3(lengthValue*vScale.Y, vScale.Y, vScale.Z);

							float tolerance = 0.00001f;
							if ((Math.Abs(frame.vScale.X - vScale.X) > tolerance) ||
								(Math.Abs(frame.vScale.Y - vScale.Y) > tolerance) ||
								(Math.Abs(frame.vScale.Z - vScale.Z) > tolerance)
								)
							{
								frameScaleChanged = true;
							}
						}

						character.UpdateFrameMatrices();

						if (pinFrame != null)
						{
							Matrix mtxNow = DF.FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
							character.frameRoot.TransformMatrixPrev =
								Matrix.Invert(mtxNow) * pinMatrix;
							character.UpdateFrameMatrices();
						}

						graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);

						operationManager.graphicWindow.UpdateView();

						if (frameScaleChanged)
						{
							if (byMouseRightButton)
							{
								CreateKey();
								trackBar_GotFocus(null, null);
							}
						}
					}
					return;
				}

				/// <summary>
				/// Box variant of the size update. It takes the factor straight from the box, uses
				/// the same per-frame and pin handling, and always keys a change, since no bar
				/// focus loss follows to do it.
				/// </summary>
				private void UpdateCharacterFrameScaleBySettingSize2()
				{
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						Character character =
							((FrameDerived)
							selectedFrames[0]).character;

						float sizeValue = (float)
							((decimal)((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleSize.Value);

						float targetScale = sizeValue;
						float yzScale = targetScale;
						float zScale = targetScale;


						bool frameScaleChanged = false;
						foreach (FrameDerived frame in selectedFrames)
						{
							Vector3 vScale = frame.vScale;
							// Keeps each frame's X/Y ratio while Y and Z take the box value.
							float xScaleKeep = vScale.X / vScale.Y;
							frame.vScale =
								new Vector3(xScaleKeep * zScale, sizeValue, yzScale);

							float tolerance = 0.00001f;
							if ((Math.Abs(frame.vScale.X - vScale.X) > tolerance) ||
								(Math.Abs(frame.vScale.Y - vScale.Y) > tolerance) ||
								(Math.Abs(frame.vScale.Z - vScale.Z) > tolerance)
								)
							{
								frameScaleChanged = true;
							}
						}

						character.UpdateFrameMatrices();

						if (pinFrame != null)
						{
							Matrix mtxNow = DF.FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
							character.frameRoot.TransformMatrixPrev =
								Matrix.Invert(mtxNow) * pinMatrix;
							character.UpdateFrameMatrices();
						}

						graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);

						operationManager.graphicWindow.UpdateView();

						if (frameScaleChanged)
						{
							CreateKey();
							trackBar_GotFocus(null, null);
						}
					}
					return;
				}

				/// <summary>
				/// Box variant of the length update: X becomes box value × Y, and any change is
				/// keyed at once.
				/// </summary>
				private void UpdateCharacterFrameScaleBySettingLength2()
				{
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						Character character =
							((FrameDerived)
							selectedFrames[0]).character;


						float lengthValue = (float)((decimal)((AnimationDesignForm)graphicWindow.mainForm).
							animationMainControl.nudFrameScaleLength.Value);

						bool frameScaleChanged = false;
						foreach (FrameDerived frame in selectedFrames)
						{
							Vector3 vScale = frame.vScale;
							frame.vScale =
								new Vector3(lengthValue*vScale.Y, vScale.Y, vScale.Z);

							float tolerance = 0.00001f;
							if ((Math.Abs(frame.vScale.X - vScale.X) > tolerance) ||
								(Math.Abs(frame.vScale.Y - vScale.Y) > tolerance) ||
								(Math.Abs(frame.vScale.Z - vScale.Z) > tolerance)
								)
							{
								frameScaleChanged = true;
							}
						}

						character.UpdateFrameMatrices();

						if (pinFrame != null)
						{
							Matrix mtxNow = DF.FrameDerived.GetFrameCombineToRootFrameMarix(pinFrame);
							character.frameRoot.TransformMatrixPrev =
								Matrix.Invert(mtxNow) * pinMatrix;
							character.UpdateFrameMatrices();
						}

						graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);

						operationManager.graphicWindow.UpdateView();

						if (frameScaleChanged)
						{
							CreateKey();
							trackBar_GotFocus(null, null);
						}
					}
					return;
				}

				/// <summary>
				/// A right click focuses the bar, which runs trackBar_GotFocus. It then puts the
				/// bar at the rounded log(maxScale)/log(step), that is Maximum/2, where the curve
				/// gives factor 1, and applies it with an immediate key.
				/// </summary>
				private void trackBarBoneSizeMouseDown(object sender, MouseEventArgs e)
				{
					if (e.Button == MouseButtons.Right)
					{
						((Control)sender).Focus();
						float intPart = (float)Math.Log10(maxScale) / (float)Math.Log10(sizeStepEff);
						// (int)(x + 0.5f) rounds to nearest for non-negative x, so 49.9999 from
						// float error still gives 50.
						int value = (int)(intPart + 0.5f);
						My3DUtil.SetTrackBarValue(value, operationManager.mainForm.animationMainControl.trackBarBoneSize);

						UpdateCharacterFrameScaleBySettingSize(true);
					}
					else if (e.Button == MouseButtons.Left)
					{
						trbSizeCaptured = true;
					}
				}

				/// <summary>
				/// Length counterpart of the right-click reset to factor 1.
				/// </summary>
				private void trackBarBoneLengthMouseDown(object sender, MouseEventArgs e)
				{
					if (e.Button == MouseButtons.Right)
					{
						((Control)sender).Focus();
						float intPart = (float)Math.Log10(maxScale) / (float)Math.Log10(lengthStepEff);
						int value = (int)(intPart + 0.5f);
						My3DUtil.SetTrackBarValue(value, operationManager.mainForm.animationMainControl.trackBarBoneLength);
						UpdateCharacterFrameScaleBySettingLength(true);
					}
					else if (e.Button == MouseButtons.Left)
					{
						trbLengthCaptured = true;
					}
					
				}


				private void trackBarBoneSizeMouseUp(object sender, MouseEventArgs e)
				{
					if(e.Button == MouseButtons.Left)
					{
						trbSizeCaptured  = false;
					}
				}

				private void trackBarBoneLengthMouseUp(object sender, MouseEventArgs e)
				{
					if (e.Button == MouseButtons.Left)
					{
						trbLengthCaptured = false;
					}
				}
				
				/// <summary>
				/// Shows the group box and checked image before base.Begin, enables the size bar
				/// and its label, and resets both saved positions to -1. The length bar stays under
				/// its own check box.
				/// </summary>
				public override void Begin()
				{
					controlGroupBox.Visible = true;
					controlCheckBox.Checked = true;
					controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;
					base.Begin();

					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.Enabled = true;
					operationManager.mainForm.animationMainControl.lblSkinSiz.Enabled = true;

					trackBarSizeValueSave = -1;
					trackBarLengthValueSave = -1;
				}

				/// <summary>
				/// Clears the capture flags, hides the group box, and after base.Exit disables the
				/// size bar and its label.
				/// </summary>
				public override void Exit()
				{
					trbSizeCaptured = false;
					trbLengthCaptured = false;
					controlGroupBox.Visible = false;
					base.Exit();

					((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.Enabled = false;
					operationManager.mainForm.animationMainControl.lblSkinSiz.Enabled = false;

				}

				public override void OnMouseMove(object sender, MouseEventArgs e)
				{
					base.OnMouseMove(sender, e);
				}

				/// <summary>
				/// A left click on a highlighted frame that is still selected after base processing
				/// loads that frame's scale into the controls.
				/// </summary>
				public override void OnMouseDown(object sender, MouseEventArgs e)
				{
					base.OnMouseDown(sender, e);
					if(e.Button == MouseButtons.Left &&
						highlightedFrame != null &&
						IsFrameInSelected(highlightedFrame))
					{
						UpdateTrackBarValueFromFrame(highlightedFrame);
					}
				}

				public override void OnFrameSelected(FrameDerived frame)
				{
					// Frames of a CurveCharacter are ignored before base selection runs, so they
					// are never selected by this mode.
					if(frame != null && frame.character is CurveCharacter)
					{
						return;
					}
					base.OnFrameSelected(frame);
					// Selection can toggle, so the controls are loaded only if the frame ended up
					// selected.
					if (frame != null && IsFrameInSelected(frame))
					{
						UpdateTrackBarValueFromFrame(frame);
					}
				}

				/// <summary>
				/// Rounded logarithmic position for a factor, the inverse of step^v / maxScale.
				/// With the example numbers, factor 1 gives 50, 4 gives 100 and 0.25 gives 0.
				/// </summary>
				private int ScaleValueToTrackBarValue(float scale)
				{
					float intPart = (float)Math.Log10(maxScale * scale) / (float)Math.Log10(lengthStepEff);
					
					return (int)(intPart + 0.5f);
				}

				private float TrackBarValueToScale(TrackBar trb, int trbValue)
				{
					float scaleValue = (float)Math.Pow(sizeStepEff, trb.Value)
						/ maxScale;

					if (trb.Value < trb.Maximum / 2)
					{
						float powerValue = k *
							(float)Math.Pow((double)(trb.Maximum / 2 - trb.Value),
							(double)power);
						scaleValue = 1.0f / (powerValue + 1.0f);
					}
					else
					{
						float powerValue = k *
							(float)Math.Pow((double)(trb.Value - trb.Maximum / 2),
							(double)power);
						scaleValue = 1.0f + powerValue;
					}
					return 1.0f;
				}

				/// <summary>
				/// Loads a frame's scale into the controls: Y as size and X/Y as length, in the
				/// labels (4 decimals), the boxes and the bars. Each bar uses its own step ratio
				/// and is set only when the position differs.
				/// </summary>
				private void UpdateTrackBarValueFromFrame(FrameDerived frame)
				{
					operationManager.mainForm.animationMainControl.lblFrameScaleSize.Text =
						(frame.vScale.Y).ToString("f4");
					My3DUtil.SetNudControlValue(frame.vScale.Y,
						operationManager.mainForm.animationMainControl.nudFrameScaleSize);

					// Example: Y = 2 with maxScale 4 and step 4^(1/50) gives log(8)/log(step) =
					// 75.
					float intPart = (float)Math.Log10(maxScale * frame.vScale.Y) / (float)Math.Log10(sizeStepEff);
					int value = (int)(intPart + 0.5f);
					if (value != ((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneSize.Value)
					{
						My3DUtil.SetTrackBarValue(value,
						operationManager.mainForm.animationMainControl.trackBarBoneSize);
					}

					operationManager.mainForm.animationMainControl.lblFrameScaleLength.Text =
						((frame.vScale.X / frame.vScale.Y)).ToString("f4");
					My3DUtil.SetNudControlValue(frame.vScale.X / frame.vScale.Y,
						operationManager.mainForm.animationMainControl.nudFrameScaleLength);
										
					intPart = (float)Math.Log10(maxScale * frame.vScale.X/frame.vScale.Y) / (float)Math.Log10(lengthStepEff);
					value = (int)(intPart + 0.5f);

					if (value != ((AnimationDesignForm)graphicWindow.mainForm).
						animationMainControl.trackBarBoneLength.Value)
					{
						My3DUtil.SetTrackBarValue(value,
						operationManager.mainForm.animationMainControl.trackBarBoneLength);
					}
					
				}

				/// <summary>
				/// Clears highlight, previous frame and selection when the first selected frame
				/// belongs to the removed character. This mode takes that frame's character as the
				/// whole selection's character.
				/// </summary>
				public override void OnSelectedCharacterRemoved(Character characterToRemove)
				{
					if (selectedFrames != null && selectedFrames.Count > 0 &&
						((FrameDerived)selectedFrames[0]).character == characterToRemove)
					{
						prevSelectedFrame = null;
						highlightedFrame = null;
						selectedFrames.Clear();
					}
				}

				public override void GetHelpString(int instructionIndexCurrent,
					out int instructionIndexNew, out string instructionString)
				{
					// The index is reset to 0 before delegating, so the single instruction string
					// is the one used.
					instructionStringIndex = 0;

					base.GetHelpString(instructionIndexCurrent,
						out instructionIndexNew, out instructionString);
				}
			}

			/// <summary>
			/// Frame selector with its own help topic and instruction text for width and length
			/// editing.
			/// </summary>
			private class ScaleBoneSize : FramesSelector
			{
				public ScaleBoneSize(AnimationDesignGraphicWindow graphicWindow, OperationManager operationManager) :
					base(graphicWindow, operationManager)
				{
					helpKeyString = "Topics/Animation Design/Animation Level Settings/ScaleBone.htm";
					instructionStrings = new string[] {"Click on the desired bone to select/deselect bones. Or double click mouse right button to clear selection. Adjust [width/length numeric control] to scale bone."};
				}

				/// <summary>
				/// Picks each selected frame whose parent is not selected, the top of a selected
				/// branch. FillFrameGroup collects a group from each, and the non-empty groups come
				/// back as an ArrayList of ArrayLists. Returns null with no selection. Example: A,
				/// its child B, and unrelated C give two groups, from A and C.
				/// </summary>
				private ArrayList SortSelectedFrames()
				{
					ArrayList selectedFrameSorted = null;
					if (selectedFrames != null && selectedFrames.Count > 0)
					{
						ArrayList parentFrameNotIncluded = new ArrayList();
						foreach (FrameDerived frm in selectedFrames)
						{
							bool addNew = true;
							// Scans the whole selection for each frame, so n selected frames cost
							// n² comparisons.
							foreach (FrameDerived frmChecked in selectedFrames)
							{
								if (frmChecked == frm.parentFrame)
								{
									addNew = false;
									break;
								}
							}
							if (addNew)
							{
								parentFrameNotIncluded.Add(frm);
							}
						}

						if (parentFrameNotIncluded.Count > 0)
						{
							selectedFrameSorted = new ArrayList();
							foreach (FrameDerived frm in parentFrameNotIncluded)
							{
								ArrayList frames = new ArrayList();
								FillFrameGroup(frm, frames, false);
								if (frames.Count > 0)
								{
									selectedFrameSorted.Add(frames);
								}
							}
						}
					}
					return selectedFrameSorted;
				}
			}
			#endregion
		}
	}
}
