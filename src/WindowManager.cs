/*
 * Runs a stack of modal windows on the overlay canvas over one shared translucent backdrop.
 * controllersList keeps the most recently shown controller last, and activeController is the one
 * on top. Showing a window moves it to the end and raises the backdrop, then the window, to the
 * last sibling places. Closing a window removes it and, if it was active, reshows the new last
 * entry without animation or hides the backdrop. WindowBase components get activation, open, close
 * and deactivation callbacks, and the dialogue manager gets "window_opened" and "window_closed"
 * events. ShowInfo and ShowClaimReward wrap prefab loading from Resources with typed data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{
    /// <summary>
    /// Built in Awake, so Core.Instance.overlayCanvas must exist by then.
    /// </summary>
    public GameObject blackBG;

    public GameObject currentActiveWindow
    {
        get
        {
            if (activeController != null)
                return activeController.gameObject;
            return null;
        }
    }

    /// <summary>
    /// Order matters: the last element is reshown when the active window closes.
    /// </summary>
    List<WindowController> controllersList;

    WindowController activeController;


    private void Awake()
    {
        controllersList = new List<WindowController>();

        // Setup Black BG window
        blackBG = new GameObject("Black BG");
        var image = blackBG.AddComponent<Image>();
        // Black at 60% opacity.
        image.color = new Color(0f, 0f, 0f, 0.6f);
        blackBG.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        blackBG.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        blackBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        blackBG.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
        blackBG.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        // A fixed 2500 by 2500 square centred on the canvas, not stretched by anchors.
        blackBG.GetComponent<RectTransform>().sizeDelta = new Vector2(2500, 2500);
        blackBG.transform.SetParent(Core.Instance.overlayCanvas, false);

        //add box collide so it's clickable
        BoxCollider2D boxCollider = blackBG.AddComponent<BoxCollider2D>();
        // The collider is sized to match the rect so the whole backdrop takes clicks.
        boxCollider.size = blackBG.GetComponent<RectTransform>().sizeDelta;
        blackBG.AddComponent<GraphicRaycaster>();

        blackBG.SetActive(false);
    }

    private void Update()
    {
        // The back key closes the top window only when input is not blocked, the window is not
        // animating and it allows closing by back.
        if (!Core.Instance.blockInput)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (activeController != null && !activeController.isTweening && activeController.closableByPressingBack)
                {
                    CloseActiveWindow();
                }
            }
        }
    }

    public void ShowWindow(WindowController controller, Vector2 position = new Vector2(), bool useAnim = true, System.Action activatedAction = null)
    {
        //Defensive code to make sure controller is taken from canvas scope
        controller.transform.SetParent(Core.Instance.overlayCanvas, false);

        //Prevent logic if controller is already active
        if (activeController == controller)
            return;

        //Add controller to manager
        if (!controllersList.Contains(controller))
        {
            controllersList.Add(controller);
        }
        else
        {
            // Removing then adding moves an existing controller to the end, so the list never
            // holds duplicates.
            controllersList.Remove(controller);
            controllersList.Add(controller);
        }

        WindowBase window;
        if (activeController != null)
        {
            // The previous window is told it was deactivated but stays active and stays in the
            // list.
            window = activeController.GetComponent(typeof(WindowBase)) as WindowBase;
            if (window != null)
            {
                window.OnWindowDeactivated();
            }
        }

        activeController = controller;
        blackBG.SetActive(true);
        // The backdrop is raised first and the controller after it, so the backdrop sits just
        // under the newest window.
        blackBG.transform.SetAsLastSibling();
        controller.transform.SetAsLastSibling();
        controller.gameObject.SetActive(true);
        window = controller.GetComponent(typeof(WindowBase)) as WindowBase;
        if (window != null)
        {
            window.OnWindowActivated();
        }

        if (useAnim)
        {
            SoundManager.PlaySFX("window_appears");
            controller.AnimateShowWindow(position, delegate
            {
                OnWindowShowAnimationCompleted(controller);
                activatedAction?.Invoke();
            });
        }
        else
        {
            // Without animation, OnWindowOpen is not sent and OnWindowReactivated is called
            // instead; this is the path used to restore the window below after a close.
            OnWindowShowAnimationCompleted(controller, false);
            activatedAction?.Invoke();
            window = controller.GetComponent(typeof(WindowBase)) as WindowBase;
            if (window != null)
            {
                window.OnWindowReactivated();
            }
        }
    }

    /// <summary>
    /// Loads the prefab "Windows/&lt;windowName&gt;" and names the instance after the last path
    /// segment, so "AllScene/WInfo" becomes "WInfo". Non-null data goes to InitWithData before the
    /// window is shown.
    /// </summary>
    public GameObject ShowWindow(string windowName, object data = null, bool useAnim = true, System.Action activatedAction = null)
    {
        GameObject windowObj = Instantiate(Resources.Load("Windows/" + windowName)) as GameObject; ;
        windowObj.name = windowName.Substring(windowName.LastIndexOf("/") + 1);
        windowObj.SetActive(true);
        if (data is object)
        {
            WindowBase wb = windowObj.GetComponent(typeof(WindowBase)) as WindowBase;
            if (wb != null)
            {
                wb.InitWithData(data);
            }
        }
        WindowController windowController = windowObj.GetComponent<WindowController>();
        if (windowController != null)
        {
            ShowWindow(windowController, useAnim: useAnim, activatedAction: activatedAction);
        }
        else
        {
            Debug.LogError("WindowManager.ShowWindow() : no window controller found");
        }
        // The object is returned even when it has no WindowController and was not shown.
        return windowObj;
    }

    void OnWindowShowAnimationCompleted(WindowController controller, bool sendOpenedMessage = true)
    {
        if (sendOpenedMessage)
        {
            WindowBase wb = controller.GetComponent(typeof(WindowBase)) as WindowBase;
            if (wb != null)
            {
                wb.OnWindowOpen();
            }
        }

        Core.Instance.dialogueManager.DialogueEvent.Invoke("window_opened");
    }

    public void CloseWindow(WindowController controller, bool useAnim = true, bool destroyOnClose = true, System.Action deactivatedAction = null)
    {
        //Prevent closing if this window is not in manager
        if (!controllersList.Contains(controller))
        {
            // A controller not in the list is left alone, and deactivatedAction is not called.
            Debug.LogWarning("WindowManager.RemoveFromManager(controller) : Manager does not have this controler of " + controller.gameObject.name + " by pass any WindowManager closing codes");
            return;
        }

        controllersList.Remove(controller);
        if (useAnim)
        {
            // The first delegate restores the window below. The second runs deactivatedAction and
            // then destroys the window when destroyOnClose is set.
            controller.AnimateCloseWindow(delegate
            {
                OnWindowCloseAnimationCompleted(controller);
            }, delegate
            {
                deactivatedAction?.Invoke();
                OnWindowDeactivated(controller, destroyOnClose);
            });
        }
        else
        {
            // Without animation, the order is: restore the next window, hide this one, run the
            // callback, then destroy.
            OnWindowCloseAnimationCompleted(controller);
            controller.gameObject.SetActive(false);
            deactivatedAction?.Invoke();
            OnWindowDeactivated(controller, destroyOnClose);
        }
    }

    void OnWindowCloseAnimationCompleted(WindowController controller)
    {
        // Only closing the top window changes what is shown. Since the controller was already
        // removed, the last entry is the window that was below it.
        if (controller == activeController)
        {
            if (controllersList.Count > 0)
            {
                WindowController tmpController = controllersList[controllersList.Count - 1];
                // The restored window is placed at the closing window's position.
                ShowWindow(tmpController, controller.transform.position, false);
            }
            else
            {
                activeController = null;
                blackBG.SetActive(false);
            }
        }
        WindowBase wb = controller.GetComponent(typeof(WindowBase)) as WindowBase;
        if (wb != null)
        {
            wb.OnWindowClosed();
        }

        Core.Instance.dialogueManager.DialogueEvent.Invoke("window_closed");
    }

    void OnWindowDeactivated(WindowController controller, bool destroyOnClose = true)
    {
        // Destroy if controller is still in scene
        if (destroyOnClose)
        {
            Destroy(controller.gameObject);
        }
    }

    public void CloseActiveWindow(bool useAnim = true, System.Action closedAction = null)
    {
        CloseWindow(activeController, useAnim, deactivatedAction: closedAction);
    }

    /// <summary>
    /// Walks backwards because each CloseWindow removes its entry. Each close reshows the next
    /// window without animation until the list is empty.
    /// </summary>
    public void CloseAllWindow()
    {
        for (int i = controllersList.Count - 1; i >= 0; i--)
        {
            CloseWindow(controllersList[i], false);
        }
    }

    public T GetWindowController<T>()
    {
        // Searches the overlay canvas, including inactive children, and returns the first match.
        return Core.Instance.overlayCanvas.GetComponentInChildren<T>(true);
    }

    public bool IsWindowCurrentlyActive(string windowName)
    {
        // Compares object names, which ShowWindow(string) sets to the last path segment.
        return currentActiveWindow != null && currentActiveWindow.name == windowName;
    }

    public void ShowAlreadyLinkedFacebookAccountWindow()
    {
        Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("already_linked_fb"), hasCloseButton: true, posButtonName: Lean.Localization.LeanLocalization.GetTranslationText("contact_us"), posAction: () =>
        {
            Core.Instance.ReportProblem();
        });
    }

    public void ShowLinkedFacebookAccountWindow()
    {
        Core.Instance.windowManager.ShowInfo(Lean.Localization.LeanLocalization.GetTranslationText("newly_linked_fb"), hasCloseButton: true, posButtonName: Lean.Localization.LeanLocalization.GetTranslationText("open_mail"), posAction: () =>
        {
            Core.Instance.windowManager.ShowWindow("Decor/WInbox", "mail");
        });
    }

    #region Show Infos

    public WInfo ShowInfo(string message, string title = null, string posButtonName = null, System.Action posAction = null, string negButtonName = null, System.Action negAction = null, System.Action closedAction = null, bool hasCloseButton = false, bool useAnim = true)
    {
        WInfo window = ShowWindow("AllScene/WInfo", new WInfoData()
        {
            title = title,
            message = message,
            posButtonText = posButtonName,
            negButtonText = negButtonName,
            posAction = posAction,
            negAction = negAction,
            hasCloseButton = hasCloseButton
        }, useAnim).GetComponent<WInfo>();
        // closedAction is set after ShowWindow, so InitWithData has already run when it is
        // assigned.
        window.closedAction = closedAction;
        return window;
    }

    public WClaimReward ShowClaimReward(string titleText = null, List<RegularData> rewardList = null, System.Action onComplete = null, Action claimAction = null, Action closedAction = null, bool hasCloseButton = false, bool useAnim = true)
    {
        if (string.IsNullOrEmpty(titleText))
        {
            // A null or empty title is replaced by the "congratulations" translation, with
            // "Congratulations" as the fallback.
            titleText = Utilities.GetTranslationText("congratulations", "Congratulations");
        }
        // onComplete is passed as the activated action, so it runs once the window has finished
        // showing.
        var window = ShowWindow("AllScene/WClaimReward", new WClaimRewardData()
        {
            title = titleText,
            rewardList = rewardList
        }, useAnim, onComplete).GetComponent<WClaimReward>();
        window.closedAction = closedAction;
        window.claimAction = claimAction;
        window.hasCloseButton = hasCloseButton;
        return window;
    }
    #endregion
}
