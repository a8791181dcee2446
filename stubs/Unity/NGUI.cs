// Stand-in for the NGUI widget kit: widgets that hold their values, the click receivers, and NGUITools.AddChild.
using System.Collections.Generic;
using UnityEngine;

// A tap is SendMessage("OnClick") on the tapped object, which UIEventListener and UIButtonMessage answer.
public class UIRect : MonoBehaviour
{
	// The nearest UIRect above this one.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null)
					return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	// Without sprite and font sizes there is nothing to fit.
	public void MakePixelPerfect()
	{
	}
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent
	}

	public string text = "";
	public UIFont bitmapFont;
	public int fontSize = 16;
	public int spacingX;
	public Overflow overflowMethod;

	// Without a font there is no layout to redo.
	public void ProcessText()
	{
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple
	}

	public Type type;
}

public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UIAtlas : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.white;
}

public class UIButton : UIButtonColor
{
	public bool isEnabled = true;
	public string normalSprite = "";
}

// Sends functionName to target (or its own object) with the tapped object, while enabled.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled && !string.IsNullOrEmpty(functionName))
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, false);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null)
			onClick(gameObject);
	}
}

// Cells have no size here, so there is nothing to lay out.
public class UIGrid : MonoBehaviour
{
	public void Reposition()
	{
	}
}

public class UIScrollView : MonoBehaviour
{
	public bool firstPress;

	public void ResetPosition()
	{
	}
}

public class UIProgressBar : MonoBehaviour
{
	public float value = 1f;
}

public class UISlider : UIProgressBar
{
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
}

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
}

public static class NGUITools
{
	// A copy of the prefab, placed at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}
}

// A text field: the player's typing (Insert, as the keyboard types) goes into value.
public class UIInput : MonoBehaviour
{
	public string value = "";

	protected virtual void Insert(string text)
	{
		value += text;
	}
}
