/*
 * Button that shows whether a social reward of its RewardType can be collected and opens the
 * reward screen on click. CheckRewardsAvailable reads the reward UI and rewarder to choose the
 * button state. SetActive then either greys the button out with locked materials or hides its
 * content, depending on hideObj. The check reruns on enable, on reward status changes and, for
 * life rewards, on life changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using Welrinor;
using rowIds = Google2u.Localization.rowIds;

public class FreeSocialRewardsButton : MonoBehaviour {
    [SerializeField]
    private Button button;
    [SerializeField]
    TextMeshProUGUI rewardText;
    public GameObject content;
    [SerializeField]
    private Material locked;
    [SerializeField]
    private Material unLocked;
    [SerializeField]
    private Material textLocked;
    [SerializeField]
    private Material textUnlocked;
    [SerializeField]
    TextMeshProUGUI freeText;
    [SerializeField]
    bool hideObj = false;
    public RewardType reward;

    bool isStarted = false;

    void Start() {
    }

    void OnEnable() {
        SocialRewardsUI.RewardStatusChanged += OnRewardStatusChanged;
        CheckRewardsAvailable();
        if (reward == RewardType.LIFE) {
            // Removing before adding keeps a single life-changed subscription across repeated
            // enables.
            ItemManager.LifeChanged -= CheckRewardsAvailable;
            ItemManager.LifeChanged += CheckRewardsAvailable;
        }
    }

    void OnRewardStatusChanged() {
        Debug.Log("On Reward status changed");
        CheckRewardsAvailable();
    }

    void OnDisable() {
        if (reward == RewardType.LIFE)
            ItemManager.LifeChanged -= CheckRewardsAvailable;
        SocialRewardsUI.RewardStatusChanged -= OnRewardStatusChanged;
    }

    public void ButtonClicked() {
        SocialRewardsUI.Instance.Show(reward);
    }

    public void CheckRewardsAvailable() {
        // There are three cases. A pending collect shows the collect label for gold and leaves the
        // look unchanged. Otherwise, when rewards are available, life content appears only while
        // lives aren't full, and other types set the coin reward and show its total, locked at
        // zero. In any other case the button is hidden or locked and its text cleared.
        if (SocialRewardsUI.Instance.IsCollectButtonActive(reward)) {
            if(reward == RewardType.GOLD)
                rewardText.text = TextStrings.Get(rowIds.ID_COLLECT);
            Debug.Log("Collect button is active");
        }
        else if (WelrinorSocialRewarder.Instance.IsRewardsAvailable()) {
            if (reward == RewardType.LIFE) {
                content.SetActive(!ItemManager.Instance.IsLifeFull());
            }
            else {
                WelrinorSocialRewarder.Instance.SetCoinReward();
                int val = WelrinorSocialRewarder.Instance.GetTotalRewardValue();
                rewardText.text = val.ToString();
                SetActive(val == 0 ? false : true);
            }
        }
        else {
            if (reward == RewardType.LIFE) {
                content.SetActive(false);
            }
            else {
                SetActive(false);
            }
            if(rewardText != null)
                rewardText.text = string.Empty;
        }
    }

    public void SetActive(bool enabled) {
        // Without hideObj the button stays visible: only its interactability, the materials of all
        // content images plus this object's own Image, and the text material and colour change.
        // With hideObj only the content is shown or hidden.
        if (!hideObj) {
            button.interactable = enabled;
            List<Image> images = new List<Image>(content.GetComponentsInChildren<Image>(true));
            images.Add(GetComponent<Image>());
            images.ForEach(x => {
                if (x != null) {
                    x.material = (enabled ? unLocked : locked);
                }
            });
            rewardText.fontSharedMaterial = (enabled ? textUnlocked : textLocked);
            // Enabled text is dark green (0, 61/255, 0) and locked text is white.
            rewardText.color = (enabled ? new Color(0f, (61f / 255f), 0f) : Color.white);
            if (freeText != null) {
                freeText.fontSharedMaterial = (enabled ? textUnlocked : textLocked);
                freeText.color = (enabled ? new Color(0f, (61f / 255f), 0f) : Color.white);
            }
        }
        else {
            content.SetActive(enabled);
        }
    }
}
