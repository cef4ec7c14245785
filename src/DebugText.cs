/*
 * Shows a debug line that empties three seconds after the last SendDebugText. Help lines queue up
 * and show one at a time, three seconds each, in the order sent. HVRestart empties both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DebugText : MonoBehaviour
{
	public GameObject DebugTextGo;
	public GameObject HelpTextGo;

	private const float ShowSeconds = 3f;
	private Text debugText;
	private Text helpText;
	private float debugTimeLeft;
	private float helpTimeLeft;
	private Queue<string> helpTexts = new Queue<string>();

	private void Awake()
	{
		// DebugTextGo and HelpTextGo must be set and hold a Text before this object wakes.
		debugText = DebugTextGo.GetComponent<Text>();
		helpText = HelpTextGo.GetComponent<Text>();
	}

	private void Update()
	{
		debugTimeLeft -= Time.deltaTime;
		if (debugTimeLeft <= 0f)
		{
			debugText.text = string.Empty;
		}
		helpTimeLeft -= Time.deltaTime;
		if (helpTimeLeft <= 0f)
		{
			// A help line sent while the panel is idle appears on the next Update.
			if (helpTexts.Count > 0)
			{
				helpText.text = helpTexts.Dequeue();
				helpTimeLeft = ShowSeconds;
			}
			else
			{
				helpText.text = string.Empty;
			}
		}
	}

	public void SendDebugText(string text)
	{
		debugText.text = text;
		debugTimeLeft = ShowSeconds;
	}

	public void SendHelpText(string text)
	{
		helpTexts.Enqueue(text);
	}

	public void HVRestart()
	{
		debugText.text = string.Empty;
		helpText.text = string.Empty;
		helpTexts.Clear();
		debugTimeLeft = 0f;
		helpTimeLeft = 0f;
	}
}
