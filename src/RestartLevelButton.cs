/*
 * On click, restarts the level through the scene's GameSceneController using a life; it does
 * nothing when no controller exists.
 */
using Welrinor;

public class RestartLevelButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        if (WelrinorSingletonScene<GameSceneController>.HasInstance)
        {
            WelrinorSingletonScene<GameSceneController>.Instance.QuitAndRestartGameUsingLife();
        }
    }
}
