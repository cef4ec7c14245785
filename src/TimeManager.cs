/*
 * Eases Time.timeScale toward a target in a coroutine that lerps each frame and snaps to the
 * target once within 0.01.
 */
using UnityEngine;
using System.Collections;

public class TimeManager : MonoBehaviour {

	public TimeManager()
	{
	}

    public void ManipulateTime(float newTime, float duration)
    {
        // Time.deltaTime is scaled by timeScale, so at zero the fade could never advance.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 0.1f;
        }

        StartCoroutine(FadeTo(newTime, duration));
    }

    IEnumerator FadeTo(float value, float time)
    {
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / time)
        {
            Time.timeScale = Mathf.Lerp(Time.timeScale, value, t);

            if (Mathf.Abs(value - Time.timeScale) < 0.01f)
            {
                Time.timeScale = value;
                break;
            }

            yield return null;
        }
    }
}
