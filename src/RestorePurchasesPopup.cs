/*
 * Shows either the success text or the failure text of a purchase restore. Exactly one of them is
 * visible after either call.
 */
using UnityEngine;

public class RestorePurchasesPopup : ManagedWindow
{
	public GameObject textSuccessful;
	public GameObject textFailed;

	public void SetTextSuccessful()
	{
		textFailed.SetActive(false);
		textSuccessful.SetActive(true);
	}
	
	public void SetTextFailed()
	{
		textFailed.SetActive(true);
		textSuccessful.SetActive(false);
	}
}
