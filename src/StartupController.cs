using System.Collections;
using UnityEngine;

/// <summary>
/// Controller of the startup scene: starts Core with the saved game, then opens the title scene once
/// Core has finished initialising.
/// </summary>
public class StartupController : MonoBehaviour
{
    IEnumerator Start()
    {
        Core.Instance.Init(SaveManager.LoadGame());
        yield return new WaitUntil(() => Core.alreadyInit);
        Core.Instance.LoadScene(SceneID.TitleScene);
    }
}
