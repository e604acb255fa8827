/*
 * Drives a three-dialog purchase panel. Pay stores a product id, shows the waiting dialog and
 * places a billing order. ShowResult and ShowSuccess then switch to the matching dialog, and
 * OnRetry places the same order again. OnCancel destroys the panel after a Pay but only hides it
 * after a Restore.
 */
using UnityEngine;

public class EventListen2IAP : MonoBehaviour {
	public GameObject dlgWaiting;
	public GameObject dlgResult;
	public GameObject dlgSuccess;
	
	public UILabel waitingMsg;
	public UILabel resultMsg;
	public UILabel successMsg;
	
	private string productId;
	/// <summary>
	/// Pay sets this to true after placing its order and Restore sets it to false. OnCancel reads
	/// it to choose between Destroy and SetActive(false).
	/// </summary>
	private bool shouldDestory;
	
	public void Pay(string productId)
	{
		this.productId = productId;
		
		dlgResult.SetActive(false);
		dlgWaiting.SetActive(true);
		dlgSuccess.SetActive(false);
		
		callBilling();
		
		shouldDestory = true;
	}
	
	public void Restore()
	{
		dlgResult.SetActive (false);
		dlgWaiting.SetActive (true);
		dlgSuccess.SetActive (false);
		
		waitingMsg.text = "恢复我的购买，处理中...";
		
		shouldDestory = false;
	}
	
	public void ShowResult(string msg)
	{
		dlgWaiting.SetActive (false);
		dlgSuccess.SetActive(false);
		dlgResult.SetActive (true);
		
		resultMsg.text = msg;
	}
	
	public void ShowSuccess(string msg)
	{
		dlgResult.SetActive (false);
		dlgWaiting.SetActive (false);
		dlgSuccess.SetActive (true);
		
		successMsg.text = msg;
	}
	
	private void callBilling()
	{
		PlatformUtil.Instance.Pay_Oder(productId, "", "", "");
	}
	
	public void OnRetry()
	{
		// Reuses the id that the last Pay stored. Retrying after only a Restore passes whatever id
		// the field already holds.
		Pay (productId);
	}
	
	public void OnCancel()
	{
		if (shouldDestory)
		{
			Destroy(gameObject);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
