// Stand-in for the FGL Enhance SDK's consent calls: no ad service collects data here, so consent is not required.
using System;
using UnityEngine;

public static class Enhance
{
    public static void RequiresDataConsentOptIn(Action onRequired, Action onNotRequired)
    {
        Debug.Log("Ads: data consent not required");
        onNotRequired?.Invoke();
    }

    public static void ServiceTermsOptIn() => Debug.Log("Ads: service terms opt-in");
}
