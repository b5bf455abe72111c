namespace LanlaNor
{
    /// <summary>
    /// random value 
    /// </summary>
    public class ActionRandomValue
    {
        public float theValue;

        /// <summary>
        /// constructor
        /// </summary>
        public ActionRandomValue()
        {
            // Starts at zero until a value is set.
            theValue = 0.0f;
        }
    }
}
