using UnityEngine;

public class BaseDialog : BaseCanvas
{
	public override void Start()
	{
		CheckAnimName();
		base.Start();
	}

	/// <summary>
	/// A dialog without an animator of its own shows without animation.
	/// </summary>
	public void CheckAnimName()
	{
		if (_animator == null)
			noAnimation = true;
	}
}
