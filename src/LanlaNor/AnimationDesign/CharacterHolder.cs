/*
 * Static helpers that build, load, save and reshape the designer's scene objects, declared beside
 * the per-object state fields. New objects pass through a chain of CreateCharacter overloads that
 * fill in defaults, and then into either a curve branch or CreateStandardCharacter's two-level
 * bone frame. Finished holders reach the scene through AddCharactersIntoDesigner. Loading from the
 * library repairs non-finite vertex data and fills in missing materials, while saving works on a
 * de-instanced copy with flipped texture v. The curve helpers move a curve's pivot to the centre
 * of its bounds, or cut a curve at its break points into separate holders, and dispose of the
 * temporary clones they make.
 */
namespace LanlaNor.AnimationDesign
{
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using LanlaNor;
    using FileManagerTwoPointThree;
    using SlimDX;
    using SlimDX.Direct3D9;
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Windows.Media.Media3D;

    public partial class CharacterHolder : BaseCharacterHolder

    {
        public ModelDesigner modelDesigner;
        public ModelDesigner.UndoRedoManager.Record vertSelectionSavedRecord;
        public ModelDesigner.UndoRedoManager.Record edgeSelectionSavedRecord;
        public ModelDesigner.UndoRedoManager.Record polySelectionSavedRecord;
        public GeneralGroupHolder groupHolder;
        public ArrayList groupNodes;
        public ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode parentNode;
        public ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode hierarchyNode;
        public string importToNodeName;
        /// <summary>The texts of the hierarchy nodes above the object's node, as the scene file keeps them, the top one first.</summary>
        public ArrayList hierarchyPath;
        public string importToMainGroupNodeName;
        public bool importToNodeIsNew;
        public GeneralGroup[] polyGroups;
        public GeneralGroup[] edgeGroups;
        public GeneralGroup[] vertexGroups;
        public bool isGuidLineObject;
        private string instanceName;
        public CharacterHolder instanceSourceCharacterHolder;
        public CharacterHolder instanceCharacterHolder;
        public bool isPolyPatchInstance;
        public ReferenceVector3 mirrorPlaneNormal;
        public ReferenceMatrix mirrorSourceMatrix;
        public ReferenceBoolean refPolygonOrderReversed;
        public Vector3 mirrorPlanePos;
        public bool instanceFlipX;
        public bool instanceFlipY;
        public bool instanceFlipZ;
        public CharacterHolder directInstanceSourceCharacterHolder;
        public ReferenceMatrix instanceMirrorMatrixInCreation;
        public ReferenceVector3 instanceMirrorAxisInCreation;
        public Hashtable component_instanceComponent_table;
        public bool creating;
        public bool creating2;
        public bool noCullInCreating;
        public bool renderEdgesAsObjectSelected;
        public bool isTextureMappingObject;
        public ReferenceVector3 rayIntersetPoint;
        private bool showSubdCage;
        private RectangleF scrBoundingRect;
        private bool allBoundingPointsInView;
        private bool allBoundingPointsNotInView;
        public bool hideSubDevisionEdge;
        public bool isolatedHidden;
        public bool freezeSubsetHidden;
        public bool isRandomSelectEnabled;
        public bool isSceneInstance;
        public bool booleanHidden;
        private bool isInstanceHidden;
        public bool freezedInternal;
        public bool isInSplineModifyMode;
        public bool selectionChanged;
        public bool isRotopoReferenceChanged;
        private bool isUnderCursor;
        public bool isAttachingToSelectedSpline;
        public object refObj;
        public float selectedTime;
        private bool selected;
        public bool occlusionTesting;
        public bool isInSpecialEdgeColor;
        public bool boneFreshScaleChanged;
        public ChangeFlags changeFlags;
        public bool updatePolyScrRectRequired2;
        public CharacterHolder chCloneSource;
        private Character.StaticCubeMapInfo staticCubeMapInfo;
        public bool quitingBodyPaintDataSetup;
        public bool isPolyCopySource;
        public bool isMorphInstance;

