// Stand-in for the Everyplay video recording SDK: supported, recording switches fire its events, sharing and metadata logged.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	public delegate void RecordingStartedDelegate();
	public delegate void RecordingStoppedDelegate();
	public delegate void UploadDidCompleteDelegate(int videoId);
	public delegate void ReadyForRecordingDelegate(bool enabled);
	public static event RecordingStartedDelegate RecordingStarted;
	public static event RecordingStoppedDelegate RecordingStopped;
	public static event UploadDidCompleteDelegate UploadDidComplete;
	public static event ReadyForRecordingDelegate ReadyForRecording;

	static bool recording;
	public static List<string> calls = new List<string>();

	// Stand-in only: forget listeners, recording and calls.
	public static void Reset()
	{
		RecordingStarted = null;
		RecordingStopped = null;
		UploadDidComplete = null;
		ReadyForRecording = null;
		recording = false;
		calls.Clear();
	}

	/// <summary>
	/// This always returns true here, while the Everyplay SDK reports false on devices where it
	/// cannot record.
	/// </summary>
	public static bool IsSupported() { return true; }
	public static bool IsRecordingSupported() { return true; }
	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		Log("StartRecording");
		recording = true;
		if (RecordingStarted != null) RecordingStarted();
	}

	public static void StopRecording()
	{
		Log("StopRecording");
		if (!recording) return;
		recording = false;
		if (RecordingStopped != null) RecordingStopped();
	}

	public static void SetMetadata(string key, object value) { Log("SetMetadata " + key + " " + value); }
	/// <summary>
	/// This only logs the call, while the SDK opens its sharing view.
	/// </summary>
	public static void ShowSharingModal() { Log("ShowSharingModal"); }
	public static void Show() { Log("Show"); }

	static void Log(string call)
	{
		calls.Add(call);
		Debug.Log("Everyplay." + call);
	}
}

public class EveryplayThumbnailPool : MonoBehaviour { }
