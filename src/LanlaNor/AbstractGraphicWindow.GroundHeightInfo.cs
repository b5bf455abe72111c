using SlimDX;

namespace LanlaNor
{
	public partial class AbstractGraphicWindow
	{
		// The folders the file dialogs last used, for scene files and for user settings
		// (MyOpenFileDialog, MySaveFileDialog); kept with the preferences.
		public string currentDirectory = null;
		public string currentUserSettingDirectory = null;

		/// <summary>
		/// Replays the mouse events each viewport's cursor clerk queued (a release that came in
		/// while its press was still being handled), one per viewport and call; the designer's and
		/// the player's loops call it each pass.
		/// </summary>
		public void ProcessMouseEventQueues()
		{
			foreach (PresentTarget target in this.presentTargets)
			{
				target.cursorClerk.ProcessMouseEventQueue();
			}
		}

		/// <summary>
		/// The ground under a position: its height (NaN where no ground covers it) and normal,
		/// and the terrain that gave it (null for the default ground).
		/// </summary>
		public class GroundHeightInfo
		{
			public float height = float.NaN;
			public Vector3 normal = new Vector3(0, 1, 0);
			public TerrainCharacter character;

			public GroundHeightInfo()
			{
			}

			public GroundHeightInfo(float height, Vector3 normal, TerrainCharacter character)
			{
				this.height = height;
				this.normal = normal;
				this.character = character;
			}

			public static implicit operator GroundHeightInfo(PhisicalPoint point)
			{
				return point == null ? null : new GroundHeightInfo(point.height, point.normal, point.character);
			}
		}
	}
}
