using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Non-destructive boolean stack: the first selected mesh is the base, the other selected meshes
	/// are operands. The operands stay intact (hidden as boolean operands) and the result is a
	/// separate boolean object rebuilt from copies whenever the scene changes.
	/// </summary>
	public class BooleanStackOp : BaseModelingOperation
	{
		private ArrayList operands = new ArrayList();
		private CharacterHolder resultCharacter;
		private bool stackOn;
		/// <summary>Set while the result is rebuilt, so the add/remove notifications it raises do not rebuild again.</summary>
		private bool evaluating;

		public BooleanStackOp(ModelDesigner modelDesigner)
			// Menu-only tool: an unparented checkbox stands in for a panel button, since Begin/Exit toggle it.
			// Its options are the boolean panel's, which it reads when it evaluates.
			: base(modelDesigner, new System.Windows.Forms.CheckBox(), modelDesigner.mainForm.componentModControl.booleanCtrl)
		{
			this.toolName = "Boolean Stack";
		}

		/// <summary>True once a stack has been built from the selection.</summary>
		public bool StackOn
		{
			get { return this.stackOn; }
		}

		/// <summary>The stack's operands, base first.</summary>
		public override ArrayList ObjectsOfInterest
		{
			get { return new ArrayList(this.operands); }
		}

		public override void Begin()
		{
			this.operands.Clear();
			this.resultCharacter = null;
			this.stackOn = false;
			foreach (CharacterHolder ch in this.modelDesigner.AllSelectedEditableMeshCharacters)
			{
				if (ch.isMeshObject && !ch.isInstance)
				{
					this.operands.Add(ch);
				}
			}
			// A stack needs a base and at least one operand.
			if (this.operands.Count > 1)
			{
				this.stackOn = true;
				this.Evaluate();
			}
			base.Begin();
		}

		public override void Exit()
		{
			this.stackOn = false;
			this.operands.Clear();
			this.resultCharacter = null;
			base.Exit();
		}

		public override void OnCharacterChanged()
		{
			this.Evaluate();
			base.OnCharacterChanged();
		}

		public override void OnUndoRedo()
		{
			this.Evaluate();
			base.OnUndoRedo();
		}

		/// <summary>
		/// Rebuilds the result: a copy of the base is booleaned with a copy of each operand in
		/// stack order, using the mode chosen on the boolean panel (union unless subtract or
		/// intersect is checked).
		/// </summary>
		private void Evaluate()
		{
			if (!this.stackOn || this.evaluating) return;
			this.evaluating = true;
			try
			{
				this.EvaluateCore();
			}
			finally
			{
				this.evaluating = false;
			}
		}

		private void EvaluateCore()
		{
			if (this.resultCharacter != null)
			{
				ArrayList rmList = new ArrayList();
				rmList.Add(this.resultCharacter);
				this.modelDesigner.RemoveObject(rmList, null, null, null);
				this.resultCharacter = null;
			}

			BooleanCtrl ctrl = this.modelDesigner.mainForm.componentModControl.booleanCtrl;
			bool intersect = ctrl.rdbIntersect.Checked;
			bool subtractAB = ctrl.rdbSubtractAB.Checked;
			bool union = !intersect && !subtractAB;

			CharacterHolder result = ((CharacterHolder)this.operands[0]).Clone(true);
			result.isBooleanObj = true;
			Component host = null;
			foreach (Component comp in result.components)
			{
				if (!comp.Disabled && comp.totalNumPolys > 0)
				{
					host = comp;
					break;
				}
			}
			if (host == null) return;

			for (int i = 1; i < this.operands.Count; i++)
			{
				CharacterHolder operandCopy = ((CharacterHolder)this.operands[i]).Clone(true);
				foreach (Component comp in operandCopy.components)
				{
					if (!comp.Disabled && comp.totalNumPolys > 0 && host.totalNumPolys > 0)
					{
						Util.DoMeshBoolean(host, comp, this.modelDesigner.BooleanFullConnectionLines, false, false, union, intersect, subtractAB, false, false, false, false, false, false, false, false);
						host.UpdateMesh();
						Util.RemoveFaceInfoData(host);
					}
				}
				operandCopy.Dispose();
			}
			result.ComputeProfileData();

			ArrayList addList = new ArrayList();
			addList.Add(result);
			this.modelDesigner.AddObject(addList);
			this.resultCharacter = result;

			foreach (CharacterHolder ch in this.operands)
			{
				ch.booleanHidden = true;
			}
			this.modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>Sets the subdivision level of the stack result and its operands.</summary>
		public void Subdivide(int level)
		{
			ArrayList chs = new ArrayList(this.operands);
			if (this.resultCharacter != null) chs.Add(this.resultCharacter);
			foreach (CharacterHolder ch in chs)
			{
				foreach (Component comp in ch.components)
				{
					if (!comp.Disabled && comp.baseMeshComponent.subdToggleLevel > -1)
					{
						comp.baseMeshComponent.subdToggleLevel = level;
					}
				}
			}
			this.modelDesigner.graphicWindow.UpdateAllViews();
		}

		/// <summary>
		/// Centre and radius of the bounding box of the stack's operands (and result); empty when the
		/// stack holds nothing.
		/// </summary>
		public void GetBestFitViewInfo(out Vector3 vPos, out float radius, out bool emptyScene)
		{
			vPos = Vector3.Zero;
			radius = 0;
			emptyScene = true;

			Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			ArrayList chs = new ArrayList(this.operands);
			if (this.resultCharacter != null) chs.Add(this.resultCharacter);
			foreach (CharacterHolder ch in chs)
			{
				ch.ComputeProfileData();
				Vector3 r = new Vector3(ch.character.ObjectRadius);
				Vector3 lo = ch.Position - r;
				Vector3 hi = ch.Position + r;
				vMin = new Vector3(Math.Min(vMin.X, lo.X), Math.Min(vMin.Y, lo.Y), Math.Min(vMin.Z, lo.Z));
				vMax = new Vector3(Math.Max(vMax.X, hi.X), Math.Max(vMax.Y, hi.Y), Math.Max(vMax.Z, hi.Z));
				emptyScene = false;
			}
			if (!emptyScene)
			{
				vPos = 0.5f * (vMin + vMax);
				radius = Math.Max(0.5f * (vMax - vMin).Length(), 0.0000000001f);
			}
		}
	}
}
