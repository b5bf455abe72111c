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
		// Sets of view navigation cursors the user picks from (made by CreatePanCursors/CreateZoomCursors).
		public Cursor[] panCursors;
		public Cursor[] zoomCursors;
		public Cursor[] rotateCursors;

		public bool isPlayingAnimation;
		public bool isUpdatingCharacters;
		public bool lmbDoubleClicked;
		public bool canDrawTimeSlider;

		public Cursor normalCursor;
		// The cursor shown over the viewports while no mouse button is down.
		public Cursor mouseUpCursor;
		public Cursor arrowCursor;
		public Cursor arrowCursorS;
		public Cursor arrowPlusCursor;
		public Cursor arrowMinusCursor;
		public Cursor arrowXCursor;
		public Cursor spinViewCursor;
		public Cursor moveCursor;
		public Cursor includeCursor;
		public Cursor findMaterialCursor;
		public Cursor viewCursor;
		public Cursor lightAdjCursor;
		public Cursor circleCorsor_R4;
		public Cursor circleCorsor_R8;
		public Cursor circleCorsor_R16;
		public Cursor circleCorsor_R32;
		public Cursor circleCorsor_R48;
		public Cursor circleCorsor_R80;
		public Cursor circleCorsor_R120;

		/// <summary>
		/// Loads a cursor file from the designer's cursor folder; a missing or unreadable file
		/// gives defaultCursor, so construction never fails on media.
		/// </summary>
		public Cursor CreateCursor(string fileName, Cursor defaultCursor)
		{
			try
			{
				return new Cursor(AbstractGraphicWindow.ApplicationFolderPath + "\\Media\\AnimationDesign\\Cursors\\" + fileName);
			}
			catch
			{
				return defaultCursor;
			}
		}

		/// <summary>
		/// hotSpot gives the hot spot as fractions of the image size; a cursor file loaded as it is
		/// keeps the hot spot stored in the file.
		/// </summary>
		public Cursor CreateCursor(string fileName, Cursor defaultCursor, ReferenceVector2 hotSpot)
		{
			return CreateCursor(fileName, defaultCursor);
		}

		/// <summary>
		/// A circle cursor of the given radius (before GUI scaling): the file when it exists,
		/// otherwise a drawn brush circle, and defaultCursor when neither can be made.
		/// </summary>
		public Cursor CreateCursor(string fileName, int radius, Cursor defaultCursor)
		{
			Cursor cursor = CreateCursor(fileName, (Cursor)null);
			if (cursor == null)
			{
				BrushCursor brushCursor = CreateBrushCursor((int)(My3DUtil.GUIScale * radius + 0.5f), System.Drawing.Color.White);
				cursor = brushCursor.isSystemCursor ? defaultCursor : brushCursor.cursor;
			}
			return cursor;
		}

		/// <summary>Shows cursor over every viewport of this window.</summary>
		public void SetRenderTargetCursor(Cursor cursor)
		{
			foreach (AbstractGraphicWindow.PresentTarget presentTarget in this.presentTargets)
			{
				if (presentTarget.renderTarget != null)
				{
					presentTarget.renderTarget.Cursor = cursor;
				}
			}
		}

		/// <summary>Shows the current no-button cursor again, after a tool changed it.</summary>
		public void ResetCursor()
		{
			SetRenderTargetCursor(this.mouseUpCursor);
		}

		/// <summary>Makes the normal cursor the no-button cursor again and shows it.</summary>
		public void RestoreCursor()
		{
			this.mouseUpCursor = this.normalCursor;
			SetRenderTargetCursor(this.mouseUpCursor);
		}

		/// <summary>
		/// The selected character: the modeling selection while modeling, the animation
		/// selection otherwise. Setting it selects the character for animation.
		/// </summary>
		public override Character SelectedCharacter
		{
			get
			{
				if (this.designMode == DesignMode.modelDesign)
				{
					return this.modelDesigner.SelectedCharacter;
				}
				return this.operationManager == null ? null : this.operationManager.SelectedCharacter;
			}
			set
			{
				this.operationManager.SelectedCharacter = value;
			}
		}

		/// <summary>The selected bone frame, of the modeling or the animation selection as above.</summary>
		public FrameDerived SelectedFrame
		{
			get
			{
				if (this.designMode == DesignMode.modelDesign)
				{
					return this.modelDesigner.SelectedFrame;
				}
				return this.operationManager == null ? null : this.operationManager.SelectedFrame;
			}
		}

		/// <summary>Records the character's keys as a temporary undo step, kept only once confirmed.</summary>
		public void RecordTemporaryKeyForUndo(Character character, string description)
		{
			this.undoRedoManager.RecordTemporaryKeyForUndo(character, description);
		}

		public void ConfirmTemporaryKeyRecordForUndo()
		{
			this.undoRedoManager.ConfirmTemporaryKeyRecordForUndo();
		}

		/// <summary>Records the character's keys as an undo step right away.</summary>
		public void CreateKeyRecordForUndo(Character character, string description)
		{
			RecordTemporaryKeyForUndo(character, description);
			ConfirmTemporaryKeyRecordForUndo();
		}

		/// <summary>The command "Repeat Last Command" runs again, shown on the viewport HUD.</summary>
		public ITool lastRepeatableCommand;
		public ModelDesigner.StreamLineTool lastUsedStreamLineTool;

		/// <summary>
		/// Makes the modeling shortcut tool of the given group and name the command that "Repeat
		/// Last Command" runs. A name that matches no tool leaves the last command as it was.
		/// </summary>
		public void SetLastShortcutOperation(string groupName, string toolName)
		{
			foreach (ArrayList tools in this.ArExecutableModelingTools)
			{
				foreach (object tool in tools)
				{
					ShortCutOperation op = tool as ShortCutOperation;
					if (op != null && op.groupName == groupName && op.toolName == toolName)
					{
						this.lastRepeatableCommand = op;
						return;
					}
				}
			}
		}

		public void RepeatLastCommandExecution()
		{
			ShortCutOperation op = this.lastRepeatableCommand as ShortCutOperation;
			if (op != null)
			{
				op.Execute();
			}
		}
	}
}
