using System;

namespace EmbreeSample
{
    /// <summary>
    /// The filter context for the picking ray being traced on this thread; null when no screen
    /// limits apply.
    /// </summary>
    public static class EdgePointFilterState
    {
        [ThreadStatic]
        public static FilterContext Current;
    }
}
