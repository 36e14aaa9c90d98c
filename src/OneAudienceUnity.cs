/*
 * Calls a static Java init method with the app key on Android. Any exception is caught and printed
 * rather than thrown.
 */
using UnityEngine;
using System;

public class OneAudienceUnity : MonoBehaviour {

	public void init(string appkey) {

		try {
			AndroidJavaClass ojc = new AndroidJavaClass("com.oneaudience.unity.OneAudienceUnityManager");
			ojc.CallStatic("init", appkey);
		}
		catch (Exception e) {
			Console.WriteLine(e);
		}
	}

}
