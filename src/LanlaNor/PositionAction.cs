/*
 * Holds a bone action's time-ordered steps and re-anchors them in world space. Step lookups assume
 * the steps are sorted by timeScaleReading; SortStepsByTime ensures that and also flags where the
 * set of binding frames changes. The adjustment methods compute a target position-frame matrix
 * with GetPositionFrameDesiredMatrix. They then move every step's static base matrix, horizontal
 * speed and attach-frame matrix by the change from an old frame to a new one. That change is
 * either rebuilt from the snapshot taken by SetStepStaticFixedBaseMatrix or applied on top of the
 * current values. Translations and transforms applied directly are gathered in offSetMatrix, which
 * RestoreStepStaticBaseMatrixFromFixed resets to identity.
 */
using System;
using System.Collections;
using SlimDX;

namespace LanlaNor
{
	public class PositionAction : BaseStepContainer
	{
		/// <summary>
		/// Returns the matrix the position frame should start from. Both inputs first have their
		/// three axis rows normalized to strip scale, and the start matrix is passed by ref, so the
		/// caller's copy is normalized too. Without horizontal-style adjusting, the normalized
		/// current matrix is returned. Otherwise the start matrix is turned about the up axis by
		/// the angle between the main direction as seen by each frame, with Y dropped. When asked,
		/// it is first moved to the current translation. Only the heading changes, and the start
		/// frame's tilt is kept.
		/// </summary>
		public static Matrix GetPositionFrameDesiredMatrix(BoneAction boneAction, Matrix currentPositionFrameMat, 
			ref Matrix positionFrameStartMat, bool lineupToCurrentPosition, bool checkSecondDirection)
		{
			Vector3 xv = new Vector3(currentPositionFrameMat.M11, currentPositionFrameMat.M12, currentPositionFrameMat.M13);
			Vector3 yv = new Vector3(currentPositionFrameMat.M21, currentPositionFrameMat.M22, currentPositionFrameMat.M23);
			Vector3 zv = new Vector3(currentPositionFrameMat.M31, currentPositionFrameMat.M32, currentPositionFrameMat.M33);
			xv.Normalize();
			yv.Normalize();
			zv.Normalize();
			currentPositionFrameMat.M11 = xv.X;
			currentPositionFrameMat.M12 = xv.Y;
			currentPositionFrameMat.M13 = xv.Z;
			currentPositionFrameMat.M21 = yv.X;
			currentPositionFrameMat.M22 = yv.Y;
			currentPositionFrameMat.M23 = yv.Z;
			currentPositionFrameMat.M31 = zv.X;
			currentPositionFrameMat.M32 = zv.Y;
			currentPositionFrameMat.M33 = zv.Z;
			xv = new Vector3(positionFrameStartMat.M11, positionFrameStartMat.M12, positionFrameStartMat.M13);
			yv = new Vector3(positionFrameStartMat.M21, positionFrameStartMat.M22, positionFrameStartMat.M23);
			zv = new Vector3(positionFrameStartMat.M31, positionFrameStartMat.M32, positionFrameStartMat.M33);
			xv.Normalize();
			yv.Normalize();
			zv.Normalize();
			positionFrameStartMat.M11 = xv.X;
			positionFrameStartMat.M12 = xv.Y;
			positionFrameStartMat.M13 = xv.Z;
			positionFrameStartMat.M21 = yv.X;
			positionFrameStartMat.M22 = yv.Y;
			positionFrameStartMat.M23 = yv.Z;
			positionFrameStartMat.M31 = zv.X;
			positionFrameStartMat.M32 = zv.Y;
			positionFrameStartMat.M33 = zv.Z;

			Matrix desiredStartingMatrix;

			if (!boneAction.isHorizontalStylePositionFrameAdjusting)
			{
				desiredStartingMatrix = currentPositionFrameMat;
			}
			else
			{
				Matrix baseMat = positionFrameStartMat;
				if (lineupToCurrentPosition)
				{
					baseMat.M41 = currentPositionFrameMat.M41;
					baseMat.M42 = currentPositionFrameMat.M42;
					baseMat.M43 = currentPositionFrameMat.M43;
				}

				// Zeroing Y projects both directions onto the ground plane, so the angle measured
				// around (0,1,0) is a pure turn about the vertical.
				Vector3 currentMainDirection = Vector3.TransformNormal(boneAction.positionFrameDirectionMain,
					currentPositionFrameMat);
				currentMainDirection.Y = 0;
				Vector3 stepMainDirection = Vector3.TransformNormal(boneAction.positionFrameDirectionMain,
					positionFrameStartMat);
				stepMainDirection.Y = 0;
				float rotatedAngle = My3DUtil.GetAngleBetweenTwoVectors(stepMainDirection, currentMainDirection, new Vector3(0, 1, 0));

				desiredStartingMatrix = My3DUtil.GetRotatedMatrix(baseMat, new Vector3(0, 1, 0), false, rotatedAngle);

				// The main direction alone can also match with the frame facing backwards. If the
				// rotated second direction points away from the current one (negative dot
				// product), the rotation is redone with an extra half turn of PI.
				if (checkSecondDirection)
				{
					Vector3 rotatedSecondDirection = Vector3.TransformNormal(boneAction.positionFrameDirectionSecond,
						desiredStartingMatrix);
					Vector3 currentSecondDirection = Vector3.TransformNormal(boneAction.positionFrameDirectionSecond,
						currentPositionFrameMat);
					float cosSecondDirection = Vector3.Dot(rotatedSecondDirection, currentSecondDirection);
					if (cosSecondDirection < 0)
					{
						desiredStartingMatrix = My3DUtil.GetRotatedMatrix(baseMat, new Vector3(0, 1, 0), false,
							rotatedAngle + (float)Math.PI);
					}
				}
			}

			return desiredStartingMatrix;
		}

