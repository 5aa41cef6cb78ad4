/*
 * Offer window for removing ads. It logs an analytics event when it appears and routes its buttons
 * either to the shop, which opens only after this window has finished closing, or to a plain
 * close.
 */
using UnityEngine;

public class WAdsRemoveOffer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        WrapperClass.LogEvent("Show Offer RemoveAds",null,true);
    }

    public void OnButtonClicked(string btnName)
    {
        switch (btnName)
        {
            case "shop":
                Core.Instance.windowManager.CloseActiveWindow(true,()=>
                {
                    Core.Instance.windowManager.ShowWindow("Decor/WShop",null,true);
                });
                break;
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }
}
