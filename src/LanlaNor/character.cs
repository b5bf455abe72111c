/*
 * Keeps families of derived mesh containers grouped under a mesh ID, each paired with the name of
 * the frame it sits on, so that one call can dispose a whole family. It also pairs one mesh
 * container with a character shadow volume. That class picks an update routine from the
 * character's shadow vertex format index and hands rendering to the shadow volume.
 */
using SlimDX;
using SlimDX.Direct3D9;

using System.Collections;

using System.Windows.Forms;
using static System.Collections.Specialized.BitVector32;

namespace LanlaNor
{
    public class MeshContainerSet
    {
        //Keep track of the container families.

        //meshContainerSubSets are the mesh containers on the frames.
        public int meshID;
        /// <summary>
        /// Holds MeshContainerSubSet entries in an untyped list, so Dispose casts each one, and any
        /// other element type throws InvalidCastException.
        /// </summary>
        public ArrayList meshContainerSubSets;

        public MeshContainerSet(int meshID)
        {
            this.meshID = meshID;
            this.meshContainerSubSets = new ArrayList();
        }

        /// <summary>
        /// Disposes only each subset's mesh container; the list and frame names remain.
        /// </summary>
        public void Dispose()
        {
            foreach (MeshContainerSubSet subSet in this.meshContainerSubSets)
                subSet.meshContainer.Dispose();
        }

        public class MeshContainerSubSet
        {
            public MeshContainerDerived meshContainer;
            public string frameName;

            public MeshContainerSubSet(MeshContainerDerived meshContainer, string frameName)
            {
                this.meshContainer = meshContainer;
                this.frameName = frameName;
            }
        }
    }

    public class MeshcontainerShadow
    {
        MeshContainerDerived meshContainer;
        CharacterShadowVolume shadow;

        CharacterVertex_00[] verts_00;
        CharacterVertex_00[] vertsOriginal_00;
        CharacterVertex_01[] verts_01;
        CharacterVertex_01[] vertsOriginal_01;

        int numVerts;
        int numFaces;
        short[] indices;

        public MeshcontainerShadow(MeshContainerDerived meshContainer)
        {
            this.meshContainer = meshContainer;
            this.Initialize();
            // Created after Initialize runs, so the shadow is still null inside it; it uses the
            // owning character's graphic window.
            this.shadow = new CharacterShadowVolume(this.meshContainer.character.graphicWindow, true);
        }

        private void Initialize()
        {

        }

        public void UpdateMesh()
        {
            // Any index other than 0 or 1 matches no case and leaves the mesh untouched.
            switch (this.meshContainer.character.shadowVectexFormatIndex)
            {
                case 0:
                    this.UpdateMesh_00();
                    break;

                case 1:
                    this.UpdateMesh_01();
                    break;
            }
        }

        private void UpdateMesh_00()
        {

        }

        private void UpdateMesh_01()
        {

        }

        private void UpdateMesh_0A()
        {

        }

        public void BuildShadow(Matrix matWorld, float maxShadowDistance)
        {

        }

        public void Render(Device device, Matrix matWorld)
        {
            // The world matrix is passed through unchanged to the shadow volume.
            this.shadow.Render(device, matWorld);
        }

        public void ResetMesh()
        {

        }
    }
}