		public Matrix OffSetMatrix { get { return offSetMatrix;} }

		/// <summary>
		/// Integer keys map to StepPosition values; Clone copies each value into a new table.
		/// </summary>
		public Hashtable stepPositionHashtable = new Hashtable();

		public ArrayList freeFallGroups = new ArrayList();

		public PositionAction(BoneAction boneAction)
		{
			this.boneAction = boneAction;
		}

		/// <summary>
		/// Builds a copy owned by the given bone action. Free-fall groups, step positions and steps
		/// are cloned rather than shared, and each step is cloned with the new PositionAction as
		/// its owner. The step-position table is copied inside the step loop, so a source with no
		/// steps leaves the clone with its own empty table.
		/// </summary>
		public PositionAction Clone(BoneAction boneAction)
		{
			PositionAction positionAction = new PositionAction(boneAction);
			positionAction.canMoveFirstStep = this.canMoveFirstStep;
			positionAction.offSetMatrix = this.offSetMatrix;
			foreach (FreeFallGroup freeFallGroup in this.freeFallGroups)
			{
				positionAction.freeFallGroups.Add(freeFallGroup.Clone());
			}
			foreach (BoneActionStep step in this.steps)
			{
				if (this.stepPositionHashtable != null)
				{
					Hashtable hashtable = new Hashtable();
					foreach (int key in this.stepPositionHashtable.Keys)
					{
						StepPosition stepPosition = (StepPosition)this.stepPositionHashtable[key];
						StepPosition stepPosition2 = stepPosition.Clone();
						hashtable.Add(key, stepPosition2);
					}
					positionAction.stepPositionHashtable = hashtable;
				}
				positionAction.steps.Add(step.Clone(positionAction));
			}
			return positionAction;
		}

		/// <summary>
		/// Finds the last step whose timeScaleReading is at or before the given reading, relying on
		/// the steps being sorted ascending. For readings 0, 1.5 and 3 and a reading of 2, step
		/// index 1 is returned. A reading before the first step leaves null and -1.
		/// </summary>
		public void GetCurrentStep(float timeScaleReading, out BoneActionStep currentStep, out int currentStepSquenceNo)
		{
			currentStep = null;
			currentStepSquenceNo = -1;
			for (int i = 0; i < this.steps.Count; i++)
			{
				BoneActionStep step = (BoneActionStep)this.steps[i];
				if (step.timeScaleReading > timeScaleReading)
					break;
				currentStepSquenceNo = i;
				currentStep = step;
			}
		}

