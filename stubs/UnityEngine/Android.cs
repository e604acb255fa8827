// Stand-in for the Unity engine's Java bridge (AndroidJavaClass / AndroidJavaObject) and for the phone
// behind it: the game's activity answers from values the host set, records every call and answers
// payments on the next frame through "onPayResult" on the object named ObjPay.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		internal static Dictionary<string, string> configParams = new Dictionary<string, string>();
		internal static List<int> payments = new List<int>();	// frame in which each payment was asked
		internal static bool paying;

		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

		public T Call<T>(string methodName, params object[] args)
		{
			args = args ?? new object[0];
			EngineHost.Calls.Add(new DeviceCall(methodName, args));
			if (methodName == "Pay_Oder" || methodName == "PayBW") payments.Add(Time.frameCount);
			object v = null;
			if (methodName == "UMeng_GetConfigParams")
			{
				string answer;
				if (args.Length > 0 && args[0] != null && configParams.TryGetValue(args[0].ToString(), out answer)) v = answer;
			}
			else values.TryGetValue(methodName, out v);
			return As<T>(v);
		}

		// The activity for UnityPlayer.currentActivity, else the value the host set under that name.
		public T GetStatic<T>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(T).IsAssignableFrom(typeof(AndroidJavaObject)))
				return (T)(object)new AndroidJavaObject("android.app.Activity");
			object v;
			values.TryGetValue(fieldName, out v);
			return As<T>(v);
		}

		static T As<T>(object v)
		{
			if (v is T) return (T)v;
			if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
				return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
			return default(T);
		}

		public void Dispose() { }

		// Payments asked in an earlier frame get their answer now.
		internal static void Deliver()
		{
			int due = payments.FindAll(f => f < Time.frameCount).Count;
			payments.RemoveAll(f => f < Time.frameCount);
			for (int i = 0; i < due; i++)
			{
				GameObject objPay = GameObject.Find("ObjPay");
				if (objPay != null) objPay.SendMessage("onPayResult", paying ? "success" : "fail", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// One call the game made to the phone.
	public class DeviceCall
	{
		public string method;
		public object[] args;
		public DeviceCall(string method, object[] args) { this.method = method; this.args = args; }
		public override string ToString() { return method + "(" + string.Join(", ", args) + ")"; }
	}
}
