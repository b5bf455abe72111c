/*
 * Drives a three-axis rotation gismo bound to one selected animation frame. Update takes the
 * frame, an orientation style, a camera flag and an optional reference matrix, builds the gismo's
 * placement matrix from the frame's combined transform, and hands it to the base Update. When
 * acting starts, the IsActing setter stores actingFrame's TransformMatrixPrev as oldMatrix. Each
 * cursor move then adds to rotatedAngle, and RotateAxis rebuilds selectedFrame's
 * TransformMatrixPrev from that stored start, so a drag is measured from where it began rather
 * than step by step. Drawing, hit testing and rendering are skipped while no frame is selected.
 */
using System;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class RotationGismoCurrent : BaseRotationGismo
	{
		public FrameDerived selectedFrame;

		public FrameDerived selectedFramePrev;

		public FrameDerived targetFrame;

		public FrameDerived actingFrame;

		protected bool isRotatingBodyInWorldSpace;

		/// <summary>
		/// Stored by Update; a subclass reads it to pick how the spin axis is mapped.
		/// </summary>
		public GismoOrientStyle gismoOrientStyle;

		/// <summary>
		/// Last X axis used by the Between style while acting. A zero vector gives a zero dot
		/// product, so the first Between update after a reset never flips.
		/// </summary>
		private Vector3 vXSave = Vector3.Zero;

		public override bool IsActing
		{
			get
			{
				return base.IsActing;
			}
			set
			{
				// Only a real change of state clears vXSave; setting the same value again keeps
				// it.
				if (isActing != value)
				{
					vXSave = Vector3.Zero;
				}
				base.IsActing = value;
				if (value)
				{
					selectedPtIndex = selectedPtIndexTemp;
					rotatedAngle = 0f;
					DrawImage();
					// This is the start matrix that every later RotateAxis call turns from, so
					// actingFrame must be set before acting is switched on.
					oldMatrix = actingFrame.TransformMatrixPrev;
				}
				else
				{
					selectedAxisIndex = -1;
				}
			}
		}

		public override Vector2 NewCursorMovedVector
		{
			set
			{
				// Only the part of the drag along the selected arrow counts. A drag of one
				// gismoScreenSize along it adds PI radians, so half that size adds PI/2.
				float dragAlongArrow = Vector2.Dot(selectedArrowDir, value);
				rotatedAngle += dragAlongArrow / gismoScreenSize * (float)Math.PI;
				float angle;
				if (angleSnapValue == 0f)
				{
					angle = rotatedAngle;
				}
				else
				{
					// Rounds the running angle to the nearest multiple of the snap, with halves
					// going away from zero. With snap 0.5, rotatedAngle 0.7 gives f = 1.4 and
					// int(1.9) = 1, so the angle is 0.5; rotatedAngle -0.8 gives int(-2.1) = -2,
					// so the angle is -1.0.
					float f = rotatedAngle / angleSnapValue;
					angle = (int)(f + (float)Math.Sign(f) * 0.5f) * angleSnapValue;
				}
				// The total angle is passed, not the step, because RotateAxis always starts from
				// oldMatrix.
				RotateAxis(selectedAxisIndex, angle);
			}
		}

		public RotationGismoCurrent(BaseGraphicWindow graphicWindow)
			: base(graphicWindow)
		{
		}

		/// <summary>
		/// Under SlimDX's row-vector convention, pre-multiplying applies the turn about the frame's
		/// own local axis. An index outside 0..2 leaves the identity, which puts the frame back to
		/// oldMatrix.
		/// </summary>
		private void RotateAxis(int axisIndex, float angle)
		{
			Matrix a = Matrix.Identity;
			switch (axisIndex)
			{
			case 0:
				a = Matrix.RotationX(angle);
				break;
			case 1:
				a = Matrix.RotationY(angle);
				break;
			case 2:
				a = Matrix.RotationZ(angle);
				break;
			}
			selectedFrame.TransformMatrixPrev = a * oldMatrix;
		}

		public void Update(FrameDerived frame, GismoOrientStyle gismoOrientStyle, bool isViewFromSetCamera, ReferenceMatrix refMat)
		{
			Update(frame, isRotatingBodyInWorldSpace: false, gismoOrientStyle, isViewFromSetCamera, refMat);
		}

		public void Update(FrameDerived frame, bool isRotatingBodyInWorldSpace, GismoOrientStyle gismoOrientStyle, bool isViewFromSetCamera, ReferenceMatrix refMat)
		{
			// While canUpdate is false, the gismo keeps its last frame and placement.
			if (!canUpdate)
			{
				return;
			}
			// Switching to another frame drops the angle gathered on the previous one.
			if (selectedFrame != frame)
			{
				rotatedAngle = 0f;
			}
			// Clearing the selection also ends any drag and asks the previous frame's character to
			// select nothing.
			if (frame == null)
			{
				IsActing = false;
				if (selectedFrame != null)
				{
					selectedFrame.character.SelectFrame(null, null);
				}
			}
			selectedFrame = frame;
			if (selectedFrame == null)
			{
				return;
			}
			Matrix combinedTransformationMatrix = frame.CombinedTransformationMatrix;
			this.isRotatingBodyInWorldSpace = isRotatingBodyInWorldSpace;
			this.gismoOrientStyle = gismoOrientStyle;
			// In these two modes the orientation style is not applied. The body-in-world flag
			// replaces the rotation, the camera flag replaces the position, and both may apply
			// together.
			if (isRotatingBodyInWorldSpace || isViewFromSetCamera)
			{
				if (isRotatingBodyInWorldSpace)
				{
					Vector3 vector = new Vector3(0f, 1f, 0f);
					// Keeps only the frame's yaw. Crossing its X row with world up gives the new Z
					// axis, and crossing up with that gives the new X, so Y stays world up and the
					// translation row is untouched.
					Vector3 right = Vector3.Cross(new Vector3(combinedTransformationMatrix.M11, combinedTransformationMatrix.M12, combinedTransformationMatrix.M13), vector);
					if (right != Vector3.Zero)
					{
						right.Normalize();
						Vector3 right2 = Vector3.Cross(vector, right);
						combinedTransformationMatrix.M11 = right2.X;
						combinedTransformationMatrix.M12 = right2.Y;
						combinedTransformationMatrix.M13 = right2.Z;
						combinedTransformationMatrix.M21 = vector.X;
						combinedTransformationMatrix.M22 = vector.Y;
						combinedTransformationMatrix.M23 = vector.Z;
						combinedTransformationMatrix.M31 = right.X;
						combinedTransformationMatrix.M32 = right.Y;
						combinedTransformationMatrix.M33 = right.Z;
					}
					else
					{
						combinedTransformationMatrix.M11 = 1f;
						combinedTransformationMatrix.M12 = 0f;
						combinedTransformationMatrix.M13 = 0f;
						combinedTransformationMatrix.M21 = 0f;
						combinedTransformationMatrix.M22 = 1f;
						combinedTransformationMatrix.M23 = 0f;
						combinedTransformationMatrix.M31 = 0f;
						combinedTransformationMatrix.M32 = 0f;
						combinedTransformationMatrix.M33 = 1f;
					}
				}
				if (isViewFromSetCamera)
				{
					Vector3 lookAtPt = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
					lookAtPt.Normalize();
					// Puts the gismo on the view ray at ten near-plane distances in front of the
					// eye; a near plane of 0.1 puts it 1 unit ahead.
					Vector3 handlePosition = graphicWindow.vEyePt + 10f * graphicWindow.nearViewPlanePos * lookAtPt;
					combinedTransformationMatrix.M41 = handlePosition.X;
					combinedTransformationMatrix.M42 = handlePosition.Y;
					combinedTransformationMatrix.M43 = handlePosition.Z;
				}
			}
			else if (gismoOrientStyle == GismoOrientStyle.world)
			{
				Matrix matrix = combinedTransformationMatrix;
				combinedTransformationMatrix = Matrix.Identity;
				combinedTransformationMatrix.M41 = matrix.M41;
				combinedTransformationMatrix.M42 = matrix.M42;
				combinedTransformationMatrix.M43 = matrix.M43;
			}
			else if (gismoOrientStyle == GismoOrientStyle.Between)
			{
				Vector3 upAxis = new Vector3(0f, 1f, 0f);
				Vector3 zAxis = Vector3.Cross(new Vector3(combinedTransformationMatrix.M11, combinedTransformationMatrix.M12, combinedTransformationMatrix.M13), upAxis);
				if (zAxis != Vector3.Zero)
				{
					zAxis.Normalize();
					Vector3 xAxis = Vector3.Cross(upAxis, zAxis);
					// Negating both X and Z is a half turn about Y, so the basis keeps its
					// handedness while staying on the same side as the last X used in this drag.
					if (Vector3.Dot(xAxis, vXSave) < 0f)
					{
						xAxis = -xAxis;
						zAxis = -zAxis;
					}
					combinedTransformationMatrix.M11 = xAxis.X;
					combinedTransformationMatrix.M12 = xAxis.Y;
					combinedTransformationMatrix.M13 = xAxis.Z;
					combinedTransformationMatrix.M21 = upAxis.X;
					combinedTransformationMatrix.M22 = upAxis.Y;
					combinedTransformationMatrix.M23 = upAxis.Z;
					combinedTransformationMatrix.M31 = zAxis.X;
					combinedTransformationMatrix.M32 = zAxis.Y;
					combinedTransformationMatrix.M33 = zAxis.Z;
					// vXSave changes only while acting, so the flip check follows the drag in
					// progress.
					if (isActing)
					{
						vXSave = xAxis;
					}
				}
				else
				{
					Matrix translationSource = combinedTransformationMatrix;
					combinedTransformationMatrix = Matrix.Identity;
					combinedTransformationMatrix.M41 = translationSource.M41;
					combinedTransformationMatrix.M42 = translationSource.M42;
					combinedTransformationMatrix.M43 = translationSource.M43;
				}
			}
			// A reference matrix replaces the first three rows, which hold the rotation, and keeps
			// the position row built above. Local style reaches this point with the frame's matrix
			// unchanged.
			if (refMat != null)
			{
				combinedTransformationMatrix.M11 = refMat.matrix.M11;
				combinedTransformationMatrix.M12 = refMat.matrix.M12;
				combinedTransformationMatrix.M13 = refMat.matrix.M13;
				combinedTransformationMatrix.M14 = refMat.matrix.M14;
				combinedTransformationMatrix.M21 = refMat.matrix.M21;
				combinedTransformationMatrix.M22 = refMat.matrix.M22;
				combinedTransformationMatrix.M23 = refMat.matrix.M23;
				combinedTransformationMatrix.M24 = refMat.matrix.M24;
				combinedTransformationMatrix.M31 = refMat.matrix.M31;
				combinedTransformationMatrix.M32 = refMat.matrix.M32;
				combinedTransformationMatrix.M33 = refMat.matrix.M33;
				combinedTransformationMatrix.M34 = refMat.matrix.M34;
			}
			Update(combinedTransformationMatrix);
		}

		protected override void DrawImage()
		{
			if (selectedFrame == null)
			{
				return;
			}
			base.DrawImage();
		}

		public override void FindSelectedAxisToRotate(int screenX, int screenY, bool isUMOn, params int[] disabledAxis)
		{
			if (selectedFrame == null)
			{
				return;
			}
			base.FindSelectedAxisToRotate(screenX, screenY, isUMOn, disabledAxis);
		}

		public override void Render()
		{
			if (selectedFrame != null)
			{
				base.Render();
			}
		}

		/// <summary>
		/// Negates the angle when parentFrame and frame differ in handedness, with no negation for
		/// a null parent. It then delegates with preMultiplied set, spinning about vSpinInlocal.
		/// </summary>
		protected Matrix GetRotatedMatrix(FrameDerived parentFrame, FrameDerived frame, Matrix currentMat, Vector3 vSpinInlocal, float angle)
		{
			if (parentFrame != null && parentFrame.isRightHanded != frame.isRightHanded)
			{
				angle = 0f - angle;
			}
			return LanlaNor.My3DUtil.GetRotatedMatrix(currentMat, vSpinInlocal, preMultiplied: true, angle);
		}
	}
}