        /// <summary>
        /// Returns true on success; on any failure it optionally shows the full exception in debug
        /// mode and then throws a generic exception, so callers must catch rather than test the
        /// result. The text in newName is stored exactly as given by characterName, and
        /// overrideingCharacterID is passed on unchanged to AddModelToDataSet.
        /// </summary>
        public static bool SaveAsNewMeshModel(System.Data.DataSet dsCharacterList, CharacterHolder character, System.Drawing.Bitmap bitmap, string studioName, string projectName, string groupName, string characterName, string typeName, int overrideingCharacterID, bool fromScene = true) {
            CharacterHolder orignalCharacterHolder = null;
            // An instance is saved as a de-instanced copy. That temporary copy is disposed after the
            // save, whether it succeeds or fails.
            if (character.isInstance) {
                character = character.Deinstance();
                orignalCharacterHolder = character;
            }
            string newName = characterName;
            try {
                CharacterSourceFile sourceFile;
                CharacterMediaFile mediaFile;
                // The source and media files are built from the holder's current state, so the v
                // flip below edits only sourceFile's model info and leaves the live object
                // untouched.
                character.CreateSourceFile(out sourceFile, out mediaFile);
                // A scene mesh holds a file's texture v, the library Direct3D's 1 - v, which
                // InitializeAsStandardModel turns back on loading (a spline has no components).
                if (fromScene && character.isMeshObject) {
                    // Example: a stored v of 0.25 is written as 0.75, and reloading turns it back
                    // into 0.25.
                    foreach (ModelComponentInfo c in sourceFile.modelInfo.componentInfoTable.componentInfos)
                        foreach (ModelVertexInfo v in c.vertexInfos)
                            foreach (ModelVertexAttachingGroupInfo ag in v.attachingGroupInfos) ag.v = 1f - ag.v;
                }
                // Must run after the v flip so the flipped values are the ones converted into the
                // file.
                sourceFile.ConvertModelInfoToFile();
                int characterID;
                int meshID;
                int unitScale;
                // Only characterID and unitScale are used from here; they are passed to the data
                // set together with the frame root and the object's GUID.
                character.GetProperties(out characterID, out meshID, out unitScale);
                int newCharacterID;
                int newMeshID;
                string newObjectGuid;
                AnimationStorer.AddModelToDataSet(character, dsCharacterList, studioName, projectName, groupName, newName, typeName, sourceFile, mediaFile, character.character.frameRoot, characterID, unitScale, character.CharacterObject.characterGuid, overrideingCharacterID, out newCharacterID, out newMeshID, out newObjectGuid);
                // The thumbnail is keyed by the new IDs that AddModelToDataSet returned, so it
                // must follow that call.
                AnimationStorer.SaveCharacterThumbneilImage(bitmap, newCharacterID, newMeshID);
                return true;
            }
            catch (Exception exception) {
                if (character.modelDesigner.graphicWindow.Debuging) {
                    System.Windows.Forms.MessageBox.Show(exception.ToString());
                }
                throw new Exception("Failed to save object into library.");
            }
            finally {
                if (orignalCharacterHolder != null) {
                    orignalCharacterHolder.Dispose();
                }
            }
        }

        /// <summary>
        /// Polygons in subdivided components are neither counted nor changed. A new material is
        /// created only if at least one polygon in the other components has none; otherwise the
        /// call does nothing.
        /// </summary>
        public static void ReplaceDefaultMaterial(CharacterHolder character) {
            int count = 0;
            foreach (Component component in character.components) {
                if (!component.Subdivided) {
                    foreach (Polygon polygon in component.ar_Polys) {
                        if (polygon.skinMaterial == null) {
                            count++;
                        }
                    }
                }
            }
            if (count > 0) {
                ArrayList list = new ArrayList();
                // The existing material names are gathered so that GetUniqueName can derive a name
                // from "Mtrl_01" that does not clash with them.
                foreach (SkinMaterial material in character.GetMaterialList()) {
                    list.Add(material.name);
                }
                SkinMaterial mat = new SkinMaterial(My3DUtil.GetUniqueName(list, "Mtrl_01"));
                // The new material copies the graphic window's primitive-object colours and
                // specular power.
                mat.material.Diffuse = (Color4)AnimationDesignGraphicWindow.primitiveObjectColor;
                mat.material.Ambient = (Color4)AnimationDesignGraphicWindow.primitiveObjectAmbientColor;
                mat.material.Emissive = (Color4)AnimationDesignGraphicWindow.primitiveObjectEmissiveColor;
                mat.material.Specular = (Color4)AnimationDesignGraphicWindow.primitiveObjectSpecularColor;
                mat.material.Power = AnimationDesignGraphicWindow.primitiveObjectSpecularPower;
                character.AddMaterial(mat);
                foreach (Component component in character.components) {
                    if (!component.Subdivided) {
                        bool materialAssigned = false;
                        foreach (Polygon polygon in component.ar_Polys) {
                            if (polygon.skinMaterial == null) {
                                polygon.skinMaterial = mat;
                                materialAssigned = true;
                            }
                        }
                        // Only components that actually received the material rebuild their mesh;
                        // the profile data is then recomputed once for the whole object.
                        if (materialAssigned) {
                            component.UpdateMesh();
                        }
                    }
                }
                character.ComputeProfileData();
            }
        }

