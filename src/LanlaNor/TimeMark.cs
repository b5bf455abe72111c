namespace LanlaNor
{
	/// <summary>
	/// A mark on the sound time line: at timePosition (in time scale readings) the recorded
	/// sound was switched on or off.
	/// </summary>
	public class TimeMark
	{
		public float timePosition;
		public bool on;

		public TimeMark(float timePosition, bool on)
		{
			this.timePosition = timePosition;
			this.on = on;
		}

		public TimeMark Clone()
		{
			return new TimeMark(this.timePosition, this.on);
		}
	}
}
