/*
 * Spins a UI image about its z axis each frame while isLoading is true. If no image is assigned,
 * it falls back to a child named img_spinner.
 */
using Elvevan.UI.LoadingSpinner;
using UnityEngine;
using UnityEngine.UI;

namespace Elvevan.UI.LoadingSpinner
{
  public class LoadingSpinnerController : MonoBehaviour
  {
    public Image imgSpinner;
    public float spinnerSpeed = 180f;
    public bool isLoading = true;

    // Start is called before the first frame update
    void Start()
    {
      if (imgSpinner == null)
      {
        Transform imgSpinnerTransform = transform.Find("img_spinner");
        if (imgSpinnerTransform != null)
        {
          imgSpinner = imgSpinnerTransform.GetComponent<Image>();
        }
      }
    }

    // Update is called once per frame
    void Update()
    {
      if (isLoading && imgSpinner != null)
      {
        // Scaling by Time.deltaTime makes spinnerSpeed degrees per second; at 180 a full turn
        // takes two seconds.
        imgSpinner.transform.Rotate(0, 0, -spinnerSpeed * Time.deltaTime);
      }
    }
  }
}
