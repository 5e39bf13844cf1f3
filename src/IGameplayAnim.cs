/// <summary>
/// A character that reacts to the level: GameplayAnimReporter calls every registered one.
/// </summary>
public interface IGameplayAnim
{
	void GameStarting();
	void Throw();
	void BirdLanded(bool final);
	void Normal();
	void Win();
	void WinOver();
	void Lose();
	void Continue();
	void GameOver();
	void Aim();
	void Special(SpecialState specialState);
}
