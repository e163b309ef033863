/*
 * Stores offer entries parsed from JSON and decides whether a set of player values meets each
 * entry's conditions. Content.Parse clears the shared static dictionary, then builds one Content
 * per JSON element and groups the entries under their occasion string. Each entry's condition
 * arrays become Condition objects through Add, which copies the values and checks that the symbol
 * suits the key. Callers then pass player values to CheckUseKey or CheckValue, which return false
 * whenever the key/symbol pair failed that check.
 */
using System.Collections.Generic;
using LitJson;

namespace LeaFlet
{
	/// <summary>
	/// One rule made of a key, a comparison or membership symbol and the stored values it is tested
	/// against; Add must be called before any check.
	/// </summary>
	public class Condition
	{
		// 依 key & symbol 的不同種類判斷需要用到幾個最大值 set of values
		private int [] mValues;

		// 判斷資料是否完整
		private bool	isValid	= true;

		// condition 裡面的第 1 個資料欄位, key = diamond / money / hero_count / heroLV / shield / ruin_score / ruin_seal / vip_coop / vip_search / vip_combat / cha_wpnLV / hero / class / weapon / odds / item / item_equip
		private string	mKey	= string.Empty;

		// condition 裡面的第 2 個資料欄位, 分為2大類
		// 1. 比較類 symbol = 大於等於 above / 小於 below / 等於 equal / 不等於 not_equal / 數值範圍 between
		// 2. 自物件類 symbol = 作為 with / 不要求 without / 必須有 must_with / 必須沒有 must_without
		private string	mSymbol	= string.Empty;

		//================================================================
		public void Add( string key, string symbol, int [] values )
		//================================================================
		{
			// Add is the only place these fields are set, and CheckValid runs at its end, so the
			// validity flag always reflects the latest key and symbol.
			mKey		= key;
			mSymbol		= symbol;
			// The array is cloned, so later writes to the caller's array do not change this
			// condition.
			mValues		= (int [])values.Clone();
			CheckValid ();
		}

		//==========================================
		private bool IsCompareSymbol ()
		//==========================================
		{
			// True only for the five comparison symbols; any other string, including an empty one,
			// gives false.
			bool	bResult = false;

			switch ( mSymbol )
			{
			case "above":		bResult = true;	break;
			case "below":		bResult = true;	break;
			case "equal":		bResult = true;	break;
			case "not_equal":	bResult = true;	break;
			case "between":		bResult = true;	break;
			}

			return bResult;
		}

		//==========================================
		private bool IsOwnSymbol ()
		//==========================================
		{
			bool	bResult = false;

			switch ( mSymbol )
			{
			case "with":			bResult = true;	break;
			case "without":			bResult = true;	break;
			case "must_with":		bResult = true;	break;
			case "must_without":	bResult = true;	break;
			}

			return bResult;
		}

		//=============================
		private void CheckValid ()
		//=============================
		{
			// Keys not listed here leave isValid at its current value, which starts as true.
			switch ( mKey )
			{
				case "diamond":			isValid	= IsCompareSymbol ();	break;
				case "money":			isValid	= IsCompareSymbol ();	break;
				case "hero_count":		isValid	= IsCompareSymbol ();	break;
				case "heroLV":			isValid	= IsCompareSymbol ();	break;
				case "shield":			isValid	= IsCompareSymbol ();	break;
				case "ruin_score":		isValid	= IsCompareSymbol ();	break;
				case "ruin_seal":		isValid	= IsCompareSymbol ();	break;
				case "vip_coop":		isValid	= IsCompareSymbol ();	break;
				case "vip_search":		isValid	= IsCompareSymbol ();	break;
				case "vip_combat":		isValid	= IsCompareSymbol ();	break;
				case "cha_wpnLV":		isValid	= IsCompareSymbol ();	break;
				//------------------------------------------------------
				case "hero":			isValid	= IsOwnSymbol ();		break;
				case "class":			isValid	= IsOwnSymbol ();		break;
				case "weapon":			isValid	= IsOwnSymbol ();		break;
				case "odds":			isValid	= IsOwnSymbol ();		break;
				case "item":			isValid	= IsOwnSymbol ();		break;
				case "item_equip":		isValid	= IsOwnSymbol ();		break;
			}
			if ( !isValid )
			{
				UnityEngine.Debug.LogWarning ( string.Format ( "*LeaFlet CheckValid warning : Symbol [{0}] can't match Key [{1}]", mSymbol, mKey ) );
			}
		}

