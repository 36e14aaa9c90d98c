/*
 * When showTopPanel is off, Awake destroys PanelTop and sets PanelMain's local position and size
 * delta to zero.
 */
using UnityEngine;


public class MainMenuView : MonoBehaviour
{
	public bool showTopPanel = false;


	void Awake()
	{
       if(!showTopPanel)
        {
            Destroy(GameObject.Find("PanelTop"));
            GameObject.Find("PanelMain").GetComponent<RectTransform>().localPosition = new Vector3(0,0,0);
            GameObject.Find("PanelMain").GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
        }

    }
}
