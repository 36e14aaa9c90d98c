using System;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Loads the ad data (a JSON object) from url and keeps its privacy policy address. Listeners hear
/// whether it loaded; one added after the load hears it at once.
/// </summary>
public class GBNHZinit : MonoBehaviour 
{
	public string url;

	static string urlPolicy=string.Empty;
	static bool isLoaded;
	static bool isDone;
	static Action<bool> onLoad;

	void Start()
	{
		urlPolicy=string.Empty;
		try
		{
			using(HttpClient client=new HttpClient { Timeout=TimeSpan.FromSeconds(3) })
			{
				JObject data=JObject.Parse(client.GetStringAsync(url).Result);
				urlPolicy=(string)data["policy"] ?? string.Empty;
			}
			isLoaded=true;
		}
		catch(Exception)
		{
			isLoaded=false;
		}
		isDone=true;

		if(onLoad!=null)
		{
			onLoad(isLoaded);
		}
	}

	public static void AddOnLoadListener(Action<bool> listener)
	{
		onLoad+=listener;
		if(isDone)
		{
			listener(isLoaded);
		}
	}

	public static void RemoveOnLoadListener(Action<bool> listener)
	{
		onLoad-=listener;
	}

	/// <summary>
	/// The loaded address, or string.Empty before the load or without one.
	/// </summary>
	public static string GetUrlPolicy()
	{
		return urlPolicy;
	}
}
