/*
 * Reads and writes image bytes by file name in the persistent data folder; a missing file or bytes
 * that don't decode give null.
 */
using UnityEngine;
using System.IO;

// Images kept as files under Application.persistentDataPath.
public class CacheManager : MonoBehaviour
{
	public static CacheManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public Texture2D GetImage(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		if (!File.Exists(path))
			return null;
		// The 2x2 size is only a start: LoadImage resizes the texture to the decoded image.
		Texture2D txt = new Texture2D(2, 2);
		return txt.LoadImage(File.ReadAllBytes(path)) ? txt : null;
	}

	public void SaveImage(string name, byte[] bytes)
	{
		File.WriteAllBytes(Path.Combine(Application.persistentDataPath, name), bytes);
	}
}
