using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A traced brush stroke: the first position and cursor move, the latest ones once the
    /// stroke has moved more than once, and the stroke weight.
    /// </summary>
    public class MouseTracerBrush
    {
        public bool initialized;
        public bool PerformingAction;
        public bool multiMoved;
        public int mouseX;
        public int mouseY;
        public Vector3 cursorMove;
        public int mouseX2;
        public int mouseY2;
        public Vector3 cursorMove2;
        public float strokeWeight;
    }
}
