using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationPlay
{
	public partial class AnimationPlayGraphicWindow
	{
		/// <summary>
		/// Creates the player's view cursors and the input polling timer, as the designer's graphic
		/// window does. The timer stays disabled until InitializeDeviceObjects enables it.
		/// </summary>
		private void CreateCursorsAndTimer()
		{
			this.arrowCursor = Cursors.Arrow;
			this.normalCursor = Cursors.Default;
			this.mouseUpCursor = this.normalCursor;
			this.rotateViewCursor = Cursors.Arrow;
			this.adVanceRotateViewCursor = Cursors.Arrow;
			this.panViewCursor = Cursors.Arrow;
			this.zoomViewCursor = Cursors.Arrow;
			this.includeCursor = Cursors.Arrow;
			this.lightAdjCursor = Cursors.Arrow;
			this.pickObjectCursor = Cursors.Hand;
			this.setDestPtCursor = Cursors.Cross;

			this.grabData = new System.Windows.Forms.Timer();
			this.grabData.Interval = 1;
			this.grabData.Tick += new EventHandler(GrabData_Tick);
			this.grabData.Enabled = false;
		}
	}
}
