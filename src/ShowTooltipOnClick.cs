/*
 * Shows a tooltip when the attached Button is clicked and hides it when the button is deselected
 * or destroyed. The text comes either from the name of a sprite, parsed into an item whose name
 * and description fill the tooltip, or from the title and description fields, which are localized
 * unless isRawText is set. The sprite path takes precedence whenever its Image is active and has a
 * sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lean.Localization;

[RequireComponent( typeof( Button ) )]
public class ShowTooltipOnClick : MonoBehaviour, IDeselectHandler { // required interface when using the OnDeselect method.
    [Tooltip("Assign this only if you want to show tooltip based on texture name")]
    public Image imageContainingTextureForTooltip;

    [Tooltip("Assign this only if you want to assign tooltip title manually")]
    public string tooltipTitleText;

    [Tooltip("Assign this only if you want to assign tooltip description manually")]
    public string tooltipDescriptionText;

    [Tooltip("Set to true if Tooltip Text is not translation phrase name")]
    public bool isRawText;

    public TooltipArrow tooltipArrowPosition;

    public float tooltipOffsetY = 0.5f;

    private void Start() {
        GetComponent<Button>().onClick.AddListener( () => { OnClick(); } );
        // The button's own Image is used only when none of the three sources is assigned.
        if (imageContainingTextureForTooltip == null
            && string.IsNullOrEmpty(tooltipTitleText)
            && string.IsNullOrEmpty(tooltipDescriptionText)) {
            imageContainingTextureForTooltip = GetComponent<Image>();
        }
    }

    private void OnClick() {
        SoundManager.PlaySFX( "button_click" );
        if ( imageContainingTextureForTooltip != null && imageContainingTextureForTooltip.sprite != null && imageContainingTextureForTooltip.isActiveAndEnabled ) {
            // For example, sprite "red_hat_outfit_2" becomes "red hat outfit 2", where " outfit"
            // is found at index 7, so the ID becomes "costume red hat".
            string itemID = imageContainingTextureForTooltip.sprite.name.Replace( '_', ' ' );
            // check if IDs have outfit in it
            int outfitIndex = itemID.IndexOf( " outfit" );
            if ( outfitIndex > -1 ) {
                itemID = "costume " + itemID.Substring( 0, outfitIndex );
            }

            // Only the first parsed entry is used.
            RegularData item = Utilities.ParseRegular( itemID, ParseRegularFormat.Normal )[0];
            string title = Utilities.ToTitleCase( item.name );
            // Chest titles use the raw name without title casing.
            if ( item.type == RegularType.Chest ) {
                title = item.name + " Chest";
            }
            string description = item.GetDescription();
            Core.Instance.tooltipManager.ShowTooltip( title, description, transform.position, tooltipArrowPosition, 200, tooltipOffsetY, 4 );
        }
        else if (!string.IsNullOrEmpty(tooltipDescriptionText) || !string.IsNullOrEmpty(tooltipTitleText)) {
            // Unless isRawText is set, both fields are treated as phrase names and looked up
            // through LeanLocalization.
            if (!isRawText) {
                Core.Instance.tooltipManager.ShowTooltip(LeanLocalization.GetTranslationText(tooltipTitleText),
                    LeanLocalization.GetTranslationText(tooltipDescriptionText), transform.position,
                    tooltipArrowPosition, 200, tooltipOffsetY, 4);
            }
            else {
                Core.Instance.tooltipManager.ShowTooltip(tooltipTitleText,
                    tooltipDescriptionText, transform.position,
                    tooltipArrowPosition, 200, tooltipOffsetY, 4);
            }
        }
    }

    public void OnDeselect(BaseEventData data) {
        if ( Core.isQuitting ) return;
        Core.Instance.tooltipManager.HideTooltipImmediately();
    }

    /// <summary>
    /// A tooltip opened by this button is hidden when the button goes away.
    /// </summary>
    private void OnDestroy() {
        if ( Core.isQuitting ) return;
        Core.Instance.tooltipManager.HideTooltipImmediately();
    }
}
