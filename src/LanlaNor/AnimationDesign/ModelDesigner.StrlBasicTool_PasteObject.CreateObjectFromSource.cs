using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject
        {
            /// <summary>
            /// The corners (blunts) of a single pasted copy matched to the corners of the selected
            /// loop: indices into the copy's base mesh (null when not matched yet) and into the
            /// selected mesh.
            /// </summary>
            public class BluntCornerInfo
            {
                public CharacterHolder chInstance;
                public Component targetComponent;
                public Component sourceComponent;
                public int[] targetIndices;
                public int[] sourceIndices;

                public BluntCornerInfo(CharacterHolder chInstance, Component targetComponent, Component sourceComponent, int[] targetIndices, int[] sourceIndices)
                {
                    this.chInstance = chInstance;
                    this.targetComponent = targetComponent;
                    this.sourceComponent = sourceComponent;
                    this.targetIndices = targetIndices;
                    this.sourceIndices = sourceIndices;
                }
            }

            /// <summary>
            /// Makes the paste source from the selected objects that hold no sub-object selection of
            /// this paste. With buildCopyInfos each source is copied (placed at mat) into a copy info
            /// with the open border of its single-component base mesh and that border's corners;
            /// chCopied is the first copy. Otherwise a single source already in the scene is used
            /// as it is (isSourceInScene), and any other single source is copied. chForCreation is
            /// the holder new instances are made from; all outputs stay null when nothing is selected.
            /// </summary>
            public void CreateObjectFromSource(Matrix mat, bool buildCopyInfos, out CharacterHolder chCopied, out CharacterHolder chForCreation, out bool isSourceInScene, out ArrayList chInfos)
            {
                chCopied = null;
                chForCreation = null;
                isSourceInScene = false;
                chInfos = null;

                ArrayList targets = new ArrayList();
                if (subobjectSelectionUnits != null)
                {
                    foreach (Util.SubobjectSelectionUnit unit in subobjectSelectionUnits)
                    {
                        targets.Add(unit.component.characterHolder);
                    }
                }
                ArrayList sources = new ArrayList();
                foreach (CharacterHolder ch in modelDesigner.AllSelectedCharacters)
                {
                    if (ch.components.Count > 0 && !ch.IsCameraObject && !targets.Contains(ch))
                    {
                        sources.Add(ch);
                    }
                }
                if (sources.Count == 0)
                {
                    return;
                }
                chScale_Ini = ((CharacterHolder)sources[0]).character.vScale;

                if (!buildCopyInfos && sources.Count == 1)
                {
                    CharacterHolder source = (CharacterHolder)sources[0];
                    if (source.isInstance)
                    {
                        chCopied = source;
                        chForCreation = source.instanceSourceCharacterHolder;
                        isSourceInScene = true;
                        return;
                    }
                    chCopied = CopySource(source, mat);
                    chForCreation = chCopied;
                    return;
                }

                chInfos = new ArrayList();
                foreach (CharacterHolder source in sources)
                {
                    CharacterHolder copy = CopySource(source, mat);
                    CharacterCopyInfo info = new CharacterCopyInfo(copy);
                    info.borderVerts = new ArrayList();
                    if (copy.components.Count == 1)
                    {
                        Component baseMesh = ((Component)copy.components[0]).baseMeshComponent;
                        baseMesh.BuildBorders();
                        if (baseMesh.borders != null && baseMesh.borders.Count == 1 && !((Border)baseMesh.borders[0]).hasBranches)
                        {
                            info.borderVerts.AddRange(((Border)baseMesh.borders[0]).vertices);
                            My3DUtil.GetBorderBluntInfo(info.borderVerts, 165.0f, out info.borderBlunts, out info.numBluntsBorderBlunts);
                        }
                    }
                    chInfos.Add(info);
                }
                chCopied = ((CharacterCopyInfo)chInfos[0]).ch;
                chForCreation = chCopied;
            }

            /// <summary>A copy of source (an instance is copied from its source) placed at mat with source's scale.</summary>
            private CharacterHolder CopySource(CharacterHolder source, Matrix mat)
            {
                CharacterHolder model = source.isInstance ? source.instanceSourceCharacterHolder : source;
                CharacterHolder copy = model.Clone(true);
                copy.character.baseMatrix = mat;
                copy.character.vScale = source.isInstance ? source.vInstanceScale : model.character.vScale;
                return copy;
            }

            /// <summary>
            /// One drag step on an object paste (not a polygon copy): the vertical move scales the
            /// pasted objects uniformly, as the polygon copy's plain drag does, from the scale
            /// they had when pasted.
            /// </summary>
            private void Transform_PasteObjects(float difY)
            {
                ReferencePoint refPt = null;
                ReferenceVector3 refVec = null;
                Vector3 transformCenterPt = Vector3.Zero;
                My3DUtil.ComputeScaleValue(-difY, modelDesigner.graphicWindow.MayaStyleScaleStepping, modelDesigner.graphicWindow.MayaStyleScaleSteppingAbsolute,
                    true, true, true, steppingEnabledScale, stepValueScale,
                    refPt, 0.0f, ref freeScaled,
                    ref accumulatedPerformedScale, ref accumulatedScale, ref stepPos, ref freeScaledAbs,
                    ref accumulatedPerformedScaleAbs, ref accumulatedScaleAbs, ref refVec,
                    ref transformCenterPt);
                AbstractGraphicWindow.strTransformationValueDisplay = accumulatedPerformedScale.ToString("f4");
                float fApply = accumulatedPerformedScale;
                lastUniformScale = fApply;

                if (createdObject != null)
                {
                    if (createdObject.isInstance)
                        createdObject.vInstanceScale = fApply * vScale;
                    else
                    {
                        createdObject.character.vScale = fApply * vScale;
                        createdObject.character.UpdateFrameMatrices();
                    }
                }
                else if (iniObjectCreationDone)
                {
                    Vector3 v = fApply * chScale_Ini;
                    v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                    v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                    v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                    if (isSourceInScene_Ini)
                    {
                        foreach (CharacterHolder ch in createdInstances)
                            ch.vInstanceScale = v;
                    }
                    else if (chInfos_Ini != null && chInfos_Ini.Count > 0)
                    {
                        foreach (CharacterCopyInfo chInfo in chInfos_Ini)
                        {
                            chInfo.ch.character.vScale = v;
                            chInfo.ch.character.UpdateFrameMatrices();
                        }
                    }
                    else if (chCopied_Ini != null)
                    {
                        chCopied_Ini.character.vScale = v;
                        chCopied_Ini.character.UpdateFrameMatrices();
                    }
                }
                modelDesigner.graphicWindow.UpdateAllViews();
            }

            public partial class SelectionUnit
            {
                /// <summary>
                /// Individually selected polygons: within each patch (a list of selection groups)
                /// every group's up axis is turned to face the way the first group's does, by the
                /// same half turn about X the chained groups use.
                /// </summary>
                public static void UnifyMatrices(StrlBasicTool_PasteObject op, Component component, ArrayList patches)
                {
                    foreach (ArrayList patch in patches)
                    {
                        if (patch.Count == 0)
                            continue;
                        Matrix first = ((SelectionGroup)patch[0]).matrix_XXX;
                        Vector3 up = new Vector3(first.M21, first.M22, first.M23);
                        for (int i = 1; i < patch.Count; i++)
                        {
                            SelectionGroup group = (SelectionGroup)patch[i];
                            Matrix m = group.matrix_XXX;
                            if (Vector3.Dot(up, new Vector3(m.M21, m.M22, m.M23)) < 0)
                            {
                                m.M21 = -m.M21;
                                m.M22 = -m.M22;
                                m.M23 = -m.M23;
                                m.M31 = -m.M31;
                                m.M32 = -m.M32;
                                m.M33 = -m.M33;
                                group.matrix_XXX = m;
                            }
                        }
                    }
                }

                /// <summary>Chains the groups and aligns their orientations along the chain; endRun also ends the stringing.</summary>
                void UnifyMatrices_New(bool endRun)
                {
                    StringSelectionGroups2();
                    if (endRun)
                        StringSelectionGroups_End();
                }

                /// <summary>
                /// Gives every selection group a morph shape between the first and the second copy
                /// info: its position along the chain, remapped so transitionBias lands halfway,
                /// weights the blend, and the group's chInstance_Morph is an instance of that shape.
                /// </summary>
                public void BuildMorph(ArrayList chInfos)
                {
                    CharacterHolder chA = ((CharacterCopyInfo)chInfos[0]).ch;
                    CharacterHolder chB = ((CharacterCopyInfo)chInfos[1]).ch;
                    int count = selectionGroups.Count;
                    float bias = Math.Max(0.01f, Math.Min(0.99f, transitionBias / 100f));
                    for (int i = 0; i < count; i++)
                    {
                        float ratio = count > 1 ? i / (float)(count - 1) : 0f;
                        ratio = ratio < bias ? 0.5f * ratio / bias : 1 - 0.5f * (1 - ratio) / (1 - bias);
                        CharacterHolder morph = chA.Clone(true, false, false, false, false, chB, ratio);
                        ((SelectionGroup)selectionGroups[i]).g.chInstance_Morph = morph.CreateInstance(false);
                    }
                }
            }
        }
    }
}
