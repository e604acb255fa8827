/*
 * Receives payment results as strings, parses an optional pay point number and reports success or
 * failure to Payment.
 */
using UnityEngine;

public class PayScript : MonoBehaviour {

	private static GameObject uiRoot;

	void Awake(){
		uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
	}

	private static string TAG = "PayResult";

	public void onPayResult(string result){
		Payment.Log(TAG, "onPayResult entry:" + result);
		// A result starting with "success" counts as success and anything else as failure. The
		// integer after the first '#' becomes the pay point, e.g. "success#3" gives 3; no '#'
		// leaves 0.
		int payPoint = 0;
		if(result.StartsWith("success")){
			if(result.Contains("#")){
				string str = result.Substring(result.IndexOf('#') + 1);
				payPoint = int.Parse(str);
			}
			Payment.Log(TAG, "onPayResult true:" + payPoint);
			Payment.PayResult(true, payPoint);
		}else{
			if(result.Contains("#")){
				string str = result.Substring(result.IndexOf('#') + 1);
				payPoint = int.Parse(str);
			}
			Payment.Log(TAG, "onPayResult false:" + payPoint);
			Payment.PayResult(false, payPoint);
		}
	}
}
