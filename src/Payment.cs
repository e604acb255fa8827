/*
 * Routes purchases: Pay stores the caller's callback and hands the mapped pay point to the plugin
 * for the current pay way, and PayResult lets a plugin reinterpret the outcome before giving it to
 * that callback once. Only one callback is held at a time, so a second Pay before a result
 * replaces the first.
 */
using UnityEngine;

/// <summary>
/// Hands a pay point to the plugin of the active pay way and its answer back to the caller.
/// </summary>
public static class Payment
{
	public delegate void PayResultDelegate(bool success, int code);

	private static PayResultDelegate payCallback;

	public static void Log(string tag, string msg)
	{
		Debug.Log(tag + ": " + msg);
	}

	public static int CurrentPayWay
	{
		get { return PlatformUtil.GetPayWay(); }
	}

	/// <summary>
	/// Each read builds a new plugin object, so PayResult's plugin is not the instance that handled
	/// Pay.
	/// </summary>
	public static AbstractPayPlugin PayPlugin
	{
		get {
			if (Application.isEditor) {
				return new Pay_Editor();
			}
			switch (CurrentPayWay) {
				case 1: return new PayAnd_MM();
				case 2: return new PayAnd_CU();
				case 3: return new PayAnd_CT();
				case 4: return new PayAnd_CM();
				case 5: return new PayAnd_BW();
				case 6: return new PayAnd_QIHOO();
				case 7: return new PayAnd_ZYF();
				case 8: return new PayIOS_Appstore();
				case 9: return new PayIOS_KY();
				default: return new PayAnd_FREE();
			}
		}
	}

	// the plugin's short name, e.g. "MM" for PayAnd_MM
	public static string PayWayFormat
	{
		get {
			string name = PayPlugin.GetType().Name;
			// For PayAnd_MM the last '_' is at index 6, giving "MM"; a name without '_' gives -1 +
			// 1 = 0, which is the whole name.
			return name.Substring(name.LastIndexOf('_') + 1);
		}
	}

	public static void Pay(int payPointNum, PayResultDelegate callback, int data)
	{
		payCallback = callback;
		PayPlugin.Pay(PaymentSettings.GetPayPointFromBuyID(payPointNum));
	}

	public static void PayResult(bool success, int code)
	{
		AbstractPayPlugin plugin = PayPlugin;
		if (success) {
			success = plugin.HandleSuccessCode(code.ToString());
		} else {
			code = plugin.HandleFailedCode(code.ToString());
		}
		PayResultDelegate callback = payCallback;
		// Cleared before the call, so a callback that starts a new Pay keeps its new callback.
		payCallback = null;
		if (callback != null) {
			callback(success, code);
		}
	}
}
