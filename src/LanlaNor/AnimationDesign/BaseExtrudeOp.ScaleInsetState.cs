using System.Collections;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		// Stepping state of the scale-inset drag, passed by reference to My3DUtil.ComputeScaleValue
		// together with oj: free-scaled flag, scale accumulated toward the next step, step position,
		// and the same three for absolute Maya-style stepping.
		protected bool ok;
		protected float oh;
		protected int ol;
		protected bool oq;
		protected float oo;
		protected float om;

		/// <summary>Starts the scale-inset stepping afresh, at scale 1.</summary>
		protected void ResetScaleInsetState()
		{
			this.oj = 1f;
			this.ok = false;
			this.oh = 0f;
			this.ol = 0;
			this.oq = false;
			this.oo = 0f;
			this.om = 0f;
		}

		/// <summary>Same flag as ou: the extruded groups were moved in this drag.</summary>
		protected bool somethingWasChanged
		{
			get { return this.ou; }
			set { this.ou = value; }
		}

		/// <summary>True when the extrusion amount comes from the tool's numeric control.</summary>
		protected virtual bool localPolygonExtrudeControlUsed
		{
			get
			{
				return false;
			}
		}

		protected partial class ExtrudeUnit
		{
			/// <summary>
			/// When enabled, removes polygons that coincide with the polygons this extrusion made,
			/// together with their overlapping partners.
			/// </summary>
			public void RemoveOverlappingPolys(bool enabled)
			{
				if (!enabled)
				{
					return;
				}
				ArrayList polys = this.RetrievExtrusionPolys();
				Util.RemoveOverlappingPolygons(this.component, polys);
			}
		}
	}
}
