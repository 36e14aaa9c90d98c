/*
 * Drives a five-star rating prompt. RateAsButton lights the first n stars, then either opens an
 * email draft to a support address or opens the app's store page. GetEmail picks that address from
 * the lowercased, trimmed company name and returns an empty string for unlisted names. OnDisable
 * turns all five stars off, so the prompt reappears unrated.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;

public class RateAs : MonoBehaviour 
{
	/// <summary>
	/// Awake replaces this initial value with the result of GetEmail.
	/// </summary>
	string email="support@publisher03.example";

	public GameObject[] starsOn;
	public GameObject[] starsOff;

	void OnDisable()
	{
		// Touches indexes 0 to 4, so starsOn and starsOff each need at least five entries.
		for(int n=0;n<5;n++)
		{
				starsOn[n].SetActive(false);
				starsOff[n].SetActive(true);
		}

	}

	void Awake()
	{

		email=GetEmail();

	}

	string GetEmail()
	{
		string result=Application.companyName;
		// The name is lowercased and trimmed. Inner spaces are kept, hence the "lanridor, llc"
		// case.
		result=result.ToLower().Trim();
		switch (result)
		{
			case ("dorsatix"):
				result="support@publisher01.example";
			break;

			case ("talnedex"):
				result="support@publisher02.example";
			break;

			case ("talnelor"):
				result="support@publisher05.example";
			break;

			case ("dalbevex"):
				result="support@publisher04.example";
			break;

			case ("fensazo"):
				result="support@publisher06.example";
			break;

			case ("zendevex"):
				result="support@publisher08.example";
			break;

			case ("briberio"):
				result="support@publisher07.example";
			break;

			case ("lanridor"):
				result="support@publisher03.example";
			break;
				
			case ("lanridor, llc"):
				result="support@publisher03.example";
			break;
			
			case ("norrotec"):
				result="support@publisher09.example";
			break;

			case ("fenvivo"):
				result="support@publisher10.example";
			break;

			case ("valdatix"):
				result="support@publisher11.example";
			break;

			case ("galnonor"):
				result="support@publisher12.example";
			break;

			case ("torsavia"):
				result="support@publisher13.example";
			break;

			case ("branotor"):
				result="support@publisher14.example";
			break;

			case ("ixsaro"):
				result="support@publisher16.example";
			break;

			case ("melleto"):
				result="support@publisher15.example";
			break;

			case ("calrolor"):
				result="support@publisher18.example";
			break;

			case ("lannovex"):
				result="support@publisher24.example";
			break;

			default:
				result=string.Empty;
			break;
		}
		return result;
	}

	/// <summary>
	/// n is the chosen score. For example, n=3 turns stars 0-2 on and stars 3-4 off.
	/// </summary>
	public void RateAsButton(int n)
	{

		for(int i=0;i<n;i++)
		{
		starsOn[i].SetActive(true);
		starsOff[i].SetActive(false);
		}
		for(int i=n;i<5;i++)
		{
			starsOn[i].SetActive(false);
			starsOff[i].SetActive(true);
		}

		// ValnoNix builds always go to Amazon, whatever the score.
		if(Application.companyName!="ValnoNix")
		{


			// Scores below 4 open a mail draft whose subject is the product name and whose body
			// states the score. Scores of 4 or more go to the store page.
			if(n<4)
			{
				Debug.Log("!! "+GetEmail());
				
				Application.OpenURL("mailto:"+GetEmail()+"?subject="+Application.productName+"&body=I rate this game at "+n.ToString());
				
			}
			else
			{

				// Opens this app's store listing by its bundle identifier.
				Application.OpenURL("market://details?id="+Application.bundleIdentifier);
			}
		}
		else
		{
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p="+Application.bundleIdentifier);
	
		}

	}

}
