using System;
using System.Collections;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm
    {
        /// <summary>The materials behind the entries of cmbxTextures, in the same order as textures.</summary>
        protected ArrayList textureMaterials = new ArrayList();

        /// <summary>The material whose texture is shown under the UVs, or null.</summary>
        public SkinMaterial SelectedTextureMaterial
        {
            get
            {
                if (textureMaterials == null || textureIndex < 0 || textureIndex >= textureMaterials.Count) return null;
                return (SkinMaterial)textureMaterials[textureIndex];
            }
        }

        /// <summary>The material's texture made on this window's device, or null.</summary>
        protected Texture TextureOfMaterial(SkinMaterial material)
        {
            if (material == null || material.textureBundle == null) return null;
            DeviceTextureBundle bundle = material.textureBundle;
            int index = bundle.devices.IndexOf(device);
            if (index >= 0 && index < bundle.textures.Count) return bundle.textures[index] as Texture;
            return null;
        }

        /// <summary>
        /// Lists the textured materials in the texture box and shows the one given (the first
        /// when it is null or not listed). The bitmap is always read again, so a texture that was
        /// painted on shows its new pixels.
        /// </summary>
        protected void FillTextureList(IList materials, SkinMaterial select)
        {
            textures = new ArrayList();
            textureMaterials = new ArrayList();
            cmbxTextures.BeginUpdate();
            cmbxTextures.Items.Clear();
            if (materials != null)
            {
                foreach (SkinMaterial material in materials)
                {
                    Texture texture = TextureOfMaterial(material);
                    if (texture == null || textureMaterials.Contains(material)) continue;
                    textures.Add(texture);
                    textureMaterials.Add(material);
                    cmbxTextures.Items.Add(material.name);
                }
            }
            cmbxTextures.EndUpdate();

            int index = select != null ? textureMaterials.IndexOf(select) : -1;
            if (index < 0 && textures.Count > 0) index = 0;
            textureIndex = -1;
            textureUsing = null;
            if (index >= 0)
            {
                cmbxTextures.SelectedIndex = index;
                // Runs the load when setting the index did not raise the event (same index as before).
                cmbxTextures_SelectedIndexChanged(cmbxTextures, EventArgs.Empty);
            }
            else
            {
                selectedTexture = null;
                GetTextureBitmap();
                FullRender();
            }
        }
    }

    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>The materials used by the polygons of the shown meshes.</summary>
            private ArrayList MaterialsOfShownMeshes()
            {
                ArrayList list = new ArrayList();
                if (this.components == null) return list;
                foreach (Component component in this.components)
                    foreach (Polygon p in component.ar_Polys)
                        if (p != null && p.skinMaterial != null && !list.Contains(p.skinMaterial))
                            list.Add(p.skinMaterial);
                return list;
            }

            /// <summary>Shows the texture of the material under the UVs.</summary>
            public void SetTexture(SkinMaterial skinMaterial)
            {
                FillTextureList(MaterialsOfShownMeshes(), skinMaterial);
            }

            /// <summary>The textures may have changed (painted, replaced, materials reassigned): the list and image are read again.</summary>
            public void UpdateTexture()
            {
                FillTextureList(MaterialsOfShownMeshes(), SelectedTextureMaterial);
            }

            /// <summary>Makes the mesh the current one (when given) and shows the material's texture.</summary>
            public void SelectMaterial(Component component, SkinMaterial skinMaterial)
            {
                if (component != null && component != this.ComponentCurrent)
                    SetComponent(component);
                SetTexture(skinMaterial);
            }
        }
    }
}

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>
            /// The islands of the shown meshes that lie in the main UV tile: those whose UV centre
            /// (mean of their UV vertices) is inside 0..1 in u and v.
            /// </summary>
            public ArrayList GetIslandsInTile()
            {
                ArrayList islands = new ArrayList();
                if (uvIslands == null) return islands;
                foreach (UVIsland island in uvIslands)
                {
                    if (island.uvVertices == null || island.uvVertices.Count == 0) continue;
                    float u = 0, v = 0;
                    foreach (UVVertex vertex in island.uvVertices)
                    {
                        u += vertex.vagu;
                        v += vertex.vagv;
                    }
                    u /= island.uvVertices.Count;
                    v /= island.uvVertices.Count;
                    if (u >= 0 && u < 1 && v >= 0 && v < 1)
                        islands.Add(island);
                }
                return islands;
            }
        }
    }
}
