
using System;
using System.Windows.Forms;
using SlimDX.Direct3D9;


/// <summary>
/// This class is used to create and render a mesh that keeps a copy in system memory as well as a copy
/// in local device memory in Direct3D, Microsoft's 3D rendering api for its various operating systems.  It
/// manages the textures as well as the device buffers that go with a mesh.  
/// 
/// It acheives this via multiple references to the mesh, as well as the buffers.  It always starts
/// with a system memory copy of the mesh, and clones it over to local memory, which is the copy
/// that is used for rendering.  
/// 
/// It also recreates the vertex format of both copies on request
/// </summary>
public class ProgressiveGraphicsMesh : IDisposable
{
    /// <summary>
    /// A reference to the mesh we use when we are using the meshes buffers in system memory for rendering
    /// </summary>
    private Mesh systemMemoryMesh = null;

    /// <summary>
    /// A reference to the mesh we use when we are using the meshes buffers in local device memory for rendering
    /// </summary>
    private Mesh localMemoryMesh = null;

    /// <summary>
    /// The mesh flags that we want to use when we create our local mesh
    /// </summary>
    public MeshFlags localMeshFlages;

    /// <summary>
    /// The materials that we will use when we rendre the mesh,
    /// if we choose to use the materials as opposed to setting our own
    /// technqiue, which we may want to do
    /// </summary>
    private Material[] materials = null;

    /// <summary>
    /// The textures that we will render with when we render the mesh,
    /// if we choose to use the materials as opposed to setting our own
    /// technqiue, which we may want to do
    /// </summary>
    private Texture[] textures = null;

    // Our system memory vertex buffer, which starts as null and gets taken from the system
    // memory mesh the first time it is requested
    private VertexBuffer systemMemoryVertexBuffer = null;

    // Our local memory vertex buffer, which starts as null and never gets initilaized if the 
    // user never requests it
    private VertexBuffer localMemoryVertexBuffer = null;

    // Our system memory index buffer for the mesh
    private IndexBuffer systemMemoryIndexBuffer = null;

    // our local (non system memory) index buffer for the mesh.  This will start off as null because
    // it isn't taken from the local mesh unless the user ever requests it
    private IndexBuffer localMemoryIndexBuffer = null;

    /// <summary>
    /// Gets the textures of the mesh, or null if this mesh is empty
    /// </summary>
    public Texture[] Textures
    {
        get
        {
            return textures;
        }
    }

    /// <summary>
    /// Gets the system memory mesh for when we want it
    /// </summary>
    public Mesh SystemMesh
    {
        get
        {
            return systemMemoryMesh;
        }
    }

    /// <summary>
    /// gets the local memory mesh for when we want it
    /// </summary>
    public Mesh LocalMesh
    {
        get
        {
            return localMemoryMesh;
        }
    }


    // Whether to use the materials and textures of the mesh when rendering, or rather to leave
    // the device material and texture that the programmer has set.  The default is true so that
    // the material comes with the mesh
    private bool isUsingMeshMaterials = true;

    /// <summary>
    /// Sets whether to use the material that comes with the mesh or not
    /// </summary>
    public bool IsUsingMaterials
    {
        set
        {
            isUsingMeshMaterials = value;
        }
    }

