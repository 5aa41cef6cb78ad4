using System.Collections;
using Lean.Localization;
using UnityEngine;

/// <summary>
/// Controller of the startup scene: starts Core with the saved game, applies the saved language, then opens the title scene once
/// Core has finished initialising.
/// </summary>
public class StartupController : MonoBehaviour
{
    IEnumerator Start()
    {
        Core.Instance.Init(SaveManager.LoadGame());
        yield return new WaitUntil(() => Core.alreadyInit);
        if (!string.IsNullOrEmpty(SaveManager.playerData.currentLanguage)) LeanLocalization.CurrentLanguage = SaveManager.playerData.currentLanguage;
        Core.Instance.LoadScene(SceneID.TitleScene);
    }
}