		/// <summary>
		/// The next step is reported only when a current step exists and is not the last one;
		/// otherwise it stays null with index -1.
		/// </summary>
		public void GetCurrentAndNextSteps(float timeScaleReading, out BoneActionStep currentStep, out int currentStepSquenceNo,
			out BoneActionStep nextStep, out int nextStepSquenceNo)
		{
			currentStep = null;
			currentStepSquenceNo = -1;
			nextStep = null;
			nextStepSquenceNo = -1;
			GetCurrentStep(timeScaleReading, out currentStep, out currentStepSquenceNo);
			if (currentStep != null && currentStepSquenceNo < this.steps.Count - 1)
			{
				nextStepSquenceNo = currentStepSquenceNo + 1;
				nextStep = (BoneActionStep)this.steps[nextStepSquenceNo];
			}
		}

		/// <summary>
		/// The previous step is left null with -1 when the current step is the first one or no
		/// current step was found.
		/// </summary>
		public void GetPrevAndCurrentAndNextSteps(float timeScaleReading, out BoneActionStep prevStep, out int prevStepSquenceNo, 
			out BoneActionStep currentStep, out int currentStepSquenceNo, out BoneActionStep nextStep, out int nextStepSquenceNo)
		{			
			prevStep = null;
			prevStepSquenceNo = -1;
			currentStep = null;
			currentStepSquenceNo = -1;
			nextStep = null;
			nextStepSquenceNo = -1;
			GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentStepSquenceNo, out nextStep, out nextStepSquenceNo);
			if (currentStep != null && currentStepSquenceNo > 0)
			{
				prevStepSquenceNo = currentStepSquenceNo - 1;
				prevStep = (BoneActionStep)this.steps[prevStepSquenceNo];
			}
		}

		/// <summary>
		/// Sorting comes before the binding marks because each step is compared with its neighbour
		/// in sorted order. The first step is always marked as a binding change. Afterwards the
		/// owning bone action re-sorts its own timing.
		/// </summary>
		public override void SortStepsByTime()
		{
			this.steps.Sort(new BasicStep.StepSortClass());		

			for (int i = 0; i < this.steps.Count; i++)
			{
				BoneActionStep currentStep = (BoneActionStep)this.steps[i];
				if (i == 0)
				{
					currentStep.bindingChanged = true;
				}
				else
				{
					BoneActionStep prevStep = (BoneActionStep)this.steps[i - 1];
					currentStep.bindingChanged = IsBindingChanged(currentStep, prevStep);
				}
			}

			if (boneAction != null)
				boneAction.SortTime();
		}