    /// <summary>
    /// Creates a mesh from a given file, first in system memory and then as a clone in local
    /// device memory
    /// </summary>
    /// <param name="device">The device that we use our mesh to render to</param>
    /// <param name="localMeshFlags">The mesh flags describing how we want to create our local mesh</param>
    /// <param name="path">The path to which we find the filename in</param>
    /// <param name="filename">The filename of the mesh we want to create</param>
    public void Create(Device device, MeshFlags localMeshFlags, string path, string filename)
    {
        // record the mesh flags for later user when we want to create our local mesh
        this.localMeshFlages = localMeshFlags;

        // for creating our mesh we need the location of our filename, so we seek the file path in our media system
        string fileLocation = null;

        // The same path is used to look up every texture the model file names, so textures are
        // expected next to or under the model's media location.
        fileLocation = DXUtil.FindMediaFile(path, filename);

        // with the file found, we attempt to create the mesh in system memory, which is alwaswhere we initially create it
        systemMemoryMesh = Mesh.FromFile(device, fileLocation, MeshFlags.SystemMemory);
        // optimize the mesh, which which alters it to make it in the optimal order for rendering, speeding up and making our rendering better.
        systemMemoryMesh.OptimizeInPlace(
            MeshOptimizeFlags.Compact |
            MeshOptimizeFlags.AttributeSort |
            MeshOptimizeFlags.VertexCache
            );

        // now we want to record the mesh that we have created in the array of
        // matterials inside the original direect x sdk 9.0 format that comes with all models, which
        // also points to the texture that should go with the material.  We get the extended material (this 
        // is a direct x specific format) and use it to get the material and file location of a 
        // texture for each material.  The material actaully contain multiple textures, but we prefer to keep it simple, basic, and memory efficient.

        ExtendedMaterial[] meshMaterials = systemMemoryMesh.GetMaterials();
        // Both arrays have exactly one entry per material, and entry i goes with mesh subset i in
        // Render, so the two arrays must stay the same length and order as the subsets.
        textures = new Texture[meshMaterials.Length];
        materials = new Material[meshMaterials.Length];
        for (int i = 0; i < meshMaterials.Length; ++i)
        {
            // copy the material and use its diffuse color as its ambient color
            materials[i] = (Material)meshMaterials[i].MaterialD3D;
            // Copying diffuse into ambient makes scene ambient light tint each part in its own
            // color instead of the ambient value stored in the file.
            materials[i].Ambient = materials[i].Diffuse;

            // if we also have a texture for the material, store it in our textures collection
            // for future reference.  Otherwise the texture for the material stays null
            if (meshMaterials[i].TextureFileName != null)
            {
                // A material without a texture file keeps a null slot; in Render that null is set
                // on stage 0, so the part draws untextured.
                string textureLocation = DXUtil.FindMediaFile(path, meshMaterials[i].TextureFileName);
                textures[i] = Texture.FromFile(device, textureLocation);
            }
        }

        // The device goes in as the sender because RestoreDeviceObjects takes it from there, which
        // lets the same method also serve as an event handler.
        RestoreDeviceObjects(device, null);
    }

    /// <summary>
    /// Changes our meshes to the passed in vertex format
    /// </summary>
    /// <param name="device">The device we use to change our vertex format</param>
    /// <param name="format">The vertex format we want to do the change to</param>
    public void SetVertexFormat(Device device, VertexFormat format)
    {
        // Both clones are made before any old mesh is disposed, so if a clone throws, the existing
        // meshes and buffers are still in place.
        Mesh newSystemMesh = null;
        Mesh newLocalMesh = null;

        // First try to create a new system memory mesh from our old memory mesh if we have one.  Save
        // it in the newSystemMesh so that it doesn't destroy the original buffer until later if 
        // something goes wrong.
        if (this.systemMemoryMesh != null)
        {
            // Create a clone of our mesh that has the new vertex format
            newSystemMesh = this.systemMemoryMesh.Clone(device, MeshFlags.SystemMemory, format);
        }

        //////////////////////////////////////////////////////////////////////////////////////////////
        // try to create a new, device (or local memory) mesh from a memory buffer and record it in the 
        //newLocalMesh so that it doesn't destroy the original buffer until later, if something goes wrong.
        if (this.localMemoryMesh != null)
        {
            try
            {
                // Create a clone of our mesh that has the new vertex format
                newLocalMesh = this.localMemoryMesh.Clone(device, localMeshFlages, format);

            }
            catch (Exception localMeshException)
            {
                // stop recording our local memory mesh now, and throw exception back to calling method
                newSystemMesh.Dispose();
                // The original meshes have not been touched at this point, so rethrowing leaves
                // the object as it was before the call.
                newSystemMesh = null;
                throw localMeshException;
            }
        }

        ///////////////////////////////////////////////////////////////////////////////////////////
        // When we get to this point, we have successfully cloned our system and local memory meshes, 
        // so we destroy the original mesh referneces.  Doing this even if we didn't originally
        // have a mesh is okay
        if (this.systemMemoryMesh != null)
        {
            // The old meshes own the cached vertex and index buffers, so those caches are cleared
            // next; otherwise the getters would keep handing out buffers of the disposed meshes.
            this.systemMemoryMesh.Dispose();
        }
        this.systemMemoryMesh = null;
        if (this.localMemoryMesh != null)
        {
            this.localMemoryMesh.Dispose();
        }
        this.localMemoryMesh = null;

        // we also want to destroy any secondary device memory that is loaded as extra vertex and index buffers, 
        // because we want them to be the same memory format as our meshes
        DisposeLocalBuffers(true ,true);

        
        
        // We set our newly created mesh references as our new mesh references

        // Set the newly created system mesh as our new mesh
        if (newSystemMesh != null)
        {
            // A null mesh stays null here, so a format change never creates a copy that did not
            // already exist.
            this.systemMemoryMesh = newSystemMesh;
        }

        // Set the new local memory mesh as our new mesh
        if (newLocalMesh != null)
        {
            this.localMemoryMesh = newLocalMesh;
        }

        ///////
        // now that we have set our meshes, we compute our normals, which we need for any lighting of our objects
        if (systemMemoryMesh != null)
        {
            // Normals are recomputed because the new vertex layout may hold a normal slot whose
            // values the clone left unset.
            systemMemoryMesh.ComputeNormals();
        }
        if (this.localMemoryMesh != null)
        {
            this.localMemoryMesh.ComputeNormals();
        }
    }

