namespace Torlero.Game
{
	/// <summary>
	/// Starter: creates the one Win engine (Win.abf) and initialises it.
	/// </summary>
	public class XMidlet
	{
		public void StartApp()
		{
			Win.abf = new Win();
			Win.abf.Init();
		}
	}
}
