/*
 * Lets an object receive a character texture pack to draw with.
 */
namespace LanlaNor
{
  public interface IUseTexcturePack
  {
    void SetTexturePack(TextureContainerCharacter.TexturePack txPack);
  }
}