    /// <summary>
    /// Creates the local device mesh as a clone of our system memory mesh
    /// </summary>
    /// <param name="sender">The sender that determines our device, which we need for our device mesh creation</param>
    /// <param name="e">The evetn arguments provided with a call to this event, which unfortunelty does not provide our device for this event.  
    ///                 We therefore need to pass it in at sender</param>
    public void RestoreDeviceObjects(object sender, EventArgs e)
    {
        // an exception if our system memory mesh is not created yet.  At a minimum we need a system memory copy of our mesh
        if (systemMemoryMesh == null)
        {
            // The device copy is always cloned from the system copy, so there must be a loaded
            // system mesh first.
            throw new ArgumentException();
        }

        // our device is passed in as the sender
        Device device = (Device)sender;

        // create our local mesh from our system memory mesh
        localMemoryMesh = systemMemoryMesh.Clone(device, localMeshFlages, systemMemoryMesh.VertexFormat);


        // When we are done we destroy any old local buffers.  In time
        // as we need them, the local buffers are taken again from the new local mesh
        // using the device vertex buffer and device index buffer references, respectively
        DisposeLocalBuffers(false, true);
    }

    /// <summary>
    /// When called, releases our local device mesh and its buffers
    /// </summary>
    /// <param name="sender">The method calling us, unused in this design</param>
    /// <param name="e">The event arg, unused in this design</param>
    public void InvalidateDeviceObjects(object sender, EventArgs e)
    {
        // release our device mesh and related buffers
        if (localMemoryMesh != null)
        {
            // Only the device side is released; the system mesh stays so RestoreDeviceObjects can
            // rebuild the device copy from it.
            localMemoryMesh.Dispose();
        }
        localMemoryMesh = null;

        // The system buffers are kept because the system mesh they came from still exists.
        DisposeLocalBuffers(false, true);
    }


    /// <summary>
    /// Gets the system memory vertex buffer if we already have it, or takes it from the system
    /// memory mesh if not and gets it back
    /// </summary>
    public VertexBuffer SystemVertexBuffer
    {
        get
        {
            // return the reference again if it have it again
            if (systemMemoryVertexBuffer != null)
            {
                // The cached buffer is returned without checking the mesh, so any code that
                // replaces a mesh must clear the matching field through DisposeLocalBuffers.
                return systemMemoryVertexBuffer;
            }
            //throw away calls that are meaningless
            if (systemMemoryMesh == null)
            {
                // With no mesh loaded this stays null and caches nothing, so a later call retries
                // once a mesh exists.
                return null;
            }
            // get the vertex buffer of our mesh if we do not already have one
            systemMemoryVertexBuffer = systemMemoryMesh.VertexBuffer;
            return systemMemoryVertexBuffer;
        }
    }


