/*
 * Base for event panel buttons; UpdateView does nothing unless overridden.
 */
using UnityEngine;

public class EventPanelButton : MonoBehaviour
{
  public virtual void UpdateView()
  {

  }
}
