using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region adding and removing objects

        /// <summary>
        /// Puts characters into the scene lists and the graphic window, without an undo record
        /// (callers record the addition themselves).
        /// </summary>
        public void AddObject(ArrayList characters)
        {
            AddObject(characters, null);
        }

        /// <summary>As AddObject, for plain characters and instances given apart (either may be null).</summary>
        public void AddObject(ArrayList characters, ArrayList instances)
        {
            ArrayList all = this.AllCharacters;
            foreach (ArrayList list in new ArrayList[] { characters, instances })
            {
                if (list == null)
                {
                    continue;
                }
                foreach (CharacterHolder ch in list)
                {
                    if (all.Contains(ch))
                    {
                        continue;
                    }
                    this.SceneListOf(ch).Add(ch);
                    if (ch.character != null)
                    {
                        this.graphicWindow.AddCharacter(ch.character);
                    }
                    ch.changeFlags.newAddedIntoScene = true;
                    ch.changeFlags.visibilityChanged = true;
                    ch.modified = true;
                    all.Add(ch);
                }
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Removes the characters from the scene as one undoable step.</summary>
        public void DeleteCharacters(ArrayList characters)
        {
            if (UIProcessBlocked || characters == null || characters.Count == 0)
            {
                return;
            }
            this.OnInfoAddRemoveCharacterHolder("Delete objects", null, characters, null, null, null, null, null, null, false, false, false, null);
        }

        /// <summary>
        /// Makes copies of characters (not yet in the scene): objects are cloned with the scene
        /// materials, instances become new instances of the same source at the same place. The
        /// lock transfer and animation lists are returned empty for the caller's undo record.
        /// </summary>
        public void DuplicateCharacters(ArrayList characters, object newNames, object parentFrames, object options,
            out ArrayList newCharacters, out ArrayList instancesToAdd, out ArrayList lockTransferToAdd, out ArrayList animationChangedIndices, out ArrayList animationChangedCharacters)
        {
            newCharacters = new ArrayList();
            instancesToAdd = new ArrayList();
            lockTransferToAdd = new ArrayList();
            animationChangedIndices = new ArrayList();
            animationChangedCharacters = new ArrayList();
            foreach (CharacterHolder ch in characters)
            {
                if (ch.isInstance && ch.instanceSourceCharacterHolder != null)
                {
                    CharacterHolder inst = ch.instanceSourceCharacterHolder.CreateInstance(true);
                    if (inst != null)
                    {
                        inst.instanceBaseMatrix = ch.instanceBaseMatrix;
                        instancesToAdd.Add(inst);
                    }
                }
                else
                {
                    CharacterHolder copy = ch.Clone(true);
                    if (copy != null)
                    {
                        newCharacters.Add(copy);
                    }
                }
            }
        }

        /// <summary>Duplicates the selected objects into the scene and selects the copies, as one undo step.</summary>
        public void Duplicate()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList selected = AllSelectedCharacters;
            if (selected.Count == 0)
            {
                return;
            }
            ArrayList newCharacters, instancesToAdd, lockTransferToAdd, animationChangedIndices, animationChangedCharacters;
            DuplicateCharacters(selected, null, null, null, out newCharacters, out instancesToAdd, out lockTransferToAdd, out animationChangedIndices, out animationChangedCharacters);
            this.OnInfoAddRemoveCharacterHolder("Duplicate object", newCharacters, null, instancesToAdd, null, lockTransferToAdd, null, animationChangedIndices, null, animationChangedCharacters, null, false, true, false, null);
            changeFlags.selectionChanged = true;
        }

        #endregion

        #region object selection

        /// <summary>Merges characters into the object selection with the operator, as one undo step.</summary>
        public void MergeCharacterSelection(ArrayList characters, SelectionOperator op)
        {
            undoRedoManager.CreateCharacterSelectionKey(characters);
            if (op == SelectionOperator.replace)
            {
                foreach (CharacterHolder ch in AllSelectedCharacters)
                {
                    if (!characters.Contains(ch))
                    {
                        ch.Selected = false;
                    }
                }
            }
            CharacterHolder last = null;
            foreach (CharacterHolder ch in characters)
            {
                bool select;
                switch (op)
                {
                    case SelectionOperator.exclude:
                        select = false;
                        break;
                    case SelectionOperator.toggle:
                        select = !ch.Selected;
                        break;
                    default:
                        select = true;
                        break;
                }
                ch.Selected = select;
                if (select)
                {
                    last = ch;
                }
            }
            if (last != null)
            {
                this.CharacterCurrent = last;
            }
            else if (this.characterCurrent != null && !this.characterCurrent.Selected)
            {
                ArrayList selected = AllSelectedCharacters;
                this.CharacterCurrent = selected.Count > 0 ? (CharacterHolder)selected[selected.Count - 1] : null;
            }
            changeFlags.selectionChanged = true;
        }

        /// <summary>Applies the operator to the object and the objects under it in the Hierarchy, as one undo step.</summary>
        public void SelectWithinHierarchy(CharacterHolder ch, SelectionOperator op)
        {
            undoRedoManager.CreateCharacterSelectionKey(sceneExplorerControl.CharactersWithinHierarchy(ch));
            sceneExplorerControl.SelectWithinHierarchy(ch, op);
            changeFlags.selectionChanged = true;
        }

        /// <summary>The object a pick goes through: drawn as wireframe, or transparent while transparent polygons are ignored.</summary>
        private static bool CanSelectThroughAsObject(ModelDesigner modelDesigner, CharacterHolder ch)
        {
            CharacterHolder source = ch.isInstance && ch.instanceSourceCharacterHolder != null ? ch.instanceSourceCharacterHolder : ch;
            Character charObj = source.CharacterObject;
            if (charObj == null)
            {
                return false;
            }
            return charObj.drawInWireFrame || (charObj.drawInTransparent && modelDesigner.IgnoreTransparentPolygonOnSelection);
        }

        /// <summary>Whether any of the picked characters is drawn transparent without wireframe.</summary>
        private static bool HasTransparentAndNoWireFrameObject(ModelDesigner modelDesigner, ArrayList characters)
        {
            foreach (CharacterHolder ch in characters)
            {
                CharacterHolder source = ch.isInstance && ch.instanceSourceCharacterHolder != null ? ch.instanceSourceCharacterHolder : ch;
                Character charObj = source.CharacterObject;
                if (charObj != null && charObj.drawInTransparent && !charObj.drawInWireFrame)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Leaves one object selected, the current one (keepCurrent) or else the last selected,
        /// for tools that work on one object; meshOnly also drops non-mesh objects first.
        /// </summary>
        public void ConstrainObjectSelection(bool keepCurrent, bool meshOnly)
        {
            ArrayList selected = AllSelectedCharacters;
            if (meshOnly)
            {
                foreach (CharacterHolder ch in selected)
                {
                    if (!ch.isMeshObject) ch.Selected = false;
                }
                selected = AllSelectedCharacters;
            }
            if (selected.Count <= 1)
            {
                return;
            }
            CharacterHolder keep = keepCurrent && this.characterCurrent != null && this.characterCurrent.Selected ? this.characterCurrent : (CharacterHolder)selected[selected.Count - 1];
            foreach (CharacterHolder ch in selected)
            {
                if (ch != keep) ch.Selected = false;
            }
            this.CharacterCurrent = keep;
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>In the element modes only mesh objects may stay selected.</summary>
        public void ConstrainObjectSelectionBaseOnObjectMode()
        {
            if (currentObjectMode == ObjectMode.vertex || currentObjectMode == ObjectMode.edge || currentObjectMode == ObjectMode.polygon || currentObjectMode == ObjectMode.component)
            {
                bool changed = false;
                foreach (CharacterHolder ch in AllSelectedCharacters)
                {
                    if (!ch.isMeshObject)
                    {
                        ch.Selected = false;
                        changed = true;
                    }
                }
                if (changed)
                {
                    changeFlags.selectionChanged = true;
                    graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>Marquee selection waits while a tool holds the selection or a side process runs.</summary>
        public bool MarqueeSelectionBlocked
        {
            get
            {
                return UIProcessBlocked || AbstractGraphicWindow.IsSideProcessThreadOn
                    || (currentOperation != null && (currentOperation.ItemSelectionSuppressed || currentOperation.ItemSelectionOpLocked));
            }
        }

        /// <summary>Forgets the items of the last point selection, so the next click starts a new pick sequence.</summary>
        private void ClearPointSelecteItemInfo()
        {
            prevPointSelectedEdge = null;
            prevPointSelectedObject = null;
            lastPtSelectedObject = null;
            lastPointSelectObjectIndex = -1;
        }

        /// <summary>True while the held modifier keys are exactly those of one selection operator (include, exclude or toggle).</summary>
        public bool IsAnySelectionOperatorKeyExactMatched
        {
            get
            {
                Keys modifiers = Control.ModifierKeys;
                return modifiers == Keys.Shift || modifiers == Keys.Control || modifiers == (Keys.Shift | Keys.Control);
            }
        }

        #endregion

        #region hiding

        /// <summary>Hides the selected objects (selected true) or the unselected ones, as one undo step.</summary>
        public void HideCharacters(bool selected)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList toHide = new ArrayList();
            foreach (CharacterHolder ch in AllCharacters)
            {
                if (ch.Selected == selected && !ch.hidden_XXX)
                {
                    toHide.Add(ch);
                }
            }
            if (toHide.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperaryCharacterManipulationKey(selected ? "Hide selection" : "Hide unselected", toHide);
            foreach (CharacterHolder ch in toHide)
            {
                ch.hidden_XXX = true;
                ch.changeFlags.visibilityChanged = true;
                if (selected) ch.Selected = false;
            }
            undoRedoManager.ConfirmTemperaryKey();
            streamLineEngine.OnCharacterVisibleChanged();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Hides the selection: the selected objects in object mode, the selected polygons in the
        /// element modes.
        /// </summary>
        public void HideSelection()
        {
            if (currentObjectMode == ObjectMode.body)
            {
                HideCharacters(true);
            }
            else
            {
                HidePolygons(true);
            }
        }

        public void HideUnselected()
        {
            if (currentObjectMode == ObjectMode.body)
            {
                HideCharacters(false);
            }
            else
            {
                HidePolygons(false);
            }
        }

        /// <summary>
        /// Hides the selected (or the unselected) polygons of the selected editable meshes; in vertex
        /// and edge mode the polygons of the selected vertices or edges count as selected.
        /// </summary>
        private void HidePolygons(bool selected)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            bool changed = false;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList polys = new ArrayList();
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p != null && !p.hidden && (currentObjectMode == ObjectMode.vertex ? AnySelected(BasePolygon.GetVertexArray(p))
                        : currentObjectMode == ObjectMode.edge ? AnySelected(BasePolygon.GetEdgeArray(p)) : p.selected) == selected)
                    {
                        polys.Add(p);
                    }
                }
                if (polys.Count == 0)
                {
                    continue;
                }
                if (!changed)
                {
                    undoRedoManager.CreatePolygonSelectionKey();
                    changed = true;
                }
                foreach (Polygon p in polys)
                {
                    p.hidden = true;
                    p.selected = false;
                }
                mesh.UpdateMesh();
            }
            if (changed)
            {
                changeFlags.selectionChanged = true;
                graphicWindow.UpdateAllViews();
            }
        }

        #endregion

        #region character info

        /// <summary>The mesh object a selected item (character, component or element) belongs to; null when none.</summary>
        public CharacterHolder FindMeshCharacter(object item)
        {
            CharacterHolder ch = null;
            if (item is CharacterHolder) ch = (CharacterHolder)item;
            else if (item is Component) ch = (CharacterHolder)((Component)item).characterHolder;
            else if (item is BaseVertex) ch = (CharacterHolder)((BaseVertex)item).component.characterHolder;
            else if (item is BaseEdge) ch = (CharacterHolder)((BaseEdge)item).component.characterHolder;
            else if (item is BasePolygon) ch = (CharacterHolder)((BasePolygon)item).component.characterHolder;
            return ch != null && ch.isMeshObject ? ch : null;
        }

        /// <summary>Vertex, face (triangle), polygon and bone counts of the current object (of the frame's object when a bone is given).</summary>
        public void GetCurrentCharacterProperties(FrameDerived frame, out int vertexNum, out int faceNum, out int polygonNum, out int boneNum)
        {
            vertexNum = faceNum = polygonNum = boneNum = 0;
            CharacterHolder ch = this.characterCurrent;
            if (frame != null && frame.character != null)
            {
                foreach (CharacterHolder c in AllCharacters)
                {
                    if (c.character == frame.character) { ch = c; break; }
                }
            }
            if (ch == null)
            {
                return;
            }
            foreach (Component c in ch.components)
            {
                foreach (BaseVertex v in c.ar_Vertexs)
                {
                    if (v != null) vertexNum++;
                }
                foreach (BasePolygon p in c.ar_Polys)
                {
                    if (p == null) continue;
                    polygonNum++;
                    faceNum += Math.Max(1, BasePolygon.GetVertexArray(p).Length - 2);
                }
            }
            if (ch.CharacterObject != null)
            {
                foreach (FrameDerived f in ch.CharacterObject.allFrames)
                {
                    if (f.isBoneFrame) boneNum++;
                }
            }
        }

        #endregion
        #region pivots and picking

        /// <summary>
        /// Gives the object a new base matrix (its position only, its orientation only, or all of
        /// it). With objectPivotOnly only the pivot moves: the root frame takes up the difference,
        /// so the meshes stay where they are in the world.
        /// </summary>
        public void ChangeCharacterBaseMatrix(CharacterHolder ch, Matrix matrix, bool positionOnly, bool orientationOnly, bool objectPivotOnly)
        {
            BasicVisibleObject characterObject = (BasicVisibleObject)ch.CharacterObject;
            Matrix newBase = matrix;
            if (positionOnly)
            {
                newBase = characterObject.BaseMatrix;
                newBase.M41 = matrix.M41; newBase.M42 = matrix.M42; newBase.M43 = matrix.M43;
            }
            else if (orientationOnly)
            {
                newBase = matrix;
                newBase.M41 = characterObject.BaseMatrix.M41; newBase.M42 = characterObject.BaseMatrix.M42; newBase.M43 = characterObject.BaseMatrix.M43;
            }
            Matrix oldObjectMatrix = characterObject.ObjectMatrix;
            characterObject.BaseMatrix = newBase;
            if (objectPivotOnly && ch.CharacterObject.frameRoot != null)
            {
                Matrix compensation = oldObjectMatrix * Matrix.Invert(characterObject.ObjectMatrix);
                FrameDerived root = ch.CharacterObject.frameRoot;
                root.TransformationMatrix = root.TransformationMatrix * compensation;
                root.TransformMatrixPrev = root.TransformMatrixPrev * compensation;
                characterObject.UpdateFrameMatrices();
            }
            ch.changeFlags.transformed = true;
            ch.modified = true;
            changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Adds the objects under the screen point to characters: meshes with a polygon there,
        /// other objects whose screen bounding rectangle holds it. Hidden objects only when not
        /// visibleOnly, frozen ones only with includeFrozen, instances unless excluded.
        /// </summary>
        public void CollectCharactersUnderPoint(float x, float y, ArrayList characters, bool visibleOnly, bool includeFrozen, bool includeInstances = true)
        {
            ArrayList candidates = new ArrayList(meshSplineCharacters);
            if (includeInstances)
            {
                candidates.AddRange(instanceCharacters);
            }
            foreach (CharacterHolder ch in candidates)
            {
                if ((visibleOnly && ch.hidden_XXX) || (!includeFrozen && ch.freezed) || characters.Contains(ch))
                {
                    continue;
                }
                bool hit = ch.isMeshObject && !ch.isInstance ? ch.HasComponentUnderPoint((int)x, (int)y) : ch.BoundingRectContainsPoint(x, y);
                if (hit)
                {
                    characters.Add(ch);
                }
            }
        }

        #endregion
        #region freezing object transforms

        /// <summary>
        /// Resets the scale (or the orientation) of the selected objects to identity while their
        /// meshes stay where they are: the root frame takes up what the object's matrix loses.
        /// </summary>
        private void FreezeObjectTransform(bool scale, bool orientation, string description)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList chs = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (!ch.isInstance && ch.CharacterObject != null && ch.CharacterObject.frameRoot != null) chs.Add(ch);
            }
            if (chs.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperaryFrameMatricesKey(description, chs, null, null);
            foreach (CharacterHolder ch in chs)
            {
                BasicVisibleObject characterObject = (BasicVisibleObject)ch.CharacterObject;
                Matrix oldObjectMatrix = characterObject.ObjectMatrix;
                if (scale)
                {
                    characterObject.vScaleInternal = new Vector3(1, 1, 1);
                }
                if (orientation)
                {
                    Matrix b = characterObject.BaseMatrix;
                    characterObject.BaseMatrix = Matrix.Translation(b.M41, b.M42, b.M43);
                }
                Matrix compensation = oldObjectMatrix * Matrix.Invert(characterObject.ObjectMatrix);
                FrameDerived root = ch.CharacterObject.frameRoot;
                root.TransformationMatrix = root.TransformationMatrix * compensation;
                root.TransformMatrixPrev = root.TransformMatrixPrev * compensation;
                characterObject.UpdateFrameMatrices();
                ch.changeFlags.transformed = true;
                ch.modified = true;
                ch.ComputeProfileData();
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private void FreezeObjectScale() { FreezeObjectTransform(true, false, "Freeze object scale"); }
        private void FreezeObjectOrientation() { FreezeObjectTransform(false, true, "Freeze object orientation"); }

        #endregion
    }
}
