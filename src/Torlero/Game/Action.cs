/*
 * Holds one action's frame list, filled by ActData.SetAction.
 */
namespace Torlero.Game
{
	public class Action
	{
		internal int[] frames;

		public Action()
		{
		}
	}
}
