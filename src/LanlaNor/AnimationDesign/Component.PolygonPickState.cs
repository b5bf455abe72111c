using System.Collections;
using System.Drawing;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        /// <summary>
        /// State shared by the parallel polygon pick passes: the component tested (abz), its cull
        /// and facing tables, the cursor and its ray, and the lists the hits are collected in.
        /// </summary>
        private sealed class gv
        {
            public Component abz;
            public bool[] ar_PolygonCullInfos;
            public BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos;
            public BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos;
            public bool ignoreCulling;
            public bool isFineDetection;
            public bool checkEdge;
            public PointF pt;
            public Region regionScr;
            public Vector3 projPt;
            public Vector3 projDir;
            public Vector3 vEyePt;
            public Vector3 vEyeDir;
            public ArrayList interceptedPolys = new ArrayList();
            public ArrayList surroundingEdges = new ArrayList();
        }

        private sealed partial class gw
        {
            /// <summary>The pick state of the instance component being tested.</summary>
            public gv aca;
            /// <summary>The holder of the instance's source, whose face cull mode applies.</summary>
            public BaseCharacterHolder sourceCharacter;
            /// <summary>Maps hit points on the source polygons into the instance's space.</summary>
            public Matrix mat2;
        }
    }
}
