/*
 * Makes a default name, Player1000 to Player9999, since integer Random.Range excludes its top.
 */
using UnityEngine;

public static class ConversorUtil
{
	public static string GetRandomName()
	{
		return "Player" + Random.Range(1000, 10000);
	}
}
