/*
 * Static helpers used across the game. Reward strings are parsed into RegularData, and each reward
 * is handed to the manager of its kind (coins, gems, amulets, lives). Requirement strings are
 * tested against the save data and the active scene. DateTime values convert to and from
 * millisecond Unix stamps, which UnixTimeStampConverter uses, and the class also formats numbers
 * and text and adds or removes UI effects. Reward parsing reads BoosterData rows, and requirement
 * checks read SaveManager.playerData, ClientRoomData and DecorData, so those tables and the save
 * must be loaded before either is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DG.Tweening;
using Google2u;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shared helpers: reward strings ("60 gem|1 hammer"), requirement strings ("game_level:>= 7"),
/// Unix time stamps in milliseconds, text formatting and UI effects.
/// </summary>
public static class Utilities
{
    /// <summary>
    /// The Unix epoch in UTC; both conversions below count ticks from here.
    /// </summary>
    public static readonly DateTime TimeStampMinValue = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long ToUnixTimeStamp(this DateTime date)
    {
        // Gives milliseconds since the epoch, so 1970-01-01 00:00:01 gives 1000. Only Ticks is
        // read and Kind is never converted, so a local-kind date is counted as if it were UTC, and
        // the integer division drops sub-millisecond ticks.
        return (date.Ticks - TimeStampMinValue.Ticks) / TimeSpan.TicksPerMillisecond;
    }

    public static DateTime UnixTimeStampToDateTime(long timeStamp)
    {
        // This is the inverse of ToUnixTimeStamp: 1000 gives 1970-01-01 00:00:01 with kind Utc. A
        // stamp whose ticks fall outside DateTime's range makes the constructor throw.
        return new DateTime(TimeStampMinValue.Ticks + timeStamp * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
    }

    public static string GetTranslationText(string key, string defaultText)
    {
        return Lean.Localization.LeanLocalization.GetTranslationText(key, defaultText);
    }

    /// <summary>
    /// Inline sprite of the TextMeshPro sprite asset, e.g. "gem" or "money".
    /// </summary>
    public static string GetIcon(string texture)
    {
        // Builds a TextMeshPro sprite tag, so "gem" gives <sprite name="gem">. It only shows if
        // the active sprite asset has a sprite of that name.
        return "<sprite name=\"" + texture + "\">";
    }

    public static string AddCommas(this int value)
    {
        // The invariant culture keeps commas as separators whatever the device language, so
        // 1234567 gives "1,234,567".
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    public static string AddCommas(this double value)
    {
        // Allows up to two decimals and drops trailing zeros: 1234.5 gives "1,234.5", and 1234.567
        // rounds to "1,234.57".
        return value.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    public static string ToSentenceCase(string text)
    {
        // Upper-cases the first character and lower-cases the rest, so "hELLO wORLD" gives "Hello
        // world". Null or empty text comes back unchanged.
        return string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0]) + text.Substring(1).ToLower();
    }

    public static string ToTitleCase(string text)
    {
        // The text is lower-cased first because TextInfo.ToTitleCase leaves all-caps words as they
        // are, so "LIVING ROOM" gives "Living Room".
        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLower());
    }

    public static Vector2 ToVector2(this string text)
    {
        string[] parts = text.Split(',');
        // Expects "x,y" with invariant decimals, so "1.5,-2" gives (1.5, -2). Text without a comma
        // throws IndexOutOfRangeException, and any parts after the second are ignored.
        return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
    }

    public static bool Approximately(double a, double b, float threshold)
    {
        // The test is strictly less-than, so a difference exactly equal to threshold counts as not
        // close.
        return Math.Abs(a - b) < threshold;
    }

    public static int BitCount(int value)
    {
        int count = 0;
        // Each pass clears the lowest set bit, so the loop runs once per set bit; 0b1011 takes
        // three passes. The uint cast makes negative input finish too, so -1 gives 32.
        for (uint bits = (uint)value; bits != 0; bits &= bits - 1)
        {
            count++;
        }
        return count;
    }

    public static int SetBinaryIntValue(int value, int bit)
    {
        // C# masks an int shift count to five bits, so bit 33 sets bit 1.
        return value | (1 << bit);
    }

    public static bool TestBinaryIntValue(int value, int bit)
    {
        // For example, (5, 2) is true because 5 is 101 in binary.
        return (value & (1 << bit)) != 0;
    }

    public static int GetEnumEntries<T>()
    {
        // T must be an enum type, or Enum.GetValues throws ArgumentException.
        return Enum.GetValues(typeof(T)).Length;
    }

    public static T DeepCopy<T>(T obj)
    {
        // Copies by a JSON round trip, so only what Json.NET writes survives, in the form its
        // converters give. For example, a SpecialOffer's lastShown comes back cut to whole
        // milliseconds.
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
    }

    /// <summary>
    /// "75-125" gives a whole number from 75 to 125.
    /// </summary>
    public static int GetAmountFromRange(string range)
    {
        string[] bounds = range.Split('-');
        // Random.Range with ints excludes its maximum, hence the +1 that lets 125 be drawn. Since
        // '-' is also the separator, both bounds must be non-negative. A range without '-' throws
        // IndexOutOfRangeException.
        return UnityEngine.Random.Range(int.Parse(bounds[0]), int.Parse(bounds[1]) + 1);
    }

    public static string GetBundleLocalPath(string bundleName)
    {
        // Builds the path streamingAssets/<platform name>/<bundleName>, taking the platform name
        // from AssetBundleManager.
        return Path.Combine(Application.streamingAssetsPath, ABM.AssetBundleManager.GetPlatformName(), bundleName);
    }

    public static void setFullScreen(bool fullScreen)
    {
        Screen.fullScreen = fullScreen;
    }

    #region Regular data

    /// <summary>
    /// Items are separated by '|'. NormalWithAmount reads "amount texture", Normal reads the texture
    /// alone. The texture "booster" stands for a random booster that is not yet in uniqueRewards.
    /// </summary>
    public static List<RegularData> ParseRegular(string text, ParseRegularFormat format = ParseRegularFormat.NormalWithAmount, ParseRegularParams parameters = null, List<RegularData> uniqueRewards = null)
    {
        List<RegularData> result = new List<RegularData>();
        // Empty segments, such as one after a trailing '|', are skipped.
        foreach (string item in text.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string entry = item.Trim();
            int amount = 1;
            if (format == ParseRegularFormat.NormalWithAmount)
            {
                int space = entry.IndexOf(' ');
                // The amount is everything before the first space, so "60 gem" gives 60 of "gem".
                // Every item needs a space in this format; without one, Substring gets -1 and
                // throws.
                amount = int.Parse(entry.Substring(0, space), CultureInfo.InvariantCulture);
                entry = entry.Substring(space + 1).Trim();
            }
            // uniqueRewards is only read here, never added to, so it excludes just the boosters
            // the caller already listed.
            result.Add(CreateRegular(entry, amount, parameters, uniqueRewards));
        }
        return result;
    }

    public static List<RegularData> ParseRegular(this List<string> items, ParseRegularFormat format = ParseRegularFormat.NormalWithAmount)
    {
        List<RegularData> result = new List<RegularData>();
        foreach (string item in items)
        {
            // Each string is parsed on its own, without parameters or uniqueRewards, and the
            // results are joined in input order.
            result.AddRange(ParseRegular(item, format));
        }
        return result;
    }

    static RegularData CreateRegular(string texture, int amount, ParseRegularParams parameters, List<RegularData> uniqueRewards)
    {
        // idx -1 marks a reward that is not a booster, and it stays so unless a booster row is
        // found below.
        RegularData data = new RegularData { texture = texture, idx = -1 };
        // A texture equal to a booster's sprite name selects that row; any other texture leaves
        // booster null.
        BoosterDataRow booster = BoosterData.Instance.Rows.Find(x => x._Sprite == texture);
        if (texture == "booster")
        {
            // The candidates leave out sprites already in uniqueRewards. When boosterMaxPrice is
            // above zero, they also leave out rows priced above it, so a maximum of 100 keeps rows
            // costing 100 or less.
            List<BoosterDataRow> choices = BoosterData.Instance.Rows.FindAll(x =>
                (uniqueRewards == null || !uniqueRewards.Exists(y => y.texture == x._Sprite))
                && (parameters == null || parameters.boosterMaxPrice <= 0 || x._Price <= parameters.boosterMaxPrice));
            // If no candidate is left, Random.Range(0, 0) returns 0 and the indexer throws.
            booster = choices[UnityEngine.Random.Range(0, choices.Count)];
            data.texture = booster._Sprite;
        }
        // The four currency names come first. Any other texture is a Booster if a row matched, a
        // Chest if the name contains "chest" (e.g. "gold_chest"), and an Item otherwise.
        switch (data.texture)
        {
            case "money": data.type = RegularType.Money; break;
            case "gem": data.type = RegularType.Gem; break;
            case "lives": data.type = RegularType.Lives; break;
            case "infinite_life": data.type = RegularType.InfiniteLife; break;
            default:
                data.type = booster != null ? RegularType.Booster : data.texture.Contains("chest") ? RegularType.Chest : RegularType.Item;
                break;
        }
        data.idx = booster != null ? booster._Idx : -1;
        // Underscores become spaces, so "infinite_life" gives "infinite life". A booster takes its
        // name from the row's _Name rather than from the texture.
        data.name = booster != null ? booster._Name.Replace('_', ' ') : data.texture.Replace('_', ' ');
        data.UpdateAmount(amount);
        return data;
    }

    public static void AddRegular(this List<RegularData> rewards, bool useAnimation = true, Vector2 fromPosition = default(Vector2))
    {
        // The game is saved once per reward, because each single AddRegular ends with SaveGame.
        foreach (RegularData reward in rewards)
        {
            AddRegular(reward, useAnimation, fromPosition);
        }
    }

    /// <summary>
    /// Infinite life amounts are minutes.
    /// </summary>
    public static void AddRegular(RegularData reward, bool useAnimation = true, Vector2 fromPosition = default(Vector2))
    {
        // Chest and Item rewards match no case, so for them only the save below runs.
        switch (reward.type)
        {
            case RegularType.Money:
                Core.Instance.coinsManager.Add(reward.amount, useAnimation, fromPosition);
                break;
            case RegularType.Gem:
                Core.Instance.gemsManager.Add(reward.amount, useAnimation, fromPosition);
                break;
            case RegularType.Booster:
                // The booster row's _Idx is cast straight to AmuletID, so the table's indices must
                // line up with that enum's values.
                Core.Instance.amuletsManager.IncreaseCurrentAmuletOwned((AmuletID)reward.idx, reward.amount);
                break;
            case RegularType.Lives:
                LifeManager.Instance.AddLives(reward.amount);
                break;
            case RegularType.InfiniteLife:
                LifeManager.Instance.AddInfiniteLife(reward.amount);
                break;
        }
        SaveManager.SaveGame();
    }

    public static void SubtractRegular(List<RegularData> costs)
    {
        foreach (RegularData cost in costs)
        {
            // Only money and gem costs are taken; other types are passed over. This method itself
            // calls no SaveGame, unlike AddRegular.
            if (cost.type == RegularType.Money)
                Core.Instance.coinsManager.Subtract(cost.amount);
            else if (cost.type == RegularType.Gem)
                Core.Instance.gemsManager.Subtract(cost.amount);
        }
    }

    #endregion

    #region Requirements

    /// <summary>
    /// Every entry must hold. An entry reads "type:subject operator value", e.g. "game_level:>= 7",
    /// "decor_bought:LIVING_ROOM-Wall >= 1" (a subject without a room name is in the given room),
    /// "all_decor_category_bought:LIVING_ROOM >= 1", "dialogue_shown:1", "CurrentScene:DecorScene"
    /// or "CurrentRoom:LIVING_ROOM". CHECK_FROM_CODE marks an entry that its caller checks itself.
    /// </summary>
    public static bool CheckRequirements(int room, List<string> requirements)
    {
        // An empty list passes. The first entry that is not met returns false at once.
        foreach (string requirement in requirements)
        {
            // The entry is split at the first ':' only, and an entry with no ':' gets an empty
            // subject.
            string[] parts = requirement.Split(new[] { ':' }, 2);
            string subject = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            // For "game_level:>= 7" the words are ">=" and "7".
            string[] words = subject.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            bool met;
            switch (parts[0].Trim())
            {
                case "CHECK_FROM_CODE":
                    met = true;
                    break;
                case "game_level":
                    // words[0] is the operator and words[1] the number, so a current level of 8
                    // meets ">= 7".
                    met = Compare(SaveManager.playerData.publicData.currentLevelPlayed, words[0], words[1]);
                    break;
                case "decor_bought":
                    // The three words are subject, operator and value, as in "LIVING_ROOM-Wall >=
                    // 1".
                    met = CompareDecorBought(room, words[0], words[1], words[2]);
                    break;
                case "all_decor_category_bought":
                    int roomIdx = GetRoomIndex(words[0]);
                    // Every category index that the save holds for that room must pass the
                    // comparison, so a room with no categories passes. An unknown room name gives
                    // index -1, which throws on the saved list.
                    met = Enumerable.Range(0, SaveManager.playerData.privateData.decorItemBought[roomIdx].Count)
                        .All(category => Compare(Core.Instance.decorManager.GetBoughtDecorCount(roomIdx, category), words[1], words[2]));
                    break;
                case "dialogue_shown":
                    // The subject is an index into the saved dialogue flags, and the entry is met
                    // when that flag is true.
                    met = SaveManager.playerData.privateData.dialogueShowed[int.Parse(subject)];
                    break;
                case "CurrentScene":
                    int scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
                    // Only "M3Scene" checks for the match-3 scene; any other subject is checked
                    // against the decor scene.
                    met = subject == "M3Scene" ? scene == (int)SceneID.Match3Scene : scene == (int)SceneID.DecorScene;
                    break;
                case "CurrentRoom":
                    met = GetRoomIndex(subject) == SaveManager.playerData.publicData.currentRoom;
                    break;
                default:
                    // An unknown type fails the whole check.
                    met = false;
                    break;
            }
            if (!met)
            {
                return false;
            }
        }
        return true;
    }

    static bool CompareDecorBought(int room, string item, string op, string value)
    {
        // LastIndexOf splits "LIVING_ROOM-Wall" into room "LIVING_ROOM" and category "Wall".
        // Without a dash, the given room is kept.
        int dash = item.LastIndexOf('-');
        if (dash >= 0)
        {
            room = GetRoomIndex(item.Substring(0, dash));
            item = item.Substring(dash + 1);
        }
        DecorDataRow row = DecorData.Instance.Data[room].Find(x => x._Category == item);
        // A category missing from the room's decor rows counts as not met rather than throwing.
        return row != null && Compare(Core.Instance.decorManager.GetBoughtDecorCount(room, row._CategoryIdx), op, value);
    }

    static int GetRoomIndex(string roomName)
    {
        ClientRoomDataRow row = ClientRoomData.Instance.AllRows.Find(x => x._Room == roomName);
        // Returns -1 when no row has that room name.
        return row != null ? row._RoomIdx : -1;
    }

    static bool Compare(int actual, string op, string value)
    {
        // value must be a whole number, or int.Parse throws FormatException.
        int target = int.Parse(value, CultureInfo.InvariantCulture);
        switch (op)
        {
            case "=":
            case "==": return actual == target;
            case ">": return actual > target;
            case "<": return actual < target;
            case "<=": return actual <= target;
            case "!=": return actual != target;
            // Any other operator, ">=" among them, is compared as ">=", so 7 against ">= 7" is
            // true.
            default: return actual >= target;
        }
    }

    #endregion

    #region UI effects

    public static void AddGrayscaleEffect(this GameObject target)
    {
        // The object needs a Graphic component. The material is loaded from Resources on every
        // call.
        target.GetComponent<Graphic>().material = Resources.Load<Material>("AllScene/Grayscale");
    }

    public static void RemoveGrayscaleEffect(this GameObject target)
    {
        // Setting null makes the Graphic fall back to its default material.
        target.GetComponent<Graphic>().material = null;
    }

    public static void AddGrayScaleToAllChild(GameObject target)
    {
        // Passing true includes inactive children, so hidden parts are greyed too. The target's
        // own Graphic is included as well.
        foreach (Graphic graphic in target.GetComponentsInChildren<Graphic>(true))
        {
            AddGrayscaleEffect(graphic.gameObject);
        }
    }

    public static void RemoveGrayScaleToAllChild(GameObject target)
    {
        // This clears every material in the tree, including custom materials that were never the
        // grayscale one.
        foreach (Graphic graphic in target.GetComponentsInChildren<Graphic>(true))
        {
            RemoveGrayscaleEffect(graphic.gameObject);
        }
    }

    /// <summary>
    /// Scales the image's native size down to fit width × height, keeping its aspect.
    /// </summary>
    public static void FitImageIntoRect(this Image image, float width, float height)
    {
        Vector2 size = image.rectTransform.sizeDelta;
        // Starts from the current sizeDelta, and the scale is capped at 1 so small images never
        // grow. For example, 200×100 fitted into 100×100 gets scale 0.5 and becomes 100×50.
        float scale = Mathf.Min(1f, Mathf.Min(width / size.x, height / size.y));
        image.rectTransform.sizeDelta = size * scale;
    }

    /// <summary>
    /// A copy of the shimmer template sweeps across the target after delay seconds, then again
    /// every interval seconds.
    /// </summary>
    public static void AddShimmerEffect(GameObject target, float interval, float duration, float delay)
    {
        // The first child of templatesContainer is the template. Passing false keeps the
        // template's local layout under the target.
        RectTransform shimmer = (RectTransform)UnityEngine.Object.Instantiate(Core.Instance.templatesContainer.GetChild(0).gameObject, target.transform, false).transform;
        shimmer.name = "Shimmer";
        shimmer.gameObject.SetActive(true);
        // The sweep runs between ±(half the target's width + half the shimmer's width), so it
        // starts and ends just outside the target. A target 200 wide with a shimmer 40 wide gives
        // ±120.
        Sweep(shimmer, target.GetComponent<RectTransform>().rect.width / 2 + shimmer.rect.width / 2, duration, interval, delay);
    }

    static void Sweep(RectTransform shimmer, float halfWidth, float duration, float interval, float delay)
    {
        // Each pass waits and then moves. When the move completes, the next pass is scheduled with
        // interval as its delay, so passes repeat until they are killed.
        DOVirtual.DelayedCall(delay, () =>
        {
            shimmer.localPosition = new Vector2(-halfWidth, 0f);
            // Both tweens use the shimmer as their id, so RemoveShimmerEffect can stop the whole
            // chain with one Kill.
            shimmer.DOLocalMoveX(halfWidth, duration).SetId(shimmer).OnComplete(() => Sweep(shimmer, halfWidth, duration, interval, interval));
        }).SetId(shimmer);
    }

    public static void RemoveShimmerEffect(GameObject target)
    {
        // Transform.Find returns only the first direct child named "Shimmer", so after two
        // AddShimmerEffect calls on one target a second shimmer stays.
        Transform shimmer = target.transform.Find("Shimmer");
        if (shimmer != null)
        {
            // Killing by the shimmer id stops both the running move and the pending delayed call
            // before the object is destroyed.
            DOTween.Kill(shimmer);
            UnityEngine.Object.Destroy(shimmer.gameObject);
        }
    }

    public static void TweenPunchScaleButton(this Transform target)
    {
        // Punches the scale by 0.1 on each axis for 0.35 s, with 10 vibrations and elasticity 1,
        // then settles back to the starting scale.
        target.DOPunchScale(Vector3.one * 0.1f, 0.35f, 10, 1);
    }

    #endregion
}
