/*
 * Lets the user change two per-bone scale factors, freshScale (width) and freshScaleLength
 * (length), reset them, and normalize bone matrices, with each change recorded for undo. The two
 * numeric controls mark an edit session through their focus events: gaining focus opens a
 * temporary undo key, and losing focus confirms it if the value moved or drops it if not, while
 * keyCreated records whether a key is open. ScaleBone turns a 3D scale delta into the same
 * BoneScale_ValueChanged call the controls use, which either sets one frame's factors or cascades
 * a ratio down its hierarchy. Normalizing rewrites frame matrices and adjusts direct children, and
 * can move mesh vertices so the mesh keeps its place.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Modeling operation for the bone scale panel; the base class receives the panel's checkbox
    /// and control, and this class wires the panel's inputs in its constructor.
    /// </summary>
    public class BoneScaleOp : BaseModelingOperation
    {
        /// <summary>
        /// Width control value captured when an edit session starts, compared on focus loss to
        /// decide whether the temporary undo key is confirmed or dropped.
        /// </summary>
        decimal boneScaleValueSave;
        /// <summary>
        /// Length control value captured when an edit session starts; it plays the same role for
        /// the length control as boneScaleValueSave does for the width control.
        /// </summary>
        decimal boneScaleLengthValueSave;
        /// <summary>
        /// True while a temporary undo key opened by a focus handler is pending. It stops a refocus
        /// during the same edit from opening a second key.
        /// </summary>
        bool keyCreated;

        public BoneScaleOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.boneModControl.cbxScale, modelDesigner.mainForm.boneModControl.boneScaleCtrl)
        {
            helpKeyString = @"Topics\Modeling\Bone Section\Scale Bone.htm";
            // The settings group box shown for this operation is the scale control's main group
            // box.
            this.gbxSettings = this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.gbxMain;

            // bone scale below
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale.ValueChanged += new System.EventHandler(BoneScaleControl_ValueChanged);
            // Each numeric control gets the same handlers: ValueChanged applies live edits, right
            // mouse down resets the value to 1, and GotFocus and LostFocus open and close the undo
            // key around an edit.
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale.MouseDown += new System.Windows.Forms.MouseEventHandler(nudBoneScale_MouseDown);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale.GotFocus += new System.EventHandler(nudBoneScale_GotFocus);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale.LostFocus += new System.EventHandler(nudBoneScale_LostFocus);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength.ValueChanged += new System.EventHandler(BoneScaleLengthControl_ValueChanged);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength.MouseDown += new System.Windows.Forms.MouseEventHandler(nudBoneScaleLength_MouseDown);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength.GotFocus += new System.EventHandler(nudBoneScaleLength_GotFocus);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength.LostFocus += new System.EventHandler(nudBoneScaleLength_LostFocus);
            // Normalize acts on the first selected frame only, Normalize All acts on every frame
            // of the character, and Reset All sets all scale factors back to 1.
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxNormalize.Click += new System.EventHandler(cbxNormalize_Click);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxNormalizeAll.Click += new System.EventHandler(cbxNormalizeAll_Click);
            this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxResetAll.Click += new System.EventHandler(cbxResetAll_Click);
        }


        public override void Exit()
        {
            // Cleared so that focusing a control after re-entering the operation opens a fresh
            // undo key instead of assuming one is still pending.
            keyCreated = false;
            base.Exit();
        }

        public override void OnUndoRedo()
        {
            // Undo or redo may have changed the frames' scale factors, so the controls are
            // refreshed from the frames before the base handling runs.
            UpdateValueDisplay();
            base.OnUndoRedo();
        }

        /// <summary>
        /// Shows the scale factors of the first frame in allFrames that is marked selected, taken
        /// from the character that owns SelectedFrame. If no frame is marked selected, the controls
        /// keep their current values.
        /// </summary>
        public void UpdateValueDisplay()
        {
            FrameDerived frame = this.modelDesigner.SelectedFrame;

            if (frame != null)
            {
                FrameDerived[] allFrames = this.modelDesigner.FrameCharacterHolder(frame).CharacterObject.allFrames;

                foreach (FrameDerived frm in allFrames)
                {
                    if (frm.designPurposeProperties.selected)
                    {
                        My3DUtil.SetNudControlValue(frm.freshScale, this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale);
                        My3DUtil.SetNudControlValue(frm.freshScaleLength, this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the component of vScale with the largest magnitude, keeping its sign, and uses it
        /// plus one as a multiplier. A strict comparison keeps the earlier axis on ties, so (0.5,
        /// -0.5, 0) gives 0.5. Example: (0, 0.2, 0) has two zeros, so it counts as a length scale,
        /// max becomes 1.2, and a freshScaleLength of 1.5 becomes 1.8.
        /// </summary>
        public void ScaleBone(Vector3 vScale)
        {
            float max = 0;
            int zeroCount = 0;

            if (Math.Abs(vScale.X) > Math.Abs(max))
            {
                max = vScale.X;
            }
            if (Math.Abs(vScale.Y) > Math.Abs(max))
            {
                max = vScale.Y;
            }
            if (Math.Abs(vScale.Z) > Math.Abs(max))
            {
                max = vScale.Z;
            }

            if (vScale.X == 0)
            {
                zeroCount++;
            }
            if (vScale.Y == 0)
            {
                zeroCount++;
            }
            if (vScale.Z == 0)
            {
                zeroCount++;
            }

            // The delta becomes a factor here. A negative delta shrinks the bone, so -0.5 gives
            // 0.5 and halves the value. A delta of -1 or below gives a factor of 0 or less, and
            // nothing is applied.
            max++;

            if (max > 0)
            {
                // widthScale (no zero axis, a uniform scale) is later passed as the affectChild
                // argument, so only a uniform scale cascades to child bones. A single-axis or
                // two-axis delta changes the chosen frame alone.
                bool widthScale = (zeroCount == 0);
                bool lengthScale = (zeroCount == 2);
                FrameDerived frame = this.modelDesigner.SelectedFrame;

                if (frame != null)
                {
                    float scale = frame.freshScale;
                    float scaleLength = frame.freshScaleLength;

                    // With one nonzero axis only the length factor is multiplied; every other
                    // case, including an all-zero delta whose factor is 1, multiplies the width
                    // factor.
                    if (lengthScale) // bone scale length, since only one axis is nonzero
                    {
                        float scaleLengthValue = scaleLength;
                        scaleLengthValue = scaleLengthValue * max;
                        // The control is updated only while this operation is active, but the
                        // scale is applied either way.
                        if (this.active)
                        {
                            My3DUtil.SetNudControlValue(scaleLengthValue, this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength);
                        }

                        BoneScale_ValueChanged(scale, scaleLengthValue, widthScale);
                    }
                    else
                    {
                        float scaleValue = scale;
                        scaleValue = scaleValue * max;
                        if (this.active)
                        {
                            My3DUtil.SetNudControlValue(scaleValue, this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale);
                        }

                        BoneScale_ValueChanged(scaleValue, scaleLength, widthScale);
                    }
                }
            }
        }

        void cbxNormalize_Click(object sender, EventArgs e)
        {
            NormalizeFrameMatrix(false);
        }

        void cbxNormalizeAll_Click(object sender, EventArgs e)
        {
            NormalizeFrameMatrix(true);
        }

        /// <summary>
        /// Normalizes bone matrices inside one undo step. A temporary frame-matrices key is taken
        /// first and is confirmed only if some frame really changed; otherwise it is dropped. Input
        /// is ignored while the designer blocks UI processing.
        /// </summary>
        void NormalizeFrameMatrix(bool allFrames)
        {
            if (this.modelDesigner.UIProcessBlocked)
            {
                return;
            }

            FrameDerived frame = this.modelDesigner.SelectedFrame;
            if (frame != null)
            {
                CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                ArrayList selectedComponents = new ArrayList();
                Hashtable meshComponentMatrices = new Hashtable();

                // With Lock Mesh checked, the combined matrix of each component's frame is
                // recorded before any change so the mesh can be moved back later. Components must
                // have distinct frames, since Hashtable.Add throws on a duplicate key.
                if (this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxLockMesh.Checked)
                {
                    foreach (Component c in character.components)
                    {
                        selectedComponents.Add(c);
                        meshComponentMatrices.Add(c.frame, c.frame.CombinedTransformationMatrix);
                    }
                }

                FrameDerived selectedFrame = null;
                // The undo key is given the first frame in allFrames that is marked selected, or
                // null if none is.
                foreach (FrameDerived f in character.CharacterObject.allFrames)
                {
                    if (f.designPurposeProperties.selected)
                    {
                        selectedFrame = f;
                        break;
                    }
                }
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameMatricesKey("Normalize bone matrix", character, selectedComponents, selectedFrame);

                int loopLimit = 0;
                System.Collections.ArrayList framesNormalized = new System.Collections.ArrayList();

                // Normalizing a frame rewrites its direct children's matrices, which can leave
                // them no longer normalized, so the whole scan repeats until a pass finds nothing
                // to do. The loop allows at most 101 passes (loopLimit 0 to 100). framesNormalized
                // collects each changed frame once, for the final count.
                do
                {
                    ArrayList framesToNormalize = new ArrayList();
                    foreach (FrameDerived f in character.CharacterObject.allFrames)
                    {
                        if (allFrames || f.designPurposeProperties.selected)
                        {
                            // A frame needs work when its transformPrev differs from the
                            // normalized version of itself under the comparison helper, which
                            // receives the character's ObjectRadius.
                            if (!My3DUtil.IsTwoMatricesIdentical(My3DUtil.NormalizeMatrix(f.transformPrev), f.transformPrev, f.character.ObjectRadius))
                            {
                                framesToNormalize.Add(f);
                                if (!framesNormalized.Contains(f))
                                {
                                    framesNormalized.Add(f);
                                }
                            }

                            // For a single-frame request only the first selected frame met is
                            // checked, whether or not it needed normalizing.
                            if (!allFrames)
                            {
                                break;
                            }
                        }
                    }

                    if (framesToNormalize.Count <= 0)
                    {
                        break; // nothing to normalize
                    }
                    else
                    {
                        this.NormalizeFrameMatrix(framesToNormalize, character);
                        if (!allFrames)
                        {
                            break; // only sellected frame requested, end
                        }
                    }

                    loopLimit++;
                }
                while (loopLimit <= 100);

                if (framesNormalized.Count > 0)
                {
                    this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    character.CharacterObject.UpdateFrameMatrices();
                    character.UpdateSkinFrameOffSetMatrices();

                    #region adjust mesh vertices
                    // Moves the recorded mesh back. meshOffsetMatrix is the old combined frame
                    // matrix times the inverse of the new one, so a vertex taken through it and
                    // then through the new frame matrix ends up where the old frame matrix put it.
                    // Normals get the same change without translation and are renormalized.
                    for (int i = 0; i < selectedComponents.Count; i++)
                    {
                        Component component = (Component)selectedComponents[i];
                        ArrayList arNormals = component.RetrieveNormals();

                        Matrix meshOffsetMatrix = (Matrix)meshComponentMatrices[component.frame];
                        meshOffsetMatrix *= Matrix.Invert(component.frame.CombinedTransformationMatrix);

                        foreach (Vertex v in component.ar_ISOVertexs)
                        {
                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, meshOffsetMatrix);
                        }
                        foreach (Vertex v in component.ar_Vertexs)
                        {
                            v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, meshOffsetMatrix);
                        }

                        if (arNormals != null)
                        {
                            for (int j = 0; j < arNormals.Count; j++)
                            {
                                Vector3 v = (Vector3)arNormals[j];
                                v = Vector3.TransformNormal(v, meshOffsetMatrix);
                                v.Normalize();
                                arNormals[j] = v;
                            }
                        }

                        // The mesh is rebuilt before the transformed normals are applied, and
                        // ApplyNormals is called only if RetrieveNormals returned a list.
                        component.UpdateMesh();
                        if (arNormals != null)
                        {
                            component.ApplyNormals(arNormals);
                        }

                        component.changeFlags.transformed = true;
                    }
                    #endregion

                    // Each character holder that owns a moved component recomputes its profile
                    // data once, even if several of its components moved.
                    ArrayList combinedCharacterHolders = new ArrayList();
                    foreach (Component c in selectedComponents)
                    {
                        if (!combinedCharacterHolders.Contains(c.characterHolder))
                        {
                            combinedCharacterHolders.Add(c.characterHolder);
                        }
                    }
                    foreach (CharacterHolder ch in combinedCharacterHolders)
                    {
                        ch.ComputeProfileData();
                    }

                    character.changeFlags.transformed = true;
                    this.modelDesigner.graphicWindow.FullRender(true, true);
                    this.modelDesigner.changeFlags.selectionChanged = true;
                    this.modelDesigner.graphicWindow.myMessageBox.Show(framesNormalized.Count + " bones have been normalized.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    this.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }
            }
        }

        /// <summary>
        /// Replaces each listed frame's transformPrev and TransformationMatrix with the normalized
        /// matrix. Each direct child's matrix is then set to child times original times
        /// inverse(normalized), so child times parent, which is the child's combined transform,
        /// stays the same: childNew * normalized = child * original.
        /// </summary>
        void NormalizeFrameMatrix(ArrayList frames, CharacterHolder character)
        {
            if (frames.Count > 0)
            {
                foreach (FrameDerived f in frames)
                {
                    FrameDerived[] directChilds = FrameDerived.FindDirectChildBoneFrames(f, false);
                    Matrix originalTransform = f.transformPrev;
                    Matrix normalizedMatrix = My3DUtil.NormalizeMatrix(f.transformPrev);

                    f.transformPrev = f.TransformationMatrix = normalizedMatrix;

                    if (directChilds != null) // has child frames, need adjust child frames to keep unchange
                    {
                        Matrix normalizedInvert = Matrix.Invert(normalizedMatrix);

                        foreach (FrameDerived child in directChilds)
                        {
                            Matrix childMatrix = child.transformPrev;

                            Matrix childNew = childMatrix * originalTransform * normalizedInvert;

                            child.transformPrev = child.TransformationMatrix = childNew;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets every frame's scale factors unless UI processing is blocked.
        /// </summary>
        void cbxResetAll_Click(object sender, EventArgs e)
        {
            if (this.modelDesigner.UIProcessBlocked)
            {
                return;
            }

            ResetScale();
        }


        void BoneScaleControl_ValueChanged(object sender, EventArgs e)
        {
            // Only a control holding focus counts as a user edit. This keeps values set in code,
            // for example by UpdateValueDisplay or ScaleBone, from being applied again.
            if (((NumericUpDown)sender).ContainsFocus)
            {
                BoneScale_ValueChanged();
            }
        }

        /// <summary>
        /// A right click resets the width factor to 1. The ValueChanged handler applies it only if
        /// the control holds focus.
        /// </summary>
        void nudBoneScale_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ((NumericUpDown)sender).Value = 1;
            }
        }

        void nudBoneScale_GotFocus(object sender, EventArgs e)
        {
            // Opens one temporary width-scale undo key per edit session, covering the frames
            // GetAffectedFrames returns. The starting value is saved even when no frame is
            // selected, and no key is opened in that case.
            if (!this.keyCreated)
            {
                System.Collections.ArrayList frames;
                FrameDerived frame;
                this.GetAffectedFrames(out frames, out frame);

                if (frame != null)
                {
                    CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                    this.modelDesigner.undoRedoManager.CreateTemperaryFrameScaleKey("Scale bone width", character, frames, frame);
                    keyCreated = true;
                }

                this.boneScaleValueSave = ((NumericUpDown)sender).Value;
            }
        }

        void nudBoneScale_LostFocus(object sender, EventArgs e)
        {
            // Ends the session only once focus has left the whole control, including its inner
            // parts. Reading Value, as in the self-assignment that follows, commits any text still
            // being typed before the comparison.
            if (!((Control)sender).ContainsFocus)
            {
                ((NumericUpDown)sender).Value = ((NumericUpDown)sender).Value;

                // If the value differs from the one saved at focus, the scale is applied again and
                // the pending key is confirmed. An unchanged value drops the key so that no empty
                // undo step remains.
                if (this.boneScaleValueSave != ((NumericUpDown)sender).Value)
                {
                    this.BoneScale_ValueChanged();
                    if (this.keyCreated)
                    {
                        this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    }
                }
                else if (this.keyCreated)
                {
                    this.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }

                this.keyCreated = false;
            }
        }

        void BoneScaleLengthControl_ValueChanged(object sender, EventArgs e)
        {
            // The length control follows the same focus rule as the width control, so values set
            // in code are not applied twice.
            if (((NumericUpDown)sender).ContainsFocus)
            {
                BoneScale_ValueChanged();
            }
        }

        void nudBoneScaleLength_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ((NumericUpDown)sender).Value = 1;
            }
        }

        /// <summary>
        /// Same session handling as the width control, with the undo key labelled for length.
        /// </summary>
        void nudBoneScaleLength_GotFocus(object sender, EventArgs e)
        {
            if (!this.keyCreated)
            {
                System.Collections.ArrayList frames;
                FrameDerived frame;
                this.GetAffectedFrames(out frames, out frame);

                if (frame != null)
                {
                    CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                    this.modelDesigner.undoRedoManager.CreateTemperaryFrameScaleKey("Scale bone length", character, frames, frame);
                    keyCreated = true;
                }

                // Saved only when editing starts, as in the width handler, so a refocus while the key
                // is open keeps the value from before the edit.
                this.boneScaleLengthValueSave = ((NumericUpDown)sender).Value;
            }
        }

        /// <summary>
        /// Opens a temporary scale key over the affected frames without setting keyCreated, so
        /// confirming or dropping it is left to the caller.
        /// </summary>
        public void CreateKey()
        {
            System.Collections.ArrayList frames;
            FrameDerived frame;
            this.GetAffectedFrames(out frames, out frame);

            if (frame != null)
            {
                CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                this.modelDesigner.undoRedoManager.CreateTemperaryFrameScaleKey("Scale bone", character, frames, frame);
            }
        }

        /// <summary>
        /// Closes the length edit session. The key is confirmed when the committed value differs
        /// from the one saved at focus, and dropped otherwise.
        /// </summary>
        void nudBoneScaleLength_LostFocus(object sender, EventArgs e)
        {
            if (!((Control)sender).ContainsFocus)
            {
                ((NumericUpDown)sender).Value = ((NumericUpDown)sender).Value;

                if (this.boneScaleLengthValueSave != ((NumericUpDown)sender).Value)
                {
                    this.BoneScale_ValueChanged();
                    if (this.keyCreated) { this.modelDesigner.undoRedoManager.ConfirmTemperaryKey(); }
                }
                else if (this.keyCreated)
                {
                    this.modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                }

                this.keyCreated = false;
            }
        }

        /// <summary>
        /// frames is empty and selectedFrame is null when no frame is selected. For a mesh object,
        /// the first frame marked selected in allFrames takes the place of SelectedFrame. With
        /// Affect Child Bones checked, the list holds GetContainingFrames of that frame, and the
        /// frame itself is always added last.
        /// </summary>
        void GetAffectedFrames(out System.Collections.ArrayList frames, out FrameDerived selectedFrame)
        {
            frames = new ArrayList();
            selectedFrame = null;

            FrameDerived frame = this.modelDesigner.SelectedFrame;
            if (frame != null)
            {
                selectedFrame = frame;
                CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                if (character != null && character.isMeshObject)
                {
                    foreach (FrameDerived f in character.CharacterObject.allFrames)
                    {
                        if (f.designPurposeProperties.selected)
                        {
                            selectedFrame = f;
                            break;
                        }
                    }
                }

                if (selectedFrame != null)
                {
                    if (this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxScaleBoneAffectChildBones.Checked)
                    {
                        frames = FrameDerived.GetContainingFrames(selectedFrame);
                    }

                    frames.Add(selectedFrame);
                }
            }
        }

        /// <summary>
        /// Applies both control values. Whether children are affected depends on the Affect Child
        /// Bones checkbox.
        /// </summary>
        void BoneScale_ValueChanged()
        {
            float scale = (float)this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScale.Value;
            float scaleLength = (float)this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.nudBoneScaleLength.Value;

            BoneScale_ValueChanged(scale, scaleLength, this.modelDesigner.mainForm.boneModControl.boneScaleCtrl.cbxScaleBoneAffectChildBones.Checked);
        }

        /// <summary>
        /// Picks the target frame the same way GetAffectedFrames does. It either cascades the new
        /// factors through the frame's hierarchy or sets them on that frame alone, then rebuilds
        /// the drawing data, redraws all views and flags the character's bone scales as changed.
        /// </summary>
        void BoneScale_ValueChanged(float scale, float scaleLength, bool affectChild)
        {
            FrameDerived frame = this.modelDesigner.SelectedFrame;
            if (frame != null)
            {
                CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                if (character != null && character.isMeshObject)
                {
                    foreach (FrameDerived f in character.CharacterObject.allFrames)
                    {
                        if (f.designPurposeProperties.selected)
                        {
                            frame = f;
                            break;
                        }
                    }
                }
                if (frame != null)
                {
                    if (affectChild)
                    {
                        this.ScaleFrameCascade(frame, scale, 1, scaleLength, 1, true);
                    }
                    else
                    {
                        frame.freshScale = scale;
                        frame.freshScaleLength = scaleLength;
                    }

                    frame.character.SetupAnimationDrawingData();
                    this.modelDesigner.graphicWindow.UpdateAllViews();

                    character.boneFreshScaleChanged = true;
                }
            }
        }

        /// <summary>
        /// Walks the frame's subtree breadth-first, one level per pass. The starting frame gets the
        /// absolute values and yields the ratios new/old, and every later frame has its own factors
        /// multiplied by those ratios. Example: a root at 2 set to 3 gives a ratio of 1.5, so a
        /// child at 1 becomes 1.5 and a grandchild at 0.8 becomes 1.2.
        /// </summary>
        void ScaleFrameCascade(FrameDerived frame, float scale, float modifier, float scaleLength, float modifierLength, bool isFirstFrame)
        {
            ArrayList arToCheck = new ArrayList();
            arToCheck.Add(frame);

            do
            {
                ArrayList arFirstChild = new ArrayList();
                for (int i = 0; i < arToCheck.Count; i++)
                {
                    FrameDerived temp = (FrameDerived)arToCheck[i];
                    if (isFirstFrame)
                    {
                        modifier = scale / temp.freshScale;
                        temp.freshScale = scale;

                        modifierLength = scaleLength / temp.freshScaleLength;
                        temp.freshScaleLength = scaleLength;
                    }
                    else
                    {
                        temp.freshScale = modifier * temp.freshScale;
                        temp.freshScaleLength = modifierLength * temp.freshScaleLength;
                    }

                    // Only the first frame in the first pass sets absolute values. Because
                    // arToCheck starts with one frame, the ratios are fixed from that frame alone.
                    isFirstFrame = false;
                }

                for (int i = 0; i < arToCheck.Count; i++)
                {
                    FrameDerived temp = (FrameDerived)arToCheck[i];
                    if (temp.FirstChild != null)
                    {
                        arFirstChild.Add(temp.FirstChild);
                    }
                }

                // Each level lists a parent's first child followed by every sibling reached
                // through Sibling, until a null sibling ends the chain.
                ArrayList arChild = new ArrayList();
                for (int i = 0; i < arFirstChild.Count; i++)
                {
                    FrameDerived temp = (FrameDerived)arFirstChild[i];
                    arChild.Add(temp);
                    FrameDerived anotherChild = temp;

                    do
                    {
                        anotherChild = (FrameDerived)anotherChild.Sibling;
                        if (anotherChild == null)
                        {
                            break;
                        }
                        else
                        {
                            arChild.Add(anotherChild);
                        }
                    }
                    while (true);
                }

                arToCheck = arChild;
            }
            while (arToCheck.Count != 0);
        }


        /// <summary>
        /// Sets the width and length factors of every frame in the character back to 1. The undo
        /// key takes a snapshot of all frames and is confirmed at once, before the values change,
        /// because the reset happens in one step. Nothing happens, and no undo entry is made, when
        /// every factor is already 1.
        /// </summary>
        void ResetScale()
        {
            FrameDerived frame = this.modelDesigner.SelectedFrame;
            if (frame != null)
            {
                CharacterHolder character = this.modelDesigner.FrameCharacterHolder(frame);
                bool hasChangedScale = false;
                System.Collections.ArrayList frames = new ArrayList();
                FrameDerived selectedFrame = null;
                foreach (FrameDerived f in character.CharacterObject.allFrames)
                {
                    frames.Add(f);
                    if (f.designPurposeProperties.selected)
                    {
                        // No break here, so when several frames are marked selected the last one
                        // is handed to the undo key.
                        selectedFrame = f;
                    }

                    if (f.freshScale != 1 || f.freshScaleLength != 1)
                    {
                        hasChangedScale = true;
                    }
                }

                if (hasChangedScale)
                {
                    this.modelDesigner.undoRedoManager.CreateTemperaryFrameScaleKey("Reset bone scale", character, frames, selectedFrame);
                    this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                    foreach (FrameDerived f in character.CharacterObject.allFrames)
                    {
                        f.freshScale = 1;
                        f.freshScaleLength = 1;
                    }

                    // The controls are refreshed from the frames so they show 1.
                    this.UpdateValueDisplay();

                    character.CharacterObject.SetupAnimationDrawingData();
                    this.modelDesigner.graphicWindow.UpdateAllViews();

                    character.boneFreshScaleChanged = true;
                }
            }
        }

    }
}
