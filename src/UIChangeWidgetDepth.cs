/*
 * Raises the depth of every child widget by plus while the checkbox on the same object is checked,
 * and restores the recorded depths when it is unchecked. It destroys itself if the object has no
 * checkbox.
 */
using UnityEngine;

public class UIChangeWidgetDepth : MonoBehaviour
{
	public int plus = 1;
	private int[] org;
	private UIWidget[]	widgets;

	void Awake ()
	{
		UICheckbox checkbox = gameObject.GetComponent<UICheckbox>();

		if (checkbox != null)
		{
			// Removing the handler before adding it keeps it from being registered twice.
			checkbox.onStateChange	-= OnCheckBoxStateChange;
			checkbox.onStateChange	+= OnCheckBoxStateChange;

			widgets	= gameObject.GetComponentsInChildren<UIWidget>( true );
			// The depths are recorded once, so each toggle works from these values and never adds
			// plus more than once: depth 3 with plus 1 becomes 4, then 3 again.
			org		= new int[widgets.Length];
			
			for( int i=0; i<widgets.Length; i++ )
			{
				org[i]	= widgets[i].depth;
			}
		}
		else Destroy(this);
	}

	void OnDestroy()
	{
		if (widgets == null) return;

		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i] = null;
		}
		widgets = null;
	}

	void OnCheckBoxStateChange( bool state )
	{
		if ( state )
		{
			for( int i = 0; i < widgets.Length; i++ )
			{
				widgets[i].depth	= org[i] + plus;
			}
		}
		else
		{
			for( int i = 0; i < widgets.Length; i++ )
			{
				widgets[i].depth	= org[i];
			}
		}
	}
}
