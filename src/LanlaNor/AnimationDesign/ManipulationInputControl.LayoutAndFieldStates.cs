/*
 * Lays out and switches the state of a transform input panel with X/Y/Z fields for position,
 * rotation and scale, plus offset and scale settings for an object's pose. Parent_SizeChanged is
 * the central layout pass: it sizes the control to its parent, then arranges fields according to
 * the isSimpleLayout flag and finally rebuilds the three-column scale grid. SetLayout and
 * ToggleLayout move controls between a simple and a normal arrangement by copying positions from
 * "2" and "3" placeholder controls, then rerun that layout pass. The getters and setters convert
 * between the numeric fields and float or vector values, with clamping and sign flips that the
 * matching setter or getter reverses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class ManipulationInputControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Places one row of three label/text-box pairs. It chains each position from the control
		/// placed just before it, so the assignments must keep their order.
		/// </summary>
		private class TxtMoveUnit
		{
			/// <summary>
			/// Owning control, used only to read lblXAbsMove, whose X position and width set the
			/// geometry of every row.
			/// </summary>
			ManipulationInputControl ctrl;

			Label lblX, lblY, lblZ;
			TextBox txtX, txtY, txtZ;

			/// <summary>
			/// Stores the row's controls. Nothing here checks for null, and LayOut dereferences
			/// every control except lblX.
			/// </summary>
			public TxtMoveUnit (ManipulationInputControl ctrl,
				Label lblX, Label lblY, Label lblZ,
				TextBox txtX, TextBox txtY, TextBox txtZ)
			{
				this.ctrl = ctrl;
				this.lblX = lblX;
				this.lblY = lblY;
				this.lblZ = lblZ;

				this.txtX = txtX;
				this.txtY = txtY;
				this.txtZ = txtZ;
			}

			/// <summary>
			/// Worked example: width 300, lblXAbsMove at X 20 and 15 wide gives interval
			/// (300-20+3)/3-15 = 94-15 = 79. That puts txtX at 34, lblY at 112, txtY at 126, lblZ
			/// at 204 and txtZ at 218, each box 79 wide, so txtZ ends at 297. The -1 terms make
			/// neighbours overlap by one pixel.
			/// </summary>
			public void LayOut(int width)
			{
				int xAbsLocX = this.ctrl.lblXAbsMove.Location.X;
				int xAbsWidth = this.ctrl.lblXAbsMove.Size.Width;

				//2个文本的间隔近似空白输入框宽度1/3
				int interval = (width - xAbsLocX + 3) / 3 - xAbsWidth;

				// Each later X is read back from the Location just assigned, so reordering these
				// lines would use stale positions.
				this.txtX.Location = new Point(xAbsLocX + xAbsWidth - 1, this.txtX.Location.Y);
				this.lblY.Location = new Point(this.txtX.Location.X + interval - 1, this.lblY.Location.Y);
				this.txtY.Location = new Point(this.lblY.Location.X + xAbsWidth - 1, this.txtY.Location.Y);
				this.lblZ.Location = new Point(this.txtY.Location.X + interval - 1, this.lblZ.Location.Y);
				this.txtZ.Location = new Point(this.lblZ.Location.X + xAbsWidth - 1, this.txtZ.Location.Y);

				this.txtX.Width = interval;
				this.txtY.Width = interval;
				this.txtZ.Width = interval;
			}
		}

		/// <summary>
		/// Moves a row of three labels so each sits 16 pixels right of the matching absolute-move
		/// text box. Only their X changes; each label keeps its Y.
		/// </summary>
		private class LblMoveUnit
		{
			ManipulationInputControl ctrl;

			Label lblX, lblY, lblZ;

			public LblMoveUnit (ManipulationInputControl ctrl,
				Label lblX, Label lblY, Label lblZ)
			{
				this.ctrl = ctrl;
				this.lblX = lblX;
				this.lblY = lblY;
				this.lblZ = lblZ;
			}

			/// <summary>
			/// Reads the text boxes' current positions, so Parent_SizeChanged calls this after the
			/// TxtMoveUnit pass.
			/// </summary>
			public void LayOut()
			{
				this.lblX.Location = new Point (this.ctrl.txtXAbsMove.Location.X + 16, this.lblX.Location.Y);
				this.lblY.Location = new Point (this.ctrl.txtYAbsMove.Location.X + 16, this.lblY.Location.Y);
				this.lblZ.Location = new Point (this.ctrl.txtZAbsMove.Location.X + 16, this.lblZ.Location.Y);
			}
		}

		/// <summary>
		/// Forwards a Tab key-down notice to every registered TabControlCycler in list order.
		/// </summary>
		public void PassTabKeyDownInfo()
		{
			foreach (TabControlCycler cyler in this.tabControlCyclers)
			{
				cyler.PassTabKeyDownInfo();
			}
		}

		/// <summary>
		/// Needs a non-null Parent, because it is dereferenced before any check. It runs the layout
		/// once at once so the first frame is sized without waiting for a resize. Each call adds
		/// another handler, so calling it twice runs the layout twice per resize.
		/// </summary>
		public void SetSizeEventControl()
		{
			this.Parent.SizeChanged += new EventHandler(this.Parent_SizeChanged);
			Parent_SizeChanged(null, null);
		}

		/// <summary>
		/// Ignores sender and args, which is why the other methods here call it with (null, null).
		/// The GUIScale products are rounded to the nearest pixel by adding 0.5 before truncating.
		/// For example, scale 1.5 gives heightMin (int)(384+0.5) = 384 and rightMargin
		/// (int)(4.5+0.5) = 5.
		/// </summary>
		void Parent_SizeChanged(object sender, EventArgs e)
		{
			if (this.Parent != null)
			{
				int heightMain = groupBoxObjectOffsetPoseScale.Location.Y + groupBoxObjectOffsetPoseScale.Height + (int)(My3DUtil.GUIScale * 2 + 0.5f);
				int heightMin = (int)(My3DUtil.GUIScale * 256 + 0.5f);
				int rightMargin = (int)(My3DUtil.GUIScale * 3 + 0.5f);

				// heightMin bounds both dimensions: width is the parent's client width but at
				// least heightMin, and height is the group box's bottom plus a margin, also at
				// least heightMin.
				if (this.isSimpleLayout)
				{
					// 设置大小
					this.Size = new Size(System.Math.Max(heightMin, this.Parent.ClientSize.Width), System.Math.Max(heightMin, heightMain));
					gbxMain.Size = this.Size;

					// In the simple layout every field shares txtXAbsMove's left edge and
					// stretches to the right margin. For example, width 400, X 120 and margin 5
					// give 275 for all twelve boxes.
					int txtWidth = this.Size.Width - txtXAbsMove.Location.X - rightMargin;
					txtXAbsMove.Width = txtWidth;
					txtYAbsMove.Width = txtWidth;
					txtZAbsMove.Width = txtWidth;
					txtXAbsRotate.Width = txtWidth;
					txtYAbsRotate.Width = txtWidth;
					txtZAbsRotate.Width = txtWidth;
					txtXAbsScale.Width = txtWidth;
					txtYAbsScale.Width = txtWidth;
					txtZAbsScale.Width = txtWidth;
					txtScaleX.Width = txtWidth;
					txtScaleY.Width = txtWidth;
					txtScaleZ.Width = txtWidth;
				}
				else
				{
					// 设置大小
					this.Size = new Size(System.Math.Max(heightMin, this.Parent.ClientSize.Width), System.Math.Max(heightMin, heightMain));
					gbxMain.Size = this.Size;

					// The normal layout instead splits the width into three columns per row, and
					// the labels follow the text boxes.
					foreach (TxtMoveUnit txtMoveUnit in txtMoveUnits)
					{
						txtMoveUnit.LayOut(this.Size.Width);
					}
					foreach (LblMoveUnit lblMoveUnit in lblMoveUnits)
					{
						lblMoveUnit.LayOut();
					}
				}

				// The group box spans the control minus a margin on each side, so it is laid out
				// after this.Size is final.
				groupBoxObjectOffsetPoseScale.Width = this.Size.Width - 2 * rightMargin;
				groupBoxObjectOffsetPoseScale.Location = new Point(rightMargin, groupBoxObjectOffsetPoseScale.Location.Y);

				//lblScale的自适应井字操作
				int half = lblScale_X.Size.Width / 2;//控件尺度
				// center is the column pitch: a third of the panel width plus one label width, but
				// at least two label widths. For example, panel 240 and label 20 give (260)/3 =
				// 86.67, which truncates to 86; max(40, 86) keeps 86, so the Y label goes at +86
				// and the Z label at +172.
				int textBoxWidth = lblScale_X.Size.Width;
				int center = panelScale.Width + textBoxWidth;
				center = (int)(center / 3.0f);
				center = System.Math.Max(2 * lblScale_X.Size.Width, center);
				this.lblScale_X2.Location = new Point(lblScale_X2.Location.X, lblScale_X2.Location.Y);
				this.lblScale_Y2.Location = new Point(lblScale_X2.Location.X + center, lblScale_X2.Location.Y);
				this.lblScale_Z2.Location = new Point(lblScale_X2.Location.X + center + center, lblScale_X2.Location.Y);


				// Each Y/Z box starts after its label plus half a label width of gap. X keeps its
				// current position, which the Y of all three boxes follows.
				this.txtObjectPoseOffsetScaleY.Location = new Point(lblScale_Y2.Location.X + lblScale_X2.Width + half,
					txtObjectPoseOffsetScaleX.Location.Y);
				this.txtObjectPoseOffsetScaleZ.Location = new Point(lblScale_Z2.Location.X + lblScale_X2.Width + half,
					txtObjectPoseOffsetScaleX.Location.Y);
				// All three widths first get the column width left after the X box and one label
				// width, but never below 23.
				this.txtObjectPoseOffsetScaleX.Width = this.txtObjectPoseOffsetScaleY.Width =
					this.txtObjectPoseOffsetScaleZ.Width = System.Math.Max(23, center - this.txtObjectPoseOffsetScaleX.Location.X
						- textBoxWidth);
				// Z is then replaced by the room left in the panel, which makes the last column
				// absorb rounding.
				this.txtObjectPoseOffsetScaleZ.Width = panelScale.Width - txtObjectPoseOffsetScaleZ.Location.X - 1;//别忘了分隔线的宽度
				// As a last floor, no box is narrower than one label.
				this.txtObjectPoseOffsetScaleX.Width = System.Math.Max(lblScale_X2.Size.Width, txtObjectPoseOffsetScaleX.Width);
				this.txtObjectPoseOffsetScaleY.Width = System.Math.Max(lblScale_X2.Size.Width, txtObjectPoseOffsetScaleY.Width);
				this.txtObjectPoseOffsetScaleZ.Width = System.Math.Max(lblScale_X2.Size.Width, txtObjectPoseOffsetScaleZ.Width);

				//数值框坐标文本框同步
				this.lblScale_X.Location = lblScale_X2.Location;
				this.lblScale_Y.Location = lblScale_Y2.Location;
				this.lblScale_Z.Location = lblScale_Z2.Location;

				// The numeric fields take over the text boxes' final bounds, so they must be
				// assigned after all the width adjustments above.
				this.nudObjectPoseOffsetObjectScaleX.Location = txtObjectPoseOffsetScaleX.Location;
				this.nudObjectPoseOffsetObjectScaleY.Location = txtObjectPoseOffsetScaleY.Location;
				this.nudObjectPoseOffsetObjectScaleZ.Location = txtObjectPoseOffsetScaleZ.Location;

				this.nudObjectPoseOffsetObjectScaleX.Size = txtObjectPoseOffsetScaleX.Size;
				this.nudObjectPoseOffsetObjectScaleY.Size = txtObjectPoseOffsetScaleY.Size;
				this.nudObjectPoseOffsetObjectScaleZ.Size = txtObjectPoseOffsetScaleZ.Size;
			}
		}

		/// <summary>
		/// 获取物体出生模型缩放
		/// </summary>
		/// <returns></returns>
		public SlimDX.Vector3 GetObjectPoseOffsetObjectScale()
		{
			// With the check box set, X's value is used for all three axes and the Y/Z fields are
			// not read. Decimal values are narrowed to float.
			if (this.cbxUseXValueForAllObjectScale.Checked)
				return new SlimDX.Vector3 ((float)nudObjectPoseOffsetObjectScaleX.Value,
					(float)nudObjectPoseOffsetObjectScaleX.Value, (float)nudObjectPoseOffsetObjectScaleX.Value);
			else
				return new SlimDX.Vector3 ((float)nudObjectPoseOffsetObjectScaleX.Value,
					(float)nudObjectPoseOffsetObjectScaleY.Value, (float)nudObjectPoseOffsetObjectScaleZ.Value);
		}

		/// <summary>
		/// 设置物体出身模型缩放
		/// </summary>
		/// <param name="vScale"></param>
		public void SetObjectPoseOffsetObjectScale(SlimDX.Vector3 vScale)
		{
			// Converts float to decimal. NumericUpDown.Value throws if the result is outside the
			// field's Minimum/Maximum, and the decimal cast throws on NaN or infinity. The
			// uniform-scale check box is left as it is.
			nudObjectPoseOffsetObjectScaleX.Value = (decimal)vScale.X;
			nudObjectPoseOffsetObjectScaleY.Value = (decimal)vScale.Y;
			nudObjectPoseOffsetObjectScaleZ.Value = (decimal)vScale.Z;
		}

		/// <summary>
		/// 获取物体出生位置偏移值缩放
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void GetObjectPoseOffsetScale(out float x, out float y, out float z)
		{
			// Same uniform-X rule as the object scale, applied to the offset-scale fields.
			if (this.cbxUseXValueForAllObjectPoseOfssetScale.Checked)
			{
				x = y = z = (float)this.ntxtXObjectPoseOffsetScale.Value;
			}
			else
			{
				x = (float)this.ntxtXObjectPoseOffsetScale.Value;
				y = (float)this.ntxtYObjectPoseOffsetScale.Value;
				z = (float)this.ntxtZObjectPoseOffsetScale.Value;
			}
			// Limits the magnitude to 1000 and keeps the sign. For example, -2500 becomes -1000,
			// 40 stays 40, and 0 gives Sign 0, so 0.
			x = System.Math.Sign(x) * System.Math.Min(1000, System.Math.Abs(x));
			y = System.Math.Sign(y) * System.Math.Min(1000, System.Math.Abs(y));
			z = System.Math.Sign(z) * System.Math.Min(1000, System.Math.Abs(z));
		}

		/// <summary>
		/// 从界面中获取偏移值
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void GetObjectPoseOffsetValue(out float x, out float y, out float z, out float angleX, out float angleY, out float angleZ)
		{
			// The X and Y angles are negated on the way out and Z is not. SetObjectPoseOffsetValue
			// negates the same two, so a set followed by a get returns the original angles.
			x = (float)ntxtXObjectPoseOffset.Value;
			y = (float)ntxtYObjectPoseOffset.Value;
			z = (float)ntxtZObjectPoseOffset.Value;
			angleX = -(float)ntxtXObjectPoseOffset_Rotate.Value;
			angleY = -(float)ntxtYObjectPoseOffset_Rotate.Value;
			angleZ = (float)ntxtZObjectPoseOffset_Rotate.Value;
		}

		/// <summary>
		/// 设置物体偏移值
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void SetObjectPoseOffsetValue(float x, float y, float z, float angleX, float angleY, float angleZ)
		{
			// Setting a value re-enables the three offset text boxes regardless of their prior
			// state.
			this.txtObjectPoseOffsetX.Enabled = true;
			this.txtObjectPoseOffsetY.Enabled = true;
			this.txtObjectPoseOffsetZ.Enabled = true;

			this.ntxtXObjectPoseOffset.Value = x;
			this.ntxtYObjectPoseOffset.Value = y;
			this.ntxtZObjectPoseOffset.Value = z;
			// The inverse of the sign flips in GetObjectPoseOffsetValue; keep the two in step.
			this.ntxtXObjectPoseOffset_Rotate.Value = -angleX;
			this.ntxtYObjectPoseOffset_Rotate.Value = -angleY;
			this.ntxtZObjectPoseOffset_Rotate.Value = angleZ;
		}

		/// <summary>
		/// 设置绝对模式移动下文本编辑框的状态
		/// </summary>
		/// <param name="enabled"></param>
		public void SetAbsoluteFieldEnableStateMove(bool enabled)
		{
			txtXAbsMove.Text = string.Empty;
			txtYAbsMove.Text = string.Empty;
			txtZAbsMove.Text = string.Empty;
		}

		/// <summary>
		/// 设置绝对模式旋转下文本编辑框的状态
		/// </summary>
		/// <param name="enabled"></param>
		public void SetAbsoluteFieldEnableStateRotate(bool enabled)
		{
			txtXAbsRotate.Text = string.Empty;
			txtYAbsRotate.Text = string.Empty;
			txtZAbsRotate.Text = string.Empty;
		}

		/// <summary>
		/// 设置绝对模式缩放下文本编辑框的状态
		/// </summary>
		/// <param name="enabled"></param>
		public void SetAbsoluteFieldEnableStateScale(bool enabled)
		{
			txtXAbsScale.Text = string.Empty;
			txtYAbsScale.Text = string.Empty;
			txtZAbsScale.Text = string.Empty;
		}

		/// <summary>
		/// 设置偏移模式下移动文本编辑框是否可用
		/// </summary>
		/// <param name="enabled"></param>
		public void SetOffsetFieldEnableStateMove(bool enabled)
		{
			// Enables or disables the three per-axis offset-move boxes together; the rotate and
			// scale variants below follow the same pattern.
			txtXOffsetMove.Enabled = enabled;
			txtYOffsetMove.Enabled = enabled;
			txtZOffsetMove.Enabled = enabled;
		}

		/// <summary>
		/// 设置偏移模式下旋转文本编辑框是否可用
		/// </summary>
		/// <param name="enabled"></param>
		public void SetOffsetFieldEnableStateRotate(bool enabled)
		{
			txtXOffsetRotate.Enabled = enabled;
			txtYOffsetRotate.Enabled = enabled;
			txtZOffsetRotate.Enabled = enabled;
		}
		/// <summary>
		/// 设置偏移模式下缩放文本编辑框是否可用
		/// </summary>
		/// <param name="enabled"></param>
		public void SetOffsetFieldEnableStateScale(bool enabled)
		{
			txtXOffsetScale.Enabled = enabled;
			txtYOffsetScale.Enabled = enabled;
			txtZOffsetScale.Enabled = enabled;
		}

		private void lblAbs_MouseEnter(object sender, System.EventArgs e)
		{

		}
		private void lblAbs_MouseLeave(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// 设置位置编辑框状态
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableDisablePosControl(bool enabled)
		{
			// Toggles the section caption, the three axis labels and the three boxes as a unit.
			// The position group also includes the local-move check box.
			lblPos.Enabled = enabled;
			lblPosX.Enabled = enabled;
			lblPosY.Enabled = enabled;
			lblPosZ.Enabled = enabled;
			txtPosX.Enabled = enabled;
			txtPosY.Enabled = enabled;
			txtPosZ.Enabled = enabled;
			cbxLocalMove.Enabled = enabled;
		}
		/// <summary>
		/// 设置朝向编辑框状态
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableDisableOriControl(bool enabled)
		{
			// Same pattern as the position group, without a check box.
			lblOri.Enabled = enabled;
			lblOriX.Enabled = enabled;
			lblOriY.Enabled = enabled;
			lblOriZ.Enabled = enabled;
			txtOriX.Enabled = enabled;
			txtOriY.Enabled = enabled;
			txtOriZ.Enabled = enabled;
		}
		/// <summary>
		/// 设置缩放编辑框状态
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableDisableScaleControl(bool enabled)
		{
			lblScale.Enabled = enabled;
			lblScaleX.Enabled = enabled;
			lblScaleY.Enabled = enabled;
			lblScaleZ.Enabled = enabled;
			txtScaleX.Enabled = enabled;
			txtScaleY.Enabled = enabled;
			txtScaleZ.Enabled = enabled;
		}
		/// <summary>
		/// 设置尺寸编辑框状态
		/// </summary>
		/// <param name="enabled"></param>
		public void EnableDisableSizeControl(bool enabled)
		{
			lblSize.Enabled = enabled;
			lblSizeX.Enabled = enabled;
			lblSizeY.Enabled = enabled;
			lblSizeZ.Enabled = enabled;
			txtSizeX.Enabled = enabled;
			txtSizeY.Enabled = enabled;
			txtSizeZ.Enabled = enabled;
		}

		private void lblCtrl_MouseEnter(object sender, EventArgs e)
		{
		}

		private void lblCtrl_MouseLeave(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Snapshots the bounds of each direct child and each grandchild, keyed by control. Deeper
		/// descendants are not stored, and a repeat call overwrites the earlier entries.
		/// </summary>
		private void RecordCtrlsLayout()
		{
			foreach (Control ctrl in this.Controls)
			{
				tb_ctrl_rect[ctrl] = new Rectangle(ctrl.Location, ctrl.Size);
				foreach (Control ctrl_child in ctrl.Controls)
					tb_ctrl_rect[ctrl_child] = new Rectangle(ctrl_child.Location, ctrl_child.Size);
			}
		}
		/// <summary>
		/// Writes back every recorded bounds entry. Controls never recorded keep their current
		/// layout.
		/// </summary>
		private void RestoreCtrlsLayout()
		{
			foreach (Control ctrl in tb_ctrl_rect.Keys)
			{
				Rectangle def_rect = (Rectangle)tb_ctrl_rect[ctrl];
				ctrl.Location = def_rect.Location;
				ctrl.Size = def_rect.Size;
			}
		}

		//焦点事件
		private void lblPosX_MouseDown(object sender, MouseEventArgs e)
		{
			// A mouse-down on the label returns keyboard focus to the render target of the
			// window's selected presentation target. Nothing happens when no graphic window is
			// attached.
			if (this.graphicWindow != null)
				((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.renderTarget.Focus();
		}
		#region 布局变换1

		/// <summary>
		/// Stores the current height and the locations of the controls that the layout switch
		/// moves, so RestoreInitialSettings can put the same set back. Height is saved but not
		/// restored there.
		/// </summary>
		void SaveInitialSettings()
		{
			heightIni = this.Size.Height;
			lblObjectName_Location = lblObjectName.Location;

			lblLocationAbs_Location = lblLocationAbs.Location;
			lblRotationAbs_Location = lblRotationAbs.Location;
			lblSizeAbs_Location = lblSizeAbs.Location;
			lblScale_Location = lblScale.Location;

			lblXAbs_Location = lblXAbs.Location;
			lblYAbs_Location = lblYAbs.Location;
			lblZAbs_Location = lblZAbs.Location;
			lblXOffset_Location = lblXOffset.Location;
			lblYOffset_Location = lblYOffset.Location;
			lblZOffset_Location = lblZOffset.Location;
			lblXObj_Location = lblXObj.Location;
			lblYObj_Location = lblYObj.Location;
			lblZObj_Location = lblZObj.Location;

			lblXAbsMove_Location = lblXAbsMove.Location;
			lblYAbsMove_Location = lblYAbsMove.Location;
			lblZAbsMove_Location = lblZAbsMove.Location;

			txtXAbsMove_Location = txtXAbsMove.Location;
			txtYAbsMove_Location = txtYAbsMove.Location;
			txtZAbsMove_Location = txtZAbsMove.Location;

			lblXAbsRotate_Location = lblXAbsRotate.Location;
			lblYAbsRotate_Location = lblYAbsRotate.Location;
			lblZAbsRotate_Location = lblZAbsRotate.Location;

			txtXAbsRotate_Location = txtXAbsRotate.Location;
			txtYAbsRotate_Location = txtYAbsRotate.Location;
			txtZAbsRotate_Location = txtZAbsRotate.Location;

			lblXAbsScale_Location = lblXAbsScale.Location;
			lblYAbsScale_Location = lblYAbsScale.Location;
			lblZAbsScale_Location = lblZAbsScale.Location;

			txtXAbsScale_Location = txtXAbsScale.Location;
			txtYAbsScale_Location = txtYAbsScale.Location;
			txtZAbsScale_Location = txtZAbsScale.Location;

			lblScaleX_Location = lblScaleX.Location;
			lblScaleY_Location = lblScaleY.Location;
			lblScaleZ_Location = lblScaleZ.Location;

			txtScaleX_Location = txtScaleX.Location;
			txtScaleY_Location = txtScaleY.Location;
			txtScaleZ_Location = txtScaleZ.Location;
		}

		/// <summary>
		/// Mirrors SaveInitialSettings field for field, so a control added to one needs adding to
		/// the other.
		/// </summary>
		void RestoreInitialSettings()
		{
			lblObjectName.Location = lblObjectName_Location;

			lblLocationAbs.Location = lblLocationAbs_Location;
			lblRotationAbs.Location = lblRotationAbs_Location;
			lblSizeAbs.Location = lblSizeAbs_Location;
			lblScale.Location = lblScale_Location;

			lblXAbs.Location = lblXAbs_Location;
			lblYAbs.Location = lblYAbs_Location;
			lblZAbs.Location = lblZAbs_Location;
			lblXOffset.Location = lblXOffset_Location;
			lblYOffset.Location = lblYOffset_Location;
			lblZOffset.Location = lblZOffset_Location;
			lblXObj.Location = lblXObj_Location;
			lblYObj.Location = lblYObj_Location;
			lblZObj.Location = lblZObj_Location;

			lblXAbsMove.Location = lblXAbsMove_Location;
			lblYAbsMove.Location = lblYAbsMove_Location;
			lblZAbsMove.Location = lblZAbsMove_Location;

			txtXAbsMove.Location = txtXAbsMove_Location;
			txtYAbsMove.Location = txtYAbsMove_Location;
			txtZAbsMove.Location = txtZAbsMove_Location;

			lblXAbsRotate.Location = lblXAbsRotate_Location;
			lblYAbsRotate.Location = lblYAbsRotate_Location;
			lblZAbsRotate.Location = lblZAbsRotate_Location;

			txtXAbsRotate.Location = txtXAbsRotate_Location;
			txtYAbsRotate.Location = txtYAbsRotate_Location;
			txtZAbsRotate.Location = txtZAbsRotate_Location;

			lblXAbsScale.Location = lblXAbsScale_Location;
			lblYAbsScale.Location = lblYAbsScale_Location;
			lblZAbsScale.Location = lblZAbsScale_Location;

			txtXAbsScale.Location = txtXAbsScale_Location;
			txtYAbsScale.Location = txtYAbsScale_Location;
			txtZAbsScale.Location = txtZAbsScale_Location;

			lblScaleX.Location = lblScaleX_Location;
			lblScaleY.Location = lblScaleY_Location;
			lblScaleZ.Location = lblScaleZ_Location;

			txtScaleX.Location = txtScaleX_Location;
			txtScaleY.Location = txtScaleY_Location;
			txtScaleZ.Location = txtScaleZ_Location;
		}

		/// <summary>
		/// SetLayoutNormal and SetLayoutSimple update isSimpleLayout themselves. The resize pass
		/// afterwards is required because Parent_SizeChanged branches on that flag.
		/// </summary>
		void ToggleLayout()
		{
			if (this.isSimpleLayout)
				SetLayoutNormal();
			else
				SetLayoutSimple();

			Parent_SizeChanged(null, null);
		}

		/// <summary>
		/// Does nothing when the requested mode is already active. The flag is assigned before the
		/// switch, and the callee assigns it again.
		/// </summary>
		public void SetLayout(bool isSimpleLayout)
		{
			if (this.isSimpleLayout != isSimpleLayout)
			{
				this.isSimpleLayout = isSimpleLayout;

				if (!this.isSimpleLayout)
					SetLayoutNormal();
				else
					SetLayoutSimple();

				Parent_SizeChanged(null, null);
			}
		}
		/// <summary>
		/// 简洁化模式
		/// </summary>
		private void SetLayoutSimple()
		{
			// The IniInfoRecorded guard records the bounds only on the first switch to simple
			// mode, so the snapshot always holds the layout from before any simplification.
			if (!IniInfoRecorded)
			{
				IniInfoRecorded = true;
				RecordCtrlsLayout();
			}

			isSimpleLayout = true;
			// Hides every child of gbxMain first, then makes visible only the controls the simple
			// mode keeps. Each one is moved onto its matching "2" placeholder's position.
			foreach (Control ctrl in this.gbxMain.Controls)
				ctrl.Visible = false;
			groupBoxObjectOffsetPoseScale.Visible = true;

			// SIMPLE内容
			btnToggle.Visible = true;

			lblObjectName.Visible = true;
			lblObjectName.Location = lblObjectName2.Location;

			lblXTemp.Visible = true;
			lblYTemp.Visible = true;
			lblZTemp.Visible = true;
			lblXTemp.Location = lblXTemp2.Location;
			lblYTemp.Location = lblYTemp2.Location;
			lblZTemp.Location = lblZTemp2.Location;

			lblLocationAbs.Visible = true;
			lblRotationAbs.Visible = true;
			lblSizeAbs.Visible = true;
			lblScale.Visible = true;
			lblLocationAbs.Location = lblLocationAbs2.Location;
			lblRotationAbs.Location = lblRotationAbs2.Location;
			lblSizeAbs.Location = lblSizeAbs2.Location;
			lblScale.Location = lblScale2.Location;

			lblXAbs.Visible = true;
			lblYAbs.Visible = true;
			lblZAbs.Visible = true;
			lblXOffset.Visible = true;
			lblYOffset.Visible = true;
			lblZOffset.Visible = true;
			lblXObj.Visible = true;
			lblYObj.Visible = true;
			lblZObj.Visible = true;
			lblXAbs.Location = lblXAbs2.Location;
			lblYAbs.Location = lblYAbs2.Location;
			lblZAbs.Location = lblZAbs2.Location;
			lblXOffset.Location = lblXOffset2.Location;
			lblYOffset.Location = lblYOffset2.Location;
			lblZOffset.Location = lblZOffset2.Location;
			lblXObj.Location = lblXObj2.Location;
			lblYObj.Location = lblYObj2.Location;
			lblZObj.Location = lblZObj2.Location;

			lblXAbsMove.Visible = true;
			lblYAbsMove.Visible = true;
			lblZAbsMove.Visible = true;

			txtXAbsMove.Visible = true;
			txtYAbsMove.Visible = true;
			txtZAbsMove.Visible = true;

			lblXAbsMove.Location = lblXAbsMove2.Location;
			lblYAbsMove.Location = lblYAbsMove2.Location;
			lblZAbsMove.Location = lblZAbsMove2.Location;

			txtXAbsMove.Location = txtXAbsMove2.Location;
			txtYAbsMove.Location = txtYAbsMove2.Location;
			txtZAbsMove.Location = txtZAbsMove2.Location;

			lblXAbsRotate.Visible = true;
			lblYAbsRotate.Visible = true;
			lblZAbsRotate.Visible = true;

			txtXAbsRotate.Visible = true;
			txtYAbsRotate.Visible = true;
			txtZAbsRotate.Visible = true;

			lblXAbsRotate.Location = lblXAbsRotate2.Location;
			lblYAbsRotate.Location = lblYAbsRotate2.Location;
			lblZAbsRotate.Location = lblZAbsRotate2.Location;

			txtXAbsRotate.Location = txtXAbsRotate2.Location;
			txtYAbsRotate.Location = txtYAbsRotate2.Location;
			txtZAbsRotate.Location = txtZAbsRotate2.Location;

			lblXAbsScale.Visible = true;
			lblYAbsScale.Visible = true;
			lblZAbsScale.Visible = true;

			txtXAbsScale.Visible = true;
			txtYAbsScale.Visible = true;
			txtZAbsScale.Visible = true;

			lblXAbsScale.Location = lblXAbsScale2.Location;
			lblYAbsScale.Location = lblYAbsScale2.Location;
			lblZAbsScale.Location = lblZAbsScale2.Location;

			txtXAbsScale.Location = txtXAbsScale2.Location;
			txtYAbsScale.Location = txtYAbsScale2.Location;
			txtZAbsScale.Location = txtZAbsScale2.Location;

			lblScaleX.Visible = true;
			lblScaleY.Visible = true;
			lblScaleZ.Visible = true;

			txtScaleX.Visible = true;
			txtScaleY.Visible = true;
			txtScaleZ.Visible = true;

			lblScaleX.Location = lblScaleX2.Location;
			lblScaleY.Location = lblScaleY2.Location;
			lblScaleZ.Location = lblScaleZ2.Location;

			txtScaleX.Location = txtScaleX2.Location;
			txtScaleY.Location = txtScaleY2.Location;
			txtScaleZ.Location = txtScaleZ2.Location;
		}

		/// <summary>
		/// 简洁化模式还原
		/// </summary>
		private void SetLayoutNormal()
		{
			// Shows every child of gbxMain, then hides the temporary axis labels used by simple
			// mode. Every moved control is placed at its "3" placeholder's position.
			isSimpleLayout = false;
			foreach (Control ctrl in this.gbxMain.Controls)
				ctrl.Visible = true;

			lblXTemp.Visible = false;
			lblYTemp.Visible = false;
			lblZTemp.Visible = false;


			lblObjectName.Location = lblObjectName3.Location;
			lblXTemp.Location = lblXTemp3.Location;
			lblYTemp.Location = lblYTemp3.Location;
			lblZTemp.Location = lblZTemp3.Location;

			lblLocationAbs.Location = lblLocationAbs3.Location;
			lblRotationAbs.Location = lblRotationAbs3.Location;
			lblSizeAbs.Location = lblSizeAbs3.Location;
			lblScale.Location = lblScale3.Location;
			lblXAbs.Location = lblXAbs3.Location;
			lblYAbs.Location = lblYAbs3.Location;
			lblZAbs.Location = lblZAbs3.Location;
			lblXOffset.Location = lblXOffset3.Location;
			lblYOffset.Location = lblYOffset3.Location;
			lblZOffset.Location = lblZOffset3.Location;
			lblXObj.Location = lblXObj3.Location;
			lblYObj.Location = lblYObj3.Location;
			lblZObj.Location = lblZObj3.Location;

			lblXAbsMove.Location = lblXAbsMove3.Location;
			lblYAbsMove.Location = lblYAbsMove3.Location;
			lblZAbsMove.Location = lblZAbsMove3.Location;

			txtXAbsMove.Location = txtXAbsMove3.Location;
			txtYAbsMove.Location = txtYAbsMove3.Location;
			txtZAbsMove.Location = txtZAbsMove3.Location;

			lblXAbsRotate.Location = lblXAbsRotate3.Location;
			lblYAbsRotate.Location = lblYAbsRotate3.Location;
			lblZAbsRotate.Location = lblZAbsRotate3.Location;

			txtXAbsRotate.Location = txtXAbsRotate3.Location;
			txtYAbsRotate.Location = txtYAbsRotate3.Location;
			txtZAbsRotate.Location = txtZAbsRotate3.Location;

			lblXAbsScale.Location = lblXAbsScale3.Location;
			lblYAbsScale.Location = lblYAbsScale3.Location;
			lblZAbsScale.Location = lblZAbsScale3.Location;

			txtXAbsScale.Location = txtXAbsScale3.Location;
			txtYAbsScale.Location = txtYAbsScale3.Location;
			txtZAbsScale.Location = txtZAbsScale3.Location;

			lblScaleX.Location = lblScaleX3.Location;
			lblScaleY.Location = lblScaleY3.Location;
			lblScaleZ.Location = lblScaleZ3.Location;

			txtScaleX.Location = txtScaleX3.Location;
			txtScaleY.Location = txtScaleY3.Location;
			txtScaleZ.Location = txtScaleZ3.Location;
		}
		#endregion
		private void btnToggle_Click(object sender, System.EventArgs e)
		{
			ToggleLayout();
		}
		/// <summary>
		/// Y and Z are disabled whenever X drives all axes, which matches
		/// GetObjectPoseOffsetObjectScale reading only X in that case.
		/// </summary>
		private void cbxUseXValueForAllObjectScale_CheckedChanged(object sender, System.EventArgs e)
		{
			this.nudObjectPoseOffsetObjectScaleY.Enabled = this.nudObjectPoseOffsetObjectScaleZ.Enabled =
				!this.cbxUseXValueForAllObjectScale.Checked;
		}
		private void cbxUseXValueForAllObjectPoseOfssetScale_CheckedChanged(object sender, System.EventArgs e)
		{
			this.txtObjectPoseOffsetScaleY.Enabled = this.txtObjectPoseOffsetScaleZ.Enabled =
				!this.cbxUseXValueForAllObjectPoseOfssetScale.Checked;
		}
	}
}
