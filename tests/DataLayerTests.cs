using System.Collections.Generic;
using Xunit;

// The data layer as the game uses it: a table row (BaseData) filled from the attribute lists that
// the loader reads, handed out through a data class's typed getters.
public class DataLayerTests
{
    /// <summary>
    /// The byte and uint lists are left empty. A data class reads each value by its position in its
    /// own list.
    /// </summary>
    static BaseData Row(List<short> shorts, List<int> ints, List<string> strs)
    {
        BaseData row = new BaseData();
        row.InitListData(new List<byte>(), shorts, ints, new List<uint>(), strs);
        return row;
    }

    [Fact]
    public void RowReadsBackThroughTheDataClassTypedGetters()
    {
        AchievementData achievement = new AchievementData();
        // The ints fill in order: the first, 1100001, is the code, the fifth, 1100002, is NextCode
        // and the last, 50, is RewardValue. The single short, 7, is CompleteCount.
        achievement.InitBaseData(Row(new List<short> { 7 }, new List<int> { 1100001, 11, 12, 0, 1100002, 3, 4, 1200001, 50 }, new List<string>()));

        Assert.Equal(1100001, achievement.Code);
        Assert.Equal(1100002, achievement.GetAttribute(AchievementData.eInt.NextCode));
        Assert.Equal(50, achievement.GetAttribute(AchievementData.eInt.RewardValue));
        Assert.Equal(7, achievement.GetAttribute(AchievementData.eShort.CompleteCount));
        Assert.Same(achievement, achievement.GetThis());

        TextData text = new TextData();
        text.InitBaseData(Row(new List<short>(), new List<int> { 9900001 }, new List<string> { "Fishing", "낚시" }));
        Assert.Equal("낚시", text.GetAttribute(TextData.eStr.Text2));
    }
}
