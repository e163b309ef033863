/*
 * Checks the static settings classes: values read from the shipped asset, the language chosen from
 * the UI culture, asset load modes and paths, plugin defaults when no asset exists, the platform
 * SDK list, and moving SDK files between storage and the Plugins folder. The culture, the SDK list
 * and the data path are put back in finally blocks so that other tests see the originals.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void GameSettingReadsTheShippedAsset()
    {
        // These values come from the shipped settings asset, so editing the asset changes these
        // expectations; only the host prefix of the server URL is fixed here.
        Assert.Equal(GameSetting.TypeLogin.PlatformSdk, GameSetting.LoginType);
        Assert.Equal("SDK360", GameSetting.PlatformSdk);
        Assert.StartsWith("http://127.0.0.1:", GameSetting.URLServer);
        Assert.Equal(GameSetting.TypeLanguage.DEVICE, GameSetting.Language);
        Assert.Equal(new[] { "AdColony", "Unity" }, GameSetting.ADProvider);
        Assert.Equal(1, GameSetting.UCubeLanguage);
        Assert.False(GameSetting.OpenFB);
    }

    /// <summary>
    /// zh-Hans-CN and zh-CN both map to zh-Hans and zh-TW maps to zh-Hant; a culture with no
    /// mapping, such as fr-FR, falls back to en.
    /// </summary>
    [Theory]
    [InlineData("zh-Hans-CN", "zh-Hans")]
    [InlineData("zh-CN", "zh-Hans")]
    [InlineData("zh-TW", "zh-Hant")]
    [InlineData("ja-JP", "ja")]
    [InlineData("ko-KR", "ko")]
    [InlineData("fr-FR", "en")]
    public void DeviceLanguageFollowsTheSystemLanguage(string culture, string language)
    {
        // The culture is global to the running thread, so the original is restored even when the
        // assertion fails.
        CultureInfo before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        try
        {
            Assert.Equal(language, GameSetting.LanguageTypeToString());
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    [Fact]
    public void AssetLoadModesFollowTheType()
    {
        // Project mode sets no download flags and gives an empty download path.
        AssetLoadSetting.Instance.type = AssetLoadSetting.Type.project;
        Assert.True(AssetLoadSetting.isFromProject);
        Assert.False(AssetLoadSetting.isFromDownLoad);
        Assert.Equal(string.Empty, AssetLoadSetting.GetDownLoadPath("a.bytes"));

        // Server mode sets both download flags and returns the file name as given.
        AssetLoadSetting.Instance.type = AssetLoadSetting.Type.server;
        Assert.False(AssetLoadSetting.isFromProject);
        Assert.True(AssetLoadSetting.isFromDownLoad && AssetLoadSetting.isDownLoadFromServer);
        Assert.False(AssetLoadSetting.isFromClient);
        Assert.Equal("a.bytes", AssetLoadSetting.GetDownLoadPath("a.bytes"));

        // Client mode prefixes the name with the streaming assets folder.
        AssetLoadSetting.Instance.type = AssetLoadSetting.Type.client;
        Assert.True(AssetLoadSetting.isFromClient && AssetLoadSetting.isFromDownLoad);
        Assert.False(AssetLoadSetting.isDownLoadFromServer || AssetLoadSetting.isFromProject);
        Assert.Equal(Application.streamingAssetsPath + "/a.bytes", AssetLoadSetting.GetDownLoadPath("a.bytes"));

        // The BytesData folder under persistent data is expected to exist once BytesPath has been
        // read.
        string bytes = AssetLoadSetting.BytesPath;
        Assert.Equal(Application.persistentDataPath + "/BytesData", bytes);
        Assert.True(Directory.Exists(bytes));
    }

    [Fact]
    public void PluginSettingWithoutAssetGivesDefaults()
    {
        // With no plugin asset, all three plugins count as active, the AppsFlyer key is empty and
        // the currency is USD.
        Assert.True(PluginSetting.isActiveFB && PluginSetting.isActiveAppFlyer && PluginSetting.isActiveUniCloud);
        Assert.Equal(string.Empty, PluginSetting.AppflyerKey);
        Assert.Equal("USD", PluginSetting.AppflyerCurrencyCode);
    }

    [Fact]
    public void PlatformSdkNameListSkipsOtherEntriesAndRemoveSdkDropsOne()
    {
        // The singleton's list already holds SDK360; the two added entries are removed in finally
        // so that the shared list returns to its shipped contents.
        PlatformSDKSetting setting = PlatformSDKSetting.Instance;
        // IsPlatformSdk false keeps Tool out of the name list, while Other keeps the default and
        // is listed.
        PlatformSDKData tool = new PlatformSDKData { SdkName = "Tool", IsPlatformSdk = false };
        PlatformSDKData other = new PlatformSDKData { SdkName = "Other" };
        setting.PlatformSdkList.Add(tool);
        setting.PlatformSdkList.Add(other);
        try
        {
            Assert.Equal(new[] { "SDK360", "Other" }, setting.GetPlatformSdkNameList());
            Assert.Same(other, setting.GetSdk("Other"));
            Assert.Null(setting.GetSdk("None"));

            // Removing an unknown name leaves all three entries; after Other is removed, the
            // finally's Remove of it finds nothing.
            PlatformSDKSetting.RemoveSdk("None");
            Assert.Equal(3, setting.PlatformSdkList.Count);
            PlatformSDKSetting.RemoveSdk("Other");
            Assert.Null(setting.GetSdk("Other"));
        }
        finally
        {
            setting.PlatformSdkList.Remove(tool);
            setting.PlatformSdkList.Remove(other);
        }
    }

    [Fact]
    public void SdkFilesMoveIntoPluginsAndBack()
    {
        PlatformSDKData sdk = PlatformSDKSetting.Instance.GetSdk("SDK360");
        string before = Application.dataPath;
        // dataPath points at a new temp folder, so the moves touch only throwaway files.
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        try
        {
            string stored = Application.dataPath + "/PlatformSDKStorage/SDK360/Android/libs/360SDK.jar";
            string built = Application.dataPath + "/Plugins/Android/libs/360SDK.jar";
            for (int i = 0; i < sdk.SdkDataList.Count; i++)
            {
                Directory.CreateDirectory(sdk.GetDataSorageDirectory(i));
                // Each stored file holds text naming its index, so the copy under Plugins can be
                // matched to its source.
                File.WriteAllText(sdk.GetDataSoragePath(i), "jar " + i);
            }

            // Moving into Plugins sets IsAddin and moves file 0 from PlatformSDKStorage/SDK360 to
            // the matching path under Plugins; moving back reverses both.
            PlatformSDKSetting.MoveSDKToPlugin("SDK360");
            Assert.True(sdk.IsAddin);
            Assert.Equal("jar 0", File.ReadAllText(built));
            Assert.False(File.Exists(stored));

            PlatformSDKSetting.MoveSDKToStorage("SDK360");
            Assert.False(sdk.IsAddin);
            Assert.True(File.Exists(stored));
            Assert.False(File.Exists(built));

            // An unknown SDK name moves nothing.
            PlatformSDKSetting.MoveSDKToPlugin("None");
            Assert.True(File.Exists(stored));
        }
        finally
        {
            Application.dataPath = before;
        }
    }
}
