/*
 * Loads an image either from a file picked on disk or from a stored character mesh, and turns it
 * into texture file bytes, a small thumbnail bitmap, an alpha flag and a width-to-height ratio.
 * GetTextureFromSource routes to the disk path or the store path. Each path shows a selection
 * dialog when needed, switches cursors to waiting and then calls a Fetch overload. Fetch reads the
 * image size with System.Drawing, builds a Direct3D texture (rescaled, or reloaded square), keeps
 * the bytes to store and builds the thumbnail. GetThumbneilBitmapFromTexture then reports whether
 * the texture has alpha.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;

namespace LanlaNor.AnimationDesign
{
    public class ImageFileFetcher
    {
        /// <summary>
        /// Cap on each side of an image before it becomes a texture. The file overload clamps the
        /// chosen texture size to it, and the stream overload scales anything larger down to
        /// exactly this size.
        /// </summary>
        public const int maxWidth = 4096;
        public const int maxHeight = 4096;

        /// <summary>
        /// Keeps the name between the last backslash and the last dot and appends ".JPG", e.g.
        /// "C:\tex\wood.png" gives "wood.JPG". With no backslash, LastIndexOf returns -1, so
        /// "wood.png" also gives "wood.JPG". The name must contain a dot after any backslash, or
        /// the computed length is negative.
        /// </summary>
        public static string ChangeFileExtension( string file)
        {
            return file.Substring( file.LastIndexOf( '\\' ) + 1, file.LastIndexOf( '.' ) - file.LastIndexOf( '\\' ) - 1 ) + ".JPG";
        }

        /// <summary>
        /// Same as the main overload with no file name given. The disk path therefore always opens
        /// its file dialog, and the store path shows its error messages.
        /// </summary>
        public static bool GetTextureFromSource( bool isFromSystem, FrontOperationForm form, bool multiSelect, 
            BaseGraphicWindow graphicWindow, Device device, 
            int bitmapWidth, int bitmapHeight, System.Drawing.Color backColor, 
            out byte[] bytes, out System.Drawing.Bitmap bitmap, out bool hasAlpha, 
            out string skinName, out string fileName, out float heightWidthRatio, out string originalFileName)
        {
            return ImageFileFetcher.GetTextureFromSource( null, isFromSystem, form, multiSelect, graphicWindow, device, bitmapWidth, 
                bitmapHeight, backColor, out  bytes, out bitmap, out hasAlpha, out skinName,
                out  fileName, out  heightWidthRatio, out originalFileName );
        }

        /// <summary>
        /// Picks the disk or store route. A non-null fileNameIn skips the disk file dialog. On the
        /// store route it only suppresses error messages, and the store selection dialog is still
        /// shown. All outputs are preset so that every out parameter has a defined value even when
        /// the chosen route fails early.
        /// </summary>
        public static bool GetTextureFromSource( string fileNameIn, bool isFromSystem, FrontOperationForm form, bool multiSelect, 
            BaseGraphicWindow graphicWindow, Device device, 
            int bitmapWidth, int bitmapHeight, System.Drawing.Color backColor, 
            out byte[] bytes, out System.Drawing.Bitmap bitmap, out bool hasAlpha, 
            out string skinName, out string fileName, out float heightWidthRatio, out string originalFileName)
        {
            bytes = null;
            bitmap = null;
            hasAlpha = false;
            skinName = null;
            fileName = null;
            heightWidthRatio = 1f;
            originalFileName = null;

            bool result;
            if ( isFromSystem )
            {
                result = GetTextureFromSystem( fileNameIn, form, graphicWindow, multiSelect, device, bitmapWidth, bitmapHeight, backColor,
                  out bytes, out bitmap, out hasAlpha, out skinName, out fileName, out heightWidthRatio, out originalFileName );
            }
            else
            {
                result = GetTextureFromStore( form, graphicWindow, device, bitmapWidth, 
                    bitmapHeight, backColor, fileNameIn != null,
                 out bytes, out bitmap, out hasAlpha, out skinName, out fileName, out heightWidthRatio );
            }

			// Both routes set the form's cursor to waiting but only restore the main form's
			// cursor, so the form cursor is reset here whatever the result.
			if ( form != null )
			{
				form.Cursor = Cursors.Default;
			}

            return result;
        }

        /// <summary>
        /// Asks the user to pick a character mesh and loads its image from the mesh's stored folder
        /// through the stream Fetch. It returns false on cancel, on a failed load and on any
        /// exception. The caller's form cursor is left for GetTextureFromSource to reset.
        /// </summary>
        private static bool GetTextureFromStore( FrontOperationForm form, BaseGraphicWindow graphicWindow, Device device, int bitmapWidth, int bitmapHeight, 
            System.Drawing.Color backColor, bool errorMsgSupressed, out byte[] bytes, out System.Drawing.Bitmap bitmap, out bool hasAlpha, 
            out string skinName, out string fileName, out float heightWidthRatio )
        {
            bytes = null;
            bitmap = null;
            hasAlpha = false;
            skinName = null;
            fileName = null;
            heightWidthRatio = 1f;
            TextureFetchForm selectForm = new TextureFetchForm( graphicWindow, null, null, null );
            if ( selectForm.ShowDialog() == DialogResult.OK )
            {
				// The main form's cursor is saved before switching to waiting, so every exit below
				// can put it back.
				Cursor formerCursor = graphicWindow.mainForm.Cursor;
				graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				if ( form != null )
				{
					form.Cursor = Cursors.WaitCursor;
				}
                int characterID = selectForm.selectedCharacterID;
                int meshID = selectForm.selectedMeshID;
                try
                {
                    MemoryStream textureFileStream;
                    ArrayList contentFileNames;
                    ArrayList evironmentFileStreams;
                    ArrayList extraFileStreams;
                    // Reading the mesh folder fills the content names and the extra streams. An
                    // empty content list makes the index on the next line throw, which lands in
                    // the catch below.
                    AnimationStorer.CharacterSourceClerk.Read( AnimationStorer.GetCharacterIndividualMeshFolderPath( 
                        characterID, meshID ), out textureFileStream, out contentFileNames, out evironmentFileStreams, 
                        out extraFileStreams);
                    fileName = (string) contentFileNames[ 0 ];
                    skinName = selectForm.selectedCharacterMeshName;
                    // The first extra stream holds the image. When there is none, null is passed,
                    // and the stream Fetch fails on the null stream inside its own try and returns
                    // false.
                    if ( !ImageFileFetcher.Fetch( extraFileStreams != null && extraFileStreams.Count > 0 
                        ? (MemoryStream) extraFileStreams[0] : null, device,
                        bitmapWidth, bitmapHeight, backColor, 
                        out bytes, out bitmap, out hasAlpha, out heightWidthRatio ) )
                    {
                        // Rendering is switched on while the message box is open. Afterwards it is
                        // switched back off and the scene is redrawn once.
                        if (form != null)
                        {
                            form.CanRenderAllTime = true; 
                        }

						if ( !errorMsgSupressed )
						{
							MessageBox.Show( "The selected file is invalid." );
						}
						if ( form != null )
						{
							form.CanRenderAllTime = false;
							form.UpdateScene();
						}

						graphicWindow.mainForm.Cursor = formerCursor;
                        selectForm.Dispose();
                        return false;
                    }

					// On success only the main form's cursor is restored. The form's own cursor is
					// reset later in GetTextureFromSource.
					graphicWindow.mainForm.Cursor = formerCursor;

                    selectForm.Dispose();
                    return true;
                }
                catch
                {
                    // Any exception from reading the folder or indexing the lists ends up here
                    // with the same message and redraw as a failed Fetch. Control then falls
                    // through to restore the cursor and return false.
                    if ( form != null )
                    {
                        form.CanRenderAllTime = true; 
                    }
                    if ( !errorMsgSupressed )
                    {
                        System.Windows.Forms.MessageBox.Show( "The selected file is invalid." );
                    }
                    if ( form != null )
                    {
                        form.CanRenderAllTime = false;
                        form.UpdateScene();
                    }
                }
				
				graphicWindow.mainForm.Cursor = formerCursor;
			}

            // Reached after a cancelled dialog or after the catch, so the dialog is disposed on
            // every exit.
            selectForm.Dispose();
            return false;
        }

        /// <summary>
        /// Loads an image file, either the given path or one chosen in a file dialog, through the
        /// path-based Fetch with alpha checking. On success it fills the skin name (the file name
        /// without extension), the stored file name and the full original path.
        /// </summary>
        private static bool GetTextureFromSystem( string fileNameIn, FrontOperationForm form, BaseGraphicWindow graphicWindow, bool multiSelect, Device device, int bitmapWidth, int bitmapHeight, System.Drawing.Color backColor,
            out byte[] bytes, out System.Drawing.Bitmap bitmap, out bool hasAlpha, out string skinName, out string fileName, out float heightWidthRatio, out string originalFileName)
        {
            bytes = null;
            bitmap = null;
            hasAlpha = false;
            skinName = null;
            fileName = null;
            heightWidthRatio = 1f;
            originalFileName = null;

            string fileName2 = fileNameIn;
            // Without a given name, the dialog opens in the application's Sample Textures folder.
            // Filter index 1 selects "All files".
            if ( fileNameIn == null )
            {
                MyOpenFileDialog selectionDialog = new MyOpenFileDialog( 
                    graphicWindow, form, true,  
                    String.Concat( AbstractGraphicWindow.ApplicationFolderPathData, "\\Media\\Sample Textures" ), 
                    "All files (*.*)|*.*|jpg files (*.jpg)|*.jpg|bmp files (*.bmp)|*.bmp|tga files (*.tga)|*.tga|dds files (*.dds)|*.dds|png files (*.png)|*.png",
                    1, multiSelect, false );
                // Cancelling returns before any cursor or rendering state has been changed.
                if ( DialogResult.OK != selectionDialog.ShowMyDialog() )
                {
                    return false;
                }
                fileName2 = selectionDialog.FileName;
            }

            if ( fileName2 != null )
            {
                Cursor formerCursor = graphicWindow.mainForm.Cursor;
                graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				if ( form != null )
				{
					form.Cursor = Cursors.WaitCursor;
                    // Continuous rendering is turned off for the load. On failure it is briefly
                    // turned on around the message box and off again.
                    form.CanRenderAllTime = false;
				}

                bool resized;
                if ( !ImageFileFetcher.Fetch( fileName2, device, bitmapWidth, bitmapHeight, backColor, 
                    out bytes, out bitmap, out hasAlpha, out resized, out heightWidthRatio ) )
                {
                    if ( form != null )
                    {
                        form.CanRenderAllTime = true;
                    }                   
                    // The message only appears when the user picked the file in the dialog. A
                    // caller-supplied path fails silently.
                    if ( fileNameIn == null )
                    {
                        System.Windows.Forms.MessageBox.Show( "The selected file is invalid." );
                    }
                    if ( form != null )
                    {
                        form.CanRenderAllTime = false;
                        form.UpdateScene();
                    }

                    graphicWindow.mainForm.Cursor = formerCursor;
                    // The 3D environment is refreshed on both failure and success after the cursor
                    // is restored.
                    graphicWindow.Refresh3DEvironment();
                    return false;
                }
                skinName = AnimationStorer.GetFileNameNoExtensionFromFullName( fileName2 );
                fileName = AnimationStorer.GetFileNameFromFullName( fileName2 );
                // When Fetch rescaled the image, the stored bytes are PNG data from the rescale,
                // and the stored name is changed with ChangeFileExtension, e.g. "wood.bmp" becomes
                // "wood.JPG".
                if ( resized )
                {
                    fileName = ChangeFileExtension( fileName );
                }

                graphicWindow.mainForm.Cursor = formerCursor;
                graphicWindow.Refresh3DEvironment();
                // originalFileName is set only on success and keeps the full path, unlike
                // fileName.
                originalFileName = fileName2;
                return true;
            }

            // Reached only when no file name exists after the dialog step.
            if ( form != null )
            {
                form.CanRenderAllTime = false;
            }
            return false;
        }

        /// <summary>
        /// Only the bytes and the alpha flag are needed here. The thumbnail is built at 8x8 on
        /// black and thrown away, along with the resize flag and the ratio.
        /// </summary>
        public static bool Fetch( string file, Device device, out byte[] textureFileBytes, out bool hasAlpha )
        {
            int bitmapWidth = 8;
            int bitmapHeight = 8;
            System.Drawing.Color backColor = System.Drawing.Color.Black;
            System.Drawing.Bitmap bitmapSave = null;
            bool resized;
            float heightWidthRatio;
			return Fetch( file, device, bitmapWidth, bitmapHeight, backColor,
				out textureFileBytes, out bitmapSave, out hasAlpha, out resized, out heightWidthRatio );
        }

        /// <summary>
        /// Always checks alpha, so hasAlpha reflects the texture contents.
        /// </summary>
        public static bool Fetch( string file, Device device, int bitmapWidth, 
            int bitmapHeight, System.Drawing.Color backColor, out byte[] textureFileBytes, out System.Drawing.Bitmap bitmapSave, out bool hasAlpha,
            out bool resized, out float heightWidthRatio )
        {
            return ImageFileFetcher.Fetch( file, device, bitmapWidth,
                bitmapHeight, backColor, true,
                out textureFileBytes, out bitmapSave, out hasAlpha, out resized, out heightWidthRatio );
        }

		/// <summary>
		/// Builds a texture from the file to get the kept bytes and the alpha flag, plus a
		/// thumbnail of bitmapWidth by bitmapHeight. Any exception from the texture steps is caught
		/// by the outer try and returns false with the outputs cleared.
		/// </summary>
		public static bool Fetch( string file, Device device, int bitmapWidth,
			int bitmapHeight, System.Drawing.Color backColor, bool checkAlphaState, 
            out byte[] textureFileBytes, out System.Drawing.Bitmap bitmapSave, out bool hasAlpha,
                out bool resized, out float heightWidthRatio )
		{
			heightWidthRatio = 1f;
            resized = false;
			bitmapSave = null;
			hasAlpha = false;
			try
			{
				byte[] readBytes = null;
                System.Drawing.Bitmap bitmapForInfo = null;
                try
                {
                    // This first load is only for the size and the ratio. If it fails, the resize
                    // branch is skipped and Texture.FromFile is still attempted, which either
                    // throws into the outer catch or proceeds with the ratio left at 1.
                    bitmapForInfo = (System.Drawing.Bitmap)Image.FromFile( file );
                    // The ratio is width divided by height, e.g. a 200x100 image gives 2.
                    heightWidthRatio = (float)bitmapForInfo.Width/(float)bitmapForInfo.Height;

                }
                catch ( Exception exception )
                {
                    if ( AbstractGraphicWindow.DebugingStatic )
                    {
                        System.Windows.Forms.MessageBox.Show( exception.ToString()  );
                    }
                    bitmapForInfo = null;
                }
				Texture imageTexture = null;
                if (bitmapForInfo != null)
                {
                    // GetBestTextureSize gives a target per side, capped at maxWidth and
                    // maxHeight.
                    int adjustedWidth = Math.Min( maxWidth, My3DUtil.GetBestTextureSize( bitmapForInfo.Width ) );
                    int adjustedHeight = Math.Min( maxHeight, My3DUtil.GetBestTextureSize( bitmapForInfo.Height ) );
                    // Rescaling happens only when both width and height differ from their targets.
                    // If only one side differs, the image goes through the direct file load below.
                    if ( adjustedWidth != bitmapForInfo.Width && adjustedHeight != bitmapForInfo.Height )
                    {
                        resized = true;
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap( bitmapForInfo, new System.Drawing.Size( adjustedWidth, adjustedHeight ) );
                        System.IO.MemoryStream memoryStream = new MemoryStream();
                        // In the rescaled case the kept bytes are the PNG encoding of the rescaled
                        // bitmap, not the original file.
                        bitmap.Save( memoryStream, System.Drawing.Imaging.ImageFormat.Png );
                        memoryStream.Position = 0;
                        readBytes = new byte[ memoryStream.Length ];
                        memoryStream.Read( readBytes, 0, (int)memoryStream.Length );
                        memoryStream.Close();
                        imageTexture = My3DUtil.CreateTextureFromBitmap( bitmap, device );
                        bitmap.Dispose();
                    }
                    bitmapForInfo.Dispose();
                }

                if ( !resized )
                {
                    imageTexture = Texture.FromFile( device, file, -1, -1, -1,
                        Usage.None, Format.A8R8G8B8,
                        SlimDX.Direct3D9.Pool.Managed, Filter.Linear,
                        Filter.Linear, 0 );
                    Surface surface = imageTexture.GetSurfaceLevel( 0 );
                    int adjustedWidth = surface.Description.Width;
                    int adjustedHeight = surface.Description.Height;
                    surface.Dispose();
                    // A non-square texture is reloaded at its larger side in both directions, e.g.
                    // a 512x256 surface is reloaded as 512x512.
                    if ( adjustedWidth != adjustedHeight )
                    {
                        imageTexture.Dispose();
                        int newSize = Math.Max( adjustedWidth, adjustedHeight );
                        imageTexture = Texture.FromFile( device, file, newSize, newSize, -1,
                            Usage.None, Format.A8R8G8B8,
                            SlimDX.Direct3D9.Pool.Managed, Filter.Linear,
                            Filter.Linear, 0 );
                    }

                    // Without rescaling, the kept bytes are the file's original contents.
                    FileStream fileStream = new FileStream( file, FileMode.Open, FileAccess.Read );
                    readBytes = new byte[ fileStream.Length ];
                    fileStream.Read( readBytes, 0, (int)fileStream.Length );
                    fileStream.Close();
                }
				// Both a texture and bytes are needed for success. Otherwise all outputs are
				// cleared and false is returned.
				if ( imageTexture != null && readBytes != null )
				{				
                    System.Drawing.Bitmap bitmap = null;
                    try
                    {
                        // The thumbnail is always scaled from the original file to the requested
                        // size, ignoring aspect. If this fails, bitmapSave stays null and
                        // GetThumbneilBitmapFromTexture builds the thumbnail from the texture
                        // instead.
                        using ( System.Drawing.Bitmap fileImage = (System.Drawing.Bitmap)Image.FromFile( file ) )
                        {
                            bitmap = new System.Drawing.Bitmap( fileImage, new System.Drawing.Size( bitmapWidth, bitmapHeight ) );
                        }
                    }
                    catch ( Exception exception )
                    {
                        if ( AbstractGraphicWindow.DebugingStatic )
                        {
                            System.Windows.Forms.MessageBox.Show( exception.ToString() );
                        }
                    }

                    if ( bitmap != null )
                    {
                        bitmapSave = bitmap;
                    }

					// With alpha checking off, hasAlpha stays false and bitmapSave may remain
					// null.
					if ( checkAlphaState  )
					{
						GetThumbneilBitmapFromTexture( imageTexture, backColor, bitmapWidth, bitmapHeight, ref bitmapSave,
							out hasAlpha );
					}
					textureFileBytes = readBytes;
                    // The texture is only used to derive the outputs and is released before
                    // returning.
                    imageTexture.Dispose();
					return true;
				}
				textureFileBytes = null;
				bitmapSave = null;
				hasAlpha = false;
				return false;
			}
			catch
			{
				textureFileBytes = null;
				bitmapSave = null;
				hasAlpha = false;
				return false;
			}
        }

        /// <summary>
        /// Same job as the file overload but reads from a stream, always checks alpha and puts
        /// textures in the system memory pool. The stream's position is reset before each read. In
        /// the path without downsizing, the caller's stream is closed and disposed, so it cannot be
        /// reused afterwards.
        /// </summary>
        public static bool Fetch( MemoryStream textureFileStream, Device device, int bitmapWidth, int bitmapHeight, 
            System.Drawing.Color backColor, out byte[] textureFileBytes, out System.Drawing.Bitmap bitmapSave, out bool hasAlpha
            , out float heightWidthRatio )
        {
            heightWidthRatio = 1f;
            bitmapSave = null;
            try
            {
                textureFileStream.Position = 0;
                byte[] readBytes = null;
                System.Drawing.Bitmap bitmapForInfo = null;
                try
                {
                    bitmapForInfo = (System.Drawing.Bitmap)Image.FromStream( textureFileStream );
                    heightWidthRatio = (float)bitmapForInfo.Width / (float)bitmapForInfo.Height;

                }
                catch
                {
                    bitmapForInfo = null;
                }
                Texture imageTexture = null;
                bool downsized = false;
                if ( bitmapForInfo != null )
                {
                    // Any side above the cap scales the whole image to exactly 4096x4096, so
                    // aspect is not kept, e.g. 5000x2000 becomes 4096x4096. The kept bytes then
                    // become the PNG of that bitmap.
                    if ( bitmapForInfo.Width > maxWidth || bitmapForInfo.Height > maxHeight )
                    {
                        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap( bitmapForInfo, new System.Drawing.Size( maxWidth, maxHeight ) );
                        MemoryStream memoryStream = new MemoryStream();
                        bitmap.Save( memoryStream, System.Drawing.Imaging.ImageFormat.Png );
                        memoryStream.Position = 0;
                        readBytes = new byte[ memoryStream.Length ];
                        memoryStream.Read( readBytes, 0, (int)memoryStream.Length );
                        memoryStream.Close();
                        memoryStream.Dispose();
                        imageTexture = My3DUtil.CreateTextureFromBitmap( bitmap, device, Usage.None, SlimDX.Direct3D9.Pool.SystemMemory );
                        downsized = true;
                        bitmap.Dispose();
                    }
                    bitmapForInfo.Dispose();
                }
                if ( !downsized )
                {
                    textureFileStream.Position = 0;
                    imageTexture = Texture.FromStream( device, textureFileStream, -1, -1, -1,
                        Usage.None, Format.A8R8G8B8,
                        SlimDX.Direct3D9.Pool.SystemMemory, Filter.Linear,
                        Filter.Linear, 0 );
                    Surface surface = imageTexture.GetSurfaceLevel( 0 );
                    int adjustedWidth = surface.Description.Width;
                    int adjustedHeight = surface.Description.Height;
                    surface.Dispose();
                    // Same square reload as in the file overload. The position is rewound because
                    // the first load has consumed the stream.
                    if ( adjustedWidth != adjustedHeight )
                    {
                        imageTexture.Dispose();
                        textureFileStream.Position = 0;
                        int newSize = Math.Max( adjustedWidth, adjustedHeight );
                        imageTexture = Texture.FromStream( device, textureFileStream, newSize, newSize, -1,
                            Usage.None, Format.A8R8G8B8,
                            SlimDX.Direct3D9.Pool.SystemMemory, Filter.Linear,
                            Filter.Linear, 0 );
                    }

                    textureFileStream.Position = 0;
                    readBytes = new byte[ textureFileStream.Length ];
                    textureFileStream.Read( readBytes, 0, (int)textureFileStream.Length );
                    textureFileStream.Close();
                    textureFileStream.Dispose();
                }

                System.Drawing.Bitmap bitmapSave2 = null;
                try
                {
                    // The thumbnail is decoded from the kept bytes: the PNG when downsized,
                    // otherwise the original stream contents. A decode failure is ignored, and the
                    // texture-based thumbnail takes over.
                    using ( MemoryStream thumbnailStream = new MemoryStream( readBytes ) )
                    using ( System.Drawing.Bitmap streamImage = (System.Drawing.Bitmap)Image.FromStream( thumbnailStream ) )
                    {
                        bitmapSave2 = new System.Drawing.Bitmap( streamImage, new System.Drawing.Size( bitmapWidth, bitmapHeight ) );
                    }
                }
                catch
                {
                }

                if ( bitmapSave2 != null )
                {
                    bitmapSave = bitmapSave2;
                }
                GetThumbneilBitmapFromTexture( imageTexture, backColor, bitmapWidth, bitmapHeight, ref bitmapSave,
                    out hasAlpha );
                textureFileBytes = readBytes;
                imageTexture.Dispose();
                return true;
            }
            catch
            {
                textureFileBytes = null;
                bitmapSave = null;
                hasAlpha = false;
                return false;
            }
        }

        /// <summary>
        /// Reads the alpha flag from the texture through My3DUtil.GetBitmapFromTexture. When the
        /// caller passed no bitmap, the bitmap produced there is scaled to the thumbnail size and
        /// returned.
        /// </summary>
        private static void GetThumbneilBitmapFromTexture( Texture texture,
            System.Drawing.Color backColor, int bitmapWidth, int bitmapHeight, ref System.Drawing.Bitmap bitmap,
            out bool hasAlpha )
        {
            bool bitmapIsNull = bitmap == null;
            System.Drawing.Bitmap bitmapIn = bitmap;
            My3DUtil.GetBitmapFromTexture( texture, backColor, ref bitmapIn, out hasAlpha );
            // Only the null case replaces the caller's bitmap. Otherwise the caller keeps the
            // reference it passed in, and whatever bitmapIn ends up holding is not copied back.
            if ( bitmapIsNull )
            {
                bitmap = new System.Drawing.Bitmap( bitmapIn, new System.Drawing.Size( bitmapWidth, bitmapHeight ) );
            }
        }
    }
}
