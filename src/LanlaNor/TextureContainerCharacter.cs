/*
 * Keeps textures keyed by mesh GUID for a character tagged as a texture-container object that is
 * not visible in play. AddTexturePack loads each texture from a memory stream into a TexturePack
 * and squares non-square images. It keeps the pack in texturePacks only if loading worked, and
 * later lookups scan that list by GUID. Each pack can also derive a white, alpha-only texture from
 * pixel brightness, built on demand. RemoveTexturePack disposes a pack and unregisters the
 * container from the graphic window once no packs remain, while Dispose releases every pack.
 */
using System;
using SlimDX.Direct3D9;
using SlimDX;
using System.IO;
using System.Collections;
using System.Drawing;

namespace LanlaNor
{
    [CharacterAttribute("TextureContainerObject", IsTextureContainerObject = true, IsPlayVisible = false)]
    public class TextureContainerCharacter : Character
    {
        /// <summary>
        /// Holds TexturePack items only; Dispose casts each entry back, so any other type added
        /// here would throw there.
        /// </summary>
        public ArrayList texturePacks = new ArrayList();
        public byte[] textureFileBytes;

        public TextureContainerCharacter(int characterID, int meshID, string meshGUID, bool isMeshIntrinsic,
                             string characterName, 
                             string typeName,
                             string characterGroupName, string characterGuid, bool isCharacterIntrinsic, string bodyMeshPath, string bodyMeshFileName, AbstractGraphicWindow graphicWindow, bool isInDesignMode, bool isInModifying)
            : base(characterID, meshID, meshGUID, isMeshIntrinsic, characterName, typeName, characterGroupName, characterGuid, isCharacterIntrinsic, bodyMeshPath, bodyMeshFileName, graphicWindow, isInDesignMode, isInModifying)
        {
        }

        protected override void CreateAnimation(string file)
        {
            frameRoot = new FrameDerived();
            frameRoot.character = this;
            frameRoot.isBoneFrame = true;
            frameRoot.Name = FrameRootDefaultName;
            frameRoot.TransformationMatrix = SlimDX.Matrix.Identity;
            frameRoot.TransformMatrixPrev = frameRoot.TransformationMatrix;
        }

        public class TexturePack
        {
            public TextureContainerCharacter container;
            public string meshGuid;

            /// <summary>
            /// When true, the alphaed texture is simply the normal texture itself rather than a
            /// derived one.
            /// </summary>
            bool hasAlpha;
            /// <summary>
            /// Set by Dispose; nothing in this class reads it.
            /// </summary>
            public bool disposed = false;
            public Texture normalTexture;
            public Texture alphaedTexture;

            /// <summary>
            /// Returns a new texture whose pixels are white, with alpha taken from the source's
            /// brightness. Returns null for a null source or when any step throws. Example:
            /// brightness 0.5 gives (int)(127.5 + 0.5) = 128 alpha.
            /// </summary>
            public static Texture GetAlphaedTextureNormalTexture(Device device, Texture normalTexture)
            {
                if (normalTexture != null)
                {
                    try
                    {

                        Bitmap printableBitmap = null;
                        bool hasAlpha;
                        // Fills printableBitmap with a copy of the texture; the hasAlpha result is
                        // not used here.
                        My3DUtil.GetBitmapFromTexture(normalTexture, System.Drawing.Color.Empty, ref printableBitmap, out hasAlpha);

                        for (int i = 0; i < printableBitmap.Size.Width; i++)
                        {
                            for (int j = 0; j < printableBitmap.Size.Height; j++)
                            {
                                Color cl = printableBitmap.GetPixel(i, j);
                                // Adding .5 before the int cast rounds to nearest, and the clamps
                                // below keep the value within 0..255.
                                int alpha = (int)((cl.GetBrightness() * 255) + .5f);
                                if (alpha < 0)
                                {
                                    alpha = 0;
                                }
                                if (alpha > 255)
                                {
                                    alpha = 255;
                                }
                                Color clr = Color.FromArgb(alpha, 255, 255, 255);
                                printableBitmap.SetPixel(i, j, clr);
                            }

                        }

                        Texture t = My3DUtil.CreateTextureFromBitmap(printableBitmap, device);
                        // The bitmap is released only after the texture has been built from it.
                        printableBitmap.Dispose();
                        printableBitmap = null;
                        return t;
                    }
                    catch
                    {
                    }
                }
                // Reached for a null source or after any exception, including a failed bitmap
                // copy.
                return null;
            }


