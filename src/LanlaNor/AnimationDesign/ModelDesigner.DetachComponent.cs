using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Moving meshes and copied polygons out into new mesh objects.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// A new mesh object (not yet in the scene) holding copies of polys of source, placed where
        /// source is drawn and using the materials of source's object.
        /// </summary>
        private CharacterHolder CreateMeshCharacterFromPolys(Component source, ArrayList polys, string name)
        {
            CharacterHolder sourceCh = source.characterHolder;
            CharacterHolder ch = CharacterHolder.CreateEmptyMeshCharacter(this, false, false, name);
            Component target = (Component)ch.components[0];
            AddPolyCopies(target, polys);
            foreach (SkinMaterial m in sourceCh.GetMaterialList())
            {
                ch.AddMaterial(m);
            }
            ch.useSelfMaterials = sourceCh.useSelfMaterials;
            ch.character.baseMatrix = source.frame.CombinedTransformationMatrix;
            ch.character.UpdateFrameMatrices();
            target.symmetryAxis = source.symmetryAxis;
            target.symmetryWeld = source.symmetryWeld;
            target.UpdateMesh();
            ch.ComputeProfileData();
            return ch;
        }

        /// <summary>Appends copies of polys (with their vertices) to target.</summary>
        private static void AddPolyCopies(Component target, ArrayList polys)
        {
            ArrayList verts = new ArrayList();
            Hashtable seen = new Hashtable();
            foreach (Polygon p in polys)
            {
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!seen.ContainsKey(v))
                    {
                        seen[v] = v;
                        verts.Add(v);
                    }
                }
            }
            Util.CopyComponentContents(target, verts, new ArrayList(), polys, false);
        }

        /// <summary>
        /// Component mode "Detach": each selected mesh of the current object becomes an object of
        /// its own at the same place; the meshes are taken out of the current object.
        /// </summary>
        public void DetachComponent()
        {
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject || characterCurrent.isInstance)
            {
                return;
            }
            CharacterHolder source = characterCurrent;
            ArrayList comps = GetCombinableComponents(source, true);
            if (comps.Count == 0 || comps.Count == source.components.Count)
            {
                return;
            }
            ArrayList created = new ArrayList();
            foreach (Component c in comps)
            {
                ArrayList polys = new ArrayList();
                foreach (Polygon p in c.ar_Polys)
                {
                    if (p != null) polys.Add(p);
                }
                created.Add(CreateMeshCharacterFromPolys(c, polys, c.Name));
            }
            undoRedoManager.CreateTemperary("Detach meshes", null, new ArrayList { source });
            source.RemoveComponents(comps);
            source.ComputeProfileData();
            source.modified = true;
            undoRedoManager.ConfirmTemperaryKey();
            CharacterHolder.AddCharactersIntoDesigner(this, created, false);
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Copies the given polygons (polygons_ss[i][j] belongs to components_s[i][j]) into one new
        /// mesh object placed as the first mesh that gives polygons, adds it to the scene (one undo
        /// step) and to characterHolders.
        /// </summary>
        public void CreateACharacterHolderFromDuplicatingSelectedPolys(ArrayList characterHolders, ArrayList components_s, ArrayList polygons_ss)
        {
            CharacterHolder ch = null;
            for (int i = 0; i < components_s.Count; i++)
            {
                ArrayList comps = (ArrayList)components_s[i];
                ArrayList polysOfComps = (ArrayList)polygons_ss[i];
                for (int j = 0; j < comps.Count; j++)
                {
                    ArrayList polys = (ArrayList)polysOfComps[j];
                    if (polys.Count == 0) continue;
                    if (ch == null)
                    {
                        ch = CreateMeshCharacterFromPolys((Component)comps[j], polys, "Duplicate");
                    }
                    else
                    {
                        Component target = (Component)ch.components[0];
                        AddPolyCopies(target, polys);
                        target.UpdateMesh();
                    }
                }
            }
            if (ch == null)
            {
                return;
            }
            ch.ComputeProfileData();
            characterHolders.Add(ch);
            CharacterHolder.AddCharactersIntoDesigner(this, new ArrayList { ch }, false);
            graphicWindow.UpdateAllViews();
        }
        /// <summary>
        /// Combines the selected objects into the one selected first: every mesh of the others is
        /// copied in as a mesh of its own at its place, with its object's materials, and the
        /// other objects are removed.
        /// </summary>
        private void CombineSelectedCharacters()
        {
            if (UIProcessBlocked) return;
            ArrayList chs = new ArrayList();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                if (!ch.isInstance && GetCombinableComponents(ch, false).Count > 0) chs.Add(ch);
            }
            if (chs.Count < 2) return;
            CharacterHolder hostCh = (CharacterHolder)chs[0];
            foreach (CharacterHolder ch in chs)
            {
                if (ch.selectedTime < hostCh.selectedTime) hostCh = ch;
            }
            this.undoRedoManager.CreateTemperary("Combine objects", null, chs);
            this.undoRedoManager.ConfirmTemperaryKey();
            ArrayList others = new ArrayList();
            foreach (CharacterHolder ch in chs)
            {
                if (ch == hostCh) continue;
                foreach (SkinMaterial m in ch.GetMaterialList())
                {
                    if (!hostCh.GetMaterialList().Contains(m)) hostCh.AddMaterial(m);
                }
                foreach (Component c in GetCombinableComponents(ch, false))
                {
                    FrameDerived frame;
                    string meshName;
                    CharacterHolder.CreateNewFrame(hostCh, "", Vector3.Zero, false, out frame, out meshName);
                    frame.transformPrev = frame.TransformationMatrix = c.frame.CombinedTransformationMatrix * Matrix.Invert(hostCh.character.frameRoot.CombinedTransformationMatrix);
                    hostCh.CharacterObject.UpdateFrameMatrices();
                    Component target = CharacterHolder.CreateEmptyComponent(hostCh, frame, c.Name);
                    ArrayList polys = new ArrayList();
                    foreach (Polygon p in c.ar_Polys)
                    {
                        if (p != null) polys.Add(p);
                    }
                    AddPolyCopies(target, polys);
                    target.symmetryAxis = c.symmetryAxis;
                    target.symmetryWeld = c.symmetryWeld;
                    target.UpdateMesh();
                }
                others.Add(ch);
            }
            hostCh.ComputeProfileData();
            hostCh.modified = true;
            this.RemoveObject(others);
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }
    }
}
