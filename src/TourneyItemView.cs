/*
 * One leaderboard row showing a name, a star score and either a numeric rank or a medal sprite.
 * SetRank and SetMedal each hide the other's element, so only one of the two is visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TourneyItemView : MonoBehaviour
{
    public WelrinorText Name;
    public WelrinorText Star;
    public Image Country;
    public Image RankStatus;
    public Image TreasureBase;
    public Welrinor.Dalmelix.API.TourneyType TourneyType;
    public Image HueBG;
    public Image DisplayImage;
    public Image BGImage;
    public WelrinorText Rank;
    public Image Medal;

    [HideInInspector]
    public int RankVal;
    [HideInInspector]
    public int ScoreVal;
    [HideInInspector]
    public string NameVal;
    [HideInInspector]
    public string PlayerID;

    public void SetRank(int rank)
    {
        Rank.Set(rank.ToString());
        Medal.gameObject.SetActive(false);
        Rank.gameObject.SetActive(true);
        // SetMedal leaves RankVal alone, so RankVal keeps the last number passed to SetRank.
        RankVal = rank;
    }

    public void SetMedal(Sprite medal)
    {
        Medal.sprite = medal;
        Medal.gameObject.SetActive(true);
        Rank.gameObject.SetActive(false);
    }

    internal void SetAttributes(string name, int score)
    {
        NameVal = name;
        ScoreVal = score;
        // A negative score is stored and shown as 0, so -5 displays "0" and ScoreVal reads 0
        // afterwards.
        if (ScoreVal < 0)
        {
            ScoreVal = 0;
        }
        Name.Set(NameVal);
        Star.Set(ScoreVal.ToString());
    }
}
