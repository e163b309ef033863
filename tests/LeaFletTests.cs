/*
 * Checks that Content.Parse files offers under their occasion and that each Condition symbol
 * accepts or rejects a player's values. Comparison symbols test a number, own symbols test a set
 * of held ids, and pairing a key with a symbol of the wrong kind, or using an unknown key, fails.
 */
using LeaFlet;
using LitJson;
using Xunit;

public class LeaFletTests
{
    /// <summary>
    /// Builds a condition that holds just one rule.
    /// </summary>
    static Condition Make(string key, string symbol, params int[] values)
    {
        Condition condition = new Condition();
        condition.Add(key, symbol, values);
        return condition;
    }

    [Fact]
    public void ParseListsOffersUnderTheirOccasion()
    {
        Content.Parse(JsonMapper.ToObject(@"[
            {""serverID"":1,""bundleID"":11,""chance"":50,""duration"":3600,""currency"":1,""price"":30,""occasion"":""login"",
             ""condition"":[[""diamond"",""below"",100],[""hero"",""without"",7,8]]},
            {""serverID"":2,""bundleID"":12,""chance"":20,""duration"":600,""currency"":2,""price"":90,""occasion"":""lose"",
             ""condition"":[]}]"));

        Assert.Equal(2, Content.dic.Count);
        Content login = Assert.Single(Content.dic["login"]);
        Assert.Equal(new[] { 1, 11, 50, 3600, 1, 30 }, new[] { login.serverID, login.bundleID, login.chance, login.duration, login.currency, login.price });
        Assert.Equal(2, login.listCondition.Count);
        // "diamond below 100" passes with 99, while "hero without 7, 8" fails when hero 8 is held.
        Assert.True(login.listCondition[0].CheckUseKey(99));
        Assert.False(login.listCondition[1].CheckUseKey(8));
        Assert.Equal(90, Assert.Single(Content.dic["lose"]).price);

        // A second Parse replaces the whole dictionary, so only "shop" is left.
        Content.Parse(JsonMapper.ToObject(@"[{""serverID"":3,""bundleID"":13,""chance"":1,""duration"":1,""currency"":1,""price"":1,""occasion"":""shop"",""condition"":[]}]"));
        Assert.Equal(new[] { "shop" }, Content.dic.Keys);
    }

    [Fact]
    public void ComparisonSymbolsTestThePlayersValue()
    {
        // "above" includes its bound, since 100 passes with 100, while "below" excludes it;
        // "between" excludes both ends, so 10 and 20 fail and 11 passes.
        Assert.True(Make("money", "above", 100).CheckUseKey(100));
        Assert.False(Make("money", "above", 100).CheckUseKey(99));
        Assert.True(Make("money", "below", 100).CheckUseKey(99));
        Assert.False(Make("money", "below", 100).CheckUseKey(100));
        Assert.True(Make("heroLV", "equal", 5).CheckUseKey(5));
        Assert.False(Make("heroLV", "not_equal", 5).CheckUseKey(5));
        Assert.True(Make("shield", "between", 10, 20).CheckUseKey(11));
        Assert.False(Make("shield", "between", 10, 20).CheckUseKey(10));
        Assert.False(Make("shield", "between", 10, 20).CheckUseKey(20));
    }

    [Fact]
    public void OwnSymbolsTestThePlayersIds()
    {
        // "with" needs any listed id held, "without" needs none held, "must_with" needs all held,
        // and "must_without" passes with neither listed id held and fails once 2 is held.
        Assert.True(Make("hero", "with", 1, 2).CheckUseKey(3, 2));
        Assert.False(Make("hero", "with", 1, 2).CheckUseKey(3));
        Assert.True(Make("item", "without", 1, 2).CheckUseKey(3));
        Assert.False(Make("item", "without", 1, 2).CheckUseKey(3, 1));
        Assert.True(Make("weapon", "must_with", 1, 2).CheckUseKey(1, 2));
        Assert.False(Make("weapon", "must_with", 1, 2).CheckUseKey(1, 3));
        Assert.True(Make("class", "must_without", 1, 2).CheckUseKey(3, 4));
        Assert.False(Make("class", "must_without", 1, 2).CheckUseKey(4, 2));
    }

    [Fact]
    public void RuinKeysTestTwoValuesAndInvalidOrUnknownKeysFail()
    {
        // Ruin keys take two rule values and two player values, each tested against its partner:
        // 10 ≥ 10 and 25 ≥ 20 pass, 19 < 20 fails, and a single player value fails.
        Assert.True(Make("ruin_score", "above", 10, 20).CheckUseKey(10, 25));
        Assert.False(Make("ruin_seal", "above", 10, 20).CheckUseKey(10, 19));
        Assert.False(Make("ruin_seal", "above", 10, 20).CheckUseKey(10));
        // "diamond" takes comparison symbols and "hero" takes own symbols, so each of them fails
        // under the other kind, as an unknown key does.
        Assert.False(Make("diamond", "with", 5).CheckUseKey(5));
        Assert.False(Make("hero", "above", 5).CheckUseKey(9));
        Assert.False(Make("unknown", "equal", 5).CheckUseKey(5));
    }
}