		//=============================
		public bool CheckUseKey ( params int [] inputValues )
		//=============================
		{
			bool bResult = false;

			// Every listed key except the two ruin keys checks the whole stored array against the
			// whole input; an unlisted key returns false without checking.
			switch ( mKey )
			{
			case "diamond":
			case "money":
			case "hero_count":
			case "heroLV":
			case "shield":
			case "vip_coop":
			case "vip_search":
			case "vip_combat":
			case "cha_wpnLV":
			//-----------------------------------------
			case "hero":
			case "class":
			case "weapon":
			case "odds":
			case "item":
			case "item_equip":
			//-----------------------------------------
				bResult = CheckValue ( mValues, inputValues );
				break;

			case "ruin_score":
			case "ruin_seal":
				// The ruin keys compare each value with its partner, using the same symbol for
				// both. With symbol above, stored {50, 3} and input {60, 3}, both 60 >= 50 and 3
				// >= 3 pass, so the result is true. If either array has fewer than two values, the
				// result is false.
				if ( mValues.Length >= 2 && inputValues.Length >= 2 )
				{
					bResult = CheckValue ( new int [] { mValues[0] }, new int [] { inputValues[0] } ) && CheckValue ( new int [] { mValues[1] }, new int [] { inputValues[1] } );
				}
				break;
			}
			return bResult;
		}

		//========================================
		public bool CheckValue ( int [] srcValues, int [] inputValues )
		//========================================
		{
			bool bResult = false;

			// This gate makes every check fail while the key and symbol do not match, and it also
			// covers callers that use CheckValue directly.
			if ( !isValid )
			{
				UnityEngine.Debug.LogError ( "*LeaFlet Check error : isValid is false" );
				return false;
			}

			if ( srcValues == null )
			{
				UnityEngine.Debug.LogError ( "*LeaFlet Check error : srcValues is null" );
				return false;
			}

			if ( inputValues == null )
			{
				UnityEngine.Debug.LogError ( "*LeaFlet Check error : inputValues is null" );
				return false;
			}

			// The comparison symbols read only the first element of each array; a symbol not
			// listed here returns false.
			switch ( mSymbol )
			{
			//------------------------ Condition : Above ------------------------
			case "above":
                
                // Passes when the input is at least the stored value: stored 100 passes input 120
                // and input 100, but fails input 80.
                if (inputValues[0] >= srcValues[0])
                {
                        bResult		= true;
                }
				break;

			//------------------------ Condition : Below ------------------------
			case "below":
                
                // Strict: stored 100 fails input 100 and passes input 99.
                if (inputValues[0] < srcValues[0])
                {
                    bResult = true;
				}
				break;

			//------------------------ Condition : Equal ------------------------
			case "equal":
                if (srcValues[0] == inputValues[0])
				{
					bResult		= true;
				}
				break;
				
			//------------------------ Condition : Not Equal ------------------------
			case "not_equal":
                if (srcValues[0] != inputValues[0])
				{
					bResult		= true;
				}
				break;
				
			//------------------------ Condition : 數值介於 ------------------------
			case "between":
                // Both bounds are exclusive: with bounds 10 and 20, input 15 passes, but 10 and 20
                // fail.
                if (srcValues.Length < 2)
                {
                    bResult = false;
                }
                else
                {
                    if (srcValues[0] < inputValues[0] && inputValues[0] < srcValues[1])
                    {
                        bResult = true;
                    }
                }
				break;

			//------------------------ Condition : 作為 ------------------------
			case "with":
				// Passes if at least one input value appears among the stored values; an empty
				// input gives false.
				for ( int i=0; i<inputValues.Length; i++ )
				{
					if ( Contains ( srcValues, inputValues[i] ) )
					{
						bResult = true;
						break;
					}
				}
				break;

			//------------------------ Condition : 不要求 ------------------------
			case "without":
				for ( int i=0; i<inputValues.Length; i++ )
				{
					if ( Contains ( srcValues, inputValues[i] ) )
					{
						bResult = true;
						break;
					}
				}
				// The result is inverted, so this passes only when no input value is stored; an
				// empty input passes.
				bResult = !bResult;
				break;

			//------------------------ Condition : 必須有 ------------------------
			case "must_with":
				// Starts true and fails at the first input value that is not stored, so an empty
				// input passes.
				bResult = true;
				for ( int i=0; i<inputValues.Length; i++ )
				{
					if ( !Contains ( srcValues, inputValues[i] ) )
					{
						bResult = false;
						break;
					}
				}
				break;

			//------------------------ Condition : 必須沒有 ------------------------
			case "must_without":
				// Starts true and fails at the first input value that is stored, so an empty input
				// passes.
				bResult = true;
				for ( int i=0; i<inputValues.Length; i++ )
				{
					if ( Contains ( srcValues, inputValues[i] ) )
					{
						bResult = false;
						break;
					}
				}
				break;
			}
			return bResult;
		}

