using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        // Pending embree scene changes, filled by the ManageEmbreeInstances_* passes and applied by
        // the UpdateEmbreeInstances_* passes. The *2 lists keep the lists of the previous pass.
        public static ArrayList modelsToAdd_Vertex = new ArrayList(), modelsToDelete_Vertex = new ArrayList(), modelsToHide_Vertex = new ArrayList(), modelsToShow_Vertex = new ArrayList(), modelsToUpdateGeo_Vertex = new ArrayList();
        public static ArrayList modelsToAdd_Edge = new ArrayList(), modelsToDelete_Edge = new ArrayList(), modelsToHide_Edge = new ArrayList(), modelsToShow_Edge = new ArrayList(), modelsToUpdateGeo_Edge = new ArrayList();
        public static ArrayList modelsToAdd_Poly = new ArrayList(), modelsToDelete_Poly = new ArrayList(), modelsToHide_Poly = new ArrayList(), modelsToShow_Poly = new ArrayList(), modelsToUpdateGeo_Poly = new ArrayList(), modelsUpdateTransform_Poly = new ArrayList();
        public static ArrayList modelsToAdd_Vertex2, modelsToDelete_Vertex2, modelsToHide_Vertex2, modelsToShow_Vertex2, modelsToUpdateGeo_Vertex2;
        public static ArrayList modelsToAdd_Edge2, modelsToDelete_Edge2, modelsToHide_Edge2, modelsToShow_Edge2, modelsToUpdateGeo_Edge2;
        public static ArrayList modelsToAdd_Poly2, modelsToDelete_Poly2, modelsToHide_Poly2, modelsToShow_Poly2, modelsToUpdateGeo_Poly2, modelsUpdateTransform_Poly2;

        /// <summary>
        /// Pick allowance and present target the screen-space vertex and edge scenes were last
        /// built for; a change of either forces a rebuild.
        /// </summary>
        static float mouseSelectionAllowance_Vertex = -1f, mouseSelectionAllowance_Edge = -1f;
        static AbstractGraphicWindow.PresentTarget prt_Vertex, prt_Edge;

        /// <summary>Scratch component reused by OptimizePolygons.</summary>
        static Component component_Static;

        // Milliseconds spent in the stages of the last mesh boolean (diagnostics only).
        public static int boolean_TotalTime, boolean_UnitCreateTime, boolean_BuildFaceTime1, boolean_BuildFaceTime2;
        public static int boolean_UnitProcessTime, boolean_UnitProcessTimea, boolean_UnitProcessTimea1;
        public static int boolean_ProjTestTime, boolean_ProjTestTime1, boolean_CutRouteProcessTime, boolean_CutRouteProcessTime1;
        public static int boolean_MeshOpTime, boolean_MeshOpTime1;

        /// <summary>Mesh boolean: join the cut points of every face by full lines (set per call).</summary>
        public static bool BooleanFullConnectionLines;
        /// <summary>Mesh boolean: also connect adjacent cut point holders of a polygon by an extra line.</summary>
        public static bool AddExtraBooleanLine = false;
        /// <summary>Mesh boolean: skip the conflict check when adding edge cuts on a single face.</summary>
        public static bool FindEdgeCutOnSingleFace_NotConflictCheck = false;
        /// <summary>Mesh boolean: optimize the polygons of both parts before cutting.</summary>
        public static bool OptimizeComponentBeforeBooleanOperation = false;

        /// <summary>
        /// Two-edge hard corners of a subdivided mesh get no smoothing, so they stay in place.
        /// </summary>
        public static bool NoSubdCornerSmooth = true;

        /// <summary>
        /// Selects the older subdivision control data computation (UpdateSubdvisionControlData_Original).
        /// </summary>
        public static bool UseOldSubdAlgorithm = false;

        /// <summary>Snap distance of the mesh boolean for a component, from its size.</summary>
        public static float booleanSnapRange(BaseComponent c)
        {
            return My3DUtil.GetSnapRange(c.boundingRadius);
        }

        /// <summary>The larger snap distance of the two components of a boolean.</summary>
        public static float booleanSnapRange_Max(BaseComponent a, BaseComponent b)
        {
            return Math.Max(booleanSnapRange(a), booleanSnapRange(b));
        }

        /// <summary>The smaller snap distance of the two components of a boolean.</summary>
        public static float booleanSnapRange_Min(BaseComponent a, BaseComponent b)
        {
            return Math.Min(booleanSnapRange(a), booleanSnapRange(b));
        }
    }
}
