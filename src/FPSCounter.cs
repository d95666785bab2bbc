/*
 * Shows the frame rate on the required Text component. A coroutine started in Start measures
 * frames over each frequency-second window and writes the result.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class FPSCounter : MonoBehaviour
{

    public int FramesPerSec { get; protected set; }
    public float frequency = 0.5f;

    public FPSCounter() { }

    void Start()
    {

        StartCoroutine(FPS());

    }

    IEnumerator FPS()
    {

        // Infinite loop executed every "frequency" seconds.
        while (true)
        {

            // Update count.
            int prevFrameCount = Time.frameCount;
            float prevTime = Time.realtimeSinceStartup;

            // Wait for specified time interval.
            yield return new WaitForSeconds(frequency);

            // Update current framerate
            float timeSpan = Time.realtimeSinceStartup - prevTime;
            int frameCount = Time.frameCount - prevFrameCount;

            // Frames are divided by the real elapsed seconds and rounded; for example, 31 frames
            // over 0.5 s gives 62.
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);

            // Update UI text
            GetComponent<Text>().text = FramesPerSec.ToString() + " fps";

            

        }

    }

}
