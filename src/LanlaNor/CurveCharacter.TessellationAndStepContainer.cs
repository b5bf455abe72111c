namespace LanlaNor
{
    public partial class CurveCharacter : Character, ICurveHolder
    {
        /// <summary>
        /// Resamples every segment of the curve with the current sample count. Segments refreshed
        /// in update mode keep their old count, so after inserting points they can differ.
        /// </summary>
        public static void NatruralizeSegTessellationCount(CurveCharacter curveCharacter, int curveIndex)
        {
            Curve curve = curveCharacter.GetCurve(curveIndex);
            if (curve != null && curve.segments != null)
            {
                curve.ComputeSegmentLength(curveCharacter.lineList);
            }
        }

        public partial class CurveVertexAction
        {
            /// <summary>
            /// The step container the action belongs to. A curve vertex action holds its own
            /// steps, so it is its own container (and carries the boneAction).
            /// </summary>
            public BaseStepContainer parent
            {
                get { return this; }
            }
        }
    }
}
