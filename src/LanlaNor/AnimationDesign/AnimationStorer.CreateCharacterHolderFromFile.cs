/*
 * Builds a character holder for a character ID. It fetches the stored creation data (file name,
 * source file, media file, weapon offsets table and guid), copies the export options onto a new
 * holder and initializes it. It then sets every vertex position or smooth-group normal component
 * that is NaN or infinite to zero, and runs a UV check on each vertex. Any exception thrown along
 * the way makes the method return null, and the exception text is shown in a message box only when
 * debugging is switched on.
 */
using LanlaNor.FileManagerTwoPointThree;
using SlimDX;
using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
    {
        public static BaseCharacterHolder CreateCharacterHolderFromFile(
            BaseGraphicWindow graphicWindow, int characterID, bool exporting, bool trimSkinFramesOnExporting, bool exportingToX, bool exportTexture, out CharacterMediaFile mf, bool retrieveMF)
        {
            // C# requires an out parameter to be assigned on every return path, including the
            // catch path. Because the retrieval call below could throw before it writes mf, mf has
            // to be assigned here, before the try.
            mf = null;
            try
            {
                string fileName;
                CharacterSourceFile characterSourceFile;
                System.Data.DataTable dtWeaponOffsets;
                string characterGuid;
                // Every out value filled in here is passed straight into
                // InitializeCharacterHolder, except characterGuid, which is copied onto the
                // character object afterwards.
                RetrieveModelCreationInfo(characterID, retrieveMF, out fileName, out characterSourceFile, out mf, out dtWeaponOffsets, out characterGuid);

                //next, process the binary data to create our character model

                BaseCharacterHolder characterHolder = new BaseCharacterHolder();
                // These options are set before InitializeCharacterHolder runs, so they are already
                // on the holder that call receives.
                characterHolder.exporting = exporting;
                characterHolder.trimSkinFramesOnExporting = trimSkinFramesOnExporting;
                characterHolder.exportingToXNew = exportingToX;
                characterHolder.exportTexture = exportTexture;

                InitializeCharacterHolder(graphicWindow, characterHolder, fileName, characterSourceFile, mf, dtWeaponOffsets, characterID);

                
                // Runs after initialization, so the working radius starts out equal to the static
                // radius that initialization left on the character object.
                characterHolder.CharacterObject.objectRadius = characterHolder.CharacterObject.objectRadiusStatic;
                characterHolder.characterID = characterID;
                characterHolder.meshID = maxNameLength;

                characterHolder.CharacterObject.characterGuid = characterGuid;

                // The vertexIndexInArray of each vertex indexes its component's parallel arrays:
                // geometry info, smooth-group info and attaching-group info.
                foreach (
                BaseComponent component in characterHolder.components)
                {
                    foreach (
                BaseVertex vertex in component.ar_Vertexs)
                    {
                        // Each axis is checked and zeroed on its own, and finite values are left
                        // alone. For example, a position of (NaN, 2, +Infinity) becomes (0, 2, 0).
                        if (Single.IsInfinity(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X)
                             || Single.IsNaN(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X))
                        {
                            component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.X = 0.0f;
                        }

                        if (Single.IsInfinity(
                        component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y) ||
                        Single.IsNaN(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y))
                        {
                            component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Y = 0.0f;
                        }

                        if (Single.IsInfinity(
                        component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z) ||
                        Single.IsNaN(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z))
                        {
                            component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX.Z = 0.0f;
                        }

                        // numSmoothGroups decides how many normals are checked. Group 0 lives in
                        // smoothGroup0, and group n for n of 1 or more lives in
                        // smoothGroupsExtended[n - 1]. For example, a count of 3 checks
                        // smoothGroup0, smoothGroupsExtended[0] and smoothGroupsExtended[1]. A
                        // count of 0 skips the vertex's normals entirely.
                        for (int smoothGroupIndex = 0; smoothGroupIndex < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; smoothGroupIndex++)
                        {
                            if (smoothGroupIndex == 0)
                            {
                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.X = 0.0f;
                                }

                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Y = 0.0f;
                                }

                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal.Z = 0.0f;
                                }
                            }
                            else
                            {
                                // The index is shifted down by one because smoothGroup0 holds the
                                // first group, so the extended array starts at the second group.
                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.X)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.X))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.X = 0.0f;
                                }

                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Y)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Y))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Y = 0.0f;
                                }

                                if (Single.IsInfinity(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Z)
                                     || Single.IsNaN(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Z))
                                {
                                    component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[smoothGroupIndex - 1].normal.Z = 0.0f;
                                }
                            }
                        }

                        //this fixes some broken vertices imported from .x files
                        VertexAttachingGroupInfo.CheckUVValueValidity(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                    }
                }

                // Only reached once every vertex of every component has been scrubbed.
                return characterHolder;
            }
            catch (Exception ex)
            {
                // On any failure the caller gets null, not a partly built holder, so callers must
                // check for null. When debugging is off, the exception is swallowed without any
                // message.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                return null;
            }
        }
    }
}
