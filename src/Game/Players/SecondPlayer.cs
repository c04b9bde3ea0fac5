/*
 * The second human player, which only supplies the display name "Player 2".
 */
namespace Game.Players
{
	public class SecondPlayer : Player
	{
		public SecondPlayer ()
		{
		}

		protected override string playerName {
			get {
				return "Player 2";
			}
		}
	}
}
