/*
 * Keeps the designer's history as a list of Records with a position that marks the last applied
 * one. Confirmed keys are pushed there; Undo applies the record at the position and steps back,
 * and Redo steps forward and applies the next one. Each Record clones the characters in its scope
 * and holds the five scene lists with those clones in their place. Applying it swaps those lists,
 * the current character, the object mode, material values, a group pivot, the workplane or texture
 * paint stacks with what the scene has. Whenever a record's clones go back into the scene, by an
 * undo or a cancel, every earlier record is repointed from the originals to those clones, since
 * the clones are now the live objects. Besides the history, the manager holds three open records
 * (two temporary keys and a prerecorded selection) and a weld table, and most Create...Key methods
 * funnel into CreateTemperary.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// The designer's undo/redo history. An operation first creates a temporary key, a
        /// snapshot of the characters it is about to change, then either confirms it (it joins
        /// the history at the current position, dropping the redo branch) or recovers from it
        /// (the snapshot is put back, cancelling the operation). A record is applied by swapping
        /// the scene's character lists with the ones it holds, so applying it again returns to
        /// the state it replaced: undo and redo use the same record.
        /// </summary>
        public class UndoRedoManager : IUndoRedo
        {
            /// <summary>
            /// Options an operation passes with its key.
            /// </summary>
            public class UndoRedoFlags
            {
                /// <summary>
                /// Every flag starts false; the records the manager creates always get an instance,
                /// a fresh one where the caller passes none.
                /// </summary>
                public bool vertexSymmetryInfoClearingSuppressed;
                public bool polygonRetopoRewindDisabled;
                public bool cleanupByPolygonPresence;
                public bool GrapRecordDataBlocked;
                public bool createVertexPositionKey;
                public bool maintainPointSelectedEdge;
            }

            /// <summary>
            /// One step of the history: the designer's character lists and current character as
            /// they were, with the changed characters replaced by copies taken at record time.
            /// </summary>
            public class Record
            {
                /// <summary>
                /// Returned by ToString and listed by GetActionDiscriptions;
                /// ConfirmTemperaryKey(string) can rename it just before the record joins the
                /// history.
                /// </summary>
                public string description;
                public UndoRedoFlags flags;
                /// <summary>
                /// The object mode at the time the record was taken. Apply swaps it with the
                /// designer's mode, so an undo returns to the mode the step began in.
                /// ModifyObjectModeInfoInLastRecord can overwrite it for the record at the
                /// position.
                /// </summary>
                public ObjectMode modelingMode;
                /// <summary>
                /// Filled only by AppendMaterialsRecord, which also stores each material's value at
                /// that moment in materialValues. Apply swaps every listed material against that
                /// table, so the list and the table go together.
                /// </summary>
                public ArrayList materialsRecord = new ArrayList();
                /// <summary>Each material of materialsRecord to its colours and power as recorded, swapped back on apply.</summary>
                Hashtable materialValues = new Hashtable();

                /// <summary>False when the record should leave the current character alone.</summary>
                public bool componentSelectionRestored = true;

                /// <summary>
                /// The designer whose live scene lists, current character and mode Apply swaps with
                /// the ones this record holds.
                /// </summary>
                ModelDesigner modelDesigner;
                /// <summary>
                /// The characters to snapshot. Recapture replaces it with their copies, because
                /// once the copies have gone back into the scene (a recovery with keepKey), they
                /// are the live objects the next snapshot has to clone.
                /// </summary>
                ArrayList scope = new ArrayList();
                /// <summary>
                /// One list per entry of SceneLists, in the same order; Repoint relies on index 1
                /// being the instance list. After Apply it holds the lists the scene had. It stays
                /// null for a texture paint record.
                /// </summary>
                public ArrayList[] lists;
                /// <summary>
                /// The current character as recorded, or its copy when it was in scope. Apply swaps
                /// it unless componentSelectionRestored is false.
                /// </summary>
                CharacterHolder characterCurrent;
                /// <summary>Each recorded object to the copy taken of it, which the undo puts in its place.</summary>
                public Hashtable copies = new Hashtable();
                /// <summary>For a texture paint: what the paint replaced, swapped back on apply.</summary>
                TexturePaintRecord texturePaintRecord;
                /// <summary>For a group pivot change: the group node and the pivot it had, swapped back on apply.</summary>
                public SceneExplorerControlDerived.ObjectGroupTreeNode groupPivotNode;
                /// <summary>
                /// Meaningful only when groupPivotNode is set; Apply swaps it with the node's
                /// matrix.
                /// </summary>
                public SlimDX.Matrix groupPivotMatrix;
                /// <summary>For a workplane change: the workplane as it was and whether it showed, swapped back on apply.</summary>
                WorkPlane workPlane;
                /// <summary>
                /// Kept apart from workPlane because CopyWorkPlane does not carry visibility.
                /// </summary>
                bool workPlaneVisible;
                /// <summary>The objects under the recorded ones in the Hierarchy, and their paths there, put back when those come back (an undone delete).</summary>
                Hashtable hierarchyPaths = new Hashtable();

                /// <summary>
                /// For a texture paint step: no character snapshot is taken, lists stays null, and
                /// Apply only swaps paint data. Repoint and GetAllCharacters pass over such a
                /// record because its lists are null.
                /// </summary>
                public Record(ModelDesigner modelDesigner, string description, TexturePaintRecord texturePaintRecord)
                {
                    this.modelDesigner = modelDesigner;
                    this.description = description;
                    this.flags = new UndoRedoFlags();
                    this.modelingMode = modelDesigner.currentObjectMode;
                    this.texturePaintRecord = texturePaintRecord;
                }

                /// <summary>
                /// Takes the snapshot at once, so the record describes the scene at creation. The
                /// operation then changes the originals while the copies keep the state from
                /// before.
                /// </summary>
                public Record(ModelDesigner modelDesigner, string description, UndoRedoFlags flags, ArrayList scope)
                {
                    this.modelDesigner = modelDesigner;
                    this.description = description;
                    this.flags = flags;
                    this.modelingMode = modelDesigner.currentObjectMode;
                    this.scope = scope;
                    this.Recapture();
                }

                /// <summary>
                /// A new array on each call, but its entries are the designer's live lists, so the
                /// Clear and AddRange in Apply change the scene itself. The order here fixes what
                /// each index of lists means.
                /// </summary>
                ArrayList[] SceneLists
                {
                    get
                    {
                        ModelDesigner md = this.modelDesigner;
                        return new ArrayList[] { md.meshSplineCharacters, md.instanceCharacters, md.latticeCharacters, md.cameraCharacters, md.guidlineCharacters };
                    }
                }

                /// <summary>
                /// Takes the snapshot afresh from the scene as it is now.
                /// </summary>
                public void Recapture()
                {
                    // A texture paint record has nothing to snapshot; its state lives in
                    // texturePaintRecord.
                    if (this.texturePaintRecord != null) return;
                    // Each copy keeps where its object stands in the Hierarchy and the Object Groups (as a
                    // scene file keeps it), for an undo that brings it back with none leaving, as after a delete.
                    ((SceneExplorerControlDerived)this.modelDesigner.sceneExplorerControl).StoreObjectGroups();
                    // And the objects under the recorded ones in the Hierarchy keep their paths, for the undo of their delete.
                    ArrayList under = new ArrayList();
                    // Cleared because Recapture runs again on a kept key after a recovery.
                    this.hierarchyPaths.Clear();
                    foreach (CharacterHolder ch in this.scope)
                        if (ch.hierarchyNode != null) under.AddRange(ch.hierarchyNode.Nodes);
                    // Walks the subtrees breadth first. The loop reads Count on every pass, so the
                    // child nodes appended inside it are visited too, at any depth; a foreach
                    // would fail on the growing list. Example: scope holder H has child X, whose
                    // child is Y; under starts as [X], visiting X appends Y, and both paths are
                    // kept.
                    for (int i = 0; i < under.Count; i++)
                    {
                        TreeNode node = (TreeNode)under[i];
                        under.AddRange(node.Nodes);
                        // Only nodes tagged with a CharacterHolder have a path kept, keyed by that
                        // live holder; Apply hands it back to the ones still in the scene.
                        if (node.Tag is CharacterHolder) this.hierarchyPaths[node.Tag] = ((CharacterHolder)node.Tag).hierarchyPath;
                    }
                    // Maps each original to its copy; RunBack passes this map to the earlier
                    // records so they can follow the copies when these go back into the scene.
                    Hashtable copies = this.copies = new Hashtable();
                    ArrayList scopeNew = new ArrayList();
                    foreach (CharacterHolder ch in this.scope)
                    {
                        // The copy keeps the state before the operation, and the original stays in
                        // the scene to be changed.
                        CharacterHolder copy = ch.Clone(!ch.useSelfMaterials, false, false, false);
                        // Materials are no part of undo: the copy uses the object's own ones, not the clones Clone made of
                        // them (in the order of its list), so an undo puts back an object that uses the listed materials.
                        if (ch.useSelfMaterials && !ch.isInstance) copy.UseMaterialsOf(ch);
                        // The group and the Hierarchy path go with the copy, so that once it
                        // replaces the original it stands where the original did.
                        copy.groupHolder = ch.groupHolder;
                        copy.hierarchyPath = ch.hierarchyPath;
                        // The copy keeps the object's selection, so an undo leaves it selected.
                        if (ch.Selected) copy.Selected = true;
                        // And the picked polygons and edges inside it (vertices keep theirs as their weight,
                        // each component its note that it has selected vertices); the copy holds each
                        // component's items in order without the holes.
                        for (int i = 0; i < ch.components.Count && i < copy.components.Count; i++)
                        {
                            // Components are paired by index, up to the shorter list; a pair where
                            // either entry is not a Component is skipped.
                            Component s = ch.components[i] as Component, t = copy.components[i] as Component;
                            if (s == null || t == null) continue;
                            t.hasSelectedVertices = s.hasSelectedVertices;
                            // Maps each source vertex to its copy by order, skipping the nulls in
                            // the source, because the copy's arrays have no holes. Example: source
                            // [A, null, B] against copy [A', B'] maps A to A' and B to B'.
                            Hashtable verts = new Hashtable();
                            int k = 0;
                            foreach (BaseVertex v in s.ar_Vertexs) if (v != null) verts[v] = t.ar_Vertexs[k++];
                            k = 0;
                            // Polygons are matched the same way, by order over the non-null ones,
                            // so their selected flag carries across.
                            foreach (BasePolygon p in s.ar_Polys) if (p != null) t.ar_Polys[k++].selected = p.selected;
                            // An edge is not matched by order: the copied edge is the one shared
                            // by the copies of its two end vertices, found through the vertex map.
                            foreach (BaseEdge e in s.ar_Edges)
                                if (e != null && e.selected) BaseVertex.GetCommonEdge((BaseVertex)verts[BaseEdge.GetVertA(e)], (BaseVertex)verts[BaseEdge.GetVertB(e)]).selected = true;
                        }
                        // Keyed by the original, which the code below uses to put the copy in
                        // place of the original in the scene lists and as the current character.
                        copies[ch] = copy;
                        scopeNew.Add(copy);
                    }
                    this.scope = scopeNew;

                    // Each scene list is held with the scoped characters replaced by their copies
                    // in the same slot, and every other character by reference. Example: meshes
                    // [A, B, C] with B in scope give [A, B', C], and the index match in Apply
                    // later finds B' in B's slot.
                    ArrayList[] scene = this.SceneLists;
                    this.lists = new ArrayList[scene.Length];
                    for (int i = 0; i < scene.Length; i++)
                    {
                        this.lists[i] = new ArrayList();
                        foreach (object ch in scene[i])
                            this.lists[i].Add(copies.ContainsKey(ch) ? copies[ch] : ch);
                    }
                    // When the current character is in scope, the record holds its copy, so an
                    // undo makes the copy current.
                    CharacterHolder cur = this.modelDesigner.characterCurrent;
                    this.characterCurrent = cur != null && copies.ContainsKey(cur) ? (CharacterHolder)copies[cur] : cur;
                }

                /// <summary>
                /// Puts the recorded state into the scene and keeps the state it replaced, so the
                /// next Apply goes back.
                /// </summary>
                public void Apply()
                {
                    // A texture paint record only swaps paint data and leaves the lists, the mode
                    // and the current character alone.
                    if (this.texturePaintRecord != null)
                    {
                        this.ApplyTexturePaint();
                        return;
                    }

                    // The swap keeps the matrix the node had, so the next Apply turns it back.
                    if (this.groupPivotNode != null)
                    {
                        SlimDX.Matrix pivot = this.groupPivotNode.matrix;
                        this.groupPivotNode.matrix = this.groupPivotMatrix;
                        this.groupPivotMatrix = pivot;
                    }

                    // workPlane is set only by SwapWorkPlane, which a workplane key calls at
                    // creation; any other record skips this step.
                    if (this.workPlane != null) this.SwapWorkPlane();

                    foreach (SkinMaterial sm in this.materialsRecord) this.SwapMaterial(sm);

                    ArrayList[] scene = this.SceneLists;
                    // Each object put back in the place of another (at its index) takes over its nodes in the Scene Explorer;
                    // the others that come back go to the place they had.
                    Hashtable replaced = new Hashtable();
                    ArrayList restored = new ArrayList();
                    for (int i = 0; i < scene.Length; i++)
                    {
                        // current is copied before the scene list is overwritten. It becomes this
                        // record's list, so the next Apply restores it.
                        ArrayList current = new ArrayList(scene[i]);
                        // A slot where neither object appears in the other list counts as a
                        // replacement: the recorded object takes the place of the scene one.
                        // Example: scene [A, B, C] and record [A, B', C]; at index 1, B is not
                        // recorded and B' is not in the scene, so B maps to B'.
                        for (int j = 0; j < current.Count && j < this.lists[i].Count; j++)
                            if (!this.lists[i].Contains(current[j]) && !current.Contains(this.lists[i][j])) replaced[current[j]] = this.lists[i][j];
                        // Recorded objects that are not in the scene come back. For an undone
                        // delete, scene [A, C] against record [A, B, C] gives no replacement,
                        // since C is in both lists, and B comes back.
                        foreach (object ch in this.lists[i])
                            if (!current.Contains(ch)) restored.Add(ch);
                        scene[i].Clear();
                        scene[i].AddRange(this.lists[i]);
                        this.lists[i] = current;
                    }
                    // A replacement already takes over its predecessor's nodes, so restored ends
                    // up with only the objects that return without one.
                    foreach (object ch in replaced.Values) restored.Remove(ch);
                    // Instances whose source left the scene follow its replacement.
                    RepointInstances(this.modelDesigner.instanceCharacters, replaced);
                    // The objects that stood under those coming back went to the top when these went: they go back
                    // under them too, and keep the groups they are in (no group is added to them).
                    if (restored.Count > 0)
                    {
                        ArrayList all = this.modelDesigner.AllCharacters;
                        foreach (CharacterHolder ch in this.hierarchyPaths.Keys)
                            if (all.Contains(ch) && !restored.Contains(ch))
                            {
                                ch.hierarchyPath = (ArrayList)this.hierarchyPaths[ch];
                                ch.groupHolder = null;
                                restored.Add(ch);
                            }
                    }
                    ((SceneExplorerControlDerived)this.modelDesigner.sceneExplorerControl).ReplaceNodeObjects(replaced, restored);

                    // RemoveComponentSelectionInfoFromTemporaryRecord turns this off; the
                    // designer's current character and the record's then both stay as they are.
                    if (this.componentSelectionRestored)
                    {
                        CharacterHolder cur = this.modelDesigner.characterCurrent;
                        this.modelDesigner.characterCurrent = this.characterCurrent;
                        this.characterCurrent = cur;
                    }

                    // The mode is read from the field and written through CurrentObjectMode, then
                    // kept so the next Apply turns it back.
                    ObjectMode mode = this.modelDesigner.currentObjectMode;
                    this.modelDesigner.CurrentObjectMode = this.modelingMode;
                    this.modelingMode = mode;

                    this.modelDesigner.changeFlags.selectionChanged = true;
                }

                /// <summary>The instances of an object that left follow the one put in its place.</summary>
                static void RepointInstances(ArrayList instances, Hashtable replaced)
                {
                    // Both source references follow the replacement: the instance source through
                    // ReplaceInstanceSource, the direct source by plain assignment. Sources not in
                    // replaced stay.
                    foreach (CharacterHolder ch in instances)
                    {
                        if (ch.instanceSourceCharacterHolder != null && replaced.ContainsKey(ch.instanceSourceCharacterHolder)) ch.ReplaceInstanceSource((CharacterHolder)replaced[ch.instanceSourceCharacterHolder]);
                        if (ch.directInstanceSourceCharacterHolder != null && replaced.ContainsKey(ch.directInstanceSourceCharacterHolder)) ch.directInstanceSourceCharacterHolder = (CharacterHolder)replaced[ch.directInstanceSourceCharacterHolder];
                    }
                }

                /// <summary>
                /// A later step, undone or cancelled, put in the place of each object it had changed in place the copy taken
                /// before (copies: object to copy). This record, of a state before that change, holds the copies instead,
                /// and keys its own copies and Hierarchy paths on them.
                /// </summary>
                public void Repoint(Hashtable copies)
                {
                    // Texture paint records have no lists and nothing to repoint.
                    if (this.lists == null) return;
                    // Example: a later step changed X in place, and its undo put the copy X' back.
                    // This record's [A, X] becomes [A, X'], so applying it later puts in the
                    // object that is live.
                    foreach (ArrayList list in this.lists)
                        for (int i = 0; i < list.Count; i++)
                            if (copies.ContainsKey(list[i])) list[i] = copies[list[i]];
                    if (this.characterCurrent != null && copies.ContainsKey(this.characterCurrent)) this.characterCurrent = (CharacterHolder)copies[this.characterCurrent];
                    // lists[1] holds this record's instances, going by the order of SceneLists;
                    // their sources move to the copies as well.
                    RepointInstances(this.lists[1], copies);
                    // The keys move too, so a later Recapture or Apply finds its entries under the
                    // live objects; the values are kept as they are.
                    this.copies = Rekey(this.copies, copies);
                    this.hierarchyPaths = Rekey(this.hierarchyPaths, copies);
                }

                static Hashtable Rekey(Hashtable table, Hashtable copies)
                {
                    Hashtable rekeyed = new Hashtable();
                    // A key with no entry in copies is kept unchanged.
                    foreach (DictionaryEntry e in table) rekeyed[copies.ContainsKey(e.Key) ? copies[e.Key] : e.Key] = e.Value;
                    return rekeyed;
                }

                /// <summary>Keeps the workplane as it is; with one kept already, puts that one in its place.</summary>
                public void SwapWorkPlane()
                {
                    // The first call, at key creation, only keeps a copy of the live workplane and
                    // its visibility. A later call, from Apply, keeps the live state again and
                    // writes the kept one onto the live workplane object, so the calls alternate
                    // between the two states.
                    WorkPlane wp = this.modelDesigner.graphicWindow.workPlane, was = this.workPlane;
                    bool visible = this.workPlaneVisible;
                    // A fresh WorkPlane holds the copy, so later edits to the live one leave it
                    // alone.
                    this.workPlane = CopyWorkPlane(wp, new WorkPlane(wp.matrix));
                    this.workPlaneVisible = wp.visible;
                    if (was == null) return;
                    // Copies the kept fields onto the live object in place, then sets
                    // lockedInternal through its property from the kept lockedInternalCore.
                    CopyWorkPlane(was, wp).lockedInternal = was.lockedInternalCore;
                    wp.visible = visible;
                }

                static WorkPlane CopyWorkPlane(WorkPlane from, WorkPlane to)
                {
                    // Visibility is not among the fields copied here; SwapWorkPlane handles it
                    // separately.
                    to.matrix = from.matrix;
                    to.vScale = from.vScale;
                    to.lockedInternalCore = from.lockedInternalCore;
                    to.worldAxisIndex = from.worldAxisIndex;
                    to.refMatBeforeUnlocked = from.refMatBeforeUnlocked;
                    to.refOffsetMatrix = from.refOffsetMatrix;
                    return to;
                }

                /// <summary>
                /// Swaps each material's paint stacks, and for a collapse the replaced texels,
                /// with the ones held.
                /// </summary>
                void ApplyTexturePaint()
                {
                    // Each swap is its own inverse: the first Apply gives the material the stacks
                    // held here and keeps its own, and the next Apply swaps them back.
                    foreach (TexturePaintRecord.TexturePaintInfo tpi in this.texturePaintRecord.texturePaintInfos)
                    {
                        SkinMaterial sm = tpi.skinMaterial;
                        SkinMaterial.PixelPaintStack[,] stacks = sm.pixelPaintStacks;
                        sm.pixelPaintStacks = tpi.pixelPaintStacks;
                        tpi.pixelPaintStacks = stacks;
                        // Texels are swapped only when the info lists brush pixels and the
                        // material has dataCompare. Each stored colour goes in, and the colour it
                        // replaces is kept in its place.
                        if (tpi.textureBrushPaintInfos != null && sm.dataCompare != null)
                        {
                            foreach (TexturePaintRecord.TexturePaintInfo.PixelInfo pi in tpi.textureBrushPaintInfos)
                            {
                                int color = sm.dataCompare[pi.x, pi.y];
                                sm.dataCompare[pi.x, pi.y] = pi.color;
                                pi.color = color;
                            }
                        }
                    }
                    // The owner of the painted materials is marked modified in either direction.
                    this.texturePaintRecord.characterHolder.modified = true;
                    this.modelDesigner.changeFlags.selectionChanged = true;
                }

                /// <summary>
                /// True when ch is in any of the recorded lists; used so a removed character is not
                /// added twice.
                /// </summary>
                bool Holds(object ch)
                {
                    foreach (ArrayList list in this.lists)
                        if (list.Contains(ch)) return true;
                    return false;
                }

                public void AppendMaterialsRecord(ArrayList list)
                {
                    // A null list adds nothing.
                    if (list == null) return;
                    this.materialsRecord.AddRange(list);
                    // The value taken at this call is what the first Apply gives back.
                    foreach (SkinMaterial sm in list) this.materialValues[sm] = sm.material;
                }

                /// <summary>Gives sm the colours and power held and keeps the ones it had; the Materials and Simple Material panels and the material editor show them.</summary>
                void SwapMaterial(SkinMaterial sm)
                {
                    SlimDX.Direct3D9.Material material = sm.material;
                    sm.material = (SlimDX.Direct3D9.Material)this.materialValues[sm];
                    this.materialValues[sm] = material;
                    this.modelDesigner.materialLibraryControl.ShowMaterialChange(sm);
                }

                /// <summary>
                /// Characters added after the record was taken are not part of its state, and
                /// characters removed since are.
                /// </summary>
                public void AppendAddRemoveCharacters(ArrayList added, ArrayList removed)
                {
                    // An added character left out of every list is taken out of the scene when the
                    // record is applied.
                    if (added != null)
                        foreach (object ch in added)
                            foreach (ArrayList list in this.lists) list.Remove(ch);
                    // A removed character the record does not yet hold is appended to the first
                    // list, meshSplineCharacters, whatever its kind, so applying the record brings
                    // it back there.
                    if (removed != null)
                        foreach (object ch in removed)
                            if (!this.Holds(ch)) this.lists[0].Add(ch);
                }

                public override string ToString()
                {
                    return this.description;
                }
            }

            ModelDesigner modelDesigner;
            /// <summary>
            /// Oldest first. position indexes the last applied record, and is -1 when no record is
            /// applied or the history is empty.
            /// </summary>
            ArrayList records = new ArrayList();
            int position = -1;

            /// <summary>Records kept at most, the window's undo levels; the oldest go first.</summary>
            int MaxNumRecords
            {
                // Never below 1, so a confirmed key always stays in the history; 200 when there is
                // no graphic window.
                get { return this.modelDesigner.graphicWindow != null ? Math.Max(1, this.modelDesigner.graphicWindow.undoLevels) : 200; }
            }

            /// <summary>
            /// The open key an operation is building, later confirmed into the history or recovered
            /// from. Any call to CreateTemperary replaces it without restoring the scene.
            /// </summary>
            public Record temperaryRecordInternal;
            /// <summary>
            /// The second slot, filled by MoveTemporaryKeyToTemporaryKey2 so the first can hold
            /// another key; it is confirmed or recovered on its own.
            /// </summary>
            Record temperaryRecordInternal2;
            /// <summary>
            /// Taken by CreatePrerecordedSubobjectSelectionRecord; it is only ever recovered from
            /// and never confirmed into the history.
            /// </summary>
            Record prerecordedSelectionRecord;

            /// <summary>True while an undo or redo is being applied.</summary>
            public bool inAction;
            /// <summary>
            /// Cleared by ConfirmTemperaryKey.
            /// </summary>
            public bool mouseUpPrevValueCreationBlockedFlag;

            /// <summary>Vertex to the vertex welded to it, whose position follows it.</summary>
            public Hashtable autoWeldTable = new Hashtable();

            public UndoRedoManager(ModelDesigner modelDesigner)
            {
                this.modelDesigner = modelDesigner;
            }

            public ArrayList Records
            {
                get { return this.records; }
            }

            public int Position
            {
                get { return this.position; }
            }

            /// <summary>
            /// True while the position points at a record.
            /// </summary>
            public bool CanUndo
            {
                get { return this.position > -1; }
            }

            /// <summary>
            /// True while records lie after the position, that is, undone steps that no new Push
            /// has cut off yet.
            /// </summary>
            public bool CanRedo
            {
                get { return this.position < this.records.Count - 1; }
            }

            public bool HasTemperaryRecord
            {
                get { return this.temperaryRecordInternal != null; }
            }

            public bool HasTemperaryRecord2
            {
                get { return this.temperaryRecordInternal2 != null; }
            }

            public bool IsAutoWeldTablePopulated
            {
                get { return this.autoWeldTable.Count > 0; }
            }

            #region history

            /// <summary>
            /// Drops the history and the three open records; autoWeldTable is kept.
            /// </summary>
            public void Clear()
            {
                this.records.Clear();
                this.position = -1;
                this.temperaryRecordInternal = null;
                this.temperaryRecordInternal2 = null;
                this.prerecordedSelectionRecord = null;
            }

            /// <summary>
            /// Drops the key without restoring: the scene keeps the operation's changes, and no
            /// step in the history covers them.
            /// </summary>
            public void ClearTemporaryKey()
            {
                this.temperaryRecordInternal = null;
            }

            public void ClearTemporaryRecord()
            {
                this.ClearTemporaryKey();
            }

            /// <summary>
            /// A new step cuts off the redo branch first. Example: with five records at position 2,
            /// RemoveRange(3, 2) leaves records 0 to 2, and the new record becomes 3.
            /// </summary>
            void Push(Record record)
            {
                if (this.position < this.records.Count - 1)
                    this.records.RemoveRange(this.position + 1, this.records.Count - this.position - 1);
                this.records.Add(record);
                // Trimming comes before the position is set, so the position ends on the new
                // record even after old ones are dropped.
                this.RemoveRedundantData();
                this.position = this.records.Count - 1;
            }

            /// <summary>
            /// Drops the oldest records beyond the limit.
            /// </summary>
            public void RemoveRedundantData()
            {
                // Example: with a limit of 200 and 201 records, record 0 is dropped and the
                // position moves back by one; it never goes below -1.
                int excess = this.records.Count - this.MaxNumRecords;
                if (excess > 0)
                {
                    this.records.RemoveRange(0, excess);
                    this.position = Math.Max(-1, this.position - excess);
                }
            }

            public void Undo()
            {
                // UndoNoWait does the work; the open tool is told and the views are redrawn once
                // afterwards.
                this.UndoNoWait();
                this.OnUndoRedo();
                this.Refresh();
            }

            /// <summary>
            /// Undoes one step without redrawing.
            /// </summary>
            public void UndoNoWait()
            {
                if (this.position < 0) return;
                // RunBack repoints only records 0 to position - 1, the ones before the undone
                // step. The step itself keeps the lists it swapped out, ready for a redo.
                this.RunBack((Record)this.records[this.position], this.position);
                this.position--;
            }

            public void Redo()
            {
                // With nothing after the position there is nothing to redo.
                if (this.position >= this.records.Count - 1) return;
                this.position++;
                // Redo uses Run, not RunBack, so no earlier record is repointed.
                this.Run((Record)this.records[this.position]);
                this.OnUndoRedo();
                this.Refresh();
            }

            void Run(Record record)
            {
                // inAction stays true for the whole of Apply and is reset in finally, also on
                // failure.
                this.inAction = true;
                try
                {
                    record.Apply();
                }
                catch (Exception e)
                {
                    // A failing Apply is reported only in debugging mode and is otherwise
                    // swallowed; the callers still move the position.
                    if (AbstractGraphicWindow.DebugingStatic)
                        MessageBox.Show(e.ToString());
                }
                finally
                {
                    this.inAction = false;
                }
            }

            /// <summary>Puts back the record's state; the steps before it take the copies it put in place of the objects it changed.</summary>
            void RunBack(Record record, int earlier)
            {
                // Applies the record, then repoints records 0 to earlier - 1 with its map of
                // originals to copies.
                this.Run(record);
                for (int i = 0; i < earlier; i++) ((Record)this.records[i]).Repoint(record.copies);
            }

            /// <summary>The open tool takes up the objects the steps put back.</summary>
            void OnUndoRedo()
            {
                // Only when a tool is open.
                if (this.modelDesigner.currentOperation != null) this.modelDesigner.currentOperation.OnUndoRedo();
            }

            void Refresh()
            {
                this.modelDesigner.changeFlags.selectionChanged = true;
                // Without a graphic window only the flag is set.
                if (this.modelDesigner.graphicWindow != null)
                    this.modelDesigner.graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// The descriptions of the steps in the given direction, the nearest first.
            /// </summary>
            public ArrayList GetActionDiscriptions(bool forUndo)
            {
                // Example: with four records at position 1, the undo list is records 1 and 0, and
                // the redo list is records 2 and 3.
                ArrayList descriptions = new ArrayList();
                if (forUndo)
                    for (int i = this.position; i > -1; i--) descriptions.Add(((Record)this.records[i]).description);
                else
                    for (int i = this.position + 1; i < this.records.Count; i++) descriptions.Add(((Record)this.records[i]).description);
                return descriptions;
            }

            public void DoAction(int passes, bool forUndo)
            {
                // Each undo pass goes through UndoNoWait, with its repointing; each redo pass
                // applies the next record if there is one. Passes beyond the available steps do
                // nothing, and the tool and the views are updated once after all passes.
                for (int i = 0; i < passes; i++)
                {
                    if (forUndo) this.UndoNoWait();
                    else if (this.position < this.records.Count - 1) this.Run((Record)this.records[++this.position]);
                }
                this.OnUndoRedo();
                this.Refresh();
            }

            public void ModifyObjectModeInfoInLastRecord(ObjectMode modelingMode)
            {
                // The record at the position, the last applied one, which need not be the last in
                // the list.
                if (this.position > -1)
                    ((Record)this.records[this.position]).modelingMode = modelingMode;
            }

            public void AppendAddRemoveCharacterRecord(ArrayList added, ArrayList removed)
            {
                // Nothing happens when no record is applied.
                if (this.position > -1)
                    ((Record)this.records[this.position]).AppendAddRemoveCharacters(added, removed);
            }

            #endregion

            #region temporary keys

            /// <summary>
            /// Takes the snapshot of the characters found in scope (holders, components, or lists
            /// of them at any depth); with none found, of the selected characters and the current
            /// one. The snapshot becomes the temporary key.
            /// </summary>
            public Record CreateTemperary(string description, UndoRedoFlags flags, params object[] scope)
            {
                // Nested lists and components are flattened into distinct holders.
                ArrayList holders = new ArrayList();
                foreach (object o in scope) CollectCharacters(o, holders);
                // The fallback for an empty scope: the selected characters plus the current one,
                // added only once.
                if (holders.Count == 0)
                {
                    holders = this.modelDesigner.AllSelectedCharacters;
                    if (this.modelDesigner.characterCurrent != null && !holders.Contains(this.modelDesigner.characterCurrent))
                        holders.Add(this.modelDesigner.characterCurrent);
                }
                // A key already open is replaced without being restored or confirmed.
                this.temperaryRecordInternal = new Record(this.modelDesigner, description, flags != null ? flags : new UndoRedoFlags(), holders);
                return this.temperaryRecordInternal;
            }

            static void CollectCharacters(object o, ArrayList holders)
            {
                // A Component stands for its holder.
                CharacterHolder ch = o as CharacterHolder;
                if (ch == null && o is Component) ch = ((Component)o).characterHolder;
                if (ch != null)
                {
                    // Each holder is added once, however often it is reached.
                    if (!holders.Contains(ch)) holders.Add(ch);
                }
                else if (o is IEnumerable && !(o is string))
                {
                    // Strings are excluded because they enumerate their characters. A null entry
                    // is neither a holder nor enumerable and adds nothing, which is how a null
                    // scope leads to the selection fallback.
                    foreach (object item in (IEnumerable)o) CollectCharacters(item, holders);
                }
            }

            public void ConfirmTemperaryKey()
            {
                // With no key open it does nothing, including clearing the flag below.
                if (this.temperaryRecordInternal == null) return;
                this.Push(this.temperaryRecordInternal);
                this.temperaryRecordInternal = null;
                this.mouseUpPrevValueCreationBlockedFlag = false;
            }

            public void ConfirmTemperaryKey(string description)
            {
                if (this.temperaryRecordInternal != null) this.temperaryRecordInternal.description = description;
                this.ConfirmTemperaryKey();
            }

            /// <summary>
            /// Confirms the key; with the second key kept, that one is confirmed too, after it.
            /// </summary>
            public void ConfirmTemperaryKey(bool withSecondKey)
            {
                // The first key goes in before the second, so an undo reverses the second one
                // first.
                this.ConfirmTemperaryKey();
                if (withSecondKey) this.ConfirmTemperaryKey2();
            }

            public void UnconfirmTemperaryKey()
            {
                // Same effect as ClearTemporaryKey: the scene keeps the changes.
                this.temperaryRecordInternal = null;
            }

            public void ConfirmAsTemperaryKey(Record record)
            {
                // Installs a record the caller holds as the key, replacing any open one.
                this.temperaryRecordInternal = record;
            }

            public void RecoverFromTemperaryKey()
            {
                this.RecoverFromTemperaryKey(false, true);
            }

            public void RecoverFromTemperaryKey(bool keepKey)
            {
                this.RecoverFromTemperaryKey(keepKey, true);
            }

            /// <summary>
            /// Puts back the state of the temporary key, cancelling the operation. With keepKey the
            /// key stays, taken afresh from the restored state, for the operation to try again.
            /// </summary>
            public void RecoverFromTemperaryKey(bool keepKey, bool refresh)
            {
                // With no key there is no effect and no refresh either.
                if (this.temperaryRecordInternal == null) return;
                this.RecoverFromKey(this.temperaryRecordInternal, keepKey);
                if (!keepKey) this.temperaryRecordInternal = null;
                if (refresh) this.Refresh();
            }

            public void RecoverFromKey(Record record)
            {
                this.RecoverFromKey(record, false);
            }

            public void RecoverFromKey(Record record, bool keepKey)
            {
                if (record == null) return;
                // Every confirmed record up to the position is repointed, since the key's state
                // comes later than all of them.
                this.RunBack(record, this.position + 1);
                // The key's scope now names the copies that are back in the scene, so the fresh
                // snapshot clones those.
                if (keepKey) record.Recapture();
            }

            public void MoveTemporaryKeyToTemporaryKey2()
            {
                // Frees the first slot for another key while the earlier one waits here.
                this.temperaryRecordInternal2 = this.temperaryRecordInternal;
                this.temperaryRecordInternal = null;
            }

            public void ConfirmTemperaryKey2()
            {
                if (this.temperaryRecordInternal2 == null) return;
                this.Push(this.temperaryRecordInternal2);
                this.temperaryRecordInternal2 = null;
            }

            public void RecoverFromTemperaryKey2()
            {
                // Restores the second key's state and drops it, whether or not a first key is
                // open.
                if (this.temperaryRecordInternal2 == null) return;
                this.RunBack(this.temperaryRecordInternal2, this.position + 1);
                this.temperaryRecordInternal2 = null;
                this.Refresh();
            }

            public void RemoveComponentSelectionInfoFromTemporaryRecord()
            {
                // The record then leaves the current character unchanged when it is applied.
                if (this.temperaryRecordInternal != null) this.temperaryRecordInternal.componentSelectionRestored = false;
            }

            public void CreatePrerecordedSubobjectSelectionRecord()
            {
                // Snapshots the selected characters and the current one; the record stays outside
                // the history and apart from any temporary key.
                this.prerecordedSelectionRecord = new Record(this.modelDesigner, "Selection", new UndoRedoFlags(), this.SelectionScope());
            }

            public void RecoverFromSelectionRecord()
            {
                if (this.prerecordedSelectionRecord == null) return;
                this.RunBack(this.prerecordedSelectionRecord, this.position + 1);
                this.prerecordedSelectionRecord = null;
                this.Refresh();
            }

            ArrayList SelectionScope()
            {
                // The same set CreateTemperary falls back to.
                ArrayList holders = this.modelDesigner.AllSelectedCharacters;
                if (this.modelDesigner.characterCurrent != null && !holders.Contains(this.modelDesigner.characterCurrent))
                    holders.Add(this.modelDesigner.characterCurrent);
                return holders;
            }

            /// <summary>A selection change is recorded and confirmed at once.</summary>
            Record CreateSelectionKey(string description, object scope)
            {
                // Passes scope as one object for CollectCharacters to flatten. Any open temporary
                // key is replaced, and the new one is pushed at once.
                Record record = this.CreateTemperary(description, null, scope);
                this.ConfirmTemperaryKey();
                return record;
            }

            #endregion

            #region keys of the operations

            /// <summary>
            /// Each of these passes a null scope, so the key covers the selected characters and the
            /// current one.
            /// </summary>
            public Record CreateVertexSelectionKey() { return this.CreateSelectionKey("Vertex selection", null); }
            public Record CreateEdgeSelectionKey() { return this.CreateSelectionKey("Edge selection", null); }
            public Record CreatePolygonSelectionKey() { return this.CreateSelectionKey("Polygon selection", null); }
            public Record CreatePolygonSelectionKey(ArrayList characterHolders) { return this.CreateSelectionKey("Polygon selection", characterHolders); }
            public Record CreateComponentSelectionKey() { return this.CreateSelectionKey("Mesh selection", null); }
            /// <summary>The key holds the objects about to be selected as well as the selected ones, so its undo unselects them.</summary>
            public Record CreateCharacterSelectionKey(ArrayList characters = null) { return this.CreateSelectionKey("Object selection", new object[] { this.SelectionScope(), characters }); }
            public Record CreateSplineVertexSelectionKey() { return this.CreateSelectionKey("Spline vertex selection", null); }
            public Record CreateLatticeVertexSelectionKey(string description) { return this.CreateSelectionKey(description, null); }
            public Record CreateUVUnwrapSelectionKey(string description) { return this.CreateSelectionKey(description, null); }
            /// <summary>
            /// These keys stay open until the tool confirms or recovers them.
            /// </summary>
            public Record CreateTemperaryVertexSelectionKey() { return this.CreateTemperary("Vertex selection", null); }
            public Record CreateTemperaryEdgeSelectionKey() { return this.CreateTemperary("Edge selection", null); }
            public Record CreateTemperaryEdgeSelectionKey(UndoRedoFlags flags) { return this.CreateTemperary("Edge selection", flags); }

            /// <summary>
            /// Each key snapshots whole characters; only the arguments passed on to CreateTemperary
            /// choose which ones, and a record keeps no finer scope than that.
            /// </summary>
            public Record CreateTemperarySplineKey(string description, object characters, bool selectionIncluded) { return this.CreateTemperary(description, null, characters); }
            public Record CreateTemperaryVertexPositionRecord(string description, object characters, object components, object a, object vertices, bool b) { return this.CreateTemperary(description, null, characters, components); }
            public Record CreateTemperaryVertexPositionRecord(string description, object components, object a, object vertices, bool b) { return this.CreateTemperary(description, null, components); }
            public Record CreateTemperaryVertexNormalPositionRecord(string description, object characters, object components, object a, object b, object c, object d, object e, object f, bool g, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryVertexNormalPositionRecord(string description, object characters, object components, object a, object b, object c, object d, object e, object f, object h, bool g, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemporaryVertexDeformRecord(string description, object characters, object a, object objects, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, objects); }

            /// <summary>
            /// Takes the temporary vertex position key again, over the vertices the tweak really
            /// holds.
            /// </summary>
            public Record ReplaceTemperaryVertexPositionRecord(object characters, object components, object a, object b)
            {
                // Reuses the open key's description, or Move vertices when there is none; the new
                // key replaces the open one without restoring.
                string description = this.temperaryRecordInternal != null ? this.temperaryRecordInternal.description : "Move vertices";
                return this.CreateTemperary(description, null, characters, components);
            }

            public Record CreateTemperaryFrameMatricesKey(string description, object characters, object components, object frames) { return this.CreateTemperary(description, null, characters, components); }
            public Record CreateTemperaryFrameScaleKey(string description, CharacterHolder character, object frames, object frame) { return this.CreateTemperary(description, null, character); }
            /// <summary>
            /// Confirmed at once, before the frames change, so the record holds the state from
            /// before.
            /// </summary>
            public Record CreateFrameSetKey(string description, CharacterHolder character, object frameRoot) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateTemperaryComponentsFramesKey(string description, object characters, object components, object frames) { return this.CreateTemperary(description, null, characters, components); }
            public Record CreateTemperaryCharacterManipulationKey(string description, object characters) { return this.CreateTemperary(description, null, characters); }
            public Record CreateTemperaryCharacterManipulationKey(string description, object pathCharacter, object characters, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, pathCharacter, characters); }
            public Record CreateTemperaryCharacterManipulationAndAddCharactersKey(string description, object characters, object charactersNew) { return this.CreateTemperary(description, null, characters); }
            /// <summary>
            /// Keeps the group node picked in the Scene Explorer and its pivot, which undo and redo
            /// put back; only the characters given are copied, so the group's objects stay its own.
            /// </summary>
            public Record CreateTemperaryGroupPivotManipulationKey(object characters)
            {
                // Goes straight to CollectCharacters, so an empty argument means no character is
                // copied; there is no fallback to the selection here.
                ArrayList holders = new ArrayList();
                CollectCharacters(characters, holders);
                Record r = this.temperaryRecordInternal = new Record(this.modelDesigner, "Manipulate group pivot", new UndoRedoFlags(), holders);
                // The pivot is kept only when a group node is selected; otherwise Apply leaves
                // every pivot alone.
                r.groupPivotNode = this.modelDesigner.sceneExplorerControl.SelectedGroupNode;
                if (r.groupPivotNode != null) r.groupPivotMatrix = r.groupPivotNode.matrix;
                return r;
            }
            /// <summary>
            /// No scope, so the selected characters and the current one are copied.
            /// </summary>
            public Record CreateTemperaryManipulatorTransformKey(string description) { return this.CreateTemperary(description, null); }
            /// <summary>
            /// This first call to SwapWorkPlane keeps the live workplane, so Apply can put it back.
            /// </summary>
            public Record CreateTemproraryWorkplaneKey(string description) { Record r = this.CreateTemperary(description, null); r.SwapWorkPlane(); return r; }

            public Record CreateTemperaryWeldKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Weld vertices", flags, characters, components); }
            public Record CreateTemperaryConnectEdgeKey(object characters, object vertices, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Connect edges", flags, characters); }
            public Record CreateTemperaryVertexInsertKey(object characters, object vertices, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Insert vertex", flags, characters); }
            public Record CreateTemperaryInsertVertexKey(object characters, object components, object extraInfos, UndoRedoFlags flags) { return this.CreateTemperary("Insert vertex", flags, characters, components); }
            public Record CreateTemperaryBreakEdgeKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryBridgeHoleKey(string description, object charactersDeleted, object characters, object components, object componentsCreated, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, charactersDeleted, characters, components); }
            public Record CreateTemperaryCapHoleKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Cap hole", flags, characters, components); }
            public Record CreateTemperaryChamferEdgeKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Chamfer edges", flags, characters, components); }
            public Record CreateTemperaryPolygonCreateKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryPolygonCreateKey_FromDrawMesh(string description, object components, object componentLists, object jointRecords, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, components, componentLists); }
            public Record CreateTemperaryPolygonDetachKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryPolygonDetachToComponentKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryPolygonSliceKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Slice polygons", flags, characters, components); }
            public Record CreateTemperaryPolygonFlipKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Flip polygons", flags, characters, components); }
            public Record CreateTemperaryRemovePolygonKey(object characters, object components, object vertices, UndoRedoFlags flags) { return this.CreateTemperary("Remove polygons", flags, characters, components); }
            public Record CreateTemperarySimplifyKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Simplify", flags, characters, components); }
            public Record CreateTemperarySubDivisionKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Subdivide", flags, characters, components); }
            public Record CreateTemperaryTopologyKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryWholeObjectKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryExtrudePolygonKey(string description, object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryInsetPolygonKey(string description, object characters, object polys, object edges, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters); }
            public Record CreateTemperaryEdgeVertexOrderKey(string description, object characters, object components, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateVertexSymmetryKey(string description, object characters, object components, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, components); }
            public Record CreateTemperaryComponentCutKey(object characters, object components, object polys, UndoRedoFlags flags) { return this.CreateTemperary("Cut", flags, characters, components); }
            public Record CreateTemperaryComponentMergeKey(object componentA, object componentB, bool removeB) { return this.CreateTemperary("Merge meshes", null, componentA, componentB); }
            public Record CreateTemperaryBooleanKey(object host, object target, bool copyTarget, bool a, bool removeTarget) { return this.CreateTemperary("Boolean", null, host, target); }
            /// <summary>
            /// Keys like this one are confirmed right after the snapshot, so the caller takes them
            /// before changing anything.
            /// </summary>
            public Record CreateIsolatedVertexCreationKey(object component) { Record r = this.CreateTemperary("Create vertex", null, component); this.ConfirmTemperaryKey(); return r; }
            public Record CreateComponentSetKey(string description, CharacterHolder character) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateComponentNameKey(object component) { Record r = this.CreateTemperary("Rename mesh", null, component); this.ConfirmTemperaryKey(); return r; }
            public Record CreateCharacterNameKey(CharacterHolder character) { Record r = this.CreateTemperary("Rename object", null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateCharacterMatCapAssignmentKey(object characters) { Record r = this.CreateTemperary("Assign matcap", null, characters); this.ConfirmTemperaryKey(); return r; }
            public Record CreateSurfaceDeformBingingRemoveKey(object character, object component) { Record r = this.CreateTemperary("Remove surface deform binding", null, character, component); this.ConfirmTemperaryKey(); return r; }

            public Record CreateVertexGroupRecord(string description, CharacterHolder character, object components, object vertices) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateEdgeGroupRecord(string description, CharacterHolder character, object components, object edges) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreatePolygonGroupRecord(string description, CharacterHolder character, object components, object polys) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateEdgeSubdCreaseGroupInfoKey(string description, CharacterHolder character, object components, object edges) { Record r = this.CreateTemperary(description, null, character); this.ConfirmTemperaryKey(); return r; }
            public Record CreateTemporaryEdgeSubdCreaseGroupInfoKey(string description, CharacterHolder character, object components, object edges) { return this.CreateTemperary(description, null, character); }
            public Record CreateTemporaryEdgeCreaseKey(object characters, object components, object edges) { return this.CreateTemperary("Edge crease", null, characters, components); }

            public Record CreateTemperaryTextureGroupKey(string description, object component, object groups) { return this.CreateTemperary(description, null, component); }
            public Record CreateTemperaryVertexUVKey(string description, object component, object vertices) { return this.CreateTemperary(description, null, component); }
            public Record CreateTemperaryVertexUVMoveKey(string description, object component, object vertices) { return this.CreateTemperary(description, null, component); }
            public Record CreateTemperaryUVBakeKey(string description, object materials, object characters, object frames, object componentLists, UndoRedoFlags flags) { return this.CreateTemperary(description, flags, characters, componentLists); }
            public Record CreateSkinWeightKey(string description, object component, object vertices, object frameIndices, object weights) { Record r = this.CreateTemperary(description, null, component); this.ConfirmTemperaryKey(); return r; }
            /// <summary>
            /// No temporary stage: the record joins the history at once.
            /// </summary>
            public Record CreateTexturePaintKey(string description, TexturePaintRecord texturePaintRecord) { Record r = new Record(this.modelDesigner, description, texturePaintRecord); this.Push(r); return r; }

            #endregion

            #region frames and welding

            public ArrayList GetAllFrames(CharacterHolder character)
            {
                ArrayList frames = new ArrayList();
                // An empty list when there is no character or no character object.
                if (character != null && character.CharacterObject != null)
                    frames.AddRange(character.CharacterObject.allFrames);
                return frames;
            }

            /// <summary>The objects the steps and the open keys hold, which an undo, redo or cancel can put (back) in the scene.</summary>
            public ArrayList GetAllCharacters()
            {
                Hashtable held = new Hashtable();
                // The history plus the three open records; null records and texture paint records,
                // which have null lists, add nothing.
                foreach (Record r in new ArrayList(this.records) { this.temperaryRecordInternal, this.temperaryRecordInternal2, this.prerecordedSelectionRecord })
                    if (r != null && r.lists != null)
                        foreach (ArrayList list in r.lists) foreach (object ch in list) held[ch] = ch;
                // Each object appears once, in Hashtable order.
                return new ArrayList(held.Keys);
            }

            public void RenameFrame(CharacterHolder character, string oldName, string newName)
            {
                // The snapshot is taken and confirmed before the rename, so undoing returns to the
                // state before it.
                this.CreateTemperary("Rename bone", null, character);
                this.ConfirmTemperaryKey();
                character.RenameFrame(oldName, newName);
            }

            /// <summary>
            /// Settles the moved vertex v onto the stationary vertex it welds to.
            /// </summary>
            public void ApplyAutoWeldPosition(Vertex v)
            {
                Vertex partner = this.autoWeldTable[v] as Vertex;
                // A vertex with no partner is left where it is.
                if (partner == null) return;
                // Copies the partner's position entry over v's, each looked up in its own
                // component's geometry array by vertex index.
                v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                    partner.component.ar_VertexGeometryInfos[partner.vertexIndexInArray].vPos_XXX;
            }

            #endregion
        }
    }
}
