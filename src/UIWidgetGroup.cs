/*
 * Collects a set of widgets once, keeps their starting colors and a lookup by name, then lets
 * callers tint, show, hide or fetch them. Get attaches the component if it is missing and makes
 * sure the collection has happened. If no widgets are found, the component destroys itself.
 */
using UnityEngine;
using System.Collections;

public class UIWidgetGroup : MonoBehaviour
{
	public UIWidget[]	widgets;
	private Color[]		org_color;
	private Hashtable	ht_widget	= new Hashtable();

	private bool		bStart;

	void Awake()
	{
		SetWidget ();
	}

	void OnDestroy()
	{
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i] = null;
		}
	}

	void SetWidget()
	{
		// The bStart flag makes the collection run once, so the stored colors stay the first ones
		// seen even when Get calls this again.
		if (bStart) return;

		if( widgets == null || widgets.Length == 0 )
		{
			// Only used when no widgets were assigned; inactive children are included.
			widgets	= gameObject.GetComponentsInChildren<UIWidget>( true );
		}

		if( widgets != null && widgets.Length > 0 )
		{
			org_color		= new Color[widgets.Length];
			
			for( int i = 0; i < widgets.Length; i++ )
			{
				org_color[i]	= widgets[i].color;
				// Widgets that share a name map to the last one in the array.
				ht_widget[widgets[i].name]	= widgets[i];
			}
			bStart	= true;
		}
		else Destroy(this);
	}

	public void SetColor( Color color )
	{
		// Each color is multiplied against the stored starting color, so repeated calls do not
		// build on each other: a white widget tinted by half alpha stays at half alpha.
		for( int i = 0; i < widgets.Length; i++ )
		{
			widgets[i].color	= org_color[i] * color;
		}
	}

	public void SetColor( string widget_name, Color color )
	{
		UIWidget widget = ht_widget[widget_name] as UIWidget;
		if( widget == null )
		{
			Debug.LogWarning( "UIWidgetGroup SetColor Warning - can't find " + widget_name );
			return;
		}
		// Unlike the group overload, this sets the color directly without using the stored
		// starting color.
		widget.color	= color;
	}

	public void SetActive( bool active )
	{
		gameObject.SetActive( active );
	}

	public void SetActive( string widget_name, bool active )
	{
		UIWidget widget = ht_widget[widget_name] as UIWidget;
		if( widget == null )
		{
			Debug.LogWarning( "UIWidgetGroup SetActive Warning - can't find " + widget_name );
			return;
		}
		widget.gameObject.SetActive( active );
	}
	
	public T GetWidget<T>( string widget_name )
	{
		// An unknown name gives null, which casts cleanly only when T is a reference type.
		return (T)ht_widget[widget_name];
	}

	public static UIWidgetGroup Get( GameObject go)
    {
        UIWidgetGroup comp = go.GetComponent<UIWidgetGroup>();
		if (comp == null)
		{
			comp = go.AddComponent<UIWidgetGroup>();
		}
		comp.SetWidget ();
		return comp;
    }
}
