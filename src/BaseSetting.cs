/*
 * Generic lazy loader for "GameSetting/" plus the name of type T. It has no fallback, so while the
 * asset is missing Instance stays null and every access tries the load again.
 */
using UnityEngine;
public class BaseSetting<T> : ScriptableObject where T : ScriptableObject
{
    private const string setting_path = "Resources/GameSetting";
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load("GameSetting/" + typeof(T).Name) as T;
            }

            return _instance;
        }
    }
}
