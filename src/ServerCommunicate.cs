/*
 * Each request runs as a coroutine handed to StaticCoroutine, which waits on the WWW post until it
 * completes. On an error, the caller's name and the error are logged and the callback is skipped.
 * Otherwise a non-null callback receives the response body.
 */
using System.Collections;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// 與遊戲 Server 溝通: 以 JSON POST 到 GameSetting.URLServer + "/" + URL 名稱
/// </summary>
public class ServerCommunicate
{
	public enum URL
	{
		Sdk360PaymentOrder,
		Sdk360Payment,
	}

	public delegate void OnReceive(string strData);

	public static void CreateCommunicate(string strName, URL url, Hashtable htData, OnReceive callback)
	{
		StaticCoroutine.AddCoroutine(Communicate(strName, url, htData, callback));
	}

	static IEnumerator Communicate(string strName, URL url, Hashtable htData, OnReceive callback)
	{
		WWW www = new WWW(GameSetting.URLServer + "/" + url, Encoding.UTF8.GetBytes(JsonMapper.ToJson(htData)));
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError(strName + " Error : " + www.error);
			yield break;
		}

		if (callback != null)
			callback(www.text);
	}
}
