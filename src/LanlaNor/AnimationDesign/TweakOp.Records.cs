using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class TweakOp
    {
        /// <summary>
        /// A painted vertex's start position, the position it is pulled to and the direction.
        /// </summary>
        public class VertexOriginalInfo
        {
            public Vector3 vPos;
            public Vector3 vTargetPos;
            public Vector3 vDir;
        }

        /// <summary>
        /// Per component, the vertices touched by one brush stroke with their start positions and
        /// weights, kept for the length of the stroke.
        /// </summary>
        public class ComponentVertexPositionRecord
        {
            public ArrayList vertices = new ArrayList();
            public ArrayList vertexPositions = new ArrayList();
            public Hashtable vertexOriginalInfoTable = new Hashtable();
            public ArrayList insidePaintCircleVerts;
            public ArrayList localContainedVerts;
            public ArrayList relatedpaintWeights;
            public bool moveContentsInitialized;
        }
    }
}
