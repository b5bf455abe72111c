/*
 * Lets the user drag from a bone frame onto its direct child bones to link them with
 * FrameDerived.CreateTailingConnection. A left press picks the frame under the cursor, highlights
 * its direct child bones and opens a temporary undo key. Each move over a new direct child
 * attempts the connection. Because affectMeshes is false, the press also records the meshes bound
 * under that frame, so UpdateLockedMeshed can shift their geometry after each connection. Release
 * confirms the undo key if any attempt returned true, and discards it otherwise. OnMouseDown must
 * run first, since OnMouseMove and OnMouseUp act only while targetFrame is set.
 */
using System;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class BoneTailingOp : BaseModelingOperation
    {
        /// <summary>
        /// The frame picked on mouse-down; it stays null while no drag is active, and OnMouseMove
        /// does nothing in that state.
        /// </summary>
        FrameDerived targetFrame;
        /// <summary>
        /// The last child handled in this drag, so hovering over the same child does not repeat the
        /// connection on every move.
        /// </summary>
        FrameDerived selectedChildFrameSave;
        Matrix targetFrameCombinedMatrixSave;
        /// <summary>
        /// True once any connection attempt in the current drag has succeeded; it decides whether
        /// the undo key is confirmed.
        /// </summary>
        bool changed;
        /// <summary>
        /// Parallel to the next list: entry i of componentVertsToBeUpdated holds the vertices of
        /// component i, and the hashtable maps each component's frame to its combined matrix at
        /// mouse-down.
        /// </summary>
        System.Collections.ArrayList componentsToBeLaterUpdate;
        System.Collections.ArrayList componentVertsToBeUpdated;
        System.Collections.Hashtable frameCombinedMatricesSave;

        /// <summary>
        /// This always returns false, so OnMouseDown always takes the branch that records
        /// components.
        /// </summary>
        bool affectMeshes
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Binds the operation to the tailing checkbox and locks item transforms while it is
        /// active.
        /// </summary>
        public BoneTailingOp (ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxTailing, null)
		{
            helpKeyString = "Topics\\Modeling\\Bone Section\\Create Tailing Connection.htm";
            gbxSettings = null;
            this.itemTransformOpLocked = true;
        }

        public override System.Collections.ArrayList GetOperationCueStrs()
        {
            return new System.Collections.ArrayList() { "Pick tail<>LMB(Click+Drag)" };
        }
        /// <summary>
        /// Drops all drag state before the base class exits, so no reference to a frame or
        /// component outlives the operation.
        /// </summary>
        public override void Exit()
        {
            targetFrame = null;
            selectedChildFrameSave = null;
            changed = false;
            componentsToBeLaterUpdate = null;
            componentVertsToBeUpdated = null;
            frameCombinedMatricesSave = null;

            base.Exit();
        }
        /// <summary>
        /// Moves each component's stored geometry by old combined matrix times inverse of new
        /// combined matrix, keeping world positions fixed after its frame moves. Example with
        /// translation only: the frame moves from x=0 to x=2, so delta translates by -2. A local
        /// vertex at x=1 becomes -1, and -1 plus 2 still gives world x=1.
        /// </summary>
        public void UpdateLockedMeshed(System.Collections.ArrayList componentsUpdate, System.Collections.ArrayList componentVerts, 
            System.Collections.Hashtable frameCombinedMatrices)
        {
            if (componentsUpdate != null && componentsUpdate.Count > 0)
            {
                for (int i = 0; i < componentsUpdate.Count; i++)
                {
                    Component component = (Component)componentsUpdate[i];
                    // Normals are read before the transform and written back afterwards, so they
                    // follow the same delta as the positions.
                    System.Collections.ArrayList normals = component.RetrieveNormals();

                    // Precondition: the hashtable must hold this component's frame; a missing key
                    // unboxes null and throws NullReferenceException.
                    Matrix deltaMatrix = (Matrix)frameCombinedMatrices[component.frame];
                    deltaMatrix *= Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    foreach (Vertex iSOVertex in component.ar_ISOVertexs)
                    {
                        iSOVertex.refVPos.v = Vector3.TransformCoordinate(iSOVertex.refVPos.v, deltaMatrix);
                    }
                    // The bound comes from ar_Vertexs but the index runs over
                    // ar_VertexGeometryInfos, so both arrays are expected to have the same length.
                    for (int j = 0; j < component.ar_Vertexs.Length; j++)
                    {
                        component.ar_VertexGeometryInfos[j].vPos_XXX = Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[j].vPos_XXX, deltaMatrix);
                    }
                    if (normals != null)
                    {
                        for (int j = 0; j < normals.Count; j++)
                        {
                            Vector3 refVNorm = (Vector3)normals[j];
                            // TransformNormal ignores translation, and normalizing removes any
                            // length change from scale in the delta.
                            refVNorm = Vector3.TransformNormal(refVNorm, deltaMatrix);
                            refVNorm.Normalize();
                            normals[j] = refVNorm;
                        }
                    }
                    if (normals != null)
                    {
                        component.ApplyNormals(normals);
                    }

                    // The vertex list is matched to the component by index i, so both lists must
                    // be built in the same order.
                    System.Collections.ArrayList localVerts = (System.Collections.ArrayList)componentVerts[i];
                    component.UpdateAfterDeforming(localVerts);
                    component.changeFlags.transformed = true;
                    // For a subdivided component, the base mesh's ISO vertices and geometry infos
                    // get the same delta. Its normals and UpdateAfterDeforming are not handled
                    // here.
                    if (component.Subdivided)
                    {
                        Component isoComponent = (Component)component.baseMeshComponent;
                        foreach (Vertex iSOVertex in isoComponent.ar_ISOVertexs)
                        {
                            iSOVertex.refVPos.v = Vector3.TransformCoordinate(iSOVertex.refVPos.v, deltaMatrix);
                        }
                        for (int j = 0; j < isoComponent.ar_Vertexs.Length; j++)
                        {
                            isoComponent.ar_VertexGeometryInfos[j].vPos_XXX = Vector3.TransformCoordinate(isoComponent.ar_VertexGeometryInfos[j].vPos_XXX, deltaMatrix);
                        }
                    }
                }
            }
        }

        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (targetFrame != null)
                {
                    // The holder is looked up before targetFrame is cleared, because the lookup
                    // depends on it.
                    CharacterHolder characterHolder = modelDesigner.FrameCharacterHolder(targetFrame);
                    // Removes the child highlighting and scale selection set during the press.
                    targetFrame.character.SelectScaleHighlightFrames(null);
                    targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
 
                    if (changed == true)
                    {
                        modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        // Skin offset matrices are refreshed only when a connection actually
                        // changed the hierarchy.
                        characterHolder.UpdateSkinFrameOffSetMatrices();
                    }
                    else
                    {
                        modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                    }
                    targetFrame = null;
                }
                // These resets also run when no frame was picked, so each new press starts clean.
                changed = false;
                selectedChildFrameSave = null;
                componentsToBeLaterUpdate = null;
                componentVertsToBeUpdated = null;
                frameCombinedMatricesSave = null;
            }
        }

        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CharacterHolder underCursorCharacterHolder;
                FrameDerived underCursorFrameTop = null;
                // Only selected mesh characters are searched, and the first one with a frame under
                // the cursor wins.
                foreach (CharacterHolder item in modelDesigner.meshSplineCharacters)
                {
                    if (item.Selected && item.isMeshObject)
                    {
                        modelDesigner.FindUnderCursorFrame(true, item, out underCursorCharacterHolder, out underCursorFrameTop);
                        if (underCursorFrameTop != null)
                            break;
                    }
                }

                // This may be null, in which case the press sets nothing else and later moves and
                // release do nothing.
                targetFrame = underCursorFrameTop;

                if (targetFrame != null)
                {
                    targetFrameCombinedMatrixSave = targetFrame.CombinedTransformationMatrix; // save for history

                    // The direct child bones are the only valid drop targets, so they are
                    // highlighted for the drag.
                    FrameDerived[] childBoneFrames = FrameDerived.FindDirectChildBoneFrames(targetFrame, false);
                    if (childBoneFrames.Length > 0)
                    {
                        foreach (FrameDerived childFrame in childBoneFrames)
                        {
                            childFrame.designPurposeProperties.isSelectedForScalingHighlight = true;
                        }
                    }

                    CharacterHolder characterHolder = modelDesigner.FrameCharacterHolder(targetFrame);
                    this.componentsToBeLaterUpdate = null;
                    this.componentVertsToBeUpdated = null;
                    this.frameCombinedMatricesSave = null;
                    // This local list shadows the field and stays null when affectMeshes is true;
                    // the undo key receives it either way.
                    System.Collections.ArrayList componentsToBeLaterUpdate = null;
                    if (this.affectMeshes == false)
                    {
                        System.Collections.ArrayList rootFrames = new System.Collections.ArrayList();
                        rootFrames.Add(targetFrame);
                        // Collects the components bound under the target frame, which are the
                        // meshes whose geometry must be held in place.
                        componentsToBeLaterUpdate = CharacterHolder.GetContainingComponents(characterHolder, rootFrames, false);
                        this.componentsToBeLaterUpdate = componentsToBeLaterUpdate;
                        this.componentVertsToBeUpdated = new System.Collections.ArrayList();
                        this.frameCombinedMatricesSave = new System.Collections.Hashtable();
                        foreach (Component component in componentsToBeLaterUpdate)
                        {
                            System.Collections.ArrayList verts = new System.Collections.ArrayList();
                            this.componentVertsToBeUpdated.Add(verts);
                            foreach (Vertex vertex in component.ar_Vertexs)
                            {
                                verts.Add(vertex);
                            }
                            // Hashtable.Add throws ArgumentException if two components share one
                            // frame, because the key would repeat.
                            this.frameCombinedMatricesSave.Add(component.frame, component.frame.CombinedTransformationMatrix);
                        }
                    }

                    // The undo key stays temporary until OnMouseUp confirms or unconfirms it.
                    modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Bone tailing", characterHolder, componentsToBeLaterUpdate, targetFrame);
                    modelDesigner.graphicWindow.UpdateAllViews();
                }
            }
        }

        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (targetFrame != null)
            {
                CharacterHolder characterHolder = modelDesigner.FrameCharacterHolder(targetFrame);
                CharacterHolder underCursorCharacterHolder;
                FrameDerived underCursorFrameTop;
                modelDesigner.FindUnderCursorFrame(true, characterHolder, out underCursorCharacterHolder, out underCursorFrameTop);

                if (underCursorFrameTop != null)
                {
                    // Clears the scaling selection flag on whatever frame lies under the cursor.
                    underCursorFrameTop.designPurposeProperties.isSelectedForScaling = false;
                }

                // Acts only on a direct child of the target that differs from the one handled
                // last.
                if (underCursorFrameTop != null && (underCursorFrameTop.parentFrame == targetFrame) && 
                    (this.selectedChildFrameSave != underCursorFrameTop))
                {
                    // save combined trans matrices
                    System.Collections.ArrayList componentUpdates = null;
                    System.Collections.ArrayList componentVerts = null;
                    System.Collections.Hashtable combinedTransformations = null;
                    // The current combined matrices are snapshotted before the connection, so
                    // UpdateLockedMeshed measures the change this connection makes and not the
                    // change since mouse-down.
                    if (this.componentsToBeLaterUpdate != null)
                    {
                        componentUpdates = new System.Collections.ArrayList();
                        componentVerts = new System.Collections.ArrayList();
                        combinedTransformations = new System.Collections.Hashtable();
                        for (int i = 0; i < this.componentsToBeLaterUpdate.Count; i++)
                        {
                            Component component = (Component)this.componentsToBeLaterUpdate[i];
                            componentUpdates.Add(component);
                            componentVerts.Add(this.componentVertsToBeUpdated[i]);
                            combinedTransformations[component.frame] = component.frame.CombinedTransformationMatrix;
                        }
                    }

                    // Each new child's result is accumulated into changed, so any successful
                    // connection attempt during the drag confirms the undo key.
                    this.changed |= FrameDerived.CreateTailingConnection(underCursorFrameTop, targetFrame, true);
                    // Recorded whether or not the attempt succeeded, so a failed child is not
                    // retried until another child is visited.
                    selectedChildFrameSave = underCursorFrameTop;

                    if (this.componentsToBeLaterUpdate != null)
                    {
                        this.UpdateLockedMeshed(componentUpdates, componentVerts, combinedTransformations);
                    }
                }
            }

            // The base move handler runs on every move, whether or not a drag is active.
            base.OnMouseMove(sender, e);

        }
    }
}
