/*
 * Renders an offscreen thumbnail bitmap of a mesh or character, and stores and restores per-frame
 * character data in data sets. The thumbnail path blocks the window's rendering and saves its
 * camera, lights, transforms and render states. It then draws into a square render target and puts
 * all of that back, even if drawing fails. The data-set methods look up each FrameTable row's
 * frame by name and copy scale, symmetry or pose matrices between frames and rows, then write the
 * set back. SetCharacterStartupPose goes the other way, loading rows into frames and rebuilding
 * symmetry links.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        /// <summary>
        /// Draws into a RenderSurfaceSize square target along one of three paths and returns the
        /// bitmap, or null if drawing failed. A mesh loaded from fullFileName is drawn whole.
        /// Otherwise a non-null character is drawn frame by frame. Otherwise meshIn is drawn one
        /// subset per material. The window's and device's state is saved before drawing and
        /// restored after both catch blocks, so a failure still leaves the window as it was.
        /// </summary>
        public static Bitmap GenerateCharacterThumbneilImageStatic(AbstractGraphicWindow graphicWindow, string fullFileName, SlimDX.Direct3D9.Mesh meshIn,
            SlimDX.Direct3D9.Material[] materials, SlimDX.Direct3D9.Texture[] textures, SlimDX.Vector3 vLookAtPtToEyeDir, float eyeDistanceModifier, SlimDX.Vector3 firstLightDir,
            SlimDX.Vector3 secondLightDir, int RenderSurfaceSize, bool wiredFrame, bool specularEnabled, Character character, SlimDX.Vector3 objectCenter_character, float objectRadius_character)
        {
            // Only the character path overwrites these camera fields on the window, so they are
            // restored at the end only when character is non-null.
            SlimDX.Matrix matView = graphicWindow.matView;
            SlimDX.Matrix matProj = graphicWindow.matProj;
            SlimDX.Vector3 vEyePt = graphicWindow.vEyePt;
            SlimDX.Vector3 vEyeLookAtPt = graphicWindow.vEyeLookAtPt;
            bool wasInOrtho = graphicWindow.orthographicView;
            float nearViewPlanePos = graphicWindow.nearViewPlanePos;
            float farViewPlanePos = graphicWindow.farViewPlanePos;

            SlimDX.Vector3 oldLightDir0 = Character.lightDir0;
            SlimDX.Vector3 oldLightDir1 = Character.lightDir1;
            SlimDX.Vector3 oldLightDir2 = Character.lightDir2;
            SlimDX.Color4 oldLight0Diffuse = Character.light0.Diffuse;
            SlimDX.Color4 oldLight1Diffuse = Character.light1.Diffuse;
            SlimDX.Color4 oldLight2Diffuse = Character.light2.Diffuse;

            // Rendering is flagged as blocked, then the window's current frame is allowed to
            // finish before the shared device is touched. The flag is cleared only after every
            // saved state has been restored.
            graphicWindow.renderBlocked = true;
            graphicWindow.WaitUntilCurrentRenderingFinish();

            Bitmap bm = null;

            SlimDX.Direct3D9.Device device = graphicWindow.device;

            // Ambient color, lights and the three device transforms are captured here and put back
            // after the outer try, whether or not the render succeeded.
            Color oldAmbientColor = graphicWindow.GlobalAmbientColor;
            ArrayList oldLights = graphicWindow.RetrieveLights();

            Matrix oldTransView = device.GetTransform(TransformState.View);
            Matrix oldTransProj = device.GetTransform(TransformState.Projection);
            Matrix oldTransWorld = device.GetTransform(TransformState.World);

            // Paired with RestoreRenderStates near the end, which undoes the fill mode and
            // specular changes made below.
            graphicWindow.SaveRenderStates();

            try
            {
                // Thumbnail lighting uses environment lighting with lights 0 and 1 on and light 2
                // off. Each change is applied right after it is set.
                graphicWindow.SetEnvironmentLighting(true);
                graphicWindow.lights[0].Enabledk = true;
                graphicWindow.lights[0].Apply(false);
                graphicWindow.lights[1].Enabledk = true;
                graphicWindow.lights[1].Apply(false);
                graphicWindow.lights[2].Enabledk = false;
                graphicWindow.lights[2].Apply(false);

                GraphicsMesh dxMesh = null;

                SlimDX.Direct3D9.Texture renderedTexture = null;
                SlimDX.Direct3D9.Surface renderedSurface = null;
                SlimDX.Direct3D9.RenderToSurface renderSurface = null;


                try
                {
                    // The render target is a square of RenderSurfaceSize with 32-bit ARGB color
                    // and a 16-bit depth buffer. Level 0 of a single-level managed texture
                    // receives the image, and that texture is later turned into the bitmap.
                    renderSurface = new SlimDX.Direct3D9.RenderToSurface(device, RenderSurfaceSize, RenderSurfaceSize, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Format.D16);

                    renderedTexture = new SlimDX.Direct3D9.Texture(device, RenderSurfaceSize, RenderSurfaceSize, 1,
                        SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8, SlimDX.Direct3D9.Pool.Managed);

                    renderedSurface = renderedTexture.GetSurfaceLevel(0);
                    SlimDX.Direct3D9.Viewport newViewport = new SlimDX.Direct3D9.Viewport();
                    // The viewport covers the whole square with the full 0 to 1 depth range.
                    newViewport.Width = RenderSurfaceSize; newViewport.Height = RenderSurfaceSize; newViewport.MaxZ = 1.0f; newViewport.X = 0; newViewport.Y = 0; newViewport.MinZ = 0.0f;

                    renderSurface.BeginScene(renderedSurface, newViewport);

                    // The background is the form's control back color. For a character it is black
                    // with alpha 0, so pixels around the figure stay transparent in the A8R8G8B8
                    // result.
                    System.Drawing.Color colorScheme = Color.FromArgb(50, 50, 50);
                    colorScheme = GraphicForm.formColorScheme.controlBackColor;

                    if (character != null)
                        colorScheme = Color.FromArgb(0, Color.Black);

                    device.Clear(ClearFlags.ZBuffer | ClearFlags.Target, colorScheme, 1.0f, 0);
                    device.SetRenderState(RenderState.FillMode, wiredFrame ? SlimDX.Direct3D9.FillMode.Wireframe : SlimDX.Direct3D9.FillMode.Solid);

                    // A mesh loaded from the file replaces meshIn, so the bounding sphere below is
                    // computed from the loaded mesh.
                    if (fullFileName != null)
                    {
                        dxMesh = new GraphicsMesh();
                        dxMesh.Create(device, SlimDX.Direct3D9.MeshFlags.Managed,
                           string.Empty, fullFileName);
                        meshIn = dxMesh.SystemMesh;
                    }

                    SlimDX.Vector3 objectCenter;
                    float objectRadius;

                    // A character's bounding sphere comes from the caller. Otherwise it is
                    // computed from meshIn, which therefore must be non-null when character is
                    // null.
                    if (character != null)
                    {
                        objectCenter = objectCenter_character;
                        objectRadius = objectRadius_character;
                    }
                    else
                    {
                        SlimDX.BoundingSphere boundingSphere = My3DUtil.ComputeBoundingSphere(meshIn);
                        objectCenter = boundingSphere.Center;
                        objectRadius = boundingSphere.Radius;
                    }

                    // A zero direction means none was given. The default looks from in front,
                    // slightly above and to the side, and is normalized next so only its direction
                    // matters.
                    if (vLookAtPtToEyeDir == SlimDX.Vector3.Zero)
                        vLookAtPtToEyeDir = new SlimDX.Vector3((float)-0.5, (float)0.25, (float)-1);

                    vLookAtPtToEyeDir.Normalize();

                    // The eye distance is radius / sin(pi/8), and pi/8 is half of the pi/4 field
                    // of view set below. At modifier 1 the bounding sphere just touches the
                    // frustum edges. For radius 2 and modifier 1, the distance is 2 / 0.3827 ≈
                    // 5.23.
                    SlimDX.Vector3 positionMovement = vLookAtPtToEyeDir * (eyeDistanceModifier * objectRadius / (float)Math.Sin((float)Math.PI / 8));

                    SlimDX.Matrix newMatView = SlimDX.Matrix.LookAtLH(objectCenter + positionMovement, objectCenter,
                        new SlimDX.Vector3(0, 1, 0));

                    // Near and far planes scale with eye distance, so depth precision follows the
                    // object's size. With distance 5.23, near is 0.52 and far is 15.68, which
                    // encloses the sphere's depth span of 3.23 to 7.23.
                    float newNear = positionMovement.Length() / 10f;
                    float newFar = positionMovement.Length() * 3.0f;
                    // The aspect ratio is 1 because the target is square, so the horizontal fit
                    // matches the vertical one.
                    SlimDX.Matrix newMatProj = SlimDX.Matrix.PerspectiveFovLH((float)Math.PI / 4, 1, newNear, newFar);

                    device.SetTransform(TransformState.View, newMatView);
                    device.SetTransform(TransformState.Projection, newMatProj);
                    device.SetTransform(TransformState.World, SlimDX.Matrix.Identity);

                    // The loaded mesh is drawn and disposed here and then set to null, so the
                    // cleanup after the try does not dispose it a second time.
                    if (dxMesh != null)
                    {
                        dxMesh.Render(device);
                        dxMesh.Dispose();
                        dxMesh = null;
                    }
                    else if (character != null)
                    {
                        // The character draw takes its camera from the window, because the
                        // effect-value updates are handed the window. So the thumbnail camera,
                        // with perspective and the new near and far planes, is written into the
                        // window's fields first.
                        character.UpdateFrameMatrices();

                        graphicWindow.orthographicView = false;
                        graphicWindow.nearViewPlanePos = newNear;
                        graphicWindow.farViewPlanePos = newFar;
                        graphicWindow.vEyeLookAtPt = objectCenter;
                        graphicWindow.vEyePt = objectCenter + positionMovement;
                        graphicWindow.matView = newMatView;
                        graphicWindow.matProj = newMatProj;

                        Character.UpdateEffectValues_Lights(graphicWindow);
                        Character.UpdateEffectValues_Standard(graphicWindow, false, true);

                        // The current fill mode and specular state are saved, then solid fill with
                        // specular is forced for the character. This path ignores wiredFrame and
                        // specularEnabled, and the saved values are set back after the frame loop.
                        SlimDX.Direct3D9.FillMode oldFillMode = (SlimDX.Direct3D9.FillMode)device.GetRenderState(SlimDX.Direct3D9.RenderState.FillMode);
                        bool oldSpecular = device.GetRenderState<float>(SlimDX.Direct3D9.RenderState.SpecularEnable) == 0 ? false : true;
                        device.SetRenderState(RenderState.FillMode, SlimDX.Direct3D9.FillMode.Solid);
                        device.SetRenderState(RenderState.SpecularEnable, true);

                        device.SetTexture(0, null);
                        device.VertexFormat = CustomVertex.PositionNormalTextured.Format;
                        // The character is placed at the identity base matrix with unit scale, and
                        // its frame matrices are recomputed so the drawn frames match that
                        // placement.
                        float boundingSphereScalor = 1f;
                        SlimDX.Matrix newPositionTrans = SlimDX.Matrix.Identity;
                        character.baseMatrix = newPositionTrans; character.vScale = new SlimDX.Vector3(boundingSphereScalor, boundingSphereScalor, boundingSphereScalor);
                        character.UpdateFrameMatrices();
                        // Only frames that carry a mesh container are drawn. Frames without one
                        // are skipped.
                        for (int i = 0; i < character.allFrames.Length; i++)
                        {
                            MeshContainerDerived meshCont = (MeshContainerDerived)character.allFrames[i].MeshContainer;

                            if (meshCont != null)
                            {
                                SlimDX.Direct3D9.Texture maintexture = null;
                                // Every frame uses the first texture, if any, and the first
                                // material. So materials must contain at least one entry on this
                                // path.
                                if (textures != null && textures.Length > 0)
                                    maintexture = textures[0];
                                bool isLeftHand = false;
                                bool isRightHand = false;

                                Material nextMaterial = materials[0];
                                Material adjustedMaterial = nextMaterial;
                                // Material is a struct, so this is a copy whose diffuse color is
                                // rebuilt from red, green and blue only. The three-component
                                // Color4 constructor gives it full alpha, whatever alpha the
                                // source material had.
                                adjustedMaterial.Diffuse = new SlimDX.Color4(nextMaterial.Diffuse.Red, nextMaterial.Diffuse.Green, nextMaterial.Diffuse.Blue);

                                int size = meshCont.vertsPositionNormalTextured.Length;
                                int newStartVertex = 0;
                                int newTotalFaces = 0;

                                // The face count is the sum of face counts across all attribute
                                // ranges of the container.
                                foreach (SlimDX.Direct3D9.AttributeRange ar in meshCont.attrTable)
                                {
                                    newTotalFaces += ar.FaceCount;
                                }
                                // The index and vertex buffers are chosen by the window's current
                                // present-target index, so the frame is drawn from the buffer set
                                // tied to that target.
                                SlimDX.Direct3D9.IndexBuffer iBuffer = meshCont.frontFaceIndicesShortIBs[graphicWindow.CurrentPresentTargetIndex];
                                SlimDX.Direct3D9.VertexBuffer vBuffer = meshCont.vertsPositionNormalTexturedVBs[graphicWindow.CurrentPresentTargetIndex];
                                int stride = CustomVertex.PositionNormalTextured.Size;
                                // All of these flags and values are left false or zero, so
                                // DrawInStandardMethod is called with its plain settings and no
                                // special body handling.
                                bool isFemale = false;
                                bool isFat = false;
                                bool isHand = false;
                                bool isBody = false;
                                bool isLowerBody = false;
                                bool isUpperBody = false;
                                SlimDX.Color4 customColor = new SlimDX.Color4();
                                float noBulge = 0;
                                float freshScaleLength = 0;
                                float animatedScaleLength = 0;
                                float animateFactor = 0;

                                // Faces are split in two. The first part is total / 1.8,
                                // truncated, and the rest follows it. With 1000 faces, the first
                                // call draws 555 faces from 0 and the second draws 445 from 555.
                                int clothesFaces = (int)((float)newTotalFaces / 1.8f);
                                int bodyFaces = newTotalFaces - clothesFaces;

                                int bodyStart = clothesFaces;

                                // The first range is drawn with the original first material.
                                character.DrawInStandardMethod(character.allFrames[i], graphicWindow.device, maintexture, isLeftHand,
                                    isRightHand, nextMaterial, size, newStartVertex, clothesFaces, iBuffer, vBuffer, stride, isFemale, isFat,
                                    isHand, isBody, isLowerBody, isUpperBody, customColor, noBulge, freshScaleLength, animatedScaleLength,
                                    animateFactor, false);

                                // The second range is drawn with the full-alpha copy of the
                                // material, and bodyStart is passed as its start argument.
                                character.DrawInStandardMethod(character.allFrames[i], graphicWindow.device, maintexture, isLeftHand,
                                    isRightHand, adjustedMaterial, size, bodyStart, bodyFaces, iBuffer, vBuffer, stride, isFemale, isFat,
                                    isHand, isBody, isLowerBody, isUpperBody, customColor, noBulge, freshScaleLength, animatedScaleLength,
                                    animateFactor, false);
                            }
                        }

                        device.SetRenderState(RenderState.FillMode, oldFillMode);
                        device.SetRenderState(RenderState.SpecularEnable, oldSpecular);
                    }
                    else
                    {
                        // Each material index is drawn as the mesh subset with the same index. A
                        // textures array, when given, is indexed the same way, so it must be at
                        // least as long as materials.
                        for (int i = 0; i < materials.Length; i++)
                        {
                            device.Material = materials[i];

                            // Specular is on only when the caller enables it and the material's
                            // specular color is not pure black. It is switched off again after the
                            // loop.
                            if (specularEnabled && (materials[i].Specular.Red != 0f || materials[i].Specular.Green != 0f || materials[i].Specular.Blue != 0f))
                                device.SetRenderState(SlimDX.Direct3D9.RenderState.SpecularEnable, true);
                            else
                                device.SetRenderState(SlimDX.Direct3D9.RenderState.SpecularEnable, false);

                            if (textures != null)
                                device.SetTexture(0, textures[i]);
                            else
                                device.SetTexture(0, null);

                            meshIn.DrawSubset(i);
                        }

                        device.SetRenderState(RenderState.SpecularEnable, false);
                    }

                    // The scene must be ended before reading the texture, or the bitmap would not
                    // hold the finished image.
                    renderSurface.EndScene(SlimDX.Direct3D9.Filter.None);

                    SlimDX.Direct3D9.SurfaceDescription surfDesc = renderedTexture.GetLevelDescription(0);
                    bm = My3DUtil.GetBitmapFromTexture(renderedTexture);
                }

                catch (Exception ex)
                {
                    // On failure a message box appears only in debug mode. The scene is then ended
                    // so the device is not left inside it, any error from that is ignored, and bm
                    // stays null.
                    if (AbstractGraphicWindow.DebugingStatic)
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    try
                    {
                        if (renderSurface != null)
                            renderSurface.EndScene(SlimDX.Direct3D9.Filter.None);
                    }
                    catch { }
                }

                // These are disposed after both the success and the failure path, because the
                // inner catch swallows the exception.
                if (renderedTexture != null)
                    renderedTexture.Dispose();
                if (renderedSurface != null)
                    renderedSurface.Dispose();
                if (renderSurface != null)
                    renderSurface.Dispose();
                if (dxMesh != null)
                    dxMesh.Dispose();
            }
            catch (Exception ex)
            {
                // Errors from lighting setup or cleanup are also swallowed, so the restore steps
                // below always run.
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
            }

            // Restoring begins here. The saved ambient color, lights and transforms go back first,
            // then the render states, and only then is rendering unblocked.
            graphicWindow.GlobalAmbientColor = oldAmbientColor;
            graphicWindow.ApplyLights(oldLights);

            device.SetTransform(TransformState.View, oldTransView);
            device.SetTransform(TransformState.Projection, oldTransProj);
            device.SetTransform(TransformState.World, oldTransWorld);

            graphicWindow.RestoreRenderStates();

            graphicWindow.renderBlocked = false;

            // Window fields were overwritten only on the character path. After putting them back,
            // the light effect values are refreshed from the restored window.
            if (character != null)
            {
                graphicWindow.matView = matView;
                graphicWindow.matProj = matProj;
                graphicWindow.vEyePt = vEyePt;
                graphicWindow.vEyeLookAtPt = vEyeLookAtPt;

                graphicWindow.orthographicView = wasInOrtho;
                graphicWindow.nearViewPlanePos = nearViewPlanePos;
                graphicWindow.farViewPlanePos = farViewPlanePos;

                Character.UpdateEffectValues_Lights(graphicWindow);
            }

            // Null if anything in the render block threw.
            return bm;
        }

        public static void SaveMeshToFile()
        {

        }
        
        /// <summary>
        /// A temporary file name is obtained and a mesh load from it is tried up to twice. If both
        /// tries fail, every adjacency entry is set to -1. The temporary file is then deleted, and
        /// any error during deletion is ignored.
        /// </summary>
        public static void SaveXMeshToXFile(Device device, string fileName, SlimDX.Direct3D9.Mesh mesh,
            int[] adj, ExtendedMaterial[] materials, SlimDX.Direct3D9.XFileFormat xFileFormat)
        {
            string mainDir = CreateTemperaryTextureFileName();

            try
            {
                Mesh test = Mesh.FromFile(device, mainDir, MeshFlags.SystemMemory);
                test.Dispose();
            }
            catch
            {
                try
                {
                    Mesh test = Mesh.FromFile(device, mainDir, MeshFlags.SystemMemory);
                    test.Dispose();
                }
                catch
                {
                    for (int i = 0; i < adj.Length; i++)
                        adj[i] = -1;
                }
            }
            try
            {
                System.IO.FileInfo fileInfo = new System.IO.FileInfo(mainDir);
                fileInfo.Delete();
            }
            catch { }
        }

        /// <summary>
        /// The caller always receives a non-null stream. It is a new stream, reloaded from position
        /// 0. If loading a mesh from it fails, the stream is closed and replaced with a fresh empty
        /// one, and every adjacency entry is set to -1.
        /// </summary>
        public static void SaveXMeshToMemoryStream(Device device, SlimDX.Direct3D9.Mesh mesh,
            int[] adj, ExtendedMaterial[] materials, SlimDX.Direct3D9.XFileFormat xFileFormat, out MemoryStream stream)
        {
            stream = new MemoryStream();

            try
            {
                stream.Position = 0;
                Mesh test = Mesh.FromStream(device, stream, MeshFlags.SystemMemory);
                test.Dispose();
            }
            catch
            {
                stream.Close();
                for (int i = 0; i < adj.Length; i++)
                    adj[i] = -1;
                stream = new MemoryStream();
            }
        }

        /// <summary>
        /// The whole frame hierarchy and its animation controller are written through SlimDX, with
        /// null passed for the last argument.
        /// </summary>
        public static void SaveHierarchyToXFile(Device device, string fileName, FrameDerived rootFrame, SlimDX.Direct3D9.XFileFormat xFileFormat, AnimationController animationMixer)
        {
            Frame.SaveHierarchyToFile(fileName, xFileFormat, rootFrame, animationMixer, null);
        }

        private static void DoXMeshSaveTest(Device device, FrameDerived frame)
        {
        }

        /// <summary>
        /// Adds a new character to the character list and creates its individual data set.
        /// Returns the CharacterID for this added character
        /// </summary>
        /// <param name="studioName"></param>
        /// <param name="projectName"></param>
        /// <param name="groupName"></param>
        /// <param name="genericName"></param>
        /// <param name="typeName"></param>
        /// <param name="totalVertices"></param>
        /// <param name="totalFaces"></param>
        public static void AddModelToDataSet(BaseCharacterHolder characterHolder, System.Data.DataSet dsCharacterList,
            string studioName, string projectName, string groupName, string genericName, string typeName,
            CharacterSourceFile sf, CharacterMediaFile mf, FrameDerived frameRoot, int totalVertices, int totalFaces,
            string characterGuidIn, int overridingCharacterID, out int characterID, out int meshID,
            out string characterGuid)
        {
            // The defaults are a character ID of -1 and a null GUID, which is what the caller gets
            // if no entry is created or found.
            characterID = -1;
            meshID = AnimationStorer.maxNameLength;
            characterGuid = null;

            // An override of -1 means a new CharacterTable entry is added, which supplies both the
            // ID and the GUID. Otherwise the given ID is reused and its GUID is looked up by ID.
            // If no row matches, the GUID stays null.
            if (overridingCharacterID == -1)
                AddCharacterEntry(dsCharacterList, studioName, projectName, groupName, genericName, typeName, null, out characterID, out characterGuid);
            else
            {
                characterID = overridingCharacterID;
                foreach (System.Data.DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    if ((int)dr["ID"] == overridingCharacterID)
                    {
                        characterGuid = (string)dr["GUID"];
                        break;
                    }
                }
            }

            System.Data.DataSet dsCharacterIndividual_;
            string meshGuidIn = null;
            // When overriding, the first CharacterMeshTable row's GUID is read from the existing
            // individual set. It is then handed to the population step, so the newly created set
            // keeps the earlier mesh GUID.
            if (overridingCharacterID != -1)
            {
                dsCharacterIndividual_ = GetCharacterIndividualDataSet(overridingCharacterID);
                if (dsCharacterIndividual_ != null)
                {
                    foreach (System.Data.DataRow dr in dsCharacterIndividual_.Tables["CharacterMeshTable"].Rows)
                    {
                        meshGuidIn = (string)dr["GUID"];
                        // break after reading one
                        break;
                    }
                }
            }

            dsCharacterIndividual_ = CreateCharacterIndividualDataSet(characterID);
            PopulateCharacterIndividualDataSetForModel(characterHolder, dsCharacterIndividual_, totalVertices, totalFaces, sf, mf, frameRoot, meshGuidIn);

            // The character list changes only when a new entry was added, so it is written back
            // only then.
            if (overridingCharacterID == -1)
                WriteCharacterListDataSet(dsCharacterList);
        }

        /// <summary>
        /// Each FrameTable row whose name matches a frame of the character receives that frame's
        /// fresh scale and scale length. Rows without a matching frame are left as they are. Any
        /// exception ends the method silently, and the set is then not written.
        /// </summary>
        public static void UpdateCharacterFrameFreshScale(Character character)
        {
            try
            {
                System.Data.DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(character.characterID);
                foreach (System.Data.DataRow drFrame in dsCharacterIndividual.Tables["FrameTable"].Rows)
                {
                    FrameDerived frame = character.GetFrame((string)drFrame["Name"]);

                    if (frame == null)
                        continue;

                    drFrame["Scale"] = frame.freshScale;
                    drFrame["ScaleLength"] = frame.freshScaleLength;
                }

                WriteCharacterIndividualDataSet(dsCharacterIndividual);
            }
            catch { }
        }

        /// <summary>
        /// Counterpart name and side are reset to DBNull first, then filled only when the
        /// counterpart is set and can be found by name in this character. A row's previous pairing
        /// therefore never survives.
        /// </summary>
        public static void UpdateCharacterFrameSymmetryInfo(Character character)
        {
            try
            {
                System.Data.DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(character.characterID);
                foreach (System.Data.DataRow drFrame in dsCharacterIndividual.Tables["FrameTable"].Rows)
                {
                    FrameDerived frame = character.GetFrame((string)drFrame["Name"]);

                    if (frame == null)
                        continue;

                    drFrame["IsSymmetryCenterFrame"] = frame.designPurposeProperties.isSymmetryCenterFrame;
                    drFrame["MirrorAxisIsZ"] = frame.designPurposeProperties.mirrorAxisIsZ;
                    drFrame["SymmetryCounterPartFrameName"] = DBNull.Value;
                    drFrame["IsLeftSide"] = DBNull.Value;

                    if (frame.designPurposeProperties.symmetryCounterPartFrame != null &&
                        character.GetFrame((frame.designPurposeProperties.symmetryCounterPartFrame).Name)
                        != null)
                    {
                        drFrame["SymmetryCounterPartFrameName"] = (frame.designPurposeProperties.symmetryCounterPartFrame).Name;
                        drFrame["IsLeftSide"] = frame.designPurposeProperties.isLeftSide;
                    }
                }

                WriteCharacterIndividualDataSet(dsCharacterIndividual);
            }
            catch { }
        }

        /// <summary>
        /// The start-up pose is the frame's previous transform matrix, stored one element per
        /// column from MatM11 to MatM44 in row-major order. Rows without a matching frame keep
        /// their old values, and any exception skips the write.
        /// </summary>
        public static void SetCharacterStartUpPose(Character character)
        {
            if (character == null)
                return;

            try
            {
                System.Data.DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(character.characterID);
                foreach (System.Data.DataRow drFrame in dsCharacterIndividual.Tables["FrameTable"].Rows)
                {
                    string name = (string)drFrame["Name"];
                    FrameDerived frame = character.GetFrame(name);

                    if (frame == null)
                        continue;

                    drFrame["MatM11"] = frame.TransformMatrixPrev.M11;
                    drFrame["MatM12"] = frame.TransformMatrixPrev.M12;
                    drFrame["MatM13"] = frame.TransformMatrixPrev.M13;
                    drFrame["MatM14"] = frame.TransformMatrixPrev.M14;

                    drFrame["MatM21"] = frame.TransformMatrixPrev.M21;
                    drFrame["MatM22"] = frame.TransformMatrixPrev.M22;
                    drFrame["MatM23"] = frame.TransformMatrixPrev.M23;
                    drFrame["MatM24"] = frame.TransformMatrixPrev.M24;

                    drFrame["MatM31"] = frame.TransformMatrixPrev.M31;
                    drFrame["MatM32"] = frame.TransformMatrixPrev.M32;
                    drFrame["MatM33"] = frame.TransformMatrixPrev.M33;
                    drFrame["MatM34"] = frame.TransformMatrixPrev.M34;

                    drFrame["MatM41"] = frame.TransformMatrixPrev.M41;
                    drFrame["MatM42"] = frame.TransformMatrixPrev.M42;
                    drFrame["MatM43"] = frame.TransformMatrixPrev.M43;
                    drFrame["MatM44"] = frame.TransformMatrixPrev.M44;
                }

                WriteCharacterIndividualDataSet(dsCharacterIndividual);
            }
            catch { }
        }

        /// <summary>
        /// Unlike the method above, this stores the current transformation matrix, and for a
        /// StandardCharacter the root frame matrix is set for the initial start first. There is no
        /// try/catch here, so exceptions reach the caller.
        /// </summary>
        public static void ResetCharacterFrameStartPosition(Character character)
        {
            if (character == null)
                return;

            if (character is StandardCharacter)
                SetRootFrameMatrixOnInitialStart(character, false);
            System.Data.DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(character.characterID);
            foreach (System.Data.DataRow drFrame in dsCharacterIndividual.Tables["FrameTable"].Rows)
            {
                string name = (string)drFrame["Name"];
                FrameDerived frame = character.GetFrame(name);

                if (frame == null)
                    continue;

                drFrame["MatM11"] = frame.TransformationMatrix.M11;
                drFrame["MatM12"] = frame.TransformationMatrix.M12;
                drFrame["MatM13"] = frame.TransformationMatrix.M13;
                drFrame["MatM14"] = frame.TransformationMatrix.M14;

                drFrame["MatM21"] = frame.TransformationMatrix.M21;
                drFrame["MatM22"] = frame.TransformationMatrix.M22;
                drFrame["MatM23"] = frame.TransformationMatrix.M23;
                drFrame["MatM24"] = frame.TransformationMatrix.M24;

                drFrame["MatM31"] = frame.TransformationMatrix.M31;
                drFrame["MatM32"] = frame.TransformationMatrix.M32;
                drFrame["MatM33"] = frame.TransformationMatrix.M33;
                drFrame["MatM34"] = frame.TransformationMatrix.M34;

                drFrame["MatM41"] = frame.TransformationMatrix.M41;
                drFrame["MatM42"] = frame.TransformationMatrix.M42;
                drFrame["MatM43"] = frame.TransformationMatrix.M43;
                drFrame["MatM44"] = frame.TransformationMatrix.M44;
            }

            // Frame names are matched against row names, with a null name treated as empty. Only
            // the first matching row of each frame gets the fresh scale values.
            foreach (FrameDerived frameDerived in character.allFrames)
            {
                string frameName;
                if (frameDerived.Name != null)
                    frameName = frameDerived.Name;
                else
                    frameName = string.Empty;

                foreach (System.Data.DataRow drFrame in dsCharacterIndividual.Tables["FrameTable"].Rows)
                {
                    if (frameName == (string)drFrame["Name"])
                    {
                        drFrame["Scale"] = frameDerived.freshScale;
                        drFrame["ScaleLength"] = frameDerived.freshScaleLength;
                        break;
                    }
                }
            }

            WriteCharacterIndividualDataSet(dsCharacterIndividual);
        }

        /// <summary>
        /// Runs only for a StandardCharacter in design mode. Every FrameTable row must name an
        /// existing frame, and each cast column must hold a non-null value of exactly the cast
        /// type, because unboxing a float or bool needs that exact boxed type.
        /// </summary>
        public static void SetCharacterStartupPose(Character character, System.Data.DataSet dsCharacter, bool isSourceCharacterNull)
        {
            if (character.IsInDesignMode && character is StandardCharacter)
            {
                foreach (System.Data.DataRow dr in dsCharacter.Tables["FrameTable"].Rows)
                {
                    FrameDerived myFrame = character.GetFrame((string)dr["Name"]);
                    myFrame.isIKEndBone = (bool)dr["IsIKEndBone"];
                    myFrame.freshScale = (float)dr["Scale"];
                    myFrame.freshScaleLength = (float)dr["ScaleLength"];

                    // The pose matrix is applied only while the character is not being modified.
                    // The follow-parent rotate and move rates are read only when
                    // isSourceCharacterNull is true.
                    if (character.IsInDesignMode && !character.isInModifying)
                    {
                        SlimDX.Matrix newMat = SlimDX.Matrix.Identity;
                        newMat.M11 = (float)dr["MatM11"];
                        newMat.M12 = (float)dr["MatM12"];
                        newMat.M13 = (float)dr["MatM13"];
                        newMat.M14 = (float)dr["MatM14"];
                        newMat.M21 = (float)dr["MatM21"];
                        newMat.M22 = (float)dr["MatM22"];
                        newMat.M23 = (float)dr["MatM23"];
                        newMat.M24 = (float)dr["MatM24"];
                        newMat.M31 = (float)dr["MatM31"];
                        newMat.M32 = (float)dr["MatM32"];
                        newMat.M33 = (float)dr["MatM33"];
                        newMat.M34 = (float)dr["MatM34"];
                        newMat.M41 = (float)dr["MatM41"];
                        newMat.M42 = (float)dr["MatM42"];
                        newMat.M43 = (float)dr["MatM43"];
                        newMat.M44 = (float)dr["MatM44"];

                        myFrame.TransformMatrixPrev = newMat;

                        if (isSourceCharacterNull)
                        {
                            myFrame.designPurposeProperties.followParentRotateRate = new SlimDX.Vector3((float)dr["FPRRX"], (float)dr["FPRRY"], (float)dr["FPRRZ"]);
                            myFrame.designPurposeProperties.followParentMoveRate = new SlimDX.Vector3((float)dr["FPMRX"], (float)dr["FPMRY"], (float)dr["FPMRZ"]);
                        }
                    }

                    // Both operands are bool, so the single & evaluates both sides. Symmetry data
                    // is loaded only when isSourceCharacterNull is true. A counterpart name is
                    // resolved through GetFrame and may resolve to null.
                    if (character.IsInDesignMode & isSourceCharacterNull)
                    {
                        myFrame.designPurposeProperties.isSymmetryCenterFrame = (bool)dr["IsSymmetryCenterFrame"];
                        myFrame.designPurposeProperties.mirrorAxisIsZ = (bool)dr["MirrorAxisIsZ"];

                        if (dr["SymmetryCounterPartFrameName"] != DBNull.Value)
                        {
                            myFrame.designPurposeProperties.symmetryCounterPartFrame = character.GetFrame((string)dr["SymmetryCounterPartFrameName"]);
                            myFrame.designPurposeProperties.isLeftSide = (bool)dr["IsLeftSide"];
                        }
                    }
                }

                // attempt to fix it, 
                if (character.IsInDesignMode & isSourceCharacterNull)
                {
                    // This collects the center frames that have no direct child bone flagged as a
                    // center frame, meaning the last center frame down each flagged chain.
                    ArrayList highestFrameList = new ArrayList();
                    foreach (FrameDerived frame in character.allFrames)
                    {
                        if (!frame.designPurposeProperties.isSymmetryCenterFrame)
                            continue;

                        bool isHighest = true;
                        foreach (FrameDerived frame2 in FrameDerived.FindDirectChildBoneFrames(frame, false))
                        {
                            if (frame2.designPurposeProperties.isSymmetryCenterFrame)
                            {
                                isHighest = false;
                                break;
                            }
                        }

                        if (isHighest)
                            highestFrameList.Add(frame);
                    }

                    // clean it
                    foreach (FrameDerived frame in character.allFrames)
                        frame.designPurposeProperties.isSymmetryCenterFrame = false;

                    // Each collected frame and all of its ancestors up to the root are flagged as
                    // center frames. If root, hips, spine and chest exist and only hips and chest
                    // were flagged, chest is collected and then root, hips, spine and chest all
                    // end up flagged.
                    foreach (object o in highestFrameList)
                    {
                        FrameDerived subFrame = (FrameDerived)o;

                        while (subFrame != null)
                        {
                            subFrame.designPurposeProperties.isSymmetryCenterFrame = true;
                            subFrame = subFrame.parentFrame;
                        }
                    }

                    // clean it
                    {
                        // A frame qualifies as a symmetric pair member only if its counterpart
                        // resolves by name in this character and its parent is a center frame
                        // after the rebuild above.
                        ArrayList symmetryFrameList = new ArrayList();
                        foreach (FrameDerived frame in character.allFrames)
                        {
                            if (frame.designPurposeProperties.symmetryCounterPartFrame != null &&
                                character.GetFrame(frame.designPurposeProperties.symmetryCounterPartFrame.Name) != null
                                && frame.parentFrame != null && frame.parentFrame.designPurposeProperties.isSymmetryCenterFrame)
                            {
                                symmetryFrameList.Add(frame);
                            }
                        }

                        {
                            ArrayList leftFrameList = new ArrayList();
                            {
                                ArrayList rightFrameList = new ArrayList();
                                // Each pair is recorded once, at the same index in both lists,
                                // with its left-side frame in the left list. A frame already added
                                // as an earlier frame's counterpart is skipped, so pairs are not
                                // doubled.
                                foreach (FrameDerived frame in symmetryFrameList)
                                {
                                    if (leftFrameList.Contains(frame) || rightFrameList.Contains(frame))
                                        continue;
                                    else if (frame.designPurposeProperties.isLeftSide)
                                    {
                                        leftFrameList.Add(frame);
                                        rightFrameList.Add(frame.designPurposeProperties.symmetryCounterPartFrame);
                                    }
                                    else
                                    {
                                        rightFrameList.Add(frame);
                                        leftFrameList.Add(frame.designPurposeProperties.symmetryCounterPartFrame);
                                    }
                                }

                                // All counterpart links are cleared before the pairs are
                                // re-linked, so links from frames that no longer qualify are
                                // dropped.
                                foreach (FrameDerived frame in character.allFrames)
                                    frame.designPurposeProperties.symmetryCounterPartFrame = null;

                                for (int i = 0; i < leftFrameList.Count; i++)
                                    Character.FindSymmetryCounterPartFrame((FrameDerived)leftFrameList[i], (FrameDerived)rightFrameList[i], true);
                            }
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Formats a byte count in en-US style with 1000-based units. The exact count is kept in
		/// parentheses whenever a unit is used. Thresholds are strict, so exactly 1000 bytes stays
		/// as "1,000  bytes". 1,500,000 becomes "1.50  MB  ( 1,500,000  bytes )", with two spaces
		/// before each unit.
		/// </summary>
		public static string GetFileSizeString(long numBytes)
        {
            NumberFormatInfo numFormatInfo = (new CultureInfo("en-US", false)).NumberFormat;
            string exactMessageString = numBytes.ToString("N0", numFormatInfo) + "  bytes";
            string msgString = exactMessageString;
            if (numBytes > 1000000000L) {
                float scaledSize = (float)numBytes / 1000000000.0f;
                msgString = scaledSize.ToString("N2", numFormatInfo) + "  GB" + "  ( " + exactMessageString + " )";
            } else if (numBytes > 1000000L) {
                float scaledSize = (float)numBytes / 1000000.0f;
                msgString = scaledSize.ToString("N2", numFormatInfo) + "  MB" + "  ( " + exactMessageString + " )";
            } else if (numBytes > 1000L) {
                float  scaledSize = (float)numBytes / 1000.0f;
                msgString = scaledSize.ToString("N2", numFormatInfo) + "  KB" + "  ( " + exactMessageString + " )";
            }
            return msgString;
        }
    }
}
