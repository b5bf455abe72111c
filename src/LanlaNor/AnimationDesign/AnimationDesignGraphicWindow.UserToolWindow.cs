namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>The modeling tool lists of the shortcut tool manager (each an ArrayList of tools).</summary>
        public System.Collections.ArrayList ArExecutableModelingTools
        {
            get
            {
                if (modelDesigner == null || modelDesigner.shortCutToolManager == null) return new System.Collections.ArrayList();
                return modelDesigner.shortCutToolManager.ArExecutableTools;
            }
        }

        /// <summary>The radial menus, as one tool list.</summary>
        public System.Collections.ArrayList RadialMenuTools
        {
            get
            {
                System.Collections.ArrayList radialMenus = new System.Collections.ArrayList();
                if (modelDesigner != null && modelDesigner.radialMenuManager != null)
                    modelDesigner.radialMenuManager.RetrieveRadialMenus(radialMenus, false);
                return radialMenus;
            }
        }

        /// <summary>
        /// The modeling mode as the user tool windows count it: 0 spline vertex, 1 vertex, 2 edge,
        /// 3 polygon (and border), 4 mesh (component), 5 object.
        /// </summary>
        public int ModelingMode
        {
            get
            {
                if (modelDesigner == null) return 5;
                if (modelDesigner.IsInSplineVertexMode) return 0;
                switch (modelDesigner.currentObjectMode)
                {
                    case ModelDesigner.ObjectMode.vertex: return 1;
                    case ModelDesigner.ObjectMode.edge: return 2;
                    case ModelDesigner.ObjectMode.polygon:
                    case ModelDesigner.ObjectMode.border: return 3;
                    case ModelDesigner.ObjectMode.component: return 4;
                }
                return 5;
            }
        }
    }
}
