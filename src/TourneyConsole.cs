/*
 * A debug console that reads tournament parameters from UI input fields and sends one operation
 * per button press through the tourney manager. OnEnable subscribes HandleResponse to the
 * manager's static response event, so every response replaces the output text, whichever sender
 * caused it. Each action first clears the output and then replaces the shared request field with a
 * fresh request.
 */
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityEngine.UI;

public class TourneyConsole : MonoBehaviour
{
	public InputField PlayerId;
	public InputField PlayerName;
	public InputField Level;
	public InputField Score;
	public InputField Skill;
	public InputField TourneyId;
	public InputField LeagueId;
	public InputField Country;
	public Text OutputText;

	TourneyRequest tr;
	// Start is called before the first frame update
	public void Start()
	{
	}

	public void OnEnable()
	{
		DalmelixTourneyManager.OnTourneyResponse += HandleResponse;
	}

	private void HandleResponse(bool s, string info)
	{
		OutputText.text = info;
	}

	public void ClearText()
	{
		OutputText.text = string.Empty;
	}


	public void PostScore()
	{
		ClearText();
		tr = new TourneyRequest("FrozenPop");
		// The posted score is always 3, keyed by the text of the Level field; the Score field is
		// not read.
		tr.AddTourneyScore(new TourneyInstanceForScore(TourneyId.text, LeagueId.text, PlayerId.text, false, Country.text, new PlayerData(2,PlayerName.text),  new ScoreFormat().AddScore(Level.text,3)));
		WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
	}

	public void TourneyInfo()
	{
		ClearText();

		tr = new TourneyRequest("FrozenPop");
		tr.AddTourneyInfo(new TourneyInfo(true));
		WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
	}

	public void GetLeague()
	{
		ClearText();
		tr = new TourneyRequest("FrozenPop");
		tr.AddGetLeague(new TourneyAndPlayer(TourneyId.text,PlayerId.text));
		WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
	}

	public void SignUP()
	{
		ClearText();
		tr = new TourneyRequest("FrozenPop");
		// int.Parse throws on an empty or non-numeric Skill field, and in that case no request is
		// sent.
		tr.AddTourneySignupDetails(new TourneySignUpDetials(TourneyId.text, PlayerId.text, Country.text,
				new CustomSkill(int.Parse(Skill.text))));
		WelrinorSingleton<DalmelixTourneyManager>.Instance.SendRequest(tr);
	}

}
