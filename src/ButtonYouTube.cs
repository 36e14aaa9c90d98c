/*
 * Opens one fixed YouTube channel URL each time OpenUrlYouTube is called.
 */
using UnityEngine;

public class ButtonYouTube: MonoBehaviour 
{

	public void OpenUrlYouTube()
	{
			Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
	}


}
