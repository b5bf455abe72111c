namespace LanlaNor
{
	/// <summary>
	/// A run of position steps that form one free fall: from startStepNo to endStepNo, with the
	/// highest point of the jump at highestStepNo. The numbers are indices into
	/// PositionAction.steps.
	/// </summary>
	public class FreeFallGroup
	{
		public int startStepNo = -1;
		public int endStepNo = -1;
		public int highestStepNo = -1;

		public FreeFallGroup()
		{
		}

		public FreeFallGroup Clone()
		{
			FreeFallGroup group = new FreeFallGroup();
			group.startStepNo = this.startStepNo;
			group.endStepNo = this.endStepNo;
			group.highestStepNo = this.highestStepNo;

			return group;
		}
	}
}
