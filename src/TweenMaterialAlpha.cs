/*
 * Fades the alpha of a renderer's shared materials as a tweener. Awake runs once: it picks the
 * named materials, or all of them, and keeps each one that has a _TintColor or _Color property
 * together with its starting color. OnUpdate then sets alpha by lerping from from to to by factor.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenMaterialAlpha : UITweener
{	
	[Header ("要作用的material名稱")]
	public string[] matNames;
	
	[Header ("開始就要執行??")]
	public bool isStartPlay = false;
	[Header ("開始值")]	
	public float from = 1.0f;
	[Header ("結束值")]	
	public float to = 1.0f;

	private List<Material> listMat = new List<Material>();
	private List<string> listColorType = new List<string>();
	private List<Color> listColor = new List<Color>();
	
	//一開始設定??
	void Awake()
	{		
		Renderer renderer = gameObject.GetComponent<Renderer>();	
		
		if (renderer == null)
		{			
			enabled = false;
			return;
		}		
		
		
		Material[] mats = null;
		
		if (matNames != null && matNames.Length > 0)
		{
			mats = new Material[matNames.Length];
			for (int i=0; i<matNames.Length; i++)
			{				
				for (int n=0; n<renderer.sharedMaterials.Length; n++)
				{	
					// Names match without regard to case, and when several materials share a name,
					// the last one wins.
					if (matNames[i].ToLower().Equals(renderer.sharedMaterials[n].name.ToLower()))
					{
						mats[i] = renderer.sharedMaterials[n];
					}
				}
			}
		}
		else
		{
			mats = renderer.sharedMaterials;
		}
		
		// An unmatched name leaves a null entry in mats, which is skipped.
		for (int i=0; i<mats.Length; i++)
		{
			if (mats[i] == null)
			{
				continue;
			}
			// _TintColor is checked first, so a material that has both properties is faded through
			// _TintColor.
			if (mats[i].HasProperty("_TintColor"))
			{
				listMat.Add(mats[i]);
				listColorType.Add("_TintColor");
				listColor.Add(mats[i].GetColor("_TintColor"));
			}
			else if (mats[i].HasProperty("_Color"))
			{
				listMat.Add(mats[i]);
				listColorType.Add("_Color");
				listColor.Add(mats[i].GetColor("_Color"));
			}
		}
		enabled = listMat.Count == 0 ? false : isStartPlay;
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		if (listMat.Count == 0)
		{
			enabled = false;
			return;
		}
		
		for (int i=0; i<listMat.Count; i++)
		{
			// Each update starts from the color cached in Awake, so RGB stays fixed; with from 1,
			// to 0 and factor 0.5, alpha becomes 0.5.
			Color col = listColor[i];
			col.a = Mathf.Lerp(from, to, factor);
			listMat[i].SetColor(listColorType[i], col);//設定新顏色
		}
	}
}