    /// <summary>
    /// Gets the local vertex buffer if we already have it, or takes it from the local
    /// mesh if not and gets it back
    /// </summary>
    public VertexBuffer LocalVertexBuffer
    {
        get
        {
            // return the reference again if it have it again
            if (localMemoryVertexBuffer != null)
            {
                // The cache is filled lazily from the current device mesh and only cleared by
                // DisposeLocalBuffers.
                return localMemoryVertexBuffer;
            }
            //throw away calls that are meaningless
            if (localMemoryMesh == null)
            {
                // Null between InvalidateDeviceObjects and the next RestoreDeviceObjects.
                return null;
            }
            // get the vertex buffer of our mesh if we do not already have one
            localMemoryVertexBuffer = localMemoryMesh.VertexBuffer;
            return localMemoryVertexBuffer;
        }
    }

    /// <summary>
    /// Gets the system memory index buffer if we already have it, or takes it from the system
    /// memory mesh if not and gets it back
    /// </summary>
    public IndexBuffer SystemIndexBuffer
    {
        get
        {
            // return the reference again if it have it again
            if (systemMemoryIndexBuffer != null)
            {
                // Same caching rule as the vertex buffer: refreshed only when the field is null.
                return systemMemoryIndexBuffer;
            }

            //throw away calls that are meaningless
            if (systemMemoryMesh == null)
            {
                return null;
            }
            // get the index buffer of our mesh if we do not already have one
            systemMemoryIndexBuffer = systemMemoryMesh.IndexBuffer;
            return systemMemoryIndexBuffer;
        }
    }

    /// <summary>
    /// Gets the local index buffer if we already have it, or takes it from the local
    /// mesh if not and gets it back
    /// </summary>
    public IndexBuffer LocalIndexBuffer
    {
        get
        {
            // return the reference again if it have it again
            if (localMemoryIndexBuffer != null)
            {
                // Same caching rule: refreshed only when the field is null.
                return localMemoryIndexBuffer;
            }

            //throw away calls that are meaningless
            if (localMemoryMesh == null)
            {
                return null;
            }
            // get the index buffer of our mesh if we do not already have one
            localMemoryIndexBuffer = localMemoryMesh.IndexBuffer;
            return localMemoryIndexBuffer;
        }
    }

    /// <summary>
    /// Destroy our textures, buffers and system memory mesh
    /// </summary>
    public void Dispose()
    {
        // Destroy our textures
        if (textures != null)
        {
            // Slots are nulled as well as disposed, so a second Dispose call skips them.
            for (int i = 0; i < textures.Length; ++i)
            {
                // make sure the texture exists before we destory it
                if (textures[i] != null)
                {
                    textures[i].Dispose();
                }
                textures[i] = null;
            }
            textures = null;
        }
        
        // destroy all the device buffers, so that they will not be destroyed later long after
        // their dependencies are destroyed
        DisposeLocalBuffers(true, true);

        // Destroy our system memory mesh
        if (systemMemoryMesh != null)
        {
            // The buffers were cleared above first, since they were taken from this mesh.
            systemMemoryMesh.Dispose();
        }
        systemMemoryMesh = null;

        // Destroy our local device mesh as well
        if (localMemoryMesh != null)
        {
            localMemoryMesh.Dispose();
        }
        localMemoryMesh = null;

        // when the object is destroyed, do not call its finializer (deconstructor)
        GC.SuppressFinalize(this);
    }