        /// <summary>
        /// Shortcut that adds the new object to the scene and uses the default base name "Object".
        /// </summary>
        public static CharacterHolder CreateEmptyMeshCharacter(ModelDesigner modelDesigner, bool temporaryKey) {
            return CreateEmptyMeshCharacter(modelDesigner, temporaryKey, true, null);
        }

        public static CharacterHolder CreateEmptyMeshCharacter(ModelDesigner modelDesigner, bool temporaryKey, bool addToScene, string objName) {
            // The unique name is passed to CreateCharacter as componentName with a non-null
            // component, so CreateCharacter prefixes it with "Object_" and makes it unique once
            // more against the scene's names.
            string newMeshName = My3DUtil.GetUniqueName(modelDesigner.AllExitingCharacterNames, (objName != null) ? objName : "Object");
            Component component = new Component();
            ArrayList materials = new ArrayList();
            // The only material is the library's default, so CreateCharacter sets useSelfMaterials
            // to false when that material is one of the library's skinMaterials or the fixed
            // default.
            SkinMaterial defaultMaterial = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
            materials.Add(defaultMaterial);
            CharacterHolder ch = CreateCharacter(modelDesigner, newMeshName, component, null, materials);
            ch.CharacterObject.UpdateAllFrameHashtable();
            // The frame hashtable is rebuilt and the object marked modified before the optional
            // scene insertion, so a caller that passes addToScene false still gets a fully set-up
            // holder.
            ch.modified = true;
            ArrayList newHolders = new ArrayList();
            newHolders.Add(ch);
            if (addToScene) {
                AddCharactersIntoDesigner(modelDesigner, newHolders, temporaryKey);
            }
            return ch;
        }

        /// <summary>
        /// Returns null when the two points coincide in world space, or when they coincide again
        /// after being mapped into the object's local space.
        /// </summary>
        public static CharacterHolder CreateGuidLineCharacter(ModelDesigner modelDesigner, Vector3 vPtA, Vector3 vPtB) {
            // A zero direction means vPtA equals vPtB, and then no object is created.
            Vector3 lineDir = My3DUtil.NormalizeVector3(vPtB - vPtA);
            if (lineDir != Vector3.Zero) {
                CharacterHolder ch = CreateCharacter(modelDesigner, "GuidLine_obj", null, null, new ArrayList());
                ch.isGuidLineObject = true;
                // The object's Y axis is aligned with the line and its origin sits at the
                // midpoint. Example: A=(0,0,0) and B=(2,0,0) give a translation row of (1,0,0).
                Matrix objectMatrix = My3DUtil.BuildMatrixFromYAxis(lineDir);
                Vector3 v = 0.5f * (vPtA + vPtB);
                objectMatrix.M41 = v.X;
                objectMatrix.M42 = v.Y;
                objectMatrix.M43 = v.Z;
                ch.character.baseMatrix = objectMatrix;
                ch.character.UpdateFrameMatrices();
                ch.CharacterObject.UpdateAllFrameHashtable();
                ch.modified = true;
                // The endpoints are mapped into the object's local space through the inverse of
                // the finished object matrix, so the stored GuidLine is relative to the object.
                Matrix worldToLocal = Matrix.Invert(ch.CharacterObject.ObjectMatrix);
                vPtA = Vector3.TransformCoordinate(vPtA, worldToLocal);
                vPtB = Vector3.TransformCoordinate(vPtB, worldToLocal);
                lineDir = My3DUtil.NormalizeVector3(vPtB - vPtA);
                if (lineDir != Vector3.Zero) {
                    ch.guidLines.Add(new GuidLine(ch, vPtA, vPtB));
                    return ch;
                }
            }
            return null;
        }

        /// <summary>
        /// The overloads fill in defaults: basic false, mustCreateRootFrameChild false,
        /// checkNameInScene true and canSetEmbreeBreak true.
        /// </summary>
        public static CharacterHolder CreateCharacter(ModelDesigner modelDesigner, string componentName, Component component, Curve curve, ArrayList materials) {
            return CreateCharacter(modelDesigner, componentName, component, curve, materials, false);
        }

