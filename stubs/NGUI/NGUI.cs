// Stand-in for NGUI (not to be had here), written from the scripts' calls: UIWidget (depth and
// color), UICheckbox (a new state calls onStateChange, as a click does), UITweener (moves its
// factor from 0 to 1 over its duration while enabled) and UICamera.currentTouch, which the example
// or a test sets in NGUI's place.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;
}

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public OnStateChange onStateChange;
    bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (mChecked == value)
                return;
            mChecked = value;
            if (onStateChange != null)
                onStateChange(value);
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float mFactor;

    void Update()
    {
        mFactor = duration > 0f ? System.Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
        OnUpdate(mFactor, mFactor >= 1f);
        if (mFactor >= 1f)
            enabled = false;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class UICamera : MonoBehaviour
{
    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta
    }

    public class MouseOrTouch
    {
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static MouseOrTouch currentTouch;
}
