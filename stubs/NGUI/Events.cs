// Stands in for NGUI: event listeners, buttons, toggles, tweens, event delegates and NGUITools.
// A tap reaches an object as the messages OnPress(true), OnPress(false) and OnClick.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (callback != null)
            callback();
        else
            Engine.Call(target, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.Execute();
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>A disabled button takes no tap: the host does not deliver one to it.</summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() => EventDelegate.Execute(onClick);
}

/// <summary>A value set before Start is kept and applied in Start, which runs onChange once.</summary>
public class UIToggle : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool state;

    public bool value
    {
        get => state;
        set
        {
            if (state == value)
                return;
            state = value;
            if (started)
                EventDelegate.Execute(onChange);
        }
    }

    void Start() => EventDelegate.Execute(onChange);

    void OnClick() => value = !value;
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float tweenFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void PlayForward() => enabled = true;

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    /// <summary>Plays from tweenFactor to 1 over duration, then disables itself and runs onFinished.</summary>
    void Update()
    {
        tweenFactor = Math.Min(1, tweenFactor + Time.deltaTime / duration);
        Sample(tweenFactor);
        if (tweenFactor < 1)
            return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    protected abstract void Sample(float factor);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float factor) => transform.localScale = Vector3.Lerp(from, to, factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Sample(float factor) => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab) => UnityEngine.Object.Instantiate(prefab, parent.transform);

    public static void Destroy(GameObject obj) => UnityEngine.Object.Destroy(obj);
}
