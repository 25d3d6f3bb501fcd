/*
 * Shows a frame rate measured with a coroutine. Each loop counts the frames rendered during one
 * frequency-length wait and divides them by the real time that passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FpsText : MonoBehaviour
{
    public Text Text;
	public float frequency = 0.5f;
	public int FramesPerSec { get; protected set; }

    void Start()
    {
        if (Text == null)
        {
            Text = GetComponent<Text>();
        }
        StartCoroutine(FPS());
    }

    /// <summary>
    /// Never ends, so it runs until the object is disabled or destroyed.
    /// </summary>
    IEnumerator FPS()
    {
        for (;;)
        {
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			// Real time is used so the measured span does not depend on timeScale.
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			int frameCount = Time.frameCount - lastFrameCount;

			// Display it
			FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);
            // For example, 30 frames over 0.5 seconds rounds to 60 fps.
            Text.text =  FramesPerSec.ToString() + " fps";
		}
	}
}
