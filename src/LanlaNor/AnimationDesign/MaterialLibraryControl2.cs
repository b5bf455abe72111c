/*
 * Shows one material group at a time as a grid of picture-and-name buttons inside a docked panel,
 * and lets the user create, duplicate, merge, edit, copy, paste, delete and drag materials, switch
 * groups, and save or restore the whole library through a DataSet. The library lives in
 * materialGroups, a list of MaterialGroup objects that each hold MaterialUnit entries (a material
 * plus a cached preview image). Changing SelectedGroup calls Refresh, which matches the buttons of
 * the single ToolGroup against the group's units and fills material_Btn_Table; RelocateControls
 * then lays out the buttons and applies scrollPos. Static state is shared by every instance:
 * ButtonSize, the last two pressed buttons (used by Merge) and the button under the cursor. The
 * control must be parented and given a dockPanel before layout: SelectedGroup ignores changes
 * while Parent is null, and RelocateControls returns early without a visible dock panel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using LanlaNor;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using static LanlaNor.AnimationDesign.MenusUtil;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
	public class MaterialLibraryControl2 : System.Windows.Forms.UserControl
	{
		public static Color BtnSelectedColor = Color.Orange;
		/// <summary>
		/// Both colours are read through UserToolWindowControl, so changing them there also changes
		/// the borders MyCheckButton paints here.
		/// </summary>
		public static Color BtnHighlightColor{ get { return UserToolWindowControl.BtnHighlightColor; } }
		public static Color BtnCheckedColor{ get { return UserToolWindowControl.BtnCheckedColor; } }
		private static ToolButton activeToolButtonPrev;
		private static ToolButton activeToolButtonInternal;
		/// <summary>
		/// Every assignment, including null or the same button again, moves the old value into
		/// activeToolButtonPrev. Merge pairs the last two values: pressing A and then B leaves
		/// Internal = B and Prev = A, while pressing A twice leaves both equal to A, and Merge then
		/// refuses.
		/// </summary>
		private static ToolButton activeToolButton
		{
			get { return activeToolButtonInternal; }
			set
			{
				activeToolButtonPrev = activeToolButtonInternal;
				activeToolButtonInternal = value;
			}
		}
		/// <summary>
		/// Holds the button control the mouse last entered. Entering another button, a group panel,
		/// a back panel or this control refreshes it and clears it.
		/// </summary>
		private static System.Windows.Forms.Control UnderCursorButton;

		static Size ButtonSizeIni = new Size(69, 76);
		/// <summary>
		/// ButtonSizeIni keeps the unscaled base and ButtonSize is the scaled working copy. Both
		/// are static, so every instance and every ToolButton reads the same size.
		/// </summary>
		static Size ButtonSize = new Size(69, 76);
		/// <summary>
		/// Scales only when GUIScale is above 1, rounding by adding 0.5 before truncating: at scale
		/// 1.5 the button becomes 104 x 114 (69*1.5 = 103.5 becomes 104, and 76*1.5 = 114). Called
		/// from the constructor before the first ToolGroup is created, because ToolGroup sizes its
		/// text box from ButtonSize.
		/// </summary>
		public void SetButtonSize()
		{
			if (My3DUtil.GUIScale > 1f)
			{
				ButtonSize.Width = (int)(My3DUtil.GUIScale * ButtonSizeIni.Width + 0.5f);
				ButtonSize.Height = (int)(My3DUtil.GUIScale * ButtonSizeIni.Height + 0.5f);
				// Unlike ButtonSize, which is recomputed from ButtonSizeIni, this multiplies the
				// current static value, so every call scales it again (120 becomes 180 at scale
				// 1.5, then 270 on a second call).
				maxGroupTextBoxLength = (int)(My3DUtil.GUIScale * maxGroupTextBoxLength + 0.5f);
			}
		}

		#region [ToolGroup]

		/// <summary>
		/// Wraps one Panel that holds the group-name text box and the material buttons. It forwards
		/// the panel's mouse, double-click and drag events to the owning control, and
		/// RelocateControlButtons lays the buttons out inside the panel.
		/// </summary>
		class ToolGroup
		{
			public MaterialLibraryControl2 userToolWindowControl;
			public System.Windows.Forms.Control ctrl;
			public Point newLocation;
			/// <summary>
			/// ToolButton objects in display order. Refresh swaps in a whole new list, and Clear
			/// only removes their controls from the panel without disposing them.
			/// </summary>
			public ArrayList toolBtns = new ArrayList();

			public System.Windows.Forms.TextBox txtGroup;

			/// <summary>
			/// Point where a left or right press started on the empty panel. Right-drag scrolling
			/// measures its offset from this point.
			/// </summary>
			private Point MLBPt;

			public ReferenceColor backColor;
			public ReferenceColor foreColor;
			public string fontFamilyName;
			public FontStyle fontStyle;
			public float fontSize = 8.25f;
			public ReferenceColor foreColorTitle;
			public string fontFamilyNameTitle;
			public FontStyle fontStyleTitle;
			public float fontSizeTitle = 8.25f;
			public ReferenceColor groupBackColor;
			public ReferenceColor groupBackColor2;
			public ReferenceColor groupBackColorCaption;
			public ReferenceColor groupBackColorCaption2;
			/// <summary>
			/// A fresh GUID string, so each ToolGroup gets a distinct Id.
			/// </summary>
			public string Id;
			private ArrayList btnRowInfos = new ArrayList();
			private string text = string.Empty;
			/// <summary>
			/// A null value is stored as an empty string in the text field.
			/// </summary>
			public string Text
			{
				get { return text; }
				set 
				{
					if (value == null) text = string.Empty;
					else
						text = value; 
					if (text != null) ctrl.Text = value;
					else ctrl.Text = string.Empty;
				}
			}
			/// <summary>
			/// Visible and Enabled both return true, so RelocateControls lays out, shows and
			/// enables every group.
			/// </summary>
			public bool Visible
			{
				get
				{
					return true;
				}
			}
			public bool Enabled
			{
				get
				{
					return true;
				}
			}
			/// <summary>
			/// Removes the buttons' controls from the panel and empties the list, but disposes
			/// nothing; Refresh disposes the buttons it drops on its own.
			/// </summary>
			public void Clear()
			{
				foreach (ToolButton btn in toolBtns) ctrl.Controls.Remove(btn.ctrl);
				toolBtns.Clear();
			}

			/// <summary>
			/// The text box starts ButtonSize.Width wide, so ButtonSize must already be scaled.
			/// Drag, mouse and double-click events on the panel are routed to the owning control,
			/// and leaving the text box commits a rename.
			/// </summary>
			public ToolGroup(MaterialLibraryControl2 userToolWindowControl, System.Windows.Forms.Control ctrl)
			{
				this.userToolWindowControl = userToolWindowControl;
				this.ctrl = ctrl;
				Id = System.Guid.NewGuid().ToString();

				txtGroup = new System.Windows.Forms.TextBox();
				txtGroup.Location = new System.Drawing.Point(txtGroupGap, txtGroupGap);
				txtGroup.Size = new Size(ButtonSize.Width, 20);
				txtGroup.BorderStyle = BorderStyle.FixedSingle;
				this.ctrl.Controls.Add(txtGroup);
				txtGroup.LostFocus += new System.EventHandler(txtGroup_LostFocus);

				this.ctrl.TabStop = false;

				this.ctrl.AllowDrop = true;
				this.ctrl.DragEnter += new DragEventHandler(ctrl_DragEnter);
				this.ctrl.DragDrop += new DragEventHandler(ctrl_DragDrop);
				this.ctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(ctrl_MouseDown);
				this.ctrl.MouseMove += new System.Windows.Forms.MouseEventHandler(ctrl_MouseMove);
				this.ctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(ctrl_MouseUp);
				this.ctrl.MouseEnter += new EventHandler(ctrl_MouseEnter);
				this.ctrl.DoubleClick += new EventHandler(ctrl_DoubleClick);
			}

			void ctrl_DoubleClick(object sender, EventArgs e)
			{
				userToolWindowControl.MaterialLibraryControl2_DoubleClick(sender, e);
			}

			void ctrl_DragDrop(object sender, DragEventArgs e)
			{
				userToolWindowControl.MaterialLibraryControl2_DragDrop(sender, e);
			}

			void ctrl_DragEnter(object sender, DragEventArgs e)
			{
				userToolWindowControl.MaterialLibraryControl2_DragEnter(sender, e);
			}

			/// <summary>
			/// Commits a group rename when the name box loses focus. The trimmed text is rejected,
			/// and the box reset to the current name, if it is empty or matches any group's trimmed
			/// name, including the selected group's own. For example, with groups "A" and "B" and
			/// "A" selected, typing " B " resets the box to "A". An accepted name triggers a
			/// re-sort, because materialGroups is kept ordered by name. With no selected group the
			/// box is emptied.
			/// </summary>
			private void txtGroup_LostFocus(object sender, EventArgs e)
			{
				if (userToolWindowControl.SelectedGroup != null)
				{
					string newName = txtGroup.Text.Trim();
					if (newName != string.Empty)
					{
						bool unique = true;
						foreach (MaterialGroup g in userToolWindowControl.materialGroups)
						{
							if (newName == g.name.Trim()){ unique = false; break; }
						}
						if (unique)
						{
							userToolWindowControl.SelectedGroup.name = newName;
							userToolWindowControl.SortGroup();
						}
						else txtGroup.Text = userToolWindowControl.SelectedGroup.name;
					}
					else txtGroup.Text = userToolWindowControl.SelectedGroup.name;
				}
				else txtGroup.Text = string.Empty;
			}

			public int txtGroupGap = 3;
			/// <summary>
			/// Focusing the panel takes focus away from the name box, which fires its LostFocus
			/// rename commit.
			/// </summary>
			private void ctrl_MouseDown(object sender, MouseEventArgs e)
			{
				ctrl.Focus();
				if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
				{
					MLBPt = new Point(e.X, e.Y);
				}
			}
			/// <summary>
			/// With no button held, the owner's move handler clears stale press states on the
			/// buttons. A right drag scrolls by the offset from the press point, not from the
			/// previous move event.
			/// </summary>
			private void ctrl_MouseMove(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.None) userToolWindowControl.UserToolWindowControl_MouseMove(sender, e);
				else if (e.Button == MouseButtons.Right)
				{
					userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
				}
			}
			/// <summary>
			/// A right release on empty panel space opens the context menu with only the group and
			/// window entries.
			/// </summary>
			private void ctrl_MouseUp(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
				{
					userToolWindowControl.UserToolWindowControl_MouseUp(sender, e);
				}
			}
			private void ctrl_MouseEnter(object sender, EventArgs e)
			{
				if (MaterialLibraryControl2.UnderCursorButton != null)
				{
					MaterialLibraryControl2.UnderCursorButton.Refresh();
					MaterialLibraryControl2.UnderCursorButton = null;
				}
			}
			/// <summary>
			/// Places the buttons along one of two flows. When horizontalStyle is false, the
			/// buttons stack top to bottom in columns that grow rightwards, and the panel width is
			/// set to fit them. Otherwise the buttons run left to right in rows that grow
			/// downwards, and the panel height is set. Each column or row is recorded in
			/// btnRowInfos. The panel's other dimension must already be set by RelocateControls,
			/// because the wrapping tests compare against ctrl.ClientSize.
			/// </summary>
			public void RelocateControlButtons(bool allBtnTheSameLength)
			{
				// Example: a client width of 100 with groupGagX 5 gives min(120, 90) = 90, and a
				// client width of 30 gives the floor of 20.
				txtGroup.Width =
						Math.Max(20, Math.Min(maxGroupTextBoxLength, userToolWindowControl.ClientSize.Width -
                            2 * userToolWindowControl.groupGagX));
				bool stupid = false;
				ArrayList toolBtns2 = new ArrayList();
				foreach (ToolButton btn in toolBtns)
				{
					toolBtns2.Add(btn);
					btn.ctrl.Visible = true;
				}
				btnRowInfos.Clear();
				// Column flow: y runs down each column, and a new column starts when the next
				// button would pass the panel's client height.
				if (!userToolWindowControl.horizontalStyle)
				{
					// With the default 69-pixel width and a 20-pixel box, the box sits at y = (69
					// - 20) / 2 = 24.
					txtGroup.Location = new Point(txtGroupGap, (ButtonSize.Width - txtGroup.Height) / 2);
					Size size;
					if (toolBtns2.Count > 0)
					{
						int rowIndex = 0;
						int beginToolBtnIndex = 0;
						int newX = stupid ? 22 + userToolWindowControl.btnGapOuter : userToolWindowControl.btnGapOuter;
						while (true)
						{
							ArrayList rowBtns = new ArrayList();
							int rowWidth = 0;
							int newY = userToolWindowControl.btnGapOuter;
							// The first three columns get fixed x positions measured from the name
							// box's right edge, and the first two also start one button height
							// plus btnGapInner lower, below the box. With box x 3, width 120,
							// inner gap 2, outer gap 8 and button width 69, the right edge is 123
							// and columns 0, 1 and 2 land at x = 6, 77 and 148. From column 3 on,
							// x simply continues from the previous column.
							if (rowIndex == 0)
							{
								newY += ButtonSize.Height + userToolWindowControl.btnGapInner;
								newX = txtGroup.Location.X + txtGroup.Width + userToolWindowControl.btnGapInner - ButtonSize.Width - userToolWindowControl.btnGapInner - ButtonSize.Width - userToolWindowControl.btnGapInner;
							}
							else if (rowIndex == 1)
							{
								newY += ButtonSize.Height + userToolWindowControl.btnGapInner;
								newX = txtGroup.Location.X + txtGroup.Width + userToolWindowControl.btnGapInner - ButtonSize.Width - userToolWindowControl.btnGapInner;
							}
							else if (rowIndex == 2) newX = txtGroup.Location.X + txtGroup.Width + userToolWindowControl.btnGapInner;
							if (rowIndex < 3) newX += 15 + userToolWindowControl.btnGapOuter;

							for (int i = beginToolBtnIndex; i < toolBtns2.Count; i++)
							{
								ToolButton toolBtn = (ToolButton)toolBtns2[i];
								if (rowIndex == 0 || rowIndex == 1)
								{
									// In the first two columns a button that would overflow the
									// panel height is not placed, so such a column can end up
									// empty (width 0) and its buttons move on to the next column.
									if (newY + toolBtn.Height + userToolWindowControl.btnGapOuter > ctrl.ClientSize.Height) break;
								}
								ToolButton nextToolBtn = null;
								if (i < toolBtns2.Count - 1) nextToolBtn = (ToolButton)toolBtns2[i + 1];

								rowBtns.Add(toolBtn);
								if (rowWidth < toolBtn.Width) rowWidth = toolBtn.Width;

								if (toolBtn.Location != new Point(newX, newY)) toolBtn.Location = new Point(newX, newY);

								// The last button ends the column without any further fit test.
								if (nextToolBtn == null) break;

								int newY1 = newY + toolBtn.Height + userToolWindowControl.btnGapOuter;
								int newY2 = newY + toolBtn.Height + userToolWindowControl.btnGapInner + nextToolBtn.Height + userToolWindowControl.btnGapOuter;

								// newY1 tests the current button's bottom and newY2 also includes
								// the next button; the column ends when either passes the client
								// height. The span < 1 and span > 0 pairs together cover every
								// span value, so only the height decides.
								if (userToolWindowControl.span < 1 && newY1 > ctrl.ClientSize.Height) break;
								if (userToolWindowControl.span > 0 && newY1 > ctrl.ClientSize.Height) break;

								if (userToolWindowControl.span < 1 && newY2 > ctrl.ClientSize.Height) break;
								if (userToolWindowControl.span > 0 && newY2 > ctrl.ClientSize.Height) break;

								newY += toolBtn.Height + userToolWindowControl.btnGapInner;
							}
							// The third argument is the widest button in the column, stored in the
							// field named rowHeight.
							ButtonRowInfo buttonRowInfo = new ButtonRowInfo(rowIndex, rowBtns, rowWidth);
							btnRowInfos.Add(buttonRowInfo);
							rowIndex++;
							beginToolBtnIndex += rowBtns.Count;
							if (beginToolBtnIndex >= toolBtns2.Count)
							{
								newX += rowWidth + userToolWindowControl.btnGapOuter;
								break;
							}
							newX += rowWidth + userToolWindowControl.btnGapOuter;
						}
						// The panel width ends up as the x just past the last column plus the
						// outer gap.
						size = new Size(newX, ctrl.Size.Height);
					}
					else
					{
						// An empty group gets a 24-pixel-wide panel, which is widened further down
						// to contain the name box.
						size = new Size(24, ctrl.Size.Height);
					}
					ctrl.Size = size;
				}
				else
				{
					// Row flow: the name box sits at the top left, and the first row begins to its
					// right.
					txtGroup.Location = new Point(txtGroupGap, txtGroupGap);
					Size size;
					if (toolBtns2.Count > 0)
					{
						int rowIndex = 0;
						int beginToolBtnIndex = 0;
						int newY = stupid ? 22 + userToolWindowControl.btnGapOuter : userToolWindowControl.btnGapOuter;
						while (true)
						{
							ArrayList rowBtns = new ArrayList();
							int rowHeight = 0;
							int newX = userToolWindowControl.btnGapOuter;
							// Example: outer gap 8, box x 3, box width 120 and inner gap 2 put the
							// first button at x = 133. In a 290-wide panel a second 69-wide button
							// fits (133 + 69 + 2 + 69 + 8 = 281) but a third does not (352), so
							// row 0 holds two buttons and row 1 starts at x = 8, y = 8 + 76 + 8 =
							// 92.
							if (rowIndex == 0)
							{
								newX += txtGroup.Location.X + txtGroup.Width + userToolWindowControl.btnGapInner;
							}
							else if (rowIndex == 1 && beginToolBtnIndex == 0)//element of first row
							{
								// Reached only when row 0 placed nothing because even one button
								// did not fit beside the name box, so the first real row starts
								// just below the box.
								newY = txtGroup.Location.Y + txtGroup.Height + userToolWindowControl.btnGapInner;
							}
							for (int i = beginToolBtnIndex; i < toolBtns2.Count; i++)
							{
								ToolButton toolBtn = (ToolButton)toolBtns2[i];
								if (rowIndex == 0)
								{
									// Only row 0 tests the fit before placing a button. Later rows
									// always take at least one button, so the loop keeps making
									// progress however narrow the panel is.
									if (newX + toolBtn.Width + userToolWindowControl.btnGapOuter > ctrl.ClientSize.Width) break;
								}
								ToolButton nextToolBtn = null;
								if (i < toolBtns2.Count - 1) nextToolBtn = (ToolButton)toolBtns2[i + 1];

								rowBtns.Add(toolBtn);
								if (rowHeight < toolBtn.Height) rowHeight = toolBtn.Height;

								if (toolBtn.Location != new Point(newX, newY)) toolBtn.Location = new Point(newX, newY);

								if (nextToolBtn == null) break;

								int newX1 = newX + toolBtn.Width + userToolWindowControl.btnGapOuter;
								int newX2 = newX + toolBtn.Width + userToolWindowControl.btnGapInner + nextToolBtn.Width + userToolWindowControl.btnGapOuter;

								if (userToolWindowControl.span < 1 && newX1 > ctrl.ClientSize.Width) break;
								if (userToolWindowControl.span > 0 && newX1 > ctrl.ClientSize.Width) break;

								if (userToolWindowControl.span < 1 && newX2 > ctrl.ClientSize.Width) break;
								if (userToolWindowControl.span > 0 && newX2 > ctrl.ClientSize.Width) break;

								newX += toolBtn.Width + userToolWindowControl.btnGapInner;
							}//after i for
							// The third argument is the tallest button in the row.
							ButtonRowInfo buttonRowInfo = new ButtonRowInfo(rowIndex, rowBtns, rowHeight);
							btnRowInfos.Add(buttonRowInfo);
							
							//align row elements to the bottom
							foreach (ToolButton toolBtn in rowBtns)
							{
								// Shorter buttons are pushed down by the height difference, so
								// their bottoms line up with the tallest button in the row.
								if (toolBtn.Height < rowHeight)
									toolBtn.Location = new Point(toolBtn.Location.X,
																toolBtn.Location.Y + (rowHeight - toolBtn.Height));
							}
							
							rowIndex++;
							beginToolBtnIndex += rowBtns.Count;
							if (beginToolBtnIndex >= toolBtns2.Count)
							{
								newY += rowHeight + userToolWindowControl.btnGapOuter;
								break;
							}
							newY += rowHeight + userToolWindowControl.btnGapOuter;
						}//end of while
						// The panel height ends up as the y just below the last row plus the outer
						// gap.
						size = new Size(ctrl.Size.Width, newY);
					}
					else
					{
						size = new Size(ctrl.Size.Width, 24);
					}
					ctrl.Size = size;
				}
				// Grows the panel if needed so that it always fully contains the name box, even
				// when it holds no buttons.
				if (!userToolWindowControl.horizontalStyle)
					ctrl.Width = Math.Max(ctrl.Width, txtGroup.Location.X + txtGroup.Width);
				else
					ctrl.Height = Math.Max(ctrl.Height, txtGroup.Location.Y + txtGroup.Height);
			}

			/// <summary>
			/// Records one laid-out column or row. rowHeight holds the size across the flow: the
			/// widest button in a column, or the tallest button in a row.
			/// </summary>
			class ButtonRowInfo
			{
				public int rowIndex;
				public ArrayList btns;
				public int rowHeight;
				public ButtonRowInfo(int rowIndex, ArrayList btns, int rowHeight)
				{
					this.rowIndex = rowIndex;
					this.btns = btns;
					this.rowHeight = rowHeight;
				}
			}
		}
		#endregion

		#region [ToolButton]
		/// <summary>
		/// Wraps one material button: a MyCheckButton control (ctrl) holding a picture box and a
		/// name label, with an optional back panel. It tracks the pressed and checked states and
		/// re-applies Size and Location whenever those change. Mouse events from the picture box
		/// and label are redirected into ctrl's handlers with their coordinates shifted into ctrl's
		/// space. Dropping another material's picture onto the button copies that material's
		/// colours into this button's material.
		/// </summary>
		class ToolButton
		{
			/// <summary>
			/// When true, a separate Panel behind each button shows the highlighted or checked
			/// state. When false, the default, MyCheckButton paints a border instead.
			/// </summary>
			public static bool UseBackCtrl = false;
			/// <summary>
			/// Static, so all buttons share one background bitmap and one failure flag; both are
			/// passed by ref to CreateMaterialImageBackGroundImage.
			/// </summary>
			private static Bitmap bitmap_BG = null;
			private static bool bitmap_BG_Failed = false;
			public MaterialLibraryControl2 userToolWindowControl;
			public ToolGroup toolGroup;
			public System.Windows.Forms.Control ctrl;
			public System.Windows.Forms.Control backCtrl;
			public PictureBox ptx;
			public System.Windows.Forms.Label lblName;
			public LanlaNor.SkinMaterial mtrl;

			private bool backCtrlDisposable = false;
			

			/// <summary>
			/// Stores the logical size and resizes ctrl for the current state; the back panel
			/// always takes the full logical size. With a back panel and visible2 set, a hovered,
			/// checked or pressed button shrinks by 2 and shifts by 1, so the panel shows as a
			/// 1-pixel frame (69 x 76 becomes 67 x 74 at x+1, y+1). Without a back panel and with
			/// visible2 set, ctrl keeps the full size.
			/// </summary>
			private Size size;
			public Size Size
			{
				get { return size; }
				set
				{
					size = value;
					if (isUnderCursor)
					{
						if (UseBackCtrl)
						{
							if (visible2) ctrl.Size = new Size(value.Width - 2, value.Height - 2);
							else
								ctrl.Size = new Size(value.Width - 8, value.Height - 8);
						}
						else ctrl.Size = value;
					}
					else if (Checked || mouseDownBtn != MouseButtons.None)
					{
						if (UseBackCtrl)
						{
							if (visible2) ctrl.Size = new Size(value.Width - 2, value.Height - 2);
							else
								ctrl.Size = new Size(value.Width - 8, value.Height - 8);
						}
						else ctrl.Size = value;
					}
					else
					{
						if (visible2) ctrl.Size = value;
						else
							ctrl.Size = new Size(value.Width - 4, value.Height - 4);
					}

					if (backCtrl != null) backCtrl.Size = value;
				}
			}
			public int Width
			{
				get { return Size.Width; }
			}
			public int Height
			{
				get { return Size.Height; }
			}
			public System.Drawing.Image image
			{
				get { return ptx.Image; }
				set { ptx.Image = value; }
			}
			/// <summary>
			/// SetCheckStatePresenting runs only when the value actually changes, so DoLoopCheck
			/// can assign this on every pass without redrawing each time.
			/// </summary>
			private bool checkedInternal = false;
			public bool Checked
			{
				get { return checkedInternal; }
				set
				{
					if (value != checkedInternal)
					{
						checkedInternal = value;
						SetCheckStatePresenting();
					}
				}
			}
			private Point location;
			/// <summary>
			/// Mirrors the Size setter: ctrl is shifted inward by the same state-dependent offsets,
			/// and the back panel sits at the logical position.
			/// </summary>
			public Point Location
			{
				get { return location; }
				set
				{
					location = value;
					if (isUnderCursor)
					{
						if (UseBackCtrl)
						{
							if (visible2) ctrl.Location = new Point(location.X + 1, location.Y + 1);
							else
								ctrl.Location = new Point(location.X + 4, location.Y + 4);
						}
						else ctrl.Location = value;
					}
					else if (Checked || mouseDownBtn != MouseButtons.None)
					{
						if (UseBackCtrl)
						{
							if (visible2) ctrl.Location = new Point(location.X + 1, location.Y + 1);
							else
								ctrl.Location = new Point(location.X + 4, location.Y + 4);
						}
						else ctrl.Location = value;
					}
					else
					{
						if (visible2) ctrl.Location = value;
						else
							ctrl.Location = new Point(location.X + 2, location.Y + 2);
					}

					if (backCtrl != null) backCtrl.Location = value;
				}
			}

			private bool isUnderCursor;
			public bool IsUnderCursor
			{
				get { return isUnderCursor; }
				// A true value returns at once. False clears the stored flag and restyles the
				// button only if the flag was set before.
				set
				{
					if (value) return;
					bool v = value;
					bool changed = (v != isUnderCursor);
					isUnderCursor = v;
					if (changed) SetCheckStatePresenting();
				}
			}
			/// <summary>
			/// The mouse button that started the current press, or None. Pressing a second button
			/// while one is held does not replace it. It is cleared on release, and by CleanUpMess
			/// when the mouse moves over the owner with no button held.
			/// </summary>
			public MouseButtons mouseDownBtn = MouseButtons.None;
			public int ImageLocation = 1;
			/// <summary>
			/// The setter discards its value; the getter returns the toolTip field.
			/// </summary>
			public string ToolTip
			{
				get { return toolTip; }
				set
				{
				}
			}
			public string toolTip = string.Empty;

			/// <summary>
			/// Read by the Size and Location setters to choose insets, and through visible by
			/// RelocateControls and the wheel handler to decide which buttons count.
			/// </summary>
			public bool visible2 = true;
			public bool visible { get { return visible2; } }

			/// <summary>
			/// The Size assignment goes through the setter while backCtrl is still null, so only
			/// ctrl is sized. Every event handler is wired before the child controls are added.
			/// </summary>
			public ToolButton(MaterialLibraryControl2 userToolWindowControl,
				ToolGroup toolGroup, System.Windows.Forms.Control ctrl, LanlaNor.SkinMaterial mtrl)
			{
				this.userToolWindowControl = userToolWindowControl;
				this.toolGroup = toolGroup;
				this.ctrl = ctrl;
				Size = this.ctrl.Size;
				this.mtrl = mtrl;

				this.ctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(ctrl_MouseDown);
				this.ctrl.MouseMove += new System.Windows.Forms.MouseEventHandler(ctrl_MouseMove);
				this.ctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(ctrl_MouseUp);
				this.ctrl.MouseWheel += new System.Windows.Forms.MouseEventHandler(ctrl_MouseWheel);
				this.ctrl.DoubleClick += new EventHandler(ctrl_DoubleClick);

				this.ctrl.MouseEnter += new EventHandler(ctrl_MouseEnter);
				this.ctrl.MouseLeave += new EventHandler(ctrl_MouseLeave);
				this.ctrl.LostFocus += new EventHandler(ctrl_LostFocus);

				// backCtrlDisposable is false at this point, so a hidden back panel is created
				// whenever UseBackCtrl is set. It is parked off-screen at (-10000, -10000) and
				// sent behind the buttons.
				if (UseBackCtrl && backCtrlDisposable == false)
				{
					backCtrl = new System.Windows.Forms.Panel();
					backCtrl.Location = new Point(-10000, -10000);
					backCtrl.Size = new Size(1, 1);
					((System.Windows.Forms.Panel)backCtrl).BorderStyle = BorderStyle.None;
					backCtrl.Visible = false;
					this.toolGroup.ctrl.Controls.Add(backCtrl);
					backCtrl.SendToBack();
					backCtrl.MouseEnter += new EventHandler(backCtrl_MouseEnter);
				}

				// The picture is square, ButtonSize.Width - 12 on a side (57 x 57 at the default
				// size), and placed at (5, 2).
				ptx = new PictureBox();
				ptx.Size = new Size(MaterialLibraryControl2.ButtonSize.Width - 12, MaterialLibraryControl2.ButtonSize.Width - 12);
				ptx.Location = new System.Drawing.Point(5, 2);
				ptx.SizeMode = PictureBoxSizeMode.StretchImage;
				this.ctrl.Controls.Add(ptx);
                //
				MaterialLibraryControl.CreateMaterialImageBackGroundImage(ref bitmap_BG_Failed, ref bitmap_BG, ptx);
                //
				lblName = new System.Windows.Forms.Label();
				lblName.AutoSize = true;
				// The label sits directly under the picture (y = 59 at the default size). Because
				// AutoSize is on, its final size follows its text rather than this value.
				lblName.Size = new Size(MaterialLibraryControl2.ButtonSize.Width - 4, MaterialLibraryControl2.ButtonSize.Height - ptx.Location.Y - ptx.Size.Height - 2);
				lblName.Location = new Point(2, ptx.Location.Y + ptx.Height);
				this.ctrl.Controls.Add(lblName);
				if (My3DUtil.GUIScaledFont != null) lblName.Font = My3DUtil.GUIScaledFont;
                //
				ptx.MouseDoubleClick += new MouseEventHandler(ptx_MouseDoubleClick);
				ptx.MouseDown += new MouseEventHandler(ptx_MouseDown);
				ptx.MouseMove += new MouseEventHandler(ptx_MouseMove);
				ptx.MouseUp += new MouseEventHandler(ptx_MouseUp);
				ptx.MouseWheel += new MouseEventHandler(ptx_MouseWheel);
				ptx.MouseLeave += new EventHandler(ptx_MouseLeave);
				ptx.MouseEnter += new EventHandler(ptx_MouseEnter);
				ptx.LostFocus += new EventHandler(ptx_LostFocus);
                //
				lblName.MouseDoubleClick += new MouseEventHandler(lblName_MouseDoubleClick);
				lblName.MouseDown += new MouseEventHandler(lblName_MouseDown);
				lblName.MouseMove += new MouseEventHandler(lblName_MouseMove);
				lblName.MouseUp += new MouseEventHandler(lblName_MouseUp);
				lblName.MouseWheel += new MouseEventHandler(lblName_MouseWheel);
				lblName.MouseLeave += new EventHandler(lblName_MouseLeave);
				lblName.MouseEnter += new EventHandler(lblName_MouseEnter);
				lblName.LostFocus += new EventHandler(lblName_LostFocus);

				// The picture and the label share the same drop handlers, so a drop on either one
				// updates this button's material.
				ptx.AllowDrop = true;
				ptx.DragEnter += new DragEventHandler(ptx_DragEnter);
				ptx.DragOver += new DragEventHandler(ptx_DragOver);
				ptx.DragDrop += new DragEventHandler(ptx_DragDrop);

				lblName.AllowDrop = true;
				lblName.DragEnter += new DragEventHandler(ptx_DragEnter);
				lblName.DragOver += new DragEventHandler(ptx_DragOver);
				lblName.DragDrop += new DragEventHandler(ptx_DragDrop);

			}
			/// <summary>
			/// A dragged PictureBox is accepted as a Move unless it is this button's own picture,
			/// which shows no drop effect. Other data leaves Effect unchanged.
			/// </summary>
			private void ptx_DragEnter(object sender, DragEventArgs e)
			{
				if (e.Data.GetDataPresent(typeof(PictureBox)))
				{
					if ((PictureBox)e.Data.GetData(typeof(PictureBox)) != this.ptx)
						e.Effect = DragDropEffects.Move;
					else e.Effect = DragDropEffects.None;
				}
			}

			private void ptx_DragOver(object sender, DragEventArgs e)
			{
			}

			/// <summary>
			/// Looks up the dragged picture's material first among this control's buttons and the
			/// edit form, then in the simple material control. If found, its four colours and power
			/// are copied into this button's material in place; the name is kept. The preview image
			/// is then rebuilt and any open edit form is refreshed.
			/// </summary>
			private void ptx_DragDrop(object sender, DragEventArgs e)
			{
				if (e.Data.GetDataPresent(typeof(PictureBox)))
				{
					PictureBox ptx2 = (PictureBox)e.Data.GetData(typeof(PictureBox));
					if (ptx2 != this.ptx)
					{
						LanlaNor.SkinMaterial mtrl2 = userToolWindowControl.GetMaterial(ptx2);
						if (mtrl2 == null) mtrl2 = userToolWindowControl.graphicWindow.modelDesigner.mainForm.simpleMaterialControl.GetMaterial(ptx2);
						if (mtrl2 != null)
						{
							// These assignments change the existing material object itself, so any
							// other holder of that object sees the new values.
							this.mtrl.material.Diffuse = mtrl2.material.Diffuse;
							this.mtrl.material.Ambient = mtrl2.material.Ambient;
							this.mtrl.material.Emissive = mtrl2.material.Emissive;
							this.mtrl.material.Specular = mtrl2.material.Specular;
							this.mtrl.material.Power = mtrl2.material.Power;
							userToolWindowControl.UpdateImage(this.mtrl);
							if (userToolWindowControl.skinMaterialEditForm != null) userToolWindowControl.skinMaterialEditForm.UpdateContents();
						}
					}
				}
			}

			void lblName_LostFocus(object sender, EventArgs e) { ctrl_LostFocus(sender, e); }
			void lblName_MouseEnter(object sender, EventArgs e) { ctrl_MouseEnter(sender, e); }
			void lblName_MouseLeave(object sender, EventArgs e) { ctrl_MouseLeave(sender, e); }
			void lblName_MouseWheel(object sender, MouseEventArgs e) { ctrl_MouseWheel(sender, e); }
			/// <summary>
			/// Down, move and up events from the label and picture are re-raised with ctrl as
			/// sender and their coordinates offset by the child's location. For example, a click at
			/// (10, 5) inside a picture placed at (5, 2) reaches ctrl_MouseDown as (15, 7), which
			/// keeps the press point and the bounds tests in ctrl's space.
			/// </summary>
			void lblName_MouseUp(object sender, MouseEventArgs e) { ctrl_MouseUp(ctrl, new MouseEventArgs(e. Button, e.Clicks,
				e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta)); }
			void lblName_MouseMove(object sender, MouseEventArgs e) { ctrl_MouseMove(ctrl, new MouseEventArgs(e.Button, e.Clicks,
				e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta)); }
			void lblName_MouseDown(object sender, MouseEventArgs e) { ctrl_MouseDown(ctrl, new MouseEventArgs(e.Button, e.Clicks,
				e.X + lblName.Location.X, e.Y + lblName.Location.Y, e.Delta)); }
			void lblName_MouseDoubleClick(object sender, MouseEventArgs e) { ctrl_DoubleClick(sender, e); }

			void ptx_LostFocus(object sender, EventArgs e) { ctrl_LostFocus(sender, e); }
			void ptx_MouseEnter(object sender, EventArgs e) { ctrl_MouseEnter(sender, e); }
			void ptx_MouseLeave(object sender, EventArgs e) { ctrl_MouseLeave(sender, e); }
			void ptx_MouseWheel(object sender, MouseEventArgs e) { ctrl_MouseWheel(sender, e); }
			void ptx_MouseUp(object sender, MouseEventArgs e) { ctrl_MouseUp(ctrl, new MouseEventArgs(e.Button, e.Clicks,
				e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta)); }
			void ptx_MouseMove(object sender, MouseEventArgs e) { ctrl_MouseMove(ctrl, new MouseEventArgs(e.Button, e.Clicks,
				e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta)); }
			void ptx_MouseDown(object sender, MouseEventArgs e) { ctrl_MouseDown(ctrl, new MouseEventArgs(e.Button, e.Clicks,
				e.X + ptx.Location.X, e.Y + ptx.Location.Y, e.Delta)); }
			void ptx_MouseDoubleClick(object sender, MouseEventArgs e) { ctrl_DoubleClick(sender, e); }

			/// <summary>
			/// Handles a release in a fixed order: left-click shortcuts, middle-click assign, reset
			/// of press state, then the right-click context menu. The release point is tested
			/// against ctrl's bounds, so releasing after the cursor has left the button triggers
			/// nothing.
			/// </summary>
			private void ctrl_MouseUp(object sender, MouseEventArgs e)
			{
				IsUnderCursor = false;
				if (e.Button == MouseButtons.Left)
				{
					// Applies only when the press was also a left press and no right-drag scroll
					// is running.
					if (e.Button == mouseDownBtn && !scrollEnabled)
					{
						Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
						if (rect.Contains(e.X, e.Y))
						{
							// ModifierKeys is compared for equality, so exactly one modifier must
							// be held: Ctrl+Shift matches none of the three. Shift merges the
							// just-pressed button with the button pressed before it.
							if (Control.ModifierKeys == Keys.Control) userToolWindowControl.ChangeColor();
							else if (Control.ModifierKeys == Keys.Shift) userToolWindowControl.Merge();
							else if (Control.ModifierKeys == Keys.Alt) userToolWindowControl.deleteToolStripMenuItem_Click(null, null);
						}
					}
				}
				else if (e.Button == MouseButtons.Middle)
				{
					// A middle click released inside the button hands this picture box to
					// DropMaterial on the main material library.
					Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
					if (rect.Contains(e.X, e.Y))
						userToolWindowControl.graphicWindow.modelDesigner.materialLibraryControl.DropMaterial(ptx, 0);
				}
				// Clears the press only if this release matches the button that started it, then
				// restyles and moves focus to the group panel.
				if (e.Button == this.mouseDownBtn)
				{
					this.mouseDownBtn = MouseButtons.None;
					SetCheckStatePresenting();
					if (ctrl.Parent != null) ctrl.Parent.Focus();
				}
				// Any recorded press is reset once the release has been compared, and the context
				// menu check sees dragDropStarted as false.
				mouseDownBtn = MouseButtons.None;
				dragDropStarted = false;

				if (!scrollEnabled && !dragDropStarted)
				{
					Rectangle rect = new Rectangle(new Point(0, 0), ctrl.Size);
					if (rect.Contains(e.X, e.Y))
						if (e.Button == MouseButtons.Right)
						{
							// BuildMenus must run first because it rebuilds the item list from
							// originalMenus; the visibility flags are set afterwards on the same
							// item objects.
							this.userToolWindowControl.BuildMenus();
							// Merge stays hidden in this menu; it is reached through Shift plus a
							// left click.
							this.userToolWindowControl.mergeToolStripMenuItem.Visible = false;
							this.userToolWindowControl.editToolStripMenuItem.Visible = true;
							this.userToolWindowControl.newToolStripMenuItem.Visible = (this.userToolWindowControl.SelectedGroup != null);
							this.userToolWindowControl.groupSeparator.Visible = (this.userToolWindowControl.SelectedGroup != null);
							this.userToolWindowControl.duplicateToolStripMenuItem.Visible = true;
							this.userToolWindowControl.deleteToolStripMenuItem.Visible = true;
							this.userToolWindowControl.copyToolStripMenuItem.Visible = true;
							this.userToolWindowControl.pasteToolStripMenuItem.Visible = true;
							this.userToolWindowControl.assignToObjectToolStripMenuItem.Visible = true;
							this.userToolWindowControl.deleteGroupToolStripMenuItem.Visible = (this.userToolWindowControl.SelectedGroup != null);
							this.userToolWindowControl.verticalToolStripMenuItem.Checked = !userToolWindowControl.horizontalStyle;
							this.userToolWindowControl.horizontalToolStripMenuItem.Checked = userToolWindowControl.horizontalStyle;
							this.userToolWindowControl.controlBoxVisibleToolStripMenuItem.Checked =
								userToolWindowControl.dockPanel.Options.ShowAutoHideButton;
							this.userToolWindowControl.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
							this.userToolWindowControl.windowSeparator.Visible = UserToolWindowControl.inEditMode;
							this.userToolWindowControl.deleteSeparator.Visible = true;
							this.userToolWindowControl.copyPasteSeparator.Visible = true;

							// The sender is ctrl even for releases on the picture or label,
							// because they were re-raised with ctrl, so the menu opens at the
							// matching point in ctrl's space.
							userToolWindowControl.contextMenuStrip1.Show((Control)sender, new Point(e.X, e.Y));
						}
				}
			}

			private Point MLBPt;
			private bool scrollEnabled = false;
			private bool dragDropStarted = false;
			/// <summary>
			/// A right drag must move more than 12 pixels on either axis before scrolling starts;
			/// the press point is then reset to the current point and later moves scroll by their
			/// offset from it. For example, a press at (10, 10) and a move to (23, 10) gives 13
			/// &gt; 12 and starts scrolling. A left drag past 8 pixels starts a drag of the picture
			/// box.
			/// </summary>
			private void ctrl_MouseMove(object sender, MouseEventArgs e)
			{
				if (e.Button == MouseButtons.Right)
				{
					if (!scrollEnabled)
					{
						// Turning scroll mode on also blocks the right-release menu in
						// ctrl_MouseUp, so a right drag never ends by opening the menu.
						if (Math.Abs(e.X - MLBPt.X) > 12 || Math.Abs(e.Y - MLBPt.Y) > 12)
						{
							MLBPt = new Point(e.X, e.Y);
							scrollEnabled = true;
							IsUnderCursor = false;
							SetCheckStatePresenting();
						}
					}
					else
					{
						userToolWindowControl.SetScroll(new Point(MLBPt.X - e.X, MLBPt.Y - e.Y));
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					// DoDragDrop runs a modal drag loop and returns once the drop ends or is
					// cancelled.
					if (Math.Abs(e.X - MLBPt.X) > 8 || Math.Abs(e.Y - MLBPt.Y) > 8)
					{
						dragDropStarted = true;
						ptx.DoDragDrop(ptx, DragDropEffects.Move);
					}
				}
			}
			/// <summary>
			/// Each press records this as the active button, which also moves the older one into
			/// the previous slot that Merge uses.
			/// </summary>
			private void ctrl_MouseDown(object sender, MouseEventArgs e)
			{
				MaterialLibraryControl2.activeToolButton = this;

				// Only the first button of a press sequence resets the scroll and drag flags and
				// records mouseDownBtn.
				if (mouseDownBtn == MouseButtons.None)
				{
					ctrl.Focus();
					mouseDownBtn = e.Button;
					scrollEnabled = false;
					dragDropStarted = false;
					SetCheckStatePresenting();
				}

				if (e.Button == MouseButtons.Left)
				{
					MLBPt = new Point(e.X, e.Y);
				}
				else if (e.Button == MouseButtons.Right)
                			MLBPt = new Point(e.X, e.Y);
			}
			/// <summary>
			/// Wheel events from the button and its children scroll the whole control.
			/// </summary>
			public void ctrl_MouseWheel(object sender, MouseEventArgs e)
			{
				userToolWindowControl.UserToolWindowControl_MouseWheel(sender, e);
			}

			/// <summary>
			/// Makes this the active button before opening the editor, because
			/// editToolStripMenuItem_Click works on activeToolButton.
			/// </summary>
			private void ctrl_DoubleClick(object sender, EventArgs e)
			{
				MaterialLibraryControl2.activeToolButton = this;
				userToolWindowControl.editToolStripMenuItem_Click(null, null);
			}

			private void backCtrl_MouseEnter(object sender, EventArgs e)
			{
				if (MaterialLibraryControl2.UnderCursorButton != null)
				{
					MaterialLibraryControl2.UnderCursorButton.Refresh();
					MaterialLibraryControl2.UnderCursorButton = null;
				}
			}
			/// <summary>
			/// Refreshes and forgets the previously entered control, then records this button's
			/// control as the one under the cursor.
			/// </summary>
			private void ctrl_MouseEnter(object sender, System.EventArgs e)
			{
				IsUnderCursor = true;
				if (MaterialLibraryControl2.UnderCursorButton != null)
				{
					MaterialLibraryControl2.UnderCursorButton.Refresh();
					MaterialLibraryControl2.UnderCursorButton = null;
				}
				MaterialLibraryControl2.UnderCursorButton = ctrl;
			}
			private void ctrl_MouseLeave(object sender, System.EventArgs e)
			{
				IsUnderCursor = false;
			}

			private void ctrl_LostFocus(object sender, EventArgs e)
			{
				IsUnderCursor = false;
			}

			/// <summary>
			/// Clears a press whose release arrived somewhere else, so the button does not stay
			/// drawn as pressed.
			/// </summary>
			public void CleanUpMess()
			{
				if (mouseDownBtn != MouseButtons.None)
				{
					mouseDownBtn = MouseButtons.None;
					SetCheckStatePresenting();
				}
			}
			/// <summary>
			/// Brings the visuals in line with the hover, checked and pressed state. With
			/// UseBackCtrl the back panel is created lazily and coloured with the highlight colour
			/// for hover or the checked colour for checked or pressed. It then re-applies Size and
			/// Location so that ctrl's inset matches the new state.
			/// </summary>
			public void SetCheckStatePresenting()
			{
				if (this.IsUnderCursor) 
				{
					if (UseBackCtrl)
					{
						if (backCtrl == null)
						{
							backCtrl = new System.Windows.Forms.Panel();
							backCtrl.Location = new Point(-10000, -10000);
							backCtrl.Size = new Size(1, 1);
							((System.Windows.Forms.Panel)backCtrl).BorderStyle = BorderStyle.None;
							backCtrl.Visible = false;
							this.toolGroup.ctrl.Controls.Add(backCtrl);
						}
						backCtrl.BackColor = MaterialLibraryControl2.BtnHighlightColor;
						backCtrl.SendToBack();
						backCtrl.Visible = true;
					}
				}
				else
				{
					// A button that is neither checked nor pressed hides its back panel; the
					// checked colour is still set so the panel is ready for the next time it
					// shows.
					if (checkedInternal || mouseDownBtn != MouseButtons.None)
					{
						if (UseBackCtrl)
						{
							if (backCtrl == null)
							{
								backCtrl = new System.Windows.Forms.Panel();
								backCtrl.Location = new Point(-10000, -10000);
								backCtrl.Size = new Size(1, 1);
								((System.Windows.Forms.Panel)backCtrl).BorderStyle = BorderStyle.None;
								backCtrl.Visible = false;
								this.toolGroup.ctrl.Controls.Add(backCtrl);
							}
							backCtrl.SendToBack();
							backCtrl.Visible = true;
						}
					}
					else
					{
						if (backCtrl != null)  backCtrl.Visible = false;
					}
					if (backCtrl != null) backCtrl.BackColor = MaterialLibraryControl2.BtnCheckedColor;
				}
				// Assigning each property to itself re-runs the setters, which recompute ctrl's
				// size and position for the new state.
				Size = Size;
				Location = Location;
				// Without a back panel, the invalidate makes MyCheckButton.OnPaint redraw or
				// remove its border.
				if (!UseBackCtrl) ctrl.Invalidate();
			}
		}

		/// <summary>
		/// A picture box that, when no back panels are in use, paints a 2-pixel border around its
		/// button while the button is Checked.
		/// </summary>
		class MyCheckButton : PictureBox
		{
			private static System.Drawing.Pen penHighlight;
			private static System.Drawing.Pen penSelected;
			private Brush BrushHighlight;
			private Brush BrushChecked;
			private Brush BrushMouseButton;
			public ToolButton toolBtn;
			public MyCheckButton()
			{
				TabStop = false;
			}

			/// <summary>
			/// The border uses the highlight colour when this button's material is the one open in
			/// the edit form, and the checked colour otherwise. It is drawn after the base
			/// painting, so it sits on top of the image.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{   
				base.OnPaint(e);
				if (!ToolButton.UseBackCtrl)
				{
					Graphics g = e.Graphics;
					bool draw = false;
					Color drawColor = System.Drawing.Color.Black;
					if (toolBtn.Checked)
					{
						draw = true;
						SkinMaterialEditForm matForm = toolBtn.userToolWindowControl.skinMaterialEditForm;
						if (matForm != null && toolBtn.mtrl == matForm.SelectedMaterial) drawColor = MaterialLibraryControl2.BtnHighlightColor;
						else drawColor = MaterialLibraryControl2.BtnCheckedColor;
					}
					if(draw)
					{
						SolidBrush solidBrush = new SolidBrush(drawColor);
						Pen pen = new Pen(solidBrush, 2);
						// A 2-pixel pen centred on a rectangle inset by 1 keeps the whole stroke
						// inside the control's edges.
						g.DrawRectangle(pen, 
							new Rectangle(1, 1, Width - 2, Height - 2));
						solidBrush.Dispose(); pen.Dispose();
					}
				}
			}
		}
		#endregion [MyCheckButton]

		#region [MaterialGroup]
		/// <summary>
		/// A named list of MaterialUnit. Save stores a group's position in materialGroups as each
		/// material's Group value, so the order at save time links the two tables.
		/// </summary>
		class MaterialGroup
		{
			MaterialLibraryControl2 materialLibraryControl2;
			public string name;
			public ArrayList mtrlUnits = new ArrayList();
				
			public MaterialGroup(MaterialLibraryControl2 materialLibraryControl2)
			{
				this.materialLibraryControl2 = materialLibraryControl2;
			}
		}
		#endregion

		#region [MaterialGroupSortClass]
		/// <summary>
		/// Orders groups by name using string.Compare with ignoreCase false, so the comparison
		/// depends on case. A null on either side compares as equal.
		/// </summary>
		class MaterialGroupSortClass: IComparer
		{
			public int Compare(object left, object right)
			{
				if (left == null || right == null) return 0;
				MaterialGroup p2 = (MaterialGroup)left;
				MaterialGroup p1 = (MaterialGroup)right;
				return string.Compare(p2.name, p1.name, false);
			}
		}
		#endregion

		#region [MaterialUnit]
		/// <summary>
		/// A material plus its preview image. The image is created lazily by Refresh(MaterialGroup)
		/// and replaced by UpdateImage(SkinMaterial).
		/// </summary>
		class MaterialUnit
		{
			public System.Drawing.Image img;
			public LanlaNor.SkinMaterial mtrl;
			public MaterialUnit(LanlaNor.SkinMaterial mtrl)
			{
				this.mtrl = mtrl;
			}
		}
		#endregion
		/// <summary>
		/// A snapshot of the designer's top-level menu items, taken after separator replacement.
		/// BuildMenus re-adds them in this order on every menu opening.
		/// </summary>
		ArrayList originalMenus = new ArrayList();

		Hashtable mnu_level_table = new Hashtable();
		private ContextMenuStrip contextMenuStrip1;
		private System.ComponentModel.IContainer components;
		private ToolStripMenuItem windowToolStripMenuItem;
		private ToolStripMenuItem layoutStyleToolStripMenuItem;
		private ToolStripMenuItem verticalToolStripMenuItem;
		private ToolStripMenuItem assignToObjectToolStripMenuItem;
		private ToolStripMenuItem editToolStripMenuItem;

		private ToolStripSeparator windowSeparator;
		private ToolStripMenuItem duplicateToolStripMenuItem;
		
		private ToolStripSeparator deleteSeparator;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private ToolStripMenuItem copyToolStripMenuItem;
		private ToolStripMenuItem pasteToolStripMenuItem;
		private ToolStripMenuItem newToolStripMenuItem;

		private ToolStripSeparator copyPasteSeparator;
		private ToolStripSeparator groupSeparator;
		private ToolStripMenuItem newGroupToolStripMenuItem;
		private ToolStripMenuItem deleteGroupToolStripMenuItem;
		private ToolStripSeparator materialSeparator;
		private ToolStripMenuItem mergeToolStripMenuItem;
		private ToolStripMenuItem renameWindowToolStripMenuItem;
		private ToolStripMenuItem controlBoxVisibleToolStripMenuItem;
		private ToolStripMenuItem restoreLibraryToolStripMenuItem;
		private ToolStripMenuItem horizontalToolStripMenuItem;
		/// <summary>
		/// groupGagX and groupGagY are the margins around each group panel inside this control.
		/// </summary>
		private int groupGagX = 5;
		private int groupGagY = 3;
		/// <summary>
		/// btnGapOuter is the margin inside a group panel and the gap between rows or columns;
		/// btnGapInner is the gap between neighbouring buttons.
		/// </summary>
		private int btnGapOuter = 8;
		private int btnGapInner = 2;
		/// <summary>
		/// At the default of 0, and for any value below 1, each group panel fills the parent's
		/// client extent across the flow. A value of 1 or more fixes that extent at max(24, span).
		/// </summary>
		private int span;
		private AnimationDesignForm mainForm;
		private SkinMaterialEditForm skinMaterialEditForm;
		

		/// <summary>
		/// The library data, kept sorted by name after additions and renames. Its order is the
		/// group index written by Save.
		/// </summary>
		private ArrayList materialGroups = new ArrayList();
		/// <summary>
		/// The constructor adds one ToolGroup, and the toolGroup property, Refresh and GetMaterial
		/// all work on index 0.
		/// </summary>
		ArrayList toolGroups = new ArrayList();
		/// <summary>
		/// Maps each SkinMaterial of the shown group to its ToolButton. Refresh rebuilds it, and
		/// CreateNew and Duplicate add to it, so a material from another group is not found here.
		/// </summary>
		private Hashtable material_Btn_Table = new Hashtable();
		/// <summary>
		/// Maps the group entries that BuildMenus inserts to their groups; it is cleared on each
		/// rebuild.
		/// </summary>
		private Hashtable menu_Group_Table = new Hashtable();

		/// <summary>
		/// DoLoopCheck keeps this button checked whenever it refers to a shown button.
		/// </summary>
		ToolButton colorPalleteButton;

		/// <summary>
		/// Scroll position as a fraction from 0 to 1 of how far this control overhangs its parent.
		/// RelocateControls turns it into a negative offset.
		/// </summary>
		private float scrollPosInternal = 0f;
		private float scrollPos { get { return scrollPosInternal; } set { scrollPosInternal = value; } }
		private ToolGroup toolGroup { get { return (ToolGroup)this.toolGroups[0]; } }

		int selectedGroupIndex = -1;
		MaterialGroup selectedGroupInternal;
		/// <summary>
		/// A change loads the new group's buttons (or clears them for null), resets the scroll to
		/// the start and lays out again. Setting the same group again does nothing.
		/// </summary>
		private MaterialGroup SelectedGroup
		{
			get { return selectedGroupInternal; }
			set
			{
				// While the control has no parent the assignment is dropped entirely, so the
				// selected group is not changed at all.
				if (this.Parent == null)
				{
				    return;
				}
				if (value != this.selectedGroupInternal)
				{
					selectedGroupInternal = value;
					if (value != null)
					{
						toolGroup.txtGroup.Text = value.name;
						Refresh(value);
					}
					else
					{
						toolGroup.txtGroup.Text = string.Empty;
						toolGroup.Clear();
					}
					// A newly shown group always starts scrolled to the beginning.
					scrollPos = 0f;
					RelocateControls();
				}
			}
		}

		DevExpress.XtraBars.Docking.DockPanel dockPanelInternal;
		/// <summary>
		/// Mouse up and down on the dock panel behave like the same events on empty space in this
		/// control. Each assignment adds handlers to the panel that is given.
		/// </summary>
		public DevExpress.XtraBars.Docking.DockPanel dockPanel
		{
			get { return dockPanelInternal; }
			set 
			{
				dockPanelInternal = value;
				value.MouseUp += new MouseEventHandler(value_MouseUp);
				value.MouseDown += new MouseEventHandler(value_MouseDown);
			}
            
		}

		void value_MouseDown(object sender, MouseEventArgs e)
		{
			this.UserToolWindowControl_MouseDown(sender, e);
		}

		void value_MouseUp(object sender, MouseEventArgs e)
		{
			this.UserToolWindowControl_MouseUp(sender, e);
		}
		/// <summary>
		/// The getter computes the selected group's position and returns -1 if there is none. The
		/// setter only records an index, which OpenRecordedGroup applies on the next DoLoopCheck,
		/// so the getter does not return the recorded value until then.
		/// </summary>
		public int SelectedGroupIndex
		{
			get
			{
				for (int i = 0; i < materialGroups.Count; i++)
				{
					if (materialGroups[i] == SelectedGroup)
					{
						return i;
					}
				}
				return -1;
			}
			set
			{
				selectedGroupIndex = value;
			}
		}


		/// <summary>
		/// Casts mainForm.graphicWindow, so mainForm must be set before any member that reaches
		/// graphicWindow runs.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow 
		{
			get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; }
		}


		/// <summary>
		/// The order of the steps matters. SetButtonSize must run before AddNewGroup, which sizes
		/// the name box from ButtonSize. originalMenus is captured after separator replacement so
		/// that BuildMenus re-adds the replaced items.
		/// </summary>
		public MaterialLibraryControl2(AnimationDesignForm mainForm)
		{
			
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			// Must precede AddNewGroup, which sizes the group-name box from ButtonSize.
			SetButtonSize();

			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);


			#region ETC Event Handlers
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UserToolWindowControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.UserToolWindowControl_MouseMove);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UserToolWindowControl_MouseUp);
			this.MouseEnter += new EventHandler(this.UserToolWindowControl_MouseEnter);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.UserToolWindowControl_MouseWheel);

			this.AllowDrop = true;
			this.DragDrop += new DragEventHandler(MaterialLibraryControl2_DragDrop);
			this.DragEnter += new DragEventHandler(MaterialLibraryControl2_DragEnter);
			#endregion
			// Creates the single ToolGroup and its panel that every later method reaches through
			// toolGroups[0].
			AddNewGroup("G1");
			ToolGroup toolGroup2 = (ToolGroup)this.toolGroups[0];
			// Runs before the snapshot below, so originalMenus holds whatever items
			// ReplaceMenuToolStripSeparators leaves in contextMenuStrip1.
			MenusUtil.ReplaceMenuToolStripSeparators(contextMenuStrip1);
			foreach (ToolStripItem mnuItem in contextMenuStrip1.Items)
				originalMenus.Add(mnuItem);
			this.DoubleClick += new EventHandler(MaterialLibraryControl2_DoubleClick);
			 NewColourRenderer colorRenderer = new NewColourRenderer();
            contextMenuStrip1.Renderer = colorRenderer;
		}
		public void BuildMenuItemDraw()
		{
			AnimationDesignForm.BuildMenuItemDraw(contextMenuStrip1);
		}
		/// <summary>
		/// Applies an index recorded through SelectedGroupIndex once, then resets it to -1. An
		/// index beyond the list is discarded without selecting anything.
		/// </summary>
		void OpenRecordedGroup()
		{
			if (selectedGroupIndex > -1)
			{
				if (selectedGroupIndex < materialGroups.Count) SelectedGroup = (MaterialGroup)materialGroups[selectedGroupIndex];
				selectedGroupIndex = -1;
			}
		}
		
		/// <summary>
		/// Must be called after the control has a parent. It hooks the parent's resize event and
		/// performs the first layout at once. Each call adds another subscription.
		/// </summary>
		public void SetSizeEventControl()
		{
			if (this.Parent != null)
			{
				this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
				Parent_SizeChanged(null, null);
				this.Parent.PerformLayout();
			}
		}

		private void Parent_SizeChanged(object sender, EventArgs e)
		{
			if (this.Parent != null)
			{
                RelocateControls();
                ApplyAppearance();
			}
		}

		/// <summary>
		/// Reads Parent.ClientSize first, so calling it without a parent throws. Otherwise it does
		/// nothing while the dock panel is missing or hidden. It sizes each group panel across the
		/// flow, lets the group place its buttons, sizes this control to at least the parent's
		/// client area, then shows the group panels and applies the scroll offset.
		/// </summary>
		public void RelocateControls()
		{
			Size clientSize = this.Parent.ClientSize;
			if (this.dockPanel == null) return;
			else if (this.dockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden) return;

			ArrayList visibleToolGroups = new ArrayList();
			foreach (ToolGroup toolGroup in this.toolGroups)
			{
				if (toolGroup.Visible) visibleToolGroups.Add(toolGroup);
			}
			// Checks whether all visible buttons share ctrl's width and passes the result to
			// RelocateControlButtons.
			bool allBtnTheSameLength = true;
			ToolButton firstToolBtn = null;
			foreach (ToolGroup toolGroup in visibleToolGroups)
			{
				foreach (ToolButton toolBtn in toolGroup.toolBtns)
				{
					if (toolBtn.visible)
					{
						if (firstToolBtn == null) firstToolBtn = toolBtn;
						else if (toolBtn.ctrl.Size.Width != firstToolBtn.ctrl.Size.Width)
						{
							allBtnTheSameLength = false;
							break;
						}
					}
				}
				if (!allBtnTheSameLength) break;
			}

			foreach (ToolGroup toolGroup in visibleToolGroups)
			{
				if (toolGroup.Visible)
				{
					bool enabled = toolGroup.Enabled;
					foreach (ToolButton toolBtn in toolGroup.toolBtns)
					{
						if (toolBtn.ctrl.Enabled !=  enabled)
						{
							toolBtn.ctrl.Enabled = enabled;
						}
						if (toolBtn.backCtrl != null) toolBtn.backCtrl.Enabled = enabled;
					}
				}
			}

			// Column flow: group panels sit side by side, and the control is at least as wide as
			// the parent.
			if (!this.horizontalStyle)
			{
				int x = this.groupGagX;
				foreach (ToolGroup toolGroup in visibleToolGroups)
				{
					if (!toolGroup.Visible) continue;
					// With the default span, a parent 300 high gives a group panel 300 - 2 * 3 =
					// 294 high.
					if (span < 1) toolGroup.ctrl.Height = this.Parent.ClientSize.Height - 2 * groupGagY;
					else toolGroup.ctrl.Height = Math.Max(24, span);

					toolGroup.newLocation = new Point(x, this.groupGagY);
					toolGroup.RelocateControlButtons(allBtnTheSameLength);
					x = x + toolGroup.ctrl.Width + this.groupGagX;
				}
				// The control's width covers every group panel, or the parent if wider, so any
				// excess width becomes the horizontal scroll range.
				if (span < 1)
					this.Size = new Size(Math.Max(x, this.Parent.ClientSize.Width),
						 this.Parent.ClientSize.Height);
				else
					this.Size = new Size(
						Math.Max(x, this.Parent.ClientSize.Width),
				  Math.Max(this.Parent.ClientSize.Height, span + 2 * groupGagY));
			}
			else
			{
				int y = this.groupGagY;
				foreach (ToolGroup toolGroup in visibleToolGroups)
				{
					if (!toolGroup.Visible) continue;

					if (span < 1)
						toolGroup.ctrl.Width = this.Parent.ClientSize.Width - 2 * this.groupGagX;
					else toolGroup.ctrl.Width = Math.Max(24, span);

					toolGroup.newLocation = new Point(this.groupGagX, y);
					toolGroup.RelocateControlButtons(allBtnTheSameLength);
					y = y + toolGroup.ctrl.Height + this.groupGagY;
				}
				if (span < 1)
					this.Size = new Size(this.Parent.ClientSize.Width,
						 Math.Max(y, this.Parent.ClientSize.Height));
				else
					this.Size = new Size(
						Math.Max(this.Parent.ClientSize.Width, span + 2 * groupGagX),
				  Math.Max(y, this.Parent.ClientSize.Height));
			}

			foreach (ToolGroup toolGroup in this.toolGroups)
			{
				if (toolGroup.Visible)
				{
					toolGroup.ctrl.Location = toolGroup.newLocation;
					toolGroup.ctrl.Visible = true;
				}
			}
			foreach(ToolGroup toolGroup in this.toolGroups)
			{
				if (!toolGroup.Visible) toolGroup.ctrl.Visible = false;
			}
			

			// When the dock container scrolls by itself its positioning is used instead, and this
			// control's own offset is left alone.
			if (!dockPanel.ControlContainer.AutoScroll)
			{
				if (this.scrollPos > 0)
				{
					int x = 0;
					int y = 0;
					int trackingLength;
					if (!this.horizontalStyle)
						trackingLength = this.Size.Width - this.Parent.ClientSize.Width;
					else
						trackingLength = this.Size.Height - this.Parent.ClientSize.Height;
					if (trackingLength > 0)
					{
						// Example: scrollPos 0.5, control height 800, parent height 300 gives 500
						// pixels of overhang and places the control at y = -250. With no overhang
						// the control goes back to 0 on that axis and scrollPos is reset.
						int scrollLength = (int)(this.scrollPos * trackingLength);
						if (!this.horizontalStyle) x = -scrollLength;
						else y = -scrollLength;
					}
					else scrollPos = 0;

					if (!this.horizontalStyle) this.Location = new Point(x, this.Location.Y);
					else this.Location = new Point(this.Location.X, y);
				}
				else
				{
					this.Location = new Point(0, 0);
				}
			}
		}
		/// <summary>
		/// True lays buttons in rows stacked downwards and scrolls vertically; false lays them in
		/// columns side by side and scrolls horizontally.
		/// </summary>
		public bool horizontalStyle = true;

		/// <summary>
		/// Rebuilds the context menu every time it opens: the original items in their saved order,
		/// with one entry per group inserted after the second item and the selected group's entry
		/// disabled. It then rebuilds the level table, drop-down directions, colours and item
		/// drawing for the new items.
		/// </summary>
		private void BuildMenus()
		{
			contextMenuStrip1.Items.Clear();
			menu_Group_Table.Clear();
			for (int i = 0; i < originalMenus.Count; i++)
			{
				contextMenuStrip1.Items.Add((ToolStripItem)originalMenus[i]);

				// The group entries are new objects on each rebuild, so menu_Group_Table is
				// cleared above to drop the old ones.
				if (i == 1)
				{
					foreach (MaterialGroup group in materialGroups)
					{
						ToolStripMenuItem mnu = new ToolStripMenuItem(group.name);
						if (group == SelectedGroup) mnu.Enabled = false;
						contextMenuStrip1.Items.Add(mnu);
						menu_Group_Table[mnu] = group;
						mnu.Click += new EventHandler(GroupMenu_Click);
					}
				}
			}
			//
			mnu_level_table = UserToolWindowControl.BuildMnuLevelTable(contextMenuStrip1);
			UserToolWindowControl.SetMenuDropDownDirection(mnu_level_table);
			SetMenuItemBackColor();
			BuildMenuItemDraw();
		}

		private void SetMenuItemBackColor()
		{
			ArrayList items = new ArrayList();
			foreach (ToolStripItem item in contextMenuStrip1.Items) items.Add(item);
			SetMenuItemBackColor(items);
		}

		ArrayList checkableMnus = new ArrayList();
		/// <summary>
		/// Walks the items recursively, so drop-down sub-items get the same colours. Items found in
		/// checkableMnus get the checkable background colour.
		/// </summary>
		private void SetMenuItemBackColor(ArrayList items)
		{
			if (items.Count == 0) return;
			foreach (ToolStripItem item in items)
			{
				if (item is ToolStripMenuItem)
				{
					ToolStripMenuItem mnu = (ToolStripMenuItem)item;
					if (checkableMnus.Contains(mnu)) mnu.BackColor = GraphicForm.MenuItemCheckableBackColor;
					else mnu.BackColor = GraphicForm.MenuItemNormalBackColor;
					mnu.ForeColor = GraphicForm.MenuItemTextForeColor;
					ArrayList mnuItems2 = new ArrayList();
					foreach (ToolStripItem item2 in mnu.DropDownItems) mnuItems2.Add(item2);
					SetMenuItemBackColor(mnuItems2);
				}
			}
		}

		/// <summary>
		/// The group may have been deleted since the menu was built, so it is selected only if it
		/// is still in materialGroups.
		/// </summary>
		private void GroupMenu_Click(object sender, EventArgs e)
		{
			MaterialGroup group = (MaterialGroup)menu_Group_Table[(ToolStripMenuItem)sender];
			if (materialGroups.Contains(group)) SelectedGroup = group;
		}

		/// <summary>
		/// Writes two tables: GroupTable, with one Name row per group in list order, and
		/// Material2Table, whose Group column is the group's index in that order. Colours are
		/// stored as ARGB integers and Power as a single. DataSet.Tables.Add throws if a table with
		/// either name is already present.
		/// </summary>
		public void Save(DataSet ds)
		{
			DataTable groupTable = new DataTable("GroupTable");
			ds.Tables.Add(groupTable);
			groupTable.Columns.Add(new DataColumn("Name", typeof(System.String)));
			for(int i=0; i<materialGroups.Count; i++)
			{
				MaterialGroup group = (MaterialGroup)materialGroups[i];
				DataRow groupRow = groupTable.NewRow();
				groupTable.Rows.Add(groupRow);
				groupRow["Name"] = group.name;
			}
			// Material names and colours are written, but not the cached preview images; Refresh
			// recreates those after Apply.
			DataTable materialTable = new DataTable("Material2Table");
			ds.Tables.Add(materialTable);
			materialTable.Columns.Add(new DataColumn("Group", typeof(System.Int32)));
			materialTable.Columns.Add(new DataColumn("Name", typeof(System.String)));
			materialTable.Columns.Add(new DataColumn("Diffuse", typeof(System.Int32)));
			materialTable.Columns.Add(new DataColumn("Ambient", typeof(System.Int32)));
			materialTable.Columns.Add(new DataColumn("Emissive", typeof(System.Int32)));
			materialTable.Columns.Add(new DataColumn("Specular", typeof(System.Int32)));
			materialTable.Columns.Add(new DataColumn("Power", typeof(System.Single)));
			for(int i=0; i<materialGroups.Count; i++)
			{
				MaterialGroup group = (MaterialGroup)materialGroups[i];
				foreach(MaterialUnit u in group.mtrlUnits)
				{
					DataRow materialRow = materialTable.NewRow();
					materialTable.Rows.Add(materialRow);
					// The index is meaningful only together with the GroupTable row order written
					// above.
					materialRow["Group"] = i;
					materialRow["Name"] = u.mtrl.name;
					materialRow["Diffuse"] = u.mtrl.material.Diffuse.ToArgb();
					materialRow["Ambient"] = u.mtrl.material.Ambient.ToArgb();
					materialRow["Emissive"] = u.mtrl.material.Emissive.ToArgb();
					materialRow["Specular"] = u.mtrl.material.Specular.ToArgb();
					materialRow["Power"] = u.mtrl.material.Power;
				}
			}
		}
		/// <summary>
		/// Rebuilds groups from a DataSet written by Save. When the call is not part of loading, it
		/// asks first: Yes replaces the library, No keeps it and appends the restored groups with
		/// clashing names made unique, and Cancel returns with nothing changed. When loading, the
		/// library is replaced without asking. The groups are re-sorted at the end, and only the
		/// Yes case selects the first group.
		/// </summary>
		public void Apply(DataSet ds, bool isFromLoading)
		{
			bool useOldMaterialsToo = false;
			if (!isFromLoading)
			{
				// The three-way answer chooses between replacing, merging and leaving the library
				// untouched.
				DialogResult dialogResult = graphicWindow.myMessageBox.Show(
					"Do you want to delete the existing contents?",
					//meaning the existing contents of the material library
					"Restore material library",
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dialogResult == DialogResult.Yes)
				{
					this.materialGroups.Clear();
					this.SelectedGroup = null;
				}
				else if (dialogResult == DialogResult.No) useOldMaterialsToo = true;
				else return;
			}
			else
			{
				// If the control has no parent yet, the null selection assignment does nothing,
				// because the SelectedGroup setter ignores changes without a parent.
				this.materialGroups.Clear();
				this.SelectedGroup = null;
			}

			ArrayList materialGroups2 = new ArrayList();

			// Without a GroupTable nothing is added, although the library may already have been
			// cleared.
			DataTable table1 = ds.Tables["GroupTable"];
			if (table1 != null)
			{
				foreach (DataRow row1 in table1.Rows)
				{
					MaterialGroup group = new MaterialGroup(this);
					group.name = (string)row1["Name"];
					materialGroups2.Add(group);
				}

				DataTable table2 = ds.Tables["Material2Table"];
				foreach (DataRow row2 in table2.Rows)
				{
					int groupIndex = (int)row2["Group"];
					// Rows whose group index falls outside the restored groups are skipped.
					if (groupIndex > -1 && groupIndex < materialGroups2.Count)
					{
						SkinMaterial mtrl = new SkinMaterial();
						mtrl.name = (string)row2["Name"];
						mtrl.material.Diffuse = (Color4)Color.FromArgb((int)row2["Diffuse"]);
						// Diffuse keeps its stored alpha, while ambient, emissive and specular are
						// forced to alpha 255.
						mtrl.material.Ambient = (Color4)Color.FromArgb(255, Color.FromArgb((int)row2["Ambient"]));
						mtrl.material.Emissive = (Color4)Color.FromArgb(255, Color.FromArgb((int)row2["Emissive"]));
						mtrl.material.Specular = (Color4)Color.FromArgb(255, Color.FromArgb((int)row2["Specular"]));
						mtrl.material.Power = (float)row2["Power"];

						MaterialUnit unit = new MaterialUnit(mtrl);
						((MaterialGroup)materialGroups2[groupIndex]).mtrlUnits.Add(unit);
					}
				}
			}
			
			if (!isFromLoading && useOldMaterialsToo)
			{
				if (materialGroups.Count > 0)
				{
					// The filter starts with the existing names and grows with each renamed
					// incoming group, so incoming groups can clash neither with the library nor
					// with each other.
					ArrayList uniqueFilter = new ArrayList();
					foreach (MaterialGroup g in materialGroups) uniqueFilter.Add(g.name);
					foreach (MaterialGroup g in materialGroups2)
					{
						g.name = My3DUtil.GetUniqueName(uniqueFilter, g.name);
						uniqueFilter.Add(g.name);
					}
				}
			}
			foreach(MaterialGroup group2 in materialGroups2) materialGroups.Add(group2);

			// The restored groups are merged into one list and sorted by name with the existing
			// groups, so their positions follow name order, not table order.
			if (materialGroups.Count > 1) materialGroups.Sort(new MaterialGroupSortClass());
			
			// After a merge (No) the current selection is kept; after Yes the first group by name
			// is shown.
			if (!isFromLoading && !useOldMaterialsToo)
			{
				if (materialGroups.Count > 0)
					this.SelectedGroup = (MaterialGroup)materialGroups[0];
			}
		}

		/// <summary>
		/// Sorting reorders the list but keeps the same group objects, so SelectedGroup still
		/// refers to the same group even when its index changes.
		/// </summary>
		private void SortGroup()
		{
			if (materialGroups.Count > 1) materialGroups.Sort(new MaterialGroupSortClass());
		}

		/// <summary>
		/// Finds the material in whichever group holds it and checks the new name only against that
		/// group's other materials. It returns true when it renames, true with no change when the
		/// name is already the same, and false when the name is taken or the material is in no
		/// group. The button label changes only if the material is in the shown group.
		/// </summary>
		public bool RenameMaterisl(LanlaNor.SkinMaterial mtrl, string newName)
		{           
			foreach(MaterialGroup group in materialGroups)
			{
				foreach(MaterialUnit u in group.mtrlUnits)
				{
					if (u.mtrl == mtrl)
					{
						bool unique = true;
						foreach (MaterialUnit u2 in group.mtrlUnits)
						{
							if (u2 != u && u2.mtrl.name == newName)
							{
								unique = false;
								break;
							}
						}
						// Reaching the else branch means either a clash (false) or an unchanged
						// name (true).
						if (unique && mtrl.name != newName)
						{
							mtrl.name = newName;
							ToolButton toolBtn = (ToolButton)this.material_Btn_Table[mtrl];
							if (toolBtn != null) toolBtn.lblName.Text = newName;
							return true;
						}
						else return unique;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Rebuilds the cached image of the first unit holding this material, then refreshes the
		/// shown group so its buttons pick up new images.
		/// </summary>
		public void UpdateImage(LanlaNor.SkinMaterial mtrl)
		{
			foreach(MaterialGroup group in materialGroups)
			{
				foreach(MaterialUnit u in group.mtrlUnits)
				{
					if (u.mtrl == mtrl)
					{
						u.img = this.graphicWindow.modelDesigner.materialLibraryControl.CreateMaterialImage(u.mtrl, ButtonSize.Width, ButtonSize.Height);
						if(this.SelectedGroup!= null)  Refresh(this.SelectedGroup);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Builds parallel lists of materials and images in the group's order, creating any missing
		/// image on first use.
		/// </summary>
		private void Refresh(MaterialGroup g)
		{
			ArrayList mtrls = new ArrayList();
			ArrayList imgs = new ArrayList();
			foreach(MaterialUnit u in g.mtrlUnits)
			{
				mtrls.Add(u.mtrl);
				if (u.img == null)
					u.img = this.graphicWindow.modelDesigner.materialLibraryControl.CreateMaterialImage(u.mtrl, ButtonSize.Width, ButtonSize.Height);
				imgs.Add(u.img);
			}
			Refresh(mtrls, imgs);
		}

		/// <summary>
		/// Makes the buttons match the given materials in the given order. When the materials and
		/// order already match, only changed images are swapped and nothing is laid out again.
		/// Otherwise existing buttons are reused by material, missing ones are created, and buttons
		/// no longer listed are disposed. For example, buttons [A, B, C] with materials [A, C, D]
		/// keep A and C, create D and dispose B. The panel's controls and material_Btn_Table are
		/// then rebuilt in the new order.
		/// </summary>
		private void Refresh(ArrayList mtrls, ArrayList imgs)
		{
			ToolGroup toolGroup = (ToolGroup)this.toolGroups[0];
			if (toolGroup == null) 
			{
				return;
			}
			// Matching requires the same count and the same material object at each position.
			bool same = mtrls.Count == toolGroup.toolBtns.Count;
			if (same)
			{
				for (int i = 0; i < toolGroup.toolBtns.Count; i++)
				{
					if (((ToolButton)toolGroup.toolBtns[i]).mtrl != (SkinMaterial)mtrls[i]) 
					{
						same = false;
						break;
					}
				}
			}
			// Slow path: rebuild the button list and the panel's child controls.
			if (!same)
			{
				Hashtable mtrlButtons = new Hashtable();
				foreach (ToolButton toolBtn in toolGroup.toolBtns)
				{
					if (mtrls.Contains(toolBtn.mtrl))
						mtrlButtons[toolBtn.mtrl] = toolBtn;
				}
				ArrayList toolBtns = new ArrayList();
				for (int i = 0; i < mtrls.Count; i++)
				{
					SkinMaterial mtrl = (SkinMaterial)mtrls[i];
					System.Drawing.Image img = (System.Drawing.Image)imgs[i];
					if (mtrlButtons[mtrl] != null)
					{
						toolBtns.Add(mtrlButtons[mtrl]);
					}
					else
					{
						toolBtns.Add(CreateNewToolButton(toolGroup, mtrl, img));
					}
				}
				// Only the buttons dropped from the new list are disposed; reused buttons keep
				// their controls and state.
				foreach (ToolButton oldBtn in toolGroup.toolBtns)
				{
					if (!toolBtns.Contains(oldBtn))
					{
						if (oldBtn.backCtrl != null) oldBtn.backCtrl.Dispose();
						oldBtn.ctrl.Dispose();
					}
				}
				// Removes every old control, reused ones included, so they are re-added below in
				// the new order; the table is cleared because it must list only the shown group.
				toolGroup.Clear();
				material_Btn_Table.Clear();
				toolGroup.toolBtns = toolBtns;
				for (int i = 0; i < mtrls.Count; i++)
				{
					SkinMaterial mtrl = (SkinMaterial)mtrls[i];
					System.Drawing.Image img = (System.Drawing.Image)imgs[i];
					ToolButton toolBtn = (ToolButton)toolBtns[i];

					toolGroup.ctrl.Controls.Add(toolBtn.ctrl);
					material_Btn_Table[mtrl] = toolBtn;
					
					toolBtn.image = img;
				}
			}
			// Also runs after a rebuild, so every button ends up with the image at its position.
			for (int i = 0; i < mtrls.Count; i++)
			{
				System.Drawing.Image img = (System.Drawing.Image)imgs[i];
				ToolButton toolBtn = (ToolButton)toolGroup.toolBtns[i];
				if (toolBtn.image != img)
					toolBtn.image = img;
			}
			// Layout is needed only when buttons were added, removed or reordered.
			if (!same) RelocateControls();
		}

		/// <summary>
		/// Applies a recorded group index, then sets Checked on each shown button: it is checked if
		/// its material is open in the edit form, or if it is the palette button. The edit form is
		/// closed when its material is not among the shown buttons or no group is selected;
		/// otherwise the form receives that material's cached image.
		/// </summary>
		public void DoLoopCheck()
		{
			OpenRecordedGroup();
			foreach (LanlaNor.SkinMaterial mtrl in material_Btn_Table.Keys)
			{
				ToolButton toolBtn = (ToolButton)this.material_Btn_Table[mtrl];
				// Checked redraws only on change, so assigning it on every pass costs nothing for
				// unchanged buttons.
				toolBtn.Checked = ((this.skinMaterialEditForm != null && this.skinMaterialEditForm.SelectedMaterial == mtrl) 
					|| toolBtn == colorPalleteButton);
			}
			if (this.skinMaterialEditForm != null)
			{
				// Selecting another group drops the edited material from material_Btn_Table, so
				// switching groups closes the editor.
				if (!this.material_Btn_Table.Contains(this.skinMaterialEditForm.SelectedMaterial) || SelectedGroup == null)
					this.skinMaterialEditForm.Close();
				else
				{
					if (SelectedGroup != null)
						foreach (MaterialUnit u in SelectedGroup.mtrlUnits)
							if (u.mtrl == this.skinMaterialEditForm.SelectedMaterial)
							{
								this.skinMaterialEditForm.UpdateImage(u.img);
								return;
							}
				}
			}
		}

		/// <summary>
		/// Sets the image only on the shown button and leaves the cached MaterialUnit image as it
		/// was, so a later Refresh(MaterialGroup) shows the cached image again.
		/// </summary>
		public void UpdateImage(LanlaNor.SkinMaterial mtrl, Image img)
		{
			ToolGroup stu = (ToolGroup)this.toolGroups[0];
			if (stu == null)
			{
				return;
			}

			{
				ToolButton toolBtn = (ToolButton)this.material_Btn_Table[mtrl];
				if (toolBtn != null && toolBtn.image != img)
				{
						toolBtn.image = img;
				}
			}
		}
		/// <summary>
		/// Updates the label only when the material belongs to the shown group.
		/// </summary>
		public void UpdateMaterialName(LanlaNor.SkinMaterial mtrl)
		{
			ToolGroup toolGroup = (ToolGroup)this.toolGroups[0];
			if (toolGroup == null)
			{
				return;
			}

			{
				ToolButton toolBtn = (ToolButton)this.material_Btn_Table[mtrl];
				if (toolBtn != null)
				{
					toolBtn.lblName.Text = mtrl.name;
				}
			}
		}

		/// <summary>
		/// Resolves a dragged picture box to its material: first among the shown buttons, then the
		/// edit form's picture box. It returns null when neither matches.
		/// </summary>
		public LanlaNor.SkinMaterial GetMaterial(PictureBox ptx)
		{
			ToolGroup toolGroup = (ToolGroup)this.toolGroups[0];
			foreach (ToolButton toolBtn in toolGroup.toolBtns)
			{
				if (toolBtn.ptx == ptx) return toolBtn.mtrl;
			}
			if (this.skinMaterialEditForm != null && this.skinMaterialEditForm.Ptx == ptx)
			{
				return skinMaterialEditForm.SelectedMaterial;
			}
			return null;
		}
		/// <summary>
		/// Creates a material halfway between the two most recently pressed buttons and adds it to
		/// the selected group. Both must be set and different. Either way the active button is then
		/// reset to null, which moves the current one into the previous slot, so after any merge
		/// attempt a new merge needs two more presses.
		/// </summary>
		public void Merge()
		{
			if (this.SelectedGroup == null || activeToolButtonInternal == null || activeToolButtonPrev == null ||
				activeToolButtonInternal == activeToolButtonPrev) {activeToolButton = null; return;}
			SkinMaterial mtrl = new SkinMaterial();
			// ColorOperator.Lerp is given 0.5 as its factor for every colour component.
			mtrl.material.Diffuse = (Color4)LanlaNor.ColorOperator.Lerp(activeToolButtonInternal.mtrl.material.Diffuse.ToColor(), activeToolButtonPrev.mtrl.material.Diffuse.ToColor(), 0.5f);
			mtrl.material.Ambient = (Color4)LanlaNor.ColorOperator.Lerp(activeToolButtonInternal.mtrl.material.Ambient.ToColor(), activeToolButtonPrev.mtrl.material.Ambient.ToColor(), 0.5f);
			mtrl.material.Emissive = (Color4)LanlaNor.ColorOperator.Lerp(activeToolButtonInternal.mtrl.material.Emissive.ToColor(), activeToolButtonPrev.mtrl.material.Emissive.ToColor(), 0.5f);
			mtrl.material.Specular = (Color4)LanlaNor.ColorOperator.Lerp(activeToolButtonInternal.mtrl.material.Specular.ToColor(), activeToolButtonPrev.mtrl.material.Specular.ToColor(), 0.5f);
			// Example: powers 10 and 30 give 0.5 * (10 + 30) = 20.
			mtrl.material.Power = 0.5f * (activeToolButtonInternal.mtrl.material.Power + activeToolButtonPrev.mtrl.material.Power);
			CreateNew(mtrl);
			// Clearing here leaves Prev pointing to the button just used and Internal empty.
			activeToolButton = null;
		}
		/// <summary>
		/// Requires a selected group, because it reads SelectedGroup right away. The material
		/// itself comes from the main library's CreateNewMaterial with a unique name; when that
		/// returns null nothing is added and null is returned. On success the button is appended
		/// without a full Refresh, then the layout is redone and the view scrolled so the new
		/// button is visible.
		/// </summary>
		private LanlaNor.SkinMaterial CreateNew(LanlaNor.SkinMaterial mtrlIn)
		{
			ArrayList filter = new ArrayList();
			foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits) filter.Add(u.mtrl.name);
			// The name is unique only among the selected group's materials, starting from "Mtrl
			// 01".
			string name = My3DUtil.GetUniqueName(filter, "Mtrl 01");
			LanlaNor.SkinMaterial mtrl = graphicWindow.modelDesigner.materialLibraryControl.CreateNewMaterial(mtrlIn, name);
			// RelocateControls must run before EnsureVisible, which reads the freshly placed
			// button location.
			if (mtrl != null)
			{
				System.Drawing.Image image = graphicWindow.modelDesigner.materialLibraryControl.CreateMaterialImage(mtrl, ButtonSize.Width, ButtonSize.Height);
				MaterialUnit unit = new MaterialUnit(mtrl);
				this.SelectedGroup.mtrlUnits.Add(unit);
				unit.img = image;
				ToolButton toolBtn = CreateNewToolButton(this.toolGroup, mtrl, image);
				this.toolGroup.toolBtns.Add(toolBtn);
				this.toolGroup.ctrl.Controls.Add(toolBtn.ctrl);
				this.material_Btn_Table[mtrl] = toolBtn;
				RelocateControls();
				EnsureVisible(mtrl);
			}
			return mtrl;
		}

		/// <summary>
		/// The panel is added to this control before the ToolGroup is built around it, so the
		/// group's name box and buttons are created inside a panel that is already in place.
		/// </summary>
		private ToolGroup AddNewGroup(string groupName)
		{
			System.Windows.Forms.Panel ctrl = new System.Windows.Forms.Panel();
			this.Controls.Add(ctrl);
			ToolGroup toolGroup = new ToolGroup(this, ctrl);
			this.toolGroups.Add(toolGroup);
			return toolGroup;
		}

		/// <summary>
		/// Creates a button, then adds it to the group's list, to the panel and to
		/// material_Btn_Table.
		/// </summary>
		private ToolButton AddNewToolButton(ToolGroup tg, LanlaNor.SkinMaterial mtrl, Image img)
		{
			ToolButton toolBtn = CreateNewToolButton(tg, mtrl, img);
			tg.toolBtns.Add(toolBtn);
			tg.ctrl.Controls.Add(toolBtn.ctrl);
			material_Btn_Table[mtrl] = toolBtn;
			return toolBtn;
		}
		/// <summary>
		/// Builds a button that is not yet added to any panel; the caller adds it. It waits
		/// off-screen at (-100, -100) until layout moves it.
		/// </summary>
		private ToolButton CreateNewToolButton(ToolGroup tg, LanlaNor.SkinMaterial mtrl, Image img)
		{
			MyCheckButton button = new MyCheckButton();
			button.Location = new Point(-100, -100);
			Size size = ButtonSize;
			// New buttons copy the first existing button's size, so all buttons in a group stay
			// the same size; ButtonSize is used only when the group is empty.
			if (tg.toolBtns.Count > 0) size = ((ToolButton)tg.toolBtns[0]).Size;
			button.Size = size;
			button.Text = "";

			ToolButton toolBtn = new ToolButton(this, tg, button, mtrl);
			button.toolBtn = toolBtn;


			button.BackgroundImageLayout = ImageLayout.Stretch;

			toolBtn.image = img;
            //
			toolBtn.ptx.BackgroundImageLayout = ImageLayout.Stretch;
			toolBtn.lblName.Text = mtrl.name;

			return toolBtn;
		}
		/// <summary>
		/// Scrolls by half the largest visible button extent along the scroll axis, at least 10
		/// pixels; wheeling up scrolls back towards the start. For example, horizontal style with
		/// 76-pixel buttons scrolls 38 pixels. Nothing scrolls while any visible button is being
		/// pressed.
		/// </summary>
		private void UserToolWindowControl_MouseWheel(object sender, MouseEventArgs e)
		{
			bool dragging = false;
			int width = 10; int height = 10;
			foreach (ToolGroup groupTemp in toolGroups)
			{
				if (groupTemp.Visible)
				{
					foreach (ToolButton btnTemp in groupTemp.toolBtns)
					{
						if (btnTemp.visible)
						{
							if (width < btnTemp.Size.Width) width = btnTemp.Size.Width;
							if (height < btnTemp.Size.Height) height = btnTemp.Size.Height;
							// The loop stops at the first pressed button, so the size maximum may
							// cover only the buttons checked before it, but no scroll happens in
							// that case anyway.
							if (btnTemp.mouseDownBtn != MouseButtons.None)
							{
								dragging = true;
								break;
							}
						}
					}
					if (dragging) break;
				}
			}
			if (!dragging)
			{
				int scroll;
				// Column flow scrolls sideways, so the step comes from button width; row flow uses
				// height.
				if (!this.horizontalStyle) scroll = Math.Max(10, width / 2);
				else scroll = Math.Max(10, height / 2);
				// A positive Delta scrolls towards the start.
				if (e.Delta > 0) scroll = -scroll;
				Point scrollValue = new Point(scroll, scroll);
				SetScroll(scrollValue);
			}
		}

		/// <summary>
		/// Turns a pixel step into a fraction of the overhang and clamps scrollPos to between 0 and
		/// 1. For example, a 38-pixel step over 500 pixels of overhang adds 0.076. Layout is redone
		/// only if the value actually changed, and nothing happens when nothing overhangs or the
		/// dock container scrolls by itself.
		/// </summary>
		private void SetScroll(Point scrollValue)
		{
			if (!dockPanel.ControlContainer.AutoScroll)
			{
				int trackingLength;
				int scroll;
				if (!this.horizontalStyle)
				{
					trackingLength = this.Size.Width - this.Parent.ClientSize.Width;
					scroll = scrollValue.X;
				}
				else
				{
					trackingLength = this.Size.Height - this.Parent.ClientSize.Height;
					scroll = scrollValue.Y;
				}
				if (trackingLength > 0)
				{
					// Only the component along the scroll axis is used; the other coordinate of
					// the point is ignored.
					float delta = (float)scroll / (float)trackingLength;
					float temp = scrollPos;
					temp = Math.Max(0, Math.Min(1, temp + delta));
					if (temp != scrollPos)
					{
						scrollPos = temp;
						this.RelocateControls();
					}
				}
			}
		}

		/// <summary>
		/// Scrolls just enough to bring a shown material's button fully into view. Its position in
		/// the parent is the button location plus the group panel location plus this control's
		/// (negative) offset. A negative start is scrolled back by that amount, and an end past the
		/// parent's edge is scrolled forward by the overshoot. For example, a button at y 350 and
		/// 76 high in a 300-high parent is scrolled by 126 pixels.
		/// </summary>
		public void EnsureVisible(LanlaNor.SkinMaterial mtrl)
		{
			ToolButton toolBtn = (ToolButton)material_Btn_Table[mtrl];
			if (toolBtn != null)
			{
				Control tgCtrl = toolBtn.toolGroup.ctrl;
				int v = 0; int trackingLength = 0;
				if (!this.horizontalStyle)
				{
					trackingLength = this.Size.Width - this.Parent.ClientSize.Width;
					if (trackingLength > 0)
					{
						// x1 is the button's left edge in the parent; x2 is how far its right edge
						// passes the parent's right edge.
						int x1 = toolBtn.Location.X + tgCtrl.Location.X + this.Location.X;
						int x2 = toolBtn.Location.X + tgCtrl.Location.X + this.Location.X + toolBtn.Size.Width - this.Parent.ClientSize.Width;
						// The start is checked first, so a button wider than the view is aligned
						// at its start.
						if (x1 < 0) v = x1;
						else if (x2 > 0) v = x2;
					}
				}
				else
				{
					trackingLength = this.Size.Height - this.Parent.ClientSize.Height;
					if (trackingLength > 0)
					{
						int y1 = toolBtn.Location.Y + tgCtrl.Location.Y + this.Location.Y;
						int y2 = toolBtn.Location.Y + tgCtrl.Location.Y + this.Location.Y + toolBtn.Size.Height - this.Parent.ClientSize.Height;
						if (y1 < 0) v = y1;
						else if (y2 > 0) v = y2;
					}
				}
				// The pixel correction becomes a scroll fraction the same way as in SetScroll.
				if (trackingLength > 0 && v != 0)
				{
					float delta = (float)v / (float)trackingLength;
					float temp = scrollPos;
					temp = Math.Max(0, Math.Min(1, temp + delta));
					if (temp != scrollPos)
					{
						this.scrollPos = temp;
						this.RelocateControls();
					}
				}
			}
		}
		/// <summary>
		/// A mouse move with no button held means any press the buttons still record has been
		/// released elsewhere, so each button's press state is cleared.
		/// </summary>
		private void UserToolWindowControl_MouseMove(object sender, MouseEventArgs e)
		{
            
			if (this.toolGroup != null)
			{
				if (e.Button == MouseButtons.None)
				{
					foreach (ToolGroup g in toolGroups)
					{
						foreach (ToolButton toolBtn in g.toolBtns)
							toolBtn.CleanUpMess();
					}
				}
			}
           
        }

		/// <summary>
		/// Focusing the group panel takes focus from the name box, which commits a pending rename.
		/// </summary>
		private void UserToolWindowControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (this.toolGroup != null)
			{
				this.toolGroup.ctrl.Focus(); 
			}
		}

		/// <summary>
		/// A right release on empty space, or on the dock panel, opens the menu with only the group
		/// and window entries; every per-material entry is hidden.
		/// </summary>
		private void UserToolWindowControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right) 
			{
				BuildMenus();
				this.mergeToolStripMenuItem.Visible = false;
				this.editToolStripMenuItem.Visible = false;
				this.newToolStripMenuItem.Visible = (this.SelectedGroup != null);
				this.groupSeparator.Visible = (this.SelectedGroup != null);
				this.duplicateToolStripMenuItem.Visible = false;
				this.deleteToolStripMenuItem.Visible = false;
				this.copyToolStripMenuItem.Visible = false;
				this.pasteToolStripMenuItem.Visible = false;
				this.assignToObjectToolStripMenuItem.Visible = false;
				this.deleteGroupToolStripMenuItem.Visible = (this.SelectedGroup != null);
				this.verticalToolStripMenuItem.Checked = !this.horizontalStyle;
				this.horizontalToolStripMenuItem.Checked = this.horizontalStyle;
				this.controlBoxVisibleToolStripMenuItem.Checked = this.dockPanel.Options.ShowAutoHideButton;
				this.windowToolStripMenuItem.Visible = UserToolWindowControl.inEditMode;
				this.windowSeparator.Visible = UserToolWindowControl.inEditMode;
				this.deleteSeparator.Visible = false;
				this.copyPasteSeparator.Visible = false;

				this.contextMenuStrip1.Show((Control)sender, new Point(e.X, e.Y));
			}
		}

		/// <summary>
		/// Entering this control clears the remembered hovered button after refreshing it.
		/// </summary>
		private void UserToolWindowControl_MouseEnter(object sender, EventArgs e)
		{
			if (UnderCursorButton != null)
			{
				UnderCursorButton.Refresh();
				UnderCursorButton = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The order of the items added to contextMenuStrip1 here is the order that originalMenus
		/// records and BuildMenus restores.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.layoutStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.verticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.horizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.renameWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.controlBoxVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.windowSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.materialSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.assignToObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mergeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyPasteSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.groupSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.newGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restoreLibraryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.windowToolStripMenuItem,
				this.windowSeparator,
				this.materialSeparator,
				this.newToolStripMenuItem,
				this.assignToObjectToolStripMenuItem,
				this.duplicateToolStripMenuItem,
				this.mergeToolStripMenuItem,
				this.editToolStripMenuItem,
				this.deleteSeparator,
				this.deleteToolStripMenuItem,
				this.copyPasteSeparator,
				this.copyToolStripMenuItem,
				this.pasteToolStripMenuItem,
				this.groupSeparator,
				this.newGroupToolStripMenuItem,
				this.deleteGroupToolStripMenuItem,
				this.restoreLibraryToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(276, 298);
			// 
			// windowToolStripMenuItem
			// 
			this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.layoutStyleToolStripMenuItem,
				this.renameWindowToolStripMenuItem,
				this.controlBoxVisibleToolStripMenuItem});
			this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
			this.windowToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.windowToolStripMenuItem.Text = "Window";
			// 
			// layoutStyleToolStripMenuItem
			// 
			this.layoutStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.verticalToolStripMenuItem,
				this.horizontalToolStripMenuItem});
			this.layoutStyleToolStripMenuItem.Name = "layoutStyleToolStripMenuItem";
			this.layoutStyleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.layoutStyleToolStripMenuItem.Text = "Layout Style";
			// 
			// verticalToolStripMenuItem
			// 
			this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
			this.verticalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
			this.verticalToolStripMenuItem.Text = "Vertical";
			this.verticalToolStripMenuItem.Click += new System.EventHandler(this.verticalToolStripMenuItem_Click);
			// 
			// horizontalToolStripMenuItem
			// 
			this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
			this.horizontalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
			this.horizontalToolStripMenuItem.Text = "Horizontal";
			this.horizontalToolStripMenuItem.Click += new System.EventHandler(this.horizontalToolStripMenuItem_Click);
			// 
			// renameWindowToolStripMenuItem
			// 
			this.renameWindowToolStripMenuItem.Name = "renameWindowToolStripMenuItem";
			this.renameWindowToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.renameWindowToolStripMenuItem.Text = "Rename Window";
			this.renameWindowToolStripMenuItem.Click += new System.EventHandler(this.renameWindowToolStripMenuItem_Click);
			// 
			// controlBoxVisibleToolStripMenuItem
			// 
			this.controlBoxVisibleToolStripMenuItem.Name = "controlBoxVisibleToolStripMenuItem";
			this.controlBoxVisibleToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
			this.controlBoxVisibleToolStripMenuItem.Text = "Control Box Visible";
			this.controlBoxVisibleToolStripMenuItem.Click += new System.EventHandler(this.controlBoxVisibleToolStripMenuItem_Click);
			// 
			// windowSeparator
			// 
			this.windowSeparator.Name = "windowSeparator";
			this.windowSeparator.Size = new System.Drawing.Size(272, 6);
			// 
			// materialSeparator
			// 
			this.materialSeparator.Name = "materialSeparator";
			this.materialSeparator.Size = new System.Drawing.Size(272, 6);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.newToolStripMenuItem.Text = "New      (Double Click In Empty Space)";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// assignToObjectToolStripMenuItem
			// 
			this.assignToObjectToolStripMenuItem.Name = "assignToObjectToolStripMenuItem";
			this.assignToObjectToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.assignToObjectToolStripMenuItem.Text = "Assign      (LMB + Drag or MMB Click)";
			this.assignToObjectToolStripMenuItem.Click += new System.EventHandler(this.assignToObjectToolStripMenuItem_Click);
			// 
			// duplicateToolStripMenuItem
			// 
			this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
			this.duplicateToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.duplicateToolStripMenuItem.Text = "Duplicate";
			this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripMenuItem_Click);
			// 
			// mergeToolStripMenuItem
			// 
			this.mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
			this.mergeToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.mergeToolStripMenuItem.Text = "Merge";
			this.mergeToolStripMenuItem.Click += new System.EventHandler(this.mergeToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.editToolStripMenuItem.Text = "Edit      (Double Click)";
			this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
			// 
			// deleteSeparator
			// 
			this.deleteSeparator.Name = "deleteSeparator";
			this.deleteSeparator.Size = new System.Drawing.Size(272, 6);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.deleteToolStripMenuItem.Text = "Delete      (Alt + LMB Click)";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// copyPasteSeparator
			// 
			this.copyPasteSeparator.Name = "copyPasteSeparator";
			this.copyPasteSeparator.Size = new System.Drawing.Size(272, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.copyToolStripMenuItem.Text = "Copy";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.pasteToolStripMenuItem.Text = "Paste";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// groupSeparator
			// 
			this.groupSeparator.Name = "groupSeparator";
			this.groupSeparator.Size = new System.Drawing.Size(272, 6);
			// 
			// newGroupToolStripMenuItem
			// 
			this.newGroupToolStripMenuItem.Name = "newGroupToolStripMenuItem";
			this.newGroupToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.newGroupToolStripMenuItem.Text = "New Group";
			this.newGroupToolStripMenuItem.Click += new System.EventHandler(this.newGroupToolStripMenuItem_Click);
			// 
			// deleteGroupToolStripMenuItem
			// 
			this.deleteGroupToolStripMenuItem.Name = "deleteGroupToolStripMenuItem";
			this.deleteGroupToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.deleteGroupToolStripMenuItem.Text = "Delete Group";
			this.deleteGroupToolStripMenuItem.Click += new System.EventHandler(this.deleteGroupToolStripMenuItem_Click);
			// 
			// restoreLibraryToolStripMenuItem
			// 
			this.restoreLibraryToolStripMenuItem.Name = "restoreLibraryToolStripMenuItem";
			this.restoreLibraryToolStripMenuItem.Size = new System.Drawing.Size(275, 22);
			this.restoreLibraryToolStripMenuItem.Text = "Restore Library";
			this.restoreLibraryToolStripMenuItem.Click += new System.EventHandler(this.restoreLibraryToolStripMenuItem_Click);
			// 
			// MaterialLibraryControl2
			// 
			this.Name = "MaterialLibraryControl2";
			this.Size = new System.Drawing.Size(378, 360);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Re-applied after each parent resize, together with the layout.
		/// </summary>
		public void ApplyAppearance()
		{
			this.BackColor = GraphicForm.formColorScheme.controlBackColor;
        }
		public void UpdateEditContents()
		{
			if (this.skinMaterialEditForm != null) this.skinMaterialEditForm.UpdateContents();
		}

		private void ChangeColor()
		{
		}

		#region Menu Handlers 
		/// <summary>
		/// Switching the flow axis resets the control's location and scroll, because an offset
		/// along the old axis means nothing on the new one.
		/// </summary>
		private void verticalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.horizontalStyle = false;
			this.Location = new Point(0, 0);
			this.scrollPos = 0;
			this.RelocateControls();
		}

		private void horizontalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.horizontalStyle = true;
			this.Location = new Point(0, 0);
			this.scrollPos = 0;
			this.RelocateControls();
		}
		public void CloseMaterialEditForm()
		{
			if (this.skinMaterialEditForm != null) this.skinMaterialEditForm.Close();
		}
		/// <summary>
		/// Opens the edit form for the active button's material, creating one form and reusing it
		/// while it stays open. The simple control's editor is closed first and the material is
		/// selected in the main library. The FormClosed handler clears the reference, so the next
		/// edit creates a fresh form.
		/// </summary>
		private void editToolStripMenuItem_Click(object sender, EventArgs e)
		{            
			if (activeToolButton != null)
			{
				// Closing the simple control's editor first means only one material editor is open
				// at a time.
				graphicWindow.modelDesigner.mainForm.simpleMaterialControl.CloseMaterialEditForm();
				graphicWindow.modelDesigner.materialLibraryControl.SelectMaterial(activeToolButton.mtrl);
				// The form is created and shown once; later edits reuse it through Update.
				if (this.skinMaterialEditForm == null)
				{
					this.skinMaterialEditForm = new SkinMaterialEditForm(true, this.graphicWindow, null);
					this.skinMaterialEditForm.FormClosed += new FormClosedEventHandler(skinMaterialEditForm_FormClosed);
					this.skinMaterialEditForm.Show();
				}
				this.skinMaterialEditForm.Update(activeToolButton.mtrl, activeToolButton.ptx.Image);
			}
		}
		private void skinMaterialEditForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.skinMaterialEditForm = null;
		}

		/// <summary>
		/// Assigns a copy of the active material to the object through the main library, so the
		/// library's own instance is not handed out.
		/// </summary>
		private void assignToObjectToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (activeToolButton != null)
			{
				// Create a new material by copying the current one.
				LanlaNor.SkinMaterial srcMtrl = activeToolButton.mtrl;
				// The copy has the same name, colours and power but is a separate object.
				LanlaNor.SkinMaterial dupMtrl = new LanlaNor.SkinMaterial();
				dupMtrl.name = srcMtrl.name;
				dupMtrl.material.Diffuse = srcMtrl.material.Diffuse;
				dupMtrl.material.Ambient = srcMtrl.material.Ambient;
				dupMtrl.material.Emissive = srcMtrl.material.Emissive;
				dupMtrl.material.Specular = srcMtrl.material.Specular;
				dupMtrl.material.Power = srcMtrl.material.Power;

				// Assign
				graphicWindow.modelDesigner.materialLibraryControl.CreateNewMaterialAndAssign(dupMtrl, null, true);
			}
		}

		/// <summary>
		/// Adds a default material to the selected group; nothing happens without a selected group.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (SelectedGroup != null)
			{
				CreateNew(null);
			}
		}

		/// <summary>
		/// Duplicates only when the active button's material belongs to the selected group.
		/// </summary>
		private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (activeToolButton != null && this.SelectedGroup != null)
			{
				foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
				{
					if (u.mtrl == activeToolButton.mtrl)
					{
						Duplicate(u.mtrl);
						return;
					}
				}
			}
		}
		/// <summary>
		/// Copies the colours and power into a new material named uniquely within the selected
		/// group from the source name. It then appends it the same way CreateNew does, without
		/// calling the main library's CreateNewMaterial.
		/// </summary>
		void Duplicate(LanlaNor.SkinMaterial mtrl)
		{
			// Requires a selected group, because its materials are read right away.
			ArrayList filter = new ArrayList();
			foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits) filter.Add(u.mtrl.name);
			LanlaNor.SkinMaterial mtrl2 = new LanlaNor.SkinMaterial(
				My3DUtil.GetUniqueName(filter, mtrl.name));
			mtrl2.material.Diffuse = mtrl.material.Diffuse;
			mtrl2.material.Ambient = mtrl.material.Ambient;
			mtrl2.material.Emissive = mtrl.material.Emissive;
			mtrl2.material.Specular = mtrl.material.Specular;
			mtrl2.material.Power = mtrl.material.Power;
			System.Drawing.Image image = this.graphicWindow.modelDesigner.materialLibraryControl.CreateMaterialImage(
				mtrl2, ButtonSize.Width, ButtonSize.Height);
			MaterialUnit unit = new MaterialUnit(mtrl2);
			this.SelectedGroup.mtrlUnits.Add(unit);
			unit.img = image;
			ToolButton toolBtn = CreateNewToolButton(this.toolGroup, mtrl2, image);
			this.toolGroup.toolBtns.Add(toolBtn);
			this.toolGroup.ctrl.Controls.Add(toolBtn.ctrl);
			this.material_Btn_Table[mtrl2] = toolBtn;
			this.RelocateControls();
			this.EnsureVisible(mtrl2);
		}
		/// <summary>
		/// After confirmation, removes the first unit holding the active material from the selected
		/// group; Refresh then disposes its button.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (activeToolButton != null && this.SelectedGroup != null && DialogResult.Yes == MessageBox.Show(
				"Are you sure you want to delete the selected item \"" + activeToolButton.mtrl.name + "\" permenantly?",
			  "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				foreach (MaterialUnit u in this.SelectedGroup.mtrlUnits)
				{
					if (u.mtrl == activeToolButton.mtrl)
					{
						// The method returns right after Remove, so the foreach does not continue
						// over the changed list.
						this.SelectedGroup.mtrlUnits.Remove(u);
						this.Refresh(SelectedGroup);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Copy keeps a reference, not a snapshot, so Paste applies that material's values as they
		/// are when Paste runs.
		/// </summary>
		LanlaNor.SkinMaterial mtrlSave = null;
		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (activeToolButton != null)
			{
				mtrlSave = activeToolButton.mtrl;
			}
		}

		/// <summary>
		/// Overwrites the active material's colours and power in place, keeping its name, then
		/// refreshes the editor and the preview image.
		/// </summary>
		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (activeToolButton != null && mtrlSave != null)
			{
				activeToolButton.mtrl.material.Diffuse = mtrlSave.material.Diffuse;
				activeToolButton.mtrl.material.Ambient = mtrlSave.material.Ambient;
				activeToolButton.mtrl.material.Emissive = mtrlSave.material.Emissive;
				activeToolButton.mtrl.material.Specular = mtrlSave.material.Specular;
				activeToolButton.mtrl.material.Power = mtrlSave.material.Power;
				if (this.skinMaterialEditForm != null) this.skinMaterialEditForm.UpdateContents();
				UpdateImage(activeToolButton.mtrl);
			}
		}

		/// <summary>
		/// Adds a group with a name made unique from "Group_01", re-sorts the list and shows the
		/// new, empty group.
		/// </summary>
		private void newGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ArrayList filter = new ArrayList();
			foreach (MaterialGroup g in materialGroups) filter.Add(g.name);
			// Unique against every existing group's name.
			string name = My3DUtil.GetUniqueName(filter, "Group_01");
			MaterialGroup group = new MaterialGroup(this);
			group.name = name;
			this.materialGroups.Add(group);
			this.SortGroup();
            
			this.SelectedGroup = group;
		}

		/// <summary>
		/// After confirmation the group and all its materials leave the library, and the selection
		/// is cleared, which removes its buttons from the panel.
		/// </summary>
		private void deleteGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (SelectedGroup != null && DialogResult.Yes == this.graphicWindow.myMessageBox.Show(
					"Are you sure you want to delete the selected group and its materials permenantly?",
					"", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
			{
				this.materialGroups.Remove(this.SelectedGroup);
				this.SelectedGroup = null;
			}
		}

		private void mergeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Merge();
		}

		private void renameWindowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			GenericNameInputForm form = new GenericNameInputForm("Window Name", this.dockPanel.Text,
				false, null, this.graphicWindow, null);
			if (DialogResult.OK == this.graphicWindow.ShowDialog(form)) this.dockPanel.Text = form.ChosenName;
		}

		/// <summary>
		/// The auto-hide button's state decides the new value, and the close and maximize buttons
		/// are set to match it.
		/// </summary>
		private void controlBoxVisibleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			bool visible = !this.dockPanel.Options.ShowAutoHideButton;
			this.dockPanel.Options.ShowAutoHideButton = visible;
			this.dockPanel.Options.ShowCloseButton = visible;
			this.dockPanel.Options.ShowMaximizeButton = visible;
		}

		private void changeColorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ChangeColor();
		}

		private void restoreLibraryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.graphicWindow.AddPresetMaterials(false, false, true);
		}
		#endregion
		/// <summary>
		/// Upper limit for the group-name box width; SetButtonSize scales it for the GUI scale.
		/// </summary>
		static int maxGroupTextBoxLength = 120;

		/// <summary>
		/// Double-clicking empty space creates a default material in the selected group and opens
		/// it in the editor; the new button is made active first because the editor works on
		/// activeToolButton.
		/// </summary>
		private void MaterialLibraryControl2_DoubleClick(object sender, EventArgs e)
		{
			if (SelectedGroup != null)
			{
				LanlaNor.SkinMaterial m = CreateNew(null);
				if (m != null)
				{
					ToolButton btn = (ToolButton)material_Btn_Table[m];
					if (btn != null)
					{
						activeToolButton = btn;
						editToolStripMenuItem_Click(null, null);
					}
				}
			}
		}

		/// <summary>
		/// Any dragged PictureBox is accepted as a Move over empty space, including over group
		/// panels, which forward this event.
		/// </summary>
		private void MaterialLibraryControl2_DragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(PictureBox)))
				e.Effect = DragDropEffects.Move;
		}

		/// <summary>
		/// Dropping a picture on empty space duplicates its material into the selected group. Drops
		/// on a button's picture or label go to ToolButton.ptx_DragDrop instead, which copies
		/// colours into that button's material.
		/// </summary>
		private void MaterialLibraryControl2_DragDrop(object sender, DragEventArgs e)
		{
			if (SelectedGroup != null)
				if (e.Data.GetDataPresent(typeof(PictureBox)))
				{
					PictureBox ptx = (PictureBox)e.Data.GetData((typeof(PictureBox)));
					SkinMaterial mtrl = null;
					// The shown buttons are searched first, so dragging a button onto empty space
					// in its own group creates a duplicate; otherwise the simple material control
					// is asked.
					foreach (ToolButton btn in ((ToolGroup)this.toolGroups[0]).toolBtns)
					{
						if (btn.ptx == ptx) { mtrl = btn.mtrl; break; }
					}
					if (mtrl == null)
						mtrl = this.graphicWindow.modelDesigner.mainForm.simpleMaterialControl.GetMaterial(ptx);
					if (mtrl != null) this.Duplicate(mtrl);
				}
		}
	}
}
