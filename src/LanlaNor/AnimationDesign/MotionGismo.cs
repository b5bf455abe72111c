/*
 * Turns a two-dimensional cursor drag on a move gizmo into a world-space vector and applies it to
 * a character or to its skeleton frames. GetWorldSpaceMovedVector scales the drag by depth and
 * projects it onto the selected axis or axis pair. OnWorldSpaceMoveNew then either shifts the
 * whole character or rewrites frames' TransformMatrixPrev, optionally cascading through ancestors
 * and descendants weighted by followParentMoveRate, and re-placing the root when a pinned frame is
 * involved. The Update overloads pick the selected frame and orient the gizmo through
 * GetWorkingMatrix. Setting IsActing snapshots the gizmo matrix into moveMatrix for the drag that
 * follows.
 */
namespace LanlaNor.AnimationDesign
{
	using LanlaNor;
	using System;
	using SlimDX;
	using SlimDX.Direct3D9;
	using System.Collections;

	public partial class MotionGismo : BaseMotionGismo
	{
		/// <summary>
		/// When set together with isFrameRootAffected, the root frame is recomputed after each move
		/// from this frame's chain. Any non-null value also stops a root-frame drag from moving the
		/// whole character.
		/// </summary>
		public FrameDerived pinnedFrame;

		public FrameDerived selectedFrame;

		public FrameDerived selectedFramePrev;

		/// <summary>
		/// Frame that is actually translated in the non-cascade and pinned-cascade paths. It may
		/// differ from selectedFrame and must be set before OnWorldSpaceMoveNew reaches those
		/// paths.
		/// </summary>
		public FrameDerived actingFrame;

		/// <summary>
		/// Cleared and refilled by each cascade move with the frames it visited. The same frame can
		/// appear more than once.
		/// </summary>
		public ArrayList affectedFrames = new ArrayList();

		public bool isFrameRootAffected;

		protected bool isViewFromSetCamera;

		private bool isMovingWholeCharacter;

		private bool rigging;

		protected bool isCascade;

		private GismoOrientStyle gismoOrientStyle;

		private bool isMovingAlongCurve;

		/// <summary>
		/// When false, cascaded moves keep only the length and sign of the transformed vector and
		/// point it along the selected axis in the frame's own parent-relative space. When true,
		/// the transformed world vector is used as is.
		/// </summary>
		public bool moveOnStaticAxis;

		public bool isMovingPinnedFrame;

		/// <summary>
		/// Read by Update(Matrix): keeps only the position and drops the rotation so the handles
		/// align with the world axes.
		/// </summary>
		public bool isWorldDirectionOnly;

		public MotionGismo(BaseGraphicWindow graphicWindow)
			: base(graphicWindow)
		{
		}

		/// <summary>
		/// Returns the world-space translation for a drag of cursorMovedVector pixels along the
		/// selected handle or handles. A two-axis pick returns the sum of the two per-axis parts.
		/// </summary>
		public Vector3 GetWorldSpaceMovedVector(Vector2 cursorMovedVector)
		{
			// The zero-length check also guards the later divisions by cursorMovedVector.Length().
			if (cursorMovedVector.Length() == 0 || selectedFrame == null)
			{
				return Vector3.Zero;
			}

			// Marks that a drag produced movement. Update clears this flag again.
			this.canUpdate = true;

			// Root frame of a non-"StandardObject" character with nothing pinned: axes and
			// position come from moveMatrix, the snapshot taken when IsActing became true, so they
			// stay fixed during the drag.
			if (selectedFrame.character.TypeName != "StandardObject" && selectedFrame == selectedFrame.character.frameRoot && pinnedFrame == null)
			{
				float eyeToScreenCenterLen = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
				float eyeToMovingPtLen = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(this.moveMatrix.M41, this.moveMatrix.M42, this.moveMatrix.M43));
				Vector3 vWorldMovedVector = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector);
				float vWorldMovedVectorLen = vWorldMovedVector.Length();
				// World units per pixel, scaled by the moving point's depth relative to the screen
				// centre. For example, a 10-pixel drag mapping to 0.5 world units with depths 20
				// and 10 gives 0.5 / 10 * 20 / 10 = 0.1, so a 10-pixel drag along a screen axis of
				// (1,0) yields a multiplier of 1.
				float relationalDistance = vWorldMovedVectorLen / cursorMovedVector.Length() * eyeToMovingPtLen / eyeToScreenCenterLen;

				if (graphicWindow.orthographicView)
				{
					// An orthographic view has no depth scaling, so the ratio of world length to
					// pixel length is used alone.
					relationalDistance = vWorldMovedVectorLen / cursorMovedVector.Length();
				}

