using UnityEngine;

/// <summary>
/// Shows a short Android toast with the given text, on the activity's UI thread.
/// </summary>
public class ShowToast : MonoBehaviour
{
	public void showToastOnUiThread(string toastString)
	{
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

		currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
		{
			AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
			AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", currentActivity, toastString, toastClass.GetStatic<int>("LENGTH_SHORT"));
			toastObject.Call("show");
		}));
	}
}
