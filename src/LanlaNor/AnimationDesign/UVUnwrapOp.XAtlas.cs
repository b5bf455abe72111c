using System;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// OBJ file the unwrap and pack operations write for the atlas generator, and the file
        /// it writes back. Both lie in the user's temp folder and are deleted after each run.
        /// </summary>
        private static readonly string XAtlasSourceFilePath = Path.Combine(Path.GetTempPath(), "LanlaNor_XAtlas_Source.obj");
        private static readonly string XAtlasOutputFilePath = Path.Combine(Path.GetTempPath(), "LanlaNor_XAtlas_Output.obj");
    }
}
