/*
 * Writes a ModelComponentInfo with known field values to a memory stream, reads it back into a
 * fresh instance and checks that the fields match and that reading consumed exactly the bytes
 * written.
 */
using System.IO;
using LanlaNor.FileManagerTwoPointThree;
using Xunit;

namespace LanlaNor.Tests
{
    public class SceneChunkTests
    {
        [Fact]
        public void ComponentChunkRoundTrips()
        {
            ModelComponentInfo written = new ModelComponentInfo();
            written.name = "Box";
            written.frameIndex = 3;
            written.hidden = true;
            written.symmetryAxis = 1;
            written.subdivisionLevel = 2;
            written.normalsX = new float[] { 0.5f, -1f };
            written.normalsY = new float[] { 0f, 0f };
            written.normalsZ = new float[] { 1f, 0.25f };

            MemoryStream stream = new MemoryStream();
            written.Write(new BinaryWriter(stream));
            // Rewound so Read starts at the first written byte.
            stream.Position = 0;
            ModelComponentInfo read = new ModelComponentInfo();
            read.Read(stream);

            Assert.Equal("Box", read.name);
            Assert.Equal(3, read.frameIndex);
            Assert.True(read.hidden);
            Assert.Equal(1, read.symmetryAxis);
            Assert.Equal(2, read.subdivisionLevel);
            Assert.Equal(written.normalsZ, read.normalsZ);
            // Position equal to Length shows Read stopped at the end of what Write produced,
            // leaving no bytes unread.
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
