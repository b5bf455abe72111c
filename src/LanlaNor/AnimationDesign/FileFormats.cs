using System;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The scene file formats the designer opens, imports and exports; the last one used for each
    /// is kept in the preferences as its number.
    /// </summary>
    public enum FileFormats
    {
        Native,
        Obj,
        ThreeDS,
        Collada,
        Fbx,
        Dxf,
        MD5
    }
}
