public class BaseDialog : BaseCanvas
{
	// A dialog without an animator of its own shows without animation.
	public void CheckAnimName()
	{
		if (_animator == null)
			noAnimation = true;
	}
}
