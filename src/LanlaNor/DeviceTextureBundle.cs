/*
 * Loads one image into a separate Direct3D 9 texture for each present target of a graphic window,
 * and keeps the devices and textures in two parallel lists. Every Create overload passes into the
 * five-argument one, which picks its source by priority: bitmap, then file name, then stream or
 * byte array. Any exception disposes the textures built so far and returns null. A bundle can be
 * shallow-copied, checked for transparency through its first texture, and disposed; the static
 * checker bundle is released through DisposeStatic.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor
{
	public class DeviceTextureBundle
	{
		/// <summary>
		/// Parallel to textures: entry i of textures was created on entry i of devices, because
		/// Create always appends to both lists together.
		/// </summary>
		public ArrayList devices = new ArrayList();
		public ArrayList textures = new ArrayList();
		
		/// <summary>
		/// Shared bundle released by DisposeStatic; nothing in this class assigns it.
		/// </summary>
		static public DeviceTextureBundle checkerTextureBundle;
		
		/// <summary>
		/// Creates textures from an image file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="graphicWindow"></param>
		/// <returns></returns>
		public static DeviceTextureBundle Create(string fileName, AbstractGraphicWindow graphicWindow)
		{
			return Create(fileName, null, null, graphicWindow);
		}
		
		/// <summary>
		/// Creates textures from a stream (e.g. a MemoryStream).
		/// </summary>
		/// <param name="mst"></param>
		/// <param name="graphicWindow"></param>
		/// <returns></returns>
		public static DeviceTextureBundle Create(Stream mst, AbstractGraphicWindow graphicWindow)
		{
			return Create(null, mst, null, graphicWindow);
		}
		
		/// <summary>
		/// Creates textures from a byte array.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="graphicWindow"></param>
		/// <returns></returns>
		public static DeviceTextureBundle Create(byte[] bytes, AbstractGraphicWindow graphicWindow)
		{
			return Create(null, null, bytes, graphicWindow);
		}
		
		/// <summary>
		/// Creates textures.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="mst"></param>
		/// <param name="bytes"></param>
		/// <param name="graphicWindow"></param>
		/// <returns></returns>
		public static DeviceTextureBundle Create(string fileName, Stream mst, byte[] bytes, AbstractGraphicWindow graphicWindow)
		{
			return Create(fileName, mst, bytes, (Bitmap)null, graphicWindow);
		}
		
		/// <summary>
		/// Creates textures.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="mst"></param>
		/// <param name="bytes"></param>
		/// <param name="bitmap"></param>
		/// <param name="graphicWindow"></param>
		/// <returns></returns>
		public static DeviceTextureBundle Create(string fileName, Stream mst, byte[] bytes, Bitmap bitmap, AbstractGraphicWindow graphicWindow)
		{
			DeviceTextureBundle ret = null;
			
			// A null window returns null without looking at any source.
			if (graphicWindow != null) {
				try {
					ret = new DeviceTextureBundle();
					
					// Once an earlier source is non-null, later ones are ignored; for example, if
					// both bitmap and fileName are given, only the bitmap is used.
					if (bitmap != null) {
						foreach(AbstractGraphicWindow.PresentTarget pt in graphicWindow.presentTargets) {
							Texture texture = My3DUtil.CreateTextureFromBitmap(bitmap, pt.device);
							ret.devices.Add(pt.device);
							ret.textures.Add(texture);
						}
					}
					else if (fileName != null) {
						foreach(AbstractGraphicWindow.PresentTarget pt in graphicWindow.presentTargets) {
							// Loads one mip level in A8R8G8B8 format into the managed pool, which
							// is the 4-byte layout that IsTransparent reads.
							Texture texture = Texture.FromFile(pt.device, fileName, -1, -1, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Triangle | Filter.Mirror, Filter.Triangle | Filter.Mirror, 0);
							ret.devices.Add(pt.device);
							ret.textures.Add(texture);
						}
					}
					else {
						// If bytes is also null, the MemoryStream constructor throws, and the
						// catch below turns that into a null result.
						if (mst == null) {
							mst = new MemoryStream(bytes);
						}
						mst.Position = 0;
						foreach(AbstractGraphicWindow.PresentTarget pt in graphicWindow.presentTargets) {
							// Rewinds before each device, because the previous FromStream call
							// advanced the position and the next device would otherwise read from
							// the end.
							mst.Position = 0;
							Texture texture = Texture.FromStream(pt.device, mst, -1, -1, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.Triangle | Filter.Mirror, Filter.Triangle | Filter.Mirror, 0);
							ret.devices.Add(pt.device);
							ret.textures.Add(texture);
						}
						// A stream supplied by the caller is closed here too, so the caller can't
						// reuse it after a successful call.
						mst.Close();
					}
				}
				catch (System.Exception e) {
					if (AbstractGraphicWindow.IsGBImgTesting) {
						MessageBox.Show("Loading BG image failed: " + fileName + "\r" + e.ToString());
					}
					// Releases the textures already created for earlier targets before the
					// failure.
					if (ret != null) {
						ret.Dispose();
					}
					ret = null;
				}
			}
			
			return ret;
		}
		
		/// <summary>
		/// Returns whether the first texture has any pixel that is not fully opaque.
		/// </summary>
		public static bool IsTransparent(DeviceTextureBundle txBundle)
		{
			bool isTransparent = false;
			if (txBundle != null && txBundle.textures.Count > 0) {
				Texture texture = (Texture)txBundle.textures[0];
				try {
					Surface s = texture.GetSurfaceLevel(0);
					int width = s.Description.Width;
					int height = s.Description.Height;
					s.Dispose();
					DataRectangle rectangle = texture.LockRectangle(0, LockFlags.NoDirtyUpdate | LockFlags.NoSystemLock | LockFlags.ReadOnly);
					// Holds 4 bytes per pixel; for a 2x2 texture that is 16 bytes, with the alpha
					// bytes at offsets 3, 7, 11 and 15.
					byte[] imgBytes = new byte[4 * width * height];
					rectangle.Data.Seek(0, SeekOrigin.Begin);
					rectangle.Data.Read(imgBytes, 0, imgBytes.Length);
					for (int c_pos = 0; c_pos < width * height; c_pos++) {
						int a = imgBytes[4 * c_pos + 3];
						// Alpha values 254 and 255 both count as opaque; the scan stops at the
						// first lower value.
						if (a < 254) {
							isTransparent = true;
							break;
						}
					}
					texture.UnlockRectangle(0);
				}
				catch (Exception e) {
					if (AbstractGraphicWindow.DebugingStatic) {
						MessageBox.Show(e.ToString());
					}
					try {
						// The exception may have come after LockRectangle, so an unlock is tried
						// here; if the lock never happened, the error from the unlock is
						// swallowed.
						texture.UnlockRectangle(0);
					}
					catch (Exception ee) {
						if (AbstractGraphicWindow.DebugingStatic) {
							MessageBox.Show(ee.ToString());
						}
					}
				}
			}
			
			return isTransparent;
		}
		
		/// <summary>
		/// Returns a shallow copy that shares the devices and textures.
		/// </summary>
		/// <returns></returns>
		public DeviceTextureBundle Clone()
		{
			// Only the lists are new; disposing either bundle disposes the texture objects that
			// both bundles share.
			DeviceTextureBundle clone = new DeviceTextureBundle();
			foreach (object device in devices) {
				clone.devices.Add(device);
			}
			foreach (object texture in textures) {
				clone.textures.Add(texture);
			}
			return clone;
		}
		
		public void Dispose()
		{
			// Only textures are disposed; the devices, taken from the window's present targets,
			// are left untouched and both lists keep their entries.
			foreach (Texture texture in textures) {
				if (texture != null) {
					texture.Dispose();
				}
			}
		}
		
		public static void DisposeStatic()
		{
			if (checkerTextureBundle != null) {
				checkerTextureBundle.Dispose();
			}
		}
	}
}
