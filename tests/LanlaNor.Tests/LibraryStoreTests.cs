/*
 * Saves animation data into a temporary library store and reads it back, checking bone keys,
 * position keys, time marks and pin frames, how the explorer lists an action, that deleting an
 * engage action also removes its character action, and that a library mesh keeps its spline,
 * material and background image data. InTempStore points XDG_CONFIG_HOME at a fresh temp folder
 * for the length of one body, then restores the variable and deletes the folder.
 * SaveKeyAndReadBack builds a keyed light, saves and reloads its action, and is shared by three
 * tests. Every check after InTempStore returns looks only at objects already in memory.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using LanlaNor.FileManagerTwoPointThree;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// The store's folder comes from the process environment, so these tests run alone.
    /// </summary>
    [CollectionDefinition("LibraryStore", DisableParallelization = true)]
    public class LibraryStoreCollection
    {
    }

    /// <summary>
    /// Joining the LibraryStore collection keeps these tests from overlapping any other test that
    /// changes XDG_CONFIG_HOME.
    /// </summary>
    [Collection("LibraryStore")]
    public class LibraryStoreTests
    {
        /// <summary>Runs body with the library store (ApplicationFolderPathData) under a fresh temp folder.</summary>
        internal static void InTempStore(Action body)
        {
            // The "N" format gives 32 hex digits without hyphens, so each call gets its own folder
            // name.
            string root = Path.Combine(Path.GetTempPath(), "lanlanor_store_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // The old value, null when the variable was unset, is put back in finally; setting
            // null removes the variable, so an unset variable stays unset.
            string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // Anything the store writes lands under root, which finally deletes as a whole.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "cfg"));
            try
            {
                body();
            }
            finally
            {
                // Restoring comes before the delete, so the environment is back as it was even if
                // the delete throws.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Keys the light's bone and position at time 40, saves the action as the save dialog does
        /// and reads it back from the store (character data set included) as the player does.
        /// Returns the bone's key read back.
        /// </summary>
        private static FrameActionStep SaveKeyAndReadBack(Matrix keyMatrix, bool rightHanded, out BoneAction read, out DataSet dsCharacter)
        {
            // A lambda cannot use the method's out parameters, so results are caught in these
            // locals and copied out after InTempStore.
            BoneAction readAction = null;
            // The data set is made outside the temp store so it outlives it and can be returned;
            // the same 7 is the character ID the engage test reads back with
            // GetCharacterIndividualDataSet.
            DataSet ds = AnimationStorer.CreateCharacterIndividualDataSet(7);
            int pinCount = 0;
            FrameDerived bone = null;
            InTempStore(() =>
            {
                BaseGraphicWindow window = AnimationTests.NewWindow();
                LightCharacter light = AnimationTests.NewLight(window);
                int frameID = 0;
                // Fills FrameTable from the light's frame tree, with frameID advancing through
                // ref, before any action is added to the data set.
                AnimationStorer.FillFrameTable(light.frameRoot, ref frameID, -1, ds.Tables["FrameTable"], new ArrayList());
                bone = light.GetFrame("Bone_Second");
                // Bone and root are both right-handed or both not, which is the case
                // RightHandedFrameKeyReadsBackUnflipped relies on.
                bone.isRightHanded = rightHanded;
                light.frameRoot.isRightHanded = rightHanded;
                // The key's scale of 1.5 on Y is what SavedActionReadsBackItsKeys later checks in
                // vScale.
                AnimationTests.Key(light, bone, 40, keyMatrix, new Vector3(1, 1.5f, 1));
                BoneActionStep positionKey = new BoneActionStep(40);
                positionKey.parent = light.boneAction.positionAction;
                positionKey.BaseMatrixStatic = Matrix.Translation(5, 0, 0);
                // The read-back check expects this as the second of two position steps at time 40,
                // so SortTime must leave it after the step already present.
                light.boneAction.positionAction.steps.Add(positionKey);
                light.boneAction.SortTime();
                // The pin frame step count is recorded after this call and compared with the count
                // on the action read back.
                BoneAction.GeneratePinFrameInfos(light.boneAction, 0);
                light.boneAction.secondsPerTimeScaleOnRecording = 0.05f;
                // One time mark at 10; the test expects exactly this mark after the read.
                light.boneAction.timeMarks.Add(new TimeMark(10, true));
                pinCount = light.boneAction.pinFrameObject.steps.Count;

                AnimationSaveForm.AddAnimationIntoCharacterAnimationCollection(ds, light, window, BoneAction.Type.Standard,
                    0.05f, Guid.NewGuid().ToString(), "Swing", "Moves");
                // Row 0 is the action just added, as the data set held no action before.
                int actionID = (int)ds.Tables["ActionTable"].Rows[0]["ID"];
                // Reading happens inside the lambda, while XDG_CONFIG_HOME still points at the
                // temp store the save wrote to.
                readAction = AnimationStorer.CreacteBoneActionFromDataSet(null, null, light, actionID, window,
                    window.soundManager, null, false, false);
            });
            read = readAction;
            dsCharacter = ds;
            // By now the temp folder is gone, so these checks only touch the action already
            // loaded.
            Assert.Equal(pinCount, read.pinFrameObject.steps.Count);
            // The hashtable is keyed by the frame object itself, and bone is that same instance
            // taken from the light.
            FrameAction readFrameAction = (FrameAction)read.frameActionsHashtable[bone];
            Assert.Equal(2, readFrameAction.steps.Count);
            // Index 1 is the key set at time 40; the test checks its time.
            return (FrameActionStep)readFrameAction.steps[1];
        }

        /// <summary>
        /// Only seven entries are compared, each to 4 decimal places; the rest of the matrix is not
        /// checked.
        /// </summary>
        private static void AssertMatrix(Matrix expected, Matrix actual)
        {
            Assert.Equal(expected.M11, actual.M11, 4);
            Assert.Equal(expected.M13, actual.M13, 4);
            Assert.Equal(expected.M22, actual.M22, 4);
            Assert.Equal(expected.M31, actual.M31, 4);
            Assert.Equal(expected.M33, actual.M33, 4);
            Assert.Equal(expected.M41, actual.M41, 4);
            Assert.Equal(expected.M43, actual.M43, 4);
        }

        [Fact]
        public void SavedActionReadsBackItsKeys()
        {
            // Scale, then rotation, then translation, so row 4 carries (1, 2, 3) and M41 = 1, M43
            // = 3 are among the entries compared.
            Matrix keyMatrix = Matrix.Scaling(2, 1, 0.5f) * Matrix.RotationY(0.5f) * Matrix.Translation(1, 2, 3);
            BoneAction read;
            DataSet dsCharacter;
            FrameActionStep readKey = SaveKeyAndReadBack(keyMatrix, false, out read, out dsCharacter);

            Assert.Equal("Swing", read.name);
            Assert.Equal(40, readKey.timeScaleReading);
            AssertMatrix(keyMatrix, readKey.boneActionSettings.matrix);
            Assert.Equal(1.5f, readKey.boneActionSettings.vScale.Y, 4);
            Assert.Equal(2, read.positionAction.steps.Count);
            BoneActionStep readPosition = (BoneActionStep)read.positionAction.steps[1];
            Assert.Equal(40, readPosition.timeScaleReading);
            Assert.Equal(5f, readPosition.baseMatrixStatic.M41, 4);
            Assert.Equal(10f, ((TimeMark)Assert.Single(read.timeMarks)).timePosition);
        }

        [Fact]
        public void RightHandedFrameKeyReadsBackUnflipped()
        {
            // Frame and parent right-handed: the writer flips the third column and the third row,
            // the reader must undo both.
            Matrix keyMatrix = Matrix.RotationX(0.5f) * Matrix.RotationY(0.3f) * Matrix.Translation(1, 2, 3);
            BoneAction read;
            DataSet dsCharacter;
            FrameActionStep readKey = SaveKeyAndReadBack(keyMatrix, true, out read, out dsCharacter);

            AssertMatrix(keyMatrix, readKey.boneActionSettings.matrix);
        }

        [Fact]
        public void ExplorerListsSavedActionUnderItsType()
        {
            BoneAction read;
            DataSet dsCharacter;
            SaveKeyAndReadBack(Matrix.Identity, false, out read, out dsCharacter);

            TreeView tv = new TreeView();
            // The type, group and action names match those saved by SaveKeyAndReadBack, so the
            // matching node is the one expected to be left selected.
            BaseExplorerOperation.PopulateAnimationList(tv, AnimationStorer.CreateCharacterListDataSet(),
                AnimationStorer.CreatEngageActionDataSet(), dsCharacter, "Standard", "Moves", "Swing");

            // The as-cast gives null for any other node kind, which NotNull then reports.
            BaseExplorerOperation.AnimationNode node = tv.SelectedNode as BaseExplorerOperation.AnimationNode;
            Assert.NotNull(node);
            Assert.True(node.isAnimationNode && node.isStandardType);
            Assert.Equal(read.actionID, node.actionID);
        }

        /// <summary>
        /// The object library's explorer: a studio, project and group made through its own menu
        /// items, then Create object > Shape > Box stores a box object in the group.
        /// </summary>
        [Fact]
        public void ExplorerCreatesABoxObjectInANewGroup()
        {
            InTempStore(() =>
            {
                AnimationDesignForm form = Designer.Start();
                AnimationExplorer explorer = new AnimationExplorer((AnimationDesignGraphicWindow)form.graphicWindow, null);
                try
                {
                    explorer.Show();
                    foreach (string item in new[] { "menuItemTVCNewStudioFolder", "menuItemTVCNewFirstGroup", "menuItemTVCNewSecondGroup", "mnuBox" })
                    {
                        // Each new folder item may leave its node's label open for editing;
                        // EndEdit(false) accepts that label before the next item runs.
                        if (explorer.treeViewCharacter.SelectedNode != null) explorer.treeViewCharacter.SelectedNode.EndEdit(false);
                        DesignerFixture.Field<MenuItem>(explorer, item).PerformClick();
                    }
                    // Four levels down: studio, first group, second group, then the Box object.
                    Assert.Equal("Box", explorer.treeViewCharacter.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Text);
                }
                finally
                {
                    explorer.Close();
                    Designer.Close(form);
                }
            });
        }

        [Fact]
        public void DeletingEngageActionRemovesItsCharacterActions()
        {
            InTempStore(() =>
            {
                BaseGraphicWindow window = AnimationTests.NewWindow();
                LightCharacter light = AnimationTests.NewLight(window);
                DataSet ds = AnimationStorer.CreateCharacterIndividualDataSet(7);
                int frameID = 0;
                AnimationStorer.FillFrameTable(light.frameRoot, ref frameID, -1, ds.Tables["FrameTable"], new ArrayList());
                // As SaveEngageAction stores a participant: an Engaged row carrying the engage ID.
                AnimationSaveForm.AddAnimationIntoCharacterAnimationCollection(ds, light, window, BoneAction.Type.Engaged,
                    0.05f, Guid.NewGuid().ToString(), "Hug", "Pairs");
                DataRow actionRow = ds.Tables["ActionTable"].Rows[0];
                // EngageID 5 ties this action row to engage row 5 added below.
                actionRow["EngageID"] = 5;
                // Written to the store so that the deletion has a saved character data set to act
                // on, which 692 reloads.
                AnimationStorer.WriteCharacterIndividualDataSet(ds);
                DataSet dsEngage = AnimationStorer.CreatEngageActionDataSet();
                dsEngage.Tables["EngageIDTable"].Rows.Add(5, Guid.NewGuid().ToString(), false, "Hug", "Pairs", Guid.NewGuid().ToString(), false, 0f, 0);
                // The set row links engage 5, character 7 and this action's ID.
                dsEngage.Tables["SetTable"].Rows.Add(5, 7, (int)actionRow["ID"], "Lamp");

                AnimationStorer.DeleteEntryInEngageDataSet(dsEngage, 5, (int)actionRow["ID"], -1);

                Assert.Empty(dsEngage.Tables["EngageIDTable"].Rows);
                Assert.Empty(dsEngage.Tables["SetTable"].Rows);
                // Reloading from the store, rather than checking ds, proves the deletion reached
                // the saved data.
                Assert.Empty(AnimationStorer.GetCharacterIndividualDataSet(7).Tables["ActionTable"].Rows);
            });
        }

        [Fact]
        public void LibraryMeshSourceKeepsSplineMaterialsAndImages()
        {
            InTempStore(() =>
            {
                CharacterSourceFile sf = new CharacterSourceFile();
                sf.modelInfo = new ModelInfo();
                sf.modelInfo.modelMiscInfo.isCurveObject = true;
                sf.modelInfo.curveInfo = new ModelCurveInfo();
                sf.modelInfo.curveInfo.enclosed = true;
                sf.modelInfo.curveInfo.breakPts = new int[] { 1 };
                sf.modelInfo.curveInfo.curvePointInfos = new ModelCurvePointInfo[] { new ModelCurvePointInfo(), new ModelCurvePointInfo() };
                // Point 1 gets non-default values while point 0 stays default, so the read-back
                // check at index 1 cannot pass on defaults alone.
                sf.modelInfo.curveInfo.curvePointInfos[1].x = 4.5f;
                sf.modelInfo.curveInfo.curvePointInfos[1].outTgnZ = -1f;
                ModelSkinMaterialInfo material = new ModelSkinMaterialInfo();
                material.name = "Skin";
                material.textureFileName = "skin.png";
                material.diffuse = System.Drawing.Color.Tomato.ToArgb();
                sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos = new ModelSkinMaterialInfo[] { material };
                CharacterMediaFile mf = new CharacterMediaFile();
                mf.arBackgroundImageNames.Add("front");
                mf.arBackgroundImageBytes.Add(new byte[] { 1, 2, 3 });
                mf.selectedBackgroundImageIndex = 0;

                // As SaveCharacterHolder and AddModelToDataSet store a library mesh.
                sf.ConvertModelInfoToFile();
                // The IDs 9 and 100 are the same ones the source and media files are read back
                // with.
                AnimationStorer.CharacterSourceClerk.Write(sf, mf, AnimationStorer.GetCharacterIndividualMeshFolderPath(9, 100));

                CharacterSourceFile readSource = AnimationStorer.CharacterSourceClerk.GetSourceFile(9, 100);
                CharacterMediaFile readMedia = AnimationStorer.CharacterSourceClerk.GetMediaFile(9, 100);
                // The file form is turned back into modelInfo before any field is compared.
                readSource.ConvertFileToModelInfo();
                ModelInfo read = readSource.modelInfo;
                Assert.True(read.modelMiscInfo.isCurveObject);
                Assert.True(read.curveInfo.enclosed);
                Assert.Equal(new int[] { 1 }, read.curveInfo.breakPts);
                Assert.Equal(4.5f, read.curveInfo.curvePointInfos[1].x);
                Assert.Equal(-1f, read.curveInfo.curvePointInfos[1].outTgnZ);
                Assert.Equal("skin.png", read.skinMaterialInfoTable.skinMaterialInfos[0].textureFileName);
                Assert.Equal(material.diffuse, read.skinMaterialInfoTable.skinMaterialInfos[0].diffuse);
                // The stored items come back typed as object, hence the cast before the byte
                // comparison.
                Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])readMedia.arBackgroundImageBytes[0]);
                Assert.Equal(0, readMedia.selectedBackgroundImageIndex);
            });
        }
    }
}
