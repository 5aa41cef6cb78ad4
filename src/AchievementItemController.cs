/*
 * Shows one achievement row. Init stores the achievement index, and UpdateView reads that
 * achievement's saved state as a star count; any value above zero reveals the icon and hides the
 * lock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementItemController : MonoBehaviour {
    public TextMeshProUGUI desc;
    public Image image;
    public Image lockImage;
    public Slider progressSlider;
    public TextMeshProUGUI progressText;
    public Button cheatQuad;
    public List<Image> starList;
    public Button claimButton;
    public Image prizeImage;
    public TextMeshProUGUI prizeAmount;

    private int idx;

    public void Init(int idx) {
        this.idx = idx;

        UpdateView();
    }

    void UpdateView() {
        if(SaveManager.playerData.privateData.achievementState[idx] > 0) {
            image.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
        }
        else {
            image.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
        }

        // Stars fill from left to right. With a saved state of 2 and five stars, stars 0 and 1 get
        // the active sprite and the other three get the inactive one.
        for(int i = 0; i < starList.Count; i++) {
            if(i < SaveManager.playerData.privateData.achievementState[idx]) {
                starList[i].sprite = Core.Instance.windowAtlas["star_active"];
            }
            else {
                starList[i].sprite = Core.Instance.windowAtlas["star_inactive"];
            }
        }
    }

    public void onButtonClick(string name) {
        switch(name) {
            // Only redraws from saved data; the achievement state itself is not changed here.
            case "cheat":
                UpdateView();
                break;
            case "claim":
                break;
        }
    }
}
