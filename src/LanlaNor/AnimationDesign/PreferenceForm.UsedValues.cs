using System.Drawing;

namespace LanlaNor.AnimationDesign
{
	public partial class PreferenceForm
	{
		// Used values of the grid axis, key stroke display and UI scale settings: copied from
		// ModelDesigner / My3DUtil when the form opens and shown in its controls.
		protected int GridAxisAlpha;
		protected int GridAxisWidth;

		protected Color KeyStrokeColorCircle;
		protected Color KeyStrokeColorBtns;
		protected Color KeyStrokeColorKeys;
		protected float KeyStrokeColorAlpha;
		protected float KeyStrokeIconScale;

		protected Color KeyStrokeColorCircle_UI;
		protected Color KeyStrokeColorBtns1_UI;
		protected Color KeyStrokeColorBtns2_UI;
		protected Color KeyStrokeColorKeys1_UI;
		protected Color KeyStrokeColorKeys2_UI;
		protected float KeyStrokeColorAlpha_UI;
		protected float KeyStrokeIconScale_UI;

		protected float OverallScale;
		protected float TextFontScale;
		protected float ToolbarScale;
		protected float HiddenDockPanelCaptionScale;
	}
}
