/*
 * Lets the player set a tourney display name in an input field and checks it before storing it. A
 * name is rejected if it is empty, has a space, is longer than eight characters, or contains any
 * entry from a blocked-word list that Start loads from JSON. A valid name goes into the tourney
 * manager's local data and the PlayerName label. An invalid one shows ErrorText, carrying whatever
 * message IsValidName last set. Show fills the field from the stored name or a random one. Start
 * must run before IsValidName, because BlockedWords stays null until then.
 */
using System;
using System.Collections.Generic;
using Google2u;
using Welrinor;
using Welrinor.Dalmelix.API;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NameChangeView : MonoBehaviour
{
    public WelrinorText PlayerName;
    public WelrinorText ErrorText;
    public TMP_InputField InputField;
    public GameObject AvtaarPopup;
    public TourneyPopup TourneyPopup;
    public GameObject PopupContent;

    private List<string> BlockedWords;

    private void Start()
    {
        ErrorText.gameObject.SetActive(false);
        // Placeholder text only; IsValidName overwrites it before OnConfirmClick makes ErrorText
        // visible.
        ErrorText.Set("invalid name");

        var data = Resources.Load<TextAsset>("Profane");
        string content = data.ToString();
        // The Profane text asset is parsed as a JSON array of strings, one blocked word per entry.
        BlockedWords = Welrinor.WelrinorJsonConvert.Deserialize<List<string>>(content, null);
    }
    public void OnConfirmClick()
    {
        if (IsValidName(InputField.text))
        {
            Debug.Log("Valid" + InputField.text);
            DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
            PlayerName.Set(InputField.text);
            TourneyPopup.Show();
            PopupContent.GetComponent<PlaneTweener>().Close();
        }
        else
        {
            ErrorText.gameObject.SetActive(true);

        }
    }

    bool IsValidName(string name)
    {
        // Checks run in order and stop at the first failure, so "Ab cdefghij" is reported for its
        // space, not its length. The empty and space cases reuse the profane message.
        if (name == string.Empty)
        {
            ErrorText.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_ERROR_PROFANE));
            return false;

        }

        if (name.Contains(" "))
        {
            ErrorText.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_ERROR_PROFANE));
            return false;
        }
        // Length counts UTF-16 characters, so "Abcdefgh" (8) passes and "Abcdefghi" (9) fails.
        if (name.Length > 8)
        {
            ErrorText.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_ERROR_LENGTH));
            return false;
        }
        foreach (var badword in BlockedWords)
        {
            // Contains is an ordinal, case-sensitive substring test, so a blocked "bad" rejects
            // "xbadx" but not "xBadx". The message quotes the first match in list order.
            if (name.Contains(badword))
            {
                ErrorText.Set(TextStrings.Get(Localization.rowIds.ID_TOURNEY_ERROR_PROFANE) + " \"" + badword + "\"");
                return false;
            }
        }
        return true;
    }
    public void OnRefreshNameClick()
    {
        InputField.text = RandomNameUtil.GetRandomName();
        ErrorText.gameObject.SetActive(false);

    }
    public void Show()
    {
        // Both null and empty count as no stored name, so the field gets a fresh random
        // suggestion.
        if (DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == null || DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == string.Empty)
        {
            InputField.text = RandomNameUtil.GetRandomName();
            ErrorText.gameObject.SetActive(false);
        }
        else
        { InputField.text = DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName; }
        PopupContent.SetActive(true);
    }

    public void Hide()
    {

        // A name is only written here when none is stored; if one already exists, closing discards
        // any edit in the field. The random fallback is stored without passing through
        // IsValidName.
        if (DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == null || DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName == string.Empty)
        {
            if (IsValidName(InputField.text))
            {
                Debug.Log("Valid" + InputField.text);
                DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
                PlayerName.Set(InputField.text);
            }
            else
            {
                InputField.text = RandomNameUtil.GetRandomName();
                DalmelixTourneyManager.Instance.LocalTourneyData.PlayerName = InputField.text;
                PlayerName.Set(InputField.text);
                ErrorText.gameObject.SetActive(false);
            }
        }

        PopupContent.GetComponent<PlaneTweener>().Close();
    }
}
