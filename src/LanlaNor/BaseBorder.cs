/*
 * An empty class: no fields, and a constructor that does nothing.
 */
namespace LanlaNor
{
	public class BaseBorder
	{
		public BaseBorder()
		{
		}
	}
}
