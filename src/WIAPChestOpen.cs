/*
 * Chest-opening view. It plays an appear sound and grows the claim button in after 3.5 s. Claiming
 * adds gems equal to the current offer progress, marks that offer as bought, and destroys the
 * view.
 */
using DG.Tweening;
using UnityEngine;

public class WIAPChestOpen : MonoBehaviour
{
    [SerializeField]
    private GameObject claimButton;

    private void Start()
    {
        SoundManager.PlaySFX("window_appears", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
        claimButton.transform.localScale = Vector3.zero;
        claimButton.transform.DOScale(1f, 1f).SetDelay(3.5f);
    }

    public void Hide()
    {
        Destroy(gameObject);
    }

    public void OnButtonClicked(string btnName)
    {
        switch (btnName)
        {
            case "claim":
                // Gems are added before BoughtOffer is called, so the amount is the progress at
                // the time of the claim.
                Singleton<Core>.Instance.gemsManager.Add(IAPChest.Instance.CurrentOfferProgress(), true);
                IAPChest.Instance.BoughtOffer(IAPChest.Instance.currentActiveOffer);
                Hide();
                break;
        }
    }
}
