using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class BumpMapViewer
	{
		// Set by the viewer's window once its view has been updated, so drawing may start.
		public bool canRender;

		private partial class GeneralGraphicWindow
		{
			private GraphicsFont drawingFont;
			private ViewControlManager viewControlManager;
			private LightManager lightManager;
			private Cursor normalCursor;
			// The cursor the window shows; the form takes it over when the mouse enters.
			private Cursor myCursor;
			private Cursor mouseUpCursor;
			private Cursor rotateViewCursor;
			private Cursor panViewCursor;
			private Cursor zoomViewCursor;

			private partial class ViewControlManager
			{
				private GeneralGraphicWindow graphicWindow;
			}
		}
	}
}
