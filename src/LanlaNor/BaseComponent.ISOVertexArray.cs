/*
 * Restores per-vertex custom normals recorded before a mesh operation, mirrors normals across the
 * component's symmetry axis, and maintains the array of isolated vertices.
 * ApplyVertexSmoothGroupInfoRecord reads each vertex's recorded smooth-group normals. In
 * sharp/soft edge rendering it builds the flat normals list; otherwise it writes them back into
 * ar_VertexSmoothGroupInfos. ApplySymmetryNormal then works on whichever of those two stores the
 * mode uses. A static pool of MeshUpdateLoader objects, threads and ManualResetEvents is built by
 * BuildMeshUpdateThreadLoaders, driven by ExecuteMeshUpdateLoader and torn down by OnAppClosed.
 * The isolated-vertex array grows with spare capacity tracked by lastISOVertexIndex, leaves null
 * holes on removal, and is compacted and reindexed by TidyUpISOVertexArray.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using System.Threading;

using Matrix = SlimDX.Matrix;
using Point = System.Drawing.Point;
using Material = SlimDX.Direct3D9.Material;
using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;
using Vector4 = SlimDX.Vector4;
using Vector3 = SlimDX.Vector3;
using Vector2 = SlimDX.Vector2;
using Plane = SlimDX.Plane;
using D3DColor = System.Drawing.Color;
using ListViewItem = System.Windows.Forms.ListViewItem;

namespace LanlaNor
{
	public partial class BaseComponent
	{
		/// <summary>
		/// Returns true when at least one vertex had its recorded normals re-applied. Each vertex
		/// falls into one of three cases. It is rotated when its normal was changed but its smooth
		/// groups were not, it is restored when nothing changed or transformed normals exist, and
		/// otherwise it loses its customized flag. The mesh container is refreshed at the end even
		/// if an exception was caught.
		/// </summary>
		public bool ApplyVertexSmoothGroupInfoRecord()
		{
			// Nothing was recorded before the operation, so there is nothing to re-apply, and the
			// mesh container refresh below is skipped too.
			if (!normalsModifiedBeforeOperation)
				return false;

			// Set by either the rotate or the restore case. It decides whether the rebuilt normals
			// are kept or normals is cleared.
			bool normalChanged = false;
			try
			{
				// In sharp/soft edge mode the result is a flat list with numSmoothGroups entries
				// per non-null vertex, in vertex order. The other branch writes straight into
				// ar_VertexSmoothGroupInfos.
				if (RenderInSharpOrSoftEdges)
				{
					// Becomes the new normals list only if some vertex had its normals changed;
					// otherwise it is discarded.
					ArrayList workingList = new ArrayList();

					// Marker appended for vertices whose custom normal is dropped;
					// ApplySymmetryNormal skips any entry with X not below 100, so these entries
					// are never mirrored.
					Vector3 unsetNormal = new Vector3(101, 101, 101);

					foreach (BaseVertex v in ar_Vertexs)
					{
						if (v != null)
						{
							// Rotate case: the option is on, the vertex has a record and a custom
							// normal, its normal changed but its smooth groups did not, there are
							// no precomputed transformed normals, and the group count still
							// matches the live info.
							if (AllowCustomNormalTransformOnSoftArea && v.vertexSmoothGroupInfoRecord != null && v.normalCustomized &&
							        !v.vertexSmoothGroupInfoRecord.smoothGroupModified && v.vertexSmoothGroupInfoRecord.normalChanged &&
							        (v.vertexSmoothGroupInfoRecord.transformedNormals == null && v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups ==
							             ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups))
							{
								normalChanged = true;
							    // Group index i maps to smoothGroup0 when i is 0 and to
							    // smoothGroupsExtended[i - 1] otherwise, so three groups read
							    // smoothGroup0, extended[0] and extended[1].
							    for (int i = 0; i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
							         i++)
							    {
							        Vector3 vectorOut;
							        if (i == 0)
							        {
							            Vector3 sourceVector = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroup0.normal2;
							            Vector3 destVector = ar_VertexSmoothGroupInfos[v.vertexIndexInArray]
							                .smoothGroup0.normal;
							            Vector3 currentNormal = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroup0.normal;
							            // sourceVector is the recorded normal2 and destVector the
							            // live group normal after the operation; the rotation
							            // between them is applied to the recorded custom normal.
							            float angleBetweenVectors =
							                My3DUtil.GetAngleBetweenTwoVectors(sourceVector, destVector);
							            // Beyond the snap angle, the custom normal is rotated
							            // about source × dest by that angle. Within it, the normal
							            // is kept, or reversed when source and dest point into
							            // opposite half-spaces (negative dot product).
							            if (angleBetweenVectors > My3DUtil.snapRangeAngleRadian)
							            {
							                Vector3 axisOfRotation =
							                    My3DUtil.NormalizeVector3(Vector3.Cross(sourceVector, destVector));
							                // Rodrigues' rotation: v + (1 − cos θ)·k×(k×v) + sin
							                // θ·k×v, with unit axis k, so the custom normal turns
							                // exactly as the recorded reference normal did; the
							                // result is normalized again.
							                Vector3 vectorOutTemp = My3DUtil.NormalizeVector3(currentNormal +
							                    (float) (1.0f - Math.Cos(angleBetweenVectors)
							                    ) * Vector3.Cross(axisOfRotation,
							                    Vector3.Cross(axisOfRotation, currentNormal)) + (float) Math.Sin(
							                    angleBetweenVectors) *
							                    Vector3.Cross(axisOfRotation, currentNormal));
							                vectorOut = vectorOutTemp;
							            }
							            else if ((float) Vector3.Dot(sourceVector, destVector) < 0)
							            {
							                vectorOut = -currentNormal;
							            }
							            else
							            {
							                vectorOut = currentNormal;
							            }

							            // Appended in group order, keeping this vertex's entries
							            // contiguous in the flat list.
							            workingList.Add(vectorOut);
							        }
							        else
							        {
							            Vector3 sourceVector = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroupsExtended[i - 1].normal2;
							            Vector3 destVector = ar_VertexSmoothGroupInfos[v.vertexIndexInArray]
							                .smoothGroupsExtended[i - 1].normal;
							            Vector3 currentNormal = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroupsExtended[i - 1].normal;
							            float angleBetweenVectors =
							                My3DUtil.GetAngleBetweenTwoVectors(sourceVector, destVector);
							            if (angleBetweenVectors > My3DUtil.snapRangeAngleRadian)
							            {
							                Vector3 axisOfRotation =
							                    My3DUtil.NormalizeVector3(Vector3.Cross(sourceVector, destVector));
							                Vector3 vectorOutTemp = My3DUtil.NormalizeVector3(currentNormal +
							                    (float) (1.0f - Math.Cos(angleBetweenVectors)
							                    ) * Vector3.Cross(axisOfRotation,
							                    Vector3.Cross(axisOfRotation, currentNormal)) + (float) Math.Sin(
							                    angleBetweenVectors) *
							                    Vector3.Cross(axisOfRotation, currentNormal));
							                vectorOut = vectorOutTemp;
							            }
							            else if ((float) Vector3.Dot(sourceVector, destVector) < 0)
							            {
							                vectorOut = -currentNormal;
							            }
							            else
							            {
							                vectorOut = currentNormal;
							            }

							            workingList.Add(vectorOut);
							        }
							    }
							}
							else
							{
							    // Restore case: the vertex has a record and a custom normal, group
							    // counts match, and either nothing about it changed or transformed
							    // normals were precomputed.
							    if (v.vertexSmoothGroupInfoRecord != null && v.normalCustomized
							        && (!v.vertexSmoothGroupInfoRecord.smoothGroupModified &&
							            !v.vertexSmoothGroupInfoRecord.normalChanged ||
							            v.vertexSmoothGroupInfoRecord.transformedNormals != null)
							        && v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups ==
							        ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups)
							    {
							        normalChanged = true;

							        // Precomputed transformed normals win over the recorded ones;
							        // they are indexed directly by group index, 0 to
							        // numSmoothGroups − 1.
							        if (v.vertexSmoothGroupInfoRecord.transformedNormals != null)
							        {
							            for (int i = 0;
							                 i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
							                 i++)
							            {
							                workingList
							                    .Add(v.vertexSmoothGroupInfoRecord.transformedNormals[i]);
							            }
							        }
							        else
							        {
							            for (int i = 0;
							                 i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
							                 i++)
							            {
							                if (i == 0)
							                {
							                    workingList.Add(v.vertexSmoothGroupInfoRecord
							                        .vertexSmoothGroupInfo
							                        .smoothGroup0.normal);
							                }
							                else
							                {
							                    workingList.Add(v.vertexSmoothGroupInfoRecord
							                        .vertexSmoothGroupInfo
							                        .smoothGroupsExtended[i - 1].normal);
							                }
							            }
							        }
							    }
							    else
							    {
							        // Fallback case, including every vertex whose record is null.
							        // The custom flag is cleared and one marker per group is
							        // appended, so later vertices keep their offsets in the flat
							        // list.
							        v.normalCustomized = false;
							        for (int i = 0; i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
							        {
							            workingList.Add(unsetNormal);
							        }
							    }
							}
						}
					}

					// Even when no vertex matched, the list was filled with markers; it is
					// discarded and normals set to null instead.
					if (normalChanged)
					{
						normals = workingList;
						normalsModified = true;
					}
					else
					{
						normals = null;
						normalsModified = false;
					}
				}
				else
				{
					// Same three cases as above, but results are written into
					// ar_VertexSmoothGroupInfos in place rather than collected into a list.
					foreach (BaseVertex v in ar_Vertexs)
					{
						if (v != null)
						{
							// Identical conditions to the rotate case in the sharp/soft branch.
							if (AllowCustomNormalTransformOnSoftArea && v.vertexSmoothGroupInfoRecord != null && v.normalCustomized &&
							    (!v.vertexSmoothGroupInfoRecord.smoothGroupModified && v.vertexSmoothGroupInfoRecord.normalChanged &&
							     (v.vertexSmoothGroupInfoRecord.transformedNormals == null && v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups ==
							          ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups)))
							{
								normalChanged = true;
								for (int i = 0; i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
							    {
							        Vector3 vectorOut;
							        if (i == 0)
							        {
							            Vector3 sourceVector = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroup0.normal2;
							            Vector3 destVector = ar_VertexSmoothGroupInfos[v.vertexIndexInArray]
							                .smoothGroup0.normal;
							            Vector3 currentNormal = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroup0.normal;
							            float angleBetweenVectors =
							                My3DUtil.GetAngleBetweenTwoVectors(sourceVector, destVector);
							            if (angleBetweenVectors > My3DUtil.snapRangeAngleRadian)
							            {
							                Vector3 axisOfRotation =
							                    My3DUtil.NormalizeVector3(Vector3.Cross(sourceVector, destVector));
							                Vector3 vectorOutTemp = My3DUtil.NormalizeVector3(currentNormal +
							                    (float) (1.0f - Math.Cos(angleBetweenVectors)
							                    ) * Vector3.Cross(axisOfRotation,
							                    Vector3.Cross(axisOfRotation, currentNormal)) + (float) Math.Sin(
							                    angleBetweenVectors) *
							                    Vector3.Cross(axisOfRotation, currentNormal));
							                vectorOut = vectorOutTemp;
							            }
							            else if ((float) Vector3.Dot(sourceVector, destVector) < 0)
							            {
							                vectorOut = -currentNormal;
							            }
							            else
							            {
							                vectorOut = currentNormal;
							            }

							            // Overwrites the live group normal, so the rotation reads
							            // destVector before this write for the same group.
							            ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal = vectorOut;
							        }
							        else
							        {
							            Vector3 sourceVector = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroupsExtended[i - 1].normal2;
							            Vector3 destVector = ar_VertexSmoothGroupInfos[v.vertexIndexInArray]
							                .smoothGroupsExtended[i - 1].normal;
							            Vector3 currentNormal = v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                .smoothGroupsExtended[i - 1].normal;
							            float angleBetweenVectors =
							                My3DUtil.GetAngleBetweenTwoVectors(sourceVector, destVector);
							            if (angleBetweenVectors > My3DUtil.snapRangeAngleRadian)
							            {
							                Vector3 axisOfRotation =
							                    My3DUtil.NormalizeVector3(Vector3.Cross(sourceVector, destVector));
							                Vector3 vectorOutTemp = My3DUtil.NormalizeVector3(currentNormal +
							                    (float) (1.0f - Math.Cos(angleBetweenVectors)
							                    ) * Vector3.Cross(axisOfRotation,
							                    Vector3.Cross(axisOfRotation, currentNormal)) + (float) Math.Sin(
							                    angleBetweenVectors) *
							                    Vector3.Cross(axisOfRotation, currentNormal));
							                vectorOut = vectorOutTemp;
							            }
							            else if ((float) Vector3.Dot(sourceVector, destVector) < 0)
							            {
							                vectorOut = -currentNormal;
							            }
							            else
							            {
							                vectorOut = currentNormal;
							            }

							            // Extended groups are stored at i − 1 because group 0
							            // lives in smoothGroup0.
							            ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1]
							                .normal = vectorOut;
							        }
							    }
							}
							else
							{
							    // Identical conditions to the restore case in the sharp/soft
							    // branch.
							    if (v.vertexSmoothGroupInfoRecord != null && v.normalCustomized
							        && (!v.vertexSmoothGroupInfoRecord.smoothGroupModified &&
							            !v.vertexSmoothGroupInfoRecord.normalChanged ||
							            v.vertexSmoothGroupInfoRecord.transformedNormals != null)
							        && v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups ==
							        ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups)
							    {
							        normalChanged = true;

							        if (v.vertexSmoothGroupInfoRecord.transformedNormals != null)
							        {
							            for (int i = 0;
							                 i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
							                 i++)
							            {
							                if (i == 0)
							                {
							                    // transformedNormals index 0 goes to smoothGroup0
							                    // and index i to smoothGroupsExtended[i − 1].
							                    ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal =
							                        v.vertexSmoothGroupInfoRecord.transformedNormals[i];
							                }
							                else
							                {
							                    ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1]
							                        .normal =
							                        v.vertexSmoothGroupInfoRecord.transformedNormals[i];
							                }
							            }
							        }
							        else
							        {
							            for (int i = 0;
							                 i < ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
							                 i++)
							            {
							                if (i == 0)
							                {
							                    ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal =
							                        v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                            .smoothGroup0.normal;
							                }
							                else
							                {
							                    ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1]
							                        .normal =
							                        v.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo
							                            .smoothGroupsExtended[i - 1].normal;
							                }
							            }
							        }
							    }
							    else
							    {
							        // Fallback here only clears the flag; the live normal in
							        // ar_VertexSmoothGroupInfos is left as the operation produced
							        // it.
							        v.normalCustomized = false;
							    }
						   }
						}
					}

					// The normals list is not touched in this mode; only the flag is raised and
					// the render mesh updated.
					if (normalChanged)
					{
						normalsModified = true;
						// Render mesh normals are pushed only for a component that is neither a
						// subdivision parent nor a subdivision child. A failure here is swallowed
						// so the flag stays set.
						if (subdivisionParentComponent == null && subdivisionComponent == null)
						{
							try
							{
								UpdateRenderMeshNormals();
							}
							catch(Exception ee)
							{
								if (AbstractGraphicWindow.DebugingStatic)
									MessageBox.Show(ee.ToString());
							}
						}
					}
					else
					{
						normals = null;
						normalsModified = false;
					}
				}
			}
			catch (Exception e)
			{
				// Any failure during re-application drops all custom normals rather than leaving a
				// partly built list.
				normalsModified = false;
				normals = null;

				if (AbstractGraphicWindow.DebugingStatic)
					MessageBox.Show(e.ToString());
			}

			// Runs whether or not an exception was caught above, again only for components outside
			// a subdivision pair. It refreshes the frame's mesh container.
			if (subdivisionParentComponent == null && subdivisionComponent == null)
			{
				if (frame != null)
				{
					MeshContainerDerived meshContainer =
						(MeshContainerDerived)(frame.MeshContainer);

					if (meshContainer != null)
					{
						try
						{
							meshContainer.UpdateOnDesignMode(frame, false);
						}
						catch(Exception e)
						{
							if (AbstractGraphicWindow.DebugingStatic)
								MessageBox.Show(e.ToString());
						}
					}
				}
			}

			// False both when no vertex qualified and when an exception reset the state.
			return normalChanged;
		}

		/// <summary>
		/// After this, every vertex has a null record, so a later ApplyVertexSmoothGroupInfoRecord
		/// takes the fallback case for all of them and clears each custom flag.
		/// </summary>
		public void ClearVertexSmoothGroupInfoRecord()
		{

			foreach (BaseVertex v in ar_Vertexs)
			{
				if (v != null)
				{
					v.vertexSmoothGroupInfoRecord = null;					
				}
			}
		}

		/// <summary>
		/// Mirrors normals from the side given by normalsModifiedOnPositiveSide onto partner
		/// vertices, and flattens centre-vertex normals onto the symmetry plane. Uses the flat
		/// normals list in sharp/soft edge mode and the smooth group infos otherwise. On exception,
		/// normals are cleared.
		/// </summary>
		public void ApplySymmetryNormal()
		{
			// Subdivision children are skipped; only a component with no subdivision parent
			// mirrors its normals.
			if (subdivisionParentComponent != null)
				return;

			try
			{
				// symmetryAxis 0, 1 and 2 select X, Y and Z in the switches below; −1 or lower
				// disables mirroring.
				if (symmetryAxis > -1)
				{
					if (RenderInSharpOrSoftEdges)
					{
						// No flat list means ApplyVertexSmoothGroupInfoRecord found nothing to
						// keep, so there is nothing to mirror in this mode.
						if (normals != null)
						{
							// Start offset of each vertex's entries in the flat list. It is a
							// running sum of numSmoothGroups, so counts 2, 1, 3 give offsets 0, 2,
							// 3.
							ArrayList vertexArrayIndexOfSmoothGroups = new ArrayList();

							int curSmoothGroupIndex = 0;

							for (int i = 0;
							     i < ar_Vertexs.Length;
							     i++)
							{
								vertexArrayIndexOfSmoothGroups.Add(curSmoothGroupIndex);
								curSmoothGroupIndex += ar_VertexSmoothGroupInfos[i].numSmoothGroups;
							}

							curSmoothGroupIndex = 0;

							for (int i = 0; i < ar_Vertexs.Length; i++)
							{
								if (ar_VertexSymmetryInfos[i].symmetryNone == false)
								{
									// Centre vertices lie on the symmetry plane. Their normal's
									// component along the axis is zeroed and the rest
									// renormalized, so the normal lies in the plane.
									if (ar_VertexSymmetryInfos[i].symmetryCenter == true)
									{
										for (int j = 0;
										     j < ar_VertexSmoothGroupInfos[i].numSmoothGroups;
										     j++)
										{
											Vector3 normalInset =
												(Vector3)(normals[(int)vertexArrayIndexOfSmoothGroups[i] + j]);

											// Skips marker entries (X of 101) written for vertices
											// whose custom normal was dropped.
											if (normalInset.X < 100)
											{
												switch (symmetryAxis)
												{
													case 0:
														normalInset.X = 0;
														break;
													case 1:
														normalInset.Y = 0;
														break;
													case 2:
														normalInset.Z = 0;
														break;
												}

												// If the result equals Vector3.Zero, the stored
												// normal is left as it was. This can happen when the
												// normal pointed straight along the axis before its
												// component was zeroed.
												normalInset =
													My3DUtil.NormalizeVector3(normalInset);

												if (normalInset != Vector3.Zero)
												{
													normals[(int)vertexArrayIndexOfSmoothGroups[i] + j] =
														normalInset;
												}
											}
										}
									}
									else
									{
										// Index of the mirrored partner vertex. Out-of-range
										// values, including −1, skip mirroring for this vertex.
										int symmetricVertIndex = ar_VertexSymmetryInfos[i].symmetryVertexIndex;

										if (symmetricVertIndex > -1 &&
										    symmetricVertIndex < ar_Vertexs.Length)
										{
											// Only vertices on the edited side act as sources.
											// With normalsModifiedOnPositiveSide true,
											// positive-side vertices write onto their
											// negative-side partners, and never the reverse.
											if ((ar_VertexSymmetryInfos[i].symmetryPositive &&
											     normalsModifiedOnPositiveSide) ||
											    (!ar_VertexSymmetryInfos[i].symmetryPositive &&
											     !normalsModifiedOnPositiveSide))
											{
												// The partner also inherits whether its normal
												// counts as customized, so later passes treat both
												// sides alike.
												ar_Vertexs[symmetricVertIndex].normalCustomized =
													ar_Vertexs[i].normalCustomized;

												// The loop runs over the groups both vertices share and
												// writes at the partner's offset, so the writes stay
												// within the partner's entries.
												for (int j = 0;
												     j < ar_VertexSmoothGroupInfos[i].numSmoothGroups &&
												     j < ar_VertexSmoothGroupInfos[symmetricVertIndex].numSmoothGroups;
												     j++)
												{
													// Read from this vertex's entries and written at the
													// partner's offset with the same group index j.
													Vector3 normalInsetSymmetric =
														(Vector3)(normals[(int)vertexArrayIndexOfSmoothGroups[i] + j]);

													if (normalInsetSymmetric.X < 100)
													{
														switch (symmetryAxis)
														{
															case 0:
																// Mirroring negates only the axis component: for
																// axis 1, (0.3, 0.8, 0.5) becomes (0.3, −0.8, 0.5).
																normalInsetSymmetric.X = -normalInsetSymmetric.X;
																break;
															case 1:
																normalInsetSymmetric.Y = -normalInsetSymmetric.Y;
																break;
															case 2:
																normalInsetSymmetric.Z = -normalInsetSymmetric.Z;
																break;
														}

														normalInsetSymmetric =
															My3DUtil.NormalizeVector3(normalInsetSymmetric);

														if (normalInsetSymmetric != Vector3.Zero)
														{
															normals[(int)vertexArrayIndexOfSmoothGroups[symmetricVertIndex] + j] =
																normalInsetSymmetric;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					else
					{
						// Smooth-group mode: same centre and partner rules, reading and writing
						// ar_VertexSmoothGroupInfos. It has no marker check, since markers exist
						// only in the flat list.
						for (int i = 0; i < ar_Vertexs.Length; i++)
						{
							if (ar_VertexSymmetryInfos[i].symmetryNone == false)
							{
								if (ar_VertexSymmetryInfos[i].symmetryCenter == true)
								{
									for (int j = 0; j < ar_VertexSmoothGroupInfos[i].numSmoothGroups;
									     j++)
									{
										if (j == 0)
										{
											// Group 0 is in smoothGroup0; groups j ≥ 1 are in
											// smoothGroupsExtended[j − 1].
											Vector3 normalInset =
												(ar_VertexSmoothGroupInfos[i].smoothGroup0.normal);

											switch (symmetryAxis)
											{
												case 0:
													normalInset.X = 0;
													break;
												case 1:
													normalInset.Y = 0;
													break;
												case 2:
													normalInset.Z = 0;
													break;
											}

											normalInset =
												My3DUtil.NormalizeVector3(normalInset);

											// A zero result leaves the original normal in place,
											// as in the flat-list branch.
											if (normalInset != Vector3.Zero)
											{
												ar_VertexSmoothGroupInfos[i].smoothGroup0.normal =
													normalInset;
											}
										}
										else
										{
											Vector3 normalInset =
												(ar_VertexSmoothGroupInfos[i].smoothGroupsExtended[j - 1].normal);

											switch (symmetryAxis)
											{
												case 0:
													normalInset.X = 0;
													break;
												case 1:
													normalInset.Y = 0;
													break;
												case 2:
													normalInset.Z = 0;
													break;
											}

											normalInset =
												My3DUtil.NormalizeVector3(normalInset);

											if (normalInset != Vector3.Zero)
											{
												ar_VertexSmoothGroupInfos[i].smoothGroupsExtended[j - 1].normal =
													normalInset;
											}
										}
									}
								}
								else
								{
									// Partner index is range-checked before use, as in the
									// flat-list branch.
									int symmetricVertIndex = ar_VertexSymmetryInfos[i].symmetryVertexIndex;

									if (symmetricVertIndex > -1 &&
									    symmetricVertIndex < ar_Vertexs.Length)
									{
										if ((ar_VertexSymmetryInfos[i].symmetryPositive &&
										     normalsModifiedOnPositiveSide) ||
										    (!ar_VertexSymmetryInfos[i].symmetryPositive &&
										     !normalsModifiedOnPositiveSide))
										{
											// Copied before the normals, mirroring the flat-list
											// branch.
											ar_Vertexs[symmetricVertIndex].normalCustomized =
												ar_Vertexs[i].normalCustomized;

											// Loop bound is this vertex's group count; each
											// group's normal is written to the partner's group
											// with the same index.
											for (int j = 0;
											     j < ar_VertexSmoothGroupInfos[i].numSmoothGroups;
											     j++)
											{
												if (j == 0)
												{
													Vector3 normalInsetSymmetric =
														(ar_VertexSmoothGroupInfos[i].smoothGroup0.normal);

													switch (symmetryAxis)
													{
														case 0:
															normalInsetSymmetric.X = -normalInsetSymmetric.X;
															break;
														case 1:
															normalInsetSymmetric.Y = -normalInsetSymmetric.Y;
															break;
														case 2:
															normalInsetSymmetric.Z = -normalInsetSymmetric.Z;
															break;
													}

													// No renormalization here: negating one component
													// keeps the vector's length.
													ar_VertexSmoothGroupInfos[symmetricVertIndex].smoothGroup0.normal =
														normalInsetSymmetric;
												}
												else
												{
													Vector3 normalInsetSymmetric =
														(ar_VertexSmoothGroupInfos[i].smoothGroupsExtended[j - 1].normal);

													switch (symmetryAxis)
													{
														case 0:
															normalInsetSymmetric.X = -normalInsetSymmetric.X;
															break;
														case 1:
															normalInsetSymmetric.Y = -normalInsetSymmetric.Y;
															break;
														case 2:
															normalInsetSymmetric.Z = -normalInsetSymmetric.Z;
															break;
													}

													ar_VertexSmoothGroupInfos[symmetricVertIndex].smoothGroupsExtended[j - 1].normal =
														normalInsetSymmetric;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// A failure drops the flat custom normals entirely.
				normalsModified = false;
				normals = null;

				if (AbstractGraphicWindow.DebugingStatic)
					MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Sets every event, runs loader 0's Execute on the calling thread (loader 0 has no thread
		/// of its own), then spins until every loader reports done. It then clears each loader and
		/// resets the events for the next call. BuildMeshUpdateThreadLoaders must have run first,
		/// since loader 0 is read directly.
		/// </summary>
		static void ExecuteMeshUpdateLoader()
		{
			foreach (ManualResetEvent resetEvent in manualResetEvents)
			{
				resetEvent.Set();
			}

			((MeshUpdateLoader)meshUpdateLoaders[0]).Execute();

			// Busy-wait with no sleep: the calling thread keeps polling each loader's done flag
			// until all are true.
			bool done = false;
			while (!done)
			{
				done = true;
				foreach (MeshUpdateLoader loader in meshUpdateLoaders)
				{
					if (!loader.done)
						done = false;
				}
			}

			// Loaders are cleared only after all of them finished, so no loader's data is cleared
			// while another may still run.
			foreach (MeshUpdateLoader loader in meshUpdateLoaders)
			{
				loader.Clear();
			}

			// Resetting last leaves every event unsignalled until the next call sets it again.
			foreach (ManualResetEvent resetEvent in manualResetEvents)
			{
				resetEvent.Reset();
			}
		}

		/// <summary>
		/// Rebuilds the static loader pool only when its size differs from
		/// AbstractGraphicWindow.numCores_FixedOne, so repeated calls with the same count reuse
		/// existing threads.
		/// </summary>
		static void BuildMeshUpdateThreadLoaders()
		{
			int numLoaders = AbstractGraphicWindow.numCores_FixedOne;

			// Old loaders, threads and events are all discarded before rebuilding, so the three
			// lists are rebuilt together.
			if (meshUpdateLoaders.Count != numLoaders)
			{
				// remove

				meshUpdateLoaders.Clear();

				foreach (Thread thread in meshUpdateLoaderThreads)
				{
					thread.Abort();
				}
				meshUpdateLoaderThreads.Clear();

				foreach (ManualResetEvent resetEvent in manualResetEvents)
				{
					resetEvent.Close();
				}
				manualResetEvents.Clear();

				// build

				for (int i = 0; i < numLoaders; i++)
				{
					MeshUpdateLoader loader = new MeshUpdateLoader(i);
					meshUpdateLoaders.Add(loader);

					// Threads and events are created only for loaders with index 1 and above. So
					// manualResetEvents holds numLoaders - 1 entries when numLoaders > 1, and none
					// otherwise.
					if (i > 0)
					{
						// Each worker thread runs its loader's Run; loader 0 is executed directly
						// by ExecuteMeshUpdateLoader instead.
						Thread thread = new Thread(new ThreadStart(loader.Run));
						// Background threads do not keep the process alive at exit; Highest
						// priority favours them while a mesh update is waiting.
						thread.IsBackground = true;
						thread.Priority = ThreadPriority.Highest;
						meshUpdateLoaderThreads.Add(thread);

						ManualResetEvent wait = new ManualResetEvent(false);
						manualResetEvents.Add(wait);
					}
				}

				// Started only after every loader and event exists, so no thread starts before the
				// pool is complete.
				foreach (Thread thread in meshUpdateLoaderThreads)
				{
					thread.Start();
				}
			}
		}

		// should be called whenever user wants to close the application

		public static void OnAppClosed()
		{
			// Stops workers and frees event handles. The loader list and event list are emptied as
			// well.
			meshUpdateLoaders.Clear();

			foreach (Thread thread in meshUpdateLoaderThreads)
			{
				thread.Abort();
			}
			foreach (ManualResetEvent resetEvent in manualResetEvents)
			{
				resetEvent.Close();
			}
			manualResetEvents.Clear();
		}

		/// <summary>
		/// A vertex with zero edges counts as stray. Strays are collected first and removed
		/// afterwards, then the arrays are compacted once.
		/// </summary>
		public void CleanUpStrayVertices()
		{
			ArrayList strayVertices = new ArrayList();
			foreach (BaseVertex v in ar_Vertexs)
			{
				if (BaseVertex.NumVertexEdges(v) == 0)
				{
					strayVertices.Add(v);
				}
			}

			if (strayVertices.Count > 0)
			{
				foreach (BaseVertex v in strayVertices)
				{
					RemoveVertexFromArray(v);
				}

				// One compaction after all removals, and only when something was removed.
				TidyUpSubobjectArrays();
			}
		}

		// BASECOMPONENT ===============================================================

		// ALLOCATION ======================
		public virtual void AllocateNewGeometryInMemory(int numNewVerts,
			int numNewEdges, int numNewPolys)
		{
			// Each array grows only for a positive count; zero or negative requests leave it as
			// is.
			if (numNewVerts > 0)
				ExpandVertexArray(numNewVerts);
			if (numNewEdges > 0)
				ExpandEdgeArray(numNewEdges);
			if (numNewPolys > 0)
				ExpandPolyArray(numNewPolys);
		}

		// TIDY UP ARRAYS ======================

		public virtual void TidyUpSubobjectArrays()
		{
			// Compacts polygons, then edges, then vertices, then isolated vertices.
			TidyUpPolyArray();
			TidyUpEdgeArray();
			TidyUpVertexArray();
			TidyUpISOVertexArray();
		}

		// CLEAR OUT ARRAYS ======================

		public virtual void ClearSubobjectArrays()
		{
			// Resets all four arrays in the same poly, edge, vertex, isolated order as tidying.
			ClearPolyArray();
			ClearEdgeArray();
			ClearVertexArray();
			ClearISOVertexArray();
		}

		// SAVE CURRENT ARRAYS ======================

		public virtual void SaveCurrentSubobjectArrayInfos()
		{
			// Saves vertex, edge and poly infos; isolated vertices are not part of the saved
			// state.
			SaveCurrentVertexArrayInfos();
			SaveCurrentEdgeArrayInfos();
			SaveCurrentPolyArrayInfos();
		}

		// CLEAR SAVED ARRAYS ======================

		public virtual void ClearSavedSubobjectArrayInfos()
		{
			// Clears the same three saved sets; isolated vertices have none.
			ClearSavedVertexArrayInfos();
			ClearSavedEdgeArrayInfos();
			ClearSavedPolyArrayInfos();
		}

		// COPY AND MOVE OPERATIONS =================================

		// the vertex is added into this component as an isolated vertex at vPos

		public void MoveISOVertexFromOtherComponent(BaseComponent sourceComponent,
			BaseVertex vertex, Vector3 vPos)
		{
			// Only appends the vertex to this component's isolated array; nothing is removed from
			// sourceComponent here.
			AddISOVertexIntoArray(vertex, vPos);
		}

		// the vertex is added into this component as an isolated vertex at vPos,
		// the sourceVertex is left in place

		public void CopyISOVertexFromOtherComponent(BaseVertex sourceVertex, BaseVertex vertex, Vector3 vPos)
		{
			// Same as moving: the vertex goes into this component's isolated array and
			// sourceVertex is not touched.
			AddISOVertexIntoArray(vertex, vPos);
		}

		/// <summary>
		/// Appends at lastISOVertexIndex + 1, growing the array by one slot when it is full. For an
		/// empty array (length 0, last −1), it grows to length 1 and the vertex lands at index 0.
		/// </summary>
		public void AddISOVertexIntoArray(BaseVertex vertex, Vector3 vPos)
		{
			if (this.lastISOVertexIndex == ar_ISOVertexs.Length - 1)
				ExpandISOVertexArray(1);

			// Appending always goes after the last used slot; null holes from removals are not
			// reused until TidyUpISOVertexArray compacts them.
			int indexOf = this.lastISOVertexIndex + 1;
			this.ar_ISOVertexs[indexOf] = vertex;
			// vertexIndexInArray now refers to ar_ISOVertexs; RemoveISOVertexFromArray(BaseVertex)
			// relies on this.
			this.ar_ISOVertexs[indexOf].vertexIndexInArray = indexOf;
			this.lastISOVertexIndex++;

			this.totalNumISOVertexs++;

			// Flags the vertex as isolated and gives it its own position reference built from
			// vPos.
			vertex.isIsolated = true;
			vertex.refVPos = new ReferenceVector3(vPos);
		}

		// this will turn a normal vertex into an isolated vertex

		public void AddISOVertexIntoArrayFromVertexArray(BaseVertex vertex)
		{
			// The position is read before RemoveVertexFromArray, while vertexIndexInArray still
			// indexes the regular vertex arrays; an out-of-range index falls back to the origin.
			Vector3 vPos = Vector3.Zero;
			if (vertex.vertexIndexInArray > -1 &&
				vertex.vertexIndexInArray < ar_Vertexs.Length)
				vPos = ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;

			// Removal happens before the append, so the vertex's array index is reassigned last by
			// AddISOVertexIntoArray.
			RemoveVertexFromArray(vertex);
			AddISOVertexIntoArray(vertex, vPos);
		}

		/// <summary>
		/// Nulls the slot and decrements the count, but leaves lastISOVertexIndex and the array
		/// length alone. Out-of-range indices and already-empty slots are ignored, so removing
		/// twice counts once.
		/// </summary>
		public virtual void RemoveISOVertexFromArray(int index)
		{
			if (index > -1 && index < ar_ISOVertexs.Length)
			{
				if (ar_ISOVertexs[index] != null)
				{
					ar_ISOVertexs[index] = null;

					this.totalNumISOVertexs--;
				}
			}
		}

		/// <summary>
		/// Uses the vertex's index in the isolated array; a null vertex is ignored.
		/// </summary>
		public virtual void RemoveISOVertexFromArray(BaseVertex vertex)
		{
			if (vertex != null)
			{
				this.RemoveISOVertexFromArray(vertex.vertexIndexInArray);
			}
		}

		/// <summary>
		/// Removes each listed vertex by its own stored index; null or empty lists do nothing.
		/// </summary>
		public virtual void RemoveISOVertexsFromArray(ArrayList vertexsIn)
		{
			if (vertexsIn != null && vertexsIn.Count > 0)
			{
				foreach (BaseVertex v in vertexsIn)
					RemoveISOVertexFromArray(v);
			}
		}

		public virtual void RemoveISOVertexsFromArray(BaseVertex[] vertexsIn)
		{
			if (vertexsIn != null && vertexsIn.Length > 0)
			{
				foreach (BaseVertex v in vertexsIn)
					RemoveISOVertexFromArray(v);
			}
		}

		/// <summary>
		/// Indices refer to ar_ISOVertexs; invalid or repeated indices are ignored by the
		/// single-index overload.
		/// </summary>
		public virtual void RemoveISOVertexsByIndicesFromArray(ArrayList vertexsIndices)
		{
			if (vertexsIndices != null && vertexsIndices.Count > 0)
			{
				foreach (int i in vertexsIndices)
				{
					RemoveISOVertexFromArray(i);
				}
			}
		}

		public virtual void RemoveISOVertexsByIndicesFromArray(int[] vertexsIndices)
		{
			if (vertexsIndices != null && vertexsIndices.Length > 0)
			{
				foreach (int i in vertexsIndices)
				{
					RemoveISOVertexFromArray(i);
				}
			}
		}

		/// <summary>
		/// Replaces the array with a zero-length one, so the next append must grow it.
		/// </summary>
		public virtual void ClearISOVertexArray() // actually is more of a reset
		{
			this.totalNumISOVertexs = 0;
			this.lastISOVertexIndex = -1;

			this.ar_ISOVertexs = new BaseVertex[0];
		}

		/// <summary>
		/// Copies the non-null isolated vertices in array order, skipping holes left by removals.
		/// </summary>
		public ArrayList ConvertISOVertexArrayToArrayList()
		{
			ArrayList returnList = new ArrayList();

			foreach (BaseVertex v in ar_ISOVertexs)
			{
				if (v != null)
					returnList.Add(v);
			}

			return returnList;
		}

		/// <summary>
		/// amount is the number of free slots wanted after lastISOVertexIndex. Existing spare
		/// capacity is subtracted first: length 10 and last 7 leave 2 free, so asking for 5 grows
		/// the array by 3 to 13.
		/// </summary>
		public virtual void ExpandISOVertexArray(int amount)
		{
			amount = amount - (ar_ISOVertexs.Length - 1 - lastISOVertexIndex);
			if (amount > 0)
			{
				BaseVertex[] tempVertexs = new BaseVertex[ar_ISOVertexs.Length + amount];
				if (ar_ISOVertexs.Length != 0)
					ar_ISOVertexs.
						CopyTo(tempVertexs, 0);
				ar_ISOVertexs = tempVertexs;
			}
		}

		/// <summary>
		/// Counts non-null slots up to lastISOVertexIndex. It then rebuilds the array at exactly
		/// that size, keeps order, reindexes every vertex and moves lastISOVertexIndex to the new
		/// end.
		/// </summary>
		public virtual void TidyUpISOVertexArray()
		{
			int numVertexs = 0;
			for (int i = 0; i <= lastISOVertexIndex; i++)
			{
				if (ar_ISOVertexs[i] != null)
					numVertexs++;
			}

			// A mismatch also occurs with no holes but spare capacity, so this trims unused slots
			// too: length 5, last 3, one hole gives a new length of 3 and last 2.
			if (numVertexs != ar_ISOVertexs.Length)// then we have some empty indices
			{
				BaseVertex[] tempVertexs = new BaseVertex[numVertexs];
				int j = 0;
				for (int i = 0; i <= lastISOVertexIndex; i++)
				{
					if (ar_ISOVertexs[i] != null)
					{
						tempVertexs[j] = ar_ISOVertexs[i];
						j++;
					}
				}

				ar_ISOVertexs = tempVertexs;

				// reindex the vertexArrayIndexRef when cutting out unused indices
				for (int i = 0; i < ar_ISOVertexs.Length; i++)
				{
					// Needed because index-based removal reads vertexIndexInArray; stale indices
					// would clear the wrong slot.
					ar_ISOVertexs[i].vertexIndexInArray = i;
				}

				lastISOVertexIndex = ar_ISOVertexs.Length - 1;
			}
		}



		/// <summary>
		/// The vertex itself moves here; its attribute row is copied from sourceComponent at its
		/// former index.
		/// </summary>
		public void MoveVertexFromOtherComponent(BaseComponent sourceComponent,
			BaseVertex vertex)
		{
			// Read before AddVertexIntoArray so the source row index is kept whatever that call
			// does to the vertex.
			int indexPrev = vertex.vertexIndexInArray;
			AddVertexIntoArray(vertex);
			CopyVertexAttributes(vertex, sourceComponent, indexPrev);
		}

		// the passed-in vertex will not be destroyed. a copy will be made 
		// and moved into the destination component

		public void CopyVertexFromOtherComponent(BaseVertex sourceVertex, BaseVertex vertex)
		{
			// Source component and index come from sourceVertex; vertex is the new copy that
			// receives them.
			BaseComponent sourceComponent = sourceVertex.component;
			int indexPrev = sourceVertex.vertexIndexInArray;
			AddVertexIntoArray(vertex);
			CopyVertexAttributes(vertex, sourceComponent, indexPrev);
		}


		/// <summary>
		/// Forwards with the destination index taken from vertex.vertexIndexInArray, so call it
		/// only after the vertex has been placed in this component's array.
		/// </summary>
		public void CopyVertexAttributes(BaseVertex vertex, BaseComponent sourceComponent,
			int indexPrev)
		{
			CopyVertexAttributes(vertex.vertexIndexInArray, sourceComponent, indexPrev);
		}
	}
}