        public static CharacterHolder CreateCharacter(ModelDesigner modelDesigner, string componentName, Component component, Curve curve, ArrayList materials, bool basic) {
            return CreateCharacter(modelDesigner, componentName, component, curve, materials, basic, false);
        }

        public static CharacterHolder CreateCharacter(ModelDesigner modelDesigner, string componentName, Component component, Curve curve, ArrayList materials, bool basic, bool mustCreateRootFrameChild) {
            return CreateCharacter(modelDesigner, componentName, component, curve, materials, basic, mustCreateRootFrameChild, true);
        }

        public static CharacterHolder CreateCharacter(ModelDesigner modelDesigner, string componentName, Component component, Curve curve, ArrayList materials, bool basic, bool mustCreateRootFrameChild, bool checkNameInScene) {
            return CreateCharacter(modelDesigner, componentName, component, curve, materials, basic, mustCreateRootFrameChild, checkNameInScene, true);
        }

        public static CharacterHolder CreateCharacter(ModelDesigner modelDesigner, string componentName, Component component, Curve curve, ArrayList materials, bool basic, bool mustCreateRootFrameChild, bool checkNameInScene, bool canSetEmbreeBreak) {
            // When checkNameInScene is false, the name is compared against an empty list instead
            // of the scene's existing names.
            ArrayList exitingCharacterNames = new ArrayList();
            if (checkNameInScene) {
                exitingCharacterNames = modelDesigner.AllExitingCharacterNames;
            }
            // A mesh built from a component is named "Object_" plus componentName; a curve, or a
            // call with no component, keeps componentName as the base.
            string newMeshName = My3DUtil.GetUniqueName(exitingCharacterNames, (component != null) ? ("Object_" + componentName) : componentName);
            CharacterHolder ch;
            // Curve branch: the materials, basic, mustCreateRootFrameChild and canSetEmbreeBreak
            // arguments are not used, and canSetEmbreeBreak is always set to false.
            if (curve != null) {
                CurveCharacter actualObject = new CurveCharacter(-1, -1, null, false, newMeshName, null, null, Guid.NewGuid().ToString(), false, null, null, modelDesigner.graphicWindow, false, false) {
                    genericName = null
                };
                actualObject.InitializeCharacter(modelDesigner.graphicWindow.device);
                Character character = actualObject;
                character.isInModeling = true;
                character.boneVisible = true;
                character.InitializeBasicInfo();
                character.canSetEmbreeBreak = false;
                character.UpdateFrameMatrices();
                character.SetupAnimationDrawingData();
                ch = new CharacterHolder(modelDesigner, character) {
                    isMeshObject = false
                };
                // The curve is linked back to its holder and then made the only curve of the new
                // CurveCharacter before its drawing data is built from the points.
                curve.curveHolder = (CurveCharacter)ch.CharacterObject;
                actualObject.curves.Clear();
                actualObject.curves.Add(curve);
                actualObject.UpdateCurveFromPoints();
                ch.ComputeProfileData();
                ch.CharacterObject.SetupAnimationDrawingData();
            }
            else {
                // A root frame alone is created when there is no component, or when basic is set,
                // unless mustCreateRootFrameChild forces the child frame. Example: component
                // given, basic false → child created; component null, mustCreateRootFrameChild
                // true → child created.
                Character newCharacter = CreateStandardCharacter(newMeshName, modelDesigner.graphicWindow, ((component == null) || basic) && !mustCreateRootFrameChild, canSetEmbreeBreak);
                ch = new CharacterHolder(modelDesigner, newCharacter);
                if (materials != null) {
                    foreach (SkinMaterial material in materials) {
                        ch.AddMaterial(material);
                    }
                    // A single material that is the fixed default or already belongs to the
                    // material library marks the holder as not using its own materials; any other
                    // list keeps the default.
                    if ((materials.Count == 1) && (ReferenceEquals((SkinMaterial)materials[0], AnimationDesignGraphicWindow.fixedDefaultMaterial) || modelDesigner.materialLibraryControl.skinMaterials.Contains(materials[0]))) {
                        ch.useSelfMaterials = false;
                    }
                }
                // This is the one case in which the child frame was created above, so FirstChild
                // of the root frame is not null here.
                if ((component != null) && !basic) {
                    ch.AddComponent(component, componentName, (FrameDerived)((Frame)newCharacter.frameRoot).FirstChild);
                    component.characterHolder = ch;
                }
            }
            return ch;
        }

