/*
 * Drives a three-axis rotation gismo that turns a BoneSwingArrow instead of an animation frame.
 * Activate must run first: it starts acting and stores the start matrix. Each later rotation then
 * rebuilds the arrow's matrix from that start about one of its local axes. Update places the gismo
 * at the arrow's matrix times its parent matrix, and Dispose disposes the arrow before the base.
 */
using System;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public class RotationGismoSwingArrow : BaseRotationGismo
	{
		private BoneSwingArrow boneSwingArrow;

		public override bool IsActing
		{
			get
			{
				return base.IsActing;
			}
			set
			{
				base.IsActing = value;
				if (!value)
				{
					selectedAxisIndex = -1;
				}
			}
		}

		public override Vector2 NewCursorMovedVector
		{
			set
			{
				// The drag along the arrow is gathered and snapped as in the frame gismo. The
				// total is passed because RotateAxis always starts from oldMatrix.
				float angleDelta = Vector2.Dot(selectedArrowDir, value) / gismoScreenSize * (float)Math.PI;
				rotatedAngle += angleDelta;
				float angle;
				if (angleSnapValue == 0f)
				{
					angle = rotatedAngle;
				}
				else
				{
					float f = rotatedAngle / angleSnapValue;
					angle = (int)(f + (float)Math.Sign(f) * 0.5f) * angleSnapValue;
				}
				RotateAxis(selectedAxisIndex, angle);
			}
		}

		public RotationGismoSwingArrow(BaseGraphicWindow graphicWindow, BoneSwingArrow boneSwingArrow)
			: base(graphicWindow)
		{
			this.boneSwingArrow = boneSwingArrow;
		}

		public void RotateX(float angle)
		{
			RotateAxis(0, angle);
		}

		public void RotateY(float angle)
		{
			RotateAxis(1, angle);
		}

		public void RotateZ(float angle)
		{
			RotateAxis(2, angle);
		}

		/// <summary>
		/// An axis index outside 0..2 falls back to the X axis.
		/// </summary>
		private void RotateAxis(int axisIndex, float angle)
		{
			Vector3 vSpinInlocal = new Vector3(1f, 0f, 0f);
			switch (axisIndex)
			{
			case 0:
				vSpinInlocal = new Vector3(1f, 0f, 0f);
				break;
			case 1:
				vSpinInlocal = new Vector3(0f, 1f, 0f);
				break;
			case 2:
				vSpinInlocal = new Vector3(0f, 0f, 1f);
				break;
			}
			boneSwingArrow.matrix = LanlaNor.My3DUtil.GetRotatedMatrix(oldMatrix, vSpinInlocal, preMultiplied: true, angle);
		}

		public void Activate(Matrix startMat)
		{
			ResetTransformationStartData();
			IsActing = true;
			selectedPtIndex = selectedPtIndexTemp;
			rotatedAngle = 0f;
			DrawImage();
			// oldMatrix must hold the start pose before any drag or RotateX/Y/Z call, since each
			// one turns from it.
			oldMatrix = startMat;
		}

		public void Update()
		{
			Update(boneSwingArrow.matrix * boneSwingArrow.ParentMatrix);
		}

		protected override void DrawImage()
		{
			base.DrawImage();
		}

		public override void FindSelectedAxisToRotate(int screenX, int screenY, bool isUMOn, params int[] disabledAxis)
		{
			base.FindSelectedAxisToRotate(screenX, screenY, isUMOn, disabledAxis);
		}

		public override void Render()
		{
			base.Render();
		}

		public override void Dispose()
		{
			boneSwingArrow.Dispose();
			base.Dispose();
		}
	}
}
