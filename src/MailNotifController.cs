/*
 * Shows a badge with the number of unread mails; it registers itself with the mail manager on
 * Start and unregisters on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailNotifController : MonoBehaviour {

	[SerializeField] private TMPro.TextMeshProUGUI countText;

	void Start() {
		Core.Instance.mailManager.SetNotifController( this );
		UpdateView();
	}

	void OnDestroy() {
		if (Core.isQuitting) return;
		Core.Instance.mailManager.SetNotifController( null );
	}

	public void UpdateView() {
		int count = 0;
		foreach ( List<Mail> m in Core.Instance.mailManager.Mails ) {
			foreach ( Mail mm in m ) {
				if ( !mm.readStatus ) {
					count += 1;
				}
			}
		}
		// With zero unread mails the whole badge object is hidden.
		this.gameObject.SetActive( count > 0 );
		countText.text = "" + count;
	}
}
