using UnityEngine;
using System.Collections;

/// <summary>
/// Setting localizationKey types that key's text into the label on this object.
/// </summary>
public class TypeWriterActivator : MonoBehaviour
{
	public float charTime = 0.03f;
	UILabel label;
	string key;
	IEnumerator coroutine;

	void Awake()
	{
		label = GetComponent<UILabel>();
	}

	public string localizationKey
	{
		get { return key; }
		set
		{
			key = value;
			if (coroutine != null)
				StopCoroutine(coroutine);
			coroutine = Type(Localization.Get(key));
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
