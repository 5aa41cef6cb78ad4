using System;
using System.Linq;
using Google2u;
using UnityEngine;

/// <summary>
/// The treasure chest: won levels put gems into the current chest offer, the first TreasureChest
/// row not bought yet (the last one once all are). Buying it pays out the gems collected.
/// </summary>
public class IAPChest
{
    static IAPChest instance;
    public static IAPChest Instance
    {
        get { return instance ?? (instance = new IAPChest()); }
    }

    public bool IsShowingWindow { get; set; }

    public TreasureChestRow currentActiveOffer
    {
        get { return TreasureChest.Instance.Rows.FirstOrDefault(x => !GetSaved(x).bought) ?? TreasureChest.Instance.Rows.Last(); }
    }

    public int CurrentOfferProgress()
    {
        return GetSaved(currentActiveOffer).progress;
    }

    public bool IsFull()
    {
        return CurrentOfferProgress() >= currentActiveOffer._Target;
    }

    public void TriggerProgress(int gems)
    {
        TreasureChestOffer saved = GetSaved(currentActiveOffer);
        saved.progress = Math.Min(saved.progress + gems, currentActiveOffer._Target);
        SaveManager.SaveGame();
    }

    public void BoughtOffer(TreasureChestRow offer)
    {
        TreasureChestOffer saved = GetSaved(offer);
        saved.bought = true;
        saved.progress = 0;
        SaveManager.SaveGame();
    }

    /// <summary>
    /// The chest-opening view (AllScene/WIAPChestOpen) over everything else.
    /// </summary>
    public void ShowChestOpen()
    {
        UnityEngine.Object.Instantiate(Resources.Load("AllScene/WIAPChestOpen"), Core.Instance.topLayerCanvasGO.transform, false);
    }

    TreasureChestOffer GetSaved(TreasureChestRow offer)
    {
        TreasureChestOffer saved = SaveManager.playerData.privateData.treasureChestOffer.Find(x => x.id == offer._Id);
        if (saved == null)
        {
            saved = new TreasureChestOffer { id = offer._Id };
            SaveManager.playerData.privateData.treasureChestOffer.Add(saved);
        }
        return saved;
    }
}
