namespace LanlaNor
{
	/// <summary>
	/// A switch of a graphic window whose state may be made of several sources. The base state
	/// is value; subclasses add their own sources in IsChecked.
	/// </summary>
	public class GraphicWindowBoolean
	{
		public AbstractGraphicWindow graphicWindow;
		public bool value;

		public GraphicWindowBoolean()
		{
		}

		public GraphicWindowBoolean(AbstractGraphicWindow graphicWindow)
		{
			this.graphicWindow = graphicWindow;
		}

		public virtual bool IsChecked()
		{
			return this.value;
		}
	}
}
