/*
 * Exposes the UCStats tracking content and its purchase-coin entry as static read-only properties
 * on this UniCloud subclass.
 */
using UnityEngine;
using com.unalis.unicloud.unitysdk;


public class GamePortal : UniCloud
{
	/// <summary>
	/// A constant tracking context.
	/// </summary>
	static public UCTrackContent constantTrackingContent {
		get {
			return UCStats.TrackContent;
		}
	}
	
	static public UCTrackContent.PurchaseCoin constantPC {
		get {
			return UCStats.PurchaseCoin;
		}
	}
}
