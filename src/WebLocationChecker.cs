/*
 * Sends a web build's page to redirectURL unless the page host contains one of the
 * domainMustContain strings. Awake joins one indexOf test per entry with && and runs the result in
 * the page through ExternalEval.
 */
using UnityEngine;


public class WebLocationChecker : MonoBehaviour
{
	public string[] domainMustContain;
	public string redirectURL;
	
	void Awake()
	{
		// With no entries, no script runs and no redirect happens.
		if (domainMustContain.Length > 0)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			
			for (int i = 0; i < domainMustContain.Length; i++)
			{
				string domain = domainMustContain[i];
				
				if (i > 0)
					builder.Append(" && ");
				
				builder.Append("(document.location.host.indexOf('" + domain + "') == -1)");
			}
			
			string ifStatement = builder.ToString();
			Application.ExternalEval("if(" + ifStatement + ") { document.location='" + redirectURL + "'; }");
		}	
	}
}
