// Stand-in for NGUI: not NGUI. Plain widgets, tweens and helpers with only the members that the
// project's scripts and the example's scene 0 use. Nothing is drawn: the example prints the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

/// <summary>
/// A sprite named spriteName in atlas; sprite stands for that atlas entry.
/// </summary>
public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName;

    public UIAtlas.Sprite sprite
    {
        get { return atlas == null ? null : new UIAtlas.Sprite { name = spriteName }; }
        set { spriteName = value == null ? null : value.name; }
    }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
    public float fillAmount = 1f;
}

public class UIAtlas : UnityEngine.Object
{
    public class Sprite
    {
        public string name;
    }
}

public class UIInput : MonoBehaviour
{
    public string text = string.Empty;
}

public class UIPanel : MonoBehaviour { }

/// <summary>
/// Adds each line to the label on the same object.
/// </summary>
public class UITextList : MonoBehaviour
{
    public void Add(string _text)
    {
        UILabel label = GetComponent<UILabel>();
        label.text = label.text.Length == 0 ? _text : label.text + "\n" + _text;
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName;
    string mSelection;

    /// <summary>
    /// Setting a new selection sends functionName, with it, to eventReceiver.
    /// </summary>
    public string selection
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value) return;
            mSelection = value;
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value);
        }
    }
}

public class Localization : MonoBehaviour
{
    public static Localization instance;
    public TextAsset[] languages;
    public string currentLanguage;

    void Awake() { instance = this; }
}

public class UIDragObject : MonoBehaviour
{
    public enum DragEffect { None, MomentumAndSpring }

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel;
}

/// <summary>
/// The sender of a widget's click, press and release: target gets functionName with this object.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
}

/// <summary>
/// Once enabled, moves tweenFactor from 0 to 1 over duration seconds of frames, sampling its
/// transform, then disables itself and sends callWhenFinished to eventReceiver.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    public GameObject eventReceiver;
    public string callWhenFinished;

    void Update()
    {
        tweenFactor = Math.Min(1f, tweenFactor + (duration > 0f ? Time.deltaTime / duration : 1f));
        Sample(tweenFactor, tweenFactor >= 1f);
        if (tweenFactor < 1f) return;
        enabled = false;
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished, null);
    }

    public void Reset() { tweenFactor = 0f; }

    public void Sample(float _factor, bool _isFinished) { OnUpdate(_factor); }

    protected abstract void OnUpdate(float _factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float _factor) { transform.position = Vector3.Lerp(from, to, _factor); }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float _factor) { transform.rotation = Quaternion.Euler(Vector3.Lerp(from, to, _factor)); }
}

public static class NGUITools
{
    /// <summary>
    /// Clones _prefab under _parent; the clone is shown, as an instance of a prefab asset.
    /// </summary>
    public static GameObject AddChild(GameObject _parent, GameObject _prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(_prefab);
        go.transform.parent = _parent.transform;
        go.SetActiveRecursively(true);
        return go;
    }

    /// <summary>
    /// There is no audio device: the clip's name is printed.
    /// </summary>
    public static void PlaySound(AudioClip _clip)
    {
        Console.WriteLine("sound " + (_clip == null ? "none" : _clip.name));
    }

    public static void SetActive(GameObject _go, bool _state) { _go.SetActiveRecursively(_state); }

    public static int RandomRange(int _min, int _max) { return UnityEngine.Random.Range(_min, _max + 1); }
}

public static class UICamera
{
    public static Camera currentCamera = new Camera();
}
