namespace LanlaNor
{
	public partial class BaseGraphicWindow
	{
		/// <summary>
		/// The smart tips panel of the window; the designer's graphic window creates it on its
		/// form's smart tips panel, and the form clears it through this base reference.
		/// </summary>
		public SmartTipsSystem smartTipsSystem;
	}
}
