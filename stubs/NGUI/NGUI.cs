// Stand-in for the NGUI user interface library: only the members the game's scripts call.
// Nothing is drawn; a click is a call of the listener's onClick delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	static public UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public float alpha = 1f;
}

public class UICenterOnChild : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class TweenAlpha : MonoBehaviour
{
}
