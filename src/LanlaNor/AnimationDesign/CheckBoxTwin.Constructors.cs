using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class CheckBoxTwin
	{
		/// <summary>A twin that only mirrors the source control (no extra handlers).</summary>
		public CheckBoxTwin(Control cbxSrc)
			: this(cbxSrc, null)
		{
		}

		/// <summary>A twin showing the given texts, not in radio-check style.</summary>
		public CheckBoxTwin(Control cbxSrc, bool canDrawTri, System.EventHandler clickEventHandler, MouseEventHandler onMouseDown, MouseEventHandler onMouseUp, MouseEventHandler onMouseMove, string[] txts)
			: this(cbxSrc, canDrawTri, clickEventHandler, onMouseDown, onMouseUp, onMouseMove, txts, false)
		{
		}
	}
}
