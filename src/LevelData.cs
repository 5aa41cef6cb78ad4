using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Google2u;
using UnityEngine;

/// <summary>
/// The level being played: its kind, the boosters picked for it and how often it failed, the
/// number of normal levels from Details.txt, and the level designs.
/// </summary>
public class LevelData
{
    static LevelData instance;
    public static LevelData Instance
    {
        get { return instance ?? (instance = new LevelData()); }
    }

    /// <summary>
    /// A failed level offers one owned head-start booster from this many fails on.
    /// </summary>
    public const int USE_BOOSTER_OFFER_FAIL_COUNT = 2;

    public GameDetails.LevelType CurrentLevelType { get; set; }
    public List<BoosterDataRow> usedBoosterID = new List<BoosterDataRow>();
    public int currentLevelFailCount;
    public int CurrentLevelCount { get; private set; }

    public bool HasPassedNormalLeveling
    {
        get { return SaveManager.playerData.publicData.currentLevelPlayed >= CurrentLevelCount; }
    }

    public void Init(GameDetails details)
    {
        CurrentLevelCount = details.levelCount;
        CurrentLevelType = details.type;
    }

    /// <summary>
    /// After enough fails with no booster picked, the first unlocked head-start booster the player
    /// owns; otherwise null.
    /// </summary>
    public BoosterDataRow CheckUseBoosterOffer()
    {
        if (currentLevelFailCount < USE_BOOSTER_OFFER_FAIL_COUNT || usedBoosterID.Count > 0)
        {
            return null;
        }
        return BoosterData.Instance.Rows.Find(x => x._Type == "HeadStartBooster"
            && Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, x._Requirements)
            && Core.Instance.amuletsManager.GetCurrentAmuletOwned((AmuletID)x._Idx) > 0);
    }

    /// <summary>
    /// Level index (zero-based) of Resources/Levels.xml, one &lt;session&gt; a level as in the weekly
    /// event's files; null past the last level. Challenge levels replay the levels in turn.
    /// </summary>
    public LevelDesign LoadLevel(int index, bool challenge = false)
    {
        List<XElement> sessions = XDocument.Parse(Resources.Load<TextAsset>("Levels").text).Element("leveling").Elements("session").ToList();
        if (challenge) index %= sessions.Count;
        if (index < 0 || index >= sessions.Count) return null;
        LevelDesign design = ParseDesign(sessions[index]);
        design.number = index;
        return design;
    }

    /// <summary>
    /// A level from its &lt;session&gt; element: board size, moves, colours and star scores, a &lt;slot&gt;
    /// for each cell with a &lt;content&gt; for each piece (each piece reads its own attributes), and
    /// the &lt;goal&gt;s (each goal reads its own).
    /// </summary>
    public LevelDesign ParseDesign(XElement session)
    {
        LevelDesign design = new LevelDesign();
        design.width = (int)session.Attribute("width");
        design.height = (int)session.Attribute("height");
        design.movesCount = (int)session.Attribute("moves");
        design.colorCount = (int)session.Attribute("colors");
        for (int i = 0; i < design.starScores.Length; i++)
            design.starScores[i] = (int?)session.Attribute("star" + (i + 1)) ?? 0;
        foreach (XElement xSlot in session.Elements("slot"))
        {
            SlotSettings slot = new SlotSettings { position = new int2((int)xSlot.Attribute("x"), (int)xSlot.Attribute("y")) };
            foreach (XElement xContent in xSlot.Elements("content"))
            {
                SlotContent content = new SlotContent { name = (string)xContent.Attribute("name") };
                ISlotContent prefab = Content.GetPrefab<ISlotContent>(content.name);
                if (prefab is IBlock) content.type = SlotContent.Type.Block;
                else if (prefab is ISlotModifier) content.type = SlotContent.Type.Modifier;
                if (prefab) prefab.Deserialize(xContent, content);
                slot.content.Add(content);
            }
            design.slots.Add(slot);
        }
        foreach (XElement xGoal in session.Elements("goal"))
        {
            LevelGoalInfo goal = new LevelGoalInfo { name = (string)xGoal.Attribute("name") };
            ILevelGoal prefab = Content.GetPrefab<ILevelGoal>(goal.name);
            if (prefab) prefab.Deserialize(xGoal, goal);
            design.goals.Add(goal);
        }
        return design;
    }
}
