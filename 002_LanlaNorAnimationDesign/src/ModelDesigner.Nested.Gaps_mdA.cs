using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class SceneExplorerControlDerived
        {
            /// <summary>The designer this explorer belongs to; set by the designer when it creates the explorer.</summary>
            public ModelDesigner modelDesigner;

            /// <summary>
            /// Casts the world ray (projPt, projDir) into the Embree scene and returns the visible
            /// polygon it hits first, with the hit point in world space; null when nothing is hit.
            /// </summary>
            public Polygon DetectPolygonByEmbree(Vector3 projPt, Vector3 projDir, out Vector3 pt)
            {
                pt = Vector3.Zero;
                try
                {
                    Vector3 dir = My3DUtil.NormalizeVector3(projDir);
                    object hitObject;
                    int primitive;
                    int geomId;
                    int triIndex;
                    EmbreeSample.Renderer.Trace(EmbreeSample.Renderer.scene_Static, projPt.X, projPt.Y, projPt.Z,
                        dir.X, dir.Y, dir.Z, out hitObject, out primitive, out geomId, out triIndex, out float u, out float v, out float depth);
                    if (hitObject != null && primitive > -1 && geomId > -1)
                    {
                        Component hit = (Component)hitObject;
                        if (primitive < hit.ar_Polys.Length)
                        {
                            Polygon poly = (Polygon)hit.ar_Polys[primitive];
                            if (poly == null || poly.hidden || poly.isolatedHidden)
                            {
                                return null;
                            }
                            pt = projPt + dir * depth;
                            return poly;
                        }
                    }
                }
                catch (Exception err)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(err.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
                return null;
            }
        }

        partial class SceneIO
        {
            ModelDesigner modelDesigner;

            // The last formats and files used, kept in the preferences (FileFormatTable_Specific).
            FileFormats lastUsedFormat = FileFormats.Native;
            FileFormats lastUsedExportFormat = FileFormats.Obj;
            FileFormats lastUsedImportFormat = FileFormats.Obj;
            string currentExportFileName = string.Empty;
            string currentImportFileName = string.Empty;

            public SceneIO(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }
        }

        internal partial class ModelExplorerFormDerived
        {
            ModelDesigner modelDesigner;

            public ModelExplorerFormDerived(ModelDesigner modelDesigner, int initialCharacterID, LanlaNor.FrontOperationForm parentForm)
                : base(initialCharacterID, modelDesigner.graphicWindow, parentForm)
            {
                this.modelDesigner = modelDesigner;
            }

            private partial class XFileExportFormDerived
            {
                /// <summary>The export sets wait cursors on the explorer and the main form; they are put back when the form closes.</summary>
                private void Form_Closed(object sender, EventArgs e)
                {
                    activatingForm.Cursor = System.Windows.Forms.Cursors.Default;
                    graphicWindow.mainForm.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }
    }
}
