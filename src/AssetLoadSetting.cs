/*
 * Holds the setting that picks where asset data is read from, stored as one enum on a shared
 * settings asset. Every static property goes through the lazily loaded Instance, so callers can
 * ask about the source without holding a reference. The download helpers then join that enum with
 * either a serialized base path or the streaming-assets folder.
 */
using UnityEngine;
public class AssetLoadSetting : ScriptableObject
{
    private const string setting_name = "AssetLoadSetting";
    private const string setting_path = "Resources/GameSetting";
    private const string asset_extension = ".asset";

    [SerializeField]
    private Type mType;
    public Type type
    {
        get
        {
            return mType;
        }
        set
        {
            mType = value;
            DirtyEditor();
        }
    }

    private static AssetLoadSetting instance;
    /// <summary>
    /// On first access it loads "GameSetting/AssetLoadSetting" from Resources and caches it. If
    /// that asset is missing, it makes an in-memory instance whose type is project (0), so this
    /// getter does not return null.
    /// </summary>
    public static AssetLoadSetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("GameSetting/" + setting_name) as AssetLoadSetting;

                if (instance == null)
                {
                    Debug.Log("***Create new AssetLoadSetting***");

                    //# When there is no found player settings, create new one
                    instance = ScriptableObject.CreateInstance<AssetLoadSetting>();
                }
            }

            return instance;
        }
    }

    public static bool isFromProject
    {
        get
        {
            return Instance.type == Type.project;
        }
    }
    public static bool isFromClient
    {
        get
        {
            return Instance.type == Type.client;
        }
    }

    [SerializeField]
    private string mDownLoadPath = string.Empty;
    
    public string folderName = "BytesData";
    /// <summary>
    /// True for both server and client, because both of those reach their files through a path
    /// built by GetDownLoadPath.
    /// </summary>
    public static bool isFromDownLoad
    {
        get
        {
            return Instance.type == Type.server || Instance.type == Type.client;
        }
    }

    public static bool isDownLoadFromServer
    {
        get
        {
            return Instance.type == Type.server;
        }
    }

    /// <summary>
    /// Creates the folder under persistentDataPath whenever it is missing, so callers can write to
    /// the returned path right away.
    /// </summary>
    public static string BytesPath
    {
        get
        {
            string path = Application.persistentDataPath + "/" + Instance.folderName;
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    /// <summary>
    /// If the type is server and the serialized path is empty, Path.Combine returns just fileName.
    /// If the type is project, this returns an empty string.
    /// </summary>
    public static string GetDownLoadPath(string fileName)
    {
        switch (Instance.type)
        {
            case Type.server:
                return System.IO.Path.Combine(Instance.mDownLoadPath, fileName);
            case Type.client:
                return System.IO.Path.Combine(string.Empty + Application.streamingAssetsPath, fileName);
            default:
                return string.Empty;
              
        }
    }
    public enum Type : int
    {
        project = 0,
        server = 1, //將檔案放Server
        client = 2, //將檔案放本機StreamingAssets
    }

    private static void DirtyEditor()
    {
       
    }
}
