/*
 * Opens outside web pages chosen by the build's company name. OpenPolicy takes a privacy-policy
 * URL from GBNHZinit and, when that value is too short to be a URL, looks one up from the company
 * name with spaces removed. OpenGameURL opens the publisher's developer page in an app store when
 * isMoreGames is set, and otherwise this app's own store listing. Both methods read
 * Application.companyName on every call, and the only state kept is the isMoreGames flag.
 */
using UnityEngine;

public class BtnUrl : MonoBehaviour 
{
		/// <summary>
		/// Public, so it can be set on each instance in the Inspector; true sends OpenGameURL to
		/// the publisher's page, false to this app's listing.
		/// </summary>
		public bool isMoreGames=false;

	public void OpenPolicy()
	{

		// The URL from GBNHZinit is used as is unless it is shorter than 10 characters.
		string url=GBNHZinit.GetUrlPolicy();
		
		// Any value under 10 characters counts as missing: a length of 0 falls into the lookup,
		// while an address of 10 or more characters skips it.
		if(url.Length<10)
		{


	
			// Spaces are stripped, so "LANRIDOR, Llc" matches "LANRIDOR,Llc". The match stays
			// case-sensitive, which is why both LannoVex and LANNOVEX are listed.
			string companyName=Application.companyName.Replace(" ",string.Empty);
		
				// Each case only assigns url, and opening happens once after the switch.
				switch (companyName)
			{
				case ("DorsaTix"):
					url="https://publisher01.example/privacy-policy";
				break;
					
				case ("TalneDex"):
					url="http://publisher02.example/privacy-policy";
					break;

				case ("LANRIDOR"):
					url="http://publisher03.example/privacy-policy";
					break;
					
				case ("LANRIDOR,Llc"):
					url="http://publisher03.example/privacy-policy";
					break;
				
				case ("DalbeVex"):
					url="http://publisher04.example/privacy-policy";
				break;
					
				case ("TalneLor"):
					url="http://publisher05.example/privacy-policy";
				break;
					
				case ("FensaZo"):
					url="http://publisher06.example/privacy-policy";
				break;
					
				case ("BribeRio"):
					url="https://publisher07.example/privacy-policy";
				break;
					
				case ("ZendeVex"):
					url="https://publisher08.example/privacy-policy";
				break;

				case ("NorroTec"):
					url="https://publisher09.example/privacy-policy";
					break;
					
				case ("FenviVo"):
					url="https://publisher10.example/privacy-policy";
					break;
					
				case ("ValdaTix"):
					url="https://publisher11.example/privacy-policy";
					break;
					
				case ("GalnoNor"):
					url="https://publisher12.example/privacy-policy";
					break;
					
				case ("TorsaVia"):
					url="https://publisher13.example/privacy-policy";
					break;
					
				case ("BranoTor"):
					url="https://publisher14.example/privacy-policy";
					break;
					
				case ("MelleTo"):
					url="https://publisher15.example/privacy-policy";
					break;
					
				case ("IxsaRo"):
					url="https://publisher16.example/privacy-policy";
					break;
					
				case ("ValreZa"):
					url="https://publisher17.example/privacy-policy";
					break;
					
				case ("CalroLor"):
					url="https://publisher18.example/privacy-policy";
					break;
					
				case ("TorroVik"):
					url="https://publisher19.example/privacy-policy";
					break;
					
				case ("CalmeVex"):
					url="https://publisher20.example/privacy-policy";
					break;
					
				case ("EvveNor"):
					url="https://publisher21.example/privacy-policy";
					break;
					
				case ("QuasaTo"):
					url="https://publisher22.example/privacy-policy";
					break;
					
				case ("MelveVan"):
					url="https://publisher23.example/privacy-policy";
					break;
					
				case ("LannoVex"):
					url="https://publisher24.example/privacy-policy";
					break;
					
				case ("LANNOVEX"):
					url="https://publisher24.example/privacy-policy";
					break;
					
				case ("BranoNex"):
					url="https://publisher25.example/privacy-policy";
					break;
					
				case ("DraleVan"):
					url="https://publisher26.example/privacy-policy";
					break;
			
			
			}

			
		}
		


		// Reached on every path, including a lookup with no matching case, in which case the short
		// value from GBNHZinit is what gets opened.
		Application.OpenURL(url);


	}


		public void OpenGameURL()
	{



				
			// When true, an if-else chain over the space-stripped company name picks the
			// publisher's page, and the first match wins. A name with no branch opens nothing.
			if(isMoreGames)
			{
				// Spaces are stripped as in OpenPolicy, but this chain is a separate list, so a
				// name that has a policy URL there may have no branch here.
				if(Application.companyName.Replace(" ",string.Empty)=="ValnoNix")
				{
			
					// This name goes to an Amazon app store search for the publisher's apps
					// instead of a Google Play developer page.
					Application.OpenURL("http://www.amazon.com/s/ref=bl_sr_mobile-apps?_encoding=UTF8&field-brandtextbin=Example%20Publisher&node=2350149011");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="FensaZo")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=FensaZo");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="TalneDex")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=TalneDex");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="DalbeVex")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Trigger%20Team");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="LANRIDOR")
				{
					
					// Both spellings of this name lead to the same developer page, as they do in
					// OpenPolicy.
					Application.OpenURL("https://play.google.com/store/apps/developer?id=LANRIDOR,+Llc");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="LANRIDOR,Llc")
				{
					
					Application.OpenURL("https://play.google.com/store/apps/developer?id=LANRIDOR,+Llc");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="DorsaTix")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=DorsaTix");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="TalneLor")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=TalneLor");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="ZendeVex")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=ZendeVex");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="BribeRio"  ||  Application.companyName.Replace(" ",string.Empty)=="ValdaBex" )
				{
			
					// Either of the two names tested in the condition above reaches this same
					// page.
					Application.OpenURL("https://play.google.com/store/apps/developer?id=BribeRio");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="NorroTec")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=NorroTec");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="ValdaTix")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Cartoon+World+Games");
				}
				else
					
				if(Application.companyName.Replace(" ",string.Empty)=="FenviVo")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Big%20Mad%20Games");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="GalnoNor")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Pixel%20Island");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="TorsaVia")
				{
			
					// Some names open a Google Play developer page by numeric id (dev?id=) rather
					// than by developer name (developer?id=).
					Application.OpenURL("https://play.google.com/store/apps/dev?id=1000000000000000013");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="BranoTor")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/dev?id=1000000000000000014");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="IxdaLix")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Fair+Casino+Games");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="IxsaRo")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Wild%20Animals%20Life");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="CalroLor")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Go%20Reality");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="MelleTo")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=Life%20Sim%20Games");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="TorroVik")
				{
			
					Application.OpenURL("https://play.google.com/store/apps/developer?id=TorroVik");
				}
				else
				if(Application.companyName.Replace(" ",string.Empty)=="LANNOVEX")
				{
			
					// Only the all-capitals spelling is tested here, so the mixed-case spelling of
					// this name reaches no branch.
					Application.OpenURL("https://play.google.com/store/apps/developer?id=LannoVex");
				}






			}
			else
			{


				// When false, this app's own listing is opened. Here the name is compared with its
				// spaces kept, unlike the chain above, so only an exact match picks Amazon.
				if(Application.companyName!="ValnoNix")
				{
				// The market: scheme hands the bundle identifier to the Android store app as the
				// listing id.
				Application.OpenURL("market://details?id="+Application.bundleIdentifier);
				}
				else
				{
				// Amazon app store link for the same bundle identifier.
				Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p="+Application.bundleIdentifier);
				}



			}




	}


	
}
