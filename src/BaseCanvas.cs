using UnityEngine;

// Base of every screen: shown while its panel is enabled, and listed in GUIManager's active
// canvases while shown.
public class BaseCanvas : MonoBehaviour
{
	public UIPanel panel;
	public Animator _animator;
	public bool noAnimation;
	public AnimSide animSide;
	public bool fadeAlpha;
	public float delayTime;
	public float fadeTime;

	public virtual void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	// Every screen starts hidden; the main menu is shown by GSManager once all have started.
	public virtual void Start()
	{
		GUIManager.Instance.Register(this);
		Hide();
	}

	// Widgets refresh in OnEnable (EveryplayWidget, ButtonActivator), so a hidden screen's scripts are
	// enabled afresh; the screen stays active, as the coroutines of a hidden screen run on.
	public virtual void Show()
	{
		if (!panel.enabled)
			foreach (MonoBehaviour w in GetComponentsInChildren<MonoBehaviour>())
				if (w.enabled)
				{
					w.enabled = false;
					w.enabled = true;
				}
		panel.enabled = true;
		if (!GUIManager.Instance.activeCanvas.Contains(this))
			GUIManager.Instance.activeCanvas.Add(this);
		if (_animator && !noAnimation)
			_animator.Play(fadeAlpha ? "Fade In" : animSide + " In");
	}

	public virtual void Hide()
	{
		panel.enabled = false;
		GUIManager.Instance.activeCanvas.Remove(this);
	}
}
