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
            /// Casts the world ray (projPt, projDir) into the Embree scene of the retopo reference
            /// objects (made on first use, and given the shown, unselected reference objects first)
            /// and returns the visible polygon it hits first, with the hit point in world space;
            /// null when nothing is hit.
            /// </summary>
            public Polygon DetectPolygonByEmbree(Vector3 projPt, Vector3 projDir, out Vector3 pt)
            {
                pt = Vector3.Zero;
                try
                {
                    if (EmbreeSample.Renderer.scene_Static_Retopo == null)
                    {
                        EmbreeSample.Renderer.CreateScene(Embree.RTC.device);
                    }
                    Util.ManageEmbreeInstances_Retopo(modelDesigner);
                    Vector3 dir = My3DUtil.NormalizeVector3(projDir);
                    object hitObject;
                    int polyIndex;
                    int faceIndex;
                    int faceIndexInPoly;
                    float hitX, hitY, hitZ;
                    EmbreeSample.Renderer.Trace(EmbreeSample.Renderer.scene_Static_Retopo, projPt.X, projPt.Y, projPt.Z,
                        dir.X, dir.Y, dir.Z, out hitObject, out polyIndex, out faceIndex, out faceIndexInPoly, out hitX, out hitY, out hitZ);
                    if (hitObject != null && polyIndex > -1)
                    {
                        Component hit = (Component)hitObject;
                        if (polyIndex < hit.ar_Polys.Length)
                        {
                            Polygon poly = (Polygon)hit.ar_Polys[polyIndex];
                            if (poly == null || poly.hidden || poly.isolatedHidden)
                            {
                                return null;
                            }
                            pt = new Vector3(hitX, hitY, hitZ);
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
                StartAutoSaveTimer();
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
