namespace Torlero.Game
{
	/// <summary>
	/// Starter: creates the one Win engine (Win.instance) and initialises it.
	/// </summary>
	public class XMidlet
	{
		public void StartApp()
		{
			Win.instance = new Win();
			Win.instance.Init();
		}
	}
}
