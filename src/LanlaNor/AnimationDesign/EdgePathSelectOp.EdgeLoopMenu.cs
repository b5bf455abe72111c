using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class EdgePathSelectOp : BaseModelingOperation
	{
		public EdgePathSelectOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxPathSelect, modelDesigner.mainForm.edgeModControl.edgePathSelectCtrl)
		{
			this.gbxSettings = modelDesigner.mainForm.edgeModControl.edgePathSelectCtrl.gbxMain;
			// the tool picks vertices itself: the click and marquee selection stay out (as in Sub-D Select)
			itemSelectionOpLocked = true;
			mainForm = modelDesigner.mainForm;
			mainForm_Static = modelDesigner.mainForm;
			this.BuildEdgeLoopMenu();
		}

		/// <summary>
		/// Fills the shared edge loop action menu. Items 0 and 1 (cancel and a separator) always
		/// show; items 2 to 11 are the two-loop actions and items from 12 on the mid-loop actions,
		/// which the picking code shows or hides by those indices.
		/// </summary>
		private void BuildEdgeLoopMenu()
		{
			DisposeToolStripMenuItems();
			contextMnuStrip.Items.Clear();
			checkMnuItems.Clear();

			this.mnus_PasteSymOption = new ToolStripMenuItem("Maintain start position", null, new EventHandler(EdgeLoop_SymPaste_MaitainStartPos));
			checkMnuItems.Add(this.mnus_PasteSymOption);
			ToolStripMenuItem symPaste = new ToolStripMenuItem("Symmetric paste shape");
			symPaste.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem("X", null, new EventHandler(EdgeLoop_SymPaste_X)),
				new ToolStripMenuItem("Y", null, new EventHandler(EdgeLoop_SymPaste_Y)),
				new ToolStripMenuItem("Z", null, new EventHandler(EdgeLoop_SymPaste_Z)),
				new ToolStripSeparator(),
				this.mnus_PasteSymOption });

			contextMnuStrip.Items.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem("Cancel", null, new EventHandler(EdgeLoop_Cancel)),
				new ToolStripSeparator(),
				new ToolStripMenuItem("Proportion", null, new EventHandler(EdgeLoop_Proportion)),
				new ToolStripMenuItem("Same length", null, new EventHandler(EdgeLoop_SameLength)),
				new ToolStripMenuItem("Parallel", null, new EventHandler(EdgeLoop_Parallel)),
				new ToolStripMenuItem("Perpendicular", null, new EventHandler(EdgeLoop_Perpendicular)),
				new ToolStripSeparator(),
				new ToolStripMenuItem("Pass shape", null, new EventHandler(EdgeLoop_PassShape)),
				new ToolStripMenuItem("Paste shape", null, new EventHandler(EdgeLoop_PasteShape)),
				symPaste,
				new ToolStripSeparator(),
				new ToolStripMenuItem("Measure angle", null, new EventHandler(EdgeLoop_MeasureAngle)),
				new ToolStripMenuItem("Even spacing", null, new EventHandler(EdgeLoop_EvenSpace)),
				new ToolStripMenuItem("Straighten", null, new EventHandler(EdgeLoop_Straighten)) });
			this.SetToolStripItemStayOpenClickEvent(contextMnuStrip);
		}
	}
}
