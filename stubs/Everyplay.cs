// Stand-in for Everyplay (gameplay recording, not its code): keeps whether it records or is paused and logs each
// step; nothing is captured.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	private static bool recording;

	private static bool paused;

	private static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static bool IsRecordingSupported()
	{
		// Always true here, while the real SDK answers per device. The three Set methods below
		// ignore their argument.
		return true;
	}

	public static void Initialize()
	{
		Debug.Log("Everyplay: initialized");
	}

	public static void SetDisableSingleCoreDevices(bool value)
	{
	}

	public static void SetLowMemoryDevice(bool value)
	{
	}

	public static void SetMaxRecordingMinutesLength(int minutes)
	{
	}

	public static void StartRecording()
	{
		recording = true;
		paused = false;
		metadata.Clear();
		Debug.Log("Everyplay: recording started");
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static void PauseRecording()
	{
		recording = false;
		paused = true;
		Debug.Log("Everyplay: recording paused");
	}

	public static bool IsPaused()
	{
		return paused;
	}

	public static void ResumeRecording()
	{
		recording = true;
		paused = false;
		Debug.Log("Everyplay: recording resumed");
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
	}

	public static void StopRecording()
	{
		recording = false;
		paused = false;
		Debug.Log("Everyplay: recording stopped, " + string.Join(", ", metadata));
	}

	public static void ShowSharingModal()
	{
		Debug.Log("Everyplay: sharing modal");
	}
}
