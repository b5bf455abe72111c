/*
 * Mirrors spline vertices across the chosen X, Y and Z axes when the flip control raises its apply
 * event. Points are mapped from curve space into a reference frame, their chosen components are
 * negated there, and they are mapped back. The reference frame is the object, world or saved
 * alignment transform, with identity as the fallback. Selected points are flipped, or every point
 * of each visible selected spline when none is selected. The whole flip is one undo key, confirmed
 * after all characters are updated.
 */
using System.Collections;
using System.Windows.Forms;
using SlimDX;


namespace LanlaNor.AnimationDesign
{
	public class FlipCurvePointOp : BaseModelingOperation
	{

		/// <summary>
		/// These settings are read from the flip control on each access, so Apply always uses the
		/// current UI state.
		/// </summary>
		public bool LocalSpace
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.LocalSpace;
			}
		}
		
		public bool WorldSpace
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.WorldSpace;
			}
		}

		public bool SavedTransformSpace
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.SavedTransformSpace;
			}
		}

		public bool InXAxis
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.InXAxis;
			}
		}

		public bool InYAxis
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.InYAxis;
			}
		}

		public bool InZAxis
		{
			get
			{
				return modelDesigner.mainForm.vertexModControl.curveFlipCtrl.InZAxis;
			}
		}
		
		public override bool ShowSplineVertex
		{
			get
			{
				return true;
			}
		}



		/// <summary>
		/// Subscribes Apply to the control's apply event, so flips run from that control rather
		/// than from mouse input.
		/// </summary>
		public FlipCurvePointOp(ModelDesigner modelDesigner)  : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxFlip, modelDesigner.mainForm.vertexModControl.curveFlipCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Vertex Section\\Spline Vertex\\Flip Spline Vertex.htm";
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.curveFlipCtrl.gbxMain;

			// event register
			this.modelDesigner.mainForm.vertexModControl.curveFlipCtrl.apply += new CurveFlipCtrl.Apply(Apply);
		}


		public void Apply()
		{
			if (modelDesigner.characterCurrent != null && !modelDesigner.characterCurrent.isMeshObject)
			{
				ArrayList selectedSplineCharacters = modelDesigner.AllSelectedEditableSplineCharacters;

				// check if any point is selelcted
				bool hasSpecialSelection = false;
				// First pass: searches visible selected curves for any selected point and stops at
				// the first one found.
				foreach(CharacterHolder ch in selectedSplineCharacters)
				{
					CurveCharacter cc = (CurveCharacter) ch.CharacterObject;
					if (cc.curveVisible)
					{
						Curve curve = (Curve) cc.curves[0];
						ArrayList selectedPts = new ArrayList();
						// For circle-bezier curves a selected point counts as a selection.
						if (curve.curveCBPts != null)
						{
							for(int i = 0; i < curve.curveCBPts.Count; i ++)
							{
								CBCurvePoint pt = (CBCurvePoint) curve.curveCBPts[i];
								if (pt.selected)
								{
									hasSpecialSelection = true;
									break;
								}
							}
						
						}
						else
						{
							for(int i = 0; i < curve.points.Count; i ++)
							{
								CubicPoint pt = (CubicPoint) curve.points[i];
								if (pt.selected)
									hasSpecialSelection = true;
							}
						}

						if (hasSpecialSelection)
							break;
					}
				}

				// Second pass: when nothing is selected anywhere, every point of each visible
				// curve is taken.
				ArrayList chs = new ArrayList();
				ArrayList pointArraylist = new ArrayList();
				foreach(CharacterHolder ch in selectedSplineCharacters)
				{
					CurveCharacter cc = (CurveCharacter) ch.CharacterObject;
					if (cc.curveVisible)
					{
						Curve curve = (Curve) cc.curves[0];
						ArrayList selectedPts = new ArrayList();
						if (curve.curveCBPts != null)
						{
							for(int i = 0; i < curve.curveCBPts.Count; i ++)
							{
								CBCurvePoint pt = (CBCurvePoint) curve.curveCBPts[i];
									
								if (pt.selected || !hasSpecialSelection)
									selectedPts.Add(pt);
							}
						}
						else
						{
							for(int i = 0; i < curve.points.Count; i ++)
							{
								CubicPoint pt = (CubicPoint) curve.points[i];
								if (pt.selected || !hasSpecialSelection)
									selectedPts.Add(pt);
							}
						}
						// Characters that contribute no points are left out, which keeps chs and
						// pointArraylist index-aligned.
						if (selectedPts.Count > 0)
						{	
							chs.Add(ch);
							pointArraylist.Add(selectedPts);
						}
					}
				}



				// With nothing collected, no undo key is created and nothing changes.
				if (chs.Count > 0)
				{
					Cursor cursorOld = modelDesigner.mainForm.Cursor;
					modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
					modelDesigner.undoRedoManager.CreateTemperarySplineKey("Flip spline vertex", chs, false);

					for(int i = 0; i < chs.Count; i ++)
					{
						CharacterHolder ch = (CharacterHolder) chs[i];
						ArrayList selectedPts = (ArrayList) pointArraylist[i];
						CurveCharacter cc = (CurveCharacter) ch.CharacterObject;
						Curve curve = (Curve) cc.curves[0];

						// This is correct
						Matrix matCurveSpace = cc.GetCurveSpaceMatrix();
						Matrix matCurveSpaceInv = Matrix.Invert(matCurveSpace);

						// circle bezier
						if (curve.curveCBPts != null)
						{
							// for modify selection if needed
							for(int k = 0; k < selectedPts.Count; k ++)
							{
								CBCurvePoint p = (CBCurvePoint) selectedPts[k];

								// Frame priority is local, then world, then the saved alignment
								// matrix if one exists; otherwise identity.
								Matrix mat = Matrix.Identity;
								if (LocalSpace)
								{
									mat = cc.ObjectMatrix;
								}
								else if (WorldSpace)
								{
									mat = modelDesigner.transformManager.GetWorldMatrix();
								}
								else if (SavedTransformSpace && modelDesigner.transformManager.matTransformSavedForAligning != null)
								{
									mat = modelDesigner.transformManager.matTransformSavedForAligning.matrix;
								}
								Matrix matInv = Matrix.Invert(mat);

								// This is correct
								Vector3 vPos = p.vPos;
								// SlimDX multiplies row vectors, so A*B applies A first: curve
								// space is mapped out, then the frame's inverse brings the point
								// into the frame.
								vPos = Vector3.TransformCoordinate(vPos, matCurveSpace * matInv);
								if (InXAxis)
									vPos.X = -vPos.X;
								if (InYAxis)
									vPos.Y = -vPos.Y;
								if (InZAxis)
									vPos.Z = -vPos.Z;

								// The reverse mapping returns the negated point to curve space.
								vPos = Vector3.TransformCoordinate(vPos, mat * matCurveSpaceInv);

								p.vPos = vPos;
							}

							Curve.BuildCBCurveUnits(cc, curve);
						}
						else
						{
							// for modify selection if needed
							for(int k = 0; k < selectedPts.Count; k ++)
							{
								CubicPoint p = (CubicPoint) selectedPts[k];

								Matrix mat = Matrix.Identity;
								if (LocalSpace)
								{
									mat = cc.ObjectMatrix;
								}
								else if (WorldSpace)
								{
									mat = modelDesigner.transformManager.GetWorldMatrix();
								}
								else if (SavedTransformSpace && modelDesigner.transformManager.matTransformSavedForAligning != null)
								{
									mat = modelDesigner.transformManager.matTransformSavedForAligning.matrix;
								}
								Matrix matInv = Matrix.Invert(mat);

								{
									// This is correct
									Vector3 vPos = p.vPos;
									Vector3 inTangent = p.inTangent;
									Vector3 outTangent = p.outTangent;

									vPos = Vector3.TransformCoordinate(vPos, matCurveSpace * matInv);
									// TransformNormal ignores translation, so tangents get only
									// the linear part of each mapping. They are negated on the
									// same axes as the position.
									inTangent = Vector3.TransformNormal(inTangent, matCurveSpace * matInv);
									outTangent = Vector3.TransformNormal(outTangent, matCurveSpace * matInv);

									if (InXAxis)
									{
										vPos.X = -vPos.X;
										inTangent.X = -inTangent.X;
										outTangent.X = -outTangent.X;
									}
									if (InYAxis)
									{
										vPos.Y = -vPos.Y;
										inTangent.Y = -inTangent.Y;
										outTangent.Y = -outTangent.Y;
									}
									if (InZAxis)
									{
										vPos.Z = -vPos.Z;
										inTangent.Z = -inTangent.Z;
										outTangent.Z = -outTangent.Z;
									}

									vPos = Vector3.TransformCoordinate(vPos, mat * matCurveSpaceInv);
									inTangent = Vector3.TransformNormal(inTangent, mat * matCurveSpaceInv);
									outTangent = Vector3.TransformNormal(outTangent, mat * matCurveSpaceInv);

									p.vPos = vPos;
									p.inTangent = inTangent;
									p.outTangent = outTangent;
								}
							}

							CurveCharacter.SetupCurveSegment(cc, 0);
						}

						// Profile data and the bounding box are refreshed after each character's
						// points change.
						ch.ComputeProfileData();
						ch.RenderBoundingBox(false);
					}
			

					modelDesigner.changeFlags.selectionChanged = true;
					modelDesigner.graphicWindow.UpdateAllViews();
					
					// The key is confirmed only after every character is updated, so one undo
					// reverses the whole flip.
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					modelDesigner.OnCurveModified(chs);
					modelDesigner.mainForm.Cursor = cursorOld;
				}
			}
		}
	}
}
