/*
 * Animates a popup dialog open and closed with DOTween and handles the back key. Show collapses
 * the window's "Background" child and pulls "Title" and "lowerSlate" in, then tweens them out to
 * the window's edges. Close reverses this, and once the background has collapsed, Hide deactivates
 * the dialog, reopens any previous dialog, fires closedEvent and runs the caller's callback. The
 * closing flag, set by Close and cleared by Show, stops the Escape key from starting a second
 * close. Without a window child, each step skips the animation and runs at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

namespace Elvevan.UI
{
    public class DialogController : MonoBehaviour
    {
        public GameObject window;
        /// <summary>
        /// When set, closing this dialog shows that one again, so dialogs chain back to the one
        /// that opened them.
        /// </summary>
        public DialogController prevDialogController;
        public float showDuration = 0.2f;
        public float closeDuration = 0.2f;

        public bool closableByPressingBack = true;

        /// <summary>
        /// True from the start of Close until the next Show.
        /// </summary>
        private bool closing = false;

        public UnityEvent openEvent = new UnityEvent();
        public UnityEvent closedEvent = new UnityEvent();

        private void Awake()
        {
            // A value set in the inspector wins; otherwise a direct child named "window" is used.
            if (window == null)
            {
                Transform windowTransform = transform.Find("window");
                if (windowTransform != null)
                {
                    window = windowTransform.gameObject;
                }
            }
            if (window == null)
            {
                Debug.LogError("DialogController : No Window to be found, there wont be any animation");
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // On Android the back button is reported as Escape, so it closes the dialog too.
            if ( Input.GetKeyDown(KeyCode.Escape) && closableByPressingBack && !closing)
            {
                Close();
            }
        }

        public void Show()
        {
            Show(null);
        }


        /// <summary>
        /// The action runs when the background finishes scaling in, or at once when there is no
        /// window.
        /// </summary>
        public void Show(UnityAction action )
        {
            closing = false;
            openEvent.Invoke();
            this.gameObject.SetActive(true);

            if (window != null)
            {
                // The window must contain "Background", "Title" and "lowerSlate"; if one is
                // missing, Find returns null and GetComponent throws.
                Image background = window.transform.Find("Background").GetComponent<Image>();
                RectTransform title = window.transform.Find("Title").GetComponent<RectTransform>();
                RectTransform lowerSlate = window.transform.Find("lowerSlate").GetComponent<RectTransform>();
                float height = window.gameObject.GetComponent<RectTransform>().rect.height;

                Transform Close_Button = window.transform.Find("Close Button");
                Transform ActionButtons = window.transform.Find("ActionButtons");
                if (Close_Button)
                {
                    Close_Button.localScale = new Vector3(1, 0, 1);
                }
                if (ActionButtons)
                {
                    ActionButtons.localScale = new Vector3(1, 0, 1);
                }
                // Sets the start pose: background flattened to zero height, title at y 30, lower
                // slate at y -10, and close and action buttons flattened. Every tween therefore
                // starts from a collapsed panel.
                background.transform.localScale = new Vector3(1, 0, 1);
                title.transform.localPosition = new Vector3(title.transform.localPosition.x, 30, title.transform.localPosition.z);
                lowerSlate.transform.localPosition = new Vector3(lowerSlate.transform.localPosition.x, -10, lowerSlate.transform.localPosition.z);

                window.gameObject.SetActive(true);
                // SetUpdate(true) makes the tween run on unscaled time, so it still plays while
                // Time.timeScale is zero.
                background.transform.DOScale(Vector3.one, 0.2f).SetUpdate(true).SetEase(Ease.OutQuad).OnComplete(delegate
                {
                    if (action != null)
                    {
                        action();
                    }
                });
                // The title and lower slate travel to the top and bottom edges; for a
                // 400-unit-high window they end at y 200 and y -200.
                title.transform.DOLocalMoveY(height / 2f, 0.2f).SetUpdate(true);
                lowerSlate.transform.DOLocalMoveY(-height / 2f, 0.2f).SetUpdate(true);

                if (Close_Button)
                {
                    // The buttons wait 0.15 s, so they unfold near the end of the 0.2 s panel
                    // tween.
                    Close_Button.DOScaleY(1, 0.2f).SetDelay(0.15f).SetUpdate(true);
                }
                if (ActionButtons)
                {
                    ActionButtons.DOScaleY(1, 0.2f).SetDelay(0.15f).SetUpdate(true);
                }

            }
            else
            {
                if(action != null)
                {
                    action();
                }
            }
        }

        public void setPrevious(DialogController prevDialogController)
        {
            this.prevDialogController = prevDialogController;
        }

        public void SetClosableByPressingBack(bool closeable)
        {
            closableByPressingBack = closeable;
        }

        public void Close()
        {
            Close(null);
        }

        public void Close(UnityAction action)
        {
            // Set first so that Update ignores Escape while the closing tween plays.
            closing = true;
            if (window != null)
            {
                Vector3 original = window.transform.localScale;

                Image background = window.transform.Find("Background").GetComponent<Image>();
                RectTransform title = window.transform.Find("Title").GetComponent<RectTransform>();
                RectTransform lowerSlate = window.transform.Find("lowerSlate").GetComponent<RectTransform>();
                float height = this.gameObject.GetComponent<RectTransform>().rect.height;

                // Hide runs only from this completion callback, so the dialog stays active until
                // the background is flat.
                background.transform.DOScaleY(0, 0.2f).SetUpdate(true).SetEase(Ease.InQuad).OnComplete(delegate
                {
                    Hide(action);
                });
                title.transform.DOLocalMoveY(20f, 0.2f).SetUpdate(true).SetEase(Ease.InQuad);
                lowerSlate.transform.DOLocalMoveY(-10.5f, 0.2f).SetUpdate(true).SetEase(Ease.InQuad);

                // These lookups search this object's own children, not the window's.
                Transform Close_Button = transform.Find("Close Button");
                Transform ActionButtons = transform.Find("ActionButtons");
                if (Close_Button)
                {
                    Close_Button.DOScaleY(0, 0.1f).SetUpdate(true);
                }
                if (ActionButtons)
                {
                    ActionButtons.DOScaleY(0, 0.1f).SetUpdate(true);
                }


            }
            else
            {
                Hide(action);
            }
        }

        void Hide(UnityAction action)
        {
            this.gameObject.SetActive(false);
            if (prevDialogController != null)
            {
                // The previous dialog reopens before closedEvent and the callback run, so
                // listeners see it already showing.
                prevDialogController.Show();
            }

            closedEvent.Invoke();

            if (action != null)
            {
                action();
            }
        }
    }
}
