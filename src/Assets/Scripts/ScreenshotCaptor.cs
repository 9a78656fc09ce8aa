/*
 * A coroutine that deletes any old file, requests a screenshot, and then checks once per frame for
 * up to two seconds until the file appears. After that it calls back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

public static class ScreenshotCaptor
{
	public static IEnumerator Capture (string imageName = "image.png", Action callback = null)
	{
		string imagePath = imageName;
		imagePath = Path.Combine (Application.persistentDataPath, imageName);
		File.Delete (imagePath);

		Application.CaptureScreenshot (imageName);

		float latency = 0f;
		float latencyLimit = 2f;
		while (latency < latencyLimit) {
			if (File.Exists (imagePath)) {
				break;
			}
			latency += Time.deltaTime;
			yield return null;
		}

		// The callback still runs after a timeout, so callers cannot assume the file exists.
		if (latency >= latencyLimit) {
			Debug.LogWarning ("待機時間が上限に達しました！正常にスクリーンショットが保存できていません！");
		}

		if (callback != null) {
			callback ();
		}
	}
}
