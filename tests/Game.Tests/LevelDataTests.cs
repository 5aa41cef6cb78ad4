/*
 * Loads shipped levels inside the test process through LevelData and checks their layout, colours,
 * goals and pieces without starting the host.
 */
using System.Linq;
using Xunit;

/// <summary>
/// xUnit runs the classes of one named collection one after another, not in parallel.
/// </summary>
[Collection("InProcess")]
public class LevelDataTests
{
    [Fact]
    public void FirstLevelIsAFullBoardOfPlainTilesWithOneCollectionGoal()
    {
        LevelDesign design = LevelData.Instance.LoadLevel(0);

        Assert.Equal(new int2(9, 9), design.fieldSize);
        Assert.Equal(20, design.movesCount);
        Assert.Equal(4, design.colorCount);
        Assert.Equal(81, design.slots.Count);
        // 81 distinct positions across 81 slots means no cell appears twice.
        Assert.Equal(81, design.slots.Select(s => s.position).Distinct().Count());
        Assert.All(design.slots, s => Assert.Equal("SimpleChip", Assert.Single(s.content).name));
        Assert.All(design.slots, s => Assert.Equal(SlotContent.Type.Chip, s.content[0].type));

        // The tutorial's first group: four red tiles, none of their neighbours red.
        int2[] group = { new int2(2, 4), new int2(3, 3), new int2(3, 4), new int2(4, 4) };
        foreach (var s in design.slots)
        {
            // Only the group and its side neighbours are checked; other cells may be any colour.
            ItemColor color = s.content[0]["color"].ItemColor;
            if (group.Contains(s.position)) Assert.Equal(ItemColor.Red, color);
            else if (group.Any(g => g.FourSideDistanceTo(s.position) == 1)) Assert.NotEqual(ItemColor.Red, color);
        }

        LevelGoalInfo goal = Assert.Single(design.goals);
        Assert.Equal("CollectionGoal", goal.name);
        Assert.Equal("SimpleChip", goal["target"].String);
        Assert.Equal(20, goal["count"].Int);
    }

    [Fact]
    public void EveryShippedLevelLoadsAndPlacesOnlyRegisteredPieces()
    {
        // Indices 0 to 14 are the shipped levels. Index 15 must return null, which marks the end.
        for (int i = 0; i < 15; i++)
        {
            LevelDesign design = LevelData.Instance.LoadLevel(i);
            Assert.NotEmpty(design.goals);
            foreach (var content in design.slots.SelectMany(s => s.content))
                Assert.True(Content.GetPrefab<ISlotContent>(content.name) != null, content.name);
        }
        Assert.Null(LevelData.Instance.LoadLevel(15));
    }
}
