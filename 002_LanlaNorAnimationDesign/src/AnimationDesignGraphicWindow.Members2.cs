using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow
	{
		// Helpers created in the constructor with the window itself.
		public TimeScaler timeScaler;
		public WorkPlane workPlane;
		public FrontOperationMessageBoxForm myMessageBox;
		public ViewControlManager viewControlManager;
		public OperationManager operationManager;
		public ScreenSnapInfo screenSnapInfo;
		public ViewCornerGadgetManager viewCornerGadgetManager;
		public UndoRedoManager undoRedoManager;

		/// <summary>What the window is designing now: models, animation, curve characters, ...</summary>
		public DesignMode designMode;

		private bool designModeForEmbeded;
		/// <summary>True while an embedded (short) animation is designed instead of a default one.</summary>
		public bool DesignModeForEmbeded
		{
			get { return this.designModeForEmbeded; }
			set { this.designModeForEmbeded = value; }
		}

		// Cursors of the view navigation and the brush tools, and the circle cursors with their radii.
		public Cursor panViewCursor;
		public Cursor zoomViewCursor;
		public Cursor rotateViewCursor;
		public ArrayList circleCursors = new ArrayList();
		public ArrayList circleCursorRadiuses = new ArrayList();
		public ArrayList brushCursors = new ArrayList();

		public bool isPlayingAnimation;
		public bool isUpdatingCharacters;
		public bool lmbDoubleClicked;
		public bool canDrawTimeSlider;
	}
}
