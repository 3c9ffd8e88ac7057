/*
 * Each getter loads synchronously through Resources.Load, and a name with no asset of that type
 * there gives null.
 */
using UnityEngine;

// Assets by name from Resources: "Prefabs/", "Sprites/", "Textures/" and "Sounds/".
public static class AssetsManager
{
	/// <summary>
	/// GameController.CreateTrack passes a TrackType's name here, e.g. "Prefabs/Map_Boom".
	/// </summary>
	public static GameObject GetPrefabs(string name)
	{
		return Resources.Load<GameObject>("Prefabs/" + name);
	}

	public static Sprite GetSprite(string name)
	{
		return Resources.Load<Sprite>("Sprites/" + name);
	}

	public static Texture2D GetTexture(string name)
	{
		return Resources.Load<Texture2D>("Textures/" + name);
	}

	public static AudioClip GetAudioClip(string name)
	{
		return Resources.Load<AudioClip>("Sounds/" + name);
	}
}
