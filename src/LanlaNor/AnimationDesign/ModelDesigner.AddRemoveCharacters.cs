using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Designer members that the tools call when they add, remove or change characters, and a
    /// few shared states of the designer.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region shared states

        /// <summary>Backing value of SynchronizeObjectHierarchyNodeSelection.</summary>
        private bool SynchronizeObjectHierarchyNodeSelectionInternal;

        /// <summary>Backing value of refObjectPoseOffset; null while no pose offset is recorded.</summary>
        private ReferenceMatrix refObjectPoseOffsetInternal;

        /// <summary>World points a tool asked to be marked on the next redraws (see SetRenderTemporaryItemPts).</summary>
        public static ArrayList renderTemporaryItemPts = new ArrayList();

        /// <summary>Sets the world points (Vector3) marked as temporary items; null clears them.</summary>
        public static void SetRenderTemporaryItemPts(ArrayList pts)
        {
            renderTemporaryItemPts = pts ?? new ArrayList();
        }

        #endregion

        #region characters updated, added and removed

        /// <summary>
        /// Brings a holder up to date after a tool changed it: frame matrices first, then the
        /// meshes of its components when the skin or bones changed, and the screen rectangles are
        /// rebuilt on the next pass.
        /// </summary>
        public void UpdateCharacter(CharacterHolder ch)
        {
            if (ch == null || ch.character == null)
            {
                return;
            }
            ch.UpdateFrameRenderingData();
            if (ch.changeFlags.skinModified || ch.changeFlags.boneTransformed)
            {
                foreach (Component component in ch.components)
                {
                    component.meshNotUpdated = true;
                    component.UpdateMesh();
                }
            }
            ch.updatePolyScrRectRequired = true;
        }

        /// <summary>
        /// Adds characters to the scene and removes others as one undoable step. Every list may
        /// be null; the lists alternate between characters to add and characters to remove.
        /// Entries that are not holders (indices, lock transfer infos) are not scene items and are
        /// skipped. keepSelection leaves the selection as it is; selectAdded makes the added
        /// characters the selection; temporaryKey leaves the record as the temporary key for the
        /// caller to confirm.
        /// </summary>
        public void OnInfoAddRemoveCharacterHolder(string description,
            ArrayList added, ArrayList removed, ArrayList addedInstances, ArrayList removedInstances,
            ArrayList addedLattices, ArrayList removedLattices, ArrayList addedGuidlines, ArrayList removedGuidlines,
            bool keepSelection, bool selectAdded, bool temporaryKey, object scope)
        {
            this.AddRemoveCharactersCore(description,
                new ArrayList[] { added, addedInstances, addedLattices, addedGuidlines },
                new ArrayList[] { removed, removedInstances, removedLattices, removedGuidlines },
                keepSelection, selectAdded, temporaryKey);
        }

        public void OnInfoAddRemoveCharacterHolder(string description,
            ArrayList added, ArrayList removed, ArrayList addedInstances, ArrayList removedInstances,
            ArrayList addedLattices, ArrayList removedLattices, ArrayList addedGuidlines, ArrayList removedGuidlines,
            bool keepSelection, bool selectAdded, bool temporaryKey)
        {
            this.OnInfoAddRemoveCharacterHolder(description, added, removed, addedInstances, removedInstances,
                addedLattices, removedLattices, addedGuidlines, removedGuidlines, keepSelection, selectAdded, temporaryKey, null);
        }

        /// <summary>The form with six lists and without the temporary key.</summary>
        public void OnInfoAddRemoveCharacterHolder(string description,
            ArrayList added, ArrayList removed, ArrayList addedInstances, ArrayList removedInstances,
            ArrayList addedLattices, ArrayList removedLattices, bool keepSelection, bool selectAdded)
        {
            this.OnInfoAddRemoveCharacterHolder(description, added, removed, addedInstances, removedInstances,
                addedLattices, removedLattices, null, null, keepSelection, selectAdded, false, null);
        }

        /// <summary>The form with ten lists: the two extra pairs carry lock transfers and changed animations.</summary>
        public void OnInfoAddRemoveCharacterHolder(string description,
            ArrayList added, ArrayList removed, ArrayList addedInstances, ArrayList removedInstances,
            ArrayList addedLockTransfers, ArrayList removedLockTransfers, ArrayList addedMisc, ArrayList removedMisc,
            ArrayList addedLattices, ArrayList removedLattices,
            bool keepSelection, bool selectAdded, bool temporaryKey, object scope)
        {
            this.AddRemoveCharactersCore(description,
                new ArrayList[] { added, addedInstances, addedLockTransfers, addedMisc, addedLattices },
                new ArrayList[] { removed, removedInstances, removedLockTransfers, removedMisc, removedLattices },
                keepSelection, selectAdded, temporaryKey);
        }

        /// <summary>Adds characters (and instances) to the scene as one undoable step.</summary>
        public void OnInfoAddCharacterHolder(string description, ArrayList added, ArrayList addedInstances)
        {
            this.OnInfoAddCharacterHolder(description, added, addedInstances, false);
        }

        public void OnInfoAddCharacterHolder(string description, ArrayList added, ArrayList addedInstances, bool selectAdded)
        {
            this.AddRemoveCharactersCore(description, new ArrayList[] { added, addedInstances }, new ArrayList[0],
                false, selectAdded, false);
        }

        /// <summary>The scene list a holder belongs in, by its kind.</summary>
        private ArrayList SceneListOf(CharacterHolder ch)
        {
            if (ch.isInstance) return this.instanceCharacters;
            if (ch.IsLatticeObject) return this.latticeCharacters;
            if (ch.IsCameraObject) return this.cameraCharacters;
            if (ch.isGuidLineObject) return this.guidlineCharacters;
            return this.meshSplineCharacters;
        }

        private static void CollectHolders(ArrayList[] lists, ArrayList holders)
        {
            foreach (ArrayList list in lists)
            {
                if (list == null) continue;
                foreach (object o in list)
                {
                    CharacterHolder ch = o as CharacterHolder;
                    if (ch != null && !holders.Contains(ch)) holders.Add(ch);
                }
            }
        }

        private void AddRemoveCharactersCore(string description, ArrayList[] addLists, ArrayList[] removeLists,
            bool keepSelection, bool selectAdded, bool temporaryKey)
        {
            ArrayList added = new ArrayList();
            ArrayList removed = new ArrayList();
            CollectHolders(addLists, added);
            CollectHolders(removeLists, removed);
            ArrayList all = this.AllCharacters;
            // Holders already in the scene are not added twice; holders not in it cannot be removed.
            for (int i = added.Count - 1; i >= 0; i--)
            {
                if (all.Contains(added[i])) added.RemoveAt(i);
            }
            for (int i = removed.Count - 1; i >= 0; i--)
            {
                if (!all.Contains(removed[i])) removed.RemoveAt(i);
            }
            if (added.Count == 0 && removed.Count == 0)
            {
                return;
            }
            this.SceneModified = true;

            // The record is the scene before the change, so undo puts it back.
            this.undoRedoManager.CreateTemperary(description, null, removed);
            if (!temporaryKey)
            {
                this.undoRedoManager.ConfirmTemperaryKey();
            }

            foreach (CharacterHolder ch in removed)
            {
                this.SceneListOf(ch).Remove(ch);
                if (ch.character != null)
                {
                    this.graphicWindow.RemoveCharacter(ch.character);
                }
                if (this.characterCurrent == ch)
                {
                    this.characterCurrent = null;
                }
            }

            if (selectAdded && !keepSelection)
            {
                foreach (CharacterHolder ch in this.AllSelectedCharacters)
                {
                    ch.Selected = false;
                }
            }
            foreach (CharacterHolder ch in added)
            {
                this.SceneListOf(ch).Add(ch);
                if (ch.character != null)
                {
                    this.graphicWindow.AddCharacter(ch.character);
                }
                ch.changeFlags.newAddedIntoScene = true;
                ch.changeFlags.visibilityChanged = true;
                ch.modified = true;
                if (selectAdded && !keepSelection)
                {
                    ch.Selected = true;
                    this.characterCurrent = ch;
                }
            }

            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        #endregion

        #region splines and edge loops

        /// <summary>The vertices of an edge loop in order, and whether the loop closes.</summary>
        public void RetrievOrderdVerticesFromEdgeLoop(ArrayList edges, out ArrayList vertices, out bool isClosed)
        {
            Edge.RetrieveOrderdVerticesFromEdgeLoop(edges, out vertices, out isClosed);
        }

        /// <summary>A spline was modified: the mesh vertices attached to it follow it.</summary>
        public void OnCurveModified_ApplyVertexAttaching(CharacterHolder curveCharacter)
        {
            ArrayList chs = new ArrayList();
            if (curveCharacter != null)
            {
                chs.Add(curveCharacter);
            }
            this.OnCurveModified_ApplyVertexAttaching(chs, true);
        }

        /// <summary>
        /// Moves each vertex attached to the splines to its place along the spline (its stored
        /// fraction of the length) and rebuilds the attached meshes; updateViews redraws after.
        /// </summary>
        public void OnCurveModified_ApplyVertexAttaching(ArrayList curveCharacters, bool updateViews)
        {
            foreach (CharacterHolder ch in curveCharacters)
            {
                CurveCharacter co = ch.character as CurveCharacter;
                if (co == null || co.attachedVertices == null || co.attachedVertexPositionsInCurve == null)
                {
                    continue;
                }
                int count = Math.Min(co.attachedVertices.Length, co.attachedVertexPositionsInCurve.Length);
                for (int i = 0; i < count; i++)
                {
                    BaseVertex v = co.attachedVertices[i];
                    if (v == null) continue;
                    BaseVertex.SetVertexPosition_General(v, co.GetPoint(0, co.attachedVertexPositionsInCurve[i], false));
                }
                Component component = co.attachedComponent as Component;
                if (component != null)
                {
                    component.meshNotUpdated = true;
                    component.UpdateMesh();
                    component.changeFlags.transformed = true;
                }
            }
            if (updateViews)
            {
                this.graphicWindow.UpdateAllViews();
            }
        }

        #endregion

        #region screen markers

        /// <summary>Draws a small cross centred on a screen point.</summary>
        public void RenderScreenPointInCross(Vector2 pt)
        {
            const float half = 4f;
            int color = AbstractGraphicWindow.modelHighlightColor.ToArgb();
            CustomVertex.TransformedColored[] lines = new CustomVertex.TransformedColored[]
            {
                new CustomVertex.TransformedColored(new Vector4(pt.X - half, pt.Y, 0f, 1f), color),
                new CustomVertex.TransformedColored(new Vector4(pt.X + half + 1, pt.Y, 0f, 1f), color),
                new CustomVertex.TransformedColored(new Vector4(pt.X, pt.Y - half, 0f, 1f), color),
                new CustomVertex.TransformedColored(new Vector4(pt.X, pt.Y + half + 1, 0f, 1f), color),
            };
            this.graphicWindow.device.VertexFormat = CustomVertex.TransformedColored.Format;
            this.graphicWindow.device.SetTexture(0, null);
            this.graphicWindow.device.DrawUserPrimitives(PrimitiveType.LineList, 2, lines);
        }

        #endregion

        #region view

        /// <summary>GetBestFitViewInfo for callers that do not ask whether the view is bound to an object.</summary>
        public void GetBestFitViewInfo(AbstractGraphicWindow.PresentTarget prt, bool objectOnly, bool selectedOnly, bool secondPass, out Vector3 vPos, out float radius, out bool emptyScene)
        {
            bool isObjectBound;
            this.GetBestFitViewInfo(prt, objectOnly, selectedOnly, secondPass, out vPos, out radius, out emptyScene, out isObjectBound);
        }

        /// <summary>
        /// A mouse click counts as an object-mode click when the left and the right button are
        /// used together (one pressed while the other is held).
        /// </summary>
        private bool TreatAsInObjectMode(MouseEventArgs me)
        {
            if (me == null || this.graphicWindow.selectedPresentTarget == null)
            {
                return false;
            }
            AbstractGraphicWindow.CursorClerk clerk = this.graphicWindow.selectedPresentTarget.cursorClerk;
            return (me.Button == MouseButtons.Left && clerk.mouseRightBtnDown) || (me.Button == MouseButtons.Right && clerk.mouseLeftBtnDown);
        }

        #endregion

        #region symmetry

        /// <summary>Sets the symmetry axis (0 X, 1 Y, 2 Z) and checks its menu item.</summary>
        private void SetSymmetryAxis(int axis)
        {
            this.mainForm.SetShortcutSymmetryAxis(axis);
        }

        #endregion
    }
}