        public static Character CreateStandardCharacter(string characterName, AbstractGraphicWindow graphicWindow, bool createRootFrameOnly) {
            return CreateStandardCharacter(characterName, graphicWindow, createRootFrameOnly, true);
        }

        /// <summary>
        /// Builds a frame root named "Bone_Root" and, unless createRootFrameOnly is set, a child
        /// frame "Bone_" plus the name that carries an empty mesh container.
        /// </summary>
        public static Character CreateStandardCharacter(string characterName, AbstractGraphicWindow graphicWindow, bool createRootFrameOnly, bool canSetEmbreeBreak) {
            Character character = new StandardCharacter(-1, -1, null, false, characterName, null, null, Guid.NewGuid().ToString(), false, null, null, graphicWindow, false, false) {
                genericName = null,
                isInModeling = true,
                boneVisible = true,
                frameRoot = new FrameDerived()
            };
            (character.frameRoot).TransformationMatrix = Matrix.Identity;
            character.frameRoot.TransformMatrixPrev = Matrix.Identity;
            (character.frameRoot).Name = "Bone_Root";
            character.frameRoot.character = character;
            FrameDerived frame = null;
            if (!createRootFrameOnly) {
                frame = new FrameDerived {
                    character = character,
                    Name = "Bone_" + characterName,
                    MeshContainer = new MeshContainerDerived(),
                    TransformationMatrix = My3DUtil.RegulateMatrix(Matrix.RotationY(Geometry.DegreeToRadian(90f)))
                };
                // The previous-transform copies are set to the same values as the current ones, so
                // the first frame update starts from a consistent state.
                frame.TransformMatrixPrev = (frame).TransformationMatrix;
                FrameDerived.AppendChild(character.frameRoot, frame);
            }
            character.frameRoot.transformPrev = My3DUtil.RegulateMatrix(Matrix.RotationY(Geometry.DegreeToRadian(-90f)));
            (character.frameRoot).TransformationMatrix = character.frameRoot.transformPrev;
            // Both the current and the static object radius start at 50.
            character.objectRadius = (character.objectRadiusStatic = 50f);
            // Basic info is initialised and the embree flag set before frame matrices and drawing
            // data are computed, in that order.
            character.InitializeBasicInfo();
            character.canSetEmbreeBreak = canSetEmbreeBreak;
            character.UpdateFrameMatrices();
            character.SetupAnimationDrawingData();
            return character;
        }

        /// <summary>
        /// A null list does nothing. Each holder's root frame matrix is constrained first, then
        /// lattice objects and all others are handed over in separate lists in one call labelled
        /// "Add objects".
        /// </summary>
        public static void AddCharactersIntoDesigner(ModelDesigner modelDesigner, ArrayList characters, bool temporaryKey) {
            if (characters != null) {
                ArrayList characterHolderListAddtoSceneIn = new ArrayList();
                ArrayList latticeCharacterHolderListAddtoSceneIn = new ArrayList();
                foreach (CharacterHolder character in characters) {
                    ConstraintRootFrameMatrix(character);
                    if (character.IsLatticeObject) {
                        latticeCharacterHolderListAddtoSceneIn.Add(character);
                    }
                    else {
                        characterHolderListAddtoSceneIn.Add(character);
                    }
                }
                modelDesigner.OnInfoAddRemoveCharacterHolder("Add objects", characterHolderListAddtoSceneIn, new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList(), latticeCharacterHolderListAddtoSceneIn, new ArrayList(), false, false, temporaryKey, null);
            }
        }

        /// <summary>
        /// Wraps one holder in a list and adds it with temporaryKey false; a null holder is
        /// ignored.
        /// </summary>
        public static void AddCharacterIntoDesigner(ModelDesigner modelDesigner, CharacterHolder characterIn) {
            if (characterIn != null) {
                ArrayList characters = new ArrayList();
                characters.Add(characterIn);
                AddCharactersIntoDesigner(modelDesigner, characters, false);
            }
        }

        public static CharacterHolder CreateCharacterHolderFromFile(ModelDesigner modelDesigner, int characterID, ReferenceMatrix characterMatrixIn, string characterNameIn) {
            return CreateCharacterHolderFromFile(modelDesigner, characterID, false, false, characterMatrixIn, characterNameIn);
        }

