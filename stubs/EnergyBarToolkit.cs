// Stand-in for Energy Bar Toolkit (UI bars, not its code): a bar holds its value from 0 to 100; nothing is drawn.
using System;
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	private int current = 100;

	public int valueCurrent
	{
		get { return current; }
		set { current = Math.Clamp(value, 0, 100); }
	}

	public float ValueF
	{
		get { return current / 100f; }
		set { valueCurrent = (int)Math.Round(value * 100f); }
	}
}

namespace EnergyBarToolkit
{
	public class EnergyBarUGUIBase : MonoBehaviour
	{
	}

	// Spawns the object's bar when the object wakes; the bar follows it as a child.
	public class EnergyBarSpawnerUGUI : MonoBehaviour
	{
		public EnergyBarUGUIBase instance;

		private void Awake()
		{
			GameObject bar = new GameObject(gameObject.name + "Bar");
			bar.transform.parent = transform;
			instance = bar.AddComponent<EnergyBarUGUIBase>();
			bar.AddComponent<EnergyBar>();
		}
	}
}
