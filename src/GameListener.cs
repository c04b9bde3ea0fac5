/// <summary>
/// Callbacks a component implements to be told when a game starts and when it ends.
/// </summary>
public interface GameListener
{
	void GameStarted ();

	void GameOver ();
}