		/// <summary>
		/// Two steps differ in binding when their counts of non-null binding frames differ.
		/// Otherwise every bound frame of step1 must relate to some bound frame of step2 by
		/// FrameDerived.Contains, in either direction and regardless of slot. For example, step1
		/// bound in slot 0 and step2 bound in slot 2 to a related frame counts as unchanged.
		/// </summary>
		private bool IsBindingChanged(BoneActionStep step1, BoneActionStep step2)
		{
			FrameDerived[] bindingFrame1 = new FrameDerived[3] { 
				step1.firstBindingStartFrame, step1.secondBindingStartFrame, step1.thirdBindingStartFrame};
			FrameDerived[] bindingFrame2 = new FrameDerived[3] {
				step2.firstBindingStartFrame, step2.secondBindingStartFrame, step2.thirdBindingStartFrame};

			int boundCount1 = 0, boundCount2 = 0;
			for (int i = 0; i < 3; i++)
			{
				if (bindingFrame1[i] != null)
					boundCount1++;
				if (bindingFrame2[i] != null)
					boundCount2++;
			}
			if (boundCount1 != boundCount2)
				return true;

			for (int i = 0; i < 3; i++)
			{
				if (bindingFrame1[i] != null)
				{
					bool hasNoMatchAtAll = false;
					for (int j = 0; j < 3; j++)
					{
						if (bindingFrame2[j] != null)
						{
							if (FrameDerived.Contains(bindingFrame1[i], bindingFrame2[j]) || FrameDerived.Contains(bindingFrame2[j], bindingFrame1[i]))
							{
								hasNoMatchAtAll = true;
								break;
							}
						}
					}
					if (!hasNoMatchAtAll)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies the snapshot taken by SetStepStaticFixedBaseMatrix back into each step's live
		/// base matrix, horizontal speed and attach-frame matrix, and clears the gathered offset. A
		/// new ReferenceMatrix is made, so the live value and the snapshot are separate objects.
		/// </summary>
		public void RestoreStepStaticBaseMatrixFromFixed()
		{
			foreach (BoneActionStep step in this.steps)
			{
				step.BaseMatrixStatic = step.baseMatrixStaticFixed;
				step.speedH = step.speedHStaticFixed;
				step.attachFrameCombinedMatrix = step.attachFrameCombinedMatrixStaticFixed != null ? 
					new ReferenceMatrix(step.attachFrameCombinedMatrixStaticFixed.matrix) : null;
			}
			offSetMatrix = Matrix.Identity;
		}

		/// <summary>
		/// Snapshots each step's live values into the fixed fields. TransformStepBaseMatrix reads
		/// them when starting an animation, and RestoreStepStaticBaseMatrixFromFixed copies them
		/// back.
		/// </summary>
		public void SetStepStaticFixedBaseMatrix()
		{
			foreach (BoneActionStep step in this.steps)
			{
				step.baseMatrixStaticFixed = step.baseMatrixStatic;
				step.speedHStaticFixed = step.speedH;
				step.attachFrameCombinedMatrixStaticFixed = step.attachFrameCombinedMatrix != null ?
					new ReferenceMatrix(step.attachFrameCombinedMatrix.matrix) : null;
			}			
		}

		/// <summary>
		/// Moves the steps of this action and of the listed bone actions by the change from oldMat
		/// to newMat. With SlimDX row vectors, a point p placed under oldMat maps to p *
		/// Invert(oldMat) * newMat, so it keeps its relative spot in the new frame. The own bone
		/// action is appended to the passed list when absent, which alters the caller's list. Steps
		/// attached to a frame keep their base matrix; only their attach-frame matrix moves.
		/// </summary>
		private void TransformStepBaseMatrix(ArrayList boneActions, Matrix oldMat, Matrix newMat, bool isForAnimationStarting)
		{
			if (boneActions == null)
				boneActions = new ArrayList();
			bool selfContain = false;
			foreach (BoneAction calBoneAction in boneActions)
			{
				if (calBoneAction.positionAction == this)
					selfContain = true;
			}
			if (!selfContain)
				boneActions.Add(boneAction);  // add the own bone action

			Matrix mediaMat = Matrix.Invert(oldMat) * newMat;
			foreach (BoneAction calBoneAction in boneActions)
			{
				// The character's previous binding frame positions are moved by the same change as
				// the steps.
				calBoneAction.character.firstBindingFramePrevPos = Vector3.TransformCoordinate(
					calBoneAction.character.firstBindingFramePrevPos, mediaMat);
				calBoneAction.character.secondBindingFramePrevPos = Vector3.TransformCoordinate(
					calBoneAction.character.secondBindingFramePrevPos, mediaMat);
				calBoneAction.character.thirdBindingFramePrevPos = Vector3.TransformCoordinate(
					calBoneAction.character.thirdBindingFramePrevPos, mediaMat);

				foreach (BoneActionStep step in calBoneAction.positionAction.steps)
				{
					// When starting an animation, new values are computed from the fixed snapshot,
					// so repeated calls replace earlier moves instead of compounding them.
					// Otherwise the change is applied on top of the current values.
					if (isForAnimationStarting)
					{
						if (step.frameAttachTo == null)
						{
							step.BaseMatrixStatic = step.baseMatrixStaticFixed * mediaMat;
							step.speedH = Vector3.TransformNormal(step.speedHStaticFixed, mediaMat);
						}
						if (step.attachFrameCombinedMatrix != null && step.attachFrameCombinedMatrixStaticFixed != null)
						{
							step.attachFrameCombinedMatrix = new ReferenceMatrix(step.attachFrameCombinedMatrixStaticFixed.matrix * mediaMat);
						}
					}
					else
					{
						if (step.frameAttachTo == null)
						{
							step.BaseMatrixStatic = step.baseMatrixStatic * mediaMat;
							step.speedH = Vector3.TransformNormal(step.speedH, mediaMat);
						}
						if (step.attachFrameCombinedMatrix != null)
						{
							step.attachFrameCombinedMatrix = new ReferenceMatrix(step.attachFrameCombinedMatrix.matrix * mediaMat);
						}
					}
				}
			}
		}

		/// <summary>
		/// Re-anchors the steps so the first step starts where the character's position frame is
		/// now. The old frame is the first-step combined matrix after normalization. The new frame
		/// is the desired matrix, lined up to the current translation and heading. The blend
		/// frame's matrix is used instead when the character is being animation-blended.
		/// </summary>
		public void AdjustActionStepBaseMatrixByCharacterCurrentPosAsFirstStepPos(ArrayList boneActions, 
			bool restoreToDesignedGroundHeight, bool isForAnimationBlendingCharacter)
		{
			if (this.steps.Count > 0)
			{
				Matrix currentMat;
				if(isForAnimationBlendingCharacter)
					currentMat = this.boneAction.positionFrame.animationBlendFrame.CombinedTransformationMatrix;
				else
					currentMat = this.boneAction.positionFrame.CombinedTransformationMatrix;
				Matrix startMat = this.boneAction.positionFrameFirstStepCombineMatrix;
				Matrix desiredMat = GetPositionFrameDesiredMatrix(this.boneAction, currentMat, ref startMat, true, true);
				// Height is reset so the frame sits positionFrameFirstStepToGroundHeight above the
				// ground below it. With ground 2, desired Y 5 and designed height 1, currentHeight
				// is 3, so Y becomes 5 + (1 - 3) = 3.
				if (restoreToDesignedGroundHeight || boneAction.hasBindingSteps)
				{
					Vector3 currentPos = new Vector3(desiredMat.M41, desiredMat.M42, desiredMat.M43);
					float groundHeight = this.boneAction.character.graphicWindow.GroundHeightField(currentPos).height;
					float currentHeight = desiredMat.M42 - groundHeight;
					desiredMat.M42 += (this.boneAction.positionFrameFirstStepToGroundHeight - currentHeight);
				}
				TransformStepBaseMatrix(boneActions, startMat, desiredMat, true);
			}
		}

		/// <summary>
		/// Re-anchors the steps relative to a given previous position-frame matrix and applies the
		/// change on top of the current step values. Frame matrices are refreshed first, so
		/// CombinedTransformationMatrix reflects the present pose.
		/// </summary>
		public void AdjustActionStepBaseMatrixFromCharacterCurrentPosition(ArrayList boneActions, Matrix positionFramePrevMat,
			bool restoreToDesignedGroundHeight)
		{
			if (this.steps.Count > 0)
			{
				this.boneAction.character.UpdateFrameMatrices();
				Matrix currentMat = this.boneAction.positionFrame.CombinedTransformationMatrix;
				Matrix desiredMat = GetPositionFrameDesiredMatrix(this.boneAction, currentMat, ref positionFramePrevMat, true, true);
				if (restoreToDesignedGroundHeight || boneAction.hasBindingSteps)
				{
					desiredMat.M42 = this.boneAction.character.posFrameCombinMatBeforeBlending.M42;
				}
				TransformStepBaseMatrix(boneActions, positionFramePrevMat, desiredMat, false);
			}
		}

		/// <summary>
		/// Scales step positions, gravity and both speeds by one factor so the motion keeps its
		/// shape at a new size; a scale of 2 doubles each distance and speed. Base matrices are not
		/// scaled.
		/// </summary>
		public void ScaleStepPhisicalSize(float scale)
		{
			foreach (BoneActionStep step in this.steps)
			{
				Vector3 position = step.Position;
				position = position * scale;
				step.Position = position;

				Vector3 positionStatic = step.PositionStatic;
				positionStatic = positionStatic * scale;
				step.PositionStatic = positionStatic;

				step.gravity = step.gravity * scale;
				step.speedH = step.speedH * scale;
				step.speedV = step.speedV * scale;
			}
		}

		/// <summary>
		/// Shifts the base translation of unattached steps by vMoved and moves attach-frame
		/// matrices by the same translation. The translation is also recorded in offSetMatrix.
		/// </summary>
		public void TranslationStepBaseMatrix(Vector3 vMoved)
		{
			Matrix mat = Matrix.Translation(vMoved);
			foreach (BoneActionStep step in this.steps)
			{
				if (step.frameAttachTo == null)
				{
					step.baseMatrixStatic.M41 += vMoved.X;
					step.baseMatrixStatic.M42 += vMoved.Y;
					step.baseMatrixStatic.M43 += vMoved.Z;
				}

				step.speedH = Vector3.TransformNormal(step.speedH, mat);

				if (step.attachFrameCombinedMatrix != null)
				{
					float old = step.attachFrameCombinedMatrix.matrix.M42;
					step.attachFrameCombinedMatrix = new ReferenceMatrix(step.attachFrameCombinedMatrix.matrix * mat);
					// When the attached-to character's own bone action has binding steps, the
					// attach-frame height is put back, so only X and Z shift.
					if (step.frameAttachTo != null && step.frameAttachTo.character.boneAction != null &&
						step.frameAttachTo.character.boneAction.hasBindingSteps)
					{
						step.attachFrameCombinedMatrix.matrix.M42 = old;
					}
				}
			}
			offSetMatrix *= mat;
		}

		/// <summary>
		/// Applies any transform to every step and, if asked, to the character's previous binding
		/// frame positions, then folds it into offSetMatrix.
		/// </summary>
		public void TransformActionStepBaseMatrix(Matrix mediaMat, bool transformBindingInfoToo)
		{
			if (transformBindingInfoToo)
			{
				this.boneAction.character.firstBindingFramePrevPos = Vector3.TransformCoordinate(
					this.boneAction.character.firstBindingFramePrevPos, mediaMat);
				this.boneAction.character.secondBindingFramePrevPos = Vector3.TransformCoordinate(
					this.boneAction.character.secondBindingFramePrevPos, mediaMat);
				this.boneAction.character.thirdBindingFramePrevPos = Vector3.TransformCoordinate(
					this.boneAction.character.thirdBindingFramePrevPos, mediaMat);
			}

			foreach (BoneActionStep step in this.steps)
			{
				if (step.frameAttachTo == null)
				{
					float oldValue = step.baseMatrixStatic.M42;
					step.BaseMatrixStatic = step.baseMatrixStatic * mediaMat;
					// With binding steps, only the height component of the base matrix is restored
					// to its old value after the transform.
					if(boneAction.hasBindingSteps)
						step.baseMatrixStatic.M42 = oldValue;
				}

				step.speedH = Vector3.TransformNormal(step.speedH, mediaMat);

				if (step.attachFrameCombinedMatrix != null)
				{
					float old = step.attachFrameCombinedMatrix.matrix.M42;
					step.attachFrameCombinedMatrix = new ReferenceMatrix(step.attachFrameCombinedMatrix.matrix * mediaMat);
					if(step.frameAttachTo != null && step.frameAttachTo.character.boneAction != null &&
						step.frameAttachTo.character.boneAction.hasBindingSteps)
					{
						step.attachFrameCombinedMatrix.matrix.M42 = old;
					}
				}
			}
			offSetMatrix *= mediaMat;
		}

		/// <summary>
		/// Product of every transform applied through TranslationStepBaseMatrix and
		/// TransformActionStepBaseMatrix since the last restore; it starts at identity and is reset
		/// to identity.
		/// </summary>
		private Matrix offSetMatrix = Matrix.Identity;

		/// <summary>
		/// Pairs a base matrix with a root matrix and is stored by integer key in
		/// stepPositionHashtable. Clone copies the two SlimDX Matrix struct values, so the copy
		/// does not share them.
		/// </summary>
		public class StepPosition
		{
			public Matrix baseMatrix;
			public Matrix rootMatrix;

			public StepPosition(Matrix baseMatrix, Matrix rootMatrix)
			{
				this.baseMatrix = baseMatrix;
				this.rootMatrix = rootMatrix;
			}

			public StepPosition Clone()
			{
				Matrix bm = this.baseMatrix, rm = this.rootMatrix;
				StepPosition sp = new StepPosition(bm, rm);
				return sp;
			}
		}
	}
}