				if (this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1)
				{
					// Each axis gets the part of the drag that lies along its own screen
					// direction, so the two components are independent.
					float multiplierAxis1 = relationalDistance * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);

					Vector3 vAxisDir1 = Vector3.Zero;
					float multiplierAxis2 = relationalDistance * Vector2.Dot(this.SelectedAxisIndex2Dir, cursorMovedVector);

					Vector3 vAxisDir2 = Vector3.Zero;
					// Only the ordered pairs (0,1), (1,2) and (2,0) are recognised. The rows of
					// moveMatrix are the gizmo's X, Y and Z axes.
					if (this.selectedAxisIndex1 == 0 && this.selectedAxisIndex2 == 1)
					{
						vAxisDir1 = new Vector3(this.moveMatrix.M11, this.moveMatrix.M12, this.moveMatrix.M13);
						vAxisDir2 = new Vector3(this.moveMatrix.M21, this.moveMatrix.M22, this.moveMatrix.M23);
					}
					else if (this.selectedAxisIndex1 == 1 && this.selectedAxisIndex2 == 2)
					{
						vAxisDir1 = new Vector3(this.moveMatrix.M21, this.moveMatrix.M22, this.moveMatrix.M23);
						vAxisDir2 = new Vector3(this.moveMatrix.M31, this.moveMatrix.M32, this.moveMatrix.M33);
					}
					else if (this.selectedAxisIndex1 == 2 && this.selectedAxisIndex2 == 0)
					{
						vAxisDir1 = new Vector3(this.moveMatrix.M31, this.moveMatrix.M32, this.moveMatrix.M33);
						vAxisDir2 = new Vector3(this.moveMatrix.M11, this.moveMatrix.M12, this.moveMatrix.M13);
					}

					vAxisDir1.Normalize();
					vAxisDir2.Normalize();

					return multiplierAxis1 * vAxisDir1 + multiplierAxis2 * vAxisDir2;
				}