		//=================================================
		private bool Contains ( int [] src, int input )
		//=================================================
		{
			// A linear scan; duplicate stored values do not change the result.
			for ( int i=0; i<src.Length; i++ )
			{
				if ( src[i] == input ) return true;
			}
			return false;
		}
	}

    /// <summary>
    /// One offer entry read from JSON, with its numeric fields, its occasion key and the conditions
    /// a caller tests before using it.
    /// </summary>
    public class Content
    {
        public int serverID;
        public int bundleID;
        public int chance;
        public int duration;
        public int currency;
        public int price;
        public string occasion = string.Empty;
        public List<Condition> listCondition = new List<Condition>();

        /// <summary>
        /// Shared by every caller and replaced on each Parse. Entries are grouped by occasion, and
        /// within a group they keep their JSON order.
        /// </summary>
        public static Dictionary<string, List<Content>> dic = new Dictionary<string, List<Content>>();
        public static void Parse(JsonData jd)
        {
            // Clearing first means each Parse fully replaces the previous entries instead of
            // adding to them.
            dic.Clear();
            for (int i = 0; i < jd.Count; i++)
            {
                JsonData data = jd[i];
                Content content = new Content();
                // Each number is read through its string form, so a JSON value that does not
                // convert to an int throws here.
                content.serverID = System.Convert.ToInt32(data["serverID"].ToString());
                content.bundleID = System.Convert.ToInt32(data["bundleID"].ToString());
                content.chance = System.Convert.ToInt32(data["chance"].ToString());
                content.duration = System.Convert.ToInt32(data["duration"].ToString());
                content.currency = System.Convert.ToInt32(data["currency"].ToString());
                content.price = System.Convert.ToInt32(data["price"].ToString());
                content.occasion = data["occasion"].ToString();

                // condition : [ key, symbol, value, value ... ]
                JsonData conditions = data["condition"];
                for (int n = 0; n < conditions.Count; n++)
                {
                    // The first two elements are the key and symbol; the rest are values. For
                    // example, ["heroLV", "above", 30] gives one value, 30.
                    int[] values = new int[conditions[n].Count - 2];
                    for (int v = 0; v < values.Length; v++)
                    {
                        values[v] = System.Convert.ToInt32(conditions[n][v + 2].ToString());
                    }
                    Condition condition = new Condition();
                    condition.Add(conditions[n][0].ToString(), conditions[n][1].ToString(), values);
                    content.listCondition.Add(condition);
                }

                // The first entry for an occasion creates its list, and later entries with the
                // same occasion are added to that list.
                if (!dic.ContainsKey(content.occasion))
                {
                    dic[content.occasion] = new List<Content>();
                }
                dic[content.occasion].Add(content);
            }
        }
    }
}
