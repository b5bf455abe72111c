using System;
using System.Collections;
using SlimDX.Direct3D9;

namespace LanlaNor
{
	/// <summary>
	/// One texture file shared by all characters of a kind, loaded once per device. The path
	/// is relative to the application folder, like EffectContainer's effect files.
	/// </summary>
	public class GeneralTextureContainer
	{
		private string filePath;
		/// <summary>
		/// devices and textures are parallel lists: one loaded texture (or null after a failed
		/// load) per device.
		/// </summary>
		private ArrayList devices = new ArrayList();
		private ArrayList textures = new ArrayList();

		public GeneralTextureContainer(string filePath)
		{
			this.filePath = filePath;
		}

		public void BuildTexture(Device device)
		{
			// A device gets only one entry, so building again replaces the old texture.
			this.DeleteTexture(device);

			Texture texture = null;
			try
			{
				texture = Texture.FromFile(device, AbstractGraphicWindow.ApplicationFolderPath + "\\" + this.filePath);
			}
			catch (Exception ex)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}

			this.devices.Add(device);
			this.textures.Add(texture);
		}

		public void DeleteTexture(Device device)
		{
			int index = this.devices.IndexOf(device);
			if (index != -1)
			{
				if (this.textures[index] != null)
				{
					((Texture)this.textures[index]).Dispose();
				}
				this.devices.RemoveAt(index);
				this.textures.RemoveAt(index);
			}
		}

		/// <summary>
		/// The texture loaded for the device, or null when none was built or the load failed.
		/// </summary>
		public Texture GetTexture(Device device)
		{
			int index = this.devices.IndexOf(device);
			return index != -1 ? (Texture)this.textures[index] : null;
		}
	}
}
