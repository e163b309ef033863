/*
 * Checks that ADPluginManager cannot show Unity ads before Initialize yet still reports an
 * unwatched finish. It also checks that after Initialize each known provider reports its watch
 * through the static callbacks, and that ad settings are found by name. The callbacks are static,
 * so the first test clears them in finally so that no handler outlives it.
 */
using System.Collections.Generic;
using Xunit;

public class AdsTests
{
    [Fact]
    public void InitializeSetsUpBothProvidersAndShowReportsTheWatch()
    {
        List<string> events = new List<string>();
        ADPluginManager.OnADStarted = () => events.Add("started");
        ADPluginManager.OnADWatchFinished = watched => events.Add("finished " + watched);
        try
        {
            // This holds only while Initialize has not yet run anywhere in the test process,
            // because the manager's state is static.
            Assert.False(ADPluginManager.CanShow("Unity"));
            ADPluginManager.Show("Unity");
            Assert.Equal(new[] { "finished False" }, events);
            events.Clear();

            ADPluginManager.Initialize("player-1");
            Assert.True(ADPluginManager.CanShow("AdColony"));
            Assert.True(ADPluginManager.CanShow("Unity"));
            Assert.False(ADPluginManager.CanShow("Other"));

            // AdColony raises started before finished, but Unity raises only finished, so the two
            // event lists differ in length.
            ADPluginManager.Show("AdColony");
            Assert.Equal(new[] { "started", "finished True" }, events);
            events.Clear();
            ADPluginManager.Show("Unity");
            Assert.Equal(new[] { "finished True" }, events);
            events.Clear();
            // A provider name that is not known raises neither callback.
            ADPluginManager.Show("Other");
            Assert.Empty(events);
        }
        finally
        {
            ADPluginManager.OnADStarted = null;
            ADPluginManager.OnADWatchFinished = null;
        }
    }

    [Fact]
    public void ADSettingIsFoundByName()
    {
        // The lookup gives the same singleton that ADSetting<AdColonySetting>.Instance holds, and
        // a name with no setting gives null rather than throwing.
        BaseADSetting setting = BaseADSetting.GetADSettingWithName("AdColonySetting");
        Assert.Same(ADSetting<AdColonySetting>.Instance, setting);
        Assert.Equal(AdColonySetting.VideoZoneType.Interstitial, ((AdColonySetting)setting).ZoneType);
        Assert.Equal("USE_ADCOLONY", setting.ScriptingDefineSymbol);
        Assert.Null(BaseADSetting.GetADSettingWithName("NoSuchSetting"));
    }
}
