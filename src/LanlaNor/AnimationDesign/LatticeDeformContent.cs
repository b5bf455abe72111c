/*
 * Stores, per character, the lattice deformation data of each mesh component: the affected
 * vertices plus per-vertex weights, lattice cell positions and X/Y/Z cell indices, kept in
 * parallel arrays. LatticeDeformContent holds a character and a list of per-component entries, and
 * its Clone methods rebuild that list either for the same character or for another character whose
 * components pair up by index. The per-component copies check each vertex with
 * BaseVertex.ContainedInComponent, either dropping the vertices that fail or giving up on the
 * whole entry. The copies aimed at another component also write the source's lattice position
 * fields into the target component's geometry infos, so they change the target mesh as they run.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    
    public class LatticeDeformContent
    {
        /// <summary>
        /// None of the constructors or Clone methods in this class assign this field.
        /// </summary>
        public string characterName;
        public CharacterHolder character;
        /// <summary>
        /// Holds ComponentLatticeDeformContent items in an untyped ArrayList, so the foreach loops
        /// cast each element and any other type throws InvalidCastException. It starts empty so the
        /// parameterless constructor plus Add works directly.
        /// </summary>
        public ArrayList componentDeformContents = new ArrayList();

        public LatticeDeformContent()
        {
        }

        /// <summary>
        /// Keeps the caller's list reference as given rather than copying it, so later Adds on
        /// either side are seen by both.
        /// </summary>
        public LatticeDeformContent(CharacterHolder character, ArrayList componentDeformContents)
        {
            this.character = character;
            this.componentDeformContents = componentDeformContents;
        }

        /// <summary>
        /// The character reference is shared, while each component entry gets its own arrays
        /// through the filtering Clone. Entries whose Clone returns null are left out.
        /// </summary>
        public LatticeDeformContent Clone()
        {
            LatticeDeformContent lattice = new LatticeDeformContent();
            lattice.character = this.character;
            foreach (ComponentLatticeDeformContent c in this.componentDeformContents)
            {
                var comp = c.Clone();
                if(comp!=null)
                    lattice.componentDeformContents.Add(comp);
            }
            return lattice;
        }

        /// <summary>
        /// Pairs the two characters' components by position, so both must have the same component
        /// count or null comes back. For each source component i, the first entry whose component
        /// is that component's base mesh is cloned onto target component i's base mesh. Example:
        /// entries exist for components 0 and 2, but target component 2's mesh has a different
        /// vertex count, so the result holds only the entry for component 0.
        /// </summary>
        public LatticeDeformContent Clone(CharacterHolder chTarget)
        {
            if (chTarget.components.Count != this.character.components.Count)
                return null;
            LatticeDeformContent lattice = new LatticeDeformContent();
            lattice.character = chTarget;
            for (int i = 0; i < this.character.components.Count; i++)
            {
                // Casting through object makes the conversion to Component a runtime check
                // whatever the static type of baseMeshComponent is. A mismatch throws
                // InvalidCastException.
                Component meshOrig = (Component)(object)((Component)this.character.components[i]).baseMeshComponent;
                Component meshTarget = (Component)(object)((Component)chTarget.components[i]).baseMeshComponent;

                foreach (ComponentLatticeDeformContent deformContent in this.componentDeformContents)
                {
                    // Each break leaves the inner loop, so at most one entry per component is
                    // used. A vertex count mismatch or a null clone skips only this component, not
                    // the whole copy.
                    if (deformContent.component == meshOrig)
                    {
                        //check if not same mesh, but similar (number of vertices) might be ok...
                        if (meshOrig.ar_Vertexs.Length != meshTarget.ar_Vertexs.Length)
                        {
                            break;
                        }
                        // This call also overwrites lattice position data in the target mesh's
                        // geometry infos.
                        ComponentLatticeDeformContent newDeformContent = deformContent.Clone(meshTarget);
                        if (newDeformContent == null)
                            break;
                        lattice.componentDeformContents.Add(newDeformContent);
                        break;
                    }
                }
            }
            // An empty result becomes null, so callers cannot tell a count mismatch from a case
            // where no entry transferred.
            if (lattice.componentDeformContents.Count > 0)
                return lattice;
            else
                return null;
        }

        /// <summary>
        /// Element k of verts, vertWeights, cellPositions and cellIndicesX/Y/Z all describe one
        /// vertex. The constructor does not check lengths, and every Clone reads the other arrays
        /// at each index of verts, so they must be at least as long.
        /// </summary>
        public class ComponentLatticeDeformContent
        {
            public string componentName;
            public int[] vertexIndices;
            public Component component;
            public bool isContentFixed;
            public Vertex[] verts;
            public float[] vertWeights;
            public Vector3[] cellPositions;
            public int[] cellIndicesX;
            public int[] cellIndicesY;
            public int[] cellIndicesZ;

            public ComponentLatticeDeformContent()
            {
            }

            public ComponentLatticeDeformContent(Component component, bool isContentFixed, Vertex[] verts, float[] vertWeights, Vector3[] cellPositions, int[] cellIndicesX, int[] cellIndicesY, int[] cellIndicesZ)
            {
                this.component = component;
                this.isContentFixed = isContentFixed;
                this.verts = verts;
                this.vertWeights = vertWeights;
                this.cellPositions = cellPositions;
                this.cellIndicesX = cellIndicesX;
                this.cellIndicesY = cellIndicesY;
                this.cellIndicesZ = cellIndicesZ;
            }

            /// <summary>
            /// All-or-nothing copy: the first vertex failing ContainedInComponent makes it return
            /// null. Otherwise every array is copied at full length, with the Vertex references
            /// shared. If verts is null, the copy's arrays all stay null.
            /// </summary>
            public ComponentLatticeDeformContent Clone_Old()
            {
                ComponentLatticeDeformContent deform = new ComponentLatticeDeformContent();
                deform.component = this.component;
                deform.isContentFixed = this.isContentFixed;
                if (this.verts != null)
                {
                    
                    deform.verts = new Vertex[this.verts.Length];
                    deform.vertWeights = new float[this.verts.Length];
                    deform.cellPositions = new Vector3[this.verts.Length];
                    deform.cellIndicesX = new int[this.verts.Length];
                    deform.cellIndicesY = new int[this.verts.Length];
                    deform.cellIndicesZ = new int[this.verts.Length];
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (!BaseVertex.ContainedInComponent(verts[i]))
                            return null;
                        deform.verts[i] = this.verts[i];
                        deform.vertWeights[i] = this.vertWeights[i];
                        deform.cellPositions[i] = this.cellPositions[i];
                        deform.cellIndicesX[i] = this.cellIndicesX[i];
                        deform.cellIndicesY[i] = this.cellIndicesY[i];
                        deform.cellIndicesZ[i] = this.cellIndicesZ[i];
                    }
                }
                return deform;
            }

            /// <summary>
            /// Filtering copy that never returns null. A first pass counts vertices passing
            /// ContainedInComponent so the arrays can be sized exactly, and a second pass packs
            /// them in order. Example: five vertices where indices 1 and 3 fail give arrays of
            /// length 3 holding entries 0, 2 and 4. Both passes must get the same answer per vertex
            /// or the second overruns or leaves gaps.
            /// </summary>
            public ComponentLatticeDeformContent Clone()
            {
                ComponentLatticeDeformContent deform = new ComponentLatticeDeformContent();
                deform.component = this.component;
                deform.isContentFixed = this.isContentFixed;
                if (this.verts != null)
                {
                    int num = 0;
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (BaseVertex.ContainedInComponent(verts[i]))
                        {
                            num++;
                        }
                    }
                    deform.verts = new Vertex[num];
                    deform.vertWeights = new float[num];
                    deform.cellPositions = new Vector3[num];
                    deform.cellIndicesX = new int[num];
                    deform.cellIndicesY = new int[num];
                    deform.cellIndicesZ = new int[num];
                    // num is reused as the write position in the new arrays.
                    num = 0;
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (BaseVertex.ContainedInComponent(verts[i]))
                        {
                            deform.verts[num] = this.verts[i];
                            deform.vertWeights[num] = this.vertWeights[i];
                            deform.cellPositions[num] = this.cellPositions[i];
                            deform.cellIndicesX[num] = this.cellIndicesX[i];
                            deform.cellIndicesY[num] = this.cellIndicesY[i];
                            deform.cellIndicesZ[num] = this.cellIndicesZ[i];
                            num++;
                        }
                    }
                }
                return deform;
            }

            /// <summary>
            /// Same all-or-nothing rule, but each vertex is replaced by the target component's
            /// vertex at the same vertexIndexInArray. Returning null partway leaves geometry infos
            /// already written for earlier vertices in the target.
            /// </summary>
            public ComponentLatticeDeformContent Clone_Old(Component targetComponent)
            {
                ComponentLatticeDeformContent deform = new ComponentLatticeDeformContent();
                deform.component = targetComponent;
                deform.isContentFixed = this.isContentFixed;
                if (this.verts != null)
                {

                    deform.verts = new Vertex[this.verts.Length];
                    deform.vertWeights = new float[this.verts.Length];
                    deform.cellPositions = new Vector3[this.verts.Length];
                    deform.cellIndicesX = new int[this.verts.Length];
                    deform.cellIndicesY = new int[this.verts.Length];
                    deform.cellIndicesZ = new int[this.verts.Length];
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (!BaseVertex.ContainedInComponent((BaseVertex)verts[i]))
                            return null;
                        // Indexing the target by the source vertex's vertexIndexInArray needs the
                        // target's vertex array to be at least as long.
                        // LatticeDeformContent.Clone(chTarget) checks equal lengths before
                        // calling.
                        deform.verts[i] = (Vertex)targetComponent.ar_Vertexs[verts[i].vertexIndexInArray];
                        // The target slot is found through the target vertex's own
                        // vertexIndexInArray, and the source slot through the source vertex's
                        // index. The three lattice position fields are copied in place into the
                        // target mesh.
                        deform.component.ar_VertexGeometryInfos[deform.verts[i].vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_XXX;
                        deform.component.ar_VertexGeometryInfos[deform.verts[i].vertexIndexInArray].vPos_Lattice = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_Lattice;
                        deform.component.ar_VertexGeometryInfos[deform.verts[i].vertexIndexInArray].vPos_LatticeSet = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_LatticeSet;
                        deform.vertWeights[i] = this.vertWeights[i];
                        deform.cellPositions[i] = this.cellPositions[i];
                        deform.cellIndicesX[i] = this.cellIndicesX[i];
                        deform.cellIndicesY[i] = this.cellIndicesY[i];
                        deform.cellIndicesZ[i] = this.cellIndicesZ[i];
                    }
                }
                return deform;
            }

            /// <summary>
            /// Filtering version of the targeted copy, with the same two-pass count-then-pack
            /// scheme as Clone(). Only vertices that pass have their geometry info written into the
            /// target, so vertices that fail leave the target mesh untouched at their slots.
            /// </summary>
            public ComponentLatticeDeformContent Clone(Component targetComponent)
            {
                ComponentLatticeDeformContent deform = new ComponentLatticeDeformContent();
                deform.component = targetComponent;
                deform.isContentFixed = this.isContentFixed;
                if (this.verts != null)
                {
                    int num = 0;
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (BaseVertex.ContainedInComponent(verts[i]))
                        {
                            num++;
                        }
                    }
                    deform.verts = new Vertex[num];
                    deform.vertWeights = new float[num];
                    deform.cellPositions = new Vector3[num];
                    deform.cellIndicesX = new int[num];
                    deform.cellIndicesY = new int[num];
                    deform.cellIndicesZ = new int[num];
                    num = 0;
                    for (int i = 0; i < this.verts.Length; i++)
                    {
                        if (BaseVertex.ContainedInComponent(verts[i]))
                        {
                            // A source vertex at array index 7 maps to whatever vertex the target
                            // component holds at index 7. This is a positional pairing, which is
                            // why the caller requires equal vertex counts.
                            deform.verts[num] = (Vertex)targetComponent.ar_Vertexs[verts[i].vertexIndexInArray];
                            // The target's geometry infos are modified in place, so cloning onto
                            // the same target twice overwrites these values again.
                            deform.component.ar_VertexGeometryInfos[deform.verts[num].vertexIndexInArray].vPos_XXX = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_XXX;
                            deform.component.ar_VertexGeometryInfos[deform.verts[num].vertexIndexInArray].vPos_Lattice = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_Lattice;
                            deform.component.ar_VertexGeometryInfos[deform.verts[num].vertexIndexInArray].vPos_LatticeSet = component.ar_VertexGeometryInfos[verts[i].vertexIndexInArray].vPos_LatticeSet;
                            deform.vertWeights[num] = this.vertWeights[i];
                            deform.cellPositions[num] = this.cellPositions[i];
                            deform.cellIndicesX[num] = this.cellIndicesX[i];
                            deform.cellIndicesY[num] = this.cellIndicesY[i];
                            deform.cellIndicesZ[num] = this.cellIndicesZ[i];
                            num++;
                        }
                    }
                }
                return deform;
            }
        }
    }

    
}
