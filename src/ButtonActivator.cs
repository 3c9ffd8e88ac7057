/*
 * Shows a selection highlight and tween on a button only when running on Ouya. On any other
 * platform, CheckPlatform disables both the highlight widget and this component. On Ouya, hover
 * and controller selection turn the widget on or off and play or reset the tween.
 */
using UnityEngine;

public class ButtonActivator : MonoBehaviour
{
	public UIWidget widget;
	public bool isSelected;
	private bool mStarted = false;
	public UITweener tween;

	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;
		}

		if(CheckPlatform()){
			OnHover(isSelected);
		}
	}

	void OnEnable ()
	{
		// Runs before CheckPlatform, because CheckPlatform writes widget.enabled and needs the
		// widget to be found.
		if (widget == null)
			widget = transform.Find("Selection Background").GetComponent<UIWidget>();

		if(!CheckPlatform())
			return;

		// Unity calls the first OnEnable before Start, so this re-syncs the highlight only on
		// later re-enables; Start handles the first one.
		if (mStarted)
		{
			OnHover(UICamera.IsHighlighted(gameObject));
		}
	}

	void OnDisable ()
	{
		if(!CheckPlatform())
			return;
		if (tween){
			tween.ResetToBeginning();
			tween.enabled = false;
		}
	}

	private void OnHover (bool isOver)
	{
		if (enabled)
		{	
			widget.enabled = isOver;
		}

		if (tween){
			if(isOver){
				tween.PlayForward();
			}else{
				tween.ResetToBeginning();
				tween.enabled = false;
			}
		}
	}

	void OnSelect(bool isSelected){
		if(enabled){
			// A selection from a non-controller scheme is ignored, but a deselection always clears
			// the highlight.
			if(isSelected && UICamera.currentScheme != UICamera.ControlScheme.Controller)
				return;

			OnHover(isSelected);
		}
	}

	private bool CheckPlatform(){
		if(!ApplicationManager.Instance.isOuya){
			// Disables the highlight and this whole component, so later hover and select events do
			// nothing.
			widget.enabled = enabled = false;
			return false;
		}

		return true;
	}
}
