namespace LanlaNor
{
	/// <summary>
	/// The fresh (flesh) scale a bone action gives one frame: freshScale and freshScaleLength
	/// are copied onto the frame when the action is applied.
	/// </summary>
	public class FrameFreshScaleSet
	{
		public FrameDerived frame;
		public float freshScale = 1f;
		public float freshScaleLength = 1f;

		public FrameFreshScaleSet(FrameDerived frame, float freshScale, float freshScaleLength)
		{
			this.frame = frame;
			this.freshScale = freshScale;
			this.freshScaleLength = freshScaleLength;
		}

		/// <summary>
		/// Writes the scales onto the frame.
		/// </summary>
		public void Apply()
		{
			if (this.frame != null)
			{
				this.frame.freshScale = this.freshScale;
				this.frame.freshScaleLength = this.freshScaleLength;
			}
		}

		public FrameFreshScaleSet Clone()
		{
			return new FrameFreshScaleSet(this.frame, this.freshScale, this.freshScaleLength);
		}

		/// <summary>
		/// Copy for another character: the frame is looked up there by name.
		/// </summary>
		public FrameFreshScaleSet Clone(Character character)
		{
			FrameDerived characterFrame = this.frame != null && character != null ? character.GetFrame(this.frame.Name) : this.frame;
			return new FrameFreshScaleSet(characterFrame, this.freshScale, this.freshScaleLength);
		}
	}
}