				float multiplierAxis = relationalDistance * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);
				Vector3 vAxisDir = Vector3.Zero;
				if (this.selectedAxisIndex1 == 0)
				{
					vAxisDir = new Vector3(this.moveMatrix.M11, this.moveMatrix.M12, this.moveMatrix.M13);
				}
				else if (this.selectedAxisIndex1 == 1)
				{
					vAxisDir = new Vector3(this.moveMatrix.M21, this.moveMatrix.M22, this.moveMatrix.M23);
				}
				else if (this.selectedAxisIndex1 == 2)
				{
					vAxisDir = new Vector3(this.moveMatrix.M31, this.moveMatrix.M32, this.moveMatrix.M33);
				}

				vAxisDir.Normalize();
				return multiplierAxis * vAxisDir;
			}

			// General path: the same depth scaling as above, but the axes come from the current
			// gizmo matrix instead of the drag-start snapshot.
			float eyeToScreenCenterLen2 = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
			float eyeToMovingPtLen2 = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(this.moveMatrix.M41, this.moveMatrix.M42, this.moveMatrix.M43));

			Vector3 vWorldMovedVector2 = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector);

			float vWorldMovedVectorLen2 = vWorldMovedVector2.Length();
			float relationalDistance2 = vWorldMovedVectorLen2 / cursorMovedVector.Length() * eyeToMovingPtLen2 / eyeToScreenCenterLen2;

			if (graphicWindow.orthographicView)
			{
				relationalDistance2 = vWorldMovedVectorLen2 / cursorMovedVector.Length();
			}

			Matrix matrix = this.selectedFrame.CombinedTransformationMatrix;

			// The frame's combined matrix read just above is replaced, so the axes used below are
			// those of the gizmo itself.
			matrix = this.matrix;
			Vector3 vMoved = Vector3.Zero;

			if (this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1)
			{
				float multiplierAxis1 = relationalDistance2 * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);

				Vector3 vAxisDir1 = Vector3.Zero;
				float multiplierAxis2 = relationalDistance2 * Vector2.Dot(this.SelectedAxisIndex2Dir, cursorMovedVector);

				Vector3 vAxisDir2 = Vector3.Zero;
				if (this.selectedAxisIndex1 == 0 && this.selectedAxisIndex2 == 1)
				{
					// TransformNormal ignores translation, so only the gizmo's rotation and scale
					// affect the axis. Normalizing removes the scale before the multiplier sets
					// the length.
					vAxisDir1 = Vector3.TransformNormal(new Vector3(1, 0, 0), matrix);
					vAxisDir1.Normalize();
					vAxisDir1 *= multiplierAxis1;
					vAxisDir2 = Vector3.TransformNormal(new Vector3(0, 1, 0), matrix);
					vAxisDir2.Normalize();
					vAxisDir2 *= multiplierAxis2;
				}
				else if (this.selectedAxisIndex1 == 1 && this.selectedAxisIndex2 == 2)
				{
					vAxisDir1 = Vector3.TransformNormal(new Vector3(0, 1, 0), matrix);
					vAxisDir1.Normalize();
					vAxisDir1 *= multiplierAxis1;
					vAxisDir2 = Vector3.TransformNormal(new Vector3(0, 0, 1), matrix);
					vAxisDir2.Normalize();
					vAxisDir2 *= multiplierAxis2;
				}
				else if (this.selectedAxisIndex1 == 2 && this.selectedAxisIndex2 == 0)
				{
					vAxisDir1 = Vector3.TransformNormal(new Vector3(0, 0, 1), matrix);
					vAxisDir1.Normalize();
					vAxisDir1 *= multiplierAxis1;
					vAxisDir2 = Vector3.TransformNormal(new Vector3(1, 0, 0), matrix);
					vAxisDir2.Normalize();
					vAxisDir2 *= multiplierAxis2;
				}

				vMoved = vAxisDir1 + vAxisDir2;

			}
			else
			{
				float multiplierAxis = relationalDistance2 * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);

				if (this.selectedAxisIndex1 == 0)
				{
					vMoved = Vector3.TransformNormal(new Vector3(1, 0, 0), matrix);
					vMoved.Normalize();
					vMoved *= multiplierAxis;

				}
				else if (this.selectedAxisIndex1 == 1)
				{
					vMoved = Vector3.TransformNormal(new Vector3(0, 1, 0), matrix);
					vMoved.Normalize();
					vMoved *= multiplierAxis;
				}
				else if (this.selectedAxisIndex1 == 2)
				{
					vMoved = Vector3.TransformNormal(new Vector3(0, 0, 1), matrix);
					vMoved.Normalize();
					vMoved *= multiplierAxis;
				}
			}

			return vMoved;
		}

		/// <summary>
		/// Applies a world-space translation from GetWorldSpaceMovedVector. Depending on the
		/// selection, pin and cascade state, it moves the character, a single frame, or a chain of
		/// frames.
		/// </summary>
		public void OnWorldSpaceMoveNew(Vector3 vMoved)
		{
			if (vMoved.Length() == 0 || selectedFrame == null)
			{
				return;
			}

			this.canUpdate = true;
			Character character = selectedFrame.character;
			// Same condition as the root path in GetWorldSpaceMovedVector: the whole character is
			// shifted in world space and no frame matrix changes.
			if (character.TypeName != "StandardObject" && selectedFrame == selectedFrame.character.frameRoot && pinnedFrame == null)
			{
				character.Position += vMoved;
				return;
			}

			Vector3 vMovedNew = vMoved;

			// Non-cascade moves, and moves of the pinned frame itself, change only actingFrame, or
			// only the root when the pin is being dragged.
			if (!this.isCascade || isMovingPinnedFrame)
			{
				Matrix matrix = Matrix.Identity;
				// Converts the world direction into actingFrame's local space, so that
				// pre-multiplying its TransformMatrixPrev moves it by the intended world amount.
				vMovedNew = Vector3.TransformNormal(vMovedNew, Matrix.Invert(actingFrame.CombinedTransformationMatrix));

				if (pinnedFrame != null && isFrameRootAffected)
				{
					// Captured before any frame changes, so the root can be rebuilt afterwards
					// around the pinned frame's earlier placement. The vector is negated because,
					// with the pin held, the chain is moved from the opposite end.
					matrix = FrameDerived.GetFrameCombineToBaseMarix(pinnedFrame);
					vMovedNew = -vMovedNew;
				}

				if (!isMovingPinnedFrame)
				{
					// Translation on the left applies the offset in the frame's local space,
					// before its existing transform.
					actingFrame.TransformMatrixPrev = Matrix.Translation(vMovedNew) * actingFrame.TransformMatrixPrev;

					if (pinnedFrame != null && isFrameRootAffected)
					{
						Matrix pinnedToRoot = FrameDerived.GetFrameCombineToRootFrameMarix(pinnedFrame);
						// Recomputed after actingFrame has moved: the inverse of the pinned
						// frame's new path to the root, times the captured matrix, sets the root's
						// matrix from the pinned frame's captured placement.
						pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedToRoot) * matrix;
					}
				}
				else
				{
					// Dragging the pinned frame moves the root instead. This branch needs
					// pinnedFrame to be non-null.
					Matrix pinnedToRoot = FrameDerived.GetFrameCombineToRootFrameMarix(pinnedFrame);
					pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedToRoot) * (Matrix.Translation(-vMovedNew) * matrix);
				}

			}
			else
			{
				// Pinned cascade: actingFrame moves, its ancestors are scaled up by the inverse
				// follow rates, and the top ancestor's subtree is then pushed back down. Finally
				// the root is re-placed around the pin.
				if (pinnedFrame != null && isFrameRootAffected)
				{
					vMovedNew = -vMovedNew;

					// Sign of the move along the selected gizmo axis. It stays 1 for an axis index
					// outside 0 to 2, and becomes 0 when the move is perpendicular to the axis,
					// which zeroes the axis-aligned moves below.
					int vMovedNewDirSign = 1;

					switch (selectedAxisIndex1)
					{
						case 0:

							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(1, 0, 0), this.matrix)));
							break;

						case 1:
							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(0, 1, 0), this.matrix)));
							break;

						case 2:
							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(0, 0, 1), this.matrix)));
							break;
					}

					Matrix matrix = FrameDerived.GetFrameCombineToBaseMarix(pinnedFrame);
					Vector3 vActingFrameMovedVector = Vector3.TransformNormal(vMovedNew, Matrix.Invert(actingFrame.CombinedTransformationMatrix));

					if (!moveOnStaticAxis)
					{
						Vector3 vDir = Vector3.Zero;

						switch (selectedAxisIndex1)
						{
							case 0:
								vDir = new Vector3(1, 0, 0);
								break;

							case 1:
								vDir = new Vector3(0, 1, 0);
								break;

							case 2:
								vDir = new Vector3(0, 0, 1);
								break;
						}

						vDir = Vector3.TransformNormal(vDir, Matrix.Invert(actingFrame.TransformMatrixPrev));
						vDir.Normalize();

						vActingFrameMovedVector = vMovedNewDirSign * vActingFrameMovedVector.Length() * vDir;
					}

					actingFrame.TransformMatrixPrev = Matrix.Translation(vActingFrameMovedVector) * actingFrame.TransformMatrixPrev;

					affectedFrames.Clear();
					// actingFrame is added here and again on entering the upward pass. As a
					// result, a count above 2 means at least one ancestor was reached.
					affectedFrames.Add(actingFrame);

					float cadMultiplier = 1;
					// cadMultiplier comes back as the product of 1/rate for each frame passed
					// through. With two frames at rate 0.5 on the axis, it becomes 1 / 0.5 / 0.5 =
					// 4.
					PassCascadeMoveUpward(actingFrame, this.selectedAxisIndex1, ref cadMultiplier, affectedFrames);

					if (affectedFrames.Count > 2)
					{
						// The last entry is the topmost frame the upward walk reached.
						FrameDerived frame = (FrameDerived)affectedFrames[affectedFrames.Count - 1];
						Vector3 vFrameOriginalMovedVector = -vMovedNew;

						// A frame whose subtree holds the pinned frame moves in the opposite
						// direction.
						if (pinnedFrame != null && FrameDerived.Contains(frame, pinnedFrame))
						{
							vFrameOriginalMovedVector = -vFrameOriginalMovedVector;
						}

						Vector3 vFrameMovedVector = Vector3.TransformNormal(cadMultiplier * vFrameOriginalMovedVector, Matrix.Invert(frame.CombinedTransformationMatrix));

						if (!moveOnStaticAxis)
						{
							Vector3 vDir = Vector3.Zero;

							switch (selectedAxisIndex1)
							{
								case 0:
									vDir = new Vector3(1, 0, 0);
									break;

								case 1:
									vDir = new Vector3(0, 1, 0);
									break;

								case 2:
									vDir = new Vector3(0, 0, 1);
									break;
							}

							// A frame without a parent keeps the axis unchanged instead of mapping
							// it through its own inverse matrix.
							if (frame.parentFrame != null)
							{
								vDir = Vector3.TransformNormal(vDir, Matrix.Invert(frame.TransformMatrixPrev));
								vDir.Normalize();
							}

							vFrameMovedVector = vDir * vFrameMovedVector.Length() * vMovedNewDirSign;
						}

						frame.TransformMatrixPrev = Matrix.Translation(vFrameMovedVector) * frame.TransformMatrixPrev;

						// The top frame's descendants are re-moved down to actingFrame, which is
						// the stop frame and is not moved again. With rates of 0.5 and a top
						// multiplier of 4, the next child gets 2, and actingFrame, which would get
						// 1, is skipped.
						PassCascadeMoveDownward(frame, selectedAxisIndex1, -vMovedNew, vMovedNewDirSign, cadMultiplier, affectedFrames, actingFrame);
					}

					// Done last so that the root reflects every cascaded change while keeping the
					// pinned frame in place.
					Matrix pinnedToRoot = FrameDerived.GetFrameCombineToRootFrameMarix(pinnedFrame);
					pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedToRoot) * matrix;

				}
				else
				{
					// Unpinned cascade: the selected frame takes the full move, then its whole
					// subtree follows by rate, since no stop frame is given.
					Vector3 vMovedNewLocal = Vector3.TransformNormal(vMovedNew, Matrix.Invert(selectedFrame.CombinedTransformationMatrix));
					selectedFrame.TransformMatrixPrev = Matrix.Translation(vMovedNewLocal) * selectedFrame.TransformMatrixPrev;

					affectedFrames.Clear();

					int vMovedNewDirSign = 1;

					switch (selectedAxisIndex1)
					{
						case 0:

							// This matrix is the gizmo's own field; the local matrices above
							// belong to other blocks.
							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(1, 0, 0), matrix)));
							break;

						case 1:

							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(0, 1, 0), matrix)));
							break;

						case 2:
							vMovedNewDirSign = Math.Sign(Vector3.Dot(vMovedNew, Vector3.TransformNormal(new Vector3(0, 0, 1), matrix)));

							break;
					}

					PassCascadeMoveDownward(selectedFrame, selectedAxisIndex1, vMovedNew, vMovedNewDirSign, 1, affectedFrames, null);

				}
			}
		}

		/// <summary>
		/// Walks from frame toward the root and adds each visited frame to frames, dividing
		/// multiplier by each frame's follow rate on the axis. The walk stops at a frame with a
		/// zero rate, at a cascade stop bone, or at the root. That last frame is still added, but
		/// it does not change the multiplier.
		/// </summary>
		private void PassCascadeMoveUpward(FrameDerived frame, int axisIndex, ref float multiplier, ArrayList frames)
		{
			if (frame != null)
			{
				frames.Add(frame);
				if (frame.parentFrame != null)
				{
					Vector3 vFollowMovedRate = frame.designPurposeProperties.followParentMoveRate;
					switch (axisIndex)
					{
						case 0:
							{
								if (vFollowMovedRate.X != 0 && !frame.isCascadStopBone)
								{
									multiplier = multiplier / vFollowMovedRate.X;
									PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
								}

								break;
							}

						case 1:
							{
								if (vFollowMovedRate.Y != 0 && !frame.isCascadStopBone)
								{
									multiplier = multiplier / vFollowMovedRate.Y;
									PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
								}

								break;
							}

						case 2:
							{
								if (vFollowMovedRate.Z != 0 && !frame.isCascadStopBone)
								{
									multiplier = multiplier / vFollowMovedRate.Z;
									PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
								}

								break;
							}
					}

				}

			}
		}

		/// <summary>
		/// Depth-first over direct child bone frames. Each child whose rate on the axis is
		/// non-zero, and which is not a stop bone, is translated by multiplier times the child's
		/// rate times vMoved, expressed in the child's space. The walk then recurses into that
		/// child. Children equal to stopFrame are neither moved nor entered.
		/// </summary>
		private void PassCascadeMoveDownward(FrameDerived frame, int axisIndex, Vector3 vMoved, int dirSign, float multiplier, ArrayList frames, FrameDerived stopFrame)
		{
			if (frame != null)
			{
				frames.Add(frame);

				if (frame != stopFrame)
				{
					ArrayList directChildBoneFrames = new ArrayList(FrameDerived.FindDirectChildBoneFrames(frame, true));
					foreach (FrameDerived childFrame in directChildBoneFrames)
					{
						Vector3 vFollowMovedRate = childFrame.designPurposeProperties.followParentMoveRate;
						float multiplierParent = multiplier;

						if (childFrame != stopFrame)
						{

							bool isCadActive = false;
							Vector3 vDir = Vector3.Zero;

							switch (axisIndex)
							{
								case 0:
									{
										if (vFollowMovedRate.X != 0 && !childFrame.isCascadStopBone)
										{
											// This product carries into the recursion; it is
											// restored after the child is moved, so later
											// siblings do not get it.
											multiplier *= vFollowMovedRate.X;
											vDir = new Vector3(1, 0, 0);
											isCadActive = true;
										}

										break;
									}

								case 1:
									{
										if (vFollowMovedRate.Y != 0 && !childFrame.isCascadStopBone)
										{
											multiplier *= vFollowMovedRate.Y;
											vDir = new Vector3(0, 1, 0);
											isCadActive = true;
										}

										break;
									}

								case 2:
									{
										if (vFollowMovedRate.Z != 0 && !childFrame.isCascadStopBone)
										{
											multiplier *= vFollowMovedRate.Z;
											vDir = new Vector3(0, 0, 1);
											isCadActive = true;
										}

										break;
									}
							}

							if (isCadActive)
							{
								Vector3 vTempMove = vMoved;
								if (pinnedFrame != null && FrameDerived.Contains(childFrame, pinnedFrame))
								{
									vTempMove = -vTempMove;
								}

								// The world vector is scaled and then mapped into the child's
								// local space through the inverse of its combined matrix, so every
								// descendant gets its own local offset.
								Vector3 vChildFrameMovedVector = Vector3.TransformNormal(multiplier * vTempMove, Matrix.Invert(childFrame.CombinedTransformationMatrix));

								if (!moveOnStaticAxis)
								{
									float length = vChildFrameMovedVector.Length();

									vDir = Vector3.TransformNormal(vDir, Matrix.Invert(childFrame.TransformMatrixPrev));
									vDir.Normalize();
									// dirSign keeps the move's orientation consistent across the
									// whole chain, whatever the frame's local axis orientation.
									vChildFrameMovedVector = vDir * length * dirSign;

								}

								childFrame.TransformMatrixPrev = Matrix.Translation(vChildFrameMovedVector) * childFrame.TransformMatrixPrev;

								PassCascadeMoveDownward(childFrame, axisIndex, vMoved, dirSign, multiplier, frames, stopFrame);
								multiplier = multiplierParent;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Used for curve movement: clearing selectedFrame makes the two move methods do nothing.
		/// The gizmo is placed with matrixIn as given.
		/// </summary>
		public void Update(Matrix matrixIn, bool isViewFromSetCamera)
		{
			this.isMovingAlongCurve = true;
			this.selectedFrame = null;
			base.Update(matrixIn);
		}

		public void Update(
			FrameDerived frame,
			bool isViewFromSetCamera,
			bool isMovingWholeCharacter,
			bool rigging,
			bool isCascade,
			GismoOrientStyle gismoOrientStyle)
		{
			Update(
					frame,
					isViewFromSetCamera,
					isMovingWholeCharacter,
					rigging,
					isCascade,
					gismoOrientStyle,
					null);
		}
		/// <summary>
		/// Stores the mode flags that GetWorkingMatrix reads, then places the gizmo on the frame.
		/// canUpdate stays false until a move sets it.
		/// </summary>
		public void Update(
			FrameDerived frame,
			bool isViewFromSetCamera,
			bool isMovingWholeCharacter,
			bool rigging,
			bool isCascade,
			GismoOrientStyle gismoOrientStyle,
			ReferenceMatrix refMat)
		{
			this.isMovingAlongCurve = false;

			this.isViewFromSetCamera = isViewFromSetCamera;
			this.isMovingWholeCharacter = isMovingWholeCharacter;
			this.rigging = rigging;
			this.isCascade = isCascade;
			this.gismoOrientStyle = gismoOrientStyle;

			this.canUpdate = false;

			// Going from a selection to none also clears the selection on the previously selected
			// frame's character.
			if (frame == null && selectedFrame != null)
			{
				selectedFrame.character.SelectFrame(null, null);
			}

			this.selectedFrame = frame;

			if (selectedFrame == null)
			{
				return;
			}

			Matrix matrix = this.GetWorkingMatrix();

			// refMat replaces the first three columns of rows one to three, the orientation, but
			// leaves the translation row from the working matrix.
			if (refMat != null)
			{
				matrix.M11 = refMat.matrix.M11;
				matrix.M12 = refMat.matrix.M12;
				matrix.M13 = refMat.matrix.M13;
				matrix.M14 = refMat.matrix.M14;

				matrix.M21 = refMat.matrix.M21;
				matrix.M22 = refMat.matrix.M22;
				matrix.M23 = refMat.matrix.M23;
				matrix.M24 = refMat.matrix.M24;

				matrix.M31 = refMat.matrix.M31;
				matrix.M32 = refMat.matrix.M32;
				matrix.M33 = refMat.matrix.M33;
				matrix.M34 = refMat.matrix.M34;
			}

			base.Update(matrix);
		}

		/// <summary>
		/// Builds the gizmo placement for selectedFrame from its combined matrix. The first
		/// matching mode wins: set-camera view, whole-character move, cascade, rigging, then the
		/// orientation style alone. Every result ends with unit-length axis rows.
		/// </summary>
		private Matrix GetWorkingMatrix()
		{
			Matrix matrix = this.selectedFrame.CombinedTransformationMatrix;

			if (this.isViewFromSetCamera)
			{
				Vector3 vEyeDir = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;

				vEyeDir.Normalize();

				// Places the gizmo in front of the camera, ten times the near-plane distance along
				// the view direction, and keeps the frame's rotation.
				Vector3 vPos = graphicWindow.vEyePt + graphicWindow.nearViewPlanePos * 10 * vEyeDir;

				matrix.M41 = vPos.X;
				matrix.M42 = vPos.Y;
				matrix.M43 = vPos.Z;
			}
			else if (this.selectedFrame == this.selectedFrame.character.defaultPositionFrame && this.isMovingWholeCharacter && !(this.selectedFrame.character is CameraCharacter))
			{
				if (gismoOrientStyle == GismoOrientStyle.Between)
				{
					Vector3 vFrDirMain = Vector3.TransformNormal(this.selectedFrame.character.defaultPositionFrameDirectionMain, this.selectedFrame.CombinedTransformationMatrix);
					Vector3 vFrDirSecond = Vector3.TransformNormal(this.selectedFrame.character.defaultPositionFrameDirectionSecond, this.selectedFrame.CombinedTransformationMatrix);

					Vector3 vWorldUp = new Vector3(0, 1, 0);

					// "Between" keeps only the heading: up x (dir x up) is the horizontal part of
					// the direction, and the result is the X axis, with world up as Y. A direction
					// parallel to up gives a zero cross product and falls back to identity.
					Vector3 vPreRight = Vector3.Cross(vFrDirMain, vWorldUp);

					if (vPreRight != Vector3.Zero)
					{
						Vector3 vDir = Vector3.Cross(vWorldUp, vPreRight);

						matrix.M11 = vDir.X;
						matrix.M12 = vDir.Y;
						matrix.M13 = vDir.Z;

						matrix.M21 = vWorldUp.X;
						matrix.M22 = vWorldUp.Y;
						matrix.M23 = vWorldUp.Z;

						matrix.M31 = vPreRight.X;
						matrix.M32 = vPreRight.Y;
						matrix.M33 = vPreRight.Z;

					}
					else
					{
						matrix = Matrix.Identity;
					}

				}
				else if (gismoOrientStyle == GismoOrientStyle.world)
				{
					// World style: identity rotation with the frame's position kept.
					float x = matrix.M41;
					float y = matrix.M42;
					float z = matrix.M43;

					matrix = Matrix.Identity;

					matrix.M41 = x;
					matrix.M42 = y;
					matrix.M43 = z;
				}
			}
			else if (this.isCascade)
			{
				if (this.pinnedFrame == null || !this.isFrameRootAffected)
				{
					Matrix tempFrMatrix = this.selectedFrame.CombinedTransformationMatrix;
					matrix.M11 = tempFrMatrix.M11;
					matrix.M12 = tempFrMatrix.M12;
					matrix.M13 = tempFrMatrix.M13;

					matrix.M21 = tempFrMatrix.M21;
					matrix.M22 = tempFrMatrix.M22;
					matrix.M23 = tempFrMatrix.M23;
					matrix.M31 = tempFrMatrix.M31;
					matrix.M32 = tempFrMatrix.M32;
					matrix.M33 = tempFrMatrix.M33;
				}
			}
			else if (this.rigging && !this.isFrameRootAffected && this.selectedFrame.parentFrame != null && this.selectedFrame.parentFrame.parentFrame != null)
			{
				Matrix mat1 = this.selectedFrame.parentFrame.CombinedTransformationMatrix;
				Matrix mat2 = this.selectedFrame.parentFrame.parentFrame.CombinedTransformationMatrix;

				Vector3 v11 = new Vector3(mat1.M11, mat1.M12, mat1.M13);
				Vector3 v21 = new Vector3(mat2.M11, mat2.M12, mat2.M13);

				v11.Normalize();
				v21.Normalize();

				// The parent's and grandparent's X axes are compared. If they are not parallel, X
				// is the parent's X, Z is the normal of the plane through both, and Y completes
				// the set. If they are parallel, the parent's orientation is used with the frame's
				// own position.
				if (Math.Abs(1 - Vector3.Dot(v11, v21)) > 0.000001)
				{
					Vector3 vNew11 = Vector3.Cross(v11, v21);
					Vector3 vNew21 = Vector3.Cross(vNew11, v11);

					matrix.M11 = v11.X;
					matrix.M12 = v11.Y;
					matrix.M13 = v11.Z;

					matrix.M21 = vNew21.X;
					matrix.M22 = vNew21.Y;
					matrix.M23 = vNew21.Z;

					matrix.M31 = vNew11.X;
					matrix.M32 = vNew11.Y;
					matrix.M33 = vNew11.Z;

				}
				else
				{
					float x = matrix.M41;
					float y = matrix.M42;
					float z = matrix.M43;

					matrix = mat1;

					matrix.M41 = x;
					matrix.M42 = y;
					matrix.M43 = z;
				}

				if (gismoOrientStyle == GismoOrientStyle.Between)
				{
					Vector3 vWorldUp = new Vector3(0, 1, 0);

					Vector3 vPreRight = Vector3.Cross(new Vector3(matrix.M11, matrix.M12, matrix.M13), vWorldUp);

					if (vPreRight != Vector3.Zero)
					{
						Vector3 vDir = Vector3.Cross(vWorldUp, vPreRight);

						matrix.M11 = vDir.X;
						matrix.M12 = vDir.Y;
						matrix.M13 = vDir.Z;

						matrix.M21 = vWorldUp.X;
						matrix.M22 = vWorldUp.Y;
						matrix.M23 = vWorldUp.Z;

						matrix.M31 = vPreRight.X;
						matrix.M32 = vPreRight.Y;
						matrix.M33 = vPreRight.Z;

					}
					else
					{
						Matrix tempMat = matrix;

						matrix = Matrix.Identity;

						matrix.M41 = tempMat.M41;
						matrix.M42 = tempMat.M42;
						matrix.M43 = tempMat.M43;
					}

				}
				else if (gismoOrientStyle == GismoOrientStyle.world)
				{
					Matrix tempMat = matrix;

					matrix = Matrix.Identity;

					matrix.M41 = tempMat.M41;
					matrix.M42 = tempMat.M42;
					matrix.M43 = tempMat.M43;
				}

			}
			else if (gismoOrientStyle == GismoOrientStyle.Between)
			{
				Vector3 vWorldUp = new Vector3(0, 1, 0);

				Vector3 vPreRight = Vector3.Cross(new Vector3(matrix.M11, matrix.M12, matrix.M13), vWorldUp);

				if (vPreRight != Vector3.Zero)
				{
					Vector3 vDir = Vector3.Cross(vWorldUp, vPreRight);

					matrix.M11 = vDir.X;
					matrix.M12 = vDir.Y;
					matrix.M13 = vDir.Z;

					matrix.M21 = vWorldUp.X;
					matrix.M22 = vWorldUp.Y;
					matrix.M23 = vWorldUp.Z;

					matrix.M31 = vPreRight.X;
					matrix.M32 = vPreRight.Y;
					matrix.M33 = vPreRight.Z;

				}
				else
				{
					Matrix tempMat = matrix;

					matrix = Matrix.Identity;

					matrix.M41 = tempMat.M41;
					matrix.M42 = tempMat.M42;
					matrix.M43 = tempMat.M43;
				}
			}
			else if (gismoOrientStyle == GismoOrientStyle.world)
			{
				Matrix tempMat = matrix;

				matrix = Matrix.Identity;

				matrix.M41 = tempMat.M41;
				matrix.M42 = tempMat.M42;
				matrix.M43 = tempMat.M43;
			}

			// Cross products in the branches above are not unit length. This renormalizes the
			// three axis rows and leaves the position row unchanged.
			Vector3 v1 = new Vector3(matrix.M11, matrix.M12, matrix.M13);
			Vector3 v2 = new Vector3(matrix.M21, matrix.M22, matrix.M23);
			Vector3 v3 = new Vector3(matrix.M31, matrix.M32, matrix.M33);

			v1.Normalize();
			v2.Normalize();
			v3.Normalize();

			matrix.M11 = v1.X;
			matrix.M12 = v1.Y;
			matrix.M13 = v1.Z;

			matrix.M21 = v2.X;
			matrix.M22 = v2.Y;
			matrix.M23 = v2.Z;

			matrix.M31 = v3.X;
			matrix.M32 = v3.Y;
			matrix.M33 = v3.Z;


			return matrix;
		}

		public bool DisplayOnly
		{
			set
			{
				this.displayOnly = value;
			}
		}

		/// <summary>
		/// Becoming active copies the current gizmo matrix into moveMatrix, which
		/// GetWorldSpaceMovedVector uses as fixed axes for the root-frame drag.
		/// </summary>
		public override bool IsActing
		{
			get
			{
				return base.IsActing;
			}
			set
			{
				base.IsActing = value;
				if (this.isActing)
				{
					this.moveMatrix = this.matrix;
				}
			}
		}

		/// <summary>
		/// Stores the placement, stripped to position only when isWorldDirectionOnly is set, before
		/// the base class uses it.
		/// </summary>
		public override void Update(Matrix mat)
		{
			if (this.isWorldDirectionOnly)
			{
				this.matrix = Matrix.Identity;
				this.matrix.M41 = mat.M41;
				this.matrix.M42 = mat.M42;
				this.matrix.M43 = mat.M43;
			}
			else
			{
				this.matrix = mat;
			}

			base.Update(this.matrix);
		}

		public override void Render()
		{
			base.Render();
		}
	}
}
