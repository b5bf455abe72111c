using SlimDX;

namespace LanlaNor
{
	/// <summary>
	/// A time at which a frame is pinned: the pinned key and its combined-to-base matrix, and
	/// the matrix carrying the previous pin into this pin's frame.
	/// </summary>
	public class PinFrameStep : BasicStep
	{
		public FrameActionStep frameActionStep;
		public Matrix currentPinFrameCombineToBaseMatrix = Matrix.Identity;
		public Matrix prevPinFrameCombineToBaseMatrix = Matrix.Identity;

		public PinFrameStep()
		{
		}

		public override BasicStep Clone()
		{
			PinFrameStep step = new PinFrameStep();
			step.parent = this.parent;
			step.timeScaleReading = this.timeScaleReading;
			step.frameActionStep = this.frameActionStep;
			step.currentPinFrameCombineToBaseMatrix = this.currentPinFrameCombineToBaseMatrix;
			step.prevPinFrameCombineToBaseMatrix = this.prevPinFrameCombineToBaseMatrix;

			return step;
		}
	}
}
