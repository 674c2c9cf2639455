/*
 * Collects screenshot requests and answers them once the camera this sits on has finished
 * rendering. The screen is read into one texture, and every callback queued at that moment gets
 * that same texture.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreenshotCapturer : MonoBehaviour
{
    private Queue<Action<Texture2D>> m_requestsQueue = new Queue<Action<Texture2D>>();

    public void RequestScreenshot(Action<Texture2D> callback)
    {
        m_requestsQueue.Enqueue(callback);
    }

    protected void OnPostRender()
    {
        if (m_requestsQueue.Count > 0)
        { 
            Texture2D screenshot = CaptureScreenshot();

            // The queue is copied and cleared before any callback runs, so a callback that queues
            // another request is served on a later frame.
            List<Action<Texture2D>> handlers = new List<Action<Texture2D>>(m_requestsQueue);
            m_requestsQueue.Clear();

            foreach (Action<Texture2D> handler in handlers)
            {
                handler.Invoke(screenshot);
            }
        }
    }

    private Texture2D CaptureScreenshot()
    {
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        screenshot.Apply(false);
        return screenshot;
    }
}
