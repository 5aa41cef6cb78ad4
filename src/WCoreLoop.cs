/*
 * Intro window for the core loop: it plays CoreLoopAnim when opened and ignores its button until
 * the animation ends. On the button, the window closes and its callback returns the decor scene to
 * play. The callback tweens the panels back in, hides the decor selection, shows the icon bubbles
 * and glowing lines, and presses play.
 */
using UnityEngine;
using System.Collections;

public class WCoreLoop : WindowBase
{
    public Animation contentAnimation;
    bool isAnimating = false;

    DecorSceneController decorSceneController;


    public void OnButtonClick()
    {
        if (!isAnimating)
        {
            Core.Instance.windowManager.CloseActiveWindow(true, () => 
            {
                if(decorSceneController != null)
                {
                    decorSceneController.TweenInAllPanel();

                    // The screenshot panel is tweened out for every publisher except LORVOZA.
                    if (Settings.publisher != Publisher.LORVOZA)
                        decorSceneController.screenshotPanel.TweenOut();

                    decorSceneController.decorShopManager.HideDecorSelection();
                    decorSceneController.decorShopManager.ShowDecorIconBubble();
                    decorSceneController.decorController.ShowAllGlowingDecorLines();
                    decorSceneController.OnButtonClicked("play");
                }

            });
        }
    }

    private void Start()
    {
        isAnimating = true;
        // The scene controller is found by the GameController tag; if none is found, closing the
        // window changes nothing else in the scene.
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");

        if(controller != null)
        {
            decorSceneController = controller.GetComponent<DecorSceneController>();
        }
    }

    public override void OnWindowOpen()
    {
        StartCoroutine(OpenAnim());
    }

    IEnumerator OpenAnim()
    {
        contentAnimation.Play("CoreLoopAnim");
        while (contentAnimation.IsPlaying("CoreLoopAnim"))
        {
            yield return null;
        }

        isAnimating = false;
    }
}
