/*
 * Fades a loading screen in and out, pairing a named Animation clip with a DOTween fade of the
 * text.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class LoadingController : MonoBehaviour
{
	public Animation animationController;
	public TextMeshProUGUI loadingText;
	
	public bool mouseClicked = false;

	public void playAnimIn()
	{
		// Starts fully transparent so the delayed fade always runs from zero to one.
		loadingText.color = new Color(1f, 1f, 1f, 0f);
		loadingText.DOFade(1f, 1f).SetDelay(0.3f);	
		animationController.Play("Fade In Animation");
	}

	public void playAnimOut()
	{
		animationController.Play("Fade Out Animation");
		loadingText.DOFade( 0f, 1f);
	}

	public bool IsAnimating
	{
		get { return animationController.isPlaying; }
	}
}
