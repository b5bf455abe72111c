/*
 * Copies the selected polygons into the model by running an insert with fixed settings on a side
 * process thread while a progress form is shown. PerformPolyCopy builds and shows that form,
 * passes PerformConnect_Core_Core and the form to the side-thread starter, and then leaves the
 * active stream-line tool. PerformConnect_SideThread starts the same core again and reuses the
 * form already stored on the designer. The core either ends the tool at once or marks the copy as
 * still pending, depending on what Insert reports.
 */
using System.ComponentModel.Design.Serialization;
using System.Drawing.Imaging;
using System.Drawing;
using System.Threading;
using SlimDX;
using SlimDX.Direct3D9;
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {

        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {

            private void PerformPolyCopy_SideThread()
            {

                modelDesigner.selectRetopoOffsetPolysForm = new ProcessStateForm(modelDesigner.graphicWindow, null, true, null);

                modelDesigner.selectRetopoOffsetPolysForm.Location = new System.Drawing.Point(0, 0);
                // Manual start position makes Show use the top-left Location set above instead of
                // a default placement.
                modelDesigner.selectRetopoOffsetPolysForm.StartPosition = FormStartPosition.Manual;
                modelDesigner.selectRetopoOffsetPolysForm.Show();



            }



            private void PerformPolyCopy()
            {
                // The progress form is made and stored on this thread before the starter reads
                // it; the insert then runs on the side thread, and the form closes when it ends.
                PerformPolyCopy_SideThread();
                System.Threading.ThreadStart threadDelegate = new System.Threading.ThreadStart(PerformConnect_Core_Core);
                var delayTimer = 100;
                AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, threadDelegate, true, delayTimer);

                streamLineTool.ExitActiveBasicStreamLineTool();
            }

            private void PerformConnect_Core_Core()
            {
                // The current transform state is stored as the previous one before Insert adds
                // polygons.
                SaveCurrentTransformInfosAsPrevious();

                bool addSelectedPolysToPreviousVersions = true;
                bool moveAddedPolysForward = true;
                bool avoidStreamLineAddition = false;
                bool addToCurrentInfo = false;
                bool update = false;
                bool exactCount = false;
                bool cloneArmaturesInExtendedUpdate = true;
                bool usePrecisePolyClone = false;
                bool usePrecisePolyCloneUpdate = true;
                float rDModifier = 0;
                int maxLevelsToUpdate = 3;

                Insert(addSelectedPolysToPreviousVersions, moveAddedPolysForward, avoidStreamLineAddition, addToCurrentInfo, update, exactCount, cloneArmaturesInExtendedUpdate, usePrecisePolyClone, usePrecisePolyCloneUpdate, rDModifier, maxLevelsToUpdate, out bool useSideThread);

                // When Insert reports that no side thread is needed, the main-thread event block
                // is cleared and the tool exits here. Otherwise polyCopyHanging marks the copy as
                // still pending.
                if (!useSideThread)
                {
                    modelDesigner.graphicWindow.mainThreadEventBlocked = false;
                    OnExit();
                    return;
                }
                polyCopyHanging = true;
            }

            private void PerformConnect_SideThread()
            {
                // Waits 100 ms and pumps pending window messages before restarting the core. The
                // core runs against the form already held in selectRetopoOffsetPolysForm, so that
                // form must exist first.
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
                System.Threading.ThreadStart threadDelegate = new System.Threading.ThreadStart(PerformConnect_Core_Core);
                var delayTimer = 100;
                AbstractGraphicWindow.StartSideProcessThread(modelDesigner.selectRetopoOffsetPolysForm, modelDesigner.graphicWindow, threadDelegate, true, delayTimer);
            }



        }

    }


}
