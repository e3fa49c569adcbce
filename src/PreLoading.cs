/*
 * Registers as an IxviRo listener and calls OnLoaded after five seconds. When onAdLoadClosed is
 * called it loads the Menu Main scene; the other callbacks do nothing.
 */
using UnityEngine;
using System.Collections;
using AlbeTix.IxviRo;

public class PreLoading : MonoBehaviour , AlbeTix.IxviRo.IBXListener {

	public PreLoading()
	{}

	void Start () 
	{
		IxviRo.GetInstance().AddListener(this);

		StartCoroutine(WaitOnLoaded());
	}

	IEnumerator WaitOnLoaded()
	{
		yield return new WaitForSeconds(5);
		IxviRo.GetInstance().OnLoaded();
	}
	
	void OnDestroy()
	{
		IxviRo.GetInstance().RemoveListener(this);
	}

	public void onAdLoadClosed()
	{
		Application.LoadLevel("Menu Main");
	}

	
	public void onAdWinClosed()
	{
	}
	public void onAdLoseClosed()
	{
	}
	public void onAdExitClosed()
	{
	}
	public void onAdRewardedClosed()
	{
	}
}
