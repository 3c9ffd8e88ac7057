// Stand-in for the standard assets' Blur image effect: holds its settings, draws nothing.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public float blurSize;
}