            /// <summary>
            /// Loads the texture from the stream and consumes it, then optionally builds the alpha
            /// version. On any failure normalTexture ends up null instead of an exception escaping.
            /// </summary>
            public TexturePack(TextureContainerCharacter container, string meshGuid,
                bool hasAlpha, MemoryStream textureFileStream, bool setAlphaedTexture)
            {
                this.container = container;
                this.meshGuid = meshGuid;
                this.hasAlpha = hasAlpha;
                try
                {
                    // Passing -1 for width, height and mip levels leaves them to the loader's
                    // defaults, while the format is forced to A8R8G8B8 in the managed pool.
                    normalTexture = Texture.FromStream(container.graphicWindow.DefaultDevice,
                        textureFileStream, -1, -1, -1, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8,
                            SlimDX.Direct3D9.Pool.Managed, SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror, SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror, 0);
                    Surface srfc = normalTexture.GetSurfaceLevel(0);
                    int width = srfc.Description.Width;
                    int height = srfc.Description.Height;
                    srfc.Dispose();
                    // Non-square images are reloaded as a square of the larger side; for 256x128,
                    // size is 256 and the texture becomes 256x256.
                    if (width != height)
                    {
                        // Rewinds the stream, because the first load already read through it.
                        textureFileStream.Position = 0;
                        normalTexture.Dispose();
                        normalTexture = null;
                        int size = Math.Max(width, height);
                        normalTexture = Texture.FromStream(container.graphicWindow.DefaultDevice,
                            textureFileStream, size, size, -1, SlimDX.Direct3D9.Usage.None, SlimDX.Direct3D9.Format.A8R8G8B8,
                                SlimDX.Direct3D9.Pool.Managed, SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror, SlimDX.Direct3D9.Filter.Triangle | SlimDX.Direct3D9.Filter.Mirror, 0);
                    }
                    // The caller's stream is closed here, so it cannot be reused after
                    // construction.
                    textureFileStream.Close();
                    textureFileStream = null;
                    // The alpha texture is built now when requested, or when the image already has
                    // alpha, in which case it only shares the normal texture.
                    if (setAlphaedTexture || this.hasAlpha)
                    {
                        SetAlphaedTexture();
                    }
                }
                catch
                {
                    // A null normalTexture is what AddTexturePack checks to decide not to store
                    // this pack.
                    if (normalTexture != null)
                    {
                        normalTexture.Dispose();
                        normalTexture = null;
                    }
                }
            }

            /// <summary>
            /// GetAlphaedTextureNormalTexture signals failure by returning null rather than
            /// throwing, so alphaedTexture can remain null. GetAlphaedTexture then tries again on
            /// its next call.
            /// </summary>
            void SetAlphaedTexture()
            {
                if(!hasAlpha)
                {

                    try
                    {
                        alphaedTexture = GetAlphaedTextureNormalTexture(container.graphicWindow.DefaultDevice, normalTexture);
                    }
                    catch(Exception )
                    {
                        // Falls back to the plain texture so callers still receive something
                        // drawable.
                        alphaedTexture = normalTexture;
                    }

                }else
                {
                    alphaedTexture = normalTexture;
                }
            }
            /// <summary>
            /// True returns the loaded texture as is; false returns the alpha version, building it
            /// lazily.
            /// </summary>
            public Texture GetTexture(bool isNormal)
            {
                if (isNormal)
                {
                    return normalTexture;
                }
                else
                {
                    return GetAlphaedTexture();
                }
            }
            public Texture GetNormalTexture()
            {
                return normalTexture;
            }

            /// <summary>
            /// Builds the alpha texture on first request. Returns null only when no normal texture
            /// was loaded or building the alpha one failed.
            /// </summary>
            public Texture GetAlphaedTexture()
            {
                if (alphaedTexture != null)
                {
                    return alphaedTexture;
                }
                else if (normalTexture != null)
                {
                    SetAlphaedTexture();
                    return alphaedTexture;
                }
                return null;
            }



            /// <summary>
            /// Delegates to the container, which both unlinks and disposes this pack.
            /// </summary>
            public void Remove()
            {
                container.RemoveTexturePack(this);

            }
            /// <summary>
            /// Releases both textures and marks the pack disposed; the fields keep their
            /// references.
            /// </summary>
            public void Dispose()
            {
                if (normalTexture != null)
                {
                    normalTexture.Dispose();
                }
                if (alphaedTexture != null)
                {
                    alphaedTexture.Dispose();
                }
                disposed = true;
            }
        }

        /// <summary>
        /// For a GUID already present, returns that pack and leaves textureFileStream unread,
        /// creating its alpha texture if setAlphaedTexture is true.
        /// </summary>
        public TexturePack AddTexturePack(string meshGuid,
                bool hasAlpha, MemoryStream textureFileStream, bool setAlphaedTexture)
        {
            TexturePack pk = GetTexturePack(meshGuid);
            if (pk != null)
            {
                if (setAlphaedTexture)
                {
                    pk.GetAlphaedTexture();
                }
                return pk;
            }
            // A new pack is returned even if its texture failed to load. It is only stored when
            // normalTexture is set, so a later call with the same GUID tries loading again.
            pk = new TexturePack(this, meshGuid, hasAlpha, textureFileStream, setAlphaedTexture);
            if (pk.normalTexture != null)
            {
                texturePacks.Add(pk);
            }
            return pk;
        }
        /// <summary>
        /// Linear search by ordinal string equality over texturePacks; returns the first match, or
        /// null when none matches.
        /// </summary>
        public TexturePack GetTexturePack(string meshGuid)
        {
            foreach (TexturePack tpack in texturePacks)
            {
                if (tpack.meshGuid == meshGuid)
                {
                    return tpack;
                }
            }
            return null;
        }
        /// <summary>
        /// Unlinks and disposes the pack; emptying the list also unregisters this container from
        /// graphicWindow.textureContainers.
        /// </summary>
        public void RemoveTexturePack(TexturePack txPack)
        {
            texturePacks.Remove(txPack);
            txPack.Dispose();
            if (texturePacks.Count == 0)
            {
                graphicWindow.textureContainers.Remove(this);
            }
        }

        /// <summary>
        /// Disposes and clears every pack but, unlike RemoveTexturePack, leaves the container
        /// registered with the graphic window.
        /// </summary>
        public override void Dispose()
        {
            foreach (object oj in this.texturePacks)
            {
                ((TexturePack)oj).Dispose();
            }
            this.texturePacks.Clear();
        }
    }
}
