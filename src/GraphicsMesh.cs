using System;
using SlimDX.Direct3D9;

/// <summary>
/// A mesh loaded from a file (the mesh helper of the DirectX sample framework): kept in system
/// memory, cloned to the device for drawing, with one material and texture per subset.
/// </summary>
public class GraphicsMesh : IDisposable
{
    private Mesh systemMemoryMesh = null;
    private Mesh localMemoryMesh = null;
    private Material[] materials = new Material[0];
    private Texture[] textures = new Texture[0];

    /// <summary>The mesh in system memory, as loaded from the file.</summary>
    public Mesh SystemMesh
    {
        get { return systemMemoryMesh; }
    }

    /// <summary>The copy of the mesh on the device that is drawn.</summary>
    public Mesh LocalMesh
    {
        get { return localMemoryMesh; }
    }

    public Texture[] Textures
    {
        get { return textures; }
    }

    /// <summary>
    /// Loads the mesh file (found through DXUtil.FindMediaFile) with its materials and
    /// textures, and makes the device copy with localMeshFlags.
    /// </summary>
    public void Create(Device device, MeshFlags localMeshFlags, string path, string filename)
    {
        Dispose();
        string fileLocation = DXUtil.FindMediaFile(path, filename);
        systemMemoryMesh = Mesh.FromFile(device, fileLocation, MeshFlags.SystemMemory);
        systemMemoryMesh.OptimizeInPlace(MeshOptimizeFlags.Compact | MeshOptimizeFlags.AttributeSort | MeshOptimizeFlags.VertexCache);

        ExtendedMaterial[] meshMaterials = systemMemoryMesh.GetMaterials();
        materials = new Material[meshMaterials.Length];
        textures = new Texture[meshMaterials.Length];
        for (int i = 0; i < meshMaterials.Length; i++)
        {
            materials[i] = meshMaterials[i].MaterialD3D;
            // The diffuse colour doubles as ambient, so ambient light tints each part in its own colour.
            materials[i].Ambient = materials[i].Diffuse;
            if (!string.IsNullOrEmpty(meshMaterials[i].TextureFileName))
            {
                try
                {
                    textures[i] = Texture.FromFile(device, DXUtil.FindMediaFile(path, meshMaterials[i].TextureFileName));
                }
                catch (MediaNotFoundException)
                {
                    // A missing texture leaves the subset untextured.
                    textures[i] = null;
                }
            }
        }
        localMemoryMesh = systemMemoryMesh.Clone(device, localMeshFlags, systemMemoryMesh.VertexFormat);
    }

    /// <summary>Draws every subset with its material and texture.</summary>
    public void Render(Device device)
    {
        Mesh mesh = localMemoryMesh ?? systemMemoryMesh;
        if (mesh == null)
            return;
        for (int i = 0; i < materials.Length; i++)
        {
            device.Material = materials[i];
            device.SetTexture(0, textures[i]);
            mesh.DrawSubset(i);
        }
        if (materials.Length == 0)
            mesh.DrawSubset(0);
    }

    public void Dispose()
    {
        foreach (Texture texture in textures)
        {
            if (texture != null)
                texture.Dispose();
        }
        textures = new Texture[0];
        materials = new Material[0];
        if (localMemoryMesh != null)
            localMemoryMesh.Dispose();
        localMemoryMesh = null;
        if (systemMemoryMesh != null)
            systemMemoryMesh.Dispose();
        systemMemoryMesh = null;
    }
}
