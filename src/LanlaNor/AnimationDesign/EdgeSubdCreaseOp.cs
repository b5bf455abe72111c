/*
 * Edits subdivision crease data on the base-mesh edges of subdivided components. It drives four
 * sliders: crease weight, interpolation bias, high-end weight and low-end weight. Slider handlers
 * only store a pending value and request a redraw. Update applies at most one pending value per
 * call, writes ar_EdgeSubdCreaseValues, derives per-vertex crease weights and re-smooths the
 * affected subdivision levels. Each edit is wrapped in a temporary undo key, which is confirmed
 * when a drag ends or at once for a single-step change; a right-click on a slider rolls it back. A
 * second path keeps named crease groups, stored on edges as a 1-based group index where 0 means
 * none.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Two sets of state are kept apart. selectionUnits and the weightInWait* fields serve the
	/// sliders, while groupUnits and ch_CreaseGroupWeight serve group weight edits. The group
	/// methods reach the slider state only by calling OnSelectionChanged to refresh the displayed
	/// values.
	/// </summary>
	public class EdgeSubdCreaseOp : BaseModelingOperation
	{

		/// <summary>
		/// Slider for the plain crease weight. Its value is read back from nudCreaseWeight when a
		/// pending edit is stored.
		/// </summary>
		private NudCtrlPair nudCtrlPair=null;
		private NudCtrlPair nudCtrlPairInterpolation = null;
		private NudCtrlPair nudCtrlPairInterpolationHighEnd = null;
		private NudCtrlPair nudCtrlPairInterpolationLowEnd = null;

		/// <summary>
		/// Rebuilt from scratch by every UpdateUIValue call, with one unit per base-mesh component
		/// that has edges to edit. All slider edits act only on these units.
		/// </summary>
		public ArrayList selectionUnits=new ArrayList();
		/// <summary>
		/// Pending plain weight, with -1 meaning nothing is pending. Update tests "&gt; -1", so any
		/// real weight from 0 to 1 counts as pending.
		/// </summary>
		public float weightInWait=-1;
		/// <summary>
		/// NaN means nothing is pending. A sentinel of -1 cannot be used here because a bias of -1
		/// is a valid value (SetCrease accepts -1 to 1).
		/// </summary>
		public float weightInWaitInterpolation = float.NaN;
		public float weightInWaitInterpolationHighEnd = float.NaN;
		public float weightInWaitInterpolationLowEnd = float.NaN;
		/// <summary>
		/// True while a temporary undo key opened by a slider drag is still open. It is cleared by
		/// the OnValueChangeFinished* handlers or by CancelAction.
		/// </summary>
		public bool keyCreated=false;
		/// <summary>
		/// Set when the undo manager reports a confirmed key. Update consumes it on its next call,
		/// so the slider refresh runs inside the frame update rather than inside the callback.
		/// </summary>
		private bool temporaryKeyConfirmed=false;

		/// <summary>
		/// Units for the crease group being weighted. CreateCreaseGroupUnit replaces the list,
		/// FinishCreaseGroupUnit clears it, and ApplyCreaseGroupUnit writes the group weight
		/// through it.
		/// </summary>
		private ArrayList groupUnits = new ArrayList();
		/// <summary>
		/// Non-null only between ApplyCreaseGroupUnit and the next SpecialUpdate. It marks that
		/// group weights were written but the subdivision has not yet been re-smoothed.
		/// </summary>
		private CharacterHolder ch_CreaseGroupWeight;
		private BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroupInWaight;

		/// <summary>
		/// True as soon as one unit has an interpolate group. With no selection units the result is
		/// false, so the three interpolation sliders do nothing.
		/// </summary>
		public bool HasInterpolateGroups
		{
			get
			{
				if (selectionUnits.Count > 0)
				{
					foreach (SelectionUnit selectionUnit in selectionUnits)
					{
						if (selectionUnit.HasInterpolateGroups)
						{
							return true;
						}
					}
				}

				return false;
			}
		}

		#region Constructor
		/// <summary>
		/// Hooks this operation to the crease panel. It registers the uncrease and reset buttons
		/// and builds four slider pairs. For each pair, value change, scroll and typed input all go
		/// to the same handler, so every kind of edit follows one path. A right-click on any of the
		/// four sliders leads to the shared cancel handler.
		/// </summary>
		public EdgeSubdCreaseOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxCreaseSubd, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl)
		{

			// Help topic path shown for this operation.
			this.helpKeyString = "Topics\\Modeling\\Edge Section\\Crease Subdivision.htm";
			this.gbxSettings = this.modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.gbxMain;

			// The panel calls back into this instance for its two buttons, so the panel holds a
			// reference to this operation from here on.
			this.modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.uncreaseSelected = new SubdCreaseCtrl.UncreaseSelected(UncreaseSelectedEdges);
			this.modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.resetIndividualEdgeCreaseInfo = new SubdCreaseCtrl.ResetIndividualEdgeCreaseInfo(ResetIndividualEdgeCreaseInfo);

			this.nudCtrlPair = new NudCtrlPair(modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeight, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelParent, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelChild, 1, true);
			// A drag fires onValueChanged repeatedly and then onValueChangeFinished once. The
			// first only stores a pending value, and the second confirms the undo key.
			this.nudCtrlPair.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChanged);
			this.nudCtrlPair.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChanged);
			this.nudCtrlPair.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChanged);
			this.nudCtrlPair.onValueChangeFinished += new NudCtrlPair.OnValueChangeFinished(OnValueChangeFinished);
			this.nudCtrlPair.onMouseRightButtongDown += new NudCtrlPair.OnMouseRightButtongDown(OnSliderMouseRightButtoneDown);
			// Right-click on this slider is handled as a cancel request (see
			// OnSliderMouseRightButtoneDown).
			this.nudCtrlPair.useRMBClickFlag = true;


			this.nudCtrlPairInterpolation = new NudCtrlPair(modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolation, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelParentInterpolation, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelChildInterpolation, 0, true);
			this.nudCtrlPairInterpolation.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChangedInterpolation);
			this.nudCtrlPairInterpolation.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChangedInterpolation);
			this.nudCtrlPairInterpolation.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChangedInterpolation);
			this.nudCtrlPairInterpolation.onValueChangeFinished += new NudCtrlPair.OnValueChangeFinished(OnValueChangeFinishedInterpolation);
			this.nudCtrlPairInterpolation.onMouseRightButtongDown += new NudCtrlPair.OnMouseRightButtongDown(OnSliderMouseRightButtoneDown);
			this.nudCtrlPairInterpolation.useRMBClickFlag = true;


			this.nudCtrlPairInterpolationHighEnd = new NudCtrlPair(modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationHighEnd, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelParentInterpolationHighEnd, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelChildInterpolationHighEnd, 0, true);
			this.nudCtrlPairInterpolationHighEnd.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChangedInterpolationHighEnd);
			this.nudCtrlPairInterpolationHighEnd.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChangedInterpolationHighEnd);
			this.nudCtrlPairInterpolationHighEnd.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChangedInterpolationHighEnd);
			this.nudCtrlPairInterpolationHighEnd.onValueChangeFinished += new NudCtrlPair.OnValueChangeFinished(OnValueChangeFinishedInterpolationHighEnd);
			this.nudCtrlPairInterpolationHighEnd.onMouseRightButtongDown += new NudCtrlPair.OnMouseRightButtongDown(OnSliderMouseRightButtoneDown);
			this.nudCtrlPairInterpolationHighEnd.useRMBClickFlag = true;


			this.nudCtrlPairInterpolationLowEnd = new NudCtrlPair(modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationLowEnd, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelParentInterpolationLowEnd, modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.panelChildInterpolationLowEnd, 0, true);
			this.nudCtrlPairInterpolationLowEnd.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChangedInterpolationLowEnd);
			this.nudCtrlPairInterpolationLowEnd.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChangedInterpolationLowEnd);
			this.nudCtrlPairInterpolationLowEnd.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChangedInterpolationLowEnd);
			this.nudCtrlPairInterpolationLowEnd.onValueChangeFinished += new NudCtrlPair.OnValueChangeFinished(OnValueChangeFinishedInterpolationLowEnd);
			this.nudCtrlPairInterpolationLowEnd.onMouseRightButtongDown += new NudCtrlPair.OnMouseRightButtongDown(OnSliderMouseRightButtoneDown);
			this.nudCtrlPairInterpolationLowEnd.useRMBClickFlag = true;
		}
		#endregion

		/// <summary>
		/// Builds the selection units and loads the sliders before the base activation runs, so the
		/// first frame already shows the current crease values.
		/// </summary>
		public override void Begin()
		{
			UpdateUIValue();
			base.Begin();
		}

		/// <summary>
		/// Drops the units so later calls while inactive (for example SetCrease or a slider
		/// callback) rebuild them from the current selection instead of editing stale edges.
		/// </summary>
		public override void Exit()
		{
			this.selectionUnits.Clear();
			base.Exit();
		}

		/// <summary>
		/// Resets every pending slider value to its "nothing pending" sentinel and forgets that a
		/// drag key exists. Nothing is undone in the undo manager here.
		/// </summary>
		public override void ClearInnerInfo()
		{
			selectionUnits.Clear();
			this.weightInWait = -1;
			this.weightInWaitInterpolation = float.NaN;
			this.weightInWaitInterpolationHighEnd = float.NaN;
			this.weightInWaitInterpolationLowEnd = float.NaN;
			this.keyCreated = false;

			base.ClearInnerInfo();
		}

		public override void OnCharacterChanged()
		{
			UpdateUIValue();
			base.OnCharacterChanged();
		}

		/// <summary>
		/// The sliders are refreshed only when the modified component has no subdivision child.
		/// Every modification still reaches the base handler.
		/// </summary>
		public override void OnMeshModified(Component component)
		{
			if (component.subdivisionComponent == null)
			{
				UpdateUIValue();
			}

			base.OnMeshModified();
		}

		public override void OnSelectionChanged()
		{
			UpdateUIValue();
			base.OnSelectionChanged();
		}

		public override void OnUndoRedo()
		{
			UpdateUIValue();
			base.OnUndoRedo();
		}

		/// <summary>
		/// Deferred: Update sees the flag and refreshes the sliders on its next call.
		/// </summary>
		public override void OnTemporaryKeyConfirmed()
		{
			this.temporaryKeyConfirmed = true;
			base.OnTemporaryKeyConfirmed();
		}


		#region Interface

		/// <summary>
		/// Applies up to four crease settings in one undo step. A value outside its range skips
		/// that setting: weights outside 0..1 and a bias outside -1..1. For example,
		/// SetCrease(0.5f, 2, -1, -1) sets only the plain weight. A bias of -1 is applied, not
		/// skipped. The order is fixed: plain weight, then bias, then high end, then low end.
		/// </summary>
		public void SetCrease(float creaseWeight, float bias, float hightEndWeight, float lowEndWeight)
		{
			// When this operation is not active, its selection units are not kept up to date. This
			// call builds them from the current selection, and Exit at the end clears them again.
			if (modelDesigner.CurrentOperation != this)
			{
				UpdateUIValue();
			}

			if (selectionUnits.Count > 0)
			{
				// The key is confirmed at once, so all four settings undo together. The
				// parameterless overload is used, so keyCreated stays unchanged.
				CreateTemporaryUndoRedoKey();
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();

				if (creaseWeight >= 0 && creaseWeight<=1)
				{
					SetCreaseWeightOnSelectedEdges(creaseWeight);
				}

				if (bias >= -1 && bias <= 1)
				{
					InterpolateCreaseWeightOnSelectedEdges(bias);
				}

				if (hightEndWeight >= 0 && hightEndWeight <= 1)
				{
					// Each end-weight call re-interpolates the run with the bias shown on the
					// interpolation slider, not with the bias argument of this method.
					SetInterpolateEndEdgeCreaseWeight(hightEndWeight,false);
				}

				if (lowEndWeight >= 0 && lowEndWeight <= 1)
				{
					SetInterpolateEndEdgeCreaseWeight(lowEndWeight,true);
				}
			}

			// An inactive operation leaves no units behind. An active one reloads its sliders with
			// the values just written.
			if (modelDesigner.CurrentOperation != this)
			{
				Exit();
			}
			else
			{
				UpdateUIValue();
			}
		}

		#endregion






		#region Edge Side Crease

		/// <summary>
		/// Consumes at most one pending value per call, in the priority order weight, bias, high
		/// end, low end. Any others stay pending for later calls. Each pending value is reset to
		/// its sentinel before being applied, so it is applied only once.
		/// </summary>
		public override void Update()
		{
			if (this.weightInWait > -1)
			{
				float weight=this.weightInWait;
				this.weightInWait = -1;

				SetCreaseWeightOnSelectedEdges(weight);

				// In channeled mode the slider is pushed back to the applied value when the
				// control shows something else.
				if (isInChanneledOperationMode && weight != (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeight.Value)
				{
					this.nudCtrlPair.SetValue(weight,false);
				}
			}
			else if (!float.IsNaN(this.weightInWaitInterpolation))
			{
				float bias = this.weightInWaitInterpolation;
				this.weightInWaitInterpolation = float.NaN;

				InterpolateCreaseWeightOnSelectedEdges(bias);

				if (isInChanneledOperationMode && bias != (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolation.Value)
				{
					// The interpolation slider is set to the negated bias. ComputeCreaseValue
					// negates the bias too, and UpdateUIValue shows -creaseBias.
					this.nudCtrlPairInterpolation.SetValue(-bias,false);
				}
			}
			else if (!float.IsNaN(this.weightInWaitInterpolationHighEnd))
			{
				float weight = this.weightInWaitInterpolationHighEnd;
				this.weightInWaitInterpolationHighEnd = float.NaN;

				SetInterpolateEndEdgeCreaseWeight(weight,false);

				if (isInChanneledOperationMode && weight != (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationHighEnd.Value)
				{
					this.nudCtrlPairInterpolationHighEnd.SetValue(weight,false);
				}
			}
			else if (!float.IsNaN(this.weightInWaitInterpolationLowEnd))
			{
				float weight = this.weightInWaitInterpolationLowEnd;
				this.weightInWaitInterpolationLowEnd = float.NaN;

				SetInterpolateEndEdgeCreaseWeight(weight,true);

				if (isInChanneledOperationMode && weight != (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationLowEnd.Value)
				{
					this.nudCtrlPairInterpolationLowEnd.SetValue(weight,false);
				}
			}

			// Refreshes the sliders after a confirmed key. The units are rebuilt from the
			// selection at this point.
			if (this.temporaryKeyConfirmed)
			{
				this.temporaryKeyConfirmed = false;
				UpdateUIValue();
			}

			// The cancel check runs after this call's pending value was applied. A value applied
			// in the same frame as a right-click is therefore rolled back by the recovery as well.
			if (modelDesigner.changeFlags.actionCanceled)
			{
				CancelAction();
			}
	
			base.Update();
		}

		/// <summary>
		/// Clears the on-screen transformation readout and its origin. It restores the mesh only if
		/// this operation opened a drag key and the undo manager still holds a temporary record.
		/// </summary>
		public void CancelAction()
		{
			LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = null;
			LanlaNor.AbstractGraphicWindow.ptTransformationOrigin = null;

			if (keyCreated && modelDesigner.undoRedoManager.HasTemperaryRecord)
			{
				keyCreated = false;
				// keyCreated is cleared first, so a later OnValueChangeFinished does not confirm
				// the recovered key.
				modelDesigner.undoRedoManager.RecoverFromTemperaryKey();

				// In channeled mode all pending values and the units are also dropped, so nothing
				// from the cancelled drag is applied on the next Update.
				if (isInChanneledOperationMode)
				{
					ClearInnerInfo();
				}
			}
		}

		/// <summary>
		/// Mirror edges join or leave the units depending on symmetry, so the units and sliders are
		/// rebuilt.
		/// </summary>
		public override void OnSymmetryEnabledChanged()
		{
			UpdateUIValue();
		}

		/// <summary>
		/// Opens a temporary undo key for a slider drag and sets keyCreated. With interpolate true,
		/// the key is opened only if some unit has interpolate groups, matching the interpolation
		/// handlers, which change nothing without groups.
		/// </summary>
		public void CreateTemporaryUndoRedoKey(bool interpolate)
		{
			if (selectionUnits.Count > 0)
			{
				if (interpolate)
				{
					if (HasInterpolateGroups)
					{
						keyCreated = true;
					}
				}
				else
				{
					keyCreated = true;
				}

				if (keyCreated)
				{
					CreateTemporaryUndoRedoKey();
				}
			}
		}

		/// <summary>
		/// Groups the units by their character holder and passes three parallel lists to the undo
		/// manager: holders, per-holder component lists, and per-holder edge lists in the same
		/// order. For example, units (H,c1), (H,c2), (G,c3) give [H,G], [[c1,c2],[c3]] and
		/// [[e1,e2],[e3]]. Holder order follows Hashtable key enumeration, which is unspecified.
		/// </summary>
		private void CreateTemporaryUndoRedoKey()
		{
			if (selectionUnits.Count > 0)
			{
				Hashtable ht2 = new Hashtable();
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					if (ht2[selectionUnit.component.characterHolder] == null)
					{
						ht2[selectionUnit.component.characterHolder] = new ArrayList();
					}

					((ArrayList)ht2[selectionUnit.component.characterHolder]).Add(selectionUnit);
				}

				ArrayList characterHolders = new ArrayList();
				ArrayList components = new ArrayList();
				ArrayList arString_Edges = new ArrayList();

				foreach (CharacterHolder ch in ht2.Keys)
				{
					// This local shadows the selectionUnits field inside the loop.
					ArrayList selectionUnits = (ArrayList)ht2[ch];
					ArrayList componentsIn=new ArrayList();
					ArrayList arString_EdgesIn = new ArrayList();

					foreach (SelectionUnit selectionUnit in selectionUnits)
					{
						componentsIn.Add(selectionUnit.component);
						arString_EdgesIn.Add(selectionUnit.edges);
					}

					characterHolders.Add(ch);
					components.Add(componentsIn);
					arString_Edges.Add(arString_EdgesIn);
				}

				modelDesigner.undoRedoManager.CreateTemporaryEdgeCreaseKey(characterHolders, components, arString_Edges);
			}
		}

		/// <summary>
		/// Sets the same weight on every unit edge and clears its autCreaseWeightSet flag. For
		/// subdivided components it then updates the vertices that touch those edges.
		/// </summary>
		private void SetCreaseWeightOnSelectedEdges(float weight)
		{
			if (selectionUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					foreach (Edge edge in selectionUnit.edges)
					{
						selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = weight;
						selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;
					}

					if (selectionUnit.component.subdivisionComponent != null)
					{
						foreach (Vertex vertex in selectionUnit.vertices)
						{
							// Each touched vertex takes the largest crease weight among all its
							// edges, selected or not. For example, edges weighing 0.2, 0.7 and 0
							// give the vertex 0.7.
							float ta_Weight=0;
							foreach (Edge edge in vertex.GetEdgeArray())
							{
								ta_Weight=Math.Max(ta_Weight,selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight);
							}

							selectionUnit.component.vertexSubdivisionInfosCreaseWeight[vertex.vertexIndexInArray]=ta_Weight;

						}

						// Re-smoothing reads the vertex crease weights just written, so it must
						// come after the loop. The deform update is limited to the most-subdivided
						// vertices collected when the unit was built.
						Util.SmoothSubdivisionComponent(selectionUnit.component, false, true, false);

						selectionUnit.component.mostSubDivisionMeshComponent.UpdateAfterDeforming(selectionUnit.verticesToUpdateDeforming);
					}
				}
			}
		}

		/// <summary>
		/// Re-spreads weights along each run with the given bias, using
		/// InterpolateGroup.ComputeCreaseValue. Units without groups are left untouched. The vertex
		/// rule is the same max rule as for the plain weight.
		/// </summary>
		private void InterpolateCreaseWeightOnSelectedEdges(float bias)
		{
			if (this.selectionUnits.Count > 0 && HasInterpolateGroups)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					if (selectionUnit.HasInterpolateGroups)
					{
						selectionUnit.Interpolate(bias);

						if (selectionUnit.component.subdivisionComponent != null)
						{
							foreach (Vertex vertex in selectionUnit.vertices)
							{
								float ta_Weight = 0;
								foreach (Edge edge in vertex.GetEdgeArray())
								{
									ta_Weight = Math.Max(ta_Weight, selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight);
								}

								selectionUnit.component.vertexSubdivisionInfosCreaseWeight[vertex.vertexIndexInArray] = ta_Weight;

							}

							Util.SmoothSubdivisionComponent(selectionUnit.component, false, true, false);

							selectionUnit.component.mostSubDivisionMeshComponent.UpdateAfterDeforming(selectionUnit.verticesToUpdateDeforming);
						}
					}
				}
			}
		}

		/// <summary>
		/// Sets the low or high end of every run and re-interpolates the interior with the bias
		/// currently on the interpolation slider, so the interior follows the new end.
		/// </summary>
		private void SetInterpolateEndEdgeCreaseWeight(float weight, bool lowEnd)
		{
			if (this.selectionUnits.Count > 0 && HasInterpolateGroups)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					if (selectionUnit.HasInterpolateGroups)
					{
						selectionUnit.SetInterpolateEndEdgeCreaseWeight(weight, lowEnd);

						float bias=(float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolation.Value;

						selectionUnit.Interpolate(bias);

						if (selectionUnit.component.subdivisionComponent != null)
						{
							foreach (Vertex vertex in selectionUnit.vertices)
							{
								// Unlike the other paths, a vertex here takes the mean of its
								// nonzero edge weights. For example, 0.2, 0.6 and 0 give
								// (0.2+0.6)/2 = 0.4. With all edges at zero, count stays 0 and the
								// vertex gets 0.
								float ta_Weight = 0;
								Edge[] edges = vertex.GetEdgeArray();
								int count = 0;
								foreach (Edge edge in edges)
								{
									if (selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0)
									{
										count++;
										ta_Weight +=selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
									}
								}

								if (count > 0)
								{
									ta_Weight *= (1.0f/(float)count);
								}

								selectionUnit.component.vertexSubdivisionInfosCreaseWeight[vertex.vertexIndexInArray] = ta_Weight;

							}

							Util.SmoothSubdivisionComponent(selectionUnit.component, false, true, false);

							selectionUnit.component.mostSubDivisionMeshComponent.UpdateAfterDeforming(selectionUnit.verticesToUpdateDeforming);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the units and loads the sliders, discarding the values handed back.
		/// </summary>
		private void UpdateUIValue()
		{
			float creaseWeight;
			float creaseWeightLowEnd;
			float creaseWeightHighEnd;
			UpdateUIValue(out creaseWeight, out creaseWeightLowEnd, out creaseWeightHighEnd);
		}

		/// <summary>
		/// Rebuilds selectionUnits and loads all four sliders. It returns the plain weight and the
		/// two end weights it displayed. The defaults are weight 0, low end 0 and high end 1, and
		/// they are kept when no interpolate groups exist. Units are built only when the current
		/// character is a non-instance mesh object. Otherwise the list stays empty and the weight
		/// slider shows 0.
		/// </summary>
		public void UpdateUIValue(out float creaseWeight, out float creaseWeightLowEnd, out float creaseWeightHighEnd)
		{
			creaseWeight=0;
			creaseWeightLowEnd = 0;
			creaseWeightHighEnd = 1;
			this.selectionUnits.Clear();

			// Largest weight among all gathered edges. The plain weight slider shows this value.
			float ta_MaxWeight=0;

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.isInstance)
			{
				foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					foreach (Component c in ch.components)
					{
						Component c2=c;
						// Disabled components are skipped, and components that are not subdivided
						// never get a unit, because the whole block below is limited to Subdivided
						// ones.
						if (c2.Disabled)
						{
							continue;
						}

						if (c2.Subdivided)
						{
							// Crease values live on the base mesh. From here on, c2 is the base
							// component and the edges are its edges.
							c2 = c2.baseMeshComponent;

							ArrayList arList_EdgesTmp = new ArrayList();

							foreach (Edge edge in c2.ar_Edges)
							{
								// Hidden edges are ignored even when selected.
								if (edge.IsHidden() == false && edge.selected == true)
								{
									if(arList_EdgesTmp.Contains(edge)==false)
									{
										arList_EdgesTmp.Add(edge);
									}

									if (ta_MaxWeight < c2.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight)
									{
										ta_MaxWeight = c2.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
									}

									// With symmetry on, it looks for the mirror edge by hand. It
									// takes the mirror of VertA, walks that vertex's edges, and
									// picks the edge whose far end is VertB or VertB's mirror. The
									// VertB side is tried only when VertA has no mirror. At most
									// one mirror edge is added per selected edge.
									if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
									{
										Vertex vtxA = edge.VertA.GetSymmetricalVertex();
										Vertex vtxB = edge.VertB.GetSymmetricalVertex();

										if (vtxA != null)
										{
											foreach (Edge tmp in vtxA.GetEdgeArray())
											{
												Vertex vtx=tmp.VertA != vtxA ? tmp.VertA : tmp.VertB;
												Vertex vtxSym=vtx.GetSymmetricalVertex();

												if (vtx == edge.VertB ||(vtxSym!=null && vtxSym == edge.VertB))
												{
													if (arList_EdgesTmp.Contains(tmp))
													{
														break;
													}
													else
													{
														arList_EdgesTmp.Add(tmp);
													}

													break;
												}
											}
										}
										else if (vtxB != null)
										{
											foreach (Edge tmp in vtxB.GetEdgeArray())
											{
												Vertex vtx = tmp.VertA != vtxB ? tmp.VertA : tmp.VertB;
												Vertex vtxSym = vtx.GetSymmetricalVertex();

												if (vtx == edge.VertA || (vtxSym!=null && vtxSym == edge.VertA))
												{
													if (arList_EdgesTmp.Contains(tmp))
													{
														break;
													}
													else
													{
														arList_EdgesTmp.Add(tmp);
													}

													break;
												}
											}
										}
									}
								}
							}

							// One unit per base component. The SelectionUnit constructor mirrors
							// and de-duplicates the edges again.
							if (arList_EdgesTmp.Count > 0)
							{
								SelectionUnit selectionUnit = new SelectionUnit(this,c2, arList_EdgesTmp);
								selectionUnits.Add(selectionUnit);
							}
						}
					}
				}

				// Falls back to the edge under the cursor when nothing usable is selected, so the
				// sliders can edit a single hovered edge without a selection.
				if (this.selectionUnits.Count == 0)
				{
					Edge highlightedEdge = modelDesigner.streamLineEngine.HighlightedEdge;
					if (highlightedEdge != null)
					{
						Component c = highlightedEdge.component;

						// Only a hovered edge on a subdivided component that is listed in its own
						// holder qualifies.
						if (c.Subdivided && c.characterHolder.components.Contains(c))
						{
							ArrayList arList_EdgesTmp = new ArrayList();

							c = c.baseMeshComponent;
							// Maps the hovered subdivided edge back to its base-mesh ancestor. If
							// there is none, no unit is built.
							highlightedEdge = highlightedEdge.GetTopSubParentEdge();

							if (highlightedEdge != null)
							{
								arList_EdgesTmp.Add(highlightedEdge);

								if (ta_MaxWeight < c.ar_EdgeSubdCreaseValues[highlightedEdge.edgeIndexInArray].creaseWeight)
								{
									ta_MaxWeight = c.ar_EdgeSubdCreaseValues[highlightedEdge.edgeIndexInArray].creaseWeight;
								}

								if (modelDesigner.IsSymmetryFlagOn && c.symmetryAxis > -1)
								{
									Vertex vtxA = highlightedEdge.VertA.GetSymmetricalVertex();
									Vertex vtxB = highlightedEdge.VertB.GetSymmetricalVertex();

									if (vtxA != null)
									{
										foreach (Edge tmp in vtxA.GetEdgeArray())
										{
											Vertex vtx = tmp.VertA != vtxA ? tmp.VertA : tmp.VertB;
											Vertex vtxSym = vtx.GetSymmetricalVertex();

											if (vtx == highlightedEdge.VertB || (vtxSym!=null && vtxSym == highlightedEdge.VertB))
											{
												if (arList_EdgesTmp.Contains(tmp))
												{
													break;
												}
												else
												{
													arList_EdgesTmp.Add(tmp);
												}

												break;
											}
										}
									}
									else if (vtxB != null)
									{
										foreach (Edge tmp in vtxB.GetEdgeArray())
										{
											Vertex vtx = tmp.VertA != vtxB ? tmp.VertA : tmp.VertB;
											Vertex vtxSym = vtx.GetSymmetricalVertex();

											if (vtx == highlightedEdge.VertA || (vtxSym!=null && vtxSym == highlightedEdge.VertA))
											{
												if (arList_EdgesTmp.Contains(tmp))
												{
													break;
												}
												else
												{
													arList_EdgesTmp.Add(tmp);
												}

												break;
											}
										}
									}
								}

								if (arList_EdgesTmp.Count > 0)
								{
									SelectionUnit selectionUnit = new SelectionUnit(this, c, arList_EdgesTmp);
									selectionUnits.Add(selectionUnit);
								}
							}
						}
					}
				}
			}

			this.nudCtrlPair.SetValue(ta_MaxWeight,false);

			// End-weight and bias sliders are refreshed only when interpolate groups exist.
			// Otherwise they keep their previous values.
			if (HasInterpolateGroups)
			{
				// Starts at the extremes (low 1, high 0) so the first group always replaces them.
				float minLowEndWeight = 1;
				float maxHighEndgeWeight = 0;
				bool hasEdgeRunGroup = false;
				bool hasSingleEdgeGroup = false;

				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					foreach (SelectionUnit.InterpolateGroup interpolateGroup in selectionUnit.interpolateGroups)
					{
						// Runs of several edges define the end sliders: the smallest wA across
						// runs and the largest wB. Because UpdateInitialData orders each run so
						// that wA <= wB, wA is always its low end.
						if (interpolateGroup.IsSingleEdge == false)
						{
							if (minLowEndWeight > interpolateGroup.wA)
							{
								minLowEndWeight = interpolateGroup.wA;
							}

							if (maxHighEndgeWeight < interpolateGroup.wB)
							{
								maxHighEndgeWeight = interpolateGroup.wB;
							}

							hasEdgeRunGroup = true;
						}
						else
						{
							hasSingleEdgeGroup = true;
						}
					}
				}
	
				// When both kinds of group exist, the run branch wins, and the bias slider and the
				// single-edge values are not used.
				if (hasEdgeRunGroup)
				{
					this.nudCtrlPairInterpolationLowEnd.SetValue(minLowEndWeight,false);
					this.nudCtrlPairInterpolationHighEnd.SetValue(maxHighEndgeWeight,false);

					creaseWeightLowEnd = minLowEndWeight;
					creaseWeightHighEnd = maxHighEndgeWeight;
				}
				else if (hasSingleEdgeGroup)
				{
					// With only single-edge groups, the bias slider shows the creaseBias of the
					// last single edge visited. The end sliders show the stored bias weights plus
					// 0.5, because single-edge end weights are stored shifted by -0.5. For
					// example, a stored -0.3 shows as 0.2.
					float ta_MinBias = 0;
					foreach (SelectionUnit selectionUnit in this.selectionUnits)
					{
						foreach (SelectionUnit.InterpolateGroup interpolateGroup in selectionUnit.interpolateGroups)
						{
							Component component = interpolateGroup.theEdge.component;
							if (interpolateGroup.IsSingleEdge)
							{
								ta_MinBias = component.ar_EdgeSubdCreaseValues[interpolateGroup.theEdge.edgeIndexInArray].creaseBias;
								if (minLowEndWeight > component.ar_EdgeSubdCreaseValues[interpolateGroup.theEdge.edgeIndexInArray].creaseBiasWeightA + 0.5f)
								{
									minLowEndWeight = component.ar_EdgeSubdCreaseValues[interpolateGroup.theEdge.edgeIndexInArray].creaseBiasWeightA + 0.5f;
								}

								if (maxHighEndgeWeight < component.ar_EdgeSubdCreaseValues[interpolateGroup.theEdge.edgeIndexInArray].creaseBiasWeightB + 0.5f)
								{
									maxHighEndgeWeight = component.ar_EdgeSubdCreaseValues[interpolateGroup.theEdge.edgeIndexInArray].creaseBiasWeightB + 0.5f;
								}
							}
						}
					}

					this.nudCtrlPairInterpolation.SetValue(-ta_MinBias,false);
					this.nudCtrlPairInterpolationLowEnd.SetValue(minLowEndWeight,false);
					this.nudCtrlPairInterpolationHighEnd.SetValue(maxHighEndgeWeight,false);

					creaseWeightLowEnd = minLowEndWeight;
					creaseWeightHighEnd = maxHighEndgeWeight;
				}
			}

			creaseWeight = ta_MaxWeight;
		}


		/// <summary>
		/// Older uncrease path. It zeroes the weights of the current selection units through
		/// SetCreaseWeightOnSelectedEdges inside a confirmed undo key, then rebuilds the units.
		/// </summary>
		public void UncreaseSelectedEdges_Obselete()
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			// Acts only in vertex, edge or polygon mode. Outside edge mode it also requires the
			// stream line engine to be element-sensitive. The same guard appears in the other
			// button handlers.
			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
			{
				return;
			}

			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && !modelDesigner.streamLineEngine.isElementSensitive)
			{
				return;
			}

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.isInstance)
			{
				// The cursor is saved and restored around the work.
				Cursor cursor = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				CreateTemporaryUndoRedoKey(false);
				if (keyCreated)
				{
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}

				SetCreaseWeightOnSelectedEdges(0);
				UpdateUIValue();

				foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ch.changeFlags.edgeSubdCreaseSettingChanged = true;
				}

				modelDesigner.changeFlags.selectionChanged = true;

				graphicWindow.UpdateAllViews();
				modelDesigner.mainForm.Cursor = cursor;
			}
		}


		/// <summary>
		/// Zeroes the crease weight of every selected base-mesh edge and its symmetric mirror in
		/// all selected editable characters. It builds its own lists instead of using
		/// selectionUnits. Unlike UpdateUIValue, it includes hidden selected edges and components
		/// that are not subdivided.
		/// </summary>
		public void UncreaseSelectedEdges()
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
			{
				return;
			}

			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && !modelDesigner.streamLineEngine.isElementSensitive)
			{
				return;
			}

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.isInstance)
			{
				Cursor cursor = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				ArrayList characterHolders = new ArrayList();
				ArrayList components = new ArrayList();
				ArrayList arString_Edges = new ArrayList();

				foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ArrayList components2 = new ArrayList();
					ArrayList arString_Edges2 = new ArrayList();

					foreach (Component c in ch.components)
					{
						if (c.Disabled)
						{
							continue;
						}

						Component c2 = c;

						// For a component that is not subdivided, its own edges are used as they
						// are.
						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						ArrayList edges = new ArrayList();

						foreach (Edge edge in c2.ar_Edges)
						{
							if (edge.selected)
							{
								edges.Add(edge);

								if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
								{
									Edge edgeSymmenu = (Edge)edge.GetSymmetricalEdge();
									if (edgeSymmenu != null && edges.Contains(edgeSymmenu)==false)
									{
										edges.Add(edgeSymmenu);
									}
								}
							}
						}

						if (edges.Count > 0)
						{
							components2.Add(c2);
							arString_Edges2.Add(edges);
						}
					}

					if (components2.Count > 0)
					{
						characterHolders.Add(ch);
						components.Add(components2);
						arString_Edges.Add(arString_Edges2);
					}

				}

				// The key is created and confirmed before any value changes, so the undo step
				// captures the weights as they were.
				if (characterHolders.Count > 0)
				{
					modelDesigner.undoRedoManager.CreateTemporaryEdgeCreaseKey(characterHolders, components, arString_Edges);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();

					for (int i = 0; i < characterHolders.Count; i++)
					{
						CharacterHolder ch = (CharacterHolder)characterHolders[i];
						ArrayList components2 = (ArrayList)components[i];
						ArrayList arString_Edges2 = (ArrayList)arString_Edges[i];

						for (int j = 0; j < components2.Count; j++)
						{
							Component c = (Component)components2[j];
							ArrayList edges = (ArrayList)arString_Edges2[j];

							foreach (Edge edge in edges)
							{
								c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = 0;
								c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;
							}

							// Here every base vertex is flagged and the smoothing call passes true
							// for all three flags. The whole most-subdivided mesh is then updated,
							// which is broader than the per-unit update used by the sliders.
							if (c.subdivisionComponent != null)
							{
								ArrayList vertexs = new ArrayList();
								foreach (Vertex vertex in c.ar_Vertexs)
								{
									vertexs.Add(vertex);
								}

								Util.SetupSubdivisionTransformFlags_BaseMesh(c, vertexs, false);
								Util.SmoothSubdivisionComponent(c, true, true, true);
								c.mostSubDivisionMeshComponent.UpdateAfterDeforming(c.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList());
							}
						}

						ch.changeFlags.edgeSubdCreaseSettingChanged = true;
					}
				}

				modelDesigner.mainForm.Cursor = cursor;
			}

			// Runs even when the guards skipped the work, so the sliders always reflect the
			// result.
			UpdateUIValue();

			modelDesigner.changeFlags.selectionChanged = true;

			graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Same gathering, guards and undo handling as UncreaseSelectedEdges. It resets only
		/// creaseBias and the two bias end weights, so the plain crease weight is kept.
		/// </summary>
		public void ResetIndividualEdgeCreaseInfo()
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.vertex &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge &&
				modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.polygon)
			{
				return;
			}

			if (modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.edge && !modelDesigner.streamLineEngine.isElementSensitive)
			{
				return;
			}

			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.isInstance)
			{
				Cursor cursor = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = Cursors.WaitCursor;

				ArrayList characterHolders = new ArrayList();
				ArrayList components = new ArrayList();
				ArrayList arString_Edges = new ArrayList();

				foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
				{
					ArrayList components2 = new ArrayList();
					ArrayList arString_Edges2 = new ArrayList();

					foreach (Component c in ch.components)
					{
						if (c.Disabled)
						{
							continue;
						}

						Component c2 = c;

						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						ArrayList edges = new ArrayList();

						foreach (Edge edge in c2.ar_Edges)
						{
							if (edge.selected)
							{
								edges.Add(edge);

								if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
								{
									Edge edgeSymmenu = (Edge)edge.GetSymmetricalEdge();
									if (edgeSymmenu != null && edges.Contains(edgeSymmenu)==false)
									{
										edges.Add(edgeSymmenu);
									}
								}
							}
						}

						if (edges.Count > 0)
						{
							components2.Add(c2);
							arString_Edges2.Add(edges);
						}
					}

					if (components2.Count > 0)
					{
						characterHolders.Add(ch);
						components.Add(components2);
						arString_Edges.Add(arString_Edges2);
					}

				}

				if (characterHolders.Count > 0)
				{
					modelDesigner.undoRedoManager.CreateTemporaryEdgeCreaseKey(characterHolders, components, arString_Edges);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();

					for (int i = 0; i < characterHolders.Count; i++)
					{
						CharacterHolder ch = (CharacterHolder)characterHolders[i];
						ArrayList components2 = (ArrayList)components[i];
						ArrayList arString_Edges2 = (ArrayList)arString_Edges[i];

						for (int j = 0; j < components2.Count; j++)
						{
							Component c = (Component)components2[j];
							ArrayList edges = (ArrayList)arString_Edges2[j];

							foreach (Edge edge in edges)
							{
								c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias = 0;
								c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA=0;
								c.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB=0;
							}

							if (c.subdivisionComponent != null)
							{
								ArrayList vertexs = new ArrayList();
								foreach (Vertex vertex in c.ar_Vertexs)
								{
									vertexs.Add(vertex);
								}

								Util.SetupSubdivisionTransformFlags_BaseMesh(c, vertexs, false);
								Util.SmoothSubdivisionComponent(c, true, true, true);
								c.mostSubDivisionMeshComponent.UpdateAfterDeforming(c.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList());
							}
						}

						ch.changeFlags.edgeSubdCreaseSettingChanged = true;
					}
				}

				modelDesigner.mainForm.Cursor = cursor;
			}

			UpdateUIValue();

			modelDesigner.changeFlags.selectionChanged = true;

			graphicWindow.UpdateAllViews();
		}


		/// <summary>
		/// Only raises the cancel flag and redraws. Update on the next frame sees actionCanceled
		/// and calls CancelAction.
		/// </summary>
		private void OnSliderMouseRightButtoneDown()
		{
			modelDesigner.changeFlags.actionCanceled = true;
			graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Handles value change, scroll and typed input for the plain weight. If the operation is
		/// inactive and has no units, it builds them first.
		/// </summary>
		void OnNudCtrlValueChanged()
		{
			if (modelDesigner.currentOperation != this && selectionUnits.Count == 0)
			{
				UpdateUIValue();
			}

			if (this.selectionUnits.Count > 0)
			{
				// With the left button up, the change is a single step, so a key is opened and
				// confirmed at once. During a drag, a key is opened only at the first change and
				// confirmed by OnValueChangeFinished.
				if (this.nudCtrlPair.LMBDown == false)
				{
					CreateTemporaryUndoRedoKey(false);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				else
				{
					if (this.keyCreated == false)
					{
						CreateTemporaryUndoRedoKey(false);
					}
				}

				// Only stores the value. The mesh is changed by Update, which the redraw request
				// triggers.
				this.weightInWait = (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeight.Value;
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Ends a drag: it confirms the key opened at its start, if any. It then marks each unit's
		/// holder so the crease-setting and selection changes are picked up elsewhere.
		/// </summary>
		public void OnValueChangeFinished()
		{
			if (this.keyCreated)
			{
				this.keyCreated = false;
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
			}

			if (selectionUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					((CharacterHolder)selectionUnit.component.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
					((CharacterHolder)selectionUnit.component.characterHolder).selectionChanged = true;
				}

				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Same flow as OnNudCtrlValueChanged, but only when interpolate groups exist. The stored
		/// value is the raw slider value; its sign handling happens in ComputeCreaseValue.
		/// </summary>
		void OnNudCtrlValueChangedInterpolation()
		{
			if (modelDesigner.currentOperation != this && selectionUnits.Count == 0)
			{
				UpdateUIValue();
			}

			if (this.selectionUnits.Count > 0 && HasInterpolateGroups)
			{
				if (this.nudCtrlPairInterpolation.LMBDown == false)
				{
					CreateTemporaryUndoRedoKey(true);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				else
				{
					if (this.keyCreated == false)
					{
						CreateTemporaryUndoRedoKey(true);
					}
				}

				this.weightInWaitInterpolation = (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolation.Value;
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Ends an interpolation-bias drag. It does the same as OnValueChangeFinished.
		/// </summary>
		public void OnValueChangeFinishedInterpolation()
		{
			if (this.keyCreated)
			{
				this.keyCreated = false;
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
			}

			if (selectionUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					((CharacterHolder)selectionUnit.component.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
					((CharacterHolder)selectionUnit.component.characterHolder).selectionChanged = true;
				}

				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Same flow for the high-end weight. Update applies it with lowEnd false.
		/// </summary>
		void OnNudCtrlValueChangedInterpolationHighEnd()
		{
			if (modelDesigner.currentOperation != this && selectionUnits.Count == 0)
			{
				UpdateUIValue();
			}

			if (this.selectionUnits.Count > 0 && HasInterpolateGroups)
			{
				if (this.nudCtrlPairInterpolationHighEnd.LMBDown == false)
				{
					CreateTemporaryUndoRedoKey(true);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				else
				{
					if (this.keyCreated == false)
					{
						CreateTemporaryUndoRedoKey(true);
					}
				}

				this.weightInWaitInterpolationHighEnd = (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationHighEnd.Value;
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Ends a high-end drag. It does the same as OnValueChangeFinished.
		/// </summary>
		public void OnValueChangeFinishedInterpolationHighEnd()
		{
			if (this.keyCreated)
			{
				this.keyCreated = false;
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
			}

			if (selectionUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					((CharacterHolder)selectionUnit.component.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
					((CharacterHolder)selectionUnit.component.characterHolder).selectionChanged = true;
				}

				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Same flow for the low-end weight. Update applies it with lowEnd true.
		/// </summary>
		void OnNudCtrlValueChangedInterpolationLowEnd()
		{
			if (modelDesigner.currentOperation != this && selectionUnits.Count == 0)
			{
				UpdateUIValue();
			}

			if (this.selectionUnits.Count > 0 && HasInterpolateGroups)
			{
				if (this.nudCtrlPairInterpolationLowEnd.LMBDown == false)
				{
					CreateTemporaryUndoRedoKey(true);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				else
				{
					if (this.keyCreated == false)
					{
						CreateTemporaryUndoRedoKey(true);
					}
				}

				this.weightInWaitInterpolationLowEnd = (float)modelDesigner.mainForm.edgeModControl.subdCreaseCtrl.nudCreaseWeightInterpolationLowEnd.Value;
				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Ends a low-end drag. It does the same as OnValueChangeFinished.
		/// </summary>
		public void OnValueChangeFinishedInterpolationLowEnd()
		{
			if (this.keyCreated)
			{
				this.keyCreated = false;
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();
			}

			if (selectionUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in selectionUnits)
				{
					((CharacterHolder)selectionUnit.component.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
					((CharacterHolder)selectionUnit.component.characterHolder).selectionChanged = true;
				}

				graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Works out what must be recomputed after crease changes on the given base edges.
		/// affectedVerts receives the edge endpoints, without duplicates and in component order. On
		/// each subdivision level it sets the subdivision-info update flags.
		/// verticesToUpdateDeforming receives the most-subdivided vertices whose transform flag
		/// ends up set. It overwrites generalFlag on the component's vertices and edges.
		/// </summary>
		public static void SetSubdivisionUpdateFlag_Static(Component component, ArrayList edges, out ArrayList affectedVerts, out ArrayList verticesToUpdateDeforming)
		{
			affectedVerts = new ArrayList();
			verticesToUpdateDeforming = new ArrayList();

			foreach (Vertex vertex in component.ar_Vertexs)
			{
				// generalFlag is shared scratch state. It is cleared on every vertex first, so
				// flags left by earlier users do not leak in.
				vertex.generalFlag = false;
			}

			foreach (Edge edge in edges)
			{
				edge.VertA.generalFlag = true;
				edge.VertB.generalFlag = true;
			}

			foreach (Vertex vertex in component.ar_Vertexs)
			{
				if (vertex.generalFlag)
				{
					affectedVerts.Add(vertex);
				}
			}


			//----------------------------------
			// Subd

			if (component.subdivisionComponent != null)
			{
				Component currentComponent = component;

				// Walks from the base component down the subdivisionComponent chain and collects,
				// on each level, the edges to refresh.
				while (currentComponent != null)
				{
					{
						ArrayList arString_Edge = new ArrayList();
						// On a child level, an edge is collected when the edge it was subdivided
						// from is flagged on the parent level. The flags therefore travel down one
						// level per iteration.
						if (currentComponent.subdivisionParentComponent != null)
						{
							for (int i = 0; i < currentComponent.totalNumEdges; i++)
							{
								if (currentComponent.edgeSubdivisionInfos != null && currentComponent.edgeSubdivisionInfosParentEdgeIndex[i] > -1 && currentComponent.subdivisionParentComponent.ar_Edges[currentComponent.edgeSubdivisionInfosParentEdgeIndex[i]].generalFlag)
								{
									currentComponent.ar_Edges[i].generalFlag = true;
									arString_Edge.Add(currentComponent.ar_Edges[i]);
								}
							}
						}
						else
						{
							// On the base level, all edge flags are cleared and then every edge
							// touching VertA of an input edge is flagged and collected.
							foreach (Edge edge in currentComponent.ar_Edges)
							{
								edge.generalFlag = false;
							}

							foreach (Edge edge in edges)
							{
								foreach (Edge edge2 in edge.VertA.GetEdgeArray())
								{
									edge2.generalFlag = true;
								}
							}

							foreach (Edge edge in currentComponent.ar_Edges)
							{
								if (edge.generalFlag)
								{
									arString_Edge.Add(edge);
								}
							}
						}

						// The update flags of this level are reset and then set for the one-ring
						// of both ends of each collected edge: its vertices, edges and the
						// polygons on either side.
						for (int i = 0; i < currentComponent.totalNumVertexs; i++)
						{
							currentComponent.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
						}

						for (int i = 0; i < currentComponent.totalNumEdges; i++)
						{
							currentComponent.edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
						}

						for (int i = 0; i < currentComponent.totalNumPolys; i++)
						{
							currentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
						}

						foreach (Edge edge in arString_Edge)
						{
							for (int i = 0; i < 2; i++)
							{
								foreach (Edge edge2 in (i == 0 ? edge.VertA : edge.VertB).GetEdgeArray())
								{
									currentComponent.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.VertA.vertexIndexInArray] = true;
									currentComponent.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.VertB.vertexIndexInArray] = true;
									currentComponent.edgeSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.edgeIndexInArray] = true;

									if (edge2.PolyA != null)
									{
										currentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag[edge2.PolyA.polyIndexInArray] = true;
									}

									if (edge2.PolyB != null)
									{
										currentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag[edge2.PolyB.polyIndexInArray] = true;
									}
								}
							}
						}
					}

					currentComponent = currentComponent.subdivisionComponent;
				}
			}



			if (component.subdivisionComponent != null)
			{
				// Transform flags start on the base mesh from the affected vertices.
				Util.SetupSubdivisionTransformFlags_BaseMesh(component, affectedVerts, false);

				Component currentComponent = component.subdivisionComponent;

				while (currentComponent != null)
				{
					Component parentComponent = currentComponent.subdivisionParentComponent;

					for (int i = 0; i < currentComponent.totalNumVertexs; i++)
					{
						currentComponent.vertexSubdivisionInfosTransformFlag[i] = false;
					}

					// Each child vertex inherits its parent vertex's transform flag. A vertex
					// flagged this way also flags the endpoints of all its edges, so the region
					// grows by one ring per level.
					for (int i = 0; i < currentComponent.totalNumVertexs; i++)
					{
						if (currentComponent.vertexSubdivisionInfosParentVertexIndex[i] != -1)
						{
							currentComponent.vertexSubdivisionInfosTransformFlag[i] = parentComponent.vertexSubdivisionInfosTransformFlag[currentComponent.vertexSubdivisionInfosParentVertexIndex[i]];
						}

						if (currentComponent.vertexSubdivisionInfosTransformFlag[i])
						{
							foreach (Edge edge in ((Vertex)currentComponent.ar_Vertexs[i]).GetEdgeArray())
							{
								currentComponent.vertexSubdivisionInfosTransformFlag[edge.VertA.vertexIndexInArray] = true;
								currentComponent.vertexSubdivisionInfosTransformFlag[edge.VertB.vertexIndexInArray] = true;
							}
						}
					}

					currentComponent = currentComponent.subdivisionComponent;
				}


				{
					// Only flagged vertices of the most-subdivided mesh are handed to
					// UpdateAfterDeforming later.
					Component mostSubdivisionComponent = component.mostSubDivisionMeshComponent;

					foreach (Vertex vertex in mostSubdivisionComponent.ar_Vertexs)
					{
						if (mostSubdivisionComponent.vertexSubdivisionInfosTransformFlag[vertex.vertexIndexInArray])
						{
							verticesToUpdateDeforming.Add(vertex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Single-level form of the update-flag step. It resets all vertex, edge and polygon update
		/// flags of the component, then sets them for the one-ring around both ends of each given
		/// edge.
		/// </summary>
		private static void SetSubdivisionUpdateFlag(Component component, ArrayList edgesTemp)
		{
			for (int i = 0; i < component.totalNumVertexs; i++)
			{
				component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
			}

			for (int i = 0; i < component.totalNumEdges; i++)
			{
				component.edgeSubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
			}

			for (int i = 0; i < component.totalNumPolys; i++)
			{
				component.polySubdivisionInfosSubdivisionInfoUpdateFlag[i] = false;
			}

			foreach (Edge edge in edgesTemp)
			{
				for (int i = 0; i < 2; i++)
				{
					foreach (Edge edge2 in (i == 0 ? edge.VertA : edge.VertB).GetEdgeArray())
					{
						component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.VertA.vertexIndexInArray] = true;
						component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.VertB.vertexIndexInArray] = true;
						component.edgeSubdivisionInfosSubdivisionInfoUpdateFlag[edge2.edgeIndexInArray] = true;

						if (edge2.PolyA != null)
						{
							component.polySubdivisionInfosSubdivisionInfoUpdateFlag[edge2.PolyA.polyIndexInArray] = true;
						}

						if (edge2.PolyB != null)
						{
							component.polySubdivisionInfosSubdivisionInfoUpdateFlag[edge2.PolyB.polyIndexInArray] = true;
						}
					}
				}
			}
		}

		#endregion



		#region SelectionUnit

		/// <summary>
		/// One component plus the edges to edit on it. It also holds the endpoint vertices, the
		/// most-subdivided vertices to redeform, and the runs built for interpolation. All of these
		/// are computed once, in the constructor.
		/// </summary>
		class SelectionUnit
		{
			private EdgeSubdCreaseOp op;

			public Component component;
			public ArrayList edges;
			public ArrayList vertices;
			public ArrayList verticesToUpdateDeforming;

			public bool HasInterpolateGroups
			{
				get
				{
					return interpolateGroups.Count>0;
				}
			}

			/// <summary>
			/// One InterpolateGroup per run. If empty, the interpolation sliders skip this unit.
			/// </summary>
			public ArrayList interpolateGroups=new ArrayList();

			public SelectionUnit(EdgeSubdCreaseOp op, Component component, ArrayList edges)
			{
				this.op = op;
				this.component = component;

				ArrayList edges2 = new ArrayList();
				foreach (Edge edge in edges)
				{
					edges2.Add(edge);

					// With symmetry on, each edge's mirror is appended, so the list can hold the
					// same edge twice.
					if (this.op.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
					{
						Edge edgeSymmenu = (Edge)edge.GetSymmetricalEdge();
						if (edgeSymmenu != null)
						{
							edges2.Add(edgeSymmenu);
						}
					}
				}



				ArrayList edges3 = new ArrayList();

				// De-duplicates in order. All flags are set, then only the first occurrence whose
				// flag is still set is kept, and its flag is cleared. For example, [e1, e2, e1]
				// becomes [e1, e2]. Afterwards those edges have generalFlag false.
				foreach (Edge edge in edges2)
				{
					edge.generalFlag = true;
				}

				foreach (Edge edge in edges2)
				{
					if (edge.generalFlag)
					{
						edges3.Add(edge);
						edge.generalFlag = false;
					}
				}

				this.edges = edges3;

				// Must run after the de-duplication, because it reuses generalFlag and reads the
				// final edge list.
				EdgeSubdCreaseOp.SetSubdivisionUpdateFlag_Static(this.component, this.edges, out this.vertices, out this.verticesToUpdateDeforming);

				BuidSelectionLineGroups();
			}

			/// <summary>
			/// Splits ordered runs of edges into interpolate groups. The run finder is given only
			/// the component, so the runs come from that component's state, not from this.edges.
			/// </summary>
			private void BuidSelectionLineGroups()
			{
				if (edges.Count > 0)
				{
					ArrayList orderedEdgesGroupPlural;
					ArrayList loopModeGroupPlural;

					ExtrudeEdgeOp.FindSingleRoutSelectedEdges(component, false, out orderedEdgesGroupPlural, out loopModeGroupPlural);

					for (int i = 0; i < orderedEdgesGroupPlural.Count; i++)
					{
						ArrayList orderedEdges = (ArrayList)orderedEdgesGroupPlural[i];
						bool loopMode = (bool)loopModeGroupPlural[i];

						ArrayList orderedLinesGroupPlural = new ArrayList();
						ArrayList orderedLines = new ArrayList();
						for (int j = 0; j < orderedEdges.Count - 1; j++)
						{
							Edge edge1 = (Edge)orderedEdges[j];
							Edge edge2 = (Edge)orderedEdges[j + 1];

							orderedLines.Add(edge1);

							// Two consecutive edges that share a polygon close the current
							// sub-run. For example, e0,e1,e2 where each consecutive pair shares a
							// polygon gives [e0], [e1], [e2]. A run with no shared polygons
							// produces no sub-run at all.
							if ((edge1.PolyA != null && (edge1.PolyA == edge2.PolyA || edge1.PolyA == edge2.PolyB))
							|| (edge1.PolyB != null && (edge1.PolyB == edge2.PolyA || edge1.PolyB == edge2.PolyB)))
							{
								orderedLinesGroupPlural.Add(orderedLines);
								orderedLines = new ArrayList();

								// At the last pair, the final edge is added as a sub-run of its
								// own.
								if (j == orderedEdges.Count - 2)
								{
									orderedLines.Add(edge2);
									orderedLinesGroupPlural.Add(orderedLines);
								}
							}
						}

						// Two or more sub-runs each become a group. Otherwise the whole run
						// becomes one group, but only when it is not a loop, so unsplit loops get
						// no group. A one-edge run has no pairs to check and becomes a single-edge
						// group.
						if (orderedLinesGroupPlural.Count > 1)
						{
							foreach (ArrayList orderedEdges2 in orderedLinesGroupPlural)
							{
								ArrayList orderedVertexs = ExtrudeEdgeOp.GetOrderedVerticesFromOrderedEdges(orderedEdges2, loopMode);
								interpolateGroups.Add(new InterpolateGroup(component, orderedEdges2, orderedVertexs));
							}
						}
						else if (orderedEdges.Count > 0)
						{
							if (!loopMode)
							{
								ArrayList orderedVertexs = ExtrudeEdgeOp.GetOrderedVerticesFromOrderedEdges(orderedEdges, loopMode);
								interpolateGroups.Add(new InterpolateGroup(component, orderedEdges, orderedVertexs));
							}
						}
					}
				}
			}

			/// <summary>
			/// Passes the end weight to every run of this unit.
			/// </summary>
			public void SetInterpolateEndEdgeCreaseWeight(float weight, bool lowEnd)
			{
				foreach (InterpolateGroup interpolateGroup in interpolateGroups)
				{
					interpolateGroup.SetInterpolateEndEdgeCreaseWeight(weight, lowEnd);
				}
			}

			/// <summary>
			/// Recomputes every run of this unit with the given bias.
			/// </summary>
			public void Interpolate(float bias)
			{
				foreach (InterpolateGroup interpolateGroup in interpolateGroups)
				{
					interpolateGroup.ComputeCreaseValue(bias);
				}
			}

			/// <summary>
			/// Recomputes the end weights and edge positions of every run from the current crease
			/// values.
			/// </summary>
			public void UpdateInterpolateInitialData()
			{
				foreach (InterpolateGroup interpolateGroup in interpolateGroups)
				{
					interpolateGroup.UpdateInitialData();
				}
			}

			#region InterpolateGroup
			/// <summary>
			/// One ordered run of base edges. It keeps the end weights wA (low) and wB (high) and
			/// each edge's normalised position along the run. A run of one edge instead stores its
			/// settings in that edge's bias fields.
			/// </summary>
			public class InterpolateGroup
			{
				private Component component;
				private Edge[] edges;
				public float wA;
				public float wB;
				/// <summary>
				/// Edge midpoint positions scaled so the first edge is at 0 and the last at 1. Only
				/// runs of two or more edges set it.
				/// </summary>
				private float[] edgePositionsInLine;

				/// <summary>
				/// The first edge of the run. UpdateUIValue reads bias values through it for
				/// single-edge groups.
				/// </summary>
				public Edge theEdge
				{
					get { return edges[0]; }
				}

				public bool IsSingleEdge
				{
					get { return edges.Length == 1; }
				}

				public InterpolateGroup(Component component, ArrayList edges, ArrayList verts)
				{
					this.component = component;
					this.edges = new Edge[edges.Count];
					for (int i = 0; i < edges.Count; i++)
					{
						this.edges[i] = (Edge)edges[i];
					}

					UpdateInitialData();
				}

				/// <summary>
				/// Works only for runs of two or more edges. A single-edge run keeps wA = wB = 0
				/// and gets no positions.
				/// </summary>
				public void UpdateInitialData()
				{
					if (edges.Length > 1)
					{
						this.wA = component.ar_EdgeSubdCreaseValues[edges[0].edgeIndexInArray].creaseWeight;

						// A zero end weight is replaced by the mean of the nonzero weights at the
						// run's outer vertex, the endpoint not shared with the neighbouring edge.
						// For example, edges there weighing 0, 0.4 and 0.8 give 0.6.
						if (this.wA == 0)
						{
							Edge edgeA = edges[0];
							Edge edgeB = edges[1];

							Vertex vertexOrigin =
						((edgeA.VertA != edgeB.VertA && edgeA.VertA != edgeB.VertB) ? edgeA.VertA : edgeA.VertB);

							int count = 0;
							float ta_Total = 0;
							foreach (Edge edge in vertexOrigin.GetEdgeArray())
							{
								if (this.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0)
								{
									count++;
									ta_Total += this.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
								}
							}

							if (count > 0)
							{
								ta_Total /= count;
							}

							this.wA = ta_Total;
						}

						this.wB = component.ar_EdgeSubdCreaseValues[edges[edges.Length-1].edgeIndexInArray].creaseWeight;

						if (this.wB == 0)
						{
							Edge edgeA = edges[edges.Length - 1];
							Edge edgeB = edges[edges.Length - 2];

							Vertex vertexOrigin =
						((edgeA.VertA != edgeB.VertA && edgeA.VertA != edgeB.VertB) ? edgeA.VertA : edgeA.VertB);

							int count = 0;
							float ta_Total = 0;
							foreach (Edge edge in vertexOrigin.GetEdgeArray())
							{
								if (this.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0)
								{
									count++;
									ta_Total += this.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight;
								}
							}

							if (count > 0)
							{
								ta_Total /= count;
							}

							this.wB = ta_Total;
						}

						// If either end is nonzero, any end that is still zero becomes 0.001. When
						// both ends are zero they both stay zero.
						if (this.wA != 0 || this.wB != 0)
						{
							if (this.wA == 0)
							{
								this.wA = 0.001f;
							}

							if (this.wB == 0)
							{
								this.wB = 0.001f;
							}
						}

						// Keeps wA <= wB by swapping the weights and reversing the edge order. For
						// example, ends 0.8 and 0.2 become wA 0.2 at edges[0] and wB 0.8 at the
						// last edge.
						if (this.wA > this.wB)
						{
							float ta2 = this.wA;
							this.wA = this.wB;
							this.wB = ta2;
							Edge[] edges2=new Edge[this.edges.Length];
							for (int i = 0; i < this.edges.Length; i++)
							{
								edges2[i] = edges[this.edges.Length - 1 - i];
							}

							this.edges = edges2;
						}


						float[] edgeLengths = new float[edges.Length];
						float totalLength = 0;
						for (int i = 0; i < edges.Length; i++)
						{
							edgeLengths[i] = edges[i].ComputeLength();
							totalLength += edgeLengths[i];
						}
						// The total becomes the distance between the first and last edge
						// midpoints. For example, lengths 2, 2, 4 give 8 - (1 + 2) = 5.
						totalLength -= (0.5f * edgeLengths[0] + 0.5f * edgeLengths[edgeLengths.Length - 1]);

						this.edgePositionsInLine = new float[edges.Length];
						for (int i = 0; i < edges.Length; i++)
						{
							if (i == 0)
							{
								this.edgePositionsInLine[i] = 0;
							}
							else
							{
								// Each position adds half of the previous edge and half of this
								// edge. With lengths 2, 2, 4 the positions are 0, 2 and 5, which
								// divide to 0, 0.4 and 1.
								this.edgePositionsInLine[i] = this.edgePositionsInLine[i-1] + 0.5f * edgeLengths[i-1] + 0.5f * edgeLengths[i];
							}
						}

						for (int i = 0; i < edges.Length; i++)
						{
							this.edgePositionsInLine[i] /= totalLength;

							// Zero total length gives NaN or infinity, and those positions are set
							// to 0.
							if (float.IsNaN(this.edgePositionsInLine[i]) || float.IsInfinity(this.edgePositionsInLine[i]))
							{
								this.edgePositionsInLine[i] = 0;
							}
						}
					}
				}

				/// <summary>
				/// Sets one end of the run. For a single edge the value is stored shifted by -0.5
				/// in creaseBiasWeightA (low) or creaseBiasWeightB (high). For example, 0.8 is
				/// stored as 0.3, and UpdateUIValue adds the 0.5 back. For a longer run, the end
				/// edge's weight and wA or wB are set together, with a minimum of 0.001.
				/// </summary>
				public void SetInterpolateEndEdgeCreaseWeight(float weight, bool lowEnd)
				{
					if (edges.Length == 1)
					{
						Edge edgeA = edges[0];

						if (lowEnd)
						{
							this.component.ar_EdgeSubdCreaseValues[edgeA.edgeIndexInArray].creaseBiasWeightA = weight - 0.5f;
						}
						else
						{
							this.component.ar_EdgeSubdCreaseValues[edgeA.edgeIndexInArray].creaseBiasWeightB = weight - 0.5f;
						}

						#region For Symmetry
						// The mirror edge receives both bias end weights of this edge, not only
						// the one just set.
						if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						{
							Edge edgeSymmenu = (Edge)edgeA.GetSymmetricalEdge();
							if (edgeSymmenu != null)
							{
								this.component.ar_EdgeSubdCreaseValues[edgeSymmenu.edgeIndexInArray].creaseBiasWeightA = this.component.ar_EdgeSubdCreaseValues[edgeA.edgeIndexInArray].creaseBiasWeightA;
								this.component.ar_EdgeSubdCreaseValues[edgeSymmenu.edgeIndexInArray].creaseBiasWeightB = this.component.ar_EdgeSubdCreaseValues[edgeA.edgeIndexInArray].creaseBiasWeightB;
							}
						}
						#endregion
					}
					else
					{
						if (lowEnd)
						{
							this.wA = this.component.ar_EdgeSubdCreaseValues[edges[0].edgeIndexInArray].creaseWeight = Math.Max(0.001f, weight);
							this.component.ar_EdgeSubdCreaseValues[edges[0].edgeIndexInArray].autCreaseWeightSet = false;
						}
						else
						{
							this.wB = this.component.ar_EdgeSubdCreaseValues[edges[edges.Length - 1].edgeIndexInArray].creaseWeight = Math.Max(0.001f, weight);
							this.component.ar_EdgeSubdCreaseValues[edges[edges.Length - 1].edgeIndexInArray].autCreaseWeightSet = false;
						}
					}
				}

				/// <summary>
				/// The bias is negated before use. A single edge stores the negated value in
				/// creaseBias, and UpdateUIValue negates it again, so the slider shows what was
				/// entered. A longer run gets its end weights and curved interior weights written,
				/// and all its bias fields are cleared.
				/// </summary>
				public void ComputeCreaseValue(float bias)
				{
					if (edges.Length == 1)
					{
						bias = -bias;

						Edge edgeA = edges[0];
						this.component.ar_EdgeSubdCreaseValues[edgeA.edgeIndexInArray].creaseBias = bias;

						#region For Symmetry
						if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
						{
							Edge edgeSymenu = (Edge)edgeA.GetSymmetricalEdge();
							if (edgeSymenu != null)
							{
								this.component.ar_EdgeSubdCreaseValues[edgeSymenu.edgeIndexInArray].creaseBias = bias;
							}
						}
						#endregion
					}
					else
					{
						bias = -bias;

						float[] vertexPowerStances = new float[this.edgePositionsInLine.Length];

						// Only interior edges are shaped. The first and last edges take wA and wB
						// directly.
						for (int i = 1; i < edges.Length - 1; i++)
						{
							float ta_A = this.edgePositionsInLine[i];

							// With t the edge position and b the negated bias: b >= 0 gives
							// t^(1+10b), and b < 0 gives 1-(1-t)^(1-10b). For example, t = 0.4 and
							// a slider bias of 0.1 give b = -0.1, power 2, and 1 - 0.6² = 0.64. A
							// bias of 0 gives power 1, so the spread is linear.
							if(bias<0)
							{
								float power=1-bias*10;
								ta_A=1-ta_A;
								ta_A=(float)Math.Pow(ta_A,power);
								ta_A = 1 - ta_A;
							}
							else
							{
								float power=1+bias*10;
								ta_A=(float)Math.Pow(ta_A,power);
							}


							vertexPowerStances[i] = ta_A;
						}

						for (int i = 0; i < edges.Length; i++)
						{
							if (i == 0)
							{
                                this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseWeight = this.wA;
                                this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].autCreaseWeightSet = false;
                            }
							else if (i == edges.Length - 1)
							{
								this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseWeight = this.wB;
								this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].autCreaseWeightSet = false;
							}
							else
							{
								float value = vertexPowerStances[i];

								// Linear blend between the ends. With wA 0.2, wB 0.7 and a shaped
								// value of 0.64, this gives 0.2 + 0.5 × 0.64 = 0.52.
								float weight = wA + (wB - wA) * value;
								this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseWeight = weight;
								this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].autCreaseWeightSet = false;
							}

							// Runs of several edges rely only on creaseWeight, so any single-edge
							// bias data left on these edges is cleared.
							this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseBias = 0;
							this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseBiasWeightA = 0;
							this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseBiasWeightB = 0;

							#region For Symmetry
							if (component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
							{
								// The mirror edge copies the weight just written and has its bias
								// data cleared too.
								Edge edgeSym = Util.GetSymmetricalEdge(edges[i]);
								if (edgeSym != null)
								{
									this.component.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight = this.component.ar_EdgeSubdCreaseValues[edges[i].edgeIndexInArray].creaseWeight;
									this.component.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].autCreaseWeightSet = false;
									this.component.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBias = 0;
									this.component.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightA = 0;
									this.component.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightB = 0;
								}
							}
							#endregion
						}
					}
				}
			}

			#endregion


		}

		#endregion





		#region Crease Group

		/// <summary>
		/// Adds an empty crease group to the holder. The undo key is recorded first, with empty
		/// component and edge lists because no edge changes. The name is made unique among the
		/// existing names from the base "Group". The group is appended, so its stored 1-based index
		/// equals the new count.
		/// </summary>
		internal BaseCharacterHolder.EdgeSubdCreaseGroup AddCreaseGroup(CharacterHolder ch)
		{
			modelDesigner.undoRedoManager.CreateEdgeSubdCreaseGroupInfoKey("Crease group_New", ch, new ArrayList(), new ArrayList());

			ArrayList arString_Name=new ArrayList();
			foreach (BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup in ch.edgeSubdCreaseGroups)
			{
				arString_Name.Add(edgeSubdCreaseGroup.name);
			}

			BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroupNew = new BaseCharacterHolder.EdgeSubdCreaseGroup(LanlaNor.My3DUtil.GetUniqueName(arString_Name, "Group"), 0);
			ch.edgeSubdCreaseGroups.Add(edgeSubdCreaseGroupNew);

			return edgeSubdCreaseGroupNew;
		}


		/// <summary>
		/// Removes groups and renumbers edge membership. Edges store group index + 1, and 0 means
		/// no group. It maps each old index to its group and each surviving group to its new index.
		/// It records the edges that will change before changing anything. Edges of removed groups
		/// are fully uncreased, and edges of shifted groups are renumbered.
		/// </summary>
		internal void RemoveCreaseGroups(CharacterHolder ch, ArrayList groupsToRemove)
		{
			#region Create Group Index Table
			Hashtable ht_OledIndexToIndex = new Hashtable();
			Hashtable ht_OldIndexToItem = new Hashtable();
			
			#region ht_OledIndexToIndex ht_OldIndexToItem
			for (int i = 0; i < ch.edgeSubdCreaseGroups.Count; i++)
			{
				ht_OledIndexToIndex[ch.edgeSubdCreaseGroups[i]] = i;
				ht_OldIndexToItem[i] = ch.edgeSubdCreaseGroups[i];
			}
			#endregion

			ArrayList groupsAfterDeletion = new ArrayList();
			foreach (BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup in ch.edgeSubdCreaseGroups)
			{
				if (groupsToRemove.Contains(edgeSubdCreaseGroup) == false)
				{
					groupsAfterDeletion.Add(edgeSubdCreaseGroup);
				}
			}

			Hashtable ht_NewIndexToIndex = new Hashtable();
			Hashtable ht_NewIndexToItem = new Hashtable();
			for (int i = 0; i < groupsAfterDeletion.Count; i++)
			{
				ht_NewIndexToIndex[groupsAfterDeletion[i]] = i;
				ht_NewIndexToItem[i] = groupsAfterDeletion[i];
			}

			#endregion



			#region Reposition Component and Edges
			ArrayList componentsTmp = new ArrayList();
			ArrayList edgesTmps = new ArrayList();

			foreach (Component c in ch.components)
			{
				Component c2 = c;
				if (c2.Subdivided)
				{
					c2 = c2.baseMeshComponent;
				}

				ArrayList edgesTmp = new ArrayList();

				for (int i = 0; i < c2.ar_Edges.Length; i++)
				{
					// Only edges whose group is gone or whose index shifts are recorded. For
					// example, removing G1 from [G0, G1, G2] records edges with value 2 (cleared)
					// and 3 (renumbered to 2), but not edges with 1. A value beyond the old group
					// count finds no group and is ignored.
					if(c2.ar_EdgeSubdCreaseValues[i].creaseGroup>0)
					{
						int index=c2.ar_EdgeSubdCreaseValues[i].creaseGroup-1;
						object item=ht_OldIndexToItem[index];
						if(item!=null)
						{
							if(ht_NewIndexToIndex[item]!=null)
							{
								if((int)ht_NewIndexToIndex[item]!=index)
								{
									edgesTmp.Add(c2.ar_Edges[i]);
								}
							}
							else
							{
								edgesTmp.Add(c2.ar_Edges[i]);
							}
						}
					}
				}

				if (edgesTmp.Count > 0)
				{
					componentsTmp.Add(c2);
					edgesTmps.Add(edgesTmp);
				}
			}

			// The undo key covers the changed edges, and it is written before the groups are
			// removed.
			modelDesigner.undoRedoManager.CreateEdgeSubdCreaseGroupInfoKey("Crease group_Remove", ch, componentsTmp, edgesTmps);


			foreach (BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup in groupsToRemove)
			{
				ch.edgeSubdCreaseGroups.Remove(edgeSubdCreaseGroup);
			}

			if (componentsTmp.Count > 0)
			{
				foreach (Component c in ch.components)
				{
					Component c2 = c;
					if (c2.Subdivided)
					{
						c2 = c2.baseMeshComponent;
					}

					bool flag=false;
					for (int i = 0; i < c2.ar_Edges.Length; i++)
					{
						if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup > 0)
						{
							int index = c2.ar_EdgeSubdCreaseValues[i].creaseGroup - 1;
							object item = ht_OldIndexToItem[index];
							if (item != null)
							{
								if (ht_NewIndexToIndex[item] != null)
								{
									if ((int)ht_NewIndexToIndex[item] != index)
									{
										// Renumbering alone does not change any crease value, so
										// it does not set flag.
										c2.ar_EdgeSubdCreaseValues[i].creaseGroup = ((int)ht_NewIndexToIndex[item] + 1);
									}
								}
								else
								{
									flag = true;

									c2.ar_EdgeSubdCreaseValues[i].creaseGroup = 0;
									c2.ar_EdgeSubdCreaseValues[i].creaseWeight = 0;
									c2.ar_EdgeSubdCreaseValues[i].autCreaseWeightSet = false;
									c2.ar_EdgeSubdCreaseValues[i].creaseBias = 0;
									c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightA = 0;
									c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightB = 0;
								}
							}
						}
					}

					// Only components where an edge was uncreased are re-smoothed.
					if (flag)
					{
						UpdateComponentSubdCrease(c2);
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Puts the selected base edges (and their mirrors when symmetry is on) into the group and
		/// gives them the group's weight. It acts only in edge mode, with the group found by
		/// reference. Components are not filtered by Disabled or hidden edges here.
		/// </summary>
		internal void AddEdgesToCreaseGroup(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
			{
				int groupIndex = -1;
				for (int i = 0; i < ch.edgeSubdCreaseGroups.Count; i++)
				{
					if (ch.edgeSubdCreaseGroups[i] == edgeSubdCreaseGroup)
					{
						groupIndex = i;
						break;
					}
				}


				if (groupIndex != -1)
				{
					bool hasSeletedEdge = false;
					foreach (Component c in ch.components)
					{
						Component c2 = c;
						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						foreach (Edge edge in c2.ar_Edges)
						{
							if (edge.selected)
							{
								hasSeletedEdge = true;
								break;
							}
						}

						if (hasSeletedEdge)
						{
							break;
						}
					}


					// The undo lists hold every selected edge and mirror, including those already
					// in the group with its weight.
					if (hasSeletedEdge)
					{
						ArrayList componentsTmp = new ArrayList();
						ArrayList edgesTmp = new ArrayList();
						foreach (Component c in ch.components)
						{
							Component c2 = c;
							if (c2.Subdivided)
							{
								c2 = c2.baseMeshComponent;
							}

							ArrayList edges3 = new ArrayList();
							for (int i = 0; i < c2.ar_Edges.Length; i++)
							{
								if(c2.ar_Edges[i].selected)
								{
									if (edges3.Contains(c2.ar_Edges[i]) == false)
									{
										edges3.Add(c2.ar_Edges[i]);
									}

									if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
									{
										Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
										if (edgeSym != null)
										{
											if (edges3.Contains(edgeSym) == false)
											{
												edges3.Add(edgeSym);
											}
										}
									}
								}
							}

							if (edges3.Count > 0)
							{
								componentsTmp.Add(c2);
								edgesTmp.Add(edges3);
							}
						}


						if (componentsTmp.Count > 0)
						{
							modelDesigner.undoRedoManager.CreateTemporaryEdgeSubdCreaseGroupInfoKey("Crease group_Add", ch, componentsTmp, edgesTmp);

							bool hasChange=false;

							foreach (Component c in ch.components)
							{
								Component c2 = c;
								if (c2.Subdivided)
								{
									c2 = c2.baseMeshComponent;
								}

								bool hasChange2=false;

								for (int i = 0; i < c2.ar_Edges.Length; i++)
								{
									if (c2.ar_Edges[i].selected)
									{
										// An edge is rewritten only if its group or its weight
										// differs. Rewriting also clears its bias data and
										// autCreaseWeightSet.
										bool flag1 = c2.ar_EdgeSubdCreaseValues[i].creaseGroup != groupIndex + 1;
										bool flag2 = c2.ar_EdgeSubdCreaseValues[i].creaseWeight != edgeSubdCreaseGroup.weight;

										if (flag1 || flag2)
										{
											hasChange2 = true;
											c2.ar_EdgeSubdCreaseValues[i].creaseGroup = groupIndex + 1;
											c2.ar_EdgeSubdCreaseValues[i].creaseWeight = edgeSubdCreaseGroup.weight;
											c2.ar_EdgeSubdCreaseValues[i].autCreaseWeightSet = false;
											c2.ar_EdgeSubdCreaseValues[i].creaseBias = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightA = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightB = 0;
										}

										if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
										{
											Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
											if (edgeSym != null)
											{
												bool flag1b = c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup != groupIndex + 1;
												flag2 = c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight != edgeSubdCreaseGroup.weight;

												if (flag1b || flag2)
												{
													hasChange2 = true;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup = groupIndex + 1;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight = edgeSubdCreaseGroup.weight;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].autCreaseWeightSet = false;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBias = 0;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightA = 0;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightB = 0;
												}
											}
										}
									}
								}

								if (hasChange2)
								{
									hasChange = true;
									UpdateComponentSubdCrease(c2);
								}
							}


							// A key is confirmed only when something changed. Otherwise
							// UnconfirmTemperaryKey is called instead.
							if (hasChange)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							}
							else
							{
								modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
							}
						}
					}
				}
			}

			// Rebuilds the units and sliders to show the new weights when this operation is
			// active.
			if (modelDesigner.CurrentOperation == this)
			{
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// Takes selected edges (and their mirrors) out of the group, but only those currently in
		/// it. Each one is fully uncreased: group 0, weight 0, no bias.
		/// </summary>
		internal void RemoveEdgesFromCreaseGroup(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
			{
				int groupIndex = -1;
				for (int i = 0; i < ch.edgeSubdCreaseGroups.Count; i++)
				{
					if (ch.edgeSubdCreaseGroups[i] == edgeSubdCreaseGroup)
					{
						groupIndex = i;
						break;
					}
				}


				if (groupIndex != -1)
				{
					bool hasSeletedEdge = false;
					foreach (Component c in ch.components)
					{
						Component c2 = c;
						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						foreach (Edge edge in c2.ar_Edges)
						{
							if (edge.selected)
							{
								hasSeletedEdge = true;
								break;
							}
						}

						if (hasSeletedEdge)
						{
							break;
						}
					}


					if (hasSeletedEdge)
					{
						ArrayList componentsTmp = new ArrayList();
						ArrayList edgesTmp = new ArrayList();
						foreach (Component c in ch.components)
						{
							Component c2 = c;
							if (c2.Subdivided)
							{
								c2 = c2.baseMeshComponent;
							}

							ArrayList edges3 = new ArrayList();
							for (int i = 0; i < c2.ar_Edges.Length; i++)
							{
								if (c2.ar_Edges[i].selected)
								{
									// Selected edges of other groups are left out of the undo
									// lists and are never changed below.
									if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1 && edges3.Contains(c2.ar_Edges[i])==false)
									{
										edges3.Add(c2.ar_Edges[i]);
									}

									if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
									{
										Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
										if (edgeSym != null && c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup == groupIndex + 1 && edges3.Contains(edgeSym)==false)
										{
											edges3.Add(edgeSym);
										}
									}
								}
							}

							if (edges3.Count > 0)
							{
								componentsTmp.Add(c2);
								edgesTmp.Add(edges3);
							}
						}


						if (componentsTmp.Count > 0)
						{
							modelDesigner.undoRedoManager.CreateTemporaryEdgeSubdCreaseGroupInfoKey("Crease group_Remove Edges", ch, componentsTmp, edgesTmp);

							bool hasChange=false;

							foreach (Component c in ch.components)
							{
								Component c2 = c;
								if (c2.Subdivided)
								{
									c2 = c2.baseMeshComponent;
								}

								bool hasChange2=false;
								for (int i = 0; i < c2.ar_Edges.Length; i++)
								{
									if (c2.ar_Edges[i].selected)
									{
										if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1)
										{
											hasChange2 = true;
											c2.ar_EdgeSubdCreaseValues[i].creaseGroup = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseWeight = 0;
											c2.ar_EdgeSubdCreaseValues[i].autCreaseWeightSet = false;
											c2.ar_EdgeSubdCreaseValues[i].creaseBias = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightA = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightB = 0;
										}

										if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
										{
											Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
											if (edgeSym != null && c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup == groupIndex + 1)
											{
												hasChange2 = true;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup = 0;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight = 0;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].autCreaseWeightSet = false;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBias = 0;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightA = 0;
												c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightB = 0;
											}
										}
									}
								}

								if (hasChange2)
								{
									hasChange = true;
									UpdateComponentSubdCrease(c2);
								}
							}


							if (hasChange)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							}
							else
							{
								modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
							}
						}
					}
				}
			}

			if (modelDesigner.CurrentOperation == this)
			{
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// Makes the group's membership match the current selection. Members that are not selected
		/// are uncreased unless their mirror is selected. Selected edges and their mirrors join
		/// with the group's weight.
		/// </summary>
		internal void SetCreaseGroupToEdgeSelection(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			if (modelDesigner.UIProcessBlocked)
				return;

			if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
			{
				int groupIndex = -1;
				for (int i = 0; i < ch.edgeSubdCreaseGroups.Count; i++)
				{
					if (ch.edgeSubdCreaseGroups[i] == edgeSubdCreaseGroup)
					{
						groupIndex = i;
						break;
					}
				}


				if (groupIndex != -1)
				{
					bool hasSeletedEdge = false;
					foreach (Component c in ch.components)
					{
						Component c2 = c;
						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						foreach (Edge edge in c2.ar_Edges)
						{
							if (edge.selected)
							{
								hasSeletedEdge = true;
								break;
							}
						}

						if (hasSeletedEdge)
						{
							break;
						}
					}


					if (hasSeletedEdge)
					{
						ArrayList componentsTmp = new ArrayList();
						ArrayList edgesTmp = new ArrayList();
						foreach (Component c in ch.components)
						{
							Component c2 = c;
							if (c2.Subdivided)
							{
								c2 = c2.baseMeshComponent;
							}

							ArrayList edges3 = new ArrayList();
							for (int i = 0; i < c2.ar_Edges.Length; i++)
							{
								// The undo lists hold every current member plus every selected
								// edge and mirror, because both sets can change.
								if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1)
								{
									if (edges3.Contains(c2.ar_Edges[i])==false)
									{
										edges3.Add(c2.ar_Edges[i]);
									}
								}
								else if (c2.ar_Edges[i].selected)
								{
									if (edges3.Contains(c2.ar_Edges[i]) == false)
									{
										edges3.Add(c2.ar_Edges[i]);
									}

									if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
									{
										Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
										if (edgeSym != null && edges3.Contains(edgeSym)==false)
										{
											edges3.Add(edgeSym);
										}
									}
								}
							}

							if (edges3.Count > 0)
							{
								componentsTmp.Add(c2);
								edgesTmp.Add(edges3);
							}
						}


						if (componentsTmp.Count > 0)
						{
							modelDesigner.undoRedoManager.CreateTemporaryEdgeSubdCreaseGroupInfoKey("Crease group_Set", ch, componentsTmp, edgesTmp);


							bool hasChange=false;
							foreach (Component c in ch.components)
							{
								Component c2 = c;
								if (c2.Subdivided)
								{
									c2 = c2.baseMeshComponent;
								}

								bool flag2=false;
								for (int i = 0; i < c2.ar_Edges.Length; i++)
								{
									// A member stays in the group when its mirror is selected
									// under active symmetry, so one-sided selections keep both
									// halves.
									if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1 && !c2.ar_Edges[i].selected && !(modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1 && c2.ar_Edges[i].GetSymmetricalEdge() != null && ((Edge)c2.ar_Edges[i].GetSymmetricalEdge()).selected))
									{
										flag2 = true;
										c2.ar_EdgeSubdCreaseValues[i].creaseGroup = 0;
										c2.ar_EdgeSubdCreaseValues[i].creaseWeight = 0;
										c2.ar_EdgeSubdCreaseValues[i].autCreaseWeightSet = false;
										c2.ar_EdgeSubdCreaseValues[i].creaseBias = 0;
										c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightA = 0;
										c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightB = 0;
									}

									if (c2.ar_Edges[i].selected)
									{
										bool flag1 = c2.ar_EdgeSubdCreaseValues[i].creaseGroup != groupIndex + 1;
										bool flag3 = c2.ar_EdgeSubdCreaseValues[i].creaseWeight != edgeSubdCreaseGroup.weight;

										if (flag1 || flag3)
										{
											flag2 = true;
											c2.ar_EdgeSubdCreaseValues[i].creaseGroup = groupIndex + 1;
											c2.ar_EdgeSubdCreaseValues[i].creaseWeight = edgeSubdCreaseGroup.weight;
											c2.ar_EdgeSubdCreaseValues[i].autCreaseWeightSet = false;
											c2.ar_EdgeSubdCreaseValues[i].creaseBias = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightA = 0;
											c2.ar_EdgeSubdCreaseValues[i].creaseBiasWeightB = 0;
										}

										if (modelDesigner.IsSymmetryFlagOn && c2.symmetryAxis > -1)
										{
											Edge edgeSym = (Edge)c2.ar_Edges[i].GetSymmetricalEdge();
											if (edgeSym != null)
											{
												bool flag1b = c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup != groupIndex + 1;
												flag3 = c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight != edgeSubdCreaseGroup.weight;

												if (flag1b || flag3)
												{
													flag2 = true;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseGroup = groupIndex + 1;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseWeight = edgeSubdCreaseGroup.weight;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].autCreaseWeightSet = false;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBias = 0;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightA = 0;
													c2.ar_EdgeSubdCreaseValues[edgeSym.edgeIndexInArray].creaseBiasWeightB = 0;
												}
											}
										}
									}
								}


								if (flag2)
								{
									hasChange = true;
									UpdateComponentSubdCrease(c2);
								}
							}


							if (hasChange)
							{
								modelDesigner.undoRedoManager.ConfirmTemperaryKey();
							}
							else
							{
								modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
							}
						}
					}
				}
			}

			if (modelDesigner.CurrentOperation == this)
			{
				OnSelectionChanged();
			}
		}

		/// <summary>
		/// Re-smooths a whole subdivided component after group edits. A temporary unit over all its
		/// base edges flags every base vertex. Each vertex gets the max of its edge weights, as the
		/// slider path does. A component that is not subdivided is left alone, and its flags are
		/// not set.
		/// </summary>
		void UpdateComponentSubdCrease(Component c)
		{
			if (c.subdivisionComponent != null)
			{
				ArrayList edges = new ArrayList();

				foreach (Edge edge in c.ar_Edges)
				{
					edges.Add(edge);
				}

				SelectionUnit selectionUnit = new SelectionUnit(this, c, edges);
				
				foreach (Vertex vertex in selectionUnit.vertices)
				{
					float ta_Weight = 0;
					foreach (Edge edge in vertex.GetEdgeArray())
					{
						ta_Weight = Math.Max(ta_Weight, selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight);
					}

					selectionUnit.component.vertexSubdivisionInfosCreaseWeight[vertex.vertexIndexInArray] = ta_Weight;

				}

				Util.SmoothSubdivisionComponent(selectionUnit.component, false, true, false);

				selectionUnit.component.mostSubDivisionMeshComponent.UpdateAfterDeforming(selectionUnit.verticesToUpdateDeforming);

				((CharacterHolder)c.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
				((CharacterHolder)c.characterHolder).selectionChanged = true;
				graphicWindow.UpdateAllViews();
			}
		}

		internal void SelectCreaseGroupEdges(CharacterHolder chIn, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			modelDesigner.SelectCreaseGroupEdges(chIn, edgeSubdCreaseGroup);
		}

		/// <summary>
		/// First step of a group weight edit. It collects every member edge of the group per base
		/// component into groupUnits and opens a temporary undo key over them. The key stays open
		/// until FinishCreaseGroupUnit. If the group is not found or has no edges, groupUnits stays
		/// empty and no key is opened.
		/// </summary>
		internal void CreateCreaseGroupUnit(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			this.groupUnits = new ArrayList();

			int groupIndex = -1;
			for (int i = 0; i < ch.edgeSubdCreaseGroups.Count; i++)
			{
				if (ch.edgeSubdCreaseGroups[i] == edgeSubdCreaseGroup)
				{
					groupIndex = i;
					break;
				}
			}


			if (groupIndex != -1)
			{
				bool hasEdge = false;
				foreach (Component c in ch.components)
				{
					Component c2 = c;
					if (c2.Subdivided)
					{
						c2 = c2.baseMeshComponent;
					}

					for (int i = 0; i < c2.ar_Edges.Length; i++)
					{
						if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1)
						{
							hasEdge = true;
							break;
						}
					}

					if (hasEdge)
					{
						break;
					}
				}


				if (hasEdge)
				{
					foreach (Component c in ch.components)
					{
						Component c2 = c;
						if (c2.Subdivided)
						{
							c2 = c2.baseMeshComponent;
						}

						ArrayList edges = new ArrayList();
						for (int i = 0; i < c2.ar_Edges.Length; i++)
						{
							if (c2.ar_EdgeSubdCreaseValues[i].creaseGroup == groupIndex + 1)
							{
								edges.Add(c2.ar_Edges[i]);
							}
						}

						if (edges.Count > 0)
						{
							this.groupUnits.Add(new SelectionUnit(this, c2, edges));
						}
					}

					if (this.groupUnits.Count > 0)
					{
						// All units here come from the one holder, but they still go through the
						// holder grouping used in CreateTemporaryUndoRedoKey to produce the three
						// parallel lists.
						Hashtable ht2 = new Hashtable();
						foreach (SelectionUnit selectionUnit in this.groupUnits)
						{
							if (ht2[selectionUnit.component.characterHolder] == null)
							{
								ht2[selectionUnit.component.characterHolder] = new ArrayList();
							}

							((ArrayList)ht2[selectionUnit.component.characterHolder]).Add(selectionUnit);
						}

						ArrayList characterHolders = new ArrayList();
						ArrayList components = new ArrayList();
						ArrayList arString_Edges = new ArrayList();

						foreach (CharacterHolder ch2 in ht2.Keys)
						{
							ArrayList selectionUnits = (ArrayList)ht2[ch2];
							ArrayList componentsIn = new ArrayList();
							ArrayList arString_EdgesIn = new ArrayList();

							foreach (SelectionUnit selectionUnit in selectionUnits)
							{
								componentsIn.Add(selectionUnit.component);
								arString_EdgesIn.Add(selectionUnit.edges);
							}

							characterHolders.Add(ch2);
							components.Add(componentsIn);
							arString_Edges.Add(arString_EdgesIn);
						}

						modelDesigner.undoRedoManager.CreateTemporaryEdgeCreaseKey(characterHolders, components, arString_Edges);

					}
				}
			}
		}

		/// <summary>
		/// Writes the group's weight to each member edge and records the holder, so the next
		/// SpecialUpdate re-smooths. The subdivision is not updated here.
		/// </summary>
		internal void ApplyCreaseGroupUnit(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			if (this.groupUnits.Count > 0)
			{
				foreach (SelectionUnit selectionUnit in this.groupUnits)
				{
					foreach (Edge edge in selectionUnit.edges)
					{
						edge.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = edgeSubdCreaseGroup.weight;
						edge.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;
					}
				}
			}


			this.ch_CreaseGroupWeight = ch;
			this.edgeSubdCreaseGroupInWaight = edgeSubdCreaseGroup;

			graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Ends a group weight edit. If no units exist yet, it builds them and opens the key. It
		/// then applies the weight, re-smooths, confirms the key and marks the holders. The units
		/// are cleared afterwards, so a later edit must start again from CreateCreaseGroupUnit.
		/// With a group that has no edges, nothing is confirmed.
		/// </summary>
		internal void FinishCreaseGroupUnit(CharacterHolder ch, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup)
		{
			if (this.groupUnits.Count == 0)
			{
				CreateCreaseGroupUnit(ch, edgeSubdCreaseGroup);
			}

			ApplyCreaseGroupUnit(ch, edgeSubdCreaseGroup);

			SpecialUpdate();

			if (this.groupUnits.Count > 0)
			{
				modelDesigner.undoRedoManager.ConfirmTemperaryKey();

				foreach (SelectionUnit selectionUnit in groupUnits)
				{
					((CharacterHolder)selectionUnit.component.characterHolder).changeFlags.edgeSubdCreaseSettingChanged = true;
					((CharacterHolder)selectionUnit.component.characterHolder).selectionChanged = true;
				}

				graphicWindow.UpdateAllViews();
			}

			this.groupUnits.Clear();
		}


		/// <summary>
		/// Does nothing unless ApplyCreaseGroupUnit ran since the last re-smooth.
		/// </summary>
		public void SpecialUpdate()
		{
			#region for CreaseGroupWeight
			if (ch_CreaseGroupWeight != null)
			{
				UpdateOnCreaseGroupWeight();
			}
			#endregion
		}

		/// <summary>
		/// Same per-vertex max rule and smoothing as SetCreaseWeightOnSelectedEdges, applied to the
		/// group units. The marker is cleared at the end, so repeated calls do nothing until the
		/// next Apply.
		/// </summary>
		private void UpdateOnCreaseGroupWeight()
		{
			if (this.ch_CreaseGroupWeight != null)
			{
				foreach (SelectionUnit selectionUnit in this.groupUnits)
				{
					if (selectionUnit.component.subdivisionComponent != null)
					{
						foreach (Vertex vertex in selectionUnit.vertices)
						{
							float ta_Weight = 0;
							foreach (Edge edge in vertex.GetEdgeArray())
							{
								ta_Weight = Math.Max(ta_Weight, selectionUnit.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight);
							}

							selectionUnit.component.vertexSubdivisionInfosCreaseWeight[vertex.vertexIndexInArray] = ta_Weight;

						}

						Util.SmoothSubdivisionComponent(selectionUnit.component, false, true, false);

						selectionUnit.component.mostSubDivisionMeshComponent.UpdateAfterDeforming(selectionUnit.verticesToUpdateDeforming);
					}
				}
				ch_CreaseGroupWeight = null;
			}
		}

		#endregion
	}
}
