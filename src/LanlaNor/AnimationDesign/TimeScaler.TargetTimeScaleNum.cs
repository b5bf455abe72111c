namespace LanlaNor.AnimationDesign
{
    public partial class TimeScaler
    {
        /// <summary>
        /// The time scale reading that rigging writes full keys at (the start, 0); away from it
        /// rigging keeps the frames' local positions.
        /// </summary>
        public int targetTimeScaleNum;
    }
}
