/*
 * Turns one live scene character holder into a ModelInfo record of plain values and arrays,
 * returned to the caller for saving. Camera, GuidLine and instance holders take early branches
 * that fill their own sub-record plus the common info and return at once. Lattice holders gather
 * lattice data and then carry on like other holders through display flags, GuidLine arrays, the
 * frame table and skin envelopes. Mesh holders then emit materials, components, vertices, edges
 * and polygons, curve holders emit their first curve, and both end with background image sets,
 * whose embedded bytes are written as files under destFilePath. The method also writes into the
 * live scene: it sets material indices, renumbers vertices, cleans stray vertices and may rebuild
 * vertex smooth and attaching groups, and the index-based records written later depend on those
 * writes happening first.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;
using System.Collections;
using System.IO;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class SceneManager
        {
            private partial class ObjectInfo : LanlaNor.FileManager.ChunkUnit
            {
                /// <summary>
                /// Apart from the holder, the result draws on scene lookups through sceneManager
                /// and the characters collection. destFilePath is used only as the folder that
                /// receives a background image whose bytes are known but which has no original file
                /// name. When ignoreSubdivisionLevle is true, each component's subdivisionLevel and
                /// evenEdgeSpacingOnCreaseSubdivisionFlag are saved as 0, while subdToggleLevel is
                /// still saved. A plain Exception is thrown when a component's frame, or one of its
                /// blending frames, is missing from allFrames. Nothing here catches it, so the
                /// caller gets no record at all in that case.
                /// </summary>
                private ModelInfo CreateCharacterHolderModelInfo(CharacterHolder character, string destFilePath, bool ignoreSubdivisionLevle)
                {
                    // Sub-records such as modelCommonInfo, modelMiscInfo, modelCameraInfo and the
                    // table objects are written below without being created here, so they must
                    // already exist once ModelInfo is constructed. modelLatticeInfo and curveInfo
                    // are the ones that get new objects further down.
                    ModelInfo modelInfo = new ModelInfo();
                    // A holder without a group holder still yields a non-null groups list, because
                    // a fresh empty ArrayList is stored in that case. Otherwise the holder's own
                    // list object is stored.
                    modelInfo.modelCommonInfo.groups = (character.groupHolder != null) ? character.groupHolder.groups : new ArrayList();
                    modelInfo.modelCommonInfo.hierarchyPath = character.hierarchyPath;
                    modelInfo.modelCommonInfo.isolatedHidden = character.isolatedHidden;
                    modelInfo.modelCommonInfo.freezeSubsetHidden = character.freezeSubsetHidden;

                    // The branches are tested in the order camera, GuidLine, instance, lattice, so
                    // a holder carrying more than one of these flags is saved as the first that
                    // matches. The camera, GuidLine and instance branches return before misc info,
                    // the frame table, geometry and background images are filled, so those parts
                    // of their records keep whatever ModelInfo starts with.
                    if (character.IsCameraObject)
                    {
                        // Camera holders store their hidden, freezed and selected state in
                        // modelCameraInfo, because the modelMiscInfo copy of the same flags
                        // further down is never reached for them.
                        modelInfo.modelCameraInfo.isCamera = true;
                        modelInfo.modelCameraInfo.hidden = character.hidden_XXX;
                        modelInfo.modelCameraInfo.freezed = character.freezed;
                        modelInfo.modelCameraInfo.selected = character.Selected;
                        // The cast requires a camera holder's CharacterObject to be a
                        // CameraCharacter; any other type throws InvalidCastException here.
                        CameraCharacter cameraCharacter = (CameraCharacter)character.CharacterObject;
                        modelInfo.modelCameraInfo.orthographicView = cameraCharacter.orthographicView;
                        modelInfo.modelCameraInfo.orthographicZoomScale = cameraCharacter.orthographicZoomScale;
                        modelInfo.modelCameraInfo.nearViewPlanePos = cameraCharacter.nearViewPlanePos;
                        modelInfo.modelCameraInfo.farViewPlanePos = cameraCharacter.farViewPlanePos;
                        modelInfo.modelCameraInfo.eyeViewAngle = cameraCharacter.EyeViewAngle;
                        modelInfo.modelCameraInfo.fAspect = cameraCharacter.FAspect;
                        modelInfo.modelCameraInfo.lookAtPtDist = cameraCharacter.lookAtPtDist;
                        // Only the X component of the camera's scale is kept, made relative to the
                        // graphic window's volumeScale: vScale.X of 2 with volumeScale 4 stores
                        // 0.5. The division is done in floating point, so a volumeScale of zero
                        // gives infinity or NaN rather than an exception.
                        modelInfo.modelCameraInfo.scale = cameraCharacter.vScale.X / sceneManager.modelDesigner.graphicWindow.volumeScale;

                        // The camera's BaseMatrix is stored as sixteen separate float fields named
                        // by row and column, M11 through M44, the same layout used for every
                        // matrix in this method.
                        modelInfo.modelCameraInfo.cameraMatrixM11 = cameraCharacter.BaseMatrix.M11;
                        modelInfo.modelCameraInfo.cameraMatrixM12 = cameraCharacter.BaseMatrix.M12;
                        modelInfo.modelCameraInfo.cameraMatrixM13 = cameraCharacter.BaseMatrix.M13;
                        modelInfo.modelCameraInfo.cameraMatrixM14 = cameraCharacter.BaseMatrix.M14;
                        modelInfo.modelCameraInfo.cameraMatrixM21 = cameraCharacter.BaseMatrix.M21;
                        modelInfo.modelCameraInfo.cameraMatrixM22 = cameraCharacter.BaseMatrix.M22;
                        modelInfo.modelCameraInfo.cameraMatrixM23 = cameraCharacter.BaseMatrix.M23;
                        modelInfo.modelCameraInfo.cameraMatrixM24 = cameraCharacter.BaseMatrix.M24;
                        modelInfo.modelCameraInfo.cameraMatrixM31 = cameraCharacter.BaseMatrix.M31;
                        modelInfo.modelCameraInfo.cameraMatrixM32 = cameraCharacter.BaseMatrix.M32;
                        modelInfo.modelCameraInfo.cameraMatrixM33 = cameraCharacter.BaseMatrix.M33;
                        modelInfo.modelCameraInfo.cameraMatrixM34 = cameraCharacter.BaseMatrix.M34;
                        modelInfo.modelCameraInfo.cameraMatrixM41 = cameraCharacter.BaseMatrix.M41;
                        modelInfo.modelCameraInfo.cameraMatrixM42 = cameraCharacter.BaseMatrix.M42;
                        modelInfo.modelCameraInfo.cameraMatrixM43 = cameraCharacter.BaseMatrix.M43;
                        modelInfo.modelCameraInfo.cameraMatrixM44 = cameraCharacter.BaseMatrix.M44;

                        return modelInfo;
                    }
                    else if (character.isGuidLineObject)
                    {
                        modelInfo.modelGuidLineInfo.isGuidLineObject = true;

                        // Like the camera, a GuidLine holder keeps its hidden, freezed and
                        // selected state in its own sub-record, since this branch also returns
                        // before the misc info is written.
                        modelInfo.modelGuidLineInfo.hidden = character.hidden_XXX;
                        modelInfo.modelGuidLineInfo.freezed = character.freezed;
                        modelInfo.modelGuidLineInfo.selected = character.Selected;

                        // A GuidLine holder is recorded from its first GuidLine only. guidLines
                        // must hold at least one entry, because index 0 on an empty ArrayList
                        // throws ArgumentOutOfRangeException, and that entry must be a GuidLine
                        // for the cast to succeed.
                        GuidLine guidLine = (GuidLine)character.guidLines[0];

                        // The two end points A and B are saved as six separate coordinates, while
                        // the transform below is taken from character.character.BaseMatrix rather
                        // than from the GuidLine itself.
                        modelInfo.modelGuidLineInfo.vPtAX = guidLine.vPtA.X;
                        modelInfo.modelGuidLineInfo.vPtAY = guidLine.vPtA.Y;
                        modelInfo.modelGuidLineInfo.vPtAZ = guidLine.vPtA.Z;
                        modelInfo.modelGuidLineInfo.vPtBX = guidLine.vPtB.X;
                        modelInfo.modelGuidLineInfo.vPtBY = guidLine.vPtB.Y;
                        modelInfo.modelGuidLineInfo.vPtBZ = guidLine.vPtB.Z;

                        modelInfo.modelGuidLineInfo.matrixM11 = character.character.BaseMatrix.M11;
                        modelInfo.modelGuidLineInfo.matrixM12 = character.character.BaseMatrix.M12;
                        modelInfo.modelGuidLineInfo.matrixM13 = character.character.BaseMatrix.M13;
                        modelInfo.modelGuidLineInfo.matrixM14 = character.character.BaseMatrix.M14;
                        modelInfo.modelGuidLineInfo.matrixM21 = character.character.BaseMatrix.M21;
                        modelInfo.modelGuidLineInfo.matrixM22 = character.character.BaseMatrix.M22;
                        modelInfo.modelGuidLineInfo.matrixM23 = character.character.BaseMatrix.M23;
                        modelInfo.modelGuidLineInfo.matrixM24 = character.character.BaseMatrix.M24;
                        modelInfo.modelGuidLineInfo.matrixM31 = character.character.BaseMatrix.M31;
                        modelInfo.modelGuidLineInfo.matrixM32 = character.character.BaseMatrix.M32;
                        modelInfo.modelGuidLineInfo.matrixM33 = character.character.BaseMatrix.M33;
                        modelInfo.modelGuidLineInfo.matrixM34 = character.character.BaseMatrix.M34;
                        modelInfo.modelGuidLineInfo.matrixM41 = character.character.BaseMatrix.M41;
                        modelInfo.modelGuidLineInfo.matrixM42 = character.character.BaseMatrix.M42;
                        modelInfo.modelGuidLineInfo.matrixM43 = character.character.BaseMatrix.M43;
                        modelInfo.modelGuidLineInfo.matrixM44 = character.character.BaseMatrix.M44;

                        return modelInfo;
                    }
                    else if (character.isInstance)
                    {
                        // An instance is saved as its source holder's name plus its own transform,
                        // scale, flips and mirror settings; no geometry is written for it here. If
                        // instanceSourceCharacterHolder is null, reading its name throws
                        // NullReferenceException.
                        modelInfo.modelInstanceInfo.isInstance = true;

                        modelInfo.modelInstanceInfo.hidden = character.hidden_XXX;
                        modelInfo.modelInstanceInfo.freezed = character.freezed;
                        // These three flags go into modelInstanceInfo because the instance branch
                        // returns before the misc info that would otherwise carry them.
                        modelInfo.modelInstanceInfo.selected = character.Selected;

                        modelInfo.modelInstanceInfo.instanceSourceObjectName = character.instanceSourceCharacterHolder.name;

                        // vInstanceScale is copied as a whole value alongside the flattened
                        // instance matrix further down.
                        modelInfo.modelInstanceInfo.vInstanceScale = character.vInstanceScale;

                        // The optional mirror normal, mirror source matrix and reversed polygon
                        // order are written only when present. The matrix and boolean values are
                        // put into new ReferenceMatrix and ReferenceBoolean objects, so the record
                        // does not hold the holder's own wrappers. Absent wrappers leave the
                        // record's fields at their defaults.
                        if (character.mirrorPlaneNormal != null)
                        {
                            modelInfo.modelInstanceInfo.mirrorPlaneNormal = character.mirrorPlaneNormal.v;
                        }
                        if (character.mirrorSourceMatrix != null)
                        {
                            modelInfo.modelInstanceInfo.mirrorSourceMatrix = new ReferenceMatrix(character.mirrorSourceMatrix.matrix);
                        }
                        if (character.refPolygonOrderReversed != null)
                        {
                            modelInfo.modelInstanceInfo.refPolygonOrderReversed = new ReferenceBoolean(character.refPolygonOrderReversed.b);
                        }
                        // mirrorPlanePos and the three flip flags are plain values and are copied
                        // without any null test.
                        modelInfo.modelInstanceInfo.mirrorPlanePos = character.mirrorPlanePos;

                        modelInfo.modelInstanceInfo.instanceFlipX = character.instanceFlipX;
                        modelInfo.modelInstanceInfo.instanceFlipY = character.instanceFlipY;
                        modelInfo.modelInstanceInfo.instanceFlipZ = character.instanceFlipZ;

                        // The direct source name is saved only when that holder is still in the
                        // characters collection, so a source that has left the scene is not named
                        // in the record. instanceSourceObjectName above has no such membership
                        // test.
                        if (character.directInstanceSourceCharacterHolder != null && characters.Contains(character.directInstanceSourceCharacterHolder))
                        {
                            modelInfo.modelInstanceInfo.directInstanceSourceObjectName = character.directInstanceSourceCharacterHolder.name;
                        }
                        // As with the mirror wrappers, the creation-time mirror matrix and mirror
                        // axis are saved only when set, each in a new ReferenceMatrix or
                        // ReferenceVector3 object.
                        if (character.instanceMirrorMatrixInCreation != null)
                        {
                            modelInfo.modelInstanceInfo.instanceMirrorMatrixInCreation = new ReferenceMatrix(character.instanceMirrorMatrixInCreation.matrix);
                        }
                        if (character.instanceMirrorAxisInCreation != null)
                        {
                            modelInfo.modelInstanceInfo.instanceMirrorAxisInCreation = new ReferenceVector3(character.instanceMirrorAxisInCreation.v);
                        }

                        // instanceBaseMatrix is stored as sixteen fields like the camera matrix.
                        // The return that follows means an instance's misc info, frame table and
                        // mesh data are not written.
                        modelInfo.modelInstanceInfo.InstanceMatrixM11 = character.instanceBaseMatrix.M11;
                        modelInfo.modelInstanceInfo.InstanceMatrixM12 = character.instanceBaseMatrix.M12;
                        modelInfo.modelInstanceInfo.InstanceMatrixM13 = character.instanceBaseMatrix.M13;
                        modelInfo.modelInstanceInfo.InstanceMatrixM14 = character.instanceBaseMatrix.M14;
                        modelInfo.modelInstanceInfo.InstanceMatrixM21 = character.instanceBaseMatrix.M21;
                        modelInfo.modelInstanceInfo.InstanceMatrixM22 = character.instanceBaseMatrix.M22;
                        modelInfo.modelInstanceInfo.InstanceMatrixM23 = character.instanceBaseMatrix.M23;
                        modelInfo.modelInstanceInfo.InstanceMatrixM24 = character.instanceBaseMatrix.M24;
                        modelInfo.modelInstanceInfo.InstanceMatrixM31 = character.instanceBaseMatrix.M31;
                        modelInfo.modelInstanceInfo.InstanceMatrixM32 = character.instanceBaseMatrix.M32;
                        modelInfo.modelInstanceInfo.InstanceMatrixM33 = character.instanceBaseMatrix.M33;
                        modelInfo.modelInstanceInfo.InstanceMatrixM34 = character.instanceBaseMatrix.M34;
                        modelInfo.modelInstanceInfo.InstanceMatrixM41 = character.instanceBaseMatrix.M41;
                        modelInfo.modelInstanceInfo.InstanceMatrixM42 = character.instanceBaseMatrix.M42;
                        modelInfo.modelInstanceInfo.InstanceMatrixM43 = character.instanceBaseMatrix.M43;
                        modelInfo.modelInstanceInfo.InstanceMatrixM44 = character.instanceBaseMatrix.M44;

                        return modelInfo;
                    }
                    else if (character.IsLatticeObject)    // for LatticeDeform
                    {
                        Component sourceComponent = (Component)character.components[0];
                        // Any exception while gathering lattice data is caught and
                        // modelLatticeInfo is set back to null, so the save goes on without
                        // lattice data instead of failing. The message box appears only when
                        // AbstractGraphicWindow.DebugingStatic is set.
                        try
                        {
                            // The lattice record is created inside the try, so a failure part-way
                            // through discards it as a whole rather than leaving half-filled lists
                            // in the result.
                            modelInfo.modelLatticeInfo = new ModelLatticeInfo();
                            modelInfo.modelLatticeInfo.lattice_length = sourceComponent.lattice_length;
                            modelInfo.modelLatticeInfo.lattice_height = sourceComponent.lattice_height;
                            modelInfo.modelLatticeInfo.lattice_width = sourceComponent.lattice_width;

                            // The lattice size is read from the three dimensions of
                            // ar_LatticeVertexs, and points are appended with z varying fastest,
                            // then y, then x. Point (x, y, z) therefore lands at flat index (x *
                            // numY + y) * numZ + z; with numY = 3 and numZ = 4, point (1, 2, 3) is
                            // entry (1 * 3 + 2) * 4 + 3 = 23.
                            modelInfo.modelLatticeInfo.numX = sourceComponent.ar_LatticeVertexs.GetLength(0);
                            modelInfo.modelLatticeInfo.numY = sourceComponent.ar_LatticeVertexs.GetLength(1);
                            modelInfo.modelLatticeInfo.numZ = sourceComponent.ar_LatticeVertexs.GetLength(2);
                            for (int x = 0; x < modelInfo.modelLatticeInfo.numX; x++)
                            {
                                for (int y = 0; y < modelInfo.modelLatticeInfo.numY; y++)
                                {
                                    for (int z = 0; z < modelInfo.modelLatticeInfo.numZ; z++)
                                    {
                                        // The point record is added to the list before its fields
                                        // are set; the list holds the object reference, so the
                                        // writes on the next lines still reach the stored entry.
                                        ModelLatticePointInfo modelLatticePointInfo = new ModelLatticePointInfo();
                                        modelInfo.modelLatticeInfo.modelLatticePointInfos.Add(modelLatticePointInfo);
                                        modelLatticePointInfo.x = sourceComponent.ar_LatticeVertexs[x, y, z].vPos.X;
                                        modelLatticePointInfo.y = sourceComponent.ar_LatticeVertexs[x, y, z].vPos.Y;
                                        modelLatticePointInfo.z = sourceComponent.ar_LatticeVertexs[x, y, z].vPos.Z;

                                        // A lattice point with no attached vertex is saved with
                                        // vertexIndex -1. Otherwise the vertex's
                                        // vertexIndexInArray is stored as it stands when this
                                        // branch runs, which is before the mesh section renumbers
                                        // vertices.
                                        modelLatticePointInfo.vertexIndex = sourceComponent.ar_LatticeVertexs[x, y, z].vertex != null ? sourceComponent.ar_LatticeVertexs[x, y, z].vertex.vertexIndexInArray : -1;

                                        // The hidden flags go into a separate list appended in the
                                        // same loop, so entry k of modelLatticePointHiddenInfos
                                        // belongs to entry k of modelLatticePointInfos.
                                        modelInfo.modelLatticeInfo.modelLatticePointHiddenInfos.Add(sourceComponent.ar_LatticeVertexs[x, y, z].hidden);
                                    }
                                }
                            }

                            // Deform contents are saved per affected character and filtered three
                            // times: the character must still be in meshSplineCharacters, the
                            // component's mostSubDivisionMeshComponent must still be one of that
                            // character's components, and each vertex must pass
                            // BaseVertex.ContainedInComponent.
                            if (sourceComponent.latticeDeformContents != null)
                            {
                                foreach (LatticeDeformContent latticeDeformContent in sourceComponent.latticeDeformContents)
                                {
                                    if (sceneManager.modelDesigner.meshSplineCharacters.Contains(latticeDeformContent.character))
                                    {
                                        ModelLatticeCharacterInfo modelLatticeCharacterInfo = new ModelLatticeCharacterInfo();
                                        // The deformed character is recorded by name, and its
                                        // components by Name just below, rather than by object.
                                        modelLatticeCharacterInfo.characterName = latticeDeformContent.character.name;

                                        foreach (LatticeDeformContent.ComponentLatticeDeformContent componentLatticeDeformContent in latticeDeformContent.componentDeformContents)
                                        {
                                            if (latticeDeformContent.character.components.Contains(componentLatticeDeformContent.component.mostSubDivisionMeshComponent))
                                            {
                                                // As with lattice points, the component record is
                                                // added to its list first and filled afterwards
                                                // through the same reference.
                                                ModelLatticeComponentInfo modelLatticeComponentInfo = new ModelLatticeComponentInfo();
                                                modelLatticeCharacterInfo.modelLatticeComponentInfos.Add(modelLatticeComponentInfo);
                                                modelLatticeComponentInfo.componentName = componentLatticeDeformContent.component.Name;
                                                modelLatticeComponentInfo.isContentFixed = componentLatticeDeformContent.isContentFixed;
                                                // verts, vertWeights, cellPositions and the three
                                                // cellIndices arrays are read at the same index i,
                                                // so they must be parallel and at least as long as
                                                // verts. A vertex that fails the containment test
                                                // drops its entries from all of them together.
                                                if (componentLatticeDeformContent.verts != null && componentLatticeDeformContent.verts.Length > 0)
                                                {
                                                    for (int i = 0; i < componentLatticeDeformContent.verts.Length; i++)
                                                    {
                                                        if (BaseVertex.ContainedInComponent(componentLatticeDeformContent.verts[i]))
                                                        {
                                                            // Each kept vertex stores its current
                                                            // vertexIndexInArray with its weight, its cell
                                                            // position and its three cell indices.
                                                            ModelLatticeComponentVertexInfo modelLatticeComponentVertexInfo = new ModelLatticeComponentVertexInfo();
                                                            modelLatticeComponentInfo.modelLatticeComponentVertexInfos.Add(modelLatticeComponentVertexInfo);
                                                            modelLatticeComponentVertexInfo.vertexIndex = componentLatticeDeformContent.verts[i].vertexIndexInArray;
                                                            modelLatticeComponentVertexInfo.weight = componentLatticeDeformContent.vertWeights[i];
                                                            modelLatticeComponentVertexInfo.cellPosX = componentLatticeDeformContent.cellPositions[i].X;
                                                            modelLatticeComponentVertexInfo.cellPosY = componentLatticeDeformContent.cellPositions[i].Y;
                                                            modelLatticeComponentVertexInfo.cellPosZ = componentLatticeDeformContent.cellPositions[i].Z;
                                                            modelLatticeComponentVertexInfo.cellIndexX = componentLatticeDeformContent.cellIndicesX[i];
                                                            modelLatticeComponentVertexInfo.cellIndexY = componentLatticeDeformContent.cellIndicesY[i];
                                                            modelLatticeComponentVertexInfo.cellIndexZ = componentLatticeDeformContent.cellIndicesZ[i];
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // A character whose components were all filtered out is
                                        // left out of the record rather than saved with an empty
                                        // component list.
                                        if (modelLatticeCharacterInfo.modelLatticeComponentInfos.Count > 0)
                                        {
                                            modelInfo.modelLatticeInfo.modelLatticeCharacterInfos.Add(modelLatticeCharacterInfo);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // The error text is shown only in debug mode; outside it the failure
                            // leaves no trace beyond the missing lattice data.
                            if (AbstractGraphicWindow.DebugingStatic)
                            {
                                MessageBox.Show(e.ToString());
                            }
                            modelInfo.modelLatticeInfo = null;
                        }
                    }

                    // Mesh, curve and lattice holders reach this point because their branches
                    // above do not return; everything from here to the end describes them.
                    modelInfo.modelMiscInfo.autoSubdCrease = character.autoSubdCrease;
                    modelInfo.modelMiscInfo.isOrganicType = character.isOrganicType;
                    // isImagePlane falls back to false when the holder has no inner character
                    // object.
                    modelInfo.modelMiscInfo.isImagePlane = character.character != null ? character.character.isImagePlane : false;

                    // isCurveObject is the inverse of isMeshObject, the same flag that later
                    // chooses between the mesh section and the curve section, so this field
                    // matches whichever of the two filled the record.
                    modelInfo.modelMiscInfo.isCurveObject = !character.isMeshObject;

                    // The hidden, freezed and selected flags are stored here for the holders that
                    // did not return early; the early branches keep their own copies in their
                    // sub-records.
                    modelInfo.modelMiscInfo.hidden = character.hidden_XXX;
                    modelInfo.modelMiscInfo.freezed = character.freezed;
                    modelInfo.modelMiscInfo.selected = character.Selected;
                    modelInfo.modelMiscInfo.showTexture = character.ShowTexture;
                    modelInfo.modelMiscInfo.symmetryAxis = character.symmetryAxis_SSS;
                    modelInfo.modelMiscInfo.NormalModifier = character.normalModifier;

                    // The five UV wrapping colors are stored as ARGB integers from ToArgb, one int
                    // per color.
                    modelInfo.modelMiscInfo.UVWrapingLineColor = character.UVWrapingLineColor.ToArgb();
                    modelInfo.modelMiscInfo.UVWrapingBgColor = character.UVWrapingBgColor.ToArgb();
                    modelInfo.modelMiscInfo.UVWrapingSelectionColor = character.UVWrapingSelectionColor.ToArgb();
                    modelInfo.modelMiscInfo.UVWrapingUnselectionColor = character.UVWrapingUnselectionColor.ToArgb();
                    modelInfo.modelMiscInfo.UVWrapingGridColor = character.UVWrpingGridColor.ToArgb();

                    modelInfo.modelMiscInfo.paintColors = character.paintColors;

                    // Crease group names and weights go into two arrays sized from
                    // edgeSubdCreaseGroups.Count and filled at the same index, so name i and
                    // weight i describe one group. An empty group list yields two zero-length
                    // arrays, and each entry must be an EdgeSubdCreaseGroup for the casts to
                    // succeed.
                    modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames = new string[character.edgeSubdCreaseGroups.Count];
                    modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights = new float[character.edgeSubdCreaseGroups.Count];

                    for (int i = 0; i < character.edgeSubdCreaseGroups.Count; i++)
                    {
                        modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames[i] = ((BaseCharacterHolder.EdgeSubdCreaseGroup)character.edgeSubdCreaseGroups[i]).name;
                        modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights[i] = ((BaseCharacterHolder.EdgeSubdCreaseGroup)character.edgeSubdCreaseGroups[i]).weight;
                    }

                    // The radius and the model transform both come from CharacterObject; the
                    // matrix is copied into a local and stored as sixteen float fields by row and
                    // column.
                    modelInfo.modelMiscInfo.ModelRadiusStatic = character.CharacterObject.objectRadiusStatic;
                    Matrix m = character.CharacterObject.baseMatrix;

                    modelInfo.modelMiscInfo.ModelMatrixM11 = m.M11;
                    modelInfo.modelMiscInfo.ModelMatrixM12 = m.M12;
                    modelInfo.modelMiscInfo.ModelMatrixM13 = m.M13;
                    modelInfo.modelMiscInfo.ModelMatrixM14 = m.M14;
                    modelInfo.modelMiscInfo.ModelMatrixM21 = m.M21;
                    modelInfo.modelMiscInfo.ModelMatrixM22 = m.M22;
                    modelInfo.modelMiscInfo.ModelMatrixM23 = m.M23;
                    modelInfo.modelMiscInfo.ModelMatrixM24 = m.M24;
                    modelInfo.modelMiscInfo.ModelMatrixM31 = m.M31;
                    modelInfo.modelMiscInfo.ModelMatrixM32 = m.M32;
                    modelInfo.modelMiscInfo.ModelMatrixM33 = m.M33;
                    modelInfo.modelMiscInfo.ModelMatrixM34 = m.M34;
                    modelInfo.modelMiscInfo.ModelMatrixM41 = m.M41;
                    modelInfo.modelMiscInfo.ModelMatrixM42 = m.M42;
                    modelInfo.modelMiscInfo.ModelMatrixM43 = m.M43;
                    modelInfo.modelMiscInfo.ModelMatrixM44 = m.M44;

                    // The model scale is read from character.character rather than CharacterObject
                    // and keeps all three axes, unlike the camera branch that kept only X.
                    modelInfo.modelMiscInfo.ModelScaleX = character.character.vScale.X;
                    modelInfo.modelMiscInfo.ModelScaleY = character.character.vScale.Y;
                    modelInfo.modelMiscInfo.ModelScaleZ = character.character.vScale.Z;

                    // Camera and GuidLine holders have already returned, so in practice
                    // isMeshObject alone decides whether these display and render settings are
                    // written; curve holders keep the record's defaults for them.
                    if (character.isMeshObject
                        && !character.IsCameraObject
                        && !character.isGuidLineObject
                        )
                    {
                        // The transparent, gray and wireframe drawing flags come from the inner
                        // character, while the sharp and soft edge rendering flags and the
                        // subdivision cage flag come from the holder.
                        modelInfo.modelMiscInfo.drawInTransparent = character.character.drawInTransparent;
                        modelInfo.modelMiscInfo.drawInGray = character.character.drawInGray;
                        modelInfo.modelMiscInfo.drawInWireFrame = character.character.drawInWireFrame;

                        modelInfo.modelMiscInfo.renderInSharpEdges = character.renderInSharpEdges;
                        modelInfo.modelMiscInfo.renderInSoftEdges = character.renderInSoftEdges;
                        modelInfo.modelMiscInfo.showSubdCage = character.ShowSubdCage;

                        // The shading and shadow settings are read from the inner character
                        // together with its static cube map UV scale.
                        modelInfo.modelMiscInfo.canRenderInMatCap = character.character.canRenderInMatCap;
                        modelInfo.modelMiscInfo.isShadowAcceptor = character.character.isShadowAcceptor;
                        modelInfo.modelMiscInfo.staticCubeMapUVScale = character.character.staticCubeMapUVScale;
                        // matCapIdName is saved whenever an environment map unit is assigned, but
                        // matCapFile only when that unit has exactly one texture file; with zero
                        // or several files matCapFile keeps its default.
                        modelInfo.modelMiscInfo.matCapIdName = character.character.assignedEnvMapUnit != null ? character.character.assignedEnvMapUnit.name : null;
                        if (character.character.assignedEnvMapUnit != null && character.character.assignedEnvMapUnit.textureFiles.Count == 1)
                        {
                                string matcapFile = (string)character.character.assignedEnvMapUnit.textureFiles[0];

                                modelInfo.modelMiscInfo.matCapFile = matcapFile;
                        }
                    }
                    // Here every GuidLine of the holder is saved, spread over seven parallel
                    // arrays of length guidLines.Count in which index i holds line i's hidden flag
                    // and end point coordinates. A holder without GuidLines gets zero-length
                    // arrays.
                    modelInfo.modelMiscInfo.numGuidLines = character.guidLines.Count;
                    modelInfo.modelMiscInfo.guidLineHiddens = new bool[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtAX = new float[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtAY = new float[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtAZ = new float[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtBX = new float[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtBY = new float[character.guidLines.Count];
                    modelInfo.modelMiscInfo.guidLinePtBZ = new float[character.guidLines.Count];
                    for (int i = 0; i < character.guidLines.Count; i++)
                    {
                        GuidLine guidLine = (GuidLine)character.guidLines[i];
                        modelInfo.modelMiscInfo.guidLineHiddens[i] = guidLine.hidden;
                        modelInfo.modelMiscInfo.guidLinePtAX[i] = guidLine.vPtA.X;
                        modelInfo.modelMiscInfo.guidLinePtAY[i] = guidLine.vPtA.Y;
                        modelInfo.modelMiscInfo.guidLinePtAZ[i] = guidLine.vPtA.Z;
                        modelInfo.modelMiscInfo.guidLinePtBX[i] = guidLine.vPtB.X;
                        modelInfo.modelMiscInfo.guidLinePtBY[i] = guidLine.vPtB.Y;
                        modelInfo.modelMiscInfo.guidLinePtBZ[i] = guidLine.vPtB.Z;
                    }

                    // AnimationStorer builds the frame table from the root frame, with frameIndex
                    // starting at 0 and passed by reference as a running counter, and -1 passed
                    // for the root call.
                    modelInfo.modelFrameInfoTable.frameTable = AnimationStorer.CreateFrameTable();
                    int frameIndex = 0;
                    ArrayList boneLocalOrigins = new ArrayList();
                    AnimationStorer.FillFrameTable(character.CharacterObject.frameRoot, ref frameIndex, -1, modelInfo.modelFrameInfoTable.frameTable, boneLocalOrigins);

                    // The envelope array has one slot per entry of allFrames, so slot i belongs to
                    // frame i. A frame without design properties, without an envelope, or with a
                    // default envelope leaves its slot null.
                    modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos = new ModelFrameEnvelopeInfo[character.CharacterObject.allFrames.Length];
                    for (int i = 0; i < character.CharacterObject.allFrames.Length; i++)
                    {
                        FrameDerived frameDerived = character.CharacterObject.allFrames[i];
                        if (frameDerived.designPurposeProperties != null && frameDerived.designPurposeProperties.skinEnvelope != null && !frameDerived.designPurposeProperties.skinEnvelope.isDefault)
                        {
                            // A slot is created only for frames whose envelope is present and not
                            // default, and is then filled from that envelope.
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i] = new ModelFrameEnvelopeInfo();

                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM11 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M11;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM12 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M12;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM13 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M13;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM14 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M14;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM21 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M21;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM22 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M22;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM23 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M23;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM24 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M24;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM31 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M31;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM32 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M32;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM33 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M33;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM34 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M34;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM41 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M41;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM42 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M42;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM43 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M43;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].MatrixM44 = frameDerived.designPurposeProperties.skinEnvelope.matrix.M44;
                            // Besides its matrix, each envelope keeps its length and the inner and
                            // outer r1 and r2 radii, copied as they stand.
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].Length = frameDerived.designPurposeProperties.skinEnvelope.length;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Inner = frameDerived.designPurposeProperties.skinEnvelope.r1Inner;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Inner = frameDerived.designPurposeProperties.skinEnvelope.r2Inner;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R1Outer = frameDerived.designPurposeProperties.skinEnvelope.r1Outer;
                            modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[i].R2Outer = frameDerived.designPurposeProperties.skinEnvelope.r2Outer;

                        }
                    }
                    // The media file is fetched by the background image code at the end the first
                    // time it is needed. A non-null result is reused by later views and sets in
                    // this call; a null result makes the next view ask again.
                    FileManagerTwoPointThree.CharacterMediaFile mediaFileSet = null;

                    if (character.isMeshObject)
                    {
                        // As the library save: one entry per used material, whose place in the
                        // table (skinMat.index) each polygon saves; the texture file table runs
                        // parallel to it.
                        ArrayList materials = character.GetUsedMaterialList();
                        // Material indices are written back onto the live SkinMaterial objects
                        // here, and the polygon loop further down reads
                        // polygon.skinMaterial.index, so this loop must run first within the call.
                        modelInfo.skinMaterialInfoTable.skinMaterialInfos = new ModelSkinMaterialInfo[materials.Count];
                        for (int i = 0; i < materials.Count; i++)
                        {
                            // Each entry returned by GetUsedMaterialList must be a SkinMaterial,
                            // or the cast throws InvalidCastException.
                            SkinMaterial skinMat = (SkinMaterial)materials[i];
                            skinMat.index = i;
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i] = new ModelSkinMaterialInfo();
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].name = skinMat.name;
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].textureFileName = skinMat.fileNameOnObject;
                            // The four material colors are stored as ARGB integers, and the
                            // material's Power becomes specularSharpness.
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].diffuse = skinMat.material.Diffuse.ToArgb();
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].ambient = skinMat.material.Ambient.ToArgb();
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].emissive = skinMat.material.Emissive.ToArgb();
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].specular = skinMat.material.Specular.ToArgb();
                            modelInfo.skinMaterialInfoTable.skinMaterialInfos[i].specularSharpness = skinMat.material.Power;
                            modelInfo.modelTextureFileTable.arTexturOriginalFileNames.Add(skinMat.fileNameOriginal);
                        }

                        // Component records are filled in the order of character.components, so
                        // componentInfos[ci] describes component ci.
                        modelInfo.componentInfoTable.componentInfos = new ModelComponentInfo[character.components.Count];

                        for (int ci = 0; ci < character.components.Count; ci++)
                        {
                            // Most data is read from the component's baseMeshComponent, while
                            // subdivisionLevel below comes from the listed component itself.
                            BaseComponent component = (BaseComponent)character.components[ci];
                            BaseComponent sourceComponent = component.baseMeshComponent;
                            // Stray vertices are cleaned on the live base mesh before any vertex
                            // count or array is read, so the counts and indices saved below
                            // reflect the mesh after this call.
                            sourceComponent.CleanUpStrayVertices();
                            ArrayList textureGroups = new ArrayList();

                            for (int i = 0; i < textureGroups.Count; i++)
                            {
                                ((PolygonTextureGroup)textureGroups[i]).index = i;
                            }

                            // The record is placed in componentInfos first and filled afterwards
                            // through the same reference.
                            ModelComponentInfo modelComponentInfo = new ModelComponentInfo();
                            modelInfo.componentInfoTable.componentInfos[ci] = modelComponentInfo;
                            // The component is named after its frame's mesh container, and that
                            // frame is found by a reference search through allFrames. If no entry
                            // matches, frameIndex stays -1 and a plain Exception ends the whole
                            // conversion.
                            modelComponentInfo.name = sourceComponent.frame.MeshContainer.Name;
                            modelComponentInfo.frameIndex = -1;
                            for (int i = 0; i < character.CharacterObject.allFrames.Length; i++)
                            {
                                if ((Frame)character.CharacterObject.allFrames[i] == sourceComponent.frame)
                                {
                                    modelComponentInfo.frameIndex = i;
                                    break;
                                }
                            }
                            if (modelComponentInfo.frameIndex == -1)
                            {
                                throw new Exception();
                            }

                            // The hidden flag is taken from the base mesh's meshHidden, together
                            // with its freezed, vertex color mode and symmetry settings.
                            modelComponentInfo.freezed = sourceComponent.freezed;
                            modelComponentInfo.hidden = sourceComponent.meshHidden;
                            modelComponentInfo.inVertexColorMode = sourceComponent.inVertexColorMode;
                            modelComponentInfo.symmetryAxis = sourceComponent.symmetryAxis;
                            modelComponentInfo.symmetryWeld = sourceComponent.symmetryWeld;

                            // With ignoreSubdivisionLevle set, a component at subdivision level 2
                            // is saved at level 0 and its even-edge-spacing flag as 0, while
                            // subdToggleLevel is copied unchanged in both cases.
                            modelComponentInfo.subdivisionLevel = ignoreSubdivisionLevle ? 0 : component.subdivisionLevel;
                            modelComponentInfo.evenEdgeSpacingOnCreaseSubdivisionFlag = ignoreSubdivisionLevle ? 0 : sourceComponent.evenEdgeSpacingOnCreaseSubdivisionFlag;
                            // This cast and the many like it below require the base mesh component
                            // to be a Component; any other BaseComponent subtype throws
                            // InvalidCastException.
                            modelComponentInfo.subdToggleLevel = ((Component)sourceComponent).subdToggleLevel;

                            // The v, vt and vn lengths, index maps and extra coordinate values are
                            // carried over as the component holds them.
                            modelComponentInfo.isCC3StyleImport = sourceComponent.isCC3StyleImport;
                            modelComponentInfo.vLength = sourceComponent.vLength;
                            modelComponentInfo.vIndexMap = sourceComponent.vIndexMap;
                            modelComponentInfo.vIndexMap2 = sourceComponent.vIndexMap2;
                            modelComponentInfo.vsExtraX = sourceComponent.vsExtraX;
                            modelComponentInfo.vsExtraY = sourceComponent.vsExtraY;
                            modelComponentInfo.vsExtraZ = sourceComponent.vsExtraZ;
                            modelComponentInfo.vtLength = sourceComponent.vtLength;
                            modelComponentInfo.vtIndexMap = sourceComponent.vtIndexMap;
                            modelComponentInfo.vtIndexMap2 = sourceComponent.vtIndexMap2;
                            modelComponentInfo.vtsExtraX = sourceComponent.vtsExtraX;
                            modelComponentInfo.vtsExtraY = sourceComponent.vtsExtraY;
                            modelComponentInfo.vnLength = sourceComponent.vnLength;
                            modelComponentInfo.vnIndexMap = sourceComponent.vnIndexMap;
                            modelComponentInfo.vnIndexMap2 = sourceComponent.vnIndexMap2;
                            modelComponentInfo.vnsExtraX = sourceComponent.vnsExtraX;
                            modelComponentInfo.vnsExtraY = sourceComponent.vnsExtraY;
                            modelComponentInfo.vnsExtraZ = sourceComponent.vnsExtraZ;

                            // Curvature values are saved only when the array has one entry per
                            // vertex in ar_Vertexs: 100 vertices with 98 curvature values saves
                            // none. The curvature colors and settings below are saved in either
                            // case.
                            if (((Component)sourceComponent).vertexCurvatures != null && ((Component)sourceComponent).vertexCurvatures.Length == sourceComponent.ar_Vertexs.Length)
                            {
                                modelComponentInfo.vertexCurvatures = ((Component)sourceComponent).vertexCurvatures;
                            }
                            modelComponentInfo.vertexCurvatureColorContrastEnabled = ((Component)sourceComponent).vertexCurvatureColorContrastEnabled;
                            modelComponentInfo.vertexCurvatureMapScale = ((Component)sourceComponent).vertexCurvatureMapScale;
                            modelComponentInfo.vertexCurvatureConvexColor = ((Component)sourceComponent).vertexCurvatureConvexColor;
                            modelComponentInfo.vertexCurvatureConcaveColor = ((Component)sourceComponent).vertexCurvatureConcaveColor;
                            modelComponentInfo.vertexCurvatureFlatColor = ((Component)sourceComponent).vertexCurvatureFlatColor;

                            // The AO values follow the same length rule as the curvatures, while
                            // the flags that mix AO and curvature into the vertex colors are saved
                            // regardless.
                            if (((Component)sourceComponent).vertexAOs != null && ((Component)sourceComponent).vertexAOs.Length == sourceComponent.ar_Vertexs.Length)
                            {
                                modelComponentInfo.vertexAOs = ((Component)sourceComponent).vertexAOs;
                            }
                            modelComponentInfo.vertexAOScale = ((Component)sourceComponent).vertexAOScale;
                            modelComponentInfo.vertexCurvatureColorIncludeAO = ((Component)sourceComponent).vertexCurvatureColorIncludeAO;
                            modelComponentInfo.vertexAOColorIncludeCurvature = ((Component)sourceComponent).vertexAOColorIncludeCurvature;
                            modelComponentInfo.vertexAOColorDarker = ((Component)sourceComponent).vertexAOColorDarker;
                            modelComponentInfo.vertexColorIncludeCurvature = ((Component)sourceComponent).vertexColorIncludeCurvature;
                            modelComponentInfo.vertexColorIncludeAO = ((Component)sourceComponent).vertexColorIncludeAO;

                            // Normals are split into three float arrays filled at the same index.
                            // When RetrieveNormals returns null, the arrays are not created and
                            // keep their defaults.
                            ArrayList normals = sourceComponent.RetrieveNormals();
                            if (normals != null)
                            {
                                modelComponentInfo.normalsX = new float[normals.Count];
                                modelComponentInfo.normalsY = new float[normals.Count];
                                modelComponentInfo.normalsZ = new float[normals.Count];
                                for (int i = 0; i < normals.Count; i++)
                                {
                                    // Each entry must hold a boxed Vector3, since the cast unboxes
                                    // it.
                                    Vector3 n = (Vector3)normals[i];
                                    modelComponentInfo.normalsX[i] = n.X;
                                    modelComponentInfo.normalsY[i] = n.Y;
                                    modelComponentInfo.normalsZ[i] = n.Z;
                                }
                            }

                            // For each frame that blends this component, the frame's position in
                            // allFrames is saved with its offset matrix, spread over sixteen
                            // parallel float arrays. With allFrames [A, B, C, D] and blending
                            // frames [B, D], blendingFrameIndices becomes [1, 3]. A component with
                            // no blending frames leaves all these arrays at their defaults.
                            FrameDerived[] frameDeriveds = sourceComponent.GetFrames();
                            if (frameDeriveds != null && frameDeriveds.Length > 0)
                            {
                                modelComponentInfo.blendingFrameIndices = new int[frameDeriveds.Length];

                                modelComponentInfo.blendingOffsetMatrixM11s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM12s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM13s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM14s = new float[frameDeriveds.Length];

                                modelComponentInfo.blendingOffsetMatrixM21s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM22s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM23s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM24s = new float[frameDeriveds.Length];

                                modelComponentInfo.blendingOffsetMatrixM31s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM32s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM33s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM34s = new float[frameDeriveds.Length];

                                modelComponentInfo.blendingOffsetMatrixM41s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM42s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM43s = new float[frameDeriveds.Length];
                                modelComponentInfo.blendingOffsetMatrixM44s = new float[frameDeriveds.Length];

                                // matrices[i] is read for each blending frame, so
                                // GetOffsetMatrices must return at least as many matrices as
                                // GetFrames returns frames, in the same order.
                                SlimDX.Matrix[] matrices = sourceComponent.GetOffsetMatrices();

                                for (int i = 0; i < frameDeriveds.Length; i++)
                                {
                                    // The search compares by reference and stops at the first
                                    // match; a blending frame missing from allFrames throws a
                                    // plain Exception, as the component's own frame does above.
                                    int idx = -1;
                                    for (int j = 0; j < character.CharacterObject.allFrames.Length; j++)
                                    {
                                        if ((Frame)character.CharacterObject.allFrames[j] == frameDeriveds[i])
                                        {
                                            idx = j;
                                            break;
                                        }
                                    }
                                    if (idx == -1)
                                    {
                                        throw new Exception();
                                    }

                                    modelComponentInfo.blendingFrameIndices[i] = idx;

                                    modelComponentInfo.blendingOffsetMatrixM11s[i] = matrices[i].M11;
                                    modelComponentInfo.blendingOffsetMatrixM12s[i] = matrices[i].M12;
                                    modelComponentInfo.blendingOffsetMatrixM13s[i] = matrices[i].M13;
                                    modelComponentInfo.blendingOffsetMatrixM14s[i] = matrices[i].M14;

                                    modelComponentInfo.blendingOffsetMatrixM21s[i] = matrices[i].M21;
                                    modelComponentInfo.blendingOffsetMatrixM22s[i] = matrices[i].M22;
                                    modelComponentInfo.blendingOffsetMatrixM23s[i] = matrices[i].M23;
                                    modelComponentInfo.blendingOffsetMatrixM24s[i] = matrices[i].M24;

                                    modelComponentInfo.blendingOffsetMatrixM31s[i] = matrices[i].M31;
                                    modelComponentInfo.blendingOffsetMatrixM32s[i] = matrices[i].M32;
                                    modelComponentInfo.blendingOffsetMatrixM33s[i] = matrices[i].M33;
                                    modelComponentInfo.blendingOffsetMatrixM34s[i] = matrices[i].M34;

                                    modelComponentInfo.blendingOffsetMatrixM41s[i] = matrices[i].M41;
                                    modelComponentInfo.blendingOffsetMatrixM42s[i] = matrices[i].M42;
                                    modelComponentInfo.blendingOffsetMatrixM43s[i] = matrices[i].M43;
                                    modelComponentInfo.blendingOffsetMatrixM44s[i] = matrices[i].M44;
                                }
                            }

                            // Isolated vertices are saved from the first totalNumISOVertexs
                            // entries of ar_ISOVertexs, with positions read through refVPos and
                            // both hidden flags.
                            modelComponentInfo.isolatedVertexInfos = new ModelVertexInfo[sourceComponent.totalNumISOVertexs];
                            for (int i = 0; i < sourceComponent.totalNumISOVertexs; i++)
                            {
                                BaseVertex v = sourceComponent.ar_ISOVertexs[i];
                                modelComponentInfo.isolatedVertexInfos[i] = new ModelVertexInfo();
                                modelComponentInfo.isolatedVertexInfos[i].x = v.refVPos.v.X;
                                modelComponentInfo.isolatedVertexInfos[i].y = v.refVPos.v.Y;
                                modelComponentInfo.isolatedVertexInfos[i].z = v.refVPos.v.Z;
                                modelComponentInfo.isolatedVertexInfos[i].selfHidden = v.selfHidden;
                                modelComponentInfo.isolatedVertexInfos[i].polyHidden = v.polyHidden;
                            }

                            modelComponentInfo.textureGroupInfos = new ModelTextureGroupInfo[textureGroups.Count];
                            for (int i = 0; i < textureGroups.Count; i++)
                            {
                                PolygonTextureGroup ptg = (PolygonTextureGroup)textureGroups[i];
                                modelComponentInfo.textureGroupInfos[i] = new ModelTextureGroupInfo();
                                modelComponentInfo.textureGroupInfos[i].name = ptg.groupName;
                            }

                            modelComponentInfo.vertexInfos = new ModelVertexInfo[sourceComponent.totalNumVertexs];
                            modelComponentInfo.vertexInfos_Lattice = new ModelVertexInfo_Lattice[sourceComponent.totalNumVertexs];

                            // Renumbering sets vertexIndexInArray to each vertex's position in
                            // ar_Vertexs, so the fifth vertex gets 4. It runs before anything
                            // below reads the field, so the vertex indices written into vertex,
                            // edge, edge group and polygon records refer to ar_Vertexs order, the
                            // order vertexInfos is filled in.
                            for (int i = 0; i < sourceComponent.ar_Vertexs.Length; i++)
                            {
                                sourceComponent.ar_Vertexs[i].vertexIndexInArray = i;
                            }
                            
                            // Before saving, each vertex's smooth groups and attaching groups are
                            // checked against the polygons reached through its edges. The check
                            // passes only with equal counts and with each smooth or attaching
                            // group polygon found among the edge-connected ones.
                            foreach (BaseVertex sourceVertex in sourceComponent.ar_Vertexs)
                            {
                                // The three polygon lists for this vertex are gathered once and
                                // reused by both the check and any rebuild.
                                ArrayList edgeConnectedPolys = BaseVertex.GetAllPolysFromEdges(sourceVertex);
                                ArrayList smoothGroupPolys = BaseVertex.GetAllPolysFromSmoothGroups(sourceVertex);
                                ArrayList attachingGroupPolys = BaseVertex.GetAllPolysFromAttachingGroups(sourceVertex);
                                bool svAdd = true;
                                // A count mismatch fails the check at once without the flag pass.
                                if (edgeConnectedPolys.Count != smoothGroupPolys.Count || edgeConnectedPolys.Count != attachingGroupPolys.Count)
                                {
                                    svAdd = false;
                                }
                                else
                                {
                                    // generalFlag serves as a scratch mark on the live polygons.
                                    // Group polygons are cleared first so a flag left true by
                                    // earlier code cannot let them pass, then edge polygons are
                                    // set true, so a group polygon still false afterwards is not
                                    // edge-connected. The order matters because a polygon in both
                                    // sets must end up true.
                                    foreach (BasePolygon polygon in smoothGroupPolys)
                                    {
                                        polygon.generalFlag = false;
                                    }
                                    foreach (BasePolygon polygon in attachingGroupPolys)
                                    {
                                        polygon.generalFlag = false;
                                    }
                                    foreach (BasePolygon polygon in edgeConnectedPolys)
                                    {
                                        polygon.generalFlag = true;
                                    }
                                    foreach (BasePolygon polygon in smoothGroupPolys)
                                    {
                                        if (!polygon.generalFlag)
                                        {
                                            svAdd = false;
                                            break;
                                        }
                                    }
                                    foreach (BasePolygon polygon in attachingGroupPolys)
                                    {
                                        if (!polygon.generalFlag)
                                        {
                                            svAdd = false;
                                            break;
                                        }
                                    }
                                }

                                // When the check fails, the vertex's groups are rebuilt on the
                                // live mesh as one smooth group and one attaching group, both
                                // built from the edge-connected polygons. A vertex with four edge
                                // polygons whose smooth groups list only three ends up with a
                                // single smooth group and a single attaching group built from
                                // those four.
                                if (!svAdd)
                                {
                                    BaseVertex.ClearSmoothGroups(sourceVertex);
                                    VertexSmoothGroup s0 = new VertexSmoothGroup();
                                    VertexSmoothGroup.AddPolys(ref s0, edgeConnectedPolys);
                                    BaseVertex.AddSmoothGroup(sourceVertex, ref s0);
                                    // The attaching groups are cleared before the new one is
                                    // added, so the rebuilt vertex carries exactly one of each
                                    // kind.
                                    BaseVertex.ClearAttachingGroups(sourceVertex);
                                    VertexAttachingGroup a = new VertexAttachingGroup();
                                    VertexAttachingGroup.AssignPolys(ref a, edgeConnectedPolys);
                                    BaseVertex.AddAttachingGroup(sourceVertex, ref a);
                                }
                            }

                            for (int j = 0; j < sourceComponent.totalNumVertexs; j++)
                            {
                                // This loop reads ar_Vertexs in the order just numbered, so
                                // vertexInfos[j] and vertexInfos_Lattice[j] describe the vertex
                                // whose vertexIndexInArray is j.
                                BaseVertex vertex = sourceComponent.ar_Vertexs[j];
                                BasePolygon[] polygons;
                                modelComponentInfo.vertexInfos[j] = new ModelVertexInfo();
                                // Vertex group membership is saved as each GeneralGroup's own
                                // index field, so the record holds group numbers rather than group
                                // objects.
                                if (vertex.vertexGroupHolder != null && vertex.vertexGroupHolder.groups.Count > 0)
                                {
                                    modelComponentInfo.vertexInfos[j].vertexGroupIndices = new int[vertex.vertexGroupHolder.groups.Count];
                                    for (int i = 0; i < vertex.vertexGroupHolder.groups.Count; i++)
                                    {
                                        modelComponentInfo.vertexInfos[j].vertexGroupIndices[i] = ((GeneralGroup)vertex.vertexGroupHolder.groups[i]).index;
                                    }
                                }
                                if (vertex.vertexGroupHolder != null && vertex.vertexGroupHolder.groups.Count > 0)
                                {
                                    modelComponentInfo.vertexInfos[j].vertexGroupIndices = new int[vertex.vertexGroupHolder.groups.Count];
                                    for (int i = 0; i < vertex.vertexGroupHolder.groups.Count; i++)
                                    {
                                        modelComponentInfo.vertexInfos[j].vertexGroupIndices[i] = ((GeneralGroup)vertex.vertexGroupHolder.groups[i]).index;
                                    }
                                }

                                // The lattice position and its set flag come from the geometry
                                // info of the vertex's component at the vertex's index, and go
                                // into a separate array parallel to vertexInfos.
                                modelComponentInfo.vertexInfos_Lattice[j] = new ModelVertexInfo_Lattice();
                                modelComponentInfo.vertexInfos_Lattice[j].x = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_Lattice.X;
                                modelComponentInfo.vertexInfos_Lattice[j].y = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_Lattice.Y;
                                modelComponentInfo.vertexInfos_Lattice[j].z = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_Lattice.Z;
                                modelComponentInfo.vertexInfos_Lattice[j].vPos_LatticeSet = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_LatticeSet;

                                // The saved position is vPos_XXX from the same geometry info
                                // entry, while the vertex color and hard-corner flag are read
                                // through sourceComponent at that index.
                                modelComponentInfo.vertexInfos[j].x = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X;
                                modelComponentInfo.vertexInfos[j].y = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y;
                                modelComponentInfo.vertexInfos[j].z = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z;
                                modelComponentInfo.vertexInfos[j].vertexColor = sourceComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor;
                                modelComponentInfo.vertexInfos[j].isSubdHardCorner = sourceComponent.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner;
                                modelComponentInfo.vertexInfos[j].normalCustomized = vertex.normalCustomized;
                                // Skin weights are saved only when the component has skin info and
                                // this vertex's entry has frame indices. Both output arrays take
                                // the length of blendingFrameIndices, so blendingWeights must be
                                // at least that long; indices are cast to int and weights to
                                // float.
                                if (vertex.component.ar_VertexSkinInfos != null && vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices != null)
                                {
                                    modelComponentInfo.vertexInfos[j].blendingIndices = new int[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length];
                                    modelComponentInfo.vertexInfos[j].blendingWeights = new float[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length];
                                    for (int k = 0; k < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length; k++)
                                    {
                                        modelComponentInfo.vertexInfos[j].blendingIndices[k] = (int)vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices[k];
                                        modelComponentInfo.vertexInfos[j].blendingWeights[k] = (float)vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[k];
                                    }
                                }

                                // Both hidden flags are saved, the vertex's own and the one tied
                                // to its polygons.
                                modelComponentInfo.vertexInfos[j].selfHidden = vertex.selfHidden;
                                modelComponentInfo.vertexInfos[j].polyHidden = vertex.polyHidden;

                                // The four symmetry values, including the partner vertex index,
                                // are copied from the component's symmetry info for this vertex.
                                modelComponentInfo.vertexInfos[j].symmetryNone = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone;
                                modelComponentInfo.vertexInfos[j].symmetryCenter = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter;
                                modelComponentInfo.vertexInfos[j].symmetryPositive = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive;
                                modelComponentInfo.vertexInfos[j].symmetryVertexIndex = vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex;

                                // Edges around the vertex are saved as their current
                                // edgeIndexInArray values, in the order GetEdgeArray returns them.
                                BaseEdge[] edges = BaseVertex.GetEdgeArray(vertex);
                                modelComponentInfo.vertexInfos[j].edgeIndices = new int[edges.Length];
                                for (int i = 0; i < edges.Length; i++)
                                {
                                    modelComponentInfo.vertexInfos[j].edgeIndices[i] = edges[i].edgeIndexInArray;
                                }

                                // With OptimizingGeoDataSaving on, a vertex with exactly one
                                // smooth group gets an empty array instead, so only vertices with
                                // two or more groups carry lists. Otherwise group 0 is read from
                                // smoothGroup0 and group i from smoothGroupsExtended[i - 1]; with
                                // three groups that is smoothGroup0, smoothGroupsExtended[0] and
                                // smoothGroupsExtended[1].
                                modelComponentInfo.vertexInfos[j].smoothGroupInfos = new ModelVertexSmoothGroupInfo[(int)sourceComponent.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups];
                                if (OptimizingGeoDataSaving && modelComponentInfo.vertexInfos[j].smoothGroupInfos.Length == 1)
                                {
                                    modelComponentInfo.vertexInfos[j].smoothGroupInfos = new ModelVertexSmoothGroupInfo[0];
                                }
                                else
                                {
                                    for (int i = 0; i < sourceComponent.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                                    {
                                        if (i == 0)
                                        {
                                            modelComponentInfo.vertexInfos[j].smoothGroupInfos[i] = new ModelVertexSmoothGroupInfo();
                                            polygons = VertexSmoothGroup.GetPolyArray(sourceComponent, ref sourceComponent.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0);
                                            modelComponentInfo.vertexInfos[j].smoothGroupInfos[i].polygonIndices = new int[polygons.Length];
                                            for (int k = 0; k < polygons.Length; k++)
                                            {
                                                modelComponentInfo.vertexInfos[j].smoothGroupInfos[i].polygonIndices[k] = polygons[k].polyIndexInArray;
                                            }
                                        }
                                        else
                                        {
                                            // Each group is written as the polyIndexInArray values
                                            // of its polygons, in the order GetPolyArray returns
                                            // them.
                                            modelComponentInfo.vertexInfos[j].smoothGroupInfos[i] = new ModelVertexSmoothGroupInfo();
                                            polygons = VertexSmoothGroup.GetPolyArray(sourceComponent, ref sourceComponent.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                                            modelComponentInfo.vertexInfos[j].smoothGroupInfos[i].polygonIndices = new int[polygons.Length];
                                            for (int k = 0; k < polygons.Length; k++)
                                            {
                                                modelComponentInfo.vertexInfos[j].smoothGroupInfos[i].polygonIndices[k] = polygons[k].polyIndexInArray;
                                            }
                                        }
                                    }
                                }

                                //  attaching groups in every vertex of a character

                                VertexAttachingGroup[] vag = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                                // Attaching groups are saved with u and v narrowed to float and
                                // their polygons as polyIndexInArray values. GetPolyArray receives
                                // the vertex's smoothGroup0 together with the attaching group.
                                modelComponentInfo.vertexInfos[j].attachingGroupInfos = new ModelVertexAttachingGroupInfo[vag.Length];
                                for (int i = 0; i < vag.Length; i++)
                                {
                                    VertexAttachingGroup atg = vag[i];
                                    modelComponentInfo.vertexInfos[j].attachingGroupInfos[i] = new ModelVertexAttachingGroupInfo();
                                    modelComponentInfo.vertexInfos[j].attachingGroupInfos[i].u = (float)atg.u;
                                    modelComponentInfo.vertexInfos[j].attachingGroupInfos[i].v = (float)atg.v;
                                    polygons = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref atg);
                                    modelComponentInfo.vertexInfos[j].attachingGroupInfos[i].polygonIndices = new int[polygons.Length];
                                    for (int k = 0; k < polygons.Length; k++)
                                    {
                                        modelComponentInfo.vertexInfos[j].attachingGroupInfos[i].polygonIndices[k] = polygons[k].polyIndexInArray;
                                    }
                                }
                                // With OptimizingGeoDataSaving on, a vertex whose single attaching
                                // group has u and v both exactly 0 gets an empty array, so that
                                // case stores no polygon list.
                                if (OptimizingGeoDataSaving)
                                {
                                    if (modelComponentInfo.vertexInfos[j].attachingGroupInfos.Length == 1 && modelComponentInfo.vertexInfos[j].attachingGroupInfos[0].u == 0.0f && modelComponentInfo.vertexInfos[j].attachingGroupInfos[0].v == 0.0f)
                                    {
                                        modelComponentInfo.vertexInfos[j].attachingGroupInfos = new ModelVertexAttachingGroupInfo[0];
                                    }
                                }
                            }

                            // numEdges is saved even when the edge record arrays below are omitted
                            // or null, so the edge count is in the record either way.
                            modelComponentInfo.numEdges = sourceComponent.totalNumEdges;

                            {
                                ArrayList edges = new ArrayList();

                                {
                                    // One pass over ar_Edges collects the edges in order and sets
                                    // four component-wide flags: any nonzero crease weight, any
                                    // nonzero crease group, any harden or soften flag, and any
                                    // nonzero bias or bias weight. The flags are per component,
                                    // not per edge, so one flagged edge gives each edge a record.
                                    // Each element must be an Edge, as the foreach casts it.
                                    bool hasNonZeroEdgeCrease = false;
                                    {
                                        bool hasNonZeroGroupCrease = false;
                                        {
                                            bool hasNonZeroModelingAid = false;
                                            {
                                                bool hasNonZeroSlideNormalSpace = false;
                                                foreach (Edge edge in sourceComponent.ar_Edges)
                                                {
                                                    if (sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0.0)
                                                    {
                                                        hasNonZeroEdgeCrease = true;
                                                    }

                                                    if (sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseGroup != 0)
                                                    {
                                                        hasNonZeroGroupCrease = true;
                                                    }

                                                    if (((Component)sourceComponent).ar_EdgeModelingAidInfos[edge.edgeIndexInArray].hardenFlag
                                                        || ((Component)sourceComponent).ar_EdgeModelingAidInfos[edge.edgeIndexInArray].softenFlag)
                                                    {
                                                        hasNonZeroModelingAid = true;
                                                    }

                                                    if (sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias != 0.0
                                                        || sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA != 0.0
                                                        || sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB != 0.0)
                                                    {
                                                        hasNonZeroSlideNormalSpace = true;
                                                    }

                                                    // Each edge is collected whatever its flags, so
                                                    // entry i of edges is the i-th edge of ar_Edges.
                                                    edges.Add(edge);
                                                }
                                                {
                                                    // needsEdgeCreaseInfo needs both a nonzero crease
                                                    // weight and a nonzero bias somewhere in the
                                                    // component, not necessarily on the same edge, and
                                                    // it implies needsEdgeInfo. One edge with crease
                                                    // weight 0.5 and another with bias 0.2 give both
                                                    // arrays one entry per edge.
                                                    bool needsEdgeInfo = hasNonZeroEdgeCrease || hasNonZeroGroupCrease || hasNonZeroModelingAid;
                                                    {
                                                        bool needsEdgeCreaseInfo = hasNonZeroEdgeCrease && hasNonZeroSlideNormalSpace;
                                                        // With optimization off the block runs even when
                                                        // nothing is needed, and both arrays are then set to
                                                        // null. With optimization on and nothing needed, the
                                                        // block is skipped and the fields keep their
                                                        // defaults.
                                                        if (!OptimizingGeoDataSaving || needsEdgeInfo)
                                                        {
                                                            modelComponentInfo.edgeInfos = needsEdgeInfo ? new ModelEdgeInfo[edges.Count] : null;
                                                            modelComponentInfo.edgeCreaseInfos = needsEdgeCreaseInfo ? new ModelEdgeCreaseInfo[edges.Count] : null;
                                                            for (int i = 0; i < edges.Count; i++)
                                                            {
                                                                Edge edge = (Edge)edges[i];
                                                                if (needsEdgeInfo)
                                                                {
                                                                    modelComponentInfo.edgeInfos[i] = new ModelEdgeInfo();
                                                                    // Edges are identified by the renumbered indices of
                                                                    // their two end vertices, and entry i of edgeInfos
                                                                    // matches entry i of edgeCreaseInfos and the i-th
                                                                    // edge of ar_Edges.
                                                                    modelComponentInfo.edgeInfos[i].vertexAIndex = BaseEdge.GetVertA(edge).vertexIndexInArray;
                                                                    modelComponentInfo.edgeInfos[i].vertexBIndex = BaseEdge.GetVertB(edge).vertexIndexInArray;
                                                                    modelComponentInfo.edgeInfos[i].creaseWeight = sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
                                                                    modelComponentInfo.edgeInfos[i].creaseGroup = sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseGroup;
                                                                    modelComponentInfo.edgeInfos[i].hardenFlag = ((Component)sourceComponent).ar_EdgeModelingAidInfos[edge.edgeIndexInArray].hardenFlag;
                                                                    modelComponentInfo.edgeInfos[i].softenFlag = ((Component)sourceComponent).ar_EdgeModelingAidInfos[edge.edgeIndexInArray].softenFlag;
                                                                }
                                                                if (needsEdgeCreaseInfo)
                                                                {
                                                                    modelComponentInfo.edgeCreaseInfos[i] = new ModelEdgeCreaseInfo();
                                                                    modelComponentInfo.edgeCreaseInfos[i].creaseBias = sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias;
                                                                    modelComponentInfo.edgeCreaseInfos[i].creaseBiasWeightA = sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA;
                                                                    modelComponentInfo.edgeCreaseInfos[i].creaseBiasWeightB = sourceComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB;
                                                                }
                                                            }
                                                        }
                                                        edges.Clear();

                                                        {
                                                            // Edge group membership is sparse: only edges with
                                                            // at least one group get a record. Because the list
                                                            // position no longer matches ar_Edges, each record
                                                            // names its edge by its two vertex indices.
                                                            ArrayList edgeGroupEdges = new ArrayList();
                                                            foreach (Edge eidge in sourceComponent.ar_Edges)
                                                            {
                                                                if (eidge.edgeGroupHolder != null && eidge.edgeGroupHolder.groups.Count > 0)
                                                                {
                                                                    edgeGroupEdges.Add(eidge);
                                                                }
                                                            }
                                                            modelComponentInfo.edgeGroupInfos = new ModelEdgeGroupInfo[edgeGroupEdges.Count];

                                                            for (int i = 0; i < edgeGroupEdges.Count; i++)
                                                            {
                                                                Edge eidge = (Edge)edgeGroupEdges[i];
                                                                modelComponentInfo.edgeGroupInfos[i] = new ModelEdgeGroupInfo();
                                                                modelComponentInfo.edgeGroupInfos[i].vertexAIndex = BaseEdge.GetVertA(eidge).vertexIndexInArray;
                                                                modelComponentInfo.edgeGroupInfos[i].vertexBIndex = BaseEdge.GetVertB(eidge).vertexIndexInArray;
                                                                // The groups of an edge are saved as GeneralGroup
                                                                // index values, in the holder's list order.
                                                                modelComponentInfo.edgeGroupInfos[i].edgeGroupIndices = new int[eidge.edgeGroupHolder.groups.Count];
                                                                for (int j = 0; j < eidge.edgeGroupHolder.groups.Count; j++)
                                                                {
                                                                    modelComponentInfo.edgeGroupInfos[i].edgeGroupIndices[j] = ((GeneralGroup)eidge.edgeGroupHolder.groups[j]).index;
                                                                }
                                                            }
                                                            edgeGroupEdges.Clear();

                                                            // Polygon records follow ar_Polys order for the
                                                            // first totalNumPolys entries. The isolated hidden
                                                            // flag is written both to a flat bool array and into
                                                            // each polygon record.
                                                            modelComponentInfo.polyIsolatedHiddenFlags = new bool[sourceComponent.totalNumPolys];
                                                            modelComponentInfo.polyInfos = new ModelPolygonInfo[sourceComponent.totalNumPolys];
                                                            for (int j = 0; j < sourceComponent.totalNumPolys; j++)
                                                            {
                                                                BasePolygon polygon = sourceComponent.ar_Polys[j];

                                                                modelComponentInfo.polyIsolatedHiddenFlags[j] = polygon.isolatedHidden;

                                                                modelComponentInfo.polyInfos[j] = new ModelPolygonInfo();
                                                                modelComponentInfo.polyInfos[j].hidden = polygon.hidden;
                                                                modelComponentInfo.polyInfos[j].isolatedHidden = polygon.isolatedHidden;
                                                                modelComponentInfo.polyInfos[j].symmetryPolyIndex = -1;
                                                                // The material index is the one assigned to the
                                                                // SkinMaterial in the material table loop above. A
                                                                // polygon with no material, or with
                                                                // SkinMaterial.DefaultMaterial, is saved with -1.
                                                                if (polygon.skinMaterial != null && !(polygon.skinMaterial == SkinMaterial.DefaultMaterial))
                                                                {
                                                                    modelComponentInfo.polyInfos[j].skinMaterialIndex = polygon.skinMaterial.index;
                                                                }
                                                                else
                                                                {
                                                                    modelComponentInfo.polyInfos[j].skinMaterialIndex = -1;
                                                                }
                                                                // Polygon group membership is saved as GeneralGroup
                                                                // index values; a polygon without groups leaves
                                                                // polyGroupIndices at its default.
                                                                if (polygon.polygonGroupHolder != null && polygon.polygonGroupHolder.groups.Count > 0)
                                                                {
                                                                    modelComponentInfo.polyInfos[j].polyGroupIndices = new int[polygon.polygonGroupHolder.groups.Count];
                                                                    for (int i = 0; i < polygon.polygonGroupHolder.groups.Count; i++)
                                                                    {
                                                                        modelComponentInfo.polyInfos[j].polyGroupIndices[i] = ((GeneralGroup)polygon.polygonGroupHolder.groups[i]).index;
                                                                    }
                                                                }
                                                                modelComponentInfo.polyInfos[j].textureGroupIndex = -1;
                                                                modelComponentInfo.polyInfos[j].smoothFlags = polygon.smoothFlags;
                                                                modelComponentInfo.polyInfos[j].isUVTopoCopySrc = polygon.isUVTopoCopySrc;
                                                                // The polygon's vertices are saved as an index list
                                                                // in the order GetVertexArray returns them, using
                                                                // the renumbering done above.
                                                                BaseVertex[] polygonVertices = BasePolygon.GetVertexArray(polygon);
                                                                modelComponentInfo.polyInfos[j].vertexIndices = new int[polygonVertices.Length];
                                                                for (int i = 0; i < polygonVertices.Length; i++)
                                                                {
                                                                    modelComponentInfo.polyInfos[j].vertexIndices[i] = polygonVertices[i].vertexIndexInArray;
                                                                }

                                                                // Polygon edges are saved as their current
                                                                // edgeIndexInArray values, in the order GetEdgeArray
                                                                // returns them.
                                                                BaseEdge[] polygonEdges = BasePolygon.GetEdgeArray(polygon);
                                                                modelComponentInfo.polyInfos[j].edgeIndices = new int[polygonEdges.Length];
                                                                for (int i = 0; i < polygonEdges.Length; i++)
                                                                {
                                                                    modelComponentInfo.polyInfos[j].edgeIndices[i] = polygonEdges[i].edgeIndexInArray;
                                                                }
                                                            }

                                                            //Component -> ModelComponentInfo
                                                            modelComponentInfo.modelComponentFaceBaryBindingInfo = new ModelComponentFaceBaryBindingInfo();
                                                            // Both binding records are created for each
                                                            // component, so the two fields are never null in a
                                                            // component record, while their inner lists stay
                                                            // unset when there is no binding.
                                                            modelComponentInfo.modelComponentVertexBaryBindingInfo = new ModelComponentVertexBaryBindingInfo();

                                                            // Face bindings go into four lists filled in the
                                                            // same loop, so entry k of each describes the same
                                                            // bound component, named by its holder's name and
                                                            // its own Name. The lists stay aligned whatever
                                                            // order the Keys enumeration yields, and the
                                                            // direction entry is null when there is no direction
                                                            // table.
                                                            if (sourceComponent.tb_FaceBaryBindingInfo != null && sourceComponent.tb_FaceBaryBindingInfo.Count > 0)
                                                            {
                                                                modelComponentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoCharacterNames = new ArrayList();
                                                                modelComponentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoComponentNames = new ArrayList();
                                                                modelComponentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingInfos = new ArrayList();
                                                                modelComponentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingDirectionInfos = new ArrayList();
                                                                foreach (Component bindedComponent in sourceComponent.tb_FaceBaryBindingInfo.Keys)
                                                                {
                                                                    modelComponentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoCharacterNames.Add(bindedComponent.characterHolder.name);
                                                                    modelComponentInfo.modelComponentFaceBaryBindingInfo.faceBaryBindingInfoComponentNames.Add(bindedComponent.Name);
                                                                    modelComponentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingInfos.Add(sourceComponent.tb_FaceBaryBindingInfo[bindedComponent]);
                                                                    modelComponentInfo.modelComponentFaceBaryBindingInfo.rAr_FaceBaryBindingDirectionInfos.Add(sourceComponent.tb_FaceBaryBindingDirectionInfo != null ? sourceComponent.tb_FaceBaryBindingDirectionInfo[bindedComponent] : null);
                                                                }
                                                            }

                                                            // The vertex binding is saved only when the array is
                                                            // non-empty and a binding component is set; the
                                                            // binding component is then recorded by holder name
                                                            // and component name, and the array is assigned
                                                            // directly.
                                                            if (sourceComponent.ar_VertexBaryBindingInfos != null && sourceComponent.ar_VertexBaryBindingInfos.Length > 0 && sourceComponent.vertexBaryBindingComponent != null)
                                                            {
                                                                modelComponentInfo.modelComponentVertexBaryBindingInfo.vertexBaryBindingInfoCharacterName = sourceComponent.vertexBaryBindingComponent.characterHolder.name;
                                                                modelComponentInfo.modelComponentVertexBaryBindingInfo.vertexBaryBindingInfoComponentName = sourceComponent.vertexBaryBindingComponent.Name;
                                                                modelComponentInfo.modelComponentVertexBaryBindingInfo.ar_VertexBaryBindingInfos = sourceComponent.ar_VertexBaryBindingInfos;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A curve holder's CharacterObject must be a CurveCharacter, and only its
                        // first curve is saved; the cast, or index 0 on an empty curves list,
                        // throws if either does not hold.
                        CurveCharacter curveCharacter = (CurveCharacter)character.CharacterObject;
                        Curve curve = (Curve)curveCharacter.curves[0];

                        // curveInfo is created only in this branch, so mesh holders keep whatever
                        // ModelInfo starts with for it.
                        modelInfo.curveInfo = new ModelCurveInfo();

                        // lineList comes from the curve character, while the other settings come
                        // from the first curve; IsEnclosed is cast to bool before storing.
                        modelInfo.curveInfo.lineList = curveCharacter.lineList;
                        modelInfo.curveInfo.enclosed = (bool)curve.IsEnclosed;
                        modelInfo.curveInfo.refColor = curve.refColor;
                        modelInfo.curveInfo.isSplineNormalProjection = curve.isSplineNormalProjection;
                        modelInfo.curveInfo.isSplineSnapNormalProjection = curve.isSplineSnapNormalProjection;
                        modelInfo.curveInfo.lineListFlowStyle = curve.lineListFlowStyle;
                        modelInfo.curveInfo.autoAdjustTangentFlow = curve.autoAdjustTangentFlow;
                        // Break points are converted to an int array when present; a null list
                        // leaves breakPts at its default.
                        if (curve.breakPts != null)
                        {
                            modelInfo.curveInfo.breakPts = new int[curve.breakPts.Count];
                            for (int i = 0; i < curve.breakPts.Count; i++)
                            {
                                modelInfo.curveInfo.breakPts[i] = (int)curve.breakPts[i];
                            }
                        }

                        // One record is written per point up to NumPoints, read from curve.points,
                        // so NumPoints must not exceed points.Count, and each entry must be a
                        // CubicPoint.
                        modelInfo.curveInfo.curvePointInfos = new ModelCurvePointInfo[curve.NumPoints];
                        for (int i = 0; i < curve.NumPoints; i++)
                        {
                            CubicPoint point = (CubicPoint)curve.points[i];
                            modelInfo.curveInfo.curvePointInfos[i] = new ModelCurvePointInfo();
                            modelInfo.curveInfo.curvePointInfos[i].x = point.vPos.X;
                            modelInfo.curveInfo.curvePointInfos[i].y = point.vPos.Y;
                            modelInfo.curveInfo.curvePointInfos[i].z = point.vPos.Z;
                            modelInfo.curveInfo.curvePointInfos[i].isCBSubPt = point.isCBSubPt;
                            modelInfo.curveInfo.curvePointInfos[i].inTgnX = point.inTangent.X;
                            modelInfo.curveInfo.curvePointInfos[i].inTgnY = point.inTangent.Y;
                            modelInfo.curveInfo.curvePointInfos[i].inTgnZ = point.inTangent.Z;
                            modelInfo.curveInfo.curvePointInfos[i].outTgnX = point.outTangent.X;
                            modelInfo.curveInfo.curvePointInfos[i].outTgnY = point.outTangent.Y;
                            modelInfo.curveInfo.curvePointInfos[i].outTgnZ = point.outTangent.Z;
                            // Each optional user tangent is stored as a presence flag plus three
                            // coordinates. When the tangent is null, the flag is false and the
                            // coordinates keep their defaults.
                            modelInfo.curveInfo.curvePointInfos[i].inTgnUser = point.inTangentUser != null;
                            if (point.inTangentUser != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].inTgnXUser = point.inTangentUser.v.X;
                                modelInfo.curveInfo.curvePointInfos[i].inTgnYUser = point.inTangentUser.v.Y;
                                modelInfo.curveInfo.curvePointInfos[i].inTgnZUser = point.inTangentUser.v.Z;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].outTgnUser = point.outTangentUser != null;
                            if (point.outTangentUser != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].outTgnXUser = point.outTangentUser.v.X;
                                modelInfo.curveInfo.curvePointInfos[i].outTgnYUser = point.outTangentUser.v.Y;
                                modelInfo.curveInfo.curvePointInfos[i].outTgnZUser = point.outTangentUser.v.Z;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].inTgnDTUser = point.inTangentDTUser != null;
                            if (point.inTangentDTUser != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].inTgnXDTUser = point.inTangentDTUser.v.X;
                                modelInfo.curveInfo.curvePointInfos[i].inTgnYDTUser = point.inTangentDTUser.v.Y;
                                modelInfo.curveInfo.curvePointInfos[i].inTgnZDTUser = point.inTangentDTUser.v.Z;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].outTgnDTUser = point.outTangentDTUser != null;
                            if (point.outTangentDTUser != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].outTgnXDTUser = point.outTangentDTUser.v.X;
                                modelInfo.curveInfo.curvePointInfos[i].outTgnYDTUser = point.outTangentDTUser.v.Y;
                                modelInfo.curveInfo.curvePointInfos[i].outTgnZDTUser = point.outTangentDTUser.v.Z;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].inTwist = point.inTwist;
                            modelInfo.curveInfo.curvePointInfos[i].outTwist = point.outTwist;
                            // The optional reference vectors are stored as the zero vector when
                            // absent, so in the record a missing vector and a real zero vector
                            // look the same.
                            modelInfo.curveInfo.curvePointInfos[i].inBiTangent = new SlimDX.Vector3(0, 0, 0);
                            if (point.inBiTangent != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].inBiTangent = point.inBiTangent.v;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].outBiTangent = new SlimDX.Vector3(0, 0, 0);
                            if (point.outBiTangent != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].outBiTangent = point.outBiTangent.v;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].refSnapNormal = new SlimDX.Vector3(0, 0, 0);
                            if (point.refSnapNormal != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].refSnapNormal = point.refSnapNormal.v;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].refTangentNormal = new SlimDX.Vector3(0, 0, 0);
                            if (point.refTangentNormal != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].refTangentNormal = point.refTangentNormal.v;
                            }
                            modelInfo.curveInfo.curvePointInfos[i].refCuspPtTangent = new SlimDX.Vector3(0, 0, 0);
                            if (point.refCuspPtTangent != null)
                            {
                                modelInfo.curveInfo.curvePointInfos[i].refCuspPtTangent = point.refCuspPtTangent.v;
                            }
                            // The segment index, position in segment and the remaining point
                            // settings are copied as plain values.
                            modelInfo.curveInfo.curvePointInfos[i].splineSegmentIndex = point.splineSegmentIndex;
                            modelInfo.curveInfo.curvePointInfos[i].posInSplineSegment = point.posInSplineSegment;
                            modelInfo.curveInfo.curvePointInfos[i].inTangentCutomed = point.inTangentCutomedInternal;
                            modelInfo.curveInfo.curvePointInfos[i].outTangentCutomed = point.outTangentCutomedInternal;
                            modelInfo.curveInfo.curvePointInfos[i].snappedToSymmetryCenter = point.snappedToSymmetryCenter;
                            modelInfo.curveInfo.curvePointInfos[i].isIniCubicPt = point.isIniCubicPt;
                            modelInfo.curveInfo.curvePointInfos[i].vScale = point.vScale;
                            modelInfo.curveInfo.curvePointInfos[i].rotationAngle = point.rotationAngle;
                            modelInfo.curveInfo.curvePointInfos[i].useRotatedOrientation = point.useRotatedOrientation;
                            modelInfo.curveInfo.curvePointInfos[i].scale = point.scale;
                        }

                        // The CB points are saved only when curveCBPts exists, each as its
                        // position, tangent twist and two point-kind flags.
                        if (curve.curveCBPts != null)
                        {
                            modelInfo.curveInfo.CBCurvePointInfos = new CBCurvePointInfo[curve.curveCBPts.Count];
                            for (int i = 0; i < curve.curveCBPts.Count; i++)
                            {
                                CBCurvePoint point = (CBCurvePoint)curve.curveCBPts[i];
                                modelInfo.curveInfo.CBCurvePointInfos[i] = new CBCurvePointInfo();
                                modelInfo.curveInfo.CBCurvePointInfos[i].x = point.vPos.X;
                                modelInfo.curveInfo.CBCurvePointInfos[i].y = point.vPos.Y;
                                modelInfo.curveInfo.CBCurvePointInfos[i].z = point.vPos.Z;
                                modelInfo.curveInfo.CBCurvePointInfos[i].tangentTwist = point.tangentTwist;
                                modelInfo.curveInfo.CBCurvePointInfos[i].isCirclePt = point.isCirclePt;
                                modelInfo.curveInfo.CBCurvePointInfos[i].isControlPt = point.isControlPt;
                            }
                        }

                        // Curve units are saved only when curveUnits exists; each keeps four
                        // indices, its CB start and end and its plain start and end within the
                        // curve, all cast to int.
                        if (curve.curveUnits != null)
                        {
                            modelInfo.curveInfo.CBCurveUnitInfos = new CBCurveUnitInfo[curve.curveUnits.Count];
                            for (int i = 0; i < curve.curveUnits.Count; i++)
                            {
                                CBCurveUnit curveUnit = (CBCurveUnit)curve.curveUnits[i];
                                modelInfo.curveInfo.CBCurveUnitInfos[i] = new CBCurveUnitInfo();
                                modelInfo.curveInfo.CBCurveUnitInfos[i].startCBIndexInCurve = (int)curveUnit.startCBIndexInCurve;
                                modelInfo.curveInfo.CBCurveUnitInfos[i].endCBIndexInCurve = (int)curveUnit.endCBIndexInCurve;
                                modelInfo.curveInfo.CBCurveUnitInfos[i].startIndexInCurve = (int)curveUnit.startIndexInCurve;
                                modelInfo.curveInfo.CBCurveUnitInfos[i].endIndexInCurve = (int)curveUnit.endIndexInCurve;
                            }
                        }

                        // The attachment is saved only when the attached holder is still in
                        // meshSplineCharacters and still contains the attached component's
                        // mostSubDivisionMeshComponent.
                        if (curveCharacter.attachedCharacterHolder != null && sceneManager.modelDesigner.meshSplineCharacters.Contains(curveCharacter.attachedCharacterHolder) && curveCharacter.attachedCharacterHolder.components.Contains(curveCharacter.attachedComponent.mostSubDivisionMeshComponent))
                        {
                            modelInfo.curveInfo.attachedCharacterHolderName = curveCharacter.attachedCharacterHolder.name;
                            modelInfo.curveInfo.attachedComponentName = curveCharacter.attachedComponent.Name;
                            modelInfo.curveInfo.attachedVertices = new ArrayList();
                            modelInfo.curveInfo.attachedVertexPositionsInCurve = new ArrayList();
                            // The vertex list and the position list are filtered together by
                            // BaseVertex.ContainedInComponent, reading
                            // attachedVertexPositionsInCurve at the same index, so the two saved
                            // lists stay parallel.
                            for (int i = 0; i < curveCharacter.attachedVertices.Length; i++)
                            {
                                Vertex v = (Vertex)curveCharacter.attachedVertices[i];
                                if (BaseVertex.ContainedInComponent(v))
                                {
                                    modelInfo.curveInfo.attachedVertices.Add(v.vertexIndexInArray);
                                    modelInfo.curveInfo.attachedVertexPositionsInCurve.Add(curveCharacter.attachedVertexPositionsInCurve[i]);
                                }
                            }
                            // If every attached vertex was filtered out, all four attachment
                            // fields go back to null, so the record carries either a complete
                            // attachment or none.
                            if (modelInfo.curveInfo.attachedVertices.Count == 0)
                            {
                                modelInfo.curveInfo.attachedCharacterHolderName = null;
                                modelInfo.curveInfo.attachedComponentName = null;
                                modelInfo.curveInfo.attachedVertices = null;
                                modelInfo.curveInfo.attachedVertexPositionsInCurve = null;
                            }
                        }

                        // The curve's end points may be tied to a mesh Vertex or Edge through obj.
                        // The first point is saved as cpA and the last as cpB, named by holder
                        // name, component name and vertex or edge index, so a curve with one point
                        // gets A and B from that same point.
                        if (curve.points.Count > 0)
                        {
                            CubicPoint point = (CubicPoint)curve.points[0];
                            if (point.obj != null && point.obj is Vertex)
                            {
                                Vertex v = (Vertex)point.obj;
                                Component component = v.component;
                                // The link is saved only while its component is enabled, belongs
                                // to a holder that is not disposed, and still contains the
                                // element; otherwise the cpA fields keep their defaults.
                                if (component != null && !component.Disabled && component.characterHolder != null && !component.characterHolder.disposed)
                                {
                                    if (BaseVertex.ContainedInComponent(v))
                                    {
                                        modelInfo.curveInfo.cpACharacterHolderName = component.characterHolder.name;
                                        modelInfo.curveInfo.cpAComponentName = component.Name;
                                        modelInfo.curveInfo.cpAVertexIndex = v.vertexIndexInArray;
                                    }
                                }
                            }
                            else if (point.obj != null && point.obj is Edge)
                            {
                                // An Edge end point is handled like a Vertex, with
                                // BaseEdge.ContainedInComponent and the edge's current
                                // edgeIndexInArray in place of the vertex index.
                                Edge e = (Edge)point.obj;
                                Component component = e.component;
                                if (component != null && !component.Disabled && component.characterHolder != null && !component.characterHolder.disposed)
                                {
                                    if (BaseEdge.ContainedInComponent(e))
                                    {
                                        modelInfo.curveInfo.cpACharacterHolderName = component.characterHolder.name;
                                        modelInfo.curveInfo.cpAComponentName = component.Name;
                                        modelInfo.curveInfo.cpAEdgeIndex = e.edgeIndexInArray;
                                    }
                                }
                            }
                            // The same checks as for cpA run on the last point, which with
                            // points.Count of 5 is points[4].
                            point = (CubicPoint)curve.points[curve.points.Count - 1];
                            if (point.obj != null && point.obj is Vertex)
                            {
                                Vertex v = (Vertex)point.obj;
                                Component component = v.component;
                                if (component != null && !component.Disabled && component.characterHolder != null && !component.characterHolder.disposed)
                                {
                                    if (BaseVertex.ContainedInComponent(v))
                                    {
                                        modelInfo.curveInfo.cpBCharacterHolderName = component.characterHolder.name;
                                        modelInfo.curveInfo.cpBComponentName = component.Name;
                                        modelInfo.curveInfo.cpBVertexIndex = v.vertexIndexInArray;
                                    }
                                }
                            }
                            else if (point.obj != null && point.obj is Edge)
                            {
                                Edge e = (Edge)point.obj;
                                Component component = e.component;
                                if (component != null && !component.Disabled && component.characterHolder != null && !component.characterHolder.disposed)
                                {
                                    if (BaseEdge.ContainedInComponent(e))
                                    {
                                        modelInfo.curveInfo.cpBCharacterHolderName = component.characterHolder.name;
                                        modelInfo.curveInfo.cpBComponentName = component.Name;
                                        modelInfo.curveInfo.cpBEdgeIndex = e.edgeIndexInArray;
                                    }
                                }
                            }
                        }
                    }

                    // Only image sets that have at least one of the three views are kept, and
                    // positions below refer to this filtered list, not to backGroundImageSets.
                    ArrayList vbiss = new ArrayList();
                    foreach (BaseCharacterHolder.ViewBackgroundImageSet vbis in character.backGroundImageSets)
                    {
                        if (vbis.backgroundImageFrontBack != null
                            || vbis.backgroundImageRightLeft != null
                            || vbis.backgroundImageTopBottom != null
                            )
                        {
                            vbiss.Add(vbis);
                        }
                    }
                    // When no set has an image, the background table in the record is left as
                    // ModelInfo created it.
                    if (vbiss.Count > 0)
                    {
                        ModelBGImageFileTable modelBGImageFileTable = modelInfo.modelBGImageFileTable;
                        // selectedIndex is the selected set's position in the filtered list, -1
                        // when none is selected, and the last selected one when several are. With
                        // sets [empty, S1 selected, S2], the filtered list is [S1, S2] and
                        // selectedIndex is 0.
                        int selectedIndex = -1;
                        ArrayList arBackgroundImageFileNames = new ArrayList();
                        ArrayList arBackgroundImageNames = new ArrayList();
                        ArrayList arBackgroundImageVisibles = new ArrayList();
                        ArrayList arBackgroundImageColors = new ArrayList();

                        ArrayList arArBackgroundImageScalesX = new ArrayList();
                        ArrayList arArBackgroundImageScalesY = new ArrayList();
                        ArrayList arArBackgroundImageScalesZ = new ArrayList();
                        ArrayList arArBackgroundImagePosesX = new ArrayList();
                        ArrayList arArBackgroundImagePosesY = new ArrayList();
                        ArrayList arArBackgroundImagePosesZ = new ArrayList();

                        ArrayList arBgs = new ArrayList();

                        for (int j = 0; j < vbiss.Count; j++)
                        {
                            BaseCharacterHolder.ViewBackgroundImageSet vbis = (BaseCharacterHolder.ViewBackgroundImageSet)vbiss[j];
                            if (vbis.selected)
                            {
                                selectedIndex = j;
                            }

                            // The visible flags and names are appended in filtered order, so entry
                            // j of these lists belongs to set j of vbiss.
                            arBackgroundImageVisibles.Add(vbis.visible);
                            arBackgroundImageNames.Add(vbis.name);
                            // Each set gets three-element arrays, slot 0 for front/back, 1 for
                            // right/left and 2 for top/bottom. They are added to the lists before
                            // they are filled, and since the lists hold the array references, the
                            // writes below reach the stored entries; a missing view leaves its
                            // slot at null or zero.
                            String[] names = new String[3];
                            arBackgroundImageFileNames.Add(names);
                            int[] colors = new int[3];
                            arBackgroundImageColors.Add(colors);
                            float[] scalesX = new float[3];
                            float[] scalesY = new float[3];
                            float[] scalesZ = new float[3];
                            arArBackgroundImageScalesX.Add(scalesX);
                            arArBackgroundImageScalesY.Add(scalesY);
                            arArBackgroundImageScalesZ.Add(scalesZ);
                            float[] posesX = new float[3];
                            float[] posesY = new float[3];
                            float[] posesZ = new float[3];
                            arArBackgroundImagePosesX.Add(posesX);
                            arArBackgroundImagePosesY.Add(posesY);
                            arArBackgroundImagePosesZ.Add(posesZ);

                            // Color, scale and position fill slot 0 whether or not the view has a
                            // file name.
                            if (vbis.backgroundImageFrontBack != null)
                            {
                                colors[0] = vbis.backgroundImageFrontBack.color;
                                scalesX[0] = vbis.backgroundImageFrontBack.vScale.X;
                                scalesY[0] = vbis.backgroundImageFrontBack.vScale.Y;
                                scalesZ[0] = vbis.backgroundImageFrontBack.vScale.Z;
                                posesX[0] = vbis.backgroundImageFrontBack.vPos.X;
                                posesY[0] = vbis.backgroundImageFrontBack.vPos.Y;
                                posesZ[0] = vbis.backgroundImageFrontBack.vPos.Z;
                                // A view that has an original file name is saved by that name
                                // alone; its bytes are not looked at.
                                if (vbis.backgroundImageFrontBack.fileNameOriginal != null)
                                {
                                    arBgs.Add(null);
                                    names[0] = vbis.backgroundImageFrontBack.fileNameOriginal;
                                }
                                else
                                {
                                    // Without an original file name, the bytes come from fileBytes
                                    // or, when those are null, a source image set name is known
                                    // and characterID is not -1, from the character's media file.
                                    BaseCharacterHolder.ViewBackgroundImage obj = vbis.backgroundImageFrontBack;
                                    byte[] bs = obj.fileBytes;
                                    if (bs == null && obj.imageSetNameOnSource != null && character.characterID != -1)
                                    {
                                        if (mediaFileSet == null)
                                        {
                                            mediaFileSet = AnimationStorer.CharacterSourceClerk.GetMediaFile(character.characterID, 100);
                                        }
                                        if (mediaFileSet != null)
                                        {
                                            // The media file's byte list holds three entries per
                                            // image set name, in view order, so the front/back
                                            // bytes of name i sit at i * 3; for name i = 2 that is
                                            // entry 6. The search stops at the first matching
                                            // name.
                                            for (int i = 0; i < mediaFileSet.arBackgroundImageNames.Count; i++)
                                            {
                                                if ((string)mediaFileSet.arBackgroundImageNames[i] == obj.imageSetNameOnSource)
                                                {
                                                    bs = (byte[])mediaFileSet.arBackgroundImageBytes[i * 3];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // path stays null unless a write completes, and that value is
                                    // what the view's name slot receives.
                                    string path = null;
                                    if (bs != null)
                                    {
                                        try
                                        {
                                            // The bytes are written to a name inside destFilePath
                                            // that carries the set's position after the first set,
                                            // so each set keeps its own file.
                                            string name = destFilePath + "\\" + "BGFrontBack" + (j > 0 ? j.ToString() : "");
                                            // FileMode.Create replaces a file already at that
                                            // path, and the using block closes the stream even
                                            // when Write throws.
                                            using (FileStream fileStream = new FileStream(name, FileMode.Create))
                                            {
                                                fileStream.Write(bs, 0, bs.Length);
                                            }
                                            path = name;
                                        }
                                        catch (Exception ioex)
                                        {
                                            // A failed write is swallowed, with the error shown
                                            // only when DebugingStatic is set; path then stays
                                            // null, so the view is saved without a file name.
                                            if (AbstractGraphicWindow.DebugingStatic)
                                            {
                                                MessageBox.Show(ioex.ToString());
                                            }
                                        }
                                        bs = null;
                                    }
                                    arBgs.Add(bs);
                                    // names[0] gets the written path, or null when no bytes were
                                    // found or the write failed.
                                    names[0] = path;
                                }
                            }
                            else
                            {
                                arBgs.Add(null);
                            }
                            // The right/left view fills slot 1 by the same steps as front/back,
                            // with its own color, scale, position and file handling.
                            if (vbis.backgroundImageRightLeft != null)
                            {
                                colors[1] = vbis.backgroundImageRightLeft.color;
                                scalesX[1] = vbis.backgroundImageRightLeft.vScale.X;
                                scalesY[1] = vbis.backgroundImageRightLeft.vScale.Y;
                                scalesZ[1] = vbis.backgroundImageRightLeft.vScale.Z;
                                posesX[1] = vbis.backgroundImageRightLeft.vPos.X;
                                posesY[1] = vbis.backgroundImageRightLeft.vPos.Y;
                                posesZ[1] = vbis.backgroundImageRightLeft.vPos.Z;
                                if (vbis.backgroundImageRightLeft.fileNameOriginal != null)
                                {
                                    arBgs.Add(null);
                                    names[1] = vbis.backgroundImageRightLeft.fileNameOriginal;
                                }
                                else
                                {
                                    BaseCharacterHolder.ViewBackgroundImage obj = vbis.backgroundImageRightLeft;
                                    byte[] bs = obj.fileBytes;
                                    if (bs == null && obj.imageSetNameOnSource != null && character.characterID != -1)
                                    {
                                        if (mediaFileSet == null)
                                        {
                                            mediaFileSet = AnimationStorer.CharacterSourceClerk.GetMediaFile(character.characterID, 100);
                                        }
                                        if (mediaFileSet != null)
                                        {
                                            for (int i = 0; i < mediaFileSet.arBackgroundImageNames.Count; i++)
                                            {
                                                if ((string)mediaFileSet.arBackgroundImageNames[i] == obj.imageSetNameOnSource)
                                                {
                                                    // Right/left bytes sit one after the front/back
                                                    // entry of the same name, at i * 3 + 1; for name i =
                                                    // 2 that is entry 7.
                                                    bs = (byte[])mediaFileSet.arBackgroundImageBytes[i * 3 + 1];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    string path = null;
                                    if (bs != null)
                                    {
                                        try
                                        {
                                            // Right/left files follow the front/back naming: set 0
                                            // writes destFilePath\BGRightLeft and set 1 writes
                                            // destFilePath\BGRightLeft1, so different views and
                                            // sets within one call get distinct files.
                                            string name = destFilePath + "\\" + "BGRightLeft" + (j > 0 ? j.ToString() : "");
                                            using (FileStream fileStream = new FileStream(name, FileMode.Create))
                                            {
                                                fileStream.Write(bs, 0, bs.Length);
                                            }
                                            path = name;
                                        }
                                        catch (Exception ioex)
                                        {
                                            // As for front/back, a failed write leaves path null
                                            // and the right/left name unset.
                                            if (AbstractGraphicWindow.DebugingStatic)
                                            {
                                                MessageBox.Show(ioex.ToString());
                                            }
                                        }
                                        bs = null;
                                    }
                                    arBgs.Add(bs);
                                    names[1] = path;
                                }
                            }
                            else
                            {
                                arBgs.Add(null);
                            }
                            // The top/bottom view fills slot 2 by the same steps.
                            if (vbis.backgroundImageTopBottom != null)
                            {
                                colors[2] = vbis.backgroundImageTopBottom.color;
                                scalesX[2] = vbis.backgroundImageTopBottom.vScale.X;
                                scalesY[2] = vbis.backgroundImageTopBottom.vScale.Y;
                                scalesZ[2] = vbis.backgroundImageTopBottom.vScale.Z;
                                posesX[2] = vbis.backgroundImageTopBottom.vPos.X;
                                posesY[2] = vbis.backgroundImageTopBottom.vPos.Y;
                                posesZ[2] = vbis.backgroundImageTopBottom.vPos.Z;
                                if (vbis.backgroundImageTopBottom.fileNameOriginal != null)
                                {
                                    arBgs.Add(null);
                                    names[2] = vbis.backgroundImageTopBottom.fileNameOriginal;
                                }
                                else
                                {
                                    BaseCharacterHolder.ViewBackgroundImage obj = vbis.backgroundImageTopBottom;
                                    byte[] bs = obj.fileBytes;
                                    if (bs == null && obj.imageSetNameOnSource != null && character.characterID != -1)
                                    {
                                        if (mediaFileSet == null)
                                        {
                                            mediaFileSet = AnimationStorer.CharacterSourceClerk.GetMediaFile(character.characterID, 100);
                                        }
                                        if (mediaFileSet != null)
                                        {
                                            for (int i = 0; i < mediaFileSet.arBackgroundImageNames.Count; i++)
                                            {
                                                if ((string)mediaFileSet.arBackgroundImageNames[i] == obj.imageSetNameOnSource)
                                                {
                                                    // Top/bottom bytes are the third entry for the name,
                                                    // at i * 3 + 2; for name i = 2 that is entry 8.
                                                    bs = (byte[])mediaFileSet.arBackgroundImageBytes[i * 3 + 2];
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    string path = null;
                                    if (bs != null)
                                    {
                                        try
                                        {
                                            // Top/bottom files use the prefix BGTopBottom with the
                                            // same set suffix rule, so a later call with the same
                                            // destFilePath replaces files of the same name.
                                            string name = destFilePath + "\\" + "BGTopBottom" + (j > 0 ? j.ToString() : "");
                                            using (FileStream fileStream = new FileStream(name, FileMode.Create))
                                            {
                                                fileStream.Write(bs, 0, bs.Length);
                                            }
                                            path = name;
                                        }
                                        catch (Exception ioex)
                                        {
                                            if (AbstractGraphicWindow.DebugingStatic)
                                            {
                                                MessageBox.Show(ioex.ToString());
                                            }
                                        }
                                        bs = null;
                                    }
                                    arBgs.Add(bs);
                                    names[2] = path;
                                }
                            }
                            else
                            {
                                arBgs.Add(null);
                            }
                        }
                        // The filtered-set lists are stored as built; entry j of each list, and
                        // slots 0 to 2 of each per-set array, describe the same set and view.
                        modelBGImageFileTable.selectedBackgroundImageIndex = selectedIndex;
                        modelBGImageFileTable.arBackgroundImageFileNames = arBackgroundImageFileNames;
                        modelBGImageFileTable.arBackgroundImageNames = arBackgroundImageNames;
                        modelBGImageFileTable.arBackgroundImageVisibles = arBackgroundImageVisibles;
                        modelBGImageFileTable.arBackgroundImageColors = arBackgroundImageColors;
                        modelBGImageFileTable.arBackgroundImageScalesX = arArBackgroundImageScalesX;
                        modelBGImageFileTable.arBackgroundImageScalesY = arArBackgroundImageScalesY;
                        modelBGImageFileTable.arBackgroundImageScalesZ = arArBackgroundImageScalesZ;
                        modelBGImageFileTable.arBackgroundImagePosesX = arArBackgroundImagePosesX;
                        modelBGImageFileTable.arBackgroundImagePosesY = arArBackgroundImagePosesY;
                        modelBGImageFileTable.arBackgroundImagePosesZ = arArBackgroundImagePosesZ;
                    }

                    // Mesh, curve and lattice holders return here with misc, frame, envelope,
                    // geometry and background data filled; camera, GuidLine and instance holders
                    // returned earlier.
                    return modelInfo;
                }
            }
        }
    }
}
