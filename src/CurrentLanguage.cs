/// <summary>
/// Shows the current language name and refreshes it on every LanguageChanged event, unsubscribing
/// when destroyed.
/// </summary>
public class CurrentLanguage : WelrinorText
{
    void Start()
    {
        TextStrings.LanguageChanged += Refresh;
        Refresh();
    }

    void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    void Refresh()
    {
        Set(Welrinor.WelrinorSingleton<TextStrings>.Instance.LanguageValue);
    }
}
