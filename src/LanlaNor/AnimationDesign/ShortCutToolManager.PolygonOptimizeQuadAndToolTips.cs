/*
 * Defines one polygon command that hands the selected polygons of the edited meshes to
 * Util.OptimizePolygons through ModelDesigner.EditSelectedPolygons, and a static helper that
 * switches tool tips on or off.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>Re-divides the selected polygons into convex quads where possible (polygon command).</summary>
            class ShortCutOpPolygonOptimizeQuad : ShortCutModelingOperation
            {
                /// <summary>
                /// The constructor gives the polygon group, color and user-disable flag, then adds
                /// the instance to shortCutPolygonTools, so building it is what registers it.
                /// </summary>
                public ShortCutOpPolygonOptimizeQuad(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "Optimize Quad";
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                public override void Execute()
                {
                    // EditSelectedPolygons calls the delegate with a mesh and its selected
                    // polygons, and uses the returned flag to tell whether that mesh changed.
                    modelDesigner.EditSelectedPolygons("Optimize quads", false, delegate (Component mesh, System.Collections.ArrayList polys)
                    {
                        bool changed;
                        // The changed flag from OptimizePolygons is returned as it is, so a mesh
                        // left untouched reports false.
                        Util.OptimizePolygons(mesh, polys, true, 0, false, 4, true, out changed);
                        return changed;
                    });
                    base.Execute();
                }
            }

            /// <summary>Turns the tool tips of the modeling tool controls on or off, as the window's own tool tips.</summary>
            public static void SetToolTipControlActive(ModelDesigner modelDesigner, bool active)
            {
                // The flag goes to a static method of AbstractGraphicWindow, not to a member of
                // modelDesigner.
                AbstractGraphicWindow.SetToolTipControlActive(active);
            }
        }
    }
}
