/*
 * Info popup that fills in how far the star box is from its target and closes on request.
 */
using TMPro;
using UnityEngine;

public class WStarBoxInfo : MonoBehaviour
{

    public TextMeshProUGUI description;

    private void Start()
    {
        // {0} gets BoxTarget minus BoxProgress, so a target of 10 with progress 7 shows 3.
        description.text = Lean.Localization.LeanLocalization.GetTranslationText("starbox_info").Replace("{0}", (LevelStar.Instance.BoxTarget - LevelStar.Instance.BoxProgress).ToString());
    }

    public void OnButtonClick(string btnName)
    {
        SoundManager.PlaySFX("button_click");
        // The click sound plays for any name, but only "close" acts.
        switch (btnName)
        {
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }
}
