// Stand-in for NGUI (Tasharen's UI kit for Unity): the widgets, panel and button components the
// game sets. Nothing is drawn; the values are kept for the host to read.
using UnityEngine;

/// <summary>
/// A drawn element; alpha is the alpha of its colour.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
}

/// <summary>
/// A panel's alpha applies to every widget under it.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
}

/// <summary>
/// isEnabled is whether the button takes presses (NGUI turns its collider off); the stand-in only
/// keeps the flag.
/// </summary>
public class UIButton : UIButtonColor
{
	public bool isEnabled = true;
	public string normalSprite = string.Empty;
}

public class UIButtonOffset : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
}
