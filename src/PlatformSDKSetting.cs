using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Platform SDK setting.
/// </summary>
public class PlatformSDKSetting : ScriptableObject {

    /// <summary>
    /// The name of the setting.
    /// </summary>
    private const string setting_name = "PlatformSdkSetting";

    /// <summary>
    /// The path of the setting.
    /// </summary>
    private const string setting_path = "Resources/SdkSetting";

    /// <summary>
    /// The extension of the asset.
    /// </summary>
    private const string asset_extension = ".asset";

    /// <summary>
    /// 儲存平台 SDK 的移出檔案
    /// </summary>
    public const string SdkStorageDirectory = "PlatformSDKStorage";

    public List<PlatformSDKData> PlatformSdkList = new List<PlatformSDKData>();
    private List<string> PlatformSdkNameList = new List<string>();

    private static PlatformSDKSetting s_oPlatformSDKSetting = null;
    public static PlatformSDKSetting Instance
    {
        get
        {
            if (s_oPlatformSDKSetting == null)
            {
                s_oPlatformSDKSetting = Resources.Load("SdkSetting/" + setting_name) as PlatformSDKSetting;
                if (s_oPlatformSDKSetting == null)
                {
                    Debug.Log("***Create new PlatformSdkSetting***");
                    s_oPlatformSDKSetting = ScriptableObject.CreateInstance<PlatformSDKSetting>();
                }
            }

            return s_oPlatformSDKSetting;

        }


    }

    /// <summary>
    /// Gets the platform sdk name list, 取得可動態載入平台的SDK名稱列表
    /// </summary>
    /// <returns>The platform sdk name list.</returns>
    public List<string> GetPlatformSdkNameList()
    {
        // Reuses one list, so the returned list is cleared and refilled by the next call.
        PlatformSdkNameList.Clear();
        for (int i = 0; i < PlatformSdkList.Count; ++i)
        {
            // Entries that are not platform SDKs are skipped.
            if (PlatformSdkList[i].IsPlatformSdk == false)
                continue;

            PlatformSdkNameList.Add(PlatformSdkList[i].SdkName);
        }
        return PlatformSdkNameList;
    }

    public PlatformSDKData GetSdk( string strSDKName)
    {
        // Returns null when no entry matches; names are compared exactly.
        return PlatformSdkList.Find(x => x.SdkName == strSDKName);
    }


    public static void RemoveSdk(string strSDKName)
    {
        if (Instance != null)
        {
            Instance.PlatformSdkList.Remove(Instance.GetSdk(strSDKName));
        }
        else
        {
            Debug.LogWarning("Cant Load PlatformSDK Setting");
        }
    }

    public static void MoveSDKToPlugin(string strSDKName)
    {
        if (Instance != null)
        {
            MoveSDK(Instance.GetSdk(strSDKName), true);
        }
        else
        {
            Debug.LogWarning("Cant Load PlatformSDK Setting");
        }
    }


    public static void MoveSDKToStorage(string strSDKName)
    {
        if (Instance != null)
        {
            MoveSDK(Instance.GetSdk(strSDKName), false);
        }
        else
        {
            Debug.LogWarning("Cant Load PlatformSDK Setting");
        }
    }

    /// <summary>
    /// 將 SDK 的檔案在 Storage 與 Plugins 之間移動
    /// </summary>
    private static void MoveSDK(PlatformSDKData oData, bool bToPlugin)
    {
        if (oData == null)
            return;

        for (int i = 0; i < oData.SdkDataList.Count; ++i)
        {
            string strFrom = bToPlugin ? oData.GetDataSoragePath(i) : oData.GetDataBuildPath(i);
            string strTo = bToPlugin ? oData.GetDataBuildPath(i) : oData.GetDataSoragePath(i);
            System.IO.Directory.CreateDirectory(bToPlugin ? oData.GetDataBuildDirectory(i) : oData.GetDataSorageDirectory(i));
            System.IO.File.Move(strFrom, strTo);
        }
        oData.IsAddin = bToPlugin;
    }

}

[System.Serializable]
public class PlatformSDKData{

    /// <summary>
    /// 這個參數必須和 SDK 的 class 完全相同, 並且在移出時也會將檔案移動到此名稱下的資料夾
    /// </summary>
    [Header("這個參數必須和 SDK 的 class 完全相同, 並且在移出時也會將檔案移動到此名稱下的資料夾")]
    public string SdkName = "SDK Name";