        /// <summary>
        /// On failure it shows a message box and returns null instead of throwing, unlike
        /// SaveAsNewMeshModel.
        /// </summary>
        public static CharacterHolder CreateCharacterHolderFromFile(ModelDesigner modelDesigner, int characterID, bool exporting, bool exportTexture, ReferenceMatrix characterMatrixIn, string characterNameIn) {
            CharacterHolder ch;
            try {
                string modelName;
                CharacterSourceFile modelFile;
                CharacterMediaFile mediaFile;
                DataTable mappingConditionTable;
                string characterGuid;
                AnimationStorer.RetrieveModelCreationInfo(characterID, true, out modelName, out modelFile, out mediaFile, out mappingConditionTable, out characterGuid);
                // A null or empty name keeps the model name stored in the library.
                if ((characterNameIn != null) && (characterNameIn != string.Empty)) {
                    modelName = characterNameIn;
                }
                ch = new CharacterHolder(modelDesigner);
                ch.exporting = exporting;
                ch.exportingToXNew = exporting;
                ch.exportTexture = exportTexture;
                ch.Initialize(modelName, modelFile, mediaFile, mappingConditionTable, characterID);
                if (characterMatrixIn != null) {
                    // The given matrix replaces the base matrix that Initialize set up from the
                    // file.
                    ch.CharacterObject.BaseMatrix = characterMatrixIn.matrix;
                }
                ch.characterID = characterID;
                // The mesh ID is always set to 100, whatever the stored model holds.
                ch.meshID = 100;
                ch.CharacterObject.characterGuid = characterGuid;
                SkinMaterial material = CreateBasicObjectOp.GetDefaultMaterial(modelDesigner.materialLibraryControl.skinMaterials);
                bool defaultMaterialUsed = false;
                // Each loaded component is repaired in place: polygons without a material get the
                // library default, and non-finite positions and normals are zeroed.
                foreach (BaseComponent component in ch.components) {
                    foreach (Polygon polygon in component.ar_Polys) {
                        if (polygon.skinMaterial == null) {
                            defaultMaterialUsed = true;
                            polygon.skinMaterial = material;
                        }
                    }
                    foreach (BaseVertex vertex in component.ar_Vertexs) {
                        // Each coordinate of the stored position that is infinite or NaN is set to
                        // 0 on its own, so one bad axis leaves the other two as they are.
                        if (float.IsInfinity(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X) || float.IsNaN(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X)) {
                            vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X = 0f;
                        }
                        if (float.IsInfinity(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y) || float.IsNaN(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y)) {
                            vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y = 0f;
                        }
                        if (float.IsInfinity(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z) || float.IsNaN(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z)) {
                            vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z = 0f;
                        }
                        // Smooth group 0 lives in smoothGroup0 and group i in
                        // smoothGroupsExtended[i - 1]. Example: numSmoothGroups 3 checks
                        // smoothGroup0, smoothGroupsExtended[0] and smoothGroupsExtended[1].
                        for (int i = 0; i < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++) {
                            if (i == 0) {
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X = 0f;
                                }
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y = 0f;
                                }
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z = 0f;
                                }
                            }
                            else {
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.X = 0f;
                                }
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Y = 0f;
                                }
                                if (float.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z) || float.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z)) {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal.Z = 0f;
                                }
                            }
                        }
                        // The texture coordinates of the same vertex are checked by the
                        // attaching-group helper, which works on the array element by reference.
                        VertexAttachingGroupInfo.CheckUVValueValidity(ref component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                    }
                }
                // The default material is registered with the holder only if some polygon was
                // given it.
                if (defaultMaterialUsed) {
                    ch.AddMaterial(material);
                }
            }
            catch (Exception exception) {
                if (modelDesigner.graphicWindow.Debuging) {
                    System.Windows.Forms.MessageBox.Show(exception.ToString());
                }
                modelDesigner.graphicWindow.myMessageBox.Show("Failed to load the object.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            return ch;
        }

        /// <summary>
        /// Moves the curve object's origin to the centre of the curve's world-space bounding box
        /// while keeping every point where it was in world space. When refMat is given, its matrix
        /// supplies the base matrix instead of the current one; its translation row is always
        /// overwritten with the centre.
        /// </summary>
        public static void ResetCurveCharacterPivotToCurveGeoCenter(CurveCharacter curveCharacter, ReferenceMatrix refMat) {
            FrameDerived frameDerivedLinkedToCharacter = (FrameDerived)(curveCharacter.frameRoot).FirstChild;
            Curve curve = (Curve)curveCharacter.curves[0];
            // The bounds start at int.MaxValue and int.MinValue, converted to float, so the first
            // point replaces both ends of each range.
            float xMin = int.MaxValue;
            float xMax = int.MinValue;
            float yMin = int.MaxValue;
            float yMax = int.MinValue;
            float zMin = int.MaxValue;
            float zMax = int.MinValue;
            ArrayList vPosArr = new ArrayList();
            ArrayList inTangentArr = new ArrayList();
            ArrayList outTangentArr = new ArrayList();
            // The combined matrix is captured before the base matrix changes; it is the old
            // local-to-world transform, used later to carry values from the old local space to the
            // new one.
            Matrix combinedTransformationMatrix = frameDerivedLinkedToCharacter.CombinedTransformationMatrix;
            // For CB curves the bounds come from the CB control points, while the cubic points
            // below are still collected so they can be re-expressed later.
            if (curve.IsCBCurve) {
                foreach (CBCurvePoint curvePt in curve.curveCBPts) {
                    Vector3 v = Vector3.TransformCoordinate(curvePt.vPos, frameDerivedLinkedToCharacter.CombinedTransformationMatrix);
                    if (xMin > v.X) {
                        xMin = v.X;
                    }
                    if (xMax < v.X) {
                        xMax = v.X;
                    }
                    if (yMin > v.Y) {
                        yMin = v.Y;
                    }
                    if (yMax < v.Y) {
                        yMax = v.Y;
                    }
                    if (zMin > v.Z) {
                        zMin = v.Z;
                    }
                    if (zMax < v.Z) {
                        zMax = v.Z;
                    }
                }
            }
            foreach (CubicPoint point in curve.points) {
                Vector3 v = Vector3.TransformCoordinate(point.vPos, frameDerivedLinkedToCharacter.CombinedTransformationMatrix);
                vPosArr.Add(v);
                // Tangents use TransformNormal, which applies rotation and scale but no
                // translation, so moving the pivot leaves their directions unchanged.
                inTangentArr.Add(Vector3.TransformNormal(point.inTangent, frameDerivedLinkedToCharacter.CombinedTransformationMatrix));
                outTangentArr.Add(Vector3.TransformNormal(point.outTangent, frameDerivedLinkedToCharacter.CombinedTransformationMatrix));
                if (!curve.IsCBCurve) {
                    if (xMin > v.X) {
                        xMin = v.X;
                    }
                    if (xMax < v.X) {
                        xMax = v.X;
                    }
                    if (yMin > v.Y) {
                        yMin = v.Y;
                    }
                    if (yMax < v.Y) {
                        yMax = v.Y;
                    }
                    if (zMin > v.Z) {
                        zMin = v.Z;
                    }
                    if (zMax < v.Z) {
                        zMax = v.Z;
                    }
                }
            }
            float xRange = xMax - xMin;
            float yRange = yMax - yMin;
            float zRange = zMax - zMin;
            // The centre is the midpoint of each range. Example: world x from -2 to 6 gives a
            // range of 8 and a centre x of 2.
            Vector3 geoCenter = new Vector3(xMin + (0.5f * xRange), yMin + (0.5f * yRange), zMin + (0.5f * zRange));
            Matrix baseMatrix = curveCharacter.BaseMatrix;
            if (refMat != null) {
                baseMatrix = refMat.matrix;
            }

            baseMatrix.M41 = geoCenter.X;
            baseMatrix.M42 = geoCenter.Y;
            baseMatrix.M43 = geoCenter.Z;
            curveCharacter.BaseMatrix = baseMatrix;
            // Updating the frames here makes the frame's CombinedTransformationMatrix hold the new
            // transform before its inverse is taken.
            curveCharacter.UpdateFrameMatrices();
            // mat maps world space into the new local space, so world positions saved earlier come
            // back unchanged on screen.
            Matrix mat = Matrix.Invert(frameDerivedLinkedToCharacter.CombinedTransformationMatrix);
            for (int i = 0; i < curve.points.Count; i++) {
                CubicPoint point = (CubicPoint)curve.points[i];
                point.vPos = Vector3.TransformCoordinate((Vector3)vPosArr[i], mat);
                point.inTangent = Vector3.TransformNormal((Vector3)inTangentArr[i], mat);
                point.outTangent = Vector3.TransformNormal((Vector3)outTangentArr[i], mat);
                if (point.inBiTangent != null) {
                    // Bitangents were not saved in world space, so they go straight from old local
                    // to new local through the old combined matrix times the new inverse.
                    point.inBiTangent.v = Vector3.TransformNormal(point.inBiTangent.v, combinedTransformationMatrix * mat);
                }
                if (point.outBiTangent != null) {
                    point.outBiTangent.v = Vector3.TransformNormal(point.outBiTangent.v, combinedTransformationMatrix * mat);
                }
            }
            if (curve.IsCBCurve) {
                foreach (CBCurvePoint curvePt in curve.curveCBPts) {
                    // CB control points are carried from old local to new local space in the same
                    // way.
                    curvePt.vPos = Vector3.TransformCoordinate(curvePt.vPos, combinedTransformationMatrix * mat);
                }
            }
        }

        /// <summary>
        /// Returns one new holder per break-point segment that has at least two points. The list is
        /// empty for CB curves and for curves with fewer than two break points. The input holder
        /// itself is not changed.
        /// </summary>
        public static ArrayList SplitCurveByBreakPoints(CharacterHolder ch, bool setupCurveSegmentNeeded) {
            ArrayList curvesIn = new ArrayList();
            Curve curve = (Curve)((LanlaNor.CurveCharacter)ch.character).curves[0];
            if (!curve.IsCBCurve && (curve.breakPts != null) && (curve.breakPts.Count >= 2)) {
                CharacterHolder tmpCH = ch.Clone();
                CharacterHolder tmpCH2 = null;
                // With a non-unit scale, the template is frozen, and the points are read from a
                // second frozen clone, because the template's own points are cleared below.
                if (tmpCH.CharacterObject.VScale != new Vector3(1f, 1f, 1f)) {
                    FreezeScale(tmpCH);
                    tmpCH2 = ch.Clone();
                    FreezeScale(tmpCH2);
                    curve = (Curve)((LanlaNor.CurveCharacter)tmpCH2.character).curves[0];
                }
                Curve templateCurve = (Curve)((LanlaNor.CurveCharacter)tmpCH.character).curves[0];
                // Clearing the template's points and break points makes each clone of it start as
                // an empty curve with the same frame setup.
                templateCurve.points.Clear();
                templateCurve.breakPts = null;
                for (int i = 0; i < (curve.breakPts.Count - 1); i++) {
                    Curve segmentCurve;
                    CharacterHolder newCH = tmpCH.Clone();
                    newCH.character.UpdateFrameMatrices();
                    CurveCharacter newChobject = (CurveCharacter)newCH.character;
                    segmentCurve = (Curve)newChobject.curves[0];
                    segmentCurve.breakPts = null;
                    ArrayList pts = new ArrayList();
                    // A segment takes the points from breakPts[i] up to but not including
                    // breakPts[i + 1]. Example: break points [0, 4, 7] give segments with points
                    // 0–3 and 4–6.
                    int scanPos = (int)curve.breakPts[i];
                    int endPos = (int)curve.breakPts[i + 1];
                    for (int j = scanPos; j < endPos; j++) {
                        pts.Add(((CubicPoint)curve.points[j]).Clone());
                    }
                    segmentCurve.points.Clear();
                    // Segments with fewer than two points are not added to the result.
                    if (pts.Count > 1) {
                        if (pts.Count > 2) {
                            CubicPoint pt0 = (CubicPoint)pts[0];
                            CubicPoint pt1 = (CubicPoint)pts[pts.Count - 1];
                            // With more than two points, a last point equal to the first is
                            // dropped and the segment is marked closed. Example: five points whose
                            // last repeats the first become four points on a closed curve.
                            if (pt0.vPos == pt1.vPos) {
                                pts.RemoveAt(pts.Count - 1);
                                segmentCurve.isEnclosed = true;
                            }
                        }
                        segmentCurve.points = pts;
                        curvesIn.Add(newCH);
                        if (setupCurveSegmentNeeded) {
                            // When set-up is requested, each segment's pivot is moved to its own
                            // centre before its segment data and profile are built.
                            ResetCurveCharacterPivotToCurveGeoCenter(newChobject, null);
                            CurveCharacter.SetupCurveSegment(segmentCurve, true);
                            newCH.ComputeProfileData();
                        }
                    }
                }
                // Only the temporary clones used as template and point source are disposed; the
                // returned segment holders stay alive and belong to the caller.
                tmpCH.Dispose();
                if (tmpCH2 != null) {
                    tmpCH2.Dispose();
                }
            }
            return curvesIn;
        }
    }
}
