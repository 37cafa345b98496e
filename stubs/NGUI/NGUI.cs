// Replacement of NGUI (widgets, labels, sprites, buttons, event delegates, the input field and the
// tweens): only what the game calls. A playing tween moves its value in Update and, like NGUI's,
// disables itself when it ends.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public class AnchorPoint { public float relative; }

    public Color color = Color.white;
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget { public string text = string.Empty; }

public class UISprite : UIWidget { public string spriteName = string.Empty; }

public class EventDelegate
{
    MonoBehaviour target;
    string method;
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; method = methodName; }
    public void Execute() { if (target) Engine.Call(target, method, null); }
    public static void Execute(List<EventDelegate> list) { foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute(); }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
    public string savedAs;
    public void LoadValue() { if (!string.IsNullOrEmpty(savedAs) && PlayerPrefs.HasKey(savedAs)) value = PlayerPrefs.GetString(savedAs); }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay, duration = 1;
    float factor, direction = 1, startTime;
    bool begun;

    protected abstract void Sample(float f);

    /// <summary>
    /// Plays once only. There are no Loop or PingPong styles and no onFinished callbacks, which
    /// NGUI's UITweener has.
    /// </summary>
    void Update()
    {
        if (!begun) { begun = true; startTime = Time.time + delay; }
        if (Time.time < startTime) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        Sample(factor);
        if (direction > 0 ? factor >= 1 : factor <= 0) enabled = false;
    }

    public void PlayForward() { direction = 1; enabled = true; }
    public void PlayReverse() { direction = -1; enabled = true; }
    public void ResetToBeginning(bool instant = false)
    {
        begun = false;
        factor = direction < 0 ? 1 : 0;
        Sample(factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
    public void SetStartToCurrentValue() { from = transform.localPosition; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    protected override void Sample(float f)
    {
        // Only a UIWidget on the same object is tinted here; NGUI's TweenColor can also tint a
        // renderer's material, a SpriteRenderer or a Light.
        GetComponent<UIWidget>().color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
    }
}