    /// <summary>
    /// 是否是動態載入的平台 SDK
    /// </summary>
    [Header("是否是動態載入的平台 SDK")]
    public bool IsPlatformSdk = true;

    [Header("平台相關參數")]
    public string SdkDownloadLink = string.Empty;
    public string SdkRateLink = string.Empty;
    public string SdkBundle = string.Empty;

    /// <summary>
    /// 平台需求檔案列表
    /// </summary>
    [Header("平台需求檔案列表")]
    public List<SDKDataPath> SdkDataList = new List<SDKDataPath>();

    /// <summary>
    /// 是否已載入 Plugins
    /// </summary>
    [Header("是否已載入 Plugins")]
    public bool IsAddin = false;

    /// <summary>
    /// Gets the SDK storage directory path.
    /// Storage 的資料夾專屬路徑
    /// </summary>
    /// <value>The SD k storage directory path.</value>
    public string SDKStorageDirectoryPath
    {
        get
        {
            // Storage path is Assets/PlatformSDKStorage/<SdkName>, so SdkName must be usable as a
            // folder name.
            return Application.dataPath + "/" + PlatformSDKSetting.SdkStorageDirectory + "/" + this.SdkName;
        }
    }

    /// <summary>
    /// Gets the SDK build directory path.
    /// Build 的資料夾專屬路徑
    /// </summary>
    /// <value>The SD k build directory path.</value>
    public string SDKBuildDirectoryPath
    {
        get
        {
            // Every SDK shares the same build folder, Assets/Plugins, so file paths must not
            // collide between kits.
            return Application.dataPath + "/Plugins";
        }
    }

    /// <summary>
    /// Gets the SDK data path, Storage中，特定參數檔案的路徑
    /// </summary>
    /// <returns>The playform data path.</returns>
    /// <param name="nDataIndex">Platform data index.</param>
    public string GetDataSoragePath( int nDataIndex)
    {
        // An out-of-range index returns the SDK root folder rather than throwing.
        if( nDataIndex>=0 && nDataIndex < SdkDataList.Count)
        {
            return SDKStorageDirectoryPath + "/" + SdkDataList[nDataIndex].DataPath;
        }
        return SDKStorageDirectoryPath;
    }

    /// <summary>
    /// Gets the SDK data directory.Storage中，特定參數的所在資料夾路徑
    /// </summary>
    /// <returns>The SD k data directory.</returns>
    /// <param name="nDataIndex">Platform data index.</param>
    public string GetDataSorageDirectory( int nDataIndex)
    {
        if (nDataIndex >= 0 && nDataIndex < SdkDataList.Count)
        {
            return SDKStorageDirectoryPath + "/" + SdkDataList[nDataIndex].DataDirectory;
        }
        return SDKStorageDirectoryPath;
    }


    public string GetDataBuildPath(int nDataIndex)
    {
        if (nDataIndex >= 0 && nDataIndex < SdkDataList.Count)
        {
            return SDKBuildDirectoryPath + "/" + SdkDataList[nDataIndex].DataPath;
        }
        return SDKBuildDirectoryPath;
    }

    public string GetDataBuildDirectory(int nDataIndex)
    {
        if (nDataIndex >= 0 && nDataIndex < SdkDataList.Count)
        {
            return SDKBuildDirectoryPath + "/" + SdkDataList[nDataIndex].DataDirectory;
        }
        return SDKBuildDirectoryPath;
    }

}



[System.Serializable]
public class SDKDataPath
{
    public SDKDataPlatform Platform;

    /// <summary>
    /// palt所需要資料的檔名，包含副檔名
    /// </summary>
    public string DataName = string.Empty;

    /// <summary>
    /// 資料檔在平台資料夾下，所在的路徑，不包含檔名
    /// </summary>
    public string SubDirectory = string.Empty;

    public string DataDirectory
    {
        get
        {
            // Example: Platform Android with SubDirectory "libs" gives "Android/libs"; an empty
            // SubDirectory gives "Android".
            return Platform.ToString() + ( string.IsNullOrEmpty(SubDirectory) ? string.Empty : "/" + SubDirectory );
        }
    }

    public string DataPath
    {
        get
        {
            // DataName must include its extension, since nothing is appended.
            return DataDirectory + "/" + DataName;
        }
    }

    public enum SDKDataPlatform
    {
        Android,
        iOS
    }

}
