/*
 * Turns mirrored or scaled instances into standalone characters, creates and refreshes mirror
 * instances, merges all components into one, and resolves, reloads, removes and draws textures and
 * background images. Deinstance clones the instance source and optionally copies morph positions.
 * It then moves the instance transform into the base matrix; when the polygon order is reversed,
 * it reflects the base and frame matrices in z, rewrites vertex positions, flips polygons and
 * rebuilds subdivided components. UpdateDeinstanceVertexPosition repeats the matrix and position
 * part on an existing result. CreateMirrorInstance reflects a position across a plane given in
 * matWP space, and MirrorInstance and UpdateMirrorInstancePosition copy parts of its result back
 * onto an existing holder.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Builds a new holder from this instance's source and leaves this holder's fields
        /// unchanged. chMorph may be null; when given, it supplies vertex positions for the first
        /// component only.
        /// </summary>
        public CharacterHolder Deinstance(CharacterHolder chMorph)
        {
            // The clone gets instanced materials only when the source holder does not use its own
            // materials; the flag goes straight to Clone.
            bool instanceMaterials = !instanceSourceCharacterHolder.useSelfMaterials;

            CharacterHolder chNew = instanceSourceCharacterHolder.Clone(instanceMaterials);
            // The clone takes this instance's name and is flagged as modified.
            chNew.name = name;
            chNew.modified = true;

            // Only the first component's base mesh is morphed, and only when both vertex counts
            // match. For example, 120 against 120 copies every position, while 120 against 118
            // copies none and keeps the source shape.
            if (chMorph != null)
            {
                Component componentMorph = (Component)((Component)chMorph.components[0]).baseMeshComponent;
                Component componentNew = (Component)((Component)chNew.components[0]).baseMeshComponent;

                if (componentMorph.ar_Vertexs.Length == componentNew.ar_Vertexs.Length)
                {
                    for (int i = 0; i < componentNew.ar_Vertexs.Length; i++)
                    {
                        componentNew.ar_VertexGeometryInfos[i].vPos_XXX = componentMorph.ar_VertexGeometryInfos[i].vPos_XXX;
                    }
                }
            }

            // Keyed by base mesh component. Cached normals are stored as they are, normals flagged
            // as modified are fetched and brought into instance space, and the entry is null
            // otherwise. The lists are used again after the geometry has been rebuilt.
            Hashtable htNormals = new Hashtable();

            foreach (Component componentInstance in chNew.components)
            {
                Component component = (Component)componentInstance.baseMeshComponent;
                ArrayList alNormals = component.normals;
                if (alNormals == null && component.normalsModified)
                {
                    alNormals = component.RetrieveNormals();

                    // transform the normals according to the instance transformation
                    if (alNormals != null)
                    {
                        // This matrix is built while the clone's frames still use their original
                        // base matrix, which is replaced further down. It takes a normal from
                        // frame space, removes the clone's base matrix and applies the instance
                        // transform without scale.
                        Matrix mT = component.frame.CombinedTransformationMatrix * Matrix.Invert(chNew.character.baseMatrix) * InstanceTransformMatrixWithoutScale;

                        for (int i = 0; i < alNormals.Count; i++)
                        {
                            Vector3 v3 = (Vector3)alNormals[i];
                            alNormals[i] = Vector3.TransformNormal(v3, mT);
                        }
                    }
                }

                htNormals[component] = alNormals;
            }

            // Per-axis product of instance scale and source character scale. For example, instance
            // (2,1,1) with source (0.5,0.5,0.5) gives (1,0.5,0.5). It is applied only at the end,
            // after the geometry has been rebuilt.
            Vector3 v = new Vector3(vInstanceScale.X * instanceSourceCharacterHolder.character.vScale.X, vInstanceScale.Y * instanceSourceCharacterHolder.character.vScale.Y, vInstanceScale.Z * instanceSourceCharacterHolder.character.vScale.Z);

            // The instance rotation and position move into the base matrix, and frame matrices are
            // recomputed so that the world positions read below already include them.
            chNew.CharacterObject.baseMatrix = InstanceTransformMatrixWithoutScale;
            chNew.CharacterObject.UpdateFrameMatrices();

            // Mirror path. World positions are captured while the frames are unmirrored. After the
            // matrices are reflected, each position is turned back into local space with the new
            // combined matrix, so vertices keep their world place while their local coordinates
            // become mirrored.
            if (PolygonOrderReversed)
            {
                Hashtable htVertexInfo = new Hashtable();

                foreach (Component component in chNew.components)
                {
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        htVertexInfo[vertex] = BaseVertex.ComputeWorldPosition(vertex);
                    }
                }

                // For a subdivided component, baseMeshComponent is the level-1 cage. Its world
                // positions are stored separately so the cage can be rewritten and subdivided
                // again later.
                Hashtable htLevel1SubdivisionVertexInfo = new Hashtable();
                foreach (Component componentOrg in chNew.components)
                {
                    Component componentComp = componentOrg;

                    if (componentComp.Subdivided)
                    {
                        Component componentLevel1Subd = (Component)(componentComp.baseMeshComponent);

                        foreach (Vertex vertex in componentLevel1Subd.ar_Vertexs)
                        {
                            htLevel1SubdivisionVertexInfo[vertex] = BaseVertex.ComputeWorldPosition(vertex);
                        }
                    }
                }

                // mirror the character in z direction
                chNew.CharacterObject.baseMatrixInternal.M31 = -chNew.CharacterObject.baseMatrix.M31;
                // Values are read from baseMatrix and written into baseMatrixInternal; only the
                // third row (M31, M32, M33) is touched.
                chNew.CharacterObject.baseMatrixInternal.M32 = -chNew.CharacterObject.baseMatrix.M32;
                chNew.CharacterObject.baseMatrixInternal.M33 = -chNew.CharacterObject.baseMatrix.M33;

                foreach (FrameDerived frame in chNew.CharacterObject.allFrames)
                {
                    // Negating the z column (M13, M23, M33, M43) and the z row (M31, M32, M33)
                    // gives S·M·S, where S is the z reflection. M33 is negated twice and so ends
                    // unchanged, which is what that product requires.
                    Matrix mTM = frame.TransformationMatrix;
                    mTM.M13 = -mTM.M13;
                    mTM.M23 = -mTM.M23;
                    mTM.M33 = -mTM.M33;
                    mTM.M43 = -mTM.M43;
                    mTM.M31 = -mTM.M31;
                    mTM.M32 = -mTM.M32;
                    mTM.M33 = -mTM.M33;

                    // transformPrev is set to the same mirrored matrix as TransformationMatrix.
                    frame.transformPrev = frame.TransformationMatrix = mTM;
                }

                // Combined matrices must reflect the mirrored base and frames before they are
                // inverted below.
                chNew.CharacterObject.UpdateFrameMatrices();

                foreach (Component component in chNew.components)
                {
                    // The inverse of the new combined matrix maps each stored world position into
                    // the frame's local space. The write goes through the vertex's own component
                    // array at vertexIndexInArray.
                    Matrix matInv = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                            Vector3.TransformCoordinate((Vector3)htVertexInfo[vertex], matInv);
                    }

                    // flip polygon array
                    ArrayList alPolys = new ArrayList();

                    foreach (Polygon poly in component.ar_Polys)
                    {
                        alPolys.Add(poly);
                    }

                    // The reflection reverses winding order, so all polygons are flipped to
                    // restore facing before the mesh is rebuilt.
                    Util.FlipPolygons(component, alPolys);

                    component.UpdateMesh();
                }

                // Runs only if a subdivided cage was captured. Each cage is rewritten, flipped and
                // subdivided again at its stored level, and the resulting component replaces the
                // old one at the same index. Components that are not subdivided are kept
                // unchanged.
                if (htLevel1SubdivisionVertexInfo.Count > 0)
                {
                    Component[] newComponents = new Component[chNew.components.Count];
                    for (int iComponent = 0; iComponent < chNew.components.Count; iComponent++)
                    {
                        Component componentOrg = (Component)chNew.components[iComponent];

                        Component componentComp = componentOrg;

                        if (componentComp.Subdivided)
                        {
                            Component componentLevel1Subd = (Component)(componentComp.baseMeshComponent);

                            Matrix matInv = Matrix.Invert(componentLevel1Subd.frame.CombinedTransformationMatrix);
                            foreach (Vertex vertex in componentLevel1Subd.ar_Vertexs)
                            {
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                                    Vector3.TransformCoordinate((Vector3)htLevel1SubdivisionVertexInfo[vertex], matInv);
                            }

                            // flip polygon array
                            ArrayList alPolys = new ArrayList();

                            foreach (Polygon poly in componentLevel1Subd.ar_Polys)
                            {
                                alPolys.Add(poly);
                            }

                            Util.FlipPolygons(componentLevel1Subd, alPolys);
                            componentLevel1Subd.UpdateMesh();

                            int subdivisionLevel = componentLevel1Subd.subdivisionLevel;
                            {
                                Component.SubDivideComponent(componentLevel1Subd, subdivisionLevel, out Component newComponent);
                                newComponents[iComponent] = newComponent;
                                // Finds the old component's index and writes the replacement
                                // through the cage's holder. The loop after this one then writes
                                // every entry of newComponents back into chNew.components.
                                for (int i = 0; i < chNew.components.Count; i++)
                                {
                                    if (chNew.components[i] == componentOrg)
                                    {
                                        componentLevel1Subd.characterHolder.components[i] = newComponent;
                                        break;
                                    }
                                }
                                newComponent.UpdateMesh();
                            }
                        }
                        else
                        {
                            newComponents[iComponent] = componentOrg;
                        }
                    }
                    for (int i = 0; i < chNew.components.Count; i++)
                    {
                        chNew.components[i] = newComponents[i];
                    }
                }
            }

            // Each saved normal list is taken from instance space into the final frame space with
            // the inverse of the new combined matrix, then normalized. Components whose entry is
            // null are skipped.
            foreach (Component componentNew in chNew.components)
            {
                Component component = (Component)componentNew.baseMeshComponent;
                if (htNormals[component] != null)
                {
                    ArrayList alNormals = (ArrayList)htNormals[component];

                    Matrix mT = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    for (int i = 0; i < alNormals.Count; i++)
                    {
                        Vector3 v3 = (Vector3)alNormals[i];
                        alNormals[i] = My3DUtil.NormalizeVector3(Vector3.TransformNormal(v3, mT));
                    }

                    // The order matches RemoveSkinMaterial: the mesh is rebuilt first and the
                    // saved normals are applied afterwards.
                    component.UpdateMesh();

                    component.ApplyNormals(alNormals);
                }
            }

            // The combined scale is set only now, after every position and normal has been
            // rewritten, and is followed by ResetScale(true).
            chNew.CharacterObject.vScale = v;
            chNew.ResetScale(true);
            chNew.ComputeProfileData();

            return chNew;
        }

        /// <summary>
        /// Repeats the base-matrix and mirror step of Deinstance on an existing result. It does not
        /// copy morph positions, restore normals, flip top-level polygons or apply scale, but
        /// subdivided cages are still rewritten and subdivided again.
        /// </summary>
        public void UpdateDeinstanceVertexPosition(CharacterHolder chNew)
        {
            Vector3 v = new Vector3(vInstanceScale.X * instanceSourceCharacterHolder.character.vScale.X, vInstanceScale.Y * instanceSourceCharacterHolder.character.vScale.Y, vInstanceScale.Z * instanceSourceCharacterHolder.character.vScale.Z);

            chNew.CharacterObject.baseMatrix = InstanceTransformMatrixWithoutScale;
            chNew.CharacterObject.UpdateFrameMatrices();

            // Without reversed polygon order, only the base matrix is reset and frame matrices
            // recomputed.
            if (PolygonOrderReversed)
            {
                Hashtable htVertexInfo = new Hashtable();

                foreach (Component component in chNew.components)
                {
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        htVertexInfo[vertex] = BaseVertex.ComputeWorldPosition(vertex);
                    }
                }

                Hashtable htLevel1SubdivisionVertexInfo = new Hashtable();
                foreach (Component componentOrg in chNew.components)
                {
                    Component componentComp = componentOrg;

                    if (componentComp.Subdivided)
                    {
                        Component componentLevel1Subd = (Component)(componentComp.baseMeshComponent);

                        foreach (Vertex vertex in componentLevel1Subd.ar_Vertexs)
                        {
                            htLevel1SubdivisionVertexInfo[vertex] = BaseVertex.ComputeWorldPosition(vertex);
                        }
                    }
                }

                // mirror the character in z direction
                chNew.CharacterObject.baseMatrixInternal.M31 = -chNew.CharacterObject.baseMatrix.M31;
                chNew.CharacterObject.baseMatrixInternal.M32 = -chNew.CharacterObject.baseMatrix.M32;
                chNew.CharacterObject.baseMatrixInternal.M33 = -chNew.CharacterObject.baseMatrix.M33;

                foreach (FrameDerived frame in chNew.CharacterObject.allFrames)
                {
                    Matrix mTM = frame.TransformationMatrix;
                    mTM.M13 = -mTM.M13;
                    mTM.M23 = -mTM.M23;
                    mTM.M33 = -mTM.M33;
                    mTM.M43 = -mTM.M43;
                    mTM.M31 = -mTM.M31;
                    mTM.M32 = -mTM.M32;
                    mTM.M33 = -mTM.M33;

                    frame.transformPrev = frame.TransformationMatrix = mTM;
                }

                chNew.CharacterObject.UpdateFrameMatrices();

                foreach (Component component in chNew.components)
                {
                    Matrix matInv = Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                            Vector3.TransformCoordinate((Vector3)htVertexInfo[vertex], matInv);
                    }
                }

                // Same replacement scheme as in Deinstance, except that the cage polygons are not
                // flipped before subdividing.
                if (htLevel1SubdivisionVertexInfo.Count > 0)
                {
                    Component[] newComponents = new Component[chNew.components.Count];
                    for (int iComponent = 0; iComponent < chNew.components.Count; iComponent++)
                    {
                        Component componentOrg = (Component)chNew.components[iComponent];

                        Component componentComp = componentOrg;

                        if (componentComp.Subdivided)
                        {
                            Component componentLevel1Subd = (Component)(componentComp.baseMeshComponent);

                            Matrix matInv = Matrix.Invert(componentLevel1Subd.frame.CombinedTransformationMatrix);
                            foreach (Vertex vertex in componentLevel1Subd.ar_Vertexs)
                            {
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                                    Vector3.TransformCoordinate((Vector3)htLevel1SubdivisionVertexInfo[vertex], matInv);
                            }

                            int subdivisionLevel = componentLevel1Subd.subdivisionLevel;
                            {
                                Component.SubDivideComponent(componentLevel1Subd, subdivisionLevel, out Component newComponent);
                                newComponents[iComponent] = newComponent;
                                for (int i = 0; i < chNew.components.Count; i++)
                                {
                                    if (chNew.components[i] == componentOrg)
                                    {
                                        componentLevel1Subd.characterHolder.components[i] = newComponent;
                                        break;
                                    }
                                }
                                newComponent.UpdateMesh();
                            }
                        }
                        else
                        {
                            newComponents[iComponent] = componentOrg;
                        }
                    }

                    for (int i = 0; i < chNew.components.Count; i++)
                    {
                        chNew.components[i] = newComponents[i];
                    }
                }
            }
        }

        /// <summary>
        /// Has no effect on non-instances. A throwaway mirrored instance is built, and its scale,
        /// flips, mirror data, polygon-order reference and position are copied back, which mirrors
        /// this holder in place.
        /// </summary>
        public void MirrorInstance(Matrix matWP, Vector3 vMirrorIni)
        {
            if (!isInstance)
                return;

            // Passing true makes the helper start from a fresh instance of the source, so this
            // holder's own fields are not modified until the copy below.
            CharacterHolder ch = CreateMirrorInstance(matWP, vMirrorIni, true);

            vInstanceScale = ch.vInstanceScale;
            instanceFlipX = ch.instanceFlipX;
            instanceFlipY = ch.instanceFlipY;
            instanceFlipZ = ch.instanceFlipZ;
            mirrorPlaneNormal = ch.mirrorPlaneNormal;
            mirrorSourceMatrix = ch.mirrorSourceMatrix;
            refPolygonOrderReversed = ch.refPolygonOrderReversed;
            Position = ch.Position;
        }

        /// <summary>
        /// The mirror plane passes through the origin of matWP's space, with normal vMirrorIni in
        /// that space. The position reflection vP − 2(vP·n)n assumes n has unit length. For
        /// example, n=(1,0,0) and vP=(3,2,1) give vD=(3,0,0) and vP=(−3,2,1).
        /// </summary>
        public CharacterHolder CreateMirrorInstance(Matrix matWP, Vector3 vMirrorIni, bool createDummyObject)
        {
            Matrix matInvWorldMatrix = Matrix.Invert(matWP);           // note that it is not the transposed of the  matrix

            // compute mirror axis in world space
            Vector3 vMirror = Vector3.TransformNormal(vMirrorIni, matWP);

            CharacterHolder chResult = null;

            // For an instance, the result is either a plain clone of this holder or, when a dummy
            // object is requested, a new instance of the source with this holder's instance
            // attributes copied onto it.
            if (isInstance)
            {
                if (!createDummyObject)
                {
                    chResult = Clone(false, false, false, false);
                }
                else
                {
                    chResult = instanceSourceCharacterHolder.CreateInstance(false, true);
                    CloneInstanceAttributes(chResult);
                }

                // For an instance that is not yet mirrored or flipped, only the plane normal and
                // the position are set.
                if (mirrorPlaneNormal == null && instanceFlipX == false && instanceFlipY == false &&
                    instanceFlipZ == false)
                {
                    // vMirror is the world-space normal. It is brought into the result's instance
                    // base space with the inverse base matrix; TransformNormal ignores
                    // translation.
                    chResult.mirrorPlaneNormal = new ReferenceVector3(Vector3.TransformNormal(vMirror, Matrix.Invert(chResult.instanceBaseMatrix)));

                    Vector3 vP = Vector3.TransformCoordinate(chResult.Position, matInvWorldMatrix);
                    Vector3 vD = Vector3.Dot(vP, vMirrorIni) * vMirrorIni;
                    vP = vP - vD - vD;
                    vP = Vector3.TransformCoordinate(vP, matWP);
                    chResult.Position = vP;
                }
                else
                {
                    // For an instance that is already mirrored or flipped, scale and flips are
                    // reset. Its current transform relative to its base matrix is kept in
                    // mirrorSourceMatrix instead, and the polygon order is the inverse of this
                    // holder's order.
                    chResult.vInstanceScale = new Vector3(1, 1, 1);
                    chResult.instanceFlipX = false;
                    chResult.instanceFlipY = false;
                    chResult.instanceFlipZ = false;

                    chResult.mirrorPlaneNormal = new ReferenceVector3(Vector3.TransformNormal(vMirror, Matrix.Invert(chResult.instanceBaseMatrix)));
                    chResult.mirrorSourceMatrix = new ReferenceMatrix(InstanceTransformMatrix * Matrix.Invert(instanceBaseMatrix));
                    chResult.refPolygonOrderReversed = new ReferenceBoolean(!PolygonOrderReversed);

                    Vector3 vP = Vector3.TransformCoordinate(chResult.Position, matInvWorldMatrix);
                    Vector3 vD = Vector3.Dot(vP, vMirrorIni) * vMirrorIni;
                    vP = vP - vD - vD;
                    vP = Vector3.TransformCoordinate(vP, matWP);
                    chResult.Position = vP;
                }
            }
            else
            {
                // A non-instance gets a new instance of itself as the mirror.
                chResult = CreateInstance(false, createDummyObject);
                chResult.mirrorPlaneNormal = new ReferenceVector3(Vector3.TransformNormal(vMirror, Matrix.Invert(chResult.instanceBaseMatrix)));

                Vector3 vP = Vector3.TransformCoordinate(chResult.Position, matInvWorldMatrix);
                Vector3 vD = Vector3.Dot(vP, vMirrorIni) * vMirrorIni;
                vP = vP - vD - vD;
                vP = Vector3.TransformCoordinate(vP, matWP);
                chResult.Position = vP;
            }

            // These links let UpdateMirrorInstancePosition rebuild the mirror later from the same
            // source, matrix and axis.
            chResult.directInstanceSourceCharacterHolder = this;
            chResult.instanceMirrorMatrixInCreation = new ReferenceMatrix(matWP);
            chResult.instanceMirrorAxisInCreation = new ReferenceVector3(vMirrorIni);

            return chResult;
        }

        /// <summary>
        /// Recomputes an existing mirror instance from its recorded source, matrix and axis, and
        /// does nothing if any of the three is null. It copies back only the base matrix, plane
        /// normal and source matrix, not Position, and then raises the transformed and screen-rect
        /// flags.
        /// </summary>
        public static void UpdateMirrorInstancePosition(CharacterHolder instanceCh)
        {
            CharacterHolder sourceCh = instanceCh.directInstanceSourceCharacterHolder;

            if (sourceCh != null && instanceCh.instanceMirrorMatrixInCreation != null && instanceCh.instanceMirrorAxisInCreation != null)
            {
                CharacterHolder chRes = instanceCh.directInstanceSourceCharacterHolder.CreateMirrorInstance(instanceCh.instanceMirrorMatrixInCreation.matrix, instanceCh.instanceMirrorAxisInCreation.v, true);

                instanceCh.instanceBaseMatrix = chRes.instanceBaseMatrix;
                instanceCh.mirrorPlaneNormal = chRes.mirrorPlaneNormal;
                instanceCh.mirrorSourceMatrix = chRes.mirrorSourceMatrix;

                instanceCh.changeFlags.transformed = true;

                instanceCh.updatePolyScrRectRequired = true;
            }
        }

        /// <summary>
        /// Merges every component into one component attached to the root frame of a new standard
        /// character. The character's scale, base matrix and static radius are copied over, and
        /// subdivision state is reset on the merged result.
        /// </summary>
        public void FlattenToOneBone()
        {
            // create a standard character
            Character newCharacter = CreateStandardCharacter(name, modelDesigner.graphicWindow, true);
            newCharacter.UpdateFrameMatrices();
            ConstraintRootFrameMatrix(newCharacter, true);
            newCharacter.vScale = this.CharacterObject.vScale;
            newCharacter.BaseMatrix = CharacterObject.BaseMatrix;

            newCharacter.objectRadiusStatic = newCharacter.objectRadius = this.CharacterObject.objectRadiusStatic;

            FrameDerived newFrame = newCharacter.frameRoot;

            Component newComponent = new Component();
            // AddComponent runs before CharacterObject is swapped. newFrame belongs to
            // newCharacter, so it is that character's frame table that gets refreshed.
            AddComponent(newComponent, name, newFrame);

            int iVertexOffset = 0;
            int iEdgeOffset = 0;
            int iPolyOffset = 0;

            // The new component is already in the list, so it is skipped. For example, components
            // with 100 and 50 vertices lead to an allocation of 150 vertices; edges and polygons
            // are summed the same way.
            foreach (Component allComponent in components)
            {
                if (allComponent != newComponent)
                {
                    iVertexOffset += allComponent.totalNumVertexs;
                    iEdgeOffset += allComponent.totalNumEdges;
                    iPolyOffset += allComponent.totalNumPolys;
                }
            }

            newComponent.AllocateNewGeometryInMemory(iVertexOffset, iEdgeOffset, iPolyOffset);

            foreach (Component allComponent in components)
            {
                if (allComponent != newComponent)
                {
                    // move material info to new polygons
                    Util.MovePolygonsBtwComponents(newComponent, allComponent, true, false);
                }
            }

            ArrayList alComponent = new ArrayList();
            alComponent.Add(newComponent);
            // After the polygons have been moved, the list holds only the merged component.
            components = alComponent;

            // Hidden-by-subdivision flags are cleared, and the subdivision infos are reinitialized
            // with −1 along with the smoothing values, before the mesh is rebuilt.
            foreach (Vertex vertex in newComponent.ar_Vertexs)
            {
                vertex.subdivisionHidden = false;
            }

            foreach (Edge edge in newComponent.ar_Edges)
            {
                edge.subdivisionHidden = false;
            }

            newComponent.InitializeVertexSubdivisionInfos(-1);
            newComponent.vertexSubdSmoothingValues = null;
            newComponent.InitializeEdgeSubdivisionInfos(-1);
            newComponent.InitializePolygonSubdivisionInfos(-1);

            CharacterObject = newCharacter;

            newComponent.UpdateMesh();

            ComputeProfileData();
        }

        /// <summary>
        /// Like FlattenToOneBone, but the merged component goes to the root's first child frame.
        /// Scale and base matrix are not copied, and subdivision state is not reset.
        /// </summary>
        public void FlattenToTwoBone()
        {
            // create a standard character
            Character newCharacter = CreateStandardCharacter(name, modelDesigner.graphicWindow, false);
            newCharacter.UpdateFrameMatrices();
            ConstraintRootFrameMatrix(newCharacter);

            newCharacter.objectRadiusStatic = newCharacter.objectRadius = this.CharacterObject.objectRadiusStatic;

            FrameDerived newFrame = (FrameDerived)newCharacter.frameRoot.FirstChild;

            Component newComponent = new Component();
            AddComponent(newComponent, name, newFrame);

            int iVertexOffset = 0;
            int iEdgeOffset = 0;
            int iPolyOffset = 0;

            foreach (Component allComponent in components)
            {
                if (allComponent != newComponent)
                {
                    iVertexOffset += allComponent.totalNumVertexs;
                    iEdgeOffset += allComponent.totalNumEdges;
                    iPolyOffset += allComponent.totalNumPolys;
                }
            }

            newComponent.AllocateNewGeometryInMemory(iVertexOffset, iEdgeOffset, iPolyOffset);

            foreach (Component allComponent in components)
            {
                if (allComponent != newComponent)
                {
                    // move material info to new polygons
                    Util.MovePolygonsBtwComponents(newComponent, allComponent, true, false);
                }
            }

            ArrayList alComponent = new ArrayList();
            alComponent.Add(newComponent);
            components = alComponent;

            CharacterObject = newCharacter;

            newComponent.UpdateMesh();

            ComputeProfileData();
        }

        /// <summary>
        /// Returns false for a curve object whose first curve has no points, or when the save
        /// dialog is not confirmed. For each model character, the save form receives the list of
        /// all models.
        /// </summary>
        public bool SaveObject()
        {
            // test if object can be saved
            if (!isMeshObject)
            {
                CurveCharacter curveCharacter = (CurveCharacter)character;
                Curve curve = (Curve)curveCharacter.curves[0];

                if (curve.NumPoints == 0)
                {
                    modelDesigner.graphicWindow.myMessageBox.Show("The selected curve object has no curve points and so can not be saved.");

                    return false;
                }
            }

            ArrayList _models = new ArrayList();

            foreach (object ch in modelDesigner.AllModelCharacters)
            {
                _models.Add(ch);
            }

            ModelSaveFormDerived modelSaveForm = new ModelSaveFormDerived(this, _models, modelDesigner.graphicWindow, null);
            if (modelDesigner.graphicWindow.ShowDialog(modelSaveForm) == DialogResult.OK)
            {
                // if the textures in the object are not stored with the object itself, mean they only reference to the source character, then
                // changes the id of the skin should be reseted if the texture is changed
                if (!isInstance)
                {
                    // For non-instances that use their own materials, each material's stored
                    // identity is dropped. With IDs at −1, GetTextureBitmap and UpdateTexture
                    // resolve fileNameOnSource through the holder's own characterID and meshID.
                    foreach (SkinMaterial skinMaterial in GetMaterialList())
                    {
                        if (useSelfMaterials)
                        {
                            skinMaterial.DeleteTemperaryFile();
                            skinMaterial.characterID = -1;
                            skinMaterial.meshID = -1;
                            skinMaterial.fileNameOnMachine = null;
                            skinMaterial.fileNameOnSource = skinMaterial.fileNameOnObject;
                        }
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills two parallel lists, with one entry per used material. A material without textures
        /// adds null, so index i of both lists always refers to the same material.
        /// </summary>
        public void GetTextures(out ArrayList textures, out ArrayList mtrNames)
        {
            textures = new ArrayList();
            mtrNames = new ArrayList();

            ArrayList alUsedMaterials = GetUsedMaterialList();

            foreach (SkinMaterial material in alUsedMaterials)
            {
                mtrNames.Add(material.name);

                if (material.textureBundle != null && material.textureBundle.textures != null && material.textureBundle.textures.Count > 0)
                {
                    textures.Add(material.textureBundle.textures[0]);
                }
                else
                {
                    textures.Add(null);
                }
            }
        }

        /// <summary>
        /// Clears the material from every polygon that uses it, in each component listed as using
        /// it. The mesh is rebuilt only if at least one polygon changed, and the material itself
        /// stays in skinMaterialsUsed.
        /// </summary>
        public void RemoveSkinMaterial(SkinMaterial skinMaterial)
        {
            foreach (Component comp in components)
            {
                if (comp.skinMaterialsUsed.Contains(skinMaterial))
                {
                    if (comp.Subdivided)
                    {
                        Component compLevel1Subd = (Component)comp.baseMeshComponent;

                        bool bUpdate = false;
                        foreach (Polygon poly in comp.ar_Polys)
                        {
                            if (poly.skinMaterial == skinMaterial)
                            {
                                bUpdate = true;
                                poly.skinMaterial = null;
                                // polySubdivisionInfosTopParentPolyIndex maps a subdivided polygon
                                // to its level-1 cage polygon, so the cage loses the material as
                                // well.
                                compLevel1Subd.ar_Polys[comp.polySubdivisionInfosTopParentPolyIndex[poly.polyIndexInArray]].skinMaterial = null;
                            }
                        }

                        if (bUpdate)
                        {
                            comp.UpdateMesh();
                        }
                    }
                    else
                    {
                        bool bUpdate = false;
                        foreach (Polygon poly in comp.ar_Polys)
                        {
                            if (poly.skinMaterial == skinMaterial)
                            {
                                bUpdate = true;
                                poly.skinMaterial = null;
                            }
                        }

                        if (bUpdate)
                        {
                            // Normals are read before the rebuild and applied after it.
                            ArrayList alCenterNormals = comp.RetrieveNormals();
                            comp.UpdateMesh();
                            comp.ApplyNormals(alCenterNormals);
                        }
                    }
                }
            }

            ComputeProfileData();
        }

        /// <summary>
        /// Finds the material whose texture bundle holds this exact texture object and returns a
        /// bitmap for it. Returns null if there is no match or loading fails; exceptions show a
        /// message only in debug mode.
        /// </summary>
        public Bitmap GetTextureBitmap(SlimDX.Direct3D9.Texture texture)
        {
            try
            {
                // look at materials
                foreach (SkinMaterial skinMaterial in GetMaterialList())
                {
                    if (skinMaterial.textureBundle != null)
                    {
                        foreach (Texture t in skinMaterial.textureBundle.textures)
                        {
                            if (t == texture)
                            {
                                if (skinMaterial.fileNameOnMachine != null)
                                {
                                    Bitmap bitmap = null;
                                    try
                                    {
                                        // A local file that fails to load yields null without a
                                        // message.
                                        bitmap = (Bitmap)Bitmap.FromFile(skinMaterial.fileNameOnMachine);
                                    }
                                    catch
                                    {
                                    }

                                    return bitmap;
                                }
                                else if (skinMaterial.fileNameOnSource != null)
                                {
                                    int iCharacterID = -1;
                                    int iMeshID = -1;

                                    // The material's own character and mesh IDs are used when both
                                    // are set; otherwise the holder's IDs are used. If neither
                                    // pair is complete, the search stops for this material and
                                    // moves on to the next one.
                                    if (skinMaterial.characterID != -1 && skinMaterial.meshID != -1)
                                    {
                                        iCharacterID = skinMaterial.characterID;
                                        iMeshID = skinMaterial.meshID;
                                    }
                                    else if (characterID != -1 && meshID != -1)
                                    {
                                        iCharacterID = characterID;
                                        iMeshID = meshID;
                                    }

                                    if (iCharacterID == -1 || iMeshID == -1)
                                    {
                                        // Break leaves the inner texture loop only, so the outer
                                        // loop continues with the next material.
                                        break;
                                    }

                                    FileManagerTwoPointThree.CharacterMediaFile characterMediaFile = AnimationStorer.CharacterSourceClerk.GetMediaFile(iCharacterID, iMeshID);

                                    // The media file keeps names and bytes in parallel lists, so
                                    // the matching index selects the image bytes.
                                    for (int i = 0; i < characterMediaFile.arTexturFileNames.Count; i++)
                                    {
                                        if ((string)characterMediaFile.arTexturFileNames[i] == skinMaterial.fileNameOnSource)
                                        {
                                            System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])characterMediaFile.arBytes[i]);
                                            Bitmap bitmap = null;
                                            try
                                            {
                                                bitmap = (Bitmap)Bitmap.FromStream(ms);
                                            }
                                            catch (Exception exc)
                                            {
                                                if (modelDesigner.graphicWindow.Debuging)
                                                {
                                                    MessageBox.Show(exc.ToString());
                                                }
                                            }
                                            ms.Close();
                                            return bitmap;
                                        }
                                    }

                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (modelDesigner.graphicWindow.Debuging)
                {
                    MessageBox.Show(e.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// Disposes every existing texture and clears each bundle first, then recreates them. Local
        /// files are loaded directly, while source files are read from the holder's stored media.
        /// Materials with neither kind of file are left with no bundle.
        /// </summary>
        public void UpdateTexture()
        {
            bool bRequireFiles = false;
            ArrayList alMaterial = GetMaterialList();
            foreach (SkinMaterial skinMaterial in alMaterial)
            {
                if (skinMaterial.fileNameOnSource != null)
                {
                    bRequireFiles = true;
                }

                if (skinMaterial.textureBundle != null)
                {
                    foreach (object o in skinMaterial.textureBundle.textures)
                    {
                        Texture t = (Texture)o;
                        t.Dispose();
                    }
                    skinMaterial.textureBundle = null;
                }
            }

            ArrayList alSourceTextureFileNames = null;
            ArrayList alSourceTexturFileSizes = null;
            // Source file info is fetched only if some material needs it and both holder IDs are
            // set.
            if (bRequireFiles && characterID != -1 && meshID != -1)
            {
                ArrayList alSourceMaterialNames = null;
                AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(characterID, meshID, out alSourceTextureFileNames, out alSourceTexturFileSizes, out alSourceMaterialNames);
            }

            foreach (SkinMaterial skinMaterial in alMaterial)
            {
                if (skinMaterial.fileNameOnMachine != null)
                {
                    AnimationStorer.CreateSkinMaterialTexture(skinMaterial, null, modelDesigner.graphicWindow);
                }
                else if (skinMaterial.fileNameOnSource != null && alSourceTextureFileNames != null)
                {
                    // The loop has no break, so every entry whose name matches creates a texture
                    // from the entry at the same index.
                    for (int i = 0; i < alSourceTextureFileNames.Count; i++)
                    {
                        if ((string)alSourceTextureFileNames[i] == skinMaterial.fileNameOnSource)
                        {
                            System.IO.MemoryStream ms = new System.IO.MemoryStream((byte[])alSourceTexturFileSizes[i]);
                            AnimationStorer.CreateSkinMaterialTexture(skinMaterial, ms, modelDesigner.graphicWindow);
                            ms.Close();
                        }
                    }
                }
            }

            // Once all textures have been rebuilt, each component refreshes its material data.
            foreach (Component comp in components)
            {
                comp.UpdateMeshMaterial();
            }
        }

        /// <summary>
        /// Appends the component and links it to this holder and the frame. For example, the name
        /// "Body" gives the frame "Bone_Body". The frame table is refreshed after the renaming, and
        /// a new mesh container with the component's name is attached.
        /// </summary>
        public void AddComponent(Component component, string componentName, FrameDerived frame)
        {
            components.Add(component);
            component.characterHolder = this;
            component.frame = frame;
            frame.Name = "Bone_" + componentName;
            frame.character.UpdateAllFrameHashtable();

            MeshContainerDerived container = CreateNewMeshContainer(false, modelDesigner.graphicWindow);

            container.Name = componentName;
            frame.MeshContainer = container;
        }

        #region BackgroundImagesHandling
        /// <summary>
        /// The bundle holds parallel device and texture lists, and the texture at the graphic
        /// window's device index is returned. Returns null for a null image or when there is no
        /// match.
        /// </summary>
        public Texture GetBackgroundImageTexture(ViewBackgroundImage viewImg, Device device)
        {
            if (viewImg != null)
            {
                for (int i = 0; i < viewImg.textureBundle.devices.Count; i++)
                {
                    if ((Device)viewImg.textureBundle.devices[i] == modelDesigner.graphicWindow.device)
                    {
                        return (Texture)viewImg.textureBundle.textures[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Draws the front/back background image as a textured quad of the four shared vertices,
        /// all tinted with the image color.
        /// </summary>
        private void DrawBackgroundImagesFront(ViewBackgroundImageSet imgSet, Device dev)
        {
            ViewBackgroundImage viewImgFrontBack = imgSet.backgroundImageFrontBack;
            Texture viewImgTexFrontBack = GetBackgroundImageTexture(viewImgFrontBack, modelDesigner.graphicWindow.device);

            if (viewImgTexFrontBack != null)
            {
                int iColor = viewImgFrontBack.color;
                backgroundImgVerts[0].Color = iColor;
                backgroundImgVerts[1].Color = iColor;
                backgroundImgVerts[2].Color = iColor;
                backgroundImgVerts[3].Color = iColor;

                // The factor 1 puts the plane at the far distance. For example, eye z −10, near 1
                // and far 100 give viewPlaneZ = −10 + 100 = 90.
                float viewPlanePosZNew = modelDesigner.graphicWindow.nearViewPlanePos + (modelDesigner.graphicWindow.farViewPlanePos - modelDesigner.graphicWindow.nearViewPlanePos) * 1f;
                float viewPlaneZ = modelDesigner.graphicWindow.vEyePt.Z + viewPlanePosZNew;

                Vector3 vPosBGImg = new Vector3(viewImgFrontBack.vPos.X, viewImgFrontBack.vPos.Y, viewPlaneZ);
                // X and Y are scaled by the image scale with z left at 1, then the quad is moved
                // to the image position at the computed depth. Two triangles in a strip cover all
                // four vertices.
                Matrix mat = Matrix.Scaling(viewImgFrontBack.vScale.X, viewImgFrontBack.vScale.Y, 1) * Matrix.Translation(vPosBGImg);
                dev.SetTransform(TransformState.World, mat);
                dev.SetTexture(0, viewImgTexFrontBack);
                dev.DrawUserPrimitives(PrimitiveType.TriangleStrip, 2, backgroundImgVerts);
            }
        }
        #endregion
    }
}
