/*
 * On Start, finds the object named OneAudience and passes appKey to its OneAudienceUnity
 * component.
 */
using UnityEngine;

public class OneAudienceStart : MonoBehaviour {

	public string appKey="Your-App-KEY"; 

	void Start () {
		OneAudienceUnity oneAudience=GameObject.Find("OneAudience").GetComponent<OneAudienceUnity>();
		oneAudience.init(appKey);
		
	}


}