    // Render the mesh with each of our material and texture sets with the device.  The opaque
    // parts are rendered first, and the parts that have alpha in their colors second.
    // Because we alwasy render the opaque stuff, it is always cheaper to send more non alpha areas
    // to the device rendering
    public void Render(Device device, bool canDrawOpaque, bool canDrawAlpha)
    {
        // throw an excection if we have no local memory mesh, because we need it for rendering
        if (localMemoryMesh == null)
        {
            // Thrown between InvalidateDeviceObjects and RestoreDeviceObjects, when no device copy
            // exists.
            throw new ArgumentException();
        }

        ////////////
        // if we want to render our opaque meshes
        if (canDrawOpaque)
        {
            // Subset i is drawn with materials[i] and textures[i]; with mesh materials turned off,
            // every subset is drawn here with whatever the device already has set.
            for (int i = 0; i < materials.Length; ++i)
            {
                // if we have isUsingMeshMaterials false, then we keep the material and texture already set on the device,
                // which allows us to create the mesh once, and have it use our
                // materials in rendering instead
                if (isUsingMeshMaterials)
                {
                    // if the alpha parts are rendered in the second pass, skip them here
                    if (canDrawAlpha)
                    {
                        // Diffuse alpha 254 and 255 count as opaque; 0 to 253 are left for the
                        // blended pass. When canDrawAlpha is false, those parts are drawn here
                        // unblended instead of being skipped.
                        if (materials[i].Diffuse.ToColor().A < 254)
                        {
                            continue;
                        }
                    }

                    // Set the material and texture, which means we aren't using the device material or textures from before
                    device.Material = materials[i];
                    // Stage 0 only; a null slot clears the stage so the part draws untextured.
                    device.SetTexture(0, textures[i]);
                }

                // Draw the mesh subset        
                localMemoryMesh.DrawSubset(i);        
            }
        }
            // draw our alpha meshes which by default are drawn second.  Therefore we render the opaque things either way
            // first to take advantage of any time short circuiting in the graphics pipeline
        if (canDrawAlpha && isUsingMeshMaterials)
        {
            // Setting this enables alpha blending, which allows things that have colors properly to turn out
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            // Standard "over" blending: result = source * alpha + destination * (1 - alpha). With
            // alpha 0.5, red over blue gives half of each.
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

            // step two --> render only the meshes that have an alpha in their colors, meaning we render only the transparent/thinly colored portions of the mesh
            for (int i = 0; i < materials.Length; ++i)
            {
                // only render the parts whose material has alpha in its color
                if (materials[i].Diffuse.ToColor().A < 254)
                {
                    // Set the material and texture, which means we aren't using the device material or textures from before
                    device.Material = materials[i];
                    // Drawn after all opaque parts so the blend reads finished colors behind them;
                    // this pass is skipped entirely when mesh materials are turned off.
                    device.SetTexture(0, textures[i]);

                    // Draw the mesh subset        
                    localMemoryMesh.DrawSubset(i);
                }
            }

            // stop rendering alpha blended, so that some other method that calls us can turn it back on and then back off
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }
    }
    
    /// <summary>
    /// Call when we want to render our graphics mesh
    /// </summary>
    /// <param name="device"></param>
    public void Render(Device device)
    {
        // rendering 
        Render(device, true, true);
    }



    /// <summary>
    /// Lcoal function that is used to get rid of all the buffers that we use in this file
    /// </summary>
    private void DisposeLocalBuffers(bool systemBuffers, bool localBuffers)
    {
        // clear our system memory buffers if the programmer user has
        // designated it to be clear
        if (systemBuffers)
        {
            /////////////////////////////
            // destroy our system memory buffers and associated references
            if (systemMemoryIndexBuffer != null)
            {
                // The two flags let the device reset paths drop only the device-side buffers and
                // keep the system ones, whose mesh is unchanged.
                systemMemoryIndexBuffer.Dispose();
            }
            systemMemoryIndexBuffer = null;
            if (systemMemoryVertexBuffer != null)
            {
                systemMemoryVertexBuffer.Dispose();
            }
            systemMemoryVertexBuffer = null;
        }

        // clear our local memory buffers if the programmer user has designated it to be
        // clear.  
        if (localBuffers)
        {
            ////////////////////////////////////////        
            // destroy our local device memory buffers
            if (localMemoryIndexBuffer != null)
            {
                // Clearing the fields makes the getters fetch fresh buffers from whichever mesh is
                // current on the next request.
                localMemoryIndexBuffer.Dispose();
            }
            localMemoryIndexBuffer = null;
            if (localMemoryVertexBuffer != null)
            {
                localMemoryVertexBuffer.Dispose();
            }
            localMemoryVertexBuffer = null;
        }
    }
}
