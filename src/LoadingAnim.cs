/*
 * Cycles a Text component through the texts array, one entry every delta seconds of unscaled time,
 * so it keeps changing while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class LoadingAnim : MonoBehaviour {

	public float delta=0.5f;
	public string[] texts;

	private float nextTime;
	private int i;

	private Text txt;

	void Awake()
	{
		txt=GetComponent<Text>();
		txt.text=texts[i];
		
		nextTime=Time.unscaledTime+delta;
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if(nextTime<Time.unscaledTime)
		{
		
			i=(i+1)%texts.Length;
			txt.text=texts[i];
			nextTime=Time.unscaledTime+delta;
		}
		
	}
}
