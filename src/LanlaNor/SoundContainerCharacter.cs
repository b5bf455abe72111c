/*
 * A Character tagged by CharacterAttribute as a sound-container object that is not visible in
 * play. It holds raw bytes in soundFileBytes, builds a bare root frame in place of loading an
 * animation, and its Dispose does nothing.
 */
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor
{
    [CharacterAttribute("SoundContainerObject", IsSoundContainerObject=true, IsPlayVisible=false)]
    public class SoundContainerCharacter : Character
    {
        public byte[] soundFileBytes;

        public SoundContainerCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
                             string characterName, 
                             string typeName,
                             string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
        }

        /// <summary>
        /// The file argument is ignored. The root frame is marked as a bone frame and linked back
        /// to this character. Its previous transform starts equal to the identity transform.
        /// </summary>
        protected override void CreateAnimation(string file)
        {
            frameRoot = new FrameDerived();
            frameRoot.character = this;
            frameRoot.isBoneFrame = true;
            frameRoot.Name = FrameRootDefaultName;
            frameRoot.TransformationMatrix = SlimDX.Matrix.Identity;
            frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;
        }

        public override void Dispose()
        {
        }
    }
}
