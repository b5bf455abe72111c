/*
 * Options panel for a vertex chamfer: chop the corner off or refine it, an extrude amount, an
 * extrude scale that only Refine enables, and a segment count. Style switches raise
 * onExtrudStyleChanged. Edits to the extrude amount and scale raise onExtrudValueChanged through
 * OnNudValueChanged, and the owner then reads the properties. The settings are saved to a
 * single-row DataSet table named "VertexChamferCtrl" and loaded back from it, with a fallback for
 * DataSets that lack the segment column.
 */
using System;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public partial class VertexChamferCtrl : ToolOptionControl
	{
		public OnExtrudStyleChanged onExtrudStyleChanged;
		public delegate void OnExtrudStyleChanged();

		public OnExtrudValueChanged onExtrudValueChanged;
		public delegate void OnExtrudValueChanged();

		/// <summary>
		/// Property
		/// </summary>
		public bool Refine { get { return rdbRefine.Checked;} }
		/// <summary>
		/// Converts the decimal to float. The designer gives this control four decimal places.
		/// </summary>
		public float ExtrudeScale{get{return (float)nudExtrudeScale.Value;}}
		public bool Reversed { get { return cbxReversed.Checked; } }

		public NTxtPtxUnitPair nudPtxPairExtrude;
		NudCtrlPair nudCtrlPairWidthSegs;
		public int Segment
		{
			get
			{
				// nudSeg has a Minimum of 1 and the default NumericUpDown Maximum of 100. Setting
				// a value outside 1..100 throws ArgumentOutOfRangeException.
				return (int)this.nudSeg.Value;
			}
			set
			{
				this.nudSeg.Value = value;
			}
		}

		/// <summary>
		/// These spline options always report false, and the UseSpline setter discards its value.
		/// </summary>
		public bool UseSpline { get { return false; } set { } }
		public bool ReverseSpline { get { return false; } }
		public bool InverseOffset { get { return false; } }

		AnimationDesignForm mainForm;
		private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; } }

		VertexModControl parent;

		public VertexChamferCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			InitializeComponent();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			this.parent = parent;

			this.Visible = false;

			// Passes OnNudValueChanged as the callback, so edits to the extrude text box reach
			// onExtrudValueChanged.
			this.nudPtxPairExtrude = new NTxtPtxUnitPair(
				this.mainForm, this.txtExtrude, this.ptxExtrude,
				this.OnNudValueChanged, 0.01f, 0f);
			this.nudPtxPairExtrude.ptxMouseDisabled = true;

			this.nudCtrlPairWidthSegs = new NudCtrlPair(
				this.nudExtrudeScale,
				this.panelExtrudeScaleParent, this.panelExtrudeScaleChild, 1);
			// The scale pair's committed, typed and scrolling changes all go to the same notifier,
			// so each one notifies the owner.
			this.nudCtrlPairWidthSegs.onValueChanged = this.OnNudValueChanged;
			this.nudCtrlPairWidthSegs.onInputValueChanged = this.OnNudValueChanged;
			this.nudCtrlPairWidthSegs.onValueChangeOnScrolling= this.OnNudValueChanged;
			CheckBoxTwin.Create(new Control[] { this.btnExtrude, this.btnPreview });

			// nudSeg is not routed to OnNudValueChanged, so changing the segment count does not
			// raise onExtrudValueChanged.
			NudResetter.CreateWithNudTwin(new NumericUpDown[] { nudSeg });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both radio buttons share this handler. A switch fires it twice (one button unchecks, the
		/// other checks), so the owner's delegate runs twice for each switch.
		/// </summary>
		private void rdbChop_CheckedChanged(object sender, EventArgs e)
		{
			if (this.onExtrudStyleChanged != null)
			{
				this.onExtrudStyleChanged();
			}

			// The scale controls are enabled only under Refine. The designer starts them disabled
			// to match the default Chop.
			this.lblExtrudeScale.Enabled = this.rdbRefine.Checked;
			this.nudExtrudeScale.Enabled = this.rdbRefine.Checked;
			this.panelExtrudeScaleParent.Enabled = this.rdbRefine.Checked;
		}

		private void OnNudValueChanged()
		{
			if (this.onExtrudValueChanged != null)
			{
				this.onExtrudValueChanged();
			}
		}

		/// <summary>DockManager.ChangeToToolDialogが呼ばれる事を知らせる。</summary>
		public override void BeforeTranferToToolDialog()
		{
			// Preview is hidden while the transfer runs and shown again in
			// AfterTranferToToolDialog.
			btnPreview.Visible = false;
			base.BeforeTranferToToolDialog();
		}

		/// <summary>DockManager.ChangeToToolDialogが呼ばれた事を知らせる。</summary>
		public override void AfterTranferToToolDialog()
		{
			btnPreview.Visible = true;
			base.AfterTranferToToolDialog();
		}

		#region カスタム情報の保存・読み込み

		public override void SaveCustomSettings(System.Data.DataSet ds)
		{
			System.Data.DataTable table = new System.Data.DataTable("VertexChamferCtrl");
			// DataTableCollection.Add throws if a table with this name already exists, so each
			// DataSet can be saved into only once.
			ds.Tables.Add(table);
			table.Columns.Add(new System.Data.DataColumn("nudPtxPairExtrude", typeof(float)));
			table.Columns.Add(new System.Data.DataColumn("nudCtrlPairWidthSegs", typeof(float)));
			table.Columns.Add(new System.Data.DataColumn("rdbChop", typeof(bool)));
			table.Columns.Add(new System.Data.DataColumn("rdbRefine", typeof(bool)));
			table.Columns.Add(new System.Data.DataColumn("segment", typeof(int)));

			System.Data.DataRow row;
			row = table.NewRow();
			table.Rows.Add(row);

			// These column names must match the keys read in LoadCustomSettings.
			row["nudPtxPairExtrude"] = this.nudPtxPairExtrude.Value;
			row["nudCtrlPairWidthSegs"] = this.nudCtrlPairWidthSegs.GetValue();
			row["rdbChop"] = this.rdbChop.Checked;
			row["rdbRefine"] = this.rdbRefine.Checked;
			row["segment"] = (int)this.nudSeg.Value;

			base.SaveCustomSettings(ds);
		}

		public override void LoadCustomSettings(System.Data.DataSet ds)
		{
			try
			{
				System.Data.DataTable table;
				System.Data.DataRow row;
				table = ds.Tables["VertexChamferCtrl"];
				if (table != null)
				{
					// An empty table, a DBNull cell or a type mismatch throws here or in the casts
					// below. Values already assigned stay in place, and base.LoadCustomSettings is
					// skipped.
					row = table.Rows[0];
					this.nudPtxPairExtrude.Value = (float)row["nudPtxPairExtrude"];
					this.nudCtrlPairWidthSegs.SetValue((float)row["nudCtrlPairWidthSegs"]);
					this.rdbChop.Checked = (bool)row["rdbChop"];
					this.rdbRefine.Checked = (bool)row["rdbRefine"];
					// If the segment column is missing, Segment keeps its current value.
					if(table.Columns["segment"]!=null)
					{
						// Clamps to nudSeg's range: a saved 0 loads as 1, and 250 loads as 100.
						this.nudSeg.Value = Math.Min(100, Math.Max(1, (int)row["segment"]));
					}
				}

				base.LoadCustomSettings(ds);
			}
			catch (Exception ex)
			{
				// Load errors are shown only when the debugging flag is set and are ignored
				// otherwise.
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(ex.ToString());
				}
			}
		}
		#endregion カスタム情報の保存・読み込み
	}
}
