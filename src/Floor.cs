/*
 * Marks a floor with a speed factor and an ice flag.
 */
using UnityEngine;

public class Floor : MonoBehaviour
{
	public float speedFactor;
	public bool ice;
}
