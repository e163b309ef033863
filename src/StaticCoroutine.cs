/*
 * Lazily creates a GameObject named "StaticCoroutine#" carrying this component, so code without
 * its own MonoBehaviour can start coroutines through AddCoroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 過度物件用
/// </summary>
public class StaticCoroutine : MonoBehaviour
{
	private static StaticCoroutine mInstance = null;

	public static StaticCoroutine Instance
	{
		get
		{
			// Unity's overloaded == reports a destroyed component as null, so a fresh host is
			// created if the old GameObject was destroyed, for example by a scene change.
			if(mInstance == null)
			{
				mInstance = new GameObject("StaticCoroutine#").AddComponent<StaticCoroutine>();
			}
			return mInstance;
		}
	}

	public static Coroutine AddCoroutine(IEnumerator routine)
	{
		return Instance.StartCoroutine(routine);
	}
}
