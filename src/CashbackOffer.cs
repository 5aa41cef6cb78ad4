/*
 * Tracks time-limited cashback promotions that a purchase can unlock. It keeps a saved list of
 * started offers in the player's private data and an in-memory map from offer id to its shop row.
 * The lazy singleton builds that map once from saved ids, moving an older single-offer field into
 * the list, then drops expired entries. A validity check needs both a map entry and server time,
 * so an offer counts as live only while its startDate plus the row's duration in minutes lies
 * ahead. Each change to the list is saved locally and its serialized form is pushed to the
 * Firebase backend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Google2u;
using Newtonsoft.Json;

public class CashbackOffer : MonoBehaviour
{
    /// <summary>
    /// Set by Instance on first access; later accesses reuse it.
    /// </summary>
    static CashbackOffer _instance;

    public List<ShopDataRow> availableOffers;
    /// <summary>
    /// Keyed by offer id. It holds only offers that were started and still match a CashbackPromo
    /// shop row, so after Init and CleanUnusedOffers it matches the saved list.
    /// </summary>
    public Dictionary<string, ShopDataRow> currentActiveOffer;

    public static CashbackOffer Instance
    {
        get
        {
            if (_instance == null)
            {
                // The component lives on its own GameObject that is kept across scene loads, and
                // Init runs before the instance is returned.
                _instance = new GameObject("CashbackOffer").AddComponent<CashbackOffer>();
                DontDestroyOnLoad(_instance);
                _instance.Init();
            }
            return _instance;
        }
    }


    void Init()
    {
        currentActiveOffer = new Dictionary<string, ShopDataRow>();
        // Only shop rows whose type equals the CashbackPromo name can be activated or restored.
        availableOffers = ShopData.Instance.Rows.FindAll(x => x._Type == ShopType.CashbackPromo.ToString());
        // A null list marks save data that still uses the single activeCashbackPromo field. That
        // entry, if any, moves into the new list and the old field is cleared, and both values are
        // pushed so the backend matches.
        if(SaveManager.playerData.privateData.cashbackPromoOffer == null)
        {
            SaveManager.playerData.privateData.cashbackPromoOffer = new List<CashbackPromoData>();
            if(SaveManager.playerData.privateData.activeCashbackPromo != null)
            {
                SaveManager.playerData.privateData.cashbackPromoOffer.Add(SaveManager.playerData.privateData.activeCashbackPromo);
                SaveManager.playerData.privateData.activeCashbackPromo = null;
            }
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/bf", JsonConvert.SerializeObject(SaveManager.playerData.privateData.activeCashbackPromo) },
                { "private/bn", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cashbackPromoOffer) },
            });
        }

        for (int i = 0; i < SaveManager.playerData.privateData.cashbackPromoOffer.Count; i++)
        {
            // Saved ids with no matching CashbackPromo row are left out of the map. That makes
            // OfferIsStillValid false for them, so the CleanUnusedOffers call below deletes them.
            ShopDataRow offerData = availableOffers.Find(x => x._Id == SaveManager.playerData.privateData.cashbackPromoOffer[i].id);
            if(offerData != null)
            {
                currentActiveOffer.Add(SaveManager.playerData.privateData.cashbackPromoOffer[i].id, offerData);
            }
        }
        CleanUnusedOffers();
    }

    public void CleanUnusedOffers()
    {
        bool cleaned = false;
        // The index advances only when nothing is removed, because RemoveAt shifts the next entry
        // into slot i. With entries A (expired) and B, removing A leaves B at index 0, which is
        // then checked.
        for (int i = 0; i < SaveManager.playerData.privateData.cashbackPromoOffer.Count;)
        {
            if (!OfferIsStillValid(SaveManager.playerData.privateData.cashbackPromoOffer[i]))
            {
                currentActiveOffer.Remove(SaveManager.playerData.privateData.cashbackPromoOffer[i].id);
                SaveManager.playerData.privateData.cashbackPromoOffer.RemoveAt(i);
                cleaned = true;
                continue;
            }
            i++;
        }
        // Saving and pushing happen once, and only when at least one entry was removed.
        if (cleaned)
        {
            SaveManager.SaveGame(true, false, true);
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/bn", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cashbackPromoOffer) }
            });
        }
    }

    public bool AnyOfferIsCurrentlyActive()
    {
        // Returns false for a missing list instead of throwing.
        if(SaveManager.playerData.privateData.cashbackPromoOffer == null)
        {
            return false;
        }
        for (int i = 0; i < SaveManager.playerData.privateData.cashbackPromoOffer.Count; i++)
        {
            if(OfferIsStillValid(SaveManager.playerData.privateData.cashbackPromoOffer[i]))
            {
                return true;
            }
        }
        return false;
    }

    public bool OfferIsCurrentlyActive(string offerID)
    {
        // Looks up the saved entry by offer id; an id that was never started gives false.
        CashbackPromoData saveData = SaveManager.playerData.privateData.cashbackPromoOffer.Find(x => x.id == offerID);
        if (saveData != null)
        {
            return OfferIsStillValid(saveData);
        }
        return false;
    }

    public bool OfferIsStillValid(CashbackPromoData saveData)
    {
        ShopDataRow offerData;
        // An id absent from the map is never valid, whatever its saved start date.
        currentActiveOffer.TryGetValue(saveData.id, out offerData);
        if (offerData != null)
        {
            // Without server time the offer is treated as invalid rather than judged by a local
            // clock.
            if (Core.Instance.timeManager.isServerTimeAvailable)
            {
                // Example: an offer started at 10:00 with _Duration 90 ends at 11:30. At 11:31 it
                // is invalid, and at exactly 11:30 it still counts, since only a later time fails.
                DateTime endTime = saveData.startDate.AddMinutes(offerData._Duration);
                if (Core.Instance.timeManager.GetCurrentTime() > endTime)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        return true;
    }

    public string GetLatestCountdownText()
    {
        // Reads the first entry, which is the earliest started because the list is kept sorted by
        // startDate. If it has run out it is removed, saved and pushed, and then the new first
        // entry, if any, supplies the text.
        CashbackPromoData target = SaveManager.playerData.privateData.cashbackPromoOffer[0];
        if (!OfferIsStillValid(target))
        {
            currentActiveOffer.Remove(target.id);
            SaveManager.playerData.privateData.cashbackPromoOffer.Remove(target);
            SaveManager.SaveGame(true, false, true);
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/bn", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cashbackPromoOffer) }
            });
        }

        if(SaveManager.playerData.privateData.cashbackPromoOffer.Count > 0)
        {
            return GetCountdownText(SaveManager.playerData.privateData.cashbackPromoOffer[0].id, SaveManager.playerData.privateData.cashbackPromoOffer[0]);
        }

        // An empty string means no started offer remains.
        return string.Empty;
    }

    public string GetCountdownText(string offerID, CashbackPromoData saveData = null)
    {
        // offerID must be a key in currentActiveOffer, since the dictionary indexer throws
        // KeyNotFoundException otherwise.
        ShopDataRow offerData = currentActiveOffer[offerID];
        // Callers that already hold the saved entry pass it in to skip the list search.
        if (saveData == null)
        {
            saveData = SaveManager.playerData.privateData.cashbackPromoOffer.Find(x => x.id == offerID);
        }
        DateTime endTime = saveData.startDate.AddMinutes(offerData._Duration);
        // Time left is the end time minus the current time from the time manager, and it turns
        // negative after expiry; formatting is left to the cooldown manager.
        TimeSpan timeLeft = endTime.Subtract(Core.Instance.timeManager.GetCurrentTime());
        return Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(timeLeft, true);
    }

    /// <summary>
    /// Starts the cashback row whose _CashbackFrom equals the bought id and returns it. Returns
    /// null when an offer is already live under boughtID, no row matches, or server time is
    /// missing.
    /// </summary>
    public ShopDataRow CheckToActivateOffer(string boughtID)
    {
        if(!OfferIsCurrentlyActive(boughtID))
        {
            ShopDataRow cashbackOffer = availableOffers.Find(x => x._CashbackFrom == boughtID);
            if(cashbackOffer != null)
            {
                if (Core.Instance.timeManager.isServerTimeAvailable)
                {
                    currentActiveOffer.Add(cashbackOffer._Id, cashbackOffer);
                    SaveManager.playerData.privateData.cashbackPromoOffer.Add(new CashbackPromoData()
                    {
                        id = cashbackOffer._Id,
                        startDate = Core.Instance.timeManager.GetCurrentTime()
                    });
                    // Keeping the list ordered by startDate lets GetLatestCountdownText treat
                    // index 0 as the oldest offer.
                    SaveManager.playerData.privateData.cashbackPromoOffer.Sort((x, y) => x.startDate.CompareTo(y.startDate));
                    SaveManager.SaveGame(true, false, true);
                    FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                    {
                        { "private/bn", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cashbackPromoOffer) }
                    });

                    return cashbackOffer;
                }
            }
        }
        return null;
    }

    public void CheckToDeactivateOffer(ShopDataRow dataBought)
    {
        // Only a still-valid offer is logged and removed; an expired one is left for
        // CleanUnusedOffers.
        if (OfferIsCurrentlyActive(dataBought._Id))
        {
            CashbackPromoData thisOffer = SaveManager.playerData.privateData.cashbackPromoOffer.Find(x => x.id == dataBought._Id);

            WrapperClass.LogEvent("Bought CashbackOffer", new Dictionary<string, object>()
            {
                { "Offer", dataBought._Id }
            }, true);

            currentActiveOffer.Remove(dataBought._Id);
            SaveManager.playerData.privateData.cashbackPromoOffer.Remove(thisOffer);
            SaveManager.playerData.privateData.cashbackPromoOffer.Sort((x, y) => x.startDate.CompareTo(y.startDate));
            SaveManager.SaveGame(true, false, true);
            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
            {
                { "private/bn", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cashbackPromoOffer) }
            }); 
        }
    }
}
