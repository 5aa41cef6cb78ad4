/*
 * Picks the shop rows typed SpecialOffer and tracks which of them are showing through SpecialOffer
 * records in the save data, each with an id, a UTC lastShown time and a bought count. An offer
 * runs for _Duration minutes from lastShown, may restart after a further _RestockOffer minutes,
 * and a new offer is only started when no saved offer is still valid and none ended within
 * NEXT_OFFER_DELAY hours. Activation and purchase are reported through OnSpecialOfferActivated and
 * OnSpecialOfferBought, and the first keeps currentActiveOffer in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using Google2u;
using UnityEngine;

public class SpecialOfferManager : MonoBehaviour
{
    public Action<ShopDataRow> OnSpecialOfferActivated;
    public Action<ShopDataRow> OnSpecialOfferBought;
    public List<ShopDataRow> allOffers;
    
    public ShopDataRow currentActiveOffer;

    /// <summary>
    /// Measured in hours, as passed to IsAnyOfferJustEndedInHoursBefore.
    /// </summary>
    public const float NEXT_OFFER_DELAY = 24;

    /// <summary>
    /// A value of -1 marks the count as not yet computed; the first read of TOTAL_OFFER fills it
    /// from ShopData.
    /// </summary>
    private static int storedTotalOffer = -1;
    
    public static int TOTAL_OFFER
    {
        get
        {
            if (storedTotalOffer < 0)
            {
                storedTotalOffer = ShopData.Instance.Rows.FindAll(x => x._Type == ShopType.SpecialOffer.ToString()).Count;
            }
            
            return storedTotalOffer;
        } 
    }

    private void Awake()
    {
        allOffers = ShopData.Instance.Rows.FindAll(x => x._Type == ShopType.SpecialOffer.ToString());
        OnSpecialOfferActivated += offer => currentActiveOffer = offer;

        // Drops saved records whose offer id no longer appears anywhere in ShopData, so later
        // lookups by id find a row for the remaining records.
        CleanUnusedOffers();
    }

    public string GetVariantId()
    {
        return FirebaseRemoteConfig.GetValue("starter_pack_id").StringValue;
    }

    public void CleanUnusedOffers()
    {
        SaveManager.playerData.privateData.specialOffers.RemoveAll(saveData =>
        {
            return !ShopData.Instance.Rows.Any(data => data._Id == saveData.offerID);
        });
    }
    
    /// <summary>
    /// Returns on the first offer in table order whose requirements and timing pass, which also
    /// activates it; otherwise it revalidates offers already in the save, which can restart an
    /// expired one.
    /// </summary>
    public bool ActivateAvailableOfferForButtonID()
    {
        for (int i = 0; i < allOffers.Count; i++)
        {
            var offer = allOffers[i];
            if (ActivateOfferIfMetRequirement(offer))
            {
                return true;
            }
        }
        
        for (int i = 0; i < SaveManager.playerData.privateData.specialOffers.Count; i++)
        {
            var offer = allOffers.FirstOrDefault(data => data._Id == SaveManager.playerData.privateData.specialOffers[i].offerID);
            if (offer != null && ValidateOffer(offer))
            {
                return true;
            }
        }

        return false;
    }
    
    public bool ActivateOfferIfMetRequirement(string offerID)
    {
        var offer = allOffers.FirstOrDefault(data => data._Id == offerID);
        return ActivateOfferIfMetRequirement(offer, true);
    }

    public bool ActivateOfferIfMetRequirement(ShopDataRow data, bool checkFromCode = false)
    {
        // The copy keeps the shared table row unchanged when the CHECK_FROM_CODE entry is removed
        // for calls made from code.
        var requirements = Utilities.DeepCopy(data._Requirement);
        if (checkFromCode)
        {
            requirements.Remove("CHECK_FROM_CODE");
        }        

        if (!Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, requirements))
        {
            return false;
        }

        if (!ValidateOffer(data))
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// A one-time offer that was bought is always rejected. A saved offer still inside _Duration
    /// minutes is valid. For example, shown 200 minutes ago with a 60-minute duration and a
    /// 120-minute restock, it ended 140 minutes ago, so it restarts now and the game is saved.
    /// Without a saved record it returns true even when the checks below prevent activation.
    /// </summary>
    public bool ValidateOffer(ShopDataRow data, bool activateIfValid = true)
    {
        var foundData = SaveManager.playerData.privateData.specialOffers.FirstOrDefault(dat => dat.offerID == data._Id);
        if (data._OneTimePurchase)
        {
            var isBought = foundData != null && foundData.boughtCount > 0;
            if (isBought) return false;
        }
        
        if (foundData != null)
        {               
            // Check already showed limit
            var lastShowedDateTime = foundData.lastShown;
            var lastShowedDateTimeUtc = DateTime.UtcNow;


            if (lastShowedDateTimeUtc.Subtract(lastShowedDateTime).TotalMinutes >= data._Duration)
            {
                var dateTimeBefore = foundData.lastShown.AddMinutes(data._Duration); 
                if (data._RestockOffer > 0)
                {
                    if (lastShowedDateTimeUtc.Subtract(dateTimeBefore).TotalMinutes >= data._RestockOffer)
                    {
                        foundData.lastShown = lastShowedDateTimeUtc;
                        SaveManager.SaveGame();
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
            }

            if (activateIfValid)
            {
                OnSpecialOfferActivated?.Invoke(data);
            }

        }
        // Check ActivateAvailableOffer HERE TO PREVENT OTHER OFFER REPLACING THE INCOMING SPECIAL OFFER (when we check another offer requirement)
        else if (activateIfValid && !IsAnyOfferActiveForButtonID(data._Id)
                                 && !IsAnyOfferJustEndedInHoursBefore(NEXT_OFFER_DELAY))
        {
            ActivateOffer(data);
        }

        return true;
    }
    
    public void ActivateOffer(ShopDataRow data)
    {
        SaveManager.playerData.privateData.specialOffers.Add(new SpecialOffer
        {
            offerID = data._Id,
            lastShown = DateTime.UtcNow,
            boughtCount = 0
        });
        
        OnSpecialOfferActivated?.Invoke(data);
    }
    
    /// <summary>
    /// Counts any saved record, including expired or bought offers.
    /// </summary>
    public bool HasActiveOffer()
    {
        if (SaveManager.playerData.privateData.specialOffers != null &&
            SaveManager.playerData.privateData.specialOffers.Count > 0)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Seconds until lastShown plus _Duration minutes; it goes negative once the offer has ended,
    /// e.g. a 60-minute offer shown 90 minutes ago gives -1800.
    /// </summary>
    public double GetOfferTimeLeft(ShopDataRow data)
    {
        var foundData = SaveManager.playerData.privateData.specialOffers.FirstOrDefault(dat => dat.offerID == data._Id);
        return foundData.lastShown.AddMinutes(data._Duration).Subtract(DateTime.UtcNow).TotalSeconds;
    }

    /// <summary>
    /// The bought count lives on the saved record, which ActivateOffer must have created first; the
    /// save happens before the analytics event and the OnSpecialOfferBought callback.
    /// </summary>
    public void BoughtOffer(ShopDataRow data)
    {
        var foundData = SaveManager.playerData.privateData.specialOffers.FirstOrDefault(dat => dat.offerID == data._Id);
        foundData.boughtCount++;
        SaveManager.SaveGame();

        WrapperClass.LogEvent("buy_starter_pack", new Dictionary<string, object>()
        {
            {"Id", data._Id}
        }, true);

        if (OnSpecialOfferBought != null)
        {
            var temp = allOffers.FirstOrDefault(dat => dat._Id == data._Id);

            OnSpecialOfferBought.Invoke(data);
        }
    }

    /// <summary>
    /// Checks every saved offer with activation turned off, but a restock inside ValidateOffer can
    /// still reset lastShown and save.
    /// </summary>
    public bool IsAnyOfferActiveForButtonID(string id)
    {
        return SaveManager.playerData.privateData.specialOffers.Any(saveData =>
        {
            var offer = allOffers.FirstOrDefault(data => data._Id == saveData.offerID);
            return ValidateOffer(offer, false);
        });
    }

    /// <summary>
    /// Also true for offers still running, since their end time is in the future and the difference
    /// is negative. For example, a 1440-minute offer shown 30 hours ago ended 6 hours ago, which is
    /// under 24.
    /// </summary>
    public bool IsAnyOfferJustEndedInHoursBefore(float hours)
    {
        return SaveManager.playerData.privateData.specialOffers.Any(saveData =>
        {
            var offer = allOffers.FirstOrDefault(data => data._Id == saveData.offerID);
            DateTime endTime = saveData.lastShown.AddMinutes(offer._Duration);

            double timeDiffIgnore = (DateTime.UtcNow.Subtract(endTime)).TotalHours;
            return timeDiffIgnore < hours;
        });
    }
}
