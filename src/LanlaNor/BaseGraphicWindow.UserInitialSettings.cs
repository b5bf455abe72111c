namespace LanlaNor
{
	public partial class BaseGraphicWindow
	{
		/// <summary>
		/// The smart tips panel of the window; the designer's graphic window creates it on its
		/// form's smart tips panel, and the form clears it through this base reference.
		/// </summary>
		public SmartTipsSystem smartTipsSystem;

		/// <summary>
		/// The shortcut command lists: the common commands, and the general set that holds the
		/// derived window's command lists (each an ArrayList of operations).
		/// </summary>
		public System.Collections.ArrayList shortCutCommonOperations;
		public System.Collections.ArrayList generalShortcutOps;

		/// <summary>Whether the C key is held down in the viewport; cleared when a front operation form takes over.</summary>
		public bool Key_C_Down;

		/// <summary>The viewport's background colour: the midpoint of its two back colours.</summary>
		public System.Drawing.Color BackColor
		{
			get { return this.sceneWindowBackColor; }
		}

		/// <summary>Applies the user's initial settings; the designer's window does the work.</summary>
		public virtual void DoUserInitialSettings()
		{
		}

		/// <summary>Opens the preference settings; the designer's window does the work.</summary>
		public virtual void LaunchPreference()
		{
		}
	}
}
