/*
 * Samples a library animation on a clone of the character, frame by frame, into
 * framePoseInfoHolderTable. SampleData builds and applies the bone action, steps through evenly
 * spaced readings, and calls CreateFramePoseInfo for every frame at each reading.
 * CreateFramePoseInfo splits the frame's matrix into per-axis scale, an axis and angle, and two Z
 * Euler angles. The clone's frames are shared, so their local matrices and scales are saved first
 * and put back in the finally block, even when sampling throws.
 */
using System;
using System.Collections;
using System.Data;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            public partial class AnimationSampler
            {
                /// <summary>
                /// When false, SampleData clears the table and returns without sampling.
                /// </summary>
                private bool productRegistered;
                private BaseGraphicWindow graphicWindow;
                private Character character;
                private AnimationSet animationSet;
                // Sample the frames' combined (character space) matrices instead of their local ones.
                private bool sampleCombinedMatrices;
                // Takes the program's left-handed space into the file's space; applied to the root frames.
                private Matrix convertMatrix;

                /// <summary>
                /// Only stores its arguments; nothing is sampled until SampleData is called.
                /// </summary>
                public AnimationSampler(bool productRegistered, BaseGraphicWindow graphicWindow, Character character,
                    AnimationSet animationSet, bool sampleCombinedMatrices, Matrix convertMatrix)
                {
                    this.productRegistered = productRegistered;
                    this.graphicWindow = graphicWindow;
                    this.character = character;
                    this.animationSet = animationSet;
                    this.sampleCombinedMatrices = sampleCombinedMatrices;
                    this.convertMatrix = convertMatrix;
                }

                /// <summary>
                /// Loads the set's library action onto a copy of the character (sharing its frames)
                /// and samples every frame keysPerScale times per time scale, both ends included, into
                /// framePoseInfoHolderTable. The frames get their pose back afterwards. An unregistered
                /// product samples nothing.
                /// </summary>
                public void SampleData(out Character bipedCopy)
                {
                    // The table is cleared before the registration check, so an unregistered call
                    // also drops samples from an earlier run.
                    bipedCopy = null;
                    this.framePoseInfoHolderTable.Clear();
                    if (!this.productRegistered)
                    {
                        return;
                    }

                    DataSet dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(this.animationSet.characterID);
                    bipedCopy = this.character.Clone();
                    FrameDerived[] frames = bipedCopy.allFrames;
                    // UpdateFrames overwrites TransformMatrixPrev and vScale on the shared frames,
                    // so both are copied here for the finally block to restore.
                    Matrix[] savedMatrices = new Matrix[frames.Length];
                    Vector3[] savedScales = new Vector3[frames.Length];
                    for (int i = 0; i < frames.Length; i++)
                    {
                        savedMatrices[i] = frames[i].TransformMatrixPrev;
                        savedScales[i] = frames[i].vScale;
                    }

                    try
                    {
                        BoneAction boneAction = AnimationStorer.CreacteBoneActionFromDataSet(null, dsCharacter, bipedCopy, this.animationSet.actionID,
                            this.graphicWindow, null, null, false, false);
                        // Throwing here still runs the finally block, so the frames are restored
                        // even when the action is missing.
                        if (boneAction == null)
                        {
                            throw new Exception("Animation " + this.animationSet.actionID + " not found.");
                        }
                        bipedCopy.ApplyBoneAction(boneAction);

                        // Clamping to at least 1 keeps the division that computes each reading
                        // from dividing by zero.
                        int keysPerScale = Math.Max(1, this.animationSet.keysPerScale);
                        // For example, keysPerScale 4 and maxScaleReading 2 give 9 keys at
                        // readings 0, 0.25, ... 2.0. A maxScaleReading of 0 gives one key at
                        // reading 0.
                        int numKeys = keysPerScale * this.animationSet.maxScaleReading + 1;
                        bool updatePosition = this.animationSet.positionType == AnimationSet.PositionType.Dynamic;
                        for (int k = 0; k < numKeys; k++)
                        {
                            // A reading of 0.25 with secondsPerTimeScale 0.5 is stored as time
                            // 0.125.
                            float reading = (float)k / keysPerScale;
                            bipedCopy.UpdateFrames(reading, updatePosition);
                            foreach (FrameDerived frame in frames)
                            {
                                // Hashtable returns null for a missing key, so a frame gets its
                                // holder on its first key. Later keys append, which keeps each
                                // list in time order.
                                FramePoseInfoHolder holder = (FramePoseInfoHolder)this.framePoseInfoHolderTable[frame];
                                if (holder == null)
                                {
                                    holder = new FramePoseInfoHolder(frame);
                                    this.framePoseInfoHolderTable[frame] = holder;
                                }
                                holder.FramePoseInfos.Add(CreateFramePoseInfo(frame, reading * this.animationSet.secondsPerTimeScale));
                            }
                        }
                    }
                    finally
                    {
                        for (int i = 0; i < frames.Length; i++)
                        {
                            frames[i].TransformMatrixPrev = savedMatrices[i];
                            frames[i].vScale = savedScales[i];
                        }
                        // Recomputes the original character's frame matrices from the restored
                        // local values.
                        this.character.UpdateFrameMatrices();
                    }
                }

                private FramePoseInfoHolder.FramePoseInfo CreateFramePoseInfo(FrameDerived frame, float time)
                {
                    FramePoseInfoHolder.FramePoseInfo info = new FramePoseInfoHolder.FramePoseInfo();
                    info.time = time;
                    // Combined matrices are already in character space, so each one gets the
                    // conversion. With local matrices only root frames get it, because children
                    // reach it through their parents.
                    Matrix m = this.sampleCombinedMatrices ? frame.CombinedTransformationMatrix : frame.TransformMatrixPrev;
                    if (this.sampleCombinedMatrices || frame.parentFrame == null)
                    {
                        m = m * this.convertMatrix;
                    }
                    info.matrix = m;

                    // Rotation without the scale held in the rows.
                    Vector3 r1 = new Vector3(m.M11, m.M12, m.M13);
                    Vector3 r2 = new Vector3(m.M21, m.M22, m.M23);
                    Vector3 r3 = new Vector3(m.M31, m.M32, m.M33);
                    // Each row's length is the scale on that axis. A row of (2,0,0) gives an X
                    // scale of 2 and a rotation row of (1,0,0). A zero-length row keeps its
                    // identity row.
                    info.vScaleMatrix = new Vector3(r1.Length(), r2.Length(), r3.Length());
                    Matrix rotation = Matrix.Identity;
                    if (info.vScaleMatrix.X > 0) { rotation.M11 = r1.X / info.vScaleMatrix.X; rotation.M12 = r1.Y / info.vScaleMatrix.X; rotation.M13 = r1.Z / info.vScaleMatrix.X; }
                    if (info.vScaleMatrix.Y > 0) { rotation.M21 = r2.X / info.vScaleMatrix.Y; rotation.M22 = r2.Y / info.vScaleMatrix.Y; rotation.M23 = r2.Z / info.vScaleMatrix.Y; }
                    if (info.vScaleMatrix.Z > 0) { rotation.M31 = r3.X / info.vScaleMatrix.Z; rotation.M32 = r3.Y / info.vScaleMatrix.Z; rotation.M33 = r3.Z / info.vScaleMatrix.Z; }

                    Quaternion q = Quaternion.RotationMatrix(rotation);
                    // The clamp keeps Acos from returning NaN when rounding pushes W slightly past
                    // 1.
                    float w = Math.Max(-1f, Math.Min(1f, q.W));
                    info.rotationAngle = 2f * (float)Math.Acos(w);
                    float s = (float)Math.Sqrt(Math.Max(0f, 1f - w * w));
                    // s is the sine of half the angle. Near a zero angle the axis is undefined, so
                    // +X is used.
                    info.rotationAxis = s > 1e-6f ? new Vector3(q.X / s, q.Y / s, q.Z / s) : new Vector3(1f, 0f, 0f);

                    // Row vectors: xyz order is Rx * Ry * Rz, zyx order is Rz * Ry * Rx.
                    info.angleZ_xyz = (float)Math.Atan2(rotation.M12, rotation.M11);
                    // For a rotation about Z alone by 30 degrees, M12 and -M21 are both sin 30 and
                    // M11 is cos 30, so both angles come out as 30 degrees.
                    info.angleZ_zyx = (float)Math.Atan2(-rotation.M21, rotation.M11);

                    info.vScaleAnimation = frame.vScale;
                    // A root frame has no parent, so its parent scale is reported as one on every
                    // axis.
                    info.vScaleAnimationParent = frame.parentFrame != null ? frame.parentFrame.vScale : new Vector3(1f, 1f, 1f);
                    return info;
                }
            }
        }
    }
}
