/*
 * On click, unpauses the game when a GameSceneController exists, then closes the assigned settings
 * tweener.
 */
using Welrinor;

public class SettingCloseButton : WelrinorEscapeButton
{
    public PlaneTweener myTweener;
    protected override void OnClick()
    {
        base.OnClick();
        if(WelrinorSingletonScene<GameSceneController>.HasInstance)
        {
            WelrinorSingletonScene<GameSceneController>.Instance.PauseGame(false);
        }
        
        myTweener.Close();
    }
}
