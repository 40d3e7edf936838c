// Replacement for NGUI (headless): the controls. UIButton runs onClick when clicked while enabled,
// UIToggle flips its value (one per group) and runs onChange, UIToggledObjects follows a toggle,
// UISlider holds a 0..1 value, UIInput holds typed text and runs onChange/onSubmit,
// UIDragScrollView ties a child to its scroll view.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of NGUI's clickable controls.</summary>
public class UIWidgetContainer : MonoBehaviour { }

/// <summary>Tracks the press state of a control (NGUI also tints the tween target by it).</summary>
public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	[SerializeField] GameObject mTweenTarget;
	protected State mState = State.Normal;

	/// <summary>The object that shows the button's state; the button's own object unless set.</summary>
	public GameObject tweenTarget
	{
		get { return mTweenTarget != null ? mTweenTarget : gameObject; }
		set { mTweenTarget = value; }
	}

	public State state { get { return mState; } set { SetState(value, false); } }

	public virtual void SetState(State state, bool instant) { mState = state; }

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] bool mTouchable = true;
	[SerializeField] string mNormalSprite;

	/// <summary>Sprite name shown in the normal state (the target sprite's name unless set).</summary>
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null) { var sp = tweenTarget.GetComponent<UISprite>(); if (sp != null) mNormalSprite = sp.spriteName; }
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			var sp = tweenTarget.GetComponent<UISprite>();
			if (sp != null && mState == State.Normal) sp.spriteName = value;
		}
	}

	/// <summary>False after isEnabled = false: taps do not reach the object at all.</summary>
	internal bool touchable { get { return mTouchable; } }

	/// <summary>Whether it takes clicks. Setting false stands for NGUI turning off the collider:
	/// taps no longer reach the object; the state shows Disabled.</summary>
	public override bool isEnabled
	{
		get { return enabled && mTouchable; }
		set
		{
			mTouchable = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal && mNormalSprite != null)
		{
			var sp = tweenTarget.GetComponent<UISprite>();
			if (sp != null) sp.spriteName = mNormalSprite;
		}
	}

	protected void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIToggle : UIWidgetContainer
{
	/// <summary>Enabled toggles, for groups.</summary>
	public static readonly List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	/// <summary>Toggles sharing a non-zero group are exclusive: turning one on turns the others off.</summary>
	public int group;

	/// <summary>Shown while the toggle is on (its alpha follows the value).</summary>
	public UIWidget activeSprite;

	public bool startsActive;

	/// <summary>Whether a grouped toggle may be turned off by clicking it.</summary>
	public bool optionCanBeNone;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected void OnDisable() { list.Remove(this); }

	// As in NGUI, the first state is applied at Start and reported through onChange.
	protected void Start()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	protected void OnClick() { if (enabled) value = !value; }

	/// <summary>Sets the state; on a change, turns off the rest of the group and runs onChange.</summary>
	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (var other in list.ToArray())
				if (other != this && other.group == group) other.Set(false);
		}
		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		var prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}

/// <summary>Shows the activate objects (and hides the deactivate ones) while its toggle is on.</summary>
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	protected void Awake()
	{
		var toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle()
	{
		if (!enabled || UIToggle.current == null) return;
		bool val = UIToggle.current.value;
		foreach (var go in activate) if (go != null) go.SetActive(val);
		foreach (var go in deactivate) if (go != null) go.SetActive(!val);
	}
}

/// <summary>A slider / progress bar: value 0..1; onChange runs on a change.</summary>
public class UISlider : UIWidgetContainer
{
	public static UISlider current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			var prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

/// <summary>A text field. The label shows the value, or defaultText while it is empty.</summary>
public class UIInput : MonoBehaviour
{
	public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

	/// <summary>The input whose onChange/onSubmit is running.</summary>
	public static UIInput current;

	public UILabel label;
	public Validation validation = Validation.None;

	/// <summary>Longest text kept (0 = any length).</summary>
	public int characterLimit;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	string mDefaultText;

	/// <summary>Placeholder text; taken from the label's text when not set.</summary>
	public string defaultText
	{
		get { CaptureDefault(); return mDefaultText ?? ""; }
		set { mDefaultText = value; UpdateLabel(); }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (value == mValue) return;
			mValue = value;
			UpdateLabel();
			Run(onChange);
		}
	}

	/// <summary>Whether the field has input focus (it gets it when tapped).</summary>
	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	protected void Start() { UpdateLabel(); }

	/// <summary>Ends the typing: runs onSubmit.</summary>
	public void Submit()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		Run(onSubmit);
	}

	void Run(List<EventDelegate> list)
	{
		var prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}

	// The label's first text is the placeholder, as NGUI takes it at start.
	void CaptureDefault()
	{
		if (mDefaultText == null && label != null) mDefaultText = label.text;
	}

	void UpdateLabel()
	{
		CaptureDefault();
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}

/// <summary>Lets drags on a child move its scroll view (found among the parents when not set).</summary>
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	protected void Start()
	{
		if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
	}
}
