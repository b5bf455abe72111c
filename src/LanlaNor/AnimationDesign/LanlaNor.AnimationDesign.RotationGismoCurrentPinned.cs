/*
 * Extends the frame rotation gismo so a turn can hold a pinned frame in place and spread to linked
 * bones. Cursor moves and RotateX/Y/Z both reach a private RotateAxis, which turns frames by an
 * increment from their current TransformMatrixPrev. Without a root-affected pin, the selected
 * frame turns and PassCascadeRotationDownward hands scaled angles to its child bones. With one,
 * PassCascadeRotationUpward collects the chain above targetFrame, the chain is turned from its top
 * down, and the character's root is then solved to restore the pinned frame's placement.
 * affectedFrames lists the frames changed by the last call.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class RotationGismoCurrentPinned : RotationGismoCurrent
	{
		public ArrayList affectedFrames = new ArrayList();

		public FrameDerived pinnedFrame;

		public bool isFrameRootAffected;

		public bool isMovingPinnedFrame;

		/// <summary>
		/// When set, cascaded turns spin about each frame's pivotPos instead of its plain unit
		/// axis.
		/// </summary>
		public bool rotateOnStaticAxis;

		public bool allowCascade;

		public override Vector2 NewCursorMovedVector
		{
			set
			{
				float angleDelta = Vector2.Dot(selectedArrowDir, value) / gismoScreenSize * (float)Math.PI;
				rotatedAngle += angleDelta;
				float appliedAngle;
				if (angleSnapValue == 0f)
				{
					// With snap off, the raw step is applied, since RotateAxis turns the current
					// matrix rather than a stored start.
					appliedAngle = angleDelta;
				}
				else
				{
					// With snap on, only whole snap steps are applied. With snap 0.5,
					// lastScaleReading 1 and rotatedAngle 0.8, f = 1.6 and the reading is int(2.1)
					// = 2, so 0.5 is applied and 2 is stored. Moves that leave the reading
					// unchanged apply 0.
					float snapSteps = rotatedAngle / angleSnapValue;
					int stepReading = (int)(snapSteps + (float)Math.Sign(snapSteps) * 0.5f);
					int stepChange = stepReading - lastScaleReading;
					if (Math.Abs(stepChange) > 0)
					{
						lastScaleReading = stepReading;
						appliedAngle = (float)stepChange * angleSnapValue;
					}
					else
					{
						appliedAngle = 0f;
					}
				}
				// When the pinned frame holds still and the root moves instead, the turn is
				// negated.
				if (pinnedFrame != null && isFrameRootAffected && !isMovingPinnedFrame)
				{
					appliedAngle = 0f - appliedAngle;
				}
				RotateAxis(selectedAxisIndex, appliedAngle);
			}
		}

		public RotationGismoCurrentPinned(BaseGraphicWindow graphicWindow)
			: base(graphicWindow)
		{
		}

		public void RotateX(float angle)
		{
			// oldMatrix is re-read from actingFrame first, since RotateAxis uses it to map the
			// axis; selectedFrame must also be set. X and Z turns are skipped for a
			// TerrainCharacter, while Y is allowed.
			if (actingFrame != null && !(selectedFrame.character is TerrainCharacter))
			{
				oldMatrix = actingFrame.TransformMatrixPrev;
				RotateAxis(0, angle);
			}
		}

		public void RotateY(float angle)
		{
			if (actingFrame != null)
			{
				oldMatrix = actingFrame.TransformMatrixPrev;
				RotateAxis(1, angle);
			}
		}

		public void RotateZ(float angle)
		{
			if (actingFrame != null && !(selectedFrame.character is TerrainCharacter))
			{
				oldMatrix = actingFrame.TransformMatrixPrev;
				RotateAxis(2, angle);
			}
		}

		private void RotateAxis(int axisIndex, float angle)
		{
			Matrix a = Matrix.Identity;
			if (pinnedFrame != null && isFrameRootAffected)
			{
				// This is captured before any frame moves, so it holds the pinned placement that
				// the root is later solved to restore.
				a = FrameDerived.GetFrameCombineToBaseMarix(pinnedFrame);
			}
			Vector3 vector = new Vector3(1f, 0f, 0f);
			// In local style the spin axis is the plain unit axis. Any other style maps it through
			// the base matrix and then by the inverse of targetFrame's combined transform into
			// that frame's space.
			switch (gismoOrientStyle)
			{
			case GismoOrientStyle.local:
				switch (axisIndex)
				{
				case 0:
					vector = new Vector3(1f, 0f, 0f);
					break;
				case 1:
					vector = new Vector3(0f, 1f, 0f);
					break;
				case 2:
					vector = new Vector3(0f, 0f, 1f);
					break;
				}
				break;
			default:
			{
				switch (axisIndex)
				{
				case 0:
					vector = new Vector3(1f, 0f, 0f);
					break;
				case 1:
					vector = new Vector3(0f, 1f, 0f);
					break;
				case 2:
					vector = new Vector3(0f, 0f, 1f);
					break;
				}
				vector = Vector3.TransformNormal(vector, matrix * Matrix.Invert(targetFrame.CombinedTransformationMatrix));
				break;
			}
			}
			affectedFrames.Clear();
			Vector3 worldAxis = new Vector3(1f, 0f, 0f);
			switch (axisIndex)
			{
			case 0:
				worldAxis = new Vector3(1f, 0f, 0f);
				break;
			case 1:
				worldAxis = new Vector3(0f, 1f, 0f);
				break;
			case 2:
				worldAxis = new Vector3(0f, 0f, 1f);
				break;
			}
			// worldAxis is actingFrame's chosen axis in world space. Every frame of the character
			// gets that direction in its own local space as pivotPos.
			worldAxis = Vector3.TransformNormal(worldAxis, actingFrame.CombinedTransformationMatrix);
			foreach (FrameDerived frameDerived in actingFrame.character.allFrames)
			{
				frameDerived.pivotPos = Vector3.TransformNormal(worldAxis, Matrix.Invert(frameDerived.CombinedTransformationMatrix));
			}
			if (pinnedFrame != null && isFrameRootAffected)
			{
				if (!isMovingPinnedFrame)
				{
					affectedFrames.Clear();
					affectedFrames.Add(actingFrame);
					// Expresses the axis relative to actingFrame's start matrix.
					vector = Vector3.TransformNormal(vector, Matrix.Invert(oldMatrix));
					if (selectedFrame.isRightHanded != actingFrame.isRightHanded)
					{
						angle = 0f - angle;
					}
					actingFrame.TransformMatrixPrev = GetRotatedMatrix(actingFrame.parentFrame, actingFrame, actingFrame.TransformMatrixPrev, vector, angle);
					// Starting at targetFrame, this collects the frames the turn climbs through
					// and divides angle by each follow rate, so angle ends as the turn for the
					// topmost frame collected.
					PassCascadeRotationUpward(targetFrame, axisIndex, ref angle, affectedFrames);
					// The list holds actingFrame followed by the upward chain, so more than one
					// entry means targetFrame was not null, and the last entry is the top of the
					// chain.
					if (affectedFrames.Count > 1)
					{
						FrameDerived frameDerived2 = (FrameDerived)affectedFrames[affectedFrames.Count - 1];
						int num = 1;
						if (frameDerived2.isRightHanded != actingFrame.isRightHanded)
						{
							num *= -1;
						}
						// The top frame turns about its pivotPos or the plain unit axis,
						// pre-multiplied onto its current matrix. The sign is flipped when its
						// handedness differs from actingFrame's.
						Matrix transformationMatrix = ((!rotateOnStaticAxis) ? (Matrix.RotationAxis(new Vector3((axisIndex == 0) ? 1f : 0f, (axisIndex == 1) ? 1f : 0f, (axisIndex == 2) ? 1f : 0f), (float)num * angle) * frameDerived2.TransformMatrixPrev) : (Matrix.RotationAxis(frameDerived2.pivotPos, (float)num * angle) * frameDerived2.TransformMatrixPrev));
						// Passes that turn back down through the children and stops at
						// actingFrame, which was already turned above.
						PassCascadeRotationDownward(frameDerived2, transformationMatrix, axisIndex, angle, affectedFrames, actingFrame);
					}
					// Sets the root so that pinnedFrame's to-root matrix times the new root matrix
					// equals a, the pinned placement taken before the turn.
					Matrix frameCombineToRootFrameMarix = FrameDerived.GetFrameCombineToRootFrameMarix(pinnedFrame);
					pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(frameCombineToRootFrameMarix) * a;
				}
				else
				{
					// When the pinned frame moves, the root is rebuilt so that this product
					// becomes a turned about the axis; a null parent means no handedness flip.
					affectedFrames.Add(actingFrame);
					Matrix frameCombineToRootFrameMarix2 = FrameDerived.GetFrameCombineToRootFrameMarix(pinnedFrame);
					pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(frameCombineToRootFrameMarix2) * GetRotatedMatrix(null, pinnedFrame, a, vector, angle);
				}
			}
			else
			{
				// Without a root-affected pin, the selected frame turns in place and the turn
				// spreads to its children with no stop frame.
				PassCascadeRotationDownward(selectedFrame, GetRotatedMatrix(selectedFrame.parentFrame, selectedFrame, selectedFrame.TransformMatrixPrev, vector, angle), axisIndex, angle, affectedFrames, null);
			}
		}

		private void PassCascadeRotationUpward(FrameDerived frame, int axisIndex, ref float angle, ArrayList frames)
		{
			if (frame == null)
			{
				return;
			}
			// The frame is recorded before the cascade check, so with cascade off only targetFrame
			// is collected.
			frames.Add(frame);
			if (!allowCascade || !(frame.parentFrame != null))
			{
				return;
			}
			Vector3 followParentRotateRate = frame.designPurposeProperties.followParentRotateRate;
			switch (axisIndex)
			{
			case 0:
				if (followParentRotateRate.X != 0f && !frame.isCascadStopBone)
				{
					// For example, angle 0.3 at rate 0.5 becomes 0.6 for the parent, and 0.6 × 0.5
					// = 0.3 matches the downward scaling. A zero rate or a cascade-stop bone ends
					// the climb here.
					angle /= followParentRotateRate.X;
					PassCascadeRotationUpward(frame.parentFrame, axisIndex, ref angle, frames);
				}
				break;
			case 1:
				if (followParentRotateRate.Y != 0f && !frame.isCascadStopBone)
				{
					angle /= followParentRotateRate.Y;
					PassCascadeRotationUpward(frame.parentFrame, axisIndex, ref angle, frames);
				}
				break;
			case 2:
				if (followParentRotateRate.Z != 0f && !frame.isCascadStopBone)
				{
					angle /= followParentRotateRate.Z;
					PassCascadeRotationUpward(frame.parentFrame, axisIndex, ref angle, frames);
				}
				break;
			}
		}

		private void PassCascadeRotationDownward(FrameDerived frame, Matrix transformationMatrix, int axisIndex, float angle, ArrayList frames, FrameDerived stopFrame)
		{
			if (frame == null)
			{
				return;
			}
			frames.Add(frame);
			// This sets the frame's matrix and records the frame, then visits its direct child
			// bones unless cascade is off or the frame is stopFrame.
			frame.TransformMatrixPrev = transformationMatrix;
			if (!allowCascade || frame == stopFrame)
			{
				return;
			}
			foreach (FrameDerived item in FrameDerived.FindDirectChildBoneFrames(frame, true))
			{
				Vector3 followParentRotateRate = item.designPurposeProperties.followParentRotateRate;
				// stopFrame is skipped because it was turned directly.
				if (item == stopFrame)
				{
					continue;
				}
				float followAngle = 0f;
				bool follows = false;
				int turnSign = 1;
				// With a root-affected pin, a child for which FrameDerived.Contains(item,
				// pinnedFrame) is false turns the opposite way. A handedness mismatch with
				// actingFrame flips the sign again.
				if (pinnedFrame != null && isFrameRootAffected)
				{
					turnSign *= (FrameDerived.Contains(item, pinnedFrame) ? 1 : (-1));
				}
				if (item.isRightHanded != actingFrame.isRightHanded)
				{
					turnSign *= -1;
				}
				Vector3 desiredAxis = new Vector3(1f, 0f, 0f);
				float signedFollowAngle = 0f;
				switch (axisIndex)
				{
				case 0:
					// A child follows at its rate for this axis unless that rate is zero or it is
					// a cascade-stop bone. For example, 0.4 at rate 0.5 gives 0.2, and a
					// grandchild at rate 0.5 then gets 0.1.
					if (followParentRotateRate.X != 0f && !item.isCascadStopBone)
					{
						follows = true;
						followAngle = angle * followParentRotateRate.X;
						if (rotateOnStaticAxis)
						{
							desiredAxis = item.pivotPos;
						}
						else
						{
							desiredAxis = new Vector3(1f, 0f, 0f);
						}
					}
					break;
				case 1:
					if (followParentRotateRate.Y != 0f && !item.isCascadStopBone)
					{
						follows = true;
						followAngle = angle * followParentRotateRate.Y;
						if (rotateOnStaticAxis)
						{
							desiredAxis = item.pivotPos;
						}
						else
						{
							desiredAxis = new Vector3(0f, 1f, 0f);
						}
					}
					break;
				case 2:
					if (followParentRotateRate.Z != 0f && !item.isCascadStopBone)
					{
						follows = true;
						followAngle = angle * followParentRotateRate.Z;
						if (rotateOnStaticAxis)
						{
							desiredAxis = item.pivotPos;
						}
						else
						{
							desiredAxis = new Vector3(0f, 0f, 1f);
						}
					}
					break;
				}
				// Only the turn applied to item is signed. The unsigned followAngle is passed on,
				// so the sign is worked out again at each level against actingFrame instead of
				// building up.
				signedFollowAngle = (float)turnSign * followAngle;
				if (follows)
				{
					PassCascadeRotationDownward(item, GetRotatedMatrix(frame, item, item.TransformMatrixPrev, desiredAxis, signedFollowAngle), axisIndex, followAngle, frames, stopFrame);
				}
			}
		}
	}
}
