namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		/// <summary>Set once the extruded groups were moved (or snapped); UpdateExtrudedComponents finalises the units only then and clears it.</summary>
		protected bool ou;

		/// <summary>Extrude each group separately along its own direction; taken from extrudeSeparatelyInternal when the extrusion starts.</summary>
		protected bool os;

		/// <summary>Scale factor accumulated by the scale-inset drag (1 = unscaled); used for the bevel scale and the value display.</summary>
		protected float oj = 1f;
	}
}
