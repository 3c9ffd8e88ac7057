using UnityEngine;
using System.Collections;

// Setting localizationKey types that key's text into the label on this object.
public class TypeWriterActivator : MonoBehaviour
{
	public float charTime = 0.03f;
	UILabel label;
	IEnumerator coroutine;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public string localizationKey
	{
		set
		{
			if (coroutine != null)
				StopCoroutine(coroutine);
			coroutine = Type(Localization.Get(value));
			StartCoroutine(coroutine);
		}
	}

	IEnumerator Type(string text)
	{
		for (int i = 0; i <= text.Length; i++)
		{
			label.text = text.Substring(0, i);
			yield return new WaitForSeconds(charTime);
		}
	}
}
