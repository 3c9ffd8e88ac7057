using UnityEngine;
using System.Collections.Generic;

public class ApplicationManager : MonoBehaviour
{
	public static ApplicationManager Instance;
	public bool isOuya;
	public bool isMobile;
	public bool isTestingRemote;
	public List<BaseStore> stores = new List<BaseStore>();

	void Awake()
	{
		Instance = this;
		// The engine reports the OUYA as a mobile platform; its controllers are not touch controls.
		isMobile = Application.isMobilePlatform && !isOuya;
	}
}
