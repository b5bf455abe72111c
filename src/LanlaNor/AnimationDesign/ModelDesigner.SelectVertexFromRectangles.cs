/*
 * Routes a marquee vertex selection to one of two selection routines, or defers it. When real-time
 * selection is off or finished, any recorded real-time selection step is undone first.
 * Occlusion-aware selection runs only when the mode's setting and the current object both allow
 * it. Otherwise the arguments are stored in a RectsSelectionInfo.
 */
using LanlaNor.FileManager;
using SlimDX;
using System.Drawing;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public void SelectVertexFromRetangles(RectangleF boundingRectF, RectangleF[] rectsF, Region region, bool raycast)
        {
            if (MarqueeSelectionBlocked)
            {
                return;
            }

            ClearPointSelecteItemInfo();

            // The shortcut tool can invert the raycast flag, and both routines and the deferred
            // record receive the inverted value.
            if (shortCutToolManager.MarqueeSelectionFacingReversed)
            {
                raycast = !raycast;
            }

            if (!usingRealTimeSelection || realTimeSelectionFinished)
            {
                if (realTimeSelectionRecordSet)
                {
                    // Undoes the step recorded by real-time selection before the final selection
                    // is applied.
                    undoRedoManager.UndoNoWait();
                }

                bool occludedSelectionEnabled;
                if (currentObjectMode == ObjectMode.body)
                {
                    occludedSelectionEnabled = OccludedSelectionEnabled_Object;
                }
                else
                {
                    occludedSelectionEnabled = OccludedSelectionEnabled;
                }

                // Starts true, and raycast always clears it. Outside body mode it is also cleared
                // for lattice objects, for modes other than vertex, edge or polygon, and for
                // objects that are not mesh objects.
                bool occludedSelectionEnabled1 = true;
                if (raycast)
                {
                    occludedSelectionEnabled1 = false;
                }
                else if (currentObjectMode != ObjectMode.body)
                {
                    if (characterCurrent != null && characterCurrent.IsLatticeObject)
                    {
                        occludedSelectionEnabled1 = false;
                    }
                    else if (currentObjectMode
                              != ObjectMode.vertex &&
                            currentObjectMode
                              != ObjectMode.edge &&
                            currentObjectMode
                              != ObjectMode.polygon)
                    {
                        occludedSelectionEnabled1 = false;
                    }
                    else if (characterCurrent != null && !characterCurrent.isMeshObject)
                    {
                        occludedSelectionEnabled1 = false;
                    }
                }


                if (occludedSelectionEnabled1 && occludedSelectionEnabled)
                {
                    SelectVertexFromRetanglesExcludeOccluded(boundingRectF, rectsF, region, raycast);
                }
                else
                {
                    SelectVertexFromRetanglesInternal(boundingRectF, rectsF, region, raycast);
                }
            } else
            {
                // On the deferred path the arguments are captured together with this designer, and
                // no selection routine runs.
                rectsSelectionInfo = new RectsSelectionInfo(this, boundingRectF, rectsF, region, raycast);
            }

           
        }

    }
}
