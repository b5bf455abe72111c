using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class BumpMapViewer
	{
		// The mesh shown with its vertex member array, materials, texture pixels and normal map file.
		private Mesh mesh;
		private int[] vertMemberArray;
		private ExtendedMaterial[] materials;
		private int[][,] textures;
		private string mapFile;
		private GeneralGraphicWindow viewerWindow;

		public BumpMapViewer(Mesh mesh, int[] vertMemberArray, ExtendedMaterial[] materials,
				int[][,] textures, string mapFile, BaseGraphicWindow graphicWindow)
			: this(mesh, vertMemberArray, materials, textures, mapFile, graphicWindow, null)
		{
		}

		public BumpMapViewer(Mesh mesh, int[] vertMemberArray, ExtendedMaterial[] materials,
				int[][,] textures, string mapFile, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
			: base(graphicWindow, parentForm)
		{
			this.mesh = mesh;
			this.vertMemberArray = vertMemberArray;
			this.materials = materials;
			this.textures = textures;
			this.mapFile = mapFile;
			this.Text = "Normal Map Viewer";
			// The viewer draws into the form itself.
			this.viewerWindow = new GeneralGraphicWindow(this, this);
		}
	}
}
