/*
 * The first human player, which only supplies the display name "Player 1".
 */
namespace Game.Players
{
	public class FirstPlayer : Player
	{
		public FirstPlayer ()
		{
		}

		protected override string playerName {
			get {
				return "Player 1";
			}
		}
	}
}
