/*
 * Handles presses and releases over the UV editing picture box. On a left press, the checked radio
 * buttons and held keys pick the operation: brush or relax, two-click target weld or edge align,
 * two-click symmetry, or selection with move, rotate or scale. Most of these open a temporary undo
 * key on press. The left release then applies the brush result, finishes a rectangle selection, or
 * keeps or discards that key, depending on flags the press set. Middle and right presses switch to
 * the pan and zoom cursors while the left button is up. A middle release during an island drag
 * computes the texture tile under the cursor, and a later left press with a captured tile calls
 * Pack with that tile.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapForm : FrontOperationForm
	{
		private void pictureBox1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The left press that follows a tile capture only calls Pack, so its release just
			// clears the capture and skips all left-button work; other buttons fall through with
			// the capture cleared.
			if (tileCaptured)
			{
				tileCaptured = false;
				if (e.Button == MouseButtons.Left)
					return;
			}

			if (e.Button == MouseButtons.Left)
			{
				mouseLeftBtnDown = false;
			}
			else if (e.Button == MouseButtons.Right)
			{
				mouseRightBtnDown = false;
			}
			else if (e.Button == MouseButtons.Middle)
			{
				mouseMiddleBtnDown = false;
			}
			else if (e.Button == MouseButtons.XButton1)
			{
				mouseX1BtnDown = false;
			}
			else if (e.Button == MouseButtons.XButton2)
			{
				mouseX2BtnDown = false;
			}
			FullRender();
			if (e.Button == MouseButtons.Left)
			{
				movingItems = false;

				// When selectComponentPerformedOnLMBDown is set, the brush, selection and move
				// confirmation below is skipped and leftMoustBtnDown stays true.
				if (!selectComponentPerformedOnLMBDown)
				{
					leftMoustBtnDown = false;

					// Rotation and scale accumulators go back to identity, matching the reset done
					// on press.
					rotatedAngle = 0;
					performedRotationAngle = 0;
					totalRotationAngle = 0;
					accumulatedScale = new SlimDX.Vector2(1, 1);

					if (rdbCenterRelax.Checked || rdbAngleRelax.Checked || rdbBrushSelection.Checked)
					{
						ctrlUVWindow.Cursor = brushCursor;
						// Without a drag, the brush is applied once at the release point; in both
						// cases the relax modes write UVs back to the mesh and refresh all views.
						if (!brushDragging)
						{
							objectBrushed = PerformBrushAction(e.X, e.Y, true);
							if (rdbCenterRelax.Checked || rdbAngleRelax.Checked)
							{
								UpdateMeshUVMappings();
								((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
							}
						}
						else
						{
							if (rdbCenterRelax.Checked || rdbAngleRelax.Checked)
							{
								UpdateMeshUVMappings();
								((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
							}
						}
						// The temporary key opened on press is kept only if the brush touched
						// something.
						if (objectBrushed)
							ConfirmUVMoveKey();
						else
							UnconfirmUVMoveKey();

						brushDragging = false;
						objectBrushed = false;
					}
					else
					{
						if (drawSelectionRect)
						{
							drawSelectionRect = false;
							// A click without drag leaves selectionRect empty, so a zero-size
							// rectangle at the release point is used instead and the click selects
							// what lies under it.
							if (SelectVertex(selectionRect != Rectangle.Empty ? selectionRect : new Rectangle(new Point(e.X, e.Y), new Size(0, 0)), false, nX, pX, nY, pY))
							{
								((AbstractGraphicWindow)graphicWindow).UpdateAllViews();
							}
							selectionRect = Rectangle.Empty;
							FullRender();
						}
						else if (itemPosChanged)
						{
							// Items moved during the drag, so the new UVs are written to the mesh
							// and the move key is confirmed.
							UpdateMeshUVMappings();
							ConfirmUVMoveKey();
							// A press with nothing selected beforehand and no item picked by the
							// press leaves only a temporary selection; it is cleared after the move.
							if (!hasSelectionBeforeMBDown)
								ClearTemporarySelection();
						}
						else
						{
							// Nothing moved: a key created by selecting on press is confirmed as a
							// selection step after a scene update; otherwise the temporary key is
							// discarded.
							if (selectMoveKeyCreated)
							{
								base.UpdateScene(true);
								ConfirmUVSelectMoveKey("Select uv vertex");
							}
							else
							{
								UnconfirmUVMoveKey();
							}
							FullRender();
						}

						itemPosChanged = false;
						selectMoveKeyCreated = false;
					}
				}

				drawSelectionRect = false;

				// In edge mode, a synthetic move with no buttons reruns the hover logic at the
				// release point.
				if (objectMode == ObjectMode.edge)
				{
					pictureBox1_MouseMove(sender, new MouseEventArgs(MouseButtons.None, e.Clicks, e.X, e.Y, e.Delta));
				}
			}
			else if (e.Button == MouseButtons.Middle)
			{
				middleMouseBtnDown = false;
				// During an island drag the normal cursor comes back even if the left button is
				// still held.
				if (!leftMoustBtnDown || islandDragMoveInfo != null)
				{
					ctrlUVWindow.Cursor = normalCursor;
				}


				if (islandDragMoveInfo != null)
				{
					// ComputeTilePoint can set tileCaptured through its ref argument, which makes
					// the next left press call Pack instead of its usual handling.
					ComputeTilePoint(e, ref tileCaptured);

					FinishIslandDrage();
				}

			}
			else if (e.Button == MouseButtons.Right)
			{
				rightMouseBtnDown = false;
				if (!leftMoustBtnDown)
				{
					ctrlUVWindow.Cursor = normalCursor;
				}
			}

		}

		/// <summary>
		/// Called after a middle release ends an island drag; does nothing in this class.
		/// </summary>
		protected virtual void FinishIslandDrage()
		{
		}

		protected virtual void SelectComponent(int x, int y)
		{
		}


		private void pictureBox1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// With a captured tile, a left press only calls Pack with the tile indices stored by
			// ComputeTilePoint.
			if (tileCaptured && e.Button == MouseButtons.Left)
			{
				Pack(true, tilePt.X, tilePt.Y);
				return;
			}


			// The screen cursor position is converted into each of topControls' client space; a
			// press inside any of them is ignored so those overlaid controls keep their own
			// clicks.
			Point pt = System.Windows.Forms.Cursor.Position;
			bool newFlag = true;
			foreach (Control c in topControls)
			{
				Point localPt = c.PointToClient(pt);
				Rectangle rect = new Rectangle(0, 0, c.Width, c.Height);
				if (rect.Contains(localPt))
				{
					newFlag = false;
					break;
				}
			}
			if (!newFlag)
				return;



			if (e.Button == MouseButtons.Left)
			{
				movingItems = false;
				mouseLeftBtnDown = true;
			}
			else if (e.Button == MouseButtons.Right)
			{
				mouseRightBtnDown = true;
			}
			else if (e.Button == MouseButtons.Middle)
			{
				mouseMiddleBtnDown = true;
			}
			else if (e.Button == MouseButtons.XButton1)
			{
				mouseX1BtnDown = true;
			}
			else if (e.Button == MouseButtons.XButton2)
			{
				mouseX2BtnDown = true;
			}
			if (e.Button == MouseButtons.Left)
			{
				lmbDoubleClicked = false;
			}

			cursorPtReset = false;
			if (e.Button == MouseButtons.Left)
			{
				// Modifier key state is snapshotted at press time rather than read later during
				// the drag.
				isAnySelectionOperatorKeyDownOnLMBDown = IsAnySelectionOperatorKeyDown;

				refLastCursorPt = new ReferencePoint(new Point(e.X, e.Y));

				selectComponentPerformedOnLMBDown = false;
				drawSelectionRect = false;

				// Records whether anything was selected before this press; the release clears a
				// temporary selection after a move only when this is false.
				hasSelectionBeforeMBDown = HasSelectedItem();

				moveThresholdSkipped = false;

				leftMoustBtnDown = true;
				mouseDownX = e.X;
				mouseDownY = e.Y;

				rotatedAngle = 0;
				performedRotationAngle = 0;
				totalRotationAngle = 0;
				accumulatedScale = new SlimDX.Vector2(1, 1);

				// Brush selection opens a vertex selection key, while the relax modes open a move
				// key named after the relax type.
				if (rdbCenterRelax.Checked || rdbAngleRelax.Checked || rdbBrushSelection.Checked)
				{
					ctrlUVWindow.Cursor = brushCursor;
					if (rdbBrushSelection.Checked)
					{
						CreateTemporaryVertexSelectionKey();
					}
					else
					{
						CreateTemperaryUVMoveKey(rdbCenterRelax.Checked ? "UV center relax" : "UV angle relax", true);
					}
				}
				else if ( IsInTargetMoveMode )
				{
					// Two-click pairing: the first click stores the vertex, clicking the same
					// vertex again cancels, and a different vertex calls TargetWeld with the first
					// and second. Edges pair the same way through TargetEdgeAlign, and clicking
					// empty space with an edge pending calls TargetEdgeAlign with null as the
					// second argument.
					if ( underCursorUVVertex != null )
					{
						if ( previousClickedUVVertex == null )
						{
							previousClickedUVVertex = underCursorUVVertex;
							underCursorUVVertex = null;
						}
						else if (previousClickedUVVertex == underCursorUVVertex)
						{
							underCursorUVVertex = null;
							previousClickedUVVertex = null;
						}
						else
						{
							object p = previousClickedUVVertex;
							object u = underCursorUVVertex;
							previousClickedUVVertex = null;
							underCursorUVVertex = null;

							TargetWeld(p, u);
						}
					}
					else if ( underCursorUVEdge != null)
					{
						if (previousClickedUVEdge == null)
						{
							previousClickedUVEdge = underCursorUVEdge;
							underCursorUVEdge = null;
						}
						else if (previousClickedUVEdge == underCursorUVEdge)
						{
							underCursorUVEdge = null;
							previousClickedUVEdge = null;
						}
						else
						{
							object p = previousClickedUVEdge;
							object u = underCursorUVEdge;

							TargetEdgeAlign(p, u);

							previousClickedUVEdge = null;
							underCursorUVEdge = null;
						}
					}
					else if (previousClickedUVEdge != null )
					{
						object p = previousClickedUVEdge;
						TargetEdgeAlign(p, null);

						previousClickedUVEdge = null;
					}
				}
				else if ( rdbSymmetry.Checked)
				{
					// Same two-click vertex pairing as target weld, but every reset also clears
					// the edge state before DoSymmetry.
					if (underCursorUVVertex != null)
					{
						if (previousClickedUVVertex == null)
						{
							previousClickedUVVertex = underCursorUVVertex;
							underCursorUVVertex = null;
						}
						else if (previousClickedUVVertex == underCursorUVVertex)
						{
							underCursorUVVertex = null;
							previousClickedUVVertex = null;
							underCursorUVEdge = null;
							previousClickedUVEdge = null;
						}
						else
						{
							object p = previousClickedUVVertex;
							object u = underCursorUVVertex;
							previousClickedUVVertex = null;
							underCursorUVVertex = null;
							underCursorUVEdge = null;
							previousClickedUVEdge = null;
							DoSymmetry(p, u);
						}
					}
				}
				else
				{
					// Holding W, E or R sets the move, rotate or scale cursor and overrides
					// hovering over the free-form control.
					if (keyboardControler.Key_W_Down)
					{
						ctrlUVWindow.Cursor = moveCursor;
						freeFormManipulator.cursorOverFreeFormControl = false;
					}
					else if (keyboardControler.Key_E_Down)
					{
						ctrlUVWindow.Cursor = rotateCursor;
						freeFormManipulator.cursorOverFreeFormControl = false;
					}
					else if (keyboardControler.Key_R_Down)
					{
						ctrlUVWindow.Cursor = scaleCursor;
						freeFormManipulator.cursorOverFreeFormControl = false;
					}

					bool createUVMove = false;
					bool sameKeyAsSelect = false;
					if (!freeFormManipulator.cursorOverFreeFormControl)
					{
						// The selection path runs when edgeDetectFreezePt is set or no transform
						// cursor is active; otherwise the transform cursor goes straight to
						// creating a move key.
						if (edgeDetectFreezePt != null ||
							(ctrlUVWindow.Cursor != moveCursor &&
							ctrlUVWindow.Cursor != rotateCursor &&
							ctrlUVWindow.Cursor != scaleCursor))
						{
							if ( HasSelectedItem() && IsInTargetMoveMode && ctrlUVWindow.Cursor == uvWeldCursor)
							{
								TargetMoveVertex(e.X, e.Y);
							}
							else
							{
								object overUVVertex = null;
								bool overHighlightedVertex = false;
								bool overHighlightedEdge = false;
								bool overSelectableVertex = false;
								bool overSelectableEdge = false;
								DetectUnderCursorItem(e.X, e.Y, previousClickedUVVertex,
														out overUVVertex, out overHighlightedVertex, out overHighlightedEdge,
														out overSelectableVertex, out overSelectableEdge);

								// A press on a selectable vertex that is not on an edge, or with
								// the vertex cursor in island, polygon or edge mode during vertex
								// move or free-form mode, tries a point selection. In those three
								// modes a move starts even if SelectVertex returns false.
								if ((overSelectableVertex && !overSelectableEdge) ||
									((this.Cursor == vertexCursor && (objectMode == ObjectMode.island || objectMode == ObjectMode.polygon || objectMode == ObjectMode.edge) &&
										(inVertexMoveMode || inFreeFormMode))))
								{
									if (SelectVertex(new Rectangle(new Point(e.X, e.Y), new Size(0, 0)), true, false,false,false,false) ||
										(objectMode == ObjectMode.island || objectMode == ObjectMode.polygon || objectMode == ObjectMode.edge))
									{
										// The selection key doubles as the move key. Marking a
										// prior selection keeps the release from clearing what
										// this press selected, and selectMoveKeyCreated makes the
										// release confirm it as a select step when nothing moved.
										hasSelectionBeforeMBDown = true;
										sameKeyAsSelect = true;
										FullRender();
										if (inDragManipulationMode)
										{
											ctrlUVWindow.Cursor = moveCursor;
										}
										createUVMove = true;
										selectMoveKeyCreated = true;
									}
									else
									{
										// Nothing was picked, so a rubber-band selection starts
										// and is resolved on release.
										drawSelectionRect = true;
									}

								}
								else
								{
									drawSelectionRect = true;
								}
							}
						}
						else
						{
							createUVMove = true;
						}

						if (createUVMove)
						{
							if (!sameKeyAsSelect)
							{
								string prefixStr = null;
								if (ctrlUVWindow.Cursor == moveCursor)
								{
									prefixStr = "Move uv vertex";
								}
								if (ctrlUVWindow.Cursor == rotateCursor)
								{
									prefixStr = "Rotate uv vertex";
								}
								if (ctrlUVWindow.Cursor == scaleCursor)
								{
									prefixStr = "Scale uv vertex";
								}

								CreateTemperaryUVMoveKey(prefixStr, false);
							}

							// Rotate and scale save item positions relative to the texture origin
							// and the press point before the drag begins.
							if (ctrlUVWindow.Cursor == rotateCursor || ctrlUVWindow.Cursor == scaleCursor)
							{
								// The texture's top-left on screen is the view centre plus the pan
								// offset minus half the texture size. For example, an 800x600
								// client, offset (10,-20) and a 512x512 texture give (400+10-256,
								// 300-20-256) = (154, 24).
								Point center = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
								Size textureSize = this.textureSize;
								Point offsetLocation = new Point(center.X + offset.X - textureSize.Width / 2, center.Y + offset.Y - textureSize.Height / 2);

								SaveItemPositions(offsetLocation, textureSize, e.X, e.Y);
							}
						}
					}
					else
					{

						// On the free-form handle, positions are always saved and the key name
						// follows the active handle function. The handle's functionPoint and
						// functionScale are copied at press time for use during the drag.
						Point center = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
						Size textureSize = this.textureSize;
						Point offsetLocation = new Point(center.X + offset.X - textureSize.Width / 2, center.Y + offset.Y - textureSize.Height / 2);

						SaveItemPositions(offsetLocation, textureSize, e.X, e.Y);

						string prefixStr = null;
						if (freeFormManipulator.function_Move)
						{
							prefixStr = "Move uv vertex";
						}
						else if (freeFormManipulator.function_Rotate)
						{
							prefixStr = "Rotate uv vertex";
						}
						else if (freeFormManipulator.function_Scale)
						{
							prefixStr = "Scale uv vertex";
						}
						else if (freeFormManipulator.function_MoveU)
						{
							prefixStr = "Move uv vertex";
						}
						else if (freeFormManipulator.function_MoveV)
						{
							prefixStr = "Move uv vertex";
						}
						else if (freeFormManipulator.function_ScaleV)
						{
							prefixStr = "Scale uv vertex";
						}
						else if (freeFormManipulator.function_ScaleU)
						{
							prefixStr = "Scale uv vertex";
						}


						freeFormFunctionPoint = new SlimDX.Vector2(freeFormManipulator.functionPoint.X, freeFormManipulator.functionPoint.Y);
						freeFormFunctionScale = freeFormManipulator.functionScale;

						CreateTemperaryUVMoveKey(prefixStr, false);
					}

				}
			}
			else if (e.Button == MouseButtons.Middle)
			{

				middleMouseBtnDown = true;

				// Pan and zoom are entered only while the left button is not already held.
				if (!leftMoustBtnDown)
				{
					cbxPan.Checked = true;
					ctrlUVWindow.Cursor = panViewCursor;
					FullRender();
				}
			}
			else if (e.Button == MouseButtons.Right)
			{

				rightMouseBtnDown = true;
				if (!leftMoustBtnDown)
				{
					cbxZoom.Checked = true;
					ctrlUVWindow.Cursor = zoomViewCursor;
					FullRender();
				}
			}
			// Focus moves to the view so that keyboard state such as W/E/R reaches it.
			ctrlUVWindow.Focus();

			mouseX = e.X;
			mouseY = e.Y;

			GetTextureFocusingPoint(e.X, e.Y);

			if (e.Button == MouseButtons.Right)
			{
				// A right press within 0.3 timer units of the previous right press counts as a
				// double click; the time is stored on every right press.
				if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - mouseRightButtonDownTimeSave < 0.3f)
				{
					OnMouseDoubleClick();
				}
				mouseRightButtonDownTimeSave = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
			}
		}

		protected virtual void FireUpRadialMenu()
		{
		}


		int cursorResetSize
		{
			get
			{
				// Scales a base of 10 by the GUI scale; a scale of 1.5 gives 15.
				return (int)(My3DUtil.GUIScale * 10);
			}
		}
		protected float doubleClickTime
		{
			get
			{
				return  ModelDesigner.DoubleClickSelectTime;
			}
		}


		protected virtual void CreateIslandDrag( MouseEventArgs e )
		{

		}

		protected virtual void DragMoveIslands( MouseEventArgs e )
		{

		}

		protected void ComputeTilePoint(MouseEventArgs e, ref bool isInHotSpot)
		{
			// The tile hot-spot size is rounded to the nearest integer; a GUI scale of 1.25 gives
			// 10.5, which truncates to 10.
			int hotspotSizeForTile = (int)(My3DUtil.GUIScale * 8 + 0.5f);

			Point center = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
			Size textureSize = this.textureSize;
			Point offsetLocation = new Point(center.X + offset.X - textureSize.Width / 2, center.Y + offset.Y - textureSize.Height / 2);

			int vx = e.X - offsetLocation.X;
			// C# division truncates toward zero, so a negative vx leaves a negative remainder, and
			// the decrement turns this into floor division. For example, width 512 and vx -100
			// give xOffset 0 and subX -100, then xOffset -1 and subX 412.
			int xOffset = vx / textureSize.Width;
			int subX = vx - xOffset * textureSize.Width;
			if (subX < 0)
			{
				xOffset--;
				subX = vx - xOffset * textureSize.Width;
			}


			int vy = e.Y - offsetLocation.Y;
			int yOffset = vy / textureSize.Height;
			int subY = vy - yOffset * textureSize.Height;
			if (subY < 0)
			{
				yOffset--;
				subY = vy - yOffset * textureSize.Height;
			}

			// Hot spots exist only when the tile is wider than eight hot-spot sizes. They are
			// bands two hot-spot sizes wide along the left/right or top/bottom edges; with size 8,
			// that means width above 64 and 16-pixel bands. isInHotSpot is only ever set true
			// here, so the caller's value is otherwise kept.
			if (textureSize.Width > 8 * hotspotSizeForTile)
			{
				if (subX < 2 * hotspotSizeForTile || textureSize.Width - subX < 2 * hotspotSizeForTile)
				{
					isInHotSpot = true;
				}
				else if (subY < 2 * hotspotSizeForTile || textureSize.Height - subY < 2 * hotspotSizeForTile)
				{
					isInHotSpot = true;
				}
			}

			// The tile indices are stored whether or not the point lies in a hot spot.
			tilePt.X = xOffset;
			tilePt.Y = yOffset;
		}
	}
}
