/*
 * Each Update, hands its object to GameObjectUtil.Destroy once it is below the bottom edge of the
 * main camera's view.
 */
using UnityEngine;

public class DestroyOffscreen : MonoBehaviour
{
	public int myPower;

	private Camera mainCamera;

	private void Start()
	{
		mainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
	}

	private void Update()
	{
		if (transform.position.y < mainCamera.ViewportToWorldPoint(new Vector3(0f, 0f, 10f)).y)
		{
			OnOutOfBounds();
		}
	}

	public void OnOutOfBounds()
	{
		GameObjectUtil.Destroy(gameObject);
	}
}
