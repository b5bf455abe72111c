/*
 * Relaxes and unfolds a group's UV layout, where each VertexInfo's vagu/vagv pair is its UV
 * position. The three iteration routines follow one pattern. They build one FaceAnlgeRelaxer per
 * processor, with background threads for all but the first. In pelt mode they record an undo key,
 * then loop with throttled display and cancellation through iterationForm.exiting. Afterwards they
 * confine the pulling circle, compute edge distortion, abort the threads and restore the cursor.
 * The public entry points run these loops inside IterationForm dialogs, and Unfold builds a
 * starting layout by spreading outward from a view-facing face.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;
using System.IO;
using System.Threading;
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.Windows.Media;


namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
		partial class UnfoldGroup
		{
			/// <summary>
			/// Runs inside the IterationForm. paramObjects[0] must be a boxed int (the loop count)
			/// and [1] a boxed float (the weight), because the unboxing casts throw on any other
			/// type. Each iteration lengthens main-border pull strings by weight and then does one
			/// edge relax pass with a fixed weight of 0.1.
			/// </summary>
			public void PeltReleaseIteration(IterationForm iterationForm, object[] paramObjects)
			{
				faceAnlgeRelaxers = new ArrayList();
				faceAnlgeRelaxThreads = new ArrayList();
				// Relaxer 0 gets no thread because PeltRelaxEdgeInternal calls its RelaxEdge on
				// the calling thread. With numProcessors 4, three worker threads start.
				for (int i = 0; i < uvUnwrapOp.numProcessors; i++)
				{
					FaceAnlgeRelaxer faceAnlgeRelaxer = new FaceAnlgeRelaxer(this);
					faceAnlgeRelaxers.Add(faceAnlgeRelaxer);
					if (i > 0)
					{
						Thread thread2 = new Thread(new ThreadStart(faceAnlgeRelaxer.Run));
						thread2.IsBackground = true;
						thread2.Priority = ThreadPriority.Highest;
						faceAnlgeRelaxThreads.Add(thread2);
						thread2.Start();
					}
				}

				int loop = (int)paramObjects[0];
				float weight = (float)paramObjects[1];

				Cursor curCursor = uvUnwrapOp.modelDesigner.mainForm.Cursor;
				uvUnwrapOp.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				// Only vertices still contained in a component are handed to the undo key.
				ArrayList involvedVertices = new ArrayList();
				foreach (VertexInfo v in vertexInfos)
				{
					if (v.vertex != null && BaseVertex.ContainedInComponent(v.vertex))
					{
						involvedVertices.Add(v.vertex);
					}
				}

				// The key is created and confirmed before any UV moves, so it holds the starting
				// positions.
				if (uvUnwrapOp.IsInPeltMode)
				{
					uvUnwrapOp.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey("Pelt release",
						uvUnwrapOp.uvUnwrapForm.ComponentCurrent,
						involvedVertices);

					uvUnwrapOp.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}


				// The form derives the full-render interval, the minimum display time and the
				// position-text interval from the loop count.
				int renderInterval = uvUnwrapOp.uvUnwrapForm.OnStartRelaxing(loop);
				float minRelaxDisplayTimeInterval = uvUnwrapOp.uvUnwrapForm.GetMinRelaxDisplayTimeInterval(loop);
				float prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				int positionTextInterval = uvUnwrapOp.uvUnwrapForm.GetInterationPosDisplayInterval(loop);
				for (int k = 0; k < loop; k++)
				{

					iterationForm.dataInitializingProgress = (float)k / (float)loop;

					// Per-iteration reset of the flag and the accumulated pull on every vertex.
					foreach (VertexInfo v in vertexInfos)
					{
						v.generalFlag = true;
						v.vPull = Vector2.Zero;
					}

					foreach (VertexInfo v in mainBorder.vertexInfos)
					{
						// newRad is how far the current distance exceeds the string length. Only
						// positive values lengthen the string, so it never shrinks. Example:
						// distance 5, length 3, weight 0.5 gives a new length of 4.
						Vector2 vec = v.posInPullingCircle - new Vector2((float)v.vagu, (float)v.vagv);
						float newRad = vec.Length() - v.pullStringLength;
						if (newRad > 0)
						{
							v.pullStringLength += weight * newRad;
						}
					}

					// Runs exactly one pass.
					for (int i = 0; i < 1; i++)
					{
						PeltRelaxEdgeInternal(0.1f);
					}

					if (uvUnwrapOp.CanDelayDisplayVisualProgress2)
					{

						// Busy-waits until at least minRelaxDisplayTimeInterval has passed since
						// the last display, so each shown step lasts at least that long.
						while (uvUnwrapOp.CanDelayDisplayVisualProgress &&
							DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevModelTime <= minRelaxDisplayTimeInterval)
						{
						}

						prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

						// Does a full render on the first iteration, the last, and every
						// renderInterval-th one; otherwise only window positions update. Example:
						// loop 100 and renderInterval 25 render at k = 0, 25, 50, 75 and 99. A
						// renderInterval of 0 or less keeps only the first and last.
						if (k == 0 || k == loop - 1 ||
							renderInterval > 0 && (k % renderInterval) == 0)
						{
							uvUnwrapOp.uvUnwrapForm.FullRender();
						}
						else
						{
							uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
						}
					}

					// positionTextInterval must be nonzero, or this modulo throws.
					if (k % positionTextInterval == 0)
					{
						uvUnwrapOp.uvUnwrapForm.DisplayInterationPosition(k);
						iterationForm.iteratingPos = k;
					}


					// Cancellation is checked only after a full step, so a cancelled run keeps the
					// UVs from its last completed iteration.
					if (iterationForm.exiting)
					{
						break;
					}
				}

				uvUnwrapOp.uvUnwrapForm.OnEndRelaxing();
			
				// This post-processing also runs after a cancelled loop.
				ConfinePullingCircle(false);
				ComputeEdgeDistortionInfo();


				faceAnlgeRelaxers.Clear();
				foreach (Thread thread in faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				faceAnlgeRelaxThreads.Clear();

				// Closes the form and restores the cursor saved before the wait cursor was set.
				iterationForm.CloseForm();
				uvUnwrapOp.modelDesigner.mainForm.Cursor = curCursor;
			}
		
			/// <summary>
			/// Laplacian smoothing done in two phases. All targets go into vMove using the old
			/// positions, and then all are committed, so vertex order does not change the result.
			/// Interior vertices average every neighbour; border vertices average only neighbours
			/// across edges that lack a face. Example: relaxWeight 0.5, vertex at (0,0) and
			/// neighbour average (2,0) gives (1,0).
			/// </summary>
			public void RelaxCenter(int loop, float relaxWeight)
			{
				for (int it = 0; it < loop; it++)
				{
					//first compute moving destation
					foreach (VertexInfo v in vertexInfos)
					{
						v.vMove = new Vector2((float)v.vagu, (float)v.vagv);
						Vector2 vCenter = Vector2.Zero;
						int numNeighborGoodEdge = 0;
						foreach (EdgeInfo edgeInfo in v.edgeInfos)
						{
							//border vertex and no need to pull 
							//as in optimized border, so just disregard them
							if (!v.isBorderVertex ||
								edgeInfo.faceA == null || edgeInfo.faceB == null)
							{
								numNeighborGoodEdge++;
								VertexInfo vOpposite;
								if (edgeInfo.vertA != v)
								{
									vOpposite = edgeInfo.vertA;
								}
								else
								{
									vOpposite = edgeInfo.vertB;
								}

								vCenter += new Vector2((float)vOpposite.vagu, (float)vOpposite.vagv);

							}
						}

						// A vertex with no qualifying edges, or with a non-finite sum, keeps its
						// position, because vMove was preset to it.
						if (numNeighborGoodEdge > 0 && !float.IsInfinity(vCenter.X) && !float.IsNaN(vCenter.X) && !float.IsInfinity(vCenter.Y) && !float.IsNaN(vCenter.Y))
						{
							vCenter *= 1.0f / (float)numNeighborGoodEdge;
							Vector2 newPos = new Vector2((float)v.vagu, (float)v.vagv) + relaxWeight * (vCenter - new Vector2((float)v.vagu, (float)v.vagv));
							if (!float.IsInfinity(newPos.X) && !float.IsNaN(newPos.X) && !float.IsInfinity(newPos.Y) && !float.IsNaN(newPos.Y))
							{
								v.vMove = newPos;
							}
						}
					}
					// The commit happens after every target is computed, so no vertex reads a
					// neighbour's half-updated position.
					foreach (VertexInfo v in vertexInfos)
					{
						v.vagu = v.vMove.X;
						v.vagv = v.vMove.Y;
					}
				}
				
			}

			/// <summary>
			/// Returns without action when there is no form, no component or no main border.
			/// Otherwise it shows a modal IterationForm that runs PeltRelaxEdgeIteration with the
			/// given loop and weight, and blocks until the form closes.
			/// </summary>
			public void PeltRelaxEdge(int loop, float weight, bool canCreateKey)
			{
				if (uvUnwrapOp.uvUnwrapForm == null ||
					uvUnwrapOp.uvUnwrapForm.components.Count == 0 ||
					mainBorder == null)
					return;

				object[] paramObjects = new object[2];
				paramObjects[0] = loop;
				paramObjects[1] = weight;
				uvUnwrapOp.uvUnwrapForm.OnIterationFormLoad();
				IterationForm iterationForm = new IterationForm(new IterationForm.IterationFunction(PeltRelaxEdgeIteration), new IterationForm.OnFormColosed(uvUnwrapOp.uvUnwrapForm.OnIterationClosed), paramObjects, uvUnwrapOp.graphicWindow, null);

				uvUnwrapOp.graphicWindow.ShowDialog(iterationForm);
			}


			/// <summary>
			/// Like PeltReleaseIteration, but each iteration is a single edge relax using the
			/// caller's weight, with no pull-string update. Outside pelt mode, display is always
			/// the cheap window-position update.
			/// </summary>
			public void PeltRelaxEdgeIteration(IterationForm iterationForm, object[] paramObjects)
			{
				faceAnlgeRelaxers = new ArrayList();
				faceAnlgeRelaxThreads = new ArrayList();
				for (int i = 0; i < uvUnwrapOp.numProcessors; i++)
				{
					FaceAnlgeRelaxer faceAnlgeRelaxer = new FaceAnlgeRelaxer(this);
					faceAnlgeRelaxers.Add(faceAnlgeRelaxer);
					if (i > 0)
					{
						Thread thread2 = new Thread(new ThreadStart(faceAnlgeRelaxer.Run));
						thread2.IsBackground = true;
						thread2.Priority = ThreadPriority.Highest;
						faceAnlgeRelaxThreads.Add(thread2);
						thread2.Start();
					}
				}

				int loop = (int)paramObjects[0];
				float weight = (float)paramObjects[1];
				
				Cursor curCursor = uvUnwrapOp.modelDesigner.mainForm.Cursor;
				uvUnwrapOp.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				ArrayList involvedVertices = new ArrayList();
				foreach (VertexInfo v in vertexInfos)
				{
					if (v.vertex != null && BaseVertex.ContainedInComponent(v.vertex))
					{
						involvedVertices.Add(v.vertex);
					}
				}

				if (uvUnwrapOp.IsInPeltMode)
				{
					uvUnwrapOp.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey("Pelt relax edge",
						uvUnwrapOp.uvUnwrapForm.ComponentCurrent,
						involvedVertices);

					uvUnwrapOp.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}

				int renderInterval = uvUnwrapOp.uvUnwrapForm.OnStartRelaxing(loop);
				float minRelaxDisplayTimeInterval = uvUnwrapOp.uvUnwrapForm.GetMinRelaxDisplayTimeInterval(loop);
				float prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				int positionTextInterval = uvUnwrapOp.uvUnwrapForm.GetInterationPosDisplayInterval(loop);
				for (int k = 0; k < loop; k++)
				{

					iterationForm.dataInitializingProgress = (float)k / (float)loop;

					// One multithreaded pass over all vertices, with the border free to move.
					PeltRelaxEdgeInternal(weight);

		
					if (uvUnwrapOp.CanDelayDisplayVisualProgress2)
					{

						while (uvUnwrapOp.CanDelayDisplayVisualProgress &&
							(DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevModelTime) <= minRelaxDisplayTimeInterval)
						{
						}

						prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

						//display progress
						if (uvUnwrapOp.IsInPeltMode)
						{
							if (k == 0 || k == loop - 1 ||
							renderInterval > 0 && (k % renderInterval) == 0)
							{
								uvUnwrapOp.uvUnwrapForm.FullRender();
							}
							else
							{
								uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
							}
						}
						else
						{
							uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
						}
					}

					if (k % positionTextInterval == 0)
					{
						uvUnwrapOp.uvUnwrapForm.DisplayInterationPosition(k);
						iterationForm.iteratingPos = k;
					}


					if (iterationForm.exiting)
					{
						break;
					}

				}

				uvUnwrapOp.uvUnwrapForm.OnEndRelaxing();


				
				ConfinePullingCircle(false);
				ComputeEdgeDistortionInfo();


				faceAnlgeRelaxers.Clear();
				foreach (Thread thread in faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				faceAnlgeRelaxThreads.Clear();

				iterationForm.CloseForm();
				uvUnwrapOp.modelDesigner.mainForm.Cursor = curCursor;
			}

			void PeltRelaxEdgeInternal(float weight)
			{
				PeltRelaxEdgeInternal(weight, false, false);
			}

			/// <summary>
			/// Splits vertexInfos into one index range per relaxer through GetArrayHashData and
			/// hands each range its data. It then interrupts the worker threads, runs relaxer 0's
			/// share here, and spins until every relaxer reports done. SetDataEdge must finish for
			/// all relaxers before the interrupts, so workers start on the new data.
			/// </summary>
			void PeltRelaxEdgeInternal(float weight, bool respectCircleBorderPosition, bool borderVertexPositionFixed)
			{
				if (mainBorder == null)
					return;

				Vector2[] savedBorderUVs = null;
				// Snapshots every vertex by index; afterwards only border vertices are written
				// back, which pins the border while interior vertices keep their relaxed
				// positions. vertexInfos must not be reordered during the pass.
				if (borderVertexPositionFixed)
				{
					savedBorderUVs = new Vector2[vertexInfos.Count];
					for (int i = 0; i < savedBorderUVs.Length; i++)
					{
						VertexInfo vInfo = (VertexInfo)vertexInfos[i];
						savedBorderUVs[i] = new Vector2((float)vInfo.vagu, (float)vInfo.vagv);
					}
				}

				// Computed once per pass and shared by every relaxer.
				float edgeRelaxScale = ComputeEdgeRelaxScale();

				for (int i = 0; i < faceAnlgeRelaxers.Count; i++)
				{
					FaceAnlgeRelaxer faceAnlgeRelaxer = (FaceAnlgeRelaxer)faceAnlgeRelaxers[i];
					int startIndex = 0;
					int endIndex = 0;
					My3DUtil.GetArrayHashData(vertexInfos.Count, faceAnlgeRelaxers.Count, i,
						ref startIndex, ref endIndex);

					faceAnlgeRelaxer.SetDataEdge(vertexInfos, weight, startIndex, endIndex,
						respectCircleBorderPosition, edgeRelaxScale);
				}

				foreach (Thread thread in faceAnlgeRelaxThreads)
				{
					// Thread.Interrupt breaks a worker thread out of a blocked wait, sleep or join
					// state.
					thread.Interrupt();
				}
				((FaceAnlgeRelaxer)faceAnlgeRelaxers[0]).RelaxEdge();

				// Spin-waits on the done flags of all relaxers, including relaxer 0, which has
				// already finished on this thread.
				bool completed;
				do
				{
					completed = true;
					foreach (FaceAnlgeRelaxer faceAnlgeRelaxer in faceAnlgeRelaxers)
					{
						if (!faceAnlgeRelaxer.done)
						{
							completed = false;
							break;
						}
					}

				} while (!completed);

				if (borderVertexPositionFixed)
				{
					for (int i = 0; i < savedBorderUVs.Length; i++)
					{
						VertexInfo vInfo = (VertexInfo)vertexInfos[i];
						if (vInfo.isBorderVertex_General)
						{
							vInfo.vagu = savedBorderUVs[i].X;
							vInfo.vagv = savedBorderUVs[i].Y;
						}
					}
				}
			}

			/// <summary>
			/// Returns true when there is nothing to relax. Otherwise the result is
			/// PeltRelaxAngle_OK, which the iteration clears when it rolls back an overlapping
			/// step. When a form is supplied, it is repopulated and run in place; otherwise a new
			/// modal form is shown. cancelled is only ever set to true, so the caller must
			/// initialise it.
			/// </summary>
			public bool PeltRelaxAngle(int loop, float weight, bool canCreateKey, float processPos,
				ref bool cancelled, IterationForm iterationFormIn)
			{
				if (uvUnwrapOp.uvUnwrapForm == null ||
					uvUnwrapOp.uvUnwrapForm.components.Count == 0 ||
					mainBorder == null)
					return true;

				PeltRelaxAngle_OK = true;

				object[] paramObjects = new object[2];
				paramObjects[0] = loop;
				paramObjects[1] = weight;
				IterationForm iterationForm;
				if (iterationFormIn != null)
				{
					iterationForm = iterationFormIn;
					iterationForm.Polulate(new IterationForm.IterationFunction(PeltRelaxAngleIteration), new IterationForm.OnFormColosed(uvUnwrapOp.uvUnwrapForm.OnIterationClosed), paramObjects, processPos);
					iterationForm.PerformAction();
				}
				else
				{
					uvUnwrapOp.uvUnwrapForm.OnIterationFormLoad();
					iterationForm = new IterationForm(new IterationForm.IterationFunction(PeltRelaxAngleIteration), new IterationForm.OnFormColosed(uvUnwrapOp.uvUnwrapForm.OnIterationClosed), paramObjects, processPos, uvUnwrapOp.graphicWindow, null);
					uvUnwrapOp.graphicWindow.ShowDialog(iterationForm);
				}

				if (iterationForm.exiting)
				{
					cancelled = true;
				}

				return PeltRelaxAngle_OK;
			}

			/// <summary>
			/// Angle relax loop. Outside pelt mode, a step that produces overlapping vertices is
			/// undone, the run is marked failed and the loop stops.
			/// </summary>
			public void PeltRelaxAngleIteration(IterationForm iterationForm, object[] paramObjects)
			{
				faceAnlgeRelaxers = new ArrayList();
				faceAnlgeRelaxThreads = new ArrayList();
				for (int i = 0; i < uvUnwrapOp.numProcessors; i++)
				{
					FaceAnlgeRelaxer faceAnlgeRelaxer = new FaceAnlgeRelaxer(this);
					faceAnlgeRelaxers.Add(faceAnlgeRelaxer);
					if (i > 0)
					{
						Thread thread2 = new Thread(new ThreadStart(faceAnlgeRelaxer.Run));
						thread2.IsBackground = true;
						thread2.Priority = ThreadPriority.Highest;
						faceAnlgeRelaxThreads.Add(thread2);
						thread2.Start();
					}
				}

				int loop = (int)paramObjects[0];
				float weight = (float)paramObjects[1];


				Cursor curCursor = uvUnwrapOp.modelDesigner.mainForm.Cursor;
				uvUnwrapOp.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				ArrayList involvedVertices = new ArrayList();
				foreach (VertexInfo v in vertexInfos)
				{
					if (v.vertex != null && BaseVertex.ContainedInComponent(v.vertex))
					{
						involvedVertices.Add(v.vertex);
					}
				}

				if (uvUnwrapOp.IsInPeltMode)
				{
					uvUnwrapOp.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey("Pelt relax face",
						uvUnwrapOp.uvUnwrapForm.ComponentCurrent,
						involvedVertices);

					uvUnwrapOp.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}


				int renderInterval = uvUnwrapOp.uvUnwrapForm.OnStartRelaxing(loop);
				float minRelaxDisplayTimeInterval = uvUnwrapOp.uvUnwrapForm.GetMinRelaxDisplayTimeInterval(loop);
				float prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
				int positionTextInterval = uvUnwrapOp.uvUnwrapForm.GetInterationPosDisplayInterval(loop);

				// Holds the UVs from the last accepted step and starts with the initial layout, so
				// a rollback undoes only the failing iteration.
				System.Drawing.PointF[] backupUVPositions = new System.Drawing.PointF[vertexInfos.Count];
				for (int i = 0; i < vertexInfos.Count; i++)
				{
					VertexInfo vInfo = (VertexInfo)vertexInfos[i];
					backupUVPositions[i].X = (float)vInfo.vagu;
					backupUVPositions[i].Y = (float)vInfo.vagv;
				}

				for (int k = 0; k < loop; k++)
				{

					iterationForm.dataInitializingProgress = (float)k / (float)loop;


					PeltRelaxAngleInternal(weight);


					if (uvUnwrapOp.CanDelayDisplayVisualProgress2)
					{

						while (uvUnwrapOp.CanDelayDisplayVisualProgress &&
							DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - prevModelTime <= minRelaxDisplayTimeInterval)
						{
						}

						prevModelTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

						//display progress
						if (uvUnwrapOp.IsInPeltMode)
						{
							if (k == 0 || k == loop - 1 ||
							renderInterval > 0 && (k % renderInterval) == 0)
							{
								uvUnwrapOp.uvUnwrapForm.FullRender();
							}
							else
							{
								uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
							}
						}
						else
						{
							uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
						}
					}

					if (k % positionTextInterval == 0)
					{
						uvUnwrapOp.uvUnwrapForm.DisplayInterationPosition(k);
						iterationForm.iteratingPos = k;
					}


					// The overlap check runs only outside pelt mode, and it runs after that step
					// has already been displayed.
					if (!uvUnwrapOp.IsInPeltMode)
					{
						if (DetectOverlappingVertices().Count > 0)
						{
							for (int i = 0; i < vertexInfos.Count; i++)
							{
								VertexInfo vInfo = (VertexInfo)vertexInfos[i];
								vInfo.vagu = backupUVPositions[i].X;
								vInfo.vagv = backupUVPositions[i].Y;
							}

							PeltRelaxAngle_OK = false;
							break;
						}
					}

					// The current step is accepted, so it becomes the rollback point.
					for (int i = 0; i < vertexInfos.Count; i++)
					{
						VertexInfo vInfo = (VertexInfo)vertexInfos[i];
						backupUVPositions[i].X = (float)vInfo.vagu;
						backupUVPositions[i].Y = (float)vInfo.vagv;
					}



					if (iterationForm.exiting)
					{
						break;
					}

				}

				uvUnwrapOp.uvUnwrapForm.OnEndRelaxing();


				
				ConfinePullingCircle(false);
				ComputeEdgeDistortionInfo();


				faceAnlgeRelaxers.Clear();
				foreach (Thread thread in faceAnlgeRelaxThreads)
				{
					thread.Abort();
				}
				faceAnlgeRelaxThreads.Clear();

				// A standalone form belongs to the caller and is left open.
				if (!iterationForm.isStandAloneForm)
				{
					iterationForm.CloseForm();
				}

				uvUnwrapOp.modelDesigner.mainForm.Cursor = curCursor;
			}
		 
			/// <summary>
			/// Does 10 sub-steps per call. Each face pulls its three edges toward lengths
			/// proportional to its 3D edges, scaled so the target perimeter equals the current UV
			/// perimeter. Border vertices move first; interior vertices then move only if they stay
			/// inside the updated border region.
			/// </summary>
			void PeltRelaxAngleInternal(float weight)
			{
				if (mainBorder == null)
					return;

				for (int iter = 0; iter < 10; iter++)
				{
					foreach (VertexInfo v in vertexInfos)
					{
						v.vPull = Vector2.Zero;
						v.ClearMovPulls();
					}


					UpdateEdgeUVInfo();
					// This path runs sequentially; with zero faces its loop does nothing.
					if (LanlaNor.AbstractGraphicWindow.MultiThreadingDisabled || faceInfos.Count < 1)
					{
						for (int i = 0; i < faceInfos.Count; i++)
						{
							FaceInfo f = (FaceInfo)faceInfos[i];
							// Skips faces that have a zero 3D edge length or a zero UV direction.
							if (f.edgeInfos[0].length == 0 ||
								f.edgeInfos[1].length == 0 ||
								f.edgeInfos[2].length == 0 ||
								f.edgeInfos[0].uvLineDir == Vector2.Zero ||
								f.edgeInfos[1].uvLineDir == Vector2.Zero ||
								f.edgeInfos[2].uvLineDir == Vector2.Zero)
								continue;

							// pullingScale cancels between this line and the target below, so the
							// target is sumUV / sum3D times the edge's 3D length. Example: 3D
							// lengths 1, 1, 2 and UV lengths 2, 2, 2 give scale 1.5 and targets
							// 1.5, 1.5, 3.
							float scale = (f.edgeInfos[0].lengthUV + f.edgeInfos[1].lengthUV + f.edgeInfos[2].lengthUV) /
								(pullingScale * (f.edgeInfos[0].length + f.edgeInfos[1].length + f.edgeInfos[2].length));
							// Guards against a near-zero 3D perimeter, which makes scale infinite
							// or huge.
							if (float.IsInfinity(scale) || float.IsNaN(scale) || scale >= 1e9f)
								continue;

							for (int k = 0; k < 3; k++)
							{
								EdgeInfo edgeInfo = f.edgeInfos[k];
								float targetLengthUV = scale * pullingScale * edgeInfo.length;
								float defLength = edgeInfo.lengthUV - targetLengthUV;
								// Each endpoint receives half the length error along uvLineDir, in
								// opposite directions. In the example, the 2-long UV edge with
								// target 3 has defLength -1, so each end gets 0.5 times the
								// weight.
								Vector2 dir = 0.5f * defLength * edgeInfo.uvLineDir;
								VertexInfo vA = edgeInfo.vertA;
								VertexInfo vB = edgeInfo.vertB;

								vA.AddPull(weight * dir);
								vB.AddPull(-weight * dir);

								vA.AddMovPull(weight * dir);
								vB.AddMovPull(-weight * dir);

								f.edgeInfos[k].pullA = weight * dir;
								f.edgeInfos[k].pullB = -weight * dir;
							}
						}
					}
					else
					{
						// Partitioner.Create splits the face index range into chunks that run in
						// parallel.
						System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, faceInfos.Count), (range, loopState) =>
						{

							for (int i = range.Item1; i < range.Item2; i++)
							{
								FaceInfo f = (FaceInfo)faceInfos[i];
								if (f.edgeInfos[0].length == 0 ||
									f.edgeInfos[1].length == 0 ||
									f.edgeInfos[2].length == 0 ||
									f.edgeInfos[0].uvLineDir == Vector2.Zero ||
									f.edgeInfos[1].uvLineDir == Vector2.Zero ||
									f.edgeInfos[2].uvLineDir == Vector2.Zero)
									continue;

								float scale = (f.edgeInfos[0].lengthUV + f.edgeInfos[1].lengthUV + f.edgeInfos[2].lengthUV) /
									(pullingScale * (f.edgeInfos[0].length + f.edgeInfos[1].length + f.edgeInfos[2].length));
								if (float.IsInfinity(scale) || float.IsNaN(scale) || scale >= 1e9f)
									continue;

								for (int k = 0; k < 3; k++)
								{
									EdgeInfo edgeInfo = f.edgeInfos[k];
									float targetLengthUV = scale * pullingScale * edgeInfo.length;
									float defLength = edgeInfo.lengthUV - targetLengthUV;
									Vector2 dir = 0.5f * defLength * edgeInfo.uvLineDir;
									VertexInfo vA = edgeInfo.vertA;
									VertexInfo vB = edgeInfo.vertB;


									// Vertices and edges are shared by neighbouring faces in
									// different chunks, so accumulation is serialised on this
									// instance.
									lock (this)
									{
										vA.AddPull(weight * dir);
										vB.AddPull(-weight * dir);

										vA.AddMovPull(weight * dir);
										vB.AddMovPull(-weight * dir);

										f.edgeInfos[k].pullA = weight * dir;
										f.edgeInfos[k].pullB = -weight * dir;
									}
								}
							}
						});
					}

					// Moves the unlocked border vertices by their accumulated pull. uSave/vSave
					// keep the old positions for a rollback; non-finite results are dropped.
					foreach (VertexInfo v in mainBorder.vertexInfos)
					{
						v.uSave = v.vagu;
						v.vSave = v.vagv;
						if (v.uvVertex == null || !v.uvVertex.locked)
						{
							Vector2 vPull = v.GetMovPull();
							Vector2 vNew = new Vector2((float)v.vagu, (float)v.vagv) + vPull;


							if (!float.IsInfinity(vNew.X) && !float.IsInfinity(vNew.Y)
								&& !float.IsNaN(vNew.X) && !float.IsNaN(vNew.Y))
							{
								v.vagu = vNew.X;
								v.vagv = vNew.Y;
							}
							else
							{
								if (AbstractGraphicWindow.DebugingStatic)
								{
									MessageBox.Show("uv value invalid in pelt edge relax.");
								}
							}
						}
					}

					// Rebuilds the region from the moved border. If any unlocked interior vertex
					// now falls outside it, the whole border move is reverted and the region is
					// rebuilt.
					UpdateBorderRegion();

					bool saveResult = true;
					foreach (VertexInfo v in vertexInfos)
					{
						if (!v.isBorderVertex)
						{
							if (v.uvVertex == null || !v.uvVertex.locked)
							{
								if (!IsInsideBorderRegion((float)v.vagu, (float)v.vagv))
								{
									saveResult = false;
								}
							}
						}
					}

					if (!saveResult)
					{
						foreach (VertexInfo v in mainBorder.vertexInfos)
						{
							v.vagu = v.uSave;
							v.vagv = v.vSave;
						}
						UpdateBorderRegion();
					}

					// Moves each unlocked interior vertex by its pull only when the new position
					// is finite and inside the border region; otherwise it stays where it is.
					foreach (VertexInfo v in vertexInfos)
					{
						if (v.uvVertex == null || !v.uvVertex.locked)
						{
							if (!v.isBorderVertex)
							{
								Vector2 vPull = v.GetMovPull();
								Vector2 vOld = new Vector2((float)v.vagu, (float)v.vagv);
								Vector2 vNew = vOld + vPull;
								if (!float.IsInfinity(vNew.X) && !float.IsInfinity(vNew.Y)
								&& !float.IsNaN(vNew.X) && !float.IsNaN(vNew.Y))
								{
									bool canSave = true;
									if (!IsInsideBorderRegion(vNew.X, vNew.Y))
									{
										canSave = false;
									}

									if (canSave)
									{
										v.vagu = vNew.X;
										v.vagv = vNew.Y;
									}
								}
								else
								{
									if (AbstractGraphicWindow.DebugingStatic)
									{
										MessageBox.Show("uv value invalid in pelt angle relax.");
									}
								}
							}
						}
					}

					// The region is rebuilt in every sub-step, so it is released here each time.
					DisposeBorderRegion();
				}
			}

			/// <summary>
			/// Returns the neighbours of the input vertices across edges that have a faceEdge.edge
			/// and whose generalFlag is set, with duplicates removed in first-seen order.
			/// generalFlag1 marks candidates; the first copy clears the mark so later copies are
			/// skipped, and every flag ends up false.
			/// </summary>
			ArrayList CollectPeltPullAdjVertexInfos(ArrayList vertexInfosIn)
			{
				ArrayList adjVertexInfos = new ArrayList();
				foreach (VertexInfo v in vertexInfosIn)
				{
					foreach (EdgeInfo edgeInfo in v.edgeInfos)
					{
						if (edgeInfo.faceEdge.edge != null)
						{
							
							VertexInfo vAdj;
							if (edgeInfo.vertA != v)
							{
								vAdj = edgeInfo.vertA;
							}
							else
							{
								vAdj = edgeInfo.vertB;
							}
							if (vAdj.generalFlag)
							{
								adjVertexInfos.Add(vAdj);
							}
						}
					}
				}

				foreach (VertexInfo v in adjVertexInfos)
				{
					v.generalFlag1 = true;
				}
				ArrayList adjVertexInfos2 = new ArrayList();
				foreach (VertexInfo v in adjVertexInfos)
				{
					if (v.generalFlag1)
					{
						v.generalFlag1 = false;
						adjVertexInfos2.Add(v);
					}
				}
				return adjVertexInfos2;
			}

			/// <summary>
			/// Face targets are computed first, because each edge reads the target of its own slot
			/// in its faces. Example: face targets 0.4 and 0.6 on a shared edge give 0.5. An edge
			/// with a single face copies that face's value, and every edge needs at least one face.
			/// </summary>
			void ComputeEdgeTargetUVLength()
			{
				foreach (FaceInfo v in faceInfos)
				{
					v.ComputeTargetUVLength();
				}

				foreach (EdgeInfo edgeInfo in edgeInfos)
				{

					VertexInfo v1 = edgeInfo.vertA;
					VertexInfo v2 = edgeInfo.vertB;

					float edgeLength = (new Vector2((float)v2.vagu, (float)v2.vagv) - new Vector2((float)v1.vagu, (float)v1.vagv)).Length();
					if (edgeInfo.faceA != null && edgeInfo.faceB != null)
					{
						edgeInfo.targetUVLength = 0.5f * (edgeInfo.faceA.targetUVLength[edgeInfo.indexInFaceA] + edgeInfo.faceB.targetUVLength[edgeInfo.indexInFaceB]);
					}
					else if (edgeInfo.faceA != null)
					{
						edgeInfo.targetUVLength = edgeInfo.faceA.targetUVLength[edgeInfo.indexInFaceA];
					}
					else
					{
						edgeInfo.targetUVLength = edgeInfo.faceB.targetUVLength[edgeInfo.indexInFaceB];
					}
				}
			}

			/// <summary>
			/// Picks the valid face whose world-space normal is most closely aligned with the view
			/// direction, in either sign, and unfolds breadth-first from it. Each stage's faces
			/// come from Unfold(f) with duplicates removed. Each vertex UV then becomes the average
			/// of the UVs collected in arUVs.
			/// </summary>
			void Unfold()
			{
				// Sets the general flags on every vertex and face before the sweep.
				foreach (VertexInfo v in vertexInfos)
				{
					v.generalFlag = true;
				}
				foreach (FaceInfo f in faceInfos)
				{
					f.generalFalg = true;
				}

				

				// Computes the view direction from the eye to its look-at point. Each face normal
				// is carried into world space by the component frame's combined matrix before the
				// dot product.
				Vector3 vEye = uvUnwrapOp.graphicWindow.selectedPresentTarget.vEyeLookAtPt -
						uvUnwrapOp.graphicWindow.selectedPresentTarget.vEyePt;
				float minDirValue = float.MaxValue;
				float maxDirValue = float.MinValue;
				FaceInfo faceMaxPositive = null;
				FaceInfo faceMinNegative = null;
				foreach (FaceInfo f in faceInfos)
				{
					if (!f.face.isInvalidFace)
					{
						float fDotEyeDir = Vector3.Dot(vEye, Vector3.TransformNormal(f.face.normal, component.frame.CombinedTransformationMatrix));
						if (fDotEyeDir < 0)
						{
							if (fDotEyeDir < minDirValue)
							{
								faceMinNegative = f;
								minDirValue = fDotEyeDir;
							}
						}
						else
						{
							if (fDotEyeDir > maxDirValue)
							{
								faceMaxPositive = f;
								maxDirValue = fDotEyeDir;
							
							}
						}
					}
				}

				FaceInfo faceMain = null;
				if (faceMinNegative != null && faceMaxPositive != null)
				{
					// Chooses by magnitude; a tie goes to the positive face. Example: min -0.9 and
					// max 0.5 selects the negative face.
					if (Math.Abs(minDirValue) > maxDirValue)
					{
						faceMain = faceMinNegative;
					}
					else
					{
						faceMain = faceMaxPositive;
					}
				}
				else if (faceMinNegative != null)
				{
					faceMain = faceMinNegative;
				}
				else if (faceMaxPositive != null)
				{
					faceMain = faceMaxPositive;
				}

				if (faceMain != null)
				{
					unfolded = true;
					ArrayList thisStageFaces = new ArrayList();
					thisStageFaces.Add(faceMain);
					// Stops when a stage yields no further faces. generalFalg1 removes duplicates
					// within a stage the same way as in CollectPeltPullAdjVertexInfos.
					while (thisStageFaces.Count > 0)
					{
						ArrayList nextStageFaces = new ArrayList();
						foreach (FaceInfo f in thisStageFaces)
						{
							foreach (object obj in Unfold(f))
							{
								nextStageFaces.Add(obj);
							}
						}
						thisStageFaces.Clear();

						foreach (FaceInfo f in nextStageFaces)
						{
							f.generalFalg1 = true;
						}

						foreach (FaceInfo f in nextStageFaces)
						{
							if (f.generalFalg1)
							{
								thisStageFaces.Add(f);
								f.generalFalg1 = false;
							}
						}
					}

					//compute average uv
					foreach (VertexInfo v in vertexInfos)
					{
						Vector2 vUVAverage = Vector2.Zero;
						foreach (Vector2 vUV in v.arUVs)
						{
							vUVAverage += vUV;
						}
						// An empty arUVs gives 1/0 times zero, which is NaN, so the vertex is
						// skipped by the check below and keeps its UV.
						vUVAverage *= 1.0f / v.arUVs.Count;

						if (float.IsInfinity(vUVAverage.X) || float.IsNaN(vUVAverage.X) ||
							float.IsInfinity(vUVAverage.Y) || float.IsNaN(vUVAverage.Y))
							continue;

						v.vagu = vUVAverage.X;
						v.vagv = vUVAverage.Y;
					}


				}
			}
			
		}
    }
}
