/*
 * Turns a loaded Character into a new CharacterHolder and saves it. The import merges equal
 * materials, builds one component per framed mesh, loads textures and stores the holder under a
 * name that is unique in its group. The file also holds screen-space helpers (a padded bounding
 * rectangle, a ray-against-sphere test, points moved toward the viewer) and the instance side of
 * CharacterHolder. A holder counts as an instance whenever instanceSourceCharacterHolder is set;
 * its name, ID, matrix, scale, counts and sizes then come from instance fields or from the source
 * holder. component_instanceComponent_table maps each source component to this holder's copy, and
 * UpdateInstanceContents keeps that map in step with the source.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign {
	public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Compares the texture name of mtr with sm.fileNameOnObject, then the diffuse, ambient,
        /// emissive and specular colors and the power, using exact equality and returning false at
        /// the first difference. fileNameOnObject is the name the importer may have changed to keep
        /// names distinct, so two materials match only when that stored name equals the raw texture
        /// name.
        /// </summary>
        public static bool IsMaterialTheSame(ExtendedMaterial mtr, SkinMaterial sm)
        {
            if (mtr.TextureFileName != sm.fileNameOnObject)
            {
                return false;
            }
            if (mtr.MaterialD3D.Diffuse != sm.material.Diffuse)
            {
                return false;
            }
            if (mtr.MaterialD3D.Ambient != sm.material.Ambient)
            {
                return false;
            }
            if (mtr.MaterialD3D.Emissive != sm.material.Emissive)
            {
                return false;
            }
            if (mtr.MaterialD3D.Specular != sm.material.Specular)
            {
                return false;
            }
            if (mtr.MaterialD3D.Power != sm.material.Power)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Converts the character, collects distinct materials, builds components, computes profile
        /// data, loads textures, registers the materials, picks a unique character name among the
        /// rows of the same studio, project and group, and saves. Any exception, including the one
        /// thrown when no component survives, ends in the catch: the user sees "Action failed" and
        /// the method returns null. Steps already done before the failure, such as the in-place
        /// conversion and the AddMaterial calls, are not undone here.
        /// </summary>
        public static CharacterHolder ImportCharacterHolderFromCharacter(ModelDesigner modelDesigner, string studioName, string projectName, string groupName, string characterName, Character character, Bitmap objectBitmap)
        {
            try
            {
                CharacterHolder newCH;
                    // The conversion changes the passed character in place and runs before any
                    // mesh data are read, so every material and component below sees the
                    // left-handed form.
                    if (character.HasRightHandedMatrix)
                    {
                        Character.ConvertToLeftHandedMatrix(character);
                    }
                    newCH = new CharacterHolder(modelDesigner);
                    newCH.character = character;
                    // Holds one SkinMaterial for each distinct material across all frames. The
                    // order in which materials are found is the order in which they are later
                    // passed to AddMaterial.
                    ArrayList skinMaterials_Local = new ArrayList();
                    foreach (FrameDerived frameDerived in character.allFrames)
                    {
                        if (frameDerived.MeshContainer != null)
                        {
                            // Follows the nextMeshContainer chain so that every container on a
                            // frame adds its materials, not just the first one.
                            for (MeshContainerDerived mcd = (MeshContainerDerived)frameDerived.MeshContainer; mcd != null; mcd = mcd.nextMeshContainer)
                            {
                                if (mcd.MeshData.Mesh != null)
                                {
                                    ExtendedMaterial[] mtrs = mcd.GetMaterials();
                                    for (int i = 0; i < mtrs.Length; i++)
                                    {
                                        // Linear search against the materials found so far, so the
                                        // cost grows with the square of the number of distinct
                                        // materials.
                                        bool contains = false;
                                        foreach (SkinMaterial sm in skinMaterials_Local)
                                        {
                                            if (IsMaterialTheSame(mtrs[i], sm))
                                            {
                                                contains = true;
                                                break;
                                            }
                                         }
                                        if (!contains)
                                        {
                                            string skinMaterialName = mtrs[i].TextureFileName;
                                            // A material with no texture gets the default name
                                            // "Mtrl_01"; GetUniqueName below keeps later
                                            // untextured materials from reusing an earlier name.
                                            if (skinMaterialName == null || skinMaterialName == string.Empty)
                                            {
                                                skinMaterialName = "Mtrl_01";
                                            }
                                            else
                                            {
                                                string fileBody;
                                                string fileExtension;
                                                // A textured material is named after the body part
                                                // of its texture file name, as returned by
                                                // GetFileBodyAndFileExtensionFromFileName.
                                                AnimationStorer.GetFileBodyAndFileExtensionFromFileName(skinMaterialName, out fileBody, out fileExtension);
                                                skinMaterialName = fileBody;
                                            }
                                            // Names are made unique only against the materials of
                                            // this import, not against the material library.
                                            ArrayList names = new ArrayList();
                                            foreach (SkinMaterial sm in skinMaterials_Local)
                                            {
                                                names.Add(sm.name);
                                            }
                                            skinMaterialName = My3DUtil.GetUniqueName(names, skinMaterialName);
                                            SkinMaterial skinMaterial = new SkinMaterial(skinMaterialName);
                                            // Ties the material to the source character and mesh
                                            // IDs. The raw texture name goes into
                                            // fileNameOnSource, which is the key the texture pass
                                            // below matches against the stored texture list.
                                            skinMaterial.characterID = character.characterID;
                                            skinMaterial.meshID = character.meshID;
                                            skinMaterial.material = mtrs[i].MaterialD3D;
                                            skinMaterial.fileNameOnSource = mtrs[i].TextureFileName;
                                            // Only textured materials get file names.
                                            // fileNameOnObject is made distinct among the
                                            // fileNameOnObject values of this import, and
                                            // fileNameOnMachine starts as the raw texture name
                                            // until the texture pass swaps in a temporary file
                                            // path.
                                            if (mtrs[i].TextureFileName != null && mtrs[i].TextureFileName != string.Empty)
                                            {
                                                string innerTextureFileName = mtrs[i].TextureFileName;
                                                ArrayList v1 = new ArrayList();
                                                foreach (SkinMaterial innerskinMaterial in skinMaterials_Local)
                                                {
                                                    v1.Add(innerskinMaterial.fileNameOnObject);
                                                }
                                                innerTextureFileName = AnimationStorer.GetUniqueFileName(innerTextureFileName, v1, null);
                                                skinMaterial.fileNameOnObject = innerTextureFileName;
                                                    skinMaterial.fileNameOnMachine = mtrs[i].TextureFileName;
                                            }
                                            skinMaterials_Local.Add(skinMaterial);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Second pass: one component per frame that has a mesh container. The full
                    // material list is passed so the component can refer to the shared
                    // SkinMaterial objects; a null result is skipped.
                    foreach (FrameDerived frameDerived in character.allFrames)
                    {
                        if (frameDerived.MeshContainer != null)
                        {
                            Component component = Component.CreateComponentFromMeshContainer((MeshContainerDerived)frameDerived.MeshContainer, skinMaterials_Local, character.frameRoot, frameDerived);
                            if (component != null)
                            {
                                bool success = false;
                                // Links the component to its holder and frame before any mesh
                                // work. The normals read before UpdateMesh are applied again after
                                // it, so normal edits survive the mesh rebuild.
                                try
                                {
                                    component.characterHolder = newCH;
                                    component.frame = frameDerived;
                                    component.normalsModified = true;
                                    Component.SynclonizeCustomNormalInfo(component);
                                    ArrayList normalMods = component.RetrieveNormals();
                                    component.UpdateMesh();
                                    component.ApplyNormals(normalMods);
                                    success = true;
                                }
                                catch (NumVerticesOutOfRangeException)
                                {
                                    modelDesigner.graphicWindow.myMessageBox.Show("One mesh is too big and has been removed from the object", "Importing Object", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                catch (NumFacesOutOfRangeException)
                                {
                                    modelDesigner.graphicWindow.myMessageBox.Show("One mesh is too big and has been removed from the object", "Importing Object", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                if (success)
                                {
                                    newCH.components.Add(component);
                                    // Only unnamed components get a name: "Component_" plus the
                                    // frame name, or "Component_01" when the frame has none, made
                                    // unique against the other components of this holder. For
                                    // example, a frame named Arm gives Component_Arm.
                                    if (component.Name == null || component.Name.Trim() == string.Empty)
                                    {//give component a name
                                        ArrayList allNames = new ArrayList();
                                        foreach (Component component_XXX in newCH.components)
                                        {
                                            if (component_XXX != component)
                                            {
                                                allNames.Add(component_XXX.Name);
                                            }
                                        }
                                        string componentName = "Component_01";
                                        if (frameDerived.Name != null && frameDerived.Name.Trim() != string.Empty)
                                        {
                                            componentName = "Component_" + frameDerived.Name;
                                        }
                                        component.Name = My3DUtil.GetUniqueName(allNames, componentName);
                                    }
                                }
                            }
                        }
                    }
                    // These run once, after all components are in place, so the profile data and
                    // offset matrices cover every component that was kept.
                    newCH.ComputeProfileData();
                    newCH.UpdateSkinFrameOffSetMatrices();

                    //load all textures for skin materials
                    ArrayList allTextureFilesOnSource = null;
                    ArrayList texturesFromSource = null;
                    ArrayList alphaStates = null;
                    // A characterID other than -1 marks a character that comes from storage. Its
                    // texture names, texture bytes and alpha states are fetched as three lists
                    // that share the same indexes; the X-file bytes are not needed and are
                    // dropped.
                    if (character.characterID != -1)
                    {
                        byte[] fileBytes;
                        AnimationStorer.CharacterSourceClerk.GetXFileBytes(character.characterID, character.meshID, out fileBytes, out allTextureFilesOnSource, out texturesFromSource, out alphaStates);
                        fileBytes = null;
                    }
                    foreach (SkinMaterial skinMaterial in skinMaterials_Local)
                    {
                        if (character.characterID != -1)
                        {
                            // The first stored texture whose name equals fileNameOnSource supplies
                            // the alpha state, and its bytes are written to a temporary file whose
                            // path becomes fileNameOnMachine. With no match, the material keeps
                            // the values set earlier.
                            for (int ix = 0; ix < allTextureFilesOnSource.Count; ix++)
                            {
                                if (skinMaterial.fileNameOnSource == (string)allTextureFilesOnSource[ix])
                                {
                                    skinMaterial.alphaState = (bool)alphaStates[ix];
                                    skinMaterial.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile((byte[])texturesFromSource[ix]);
                                    break;
                                }
                            }
                        }
                        else if (character.bodyMeshPath != null && skinMaterial.fileNameOnMachine != null && skinMaterial.fileNameOnMachine != string.Empty)
                        {
                            byte[] buffer = null;
                            Bitmap bm = null;
                            bool hasAlpha = false;
                            bool usedDefault = false;
                            float aspectRatio = 0f;
                            // Only a successful fetch changes the material; on failure, alphaState
                            // and fileNameOnMachine keep their earlier values.
                            if (ImageFileFetcher.Fetch(character.bodyMeshPath + skinMaterial.fileNameOnMachine, character.device, 32, 32, Color.Black, out buffer, out bm, out hasAlpha, out usedDefault, out aspectRatio))
                            {
                                skinMaterial.alphaState = hasAlpha;
                                skinMaterial.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile(buffer);
                            }
                        }
                    }
                    // Materials are registered only after their paths and alpha states are final.
                    // AddMaterial sends each one to the holder's own list or to the library,
                    // depending on useSelfMaterials.
                    foreach(SkinMaterial skinMat in skinMaterials_Local)
                    {
                        newCH.AddMaterial(skinMat);
                    }

                ArrayList allNamesX = new ArrayList();
                DataSet characterListDataSet = AnimationStorer.GetCharacterListDataSet();
                // Only rows whose studio, project and group all match exactly count as taken
                // names, so the same character name can exist in other groups.
                foreach (DataRow row in characterListDataSet.Tables["CharacterTable"].Rows)
                {
                    if ((string)row["StudioName"] == studioName && (string)row["ProjectName"] == projectName && (string)row["GroupName"] == groupName)
                    {
                        allNamesX.Add((string)row["Name"]);
                    }
                }
                characterName = My3DUtil.GetUniqueName(allNamesX, characterName);
                string info = "MeshModel";
                if (character.characterID != -1)
                {
                    // A character from storage uses its stored thumbnail instead of the
                    // objectBitmap that was passed in.
                    objectBitmap = AnimationStorer.GetCharacterThumbneilImage(character.characterID, character.meshID);
                }
                // When no component was kept (every mesh was too big, or no frame had a mesh), the
                // throw lands in the catch below and the method returns null without saving.
                if (newCH.components.Count == 0)
                {
                    throw new Exception();
                }
                // Its parts took their texture coordinates from the Direct3D mesh as they are.
                SaveAsNewMeshModel(characterListDataSet, newCH, objectBitmap, studioName, projectName, groupName, characterName, info, -1, false);
                // Frame symmetry info is updated only after the save succeeds.
                AnimationStorer.UpdateCharacterFrameSymmetryInfo(character);
                return newCH;
            }
            catch(Exception e)
            {
                // In debug mode the full exception text is shown first, then the same "Action
                // failed" message that users see.
                if(AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
                modelDesigner.graphicWindow.myMessageBox.Show("Action failed", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }

        /// <summary>
        /// Returns two points moved from v toward the eye, with v2 twice as far as v1; both stay at
        /// v unless a case below applies. In orthographic view the step is (far - near) / 40000
        /// along the view direction: near 1 and far 40001 give a step of 1, so v1 = v - dir and v2
        /// = v - 2dir.
        /// </summary>
        private static void AdvancePointInView(CharacterHolder characterHolder, Vector3 v, out Vector3 v1, out Vector3 v2)
        {
            Vector3 viewerTarget = characterHolder.modelDesigner.graphicWindow.vEyeLookAtPt - characterHolder.modelDesigner.graphicWindow.vEyePt;
            viewerTarget.Normalize();
            v1 = v;
            v2 = v;
            if (characterHolder.modelDesigner.graphicWindow.orthographicView)//orthographic view mode
            {
                float a = (characterHolder.modelDesigner.graphicWindow.farViewPlanePos - characterHolder.modelDesigner.graphicWindow.nearViewPlanePos) / 40000f;//idea is to move point onto z plane that is nothing in distance
                v1 = v - viewerTarget * a;
                v2 = v - 2 * viewerTarget * a;
                return;
            }
            else//perspective view mode
            {
                BaseGraphicWindow gw = characterHolder.modelDesigner.graphicWindow;
                Vector3 r = v - gw.vEyePt;
                Vector3 rn = r;
                rn.Normalize();
                // dotP is the depth of v past the near plane, measured along the view direction;
                // only points between the near and far planes are moved.
                float dotP = Vector3.Dot(viewerTarget, r) - gw.nearViewPlanePos;
                float range = gw.farViewPlanePos - gw.nearViewPlanePos;
                if (dotP > 0 && dotP < range)
                {
                    // The radius grows linearly from 16 * boundingRadius / range at the near plane
                    // to boundingRadius at the far plane. For example, boundingRadius 10, range
                    // 1000 and dotP 500 give 0.16 + 9.84 * 0.5 = 5.08.
                    float rSizeMin = (16f * characterHolder.boundingRadius) / range;
                    float rSizeMax = characterHolder.boundingRadius;
                    float rSizeCurrent = rSizeMin + (rSizeMax - rSizeMin) * dotP / range;
                //distance between eyePt and the spere that has rSizeCurrent as radius
                float cosVal = Vector3.Dot(rn, viewerTarget);
                // The step along the eye ray is radius / cos, so a point seen straight on (cos 1)
                // with radius 5.08 moves 5.08 and 10.16 back along the ray. Points with cos <= 0
                // stay at v.
                if (cosVal > 0)
                {
                    float tangentPtDistance = rSizeCurrent / cosVal;
                    v1 = v - tangentPtDistance * rn;
                    v2 = v - 2 * tangentPtDistance * rn;
                }
                }
            }
        }

        /// <summary>
        /// Uses only X and Y; Z is ignored, and NaN or infinite coordinates count as 0. The box is
        /// then padded by 4 on each side: points (10,20) and (30,5) give origin (6,1) and size 28
        /// by 23.
        /// </summary>
        public static System.Drawing.RectangleF GetObjectScreenBoundingRect(Vector3[] points)
        {
            float minX = int.MaxValue;
            float maxX = int.MinValue;
            float minY = int.MaxValue;
            float maxY = int.MinValue;
            foreach(Vector3 pt in points)
            {
                float x = pt.X;
                float y = pt.Y;
                if(float.IsInfinity(x) || float.IsNaN(x))
                {
                    x = 0;
                }
                if(float.IsInfinity(y) || float.IsNaN(y))
                {
                    y = 0;
                }
                float x1 = x;
                float y1 = y;
                if (minX > x1)
                {
                    minX = x1;
                }
                if (maxX < x1)
                {
                    maxX = x1;
                }
                if (minY > y1)
                {
                    minY = y1;
                }
                if (maxY < y1)
                {
                    maxY = y1;
                }
            }
            minX -= 4;
            maxX += 4;
            minY -= 4;
            maxY += 4;
            return new RectangleF(new PointF(minX, minY), new SizeF(maxX - minX, maxY - minY));
        }

		/// <summary>
		/// Works in object space: the ray is moved by the inverse of objectMatrix, and the
		/// direction is normalized again because a scaling matrix changes its length. The sphere is
		/// centered on the average of the points, and its radius is the distance from the first
		/// point to that center plus 100 * snapRange. At least one point is needed, and
		/// objectMatrix must be invertible.
		/// </summary>
		public static bool RayRunsThroughBoundingSphere(Vector3 rayPt, Vector3 rayDir, Vector3[] boundingBoxPts, Matrix objectMatrix, float snapRange)
        {
            rayPt = Vector3.TransformCoordinate(rayPt, Matrix.Invert(objectMatrix));
            rayDir = Vector3.TransformNormal(rayDir, Matrix.Invert(objectMatrix));
            rayDir = My3DUtil.NormalizeVector3(rayDir);
            Vector3 center = Vector3.Zero;
            foreach(Vector3 pt in boundingBoxPts)
            {
                center += pt;
            }
            center *= (1.0f / boundingBoxPts.Length);
            float radius = (boundingBoxPts[0] - center).Length() + 100 * snapRange;
            Vector3 toCenter = center - rayPt;
            // A ray that starts inside the sphere always counts as a hit.
            if(toCenter.Length() < radius)
            {
                return true;
            }
            // The direction is turned to face the center, so the test treats the ray as a line
            // running both ways.
            if(Vector3.Dot(toCenter, rayDir) < 0)
            {
                rayDir = -rayDir;
            }
            float angle = My3DUtil.GetAngleBetweenTwoVectors(toCenter, rayDir);
            // The distance from the center to the line is |toCenter| * sin(angle). With the center
            // 10 away at 30 degrees, that distance is 5, so a radius of 6 gives true.
            if(toCenter.Length() * (float)Math.Sin((double)angle) > radius)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Both flags start true and each point clears one of them, so an empty array leaves both
        /// true. A point counts as in view when, after moving it by matrix, it lies on or past the
        /// near plane of the selected present target along the view direction. The rectangle comes
        /// from boundingPointsSCR, which the caller must supply already projected and matching
        /// boundingPoints.
        /// </summary>
        public static void GetScrBoundingRectInfo(AbstractGraphicWindow graphicWindow, Matrix matrix, Vector3[] boundingPoints, Vector3[] boundingPointsSCR, out System.Drawing.RectangleF boundingRect, out bool allBoundingPointsInView, out bool allBoundingPointsNotInView)
        {
            allBoundingPointsInView = true;
            allBoundingPointsNotInView = true;
            AbstractGraphicWindow.PresentTarget presentTarget = graphicWindow.selectedPresentTarget;

            Vector3 viewerTarget = presentTarget.vEyeLookAtPt - presentTarget.vEyePt;
            viewerTarget.Normalize();
            Vector3 nearestPt = presentTarget.vEyePt + presentTarget.nearViewPlanePos * viewerTarget;
            foreach (Vector3 pt in boundingPoints)
            {
                if (Vector3.Dot(Vector3.TransformCoordinate(pt, matrix) - nearestPt, viewerTarget) < 0)
                {
                    allBoundingPointsInView = false;
                }
                else
                {
                    allBoundingPointsNotInView = false;
                }
            }

            boundingRect = CharacterHolder.GetObjectScreenBoundingRect(boundingPointsSCR);
        }

        #region CharacterHolder override methods/properties
		public override bool modified 
		{
			get{return modifiedInternal;}
			// Setting true also marks the whole scene modified; setting false clears only this
			// holder's flag.
			set{modifiedInternal = value; if(value){modelDesigner.SceneModified = value;}}
		}
		public override string name 
		{
			get
			{
				// Instances read and write their own instanceName and leave the base name alone.
				if(isInstance){return instanceName;}
				return base.name;
			}
			set
			{
				if(isInstance){instanceName = value; return;}
				base.name = value;
			}
		}
		public override int characterID 
		{
			get
			{
				// Instances always report -1, the value the import above treats as "not from
				// storage", and ignore any assignment.
				if(isInstance){return -1;}
				return base.characterID;
			}
			set
			{
				if(!isInstance){base.characterID = value;}
			}
		}

		ArrayList skinMaterials 
		{
			// Returns the list held by the material library control, so every holder that does not
			// use its own materials reads the same list.
			get{return modelDesigner.materialLibraryControl.skinMaterials;}
		}

		public override System.Collections.ArrayList GetMaterialList()
		{
			// With useSelfMaterials the holder's own list is used; otherwise the library list is
			// returned whole, including materials no component uses.
			if(useSelfMaterials){return base.GetMaterialList();}
			return this.skinMaterials;
		}
        public override System.Collections.ArrayList GetUsedMaterialList()
        {
            // Collects the materials that components actually use, in component order, with each
            // material listed once as judged by ArrayList.Contains.
            if (useSelfMaterials)
            {
                return base.GetUsedMaterialList();
            }
            ArrayList result = new ArrayList();
            foreach(Component component in components)
            {
                foreach(SkinMaterial sm in component.skinMaterialsUsed)
                {
                    if(!result.Contains(sm))
                    {
                        result.Add(sm);
                    }
                }
            }
            return result;
        }
        public override void ClearMaterialList()
		{
			// Without self materials this does nothing, so the shared library is never cleared
			// from here.
			if(useSelfMaterials){base.ClearMaterialList();}

		}
		public override void AddMaterial(SkinMaterial sm)
		{
			// Adds go to the holder's own list or to the material library control, following the
			// same useSelfMaterials switch as GetMaterialList.
			if(useSelfMaterials){base.AddMaterial(sm); return;}
            modelDesigner.materialLibraryControl.AddMaterial(sm);
		}
		public override void RemoveMaterial(SkinMaterial sm)
		{
			// Removes follow the same switch, so with shared materials this changes the library
			// that other holders also read.
			if(useSelfMaterials){base.RemoveMaterial(sm); return;}
            modelDesigner.materialLibraryControl.RemoveMaterial(sm);
        }
        #endregion

        public bool IsLatticeObject
        {
            // True only for a holder with exactly one component that is itself a lattice object.
            get { return components.Count == 1 && ((Component)components[0]).IsLatticeObject; }
        }
        public bool IsCameraObject
        {
            get { return character != null && character is CameraCharacter; }
        }
        public bool isInstance
        {
            get
            {
                // Being an instance depends only on this reference, which BuildInstanceContents
                // and ReplaceInstanceSource set.
                return instanceSourceCharacterHolder != null;
            }
        }
        public Matrix instanceBaseMatrix
        {
            get
            {
                return instanceBaseMatrixInternal;
            }
            set
            {
                instanceBaseMatrixInternal = value;
            }
        }
        public float instanceScale
        {
            get
            {
                // Reads the mean of the three axis scales: (1, 2, 3) reads as 2. Setting gives a
                // uniform scale, and any value that is NaN, infinite or outside the open range (0,
                // 1000) resets all axes to 1.
                return (vInstanceScale.X + vInstanceScale.Y + vInstanceScale.Z) / 3;
            }
            set
            {
                if (float.IsNaN(value) || float.IsInfinity(value) || !(value > 0 && value < 1000))
                {
                    vInstanceScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    vInstanceScale = new Vector3(value, value, value);
                }
            }
        }
        public Vector3 vInstanceScale
        {
            get
            {
                // Each axis is capped at 1000 on read while the stored value stays as set: a
                // stored (1500, 2, 0.5) reads as (1000, 2, 0.5). This path sets no lower bound.
                return new Vector3((float)Math.Min(1000, vInstanceScaleInternal.X), (float)Math.Min(1000, vInstanceScaleInternal.Y), (float)Math.Min(1000, vInstanceScaleInternal.Z));
            }
            set
            {
                vInstanceScaleInternal = value;
            }
        }
        public bool PolygonOrderReversed//used to fix up normals when instancing is reflected
        {
            get
            {
                // A set refPolygonOrderReversed overrides everything else. Otherwise a mirror
                // always reverses the order, and flips reverse it only when an odd number are set:
                // flipX alone gives true, flipX and flipY give false.
                if (refPolygonOrderReversed != null)
                {
                    return refPolygonOrderReversed.b;
                }
                bool result = false;
                if (mirrorPlaneNormal != null)
                {
                    result = true;
                }
                else
                {
                    if (instanceFlipX)
                    {
                        result = !result;
                    }
                    if (instanceFlipY)
                    {
                        result = !result;
                    }
                    if (instanceFlipZ)
                    {
                        result = !result;
                    }
                }
                return result;
            }
        }
        public bool PolygonOrderReversed_MatrixBase
        {
            get
            {
                if (isInstance)
                {
                    Matrix m = InstanceTransformMatrix;
                    Vector3 xAxis = new Vector3(m.M11, m.M12, m.M13);
                    Vector3 yAxis = new Vector3(m.M21, m.M22, m.M23);
                    Vector3 zAxis = new Vector3(m.M31, m.M32, m.M33);
                    // Reads the axis rows of the full instance transform; a negative triple
                    // product means the handedness is flipped. For example, negating one axis of
                    // the identity gives -1. Non-instances always return false.
                    return (Vector3.Dot(zAxis, Vector3.Cross(xAxis, yAxis)) < 0);
                }
                return false;
            }
        }
        public bool CanExportAsInstance
        {
            get
            {
                // Export as an instance is refused whenever any reflection is involved, whether it
                // comes from a reversed order, a flip or a mirror plane.
                if (PolygonOrderReversed)
                {
                    return false;
                }
                if (instanceFlipX || instanceFlipY || instanceFlipZ)
                {
                    return false;
                }
                if (mirrorPlaneNormal != null)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Works backward from a wanted transform mN to the base matrix that
        /// InstanceTransformMatrixWithoutScale composes.
        /// </summary>
        public void SetInstanceBaseMatrixFromTransformMatrix(Matrix mN)
        {
            Matrix mO = instanceBaseMatrix;
            if (mirrorPlaneNormal != null)//mirrored
            {
                Matrix mX = InstanceTransformMatrixWithoutScale;
                Vector3 vX = new Vector3(mX.M11, mX.M12, mX.M13);
                Vector3 vY = new Vector3(mX.M21, mX.M22, mX.M23);
                Vector3 vZ = new Vector3(mX.M31, mX.M32, mX.M33);
                Vector3 vXN = new Vector3(mN.M11, mN.M12, mN.M13);
                Vector3 vYN = new Vector3(mN.M21, mN.M22, mN.M23);
                Vector3 vZN = new Vector3(mN.M31, mN.M32, mN.M33);
                float dotO = Vector3.Dot(Vector3.Cross(vX, vY), vZ);
                float dotN = Vector3.Dot(Vector3.Cross(vXN, vYN), vZN);
                // A negative product means mN and the current mirrored transform differ in
                // handedness, so the Z row of mN is negated to match.
                if (dotO * dotN < 0)
                {
                    mN.M31 = -mN.M31;
                    mN.M32 = -mN.M32;
                    mN.M33 = -mN.M33;
                }

                Matrix mX1;
                if (mirrorSourceMatrix != null)
                {
                    Matrix mX2 = Matrix.Reflection(new Plane(mirrorPlanePos, mirrorPlaneNormal.v));
                    mX1 = mirrorSourceMatrix.matrix * mX2;
                }
                else
                {
                    mX1 = Matrix.Reflection(new Plane(mirrorPlanePos, mirrorPlaneNormal.v));
                }
                // The inverse of the mirror part times mN gives a base mO with mX1 * mO = mN,
                // which matches how the getter composes the mirrored transform.
                mO = Matrix.Invert(mX1) * mN;
            }
            else//not mirrored
            {
                Vector3 vX = new Vector3(mN.M11, mN.M12, mN.M13);
                Vector3 vY = new Vector3(mN.M21, mN.M22, mN.M23);
                Vector3 vZ = new Vector3(mN.M31, mN.M32, mN.M33);
                // On this branch the Z row is negated whenever the triple product is negative, so
                // the stored base always keeps a non-negative triple product.
                if (Vector3.Dot(Vector3.Cross(vX, vY), vZ) < 0)
                {
                    mN.M31 = -mN.M31;
                    mN.M32 = -mN.M32;
                    mN.M33 = -mN.M33;
                }
                mO = mN;
            }
            instanceBaseMatrix = mO;
        }

        public Matrix InstanceTransformMatrixWithoutScale_LeftHandedEnsured
        {
            get
            {
                Matrix mM0 = InstanceTransformMatrixWithoutScale;
                Vector3 v0X = new Vector3(mM0.M11, mM0.M12, mM0.M13);
                Vector3 v0Y = new Vector3(mM0.M21, mM0.M22, mM0.M23);
                Vector3 v0Z = new Vector3(mM0.M31, mM0.M32, mM0.M33);
                // Returns the unscaled transform with its Z row negated when the triple product is
                // negative; a zero product is left as it is.
                if (Vector3.Dot(Vector3.Cross(v0X, v0Y), v0Z) < 0)
                {
                    mM0.M31 = -mM0.M31;
                    mM0.M32 = -mM0.M32;
                    mM0.M33 = -mM0.M33;
                }
                return mM0;
            }
        }
        public Matrix InstanceTransformMatrix
        {
            get
            {
                // The scale matrix is on the left, so with row vectors the scale is applied before
                // the mirror or flips and the base matrix.
                return (Matrix.Scaling(vInstanceScale.X, vInstanceScale.Y, vInstanceScale.Z) * InstanceTransformMatrixWithoutScale);
            }
        }
        public Matrix InstanceTransformMatrixWithoutScale
        {
            get
            {
                Matrix mX;
                // When mirrored, the flip flags are not used. The result is
                // mirrorSourceMatrix.matrix times the reflection times the base, or just the
                // reflection times the base when there is no source matrix.
                if (mirrorPlaneNormal != null)//mirrored
                {
                    if (mirrorSourceMatrix != null)
                    {
                        mX = Matrix.Reflection(new Plane(mirrorPlanePos, mirrorPlaneNormal.v));
                        return mirrorSourceMatrix.matrix * mX * instanceBaseMatrix;
                    }
                    else
                    {
                        return (Matrix.Reflection(new Plane(mirrorPlanePos, mirrorPlaneNormal.v)) * instanceBaseMatrix);
                    }
                }
                else
                {
                    // Each set flip negates one axis row of a copy of the base; flipX on the
                    // identity gives M11 = -1. The stored base itself is not changed.
                    Matrix internalMatrix = instanceBaseMatrix;
                    //flip
                    if (instanceFlipX)
                    {
                        internalMatrix.M11 = -internalMatrix.M11;
                        internalMatrix.M12 = -internalMatrix.M12;
                        internalMatrix.M13 = -internalMatrix.M13;
                    }
                    if (instanceFlipY)
                    {
                        internalMatrix.M21 = -internalMatrix.M21;
                        internalMatrix.M22 = -internalMatrix.M22;
                        internalMatrix.M23 = -internalMatrix.M23;
                    }
                    if (instanceFlipZ)
                    {
                        internalMatrix.M31 = -internalMatrix.M31;
                        internalMatrix.M32 = -internalMatrix.M32;
                        internalMatrix.M33 = -internalMatrix.M33;
                    }
                    return internalMatrix;
                }
            }
        }
        public Vector3 Position
        {
            get
            {
                if (isInstance)
                {
                    // For instances the position is the translation row of the base matrix. The
                    // setter writes instanceBaseMatrixInternal directly and leaves the rotation
                    // rows untouched.
                    return new Vector3(instanceBaseMatrix.M41, instanceBaseMatrix.M42, instanceBaseMatrix.M43);
                }
                if(character != null)
                {
                    return character.Position;
                }
                return Vector3.Zero;
            }
            set
            {
                if (isInstance)
                {
                    instanceBaseMatrixInternal.M41 = value.X;
                    instanceBaseMatrixInternal.M42 = value.Y;
                    instanceBaseMatrixInternal.M43 = value.Z;
                    return;
                }
                // For a non-instance, the setter needs a non-null character, even though the
                // getter returns zero when there is none.
                character.Position = value;
            }
        }
        public Matrix ObjectMatrix
        {
            get
            {
                if (isInstance)
                {
                    return instanceBaseMatrix;
                }
                if (character != null)
                {
                    return character.baseMatrixInternal;
                }
                return Matrix.Identity;
            }
            set
            {
                // The new matrix takes the handedness of the current ObjectMatrix: when the
                // triple-product signs differ, its Z row is negated, and then it is passed through
                // NormalizeMatrix. With neither an instance source nor a character, the value is
                // dropped.
                Vector3 v0X = new Vector3(ObjectMatrix.M11, ObjectMatrix.M12, ObjectMatrix.M13);
                Vector3 v0Y = new Vector3(ObjectMatrix.M21, ObjectMatrix.M22, ObjectMatrix.M23);
                Vector3 v0Z = new Vector3(ObjectMatrix.M31, ObjectMatrix.M32, ObjectMatrix.M33);
                Matrix mV = value;
                Vector3 vVX = new Vector3(mV.M11, mV.M12, mV.M13);
                Vector3 vVY = new Vector3(mV.M21, mV.M22, mV.M23);
                Vector3 vVZ = new Vector3(mV.M31, mV.M32, mV.M33);

                float dot0 = Vector3.Dot(v0Z, Vector3.Cross(v0X, v0Y));
                float dotV = Vector3.Dot(vVZ, Vector3.Cross(vVX, vVY));
                if (dot0 * dotV < 0)
                {
                    mV.M31 = -mV.M31;
                    mV.M32 = -mV.M32;
                    mV.M33 = -mV.M33;
                }
                mV = My3DUtil.NormalizeMatrix(mV);
                if (isInstance)
                {
                    instanceBaseMatrix = mV;
                }
                else if (character != null)
                {

                    character.baseMatrixInternal = mV;
                }
            }
        }
        public void CorrectBaseMatrix()
        {
            if (isInstance)
            {
                // Only the translation is checked. A component that is NaN, infinite or larger in
                // magnitude than 3.402823E+27 is reset to 0, and the rotation rows are left alone.
                // Non-instances pass the call on to their character.
                if (float.IsNaN(instanceBaseMatrix.M41) || float.IsInfinity(instanceBaseMatrix.M41) || Math.Abs(instanceBaseMatrix.M41) > 3.402823E+27)
                {
                    instanceBaseMatrixInternal.M41 = 0f;
                }
                if (float.IsNaN(instanceBaseMatrix.M42) || float.IsInfinity(instanceBaseMatrix.M42) || Math.Abs(instanceBaseMatrix.M42) > 3.402823E+27)
                {
                    instanceBaseMatrixInternal.M42 = 0f;
                }
                if (float.IsNaN(instanceBaseMatrix.M43) || float.IsInfinity(instanceBaseMatrix.M43) || Math.Abs(instanceBaseMatrix.M43) > 3.402823E+27)
                {
                    instanceBaseMatrixInternal.M43 = 0f;
                }
                return;
            }
            if (character != null)
            {
                character.CorrectBaseMatrix();
            }
        }
        public bool isEditableMeshObject
        {
            get
            {
                // Instances and camera objects are never editable, even when isMeshObject is set.
                return isMeshObject && !isInstance && !IsCameraObject;
            }
        }

        //used when object belongs to an instance
        public void BuildInstanceContents(CharacterHolder instanceSourceCharacterHolder, bool isDummy)
        {
            // A dummy gets no table, so UpdateInstanceContents returns at once and the holder gets
            // no component copies.
            this.instanceSourceCharacterHolder = instanceSourceCharacterHolder;
            isMeshObject = true;
            if (!isDummy)
            {
                component_instanceComponent_table = new Hashtable();
                UpdateInstanceContents();
            }
        }

        public void ReplaceInstanceSource(CharacterHolder instanceSourceCharacterHolder)
        {
            // Every existing copy is dropped and rebuilt from the new source, and the screen
            // rectangle is marked for recomputing.
            updatePolyScrRectRequired = true;
            this.instanceSourceCharacterHolder = instanceSourceCharacterHolder;
            components.Clear();
            component_instanceComponent_table = new Hashtable();
            UpdateInstanceContents();
        }

        public void UpdateInstanceContents()
        {
            // A null table, as left by a dummy instance, makes this a no-op.
            if (component_instanceComponent_table == null)
            {
                return;
            }

            // Keys are gathered first and removed in a second loop, because a Hashtable cannot be
            // changed while its keys are being enumerated.
            ArrayList remove = new ArrayList();
            foreach (Component component in component_instanceComponent_table.Keys)
            {
                if (!instanceSourceCharacterHolder.components.Contains(component))
                {
                    remove.Add(component);
                }
            }
            foreach (Component sourceComponent_XXX in remove)
            {
                components.Remove(component_instanceComponent_table[sourceComponent_XXX]);
                component_instanceComponent_table.Remove(sourceComponent_XXX);
            }

            // Copies that already exist are kept with their state. Only source components without
            // a copy get a new one, which is appended to the end, so the order of components can
            // differ from the source holder.
            foreach (Component component in instanceSourceCharacterHolder.components)
            {
                if (!component_instanceComponent_table.Contains(component))
                {
                    Component component_XXX = new Component();
                    component_XXX.characterHolder = this;
                    component_XXX.BuildIntanceContents(component);
                    components.Add(component_XXX);
                    component_instanceComponent_table[component] = component_XXX;
                }
            }
        }

        public void ReplaceInstanceComponent(Component oldComponent, Component newSourceComponent)
        {
            // The old copy is found by its instanceSourceComponent key and removed. The new copy
            // is appended, entered in the table under newSourceComponent, and only then built from
            // it.
            components.Remove(oldComponent);
            component_instanceComponent_table.Remove(oldComponent.instanceSourceComponent);
            Component component_XXX = new Component();
            component_XXX.characterHolder = this;
            components.Add(component_XXX);
            component_instanceComponent_table[newSourceComponent] = component_XXX;
            component_XXX.BuildIntanceContents(newSourceComponent);
        }

        public Line curveLine
        {
            get
            {
                // Returns the shared line_WD1 of the graphic window, not a line owned by this
                // holder.
                return modelDesigner.graphicWindow.line_WD1;
            }
        }
        bool CanrenderBoundingBox
        {
            get
            {
                // A bounding box is drawn only when the holder is not hidden and the window's
                // showBoundingBox setting is on.
                if (!hidden_XXX && modelDesigner.graphicWindow.showBoundingBox)
                {
                    return true;
                }
                return false;
            }
        }

        public bool ShowSubdCage
        {
            get
            {
                return showSubdCage;
            }
            set
            {
                // Every assignment sets selectionChanged, even when the value does not change.
                selectionChanged = true;
                showSubdCage = value;
            }
        }

        public override float MaxBoundingBoxSizeExternal
        {
            get
            {
                if (isInstance)
                {
                    // An instance uses its largest axis scale times the source size: a scale of
                    // (2, 1, 3) with a source size of 10 gives 30.
                    return Math.Max(vInstanceScale.X, Math.Max(vInstanceScale.Y, vInstanceScale.Z)) * instanceSourceCharacterHolder.MaxBoundingBoxSizeExternal;
                }
                return base.MaxBoundingBoxSizeExternal;
            }
        }
        public override string SizeString
        {
            get
            {
                if (isInstance)
                {
                    // The source holder formats the size, using the largest axis scale of this
                    // instance.
                    return instanceSourceCharacterHolder.GetSizeString(Math.Max(vInstanceScale.X, Math.Max(vInstanceScale.Y, vInstanceScale.Z)));
                }
                return base.SizeString;
            }
        }
        public override int NumFaces
        {
            get
            {
                if (isInstance)
                {
                    // Scaling does not change the number of faces, so an instance reports the
                    // source holder's count.
                    return instanceSourceCharacterHolder.NumFaces;
                }
                return base.NumFaces;
            }
        }
        public override int NumVertices
        {
            get
            {
                if (isInstance)
                {
                    // The vertex count is likewise the source holder's count.
                    return instanceSourceCharacterHolder.NumVertices;
                }
                return base.NumVertices;
            }
        }
        public override float BoundingBoxWidthExternal
        {
            get
            {
                if (isInstance)
                {
                    // Width follows the X scale; a scale X of 2 with a source width of 5 gives 10.
                    return vInstanceScale.X * instanceSourceCharacterHolder.BoundingBoxWidthExternal;
                }
                return base.BoundingBoxWidthExternal;
            }
        }
        public override float BoundingBoxLengthExternal
        {
            get
            {
                if (isInstance)
                {
                    // Length follows the Z scale, not Y.
                    return vInstanceScale.Z * instanceSourceCharacterHolder.BoundingBoxLengthExternal;
                }
                return base.BoundingBoxLengthExternal;
            }
        }
        public override float BoundingBoxHeightExternal
        {
            get
            {
                if (isInstance)
                {
                    // Height follows the Y scale.
                    return vInstanceScale.Y * instanceSourceCharacterHolder.BoundingBoxHeightExternal;
                }
                return base.BoundingBoxHeightExternal;
            }
        }
        public bool IsVisible
        {
            get
            {
                // Visible only when none of the three hiding flags is set.
                return !hidden_XXX && !isolatedHidden && !BooleanHidden;
            }
        }
    }
}
