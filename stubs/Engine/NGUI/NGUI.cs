// Stand-in for NGUI (a Unity UI plug-in): UILabel, UIFont and UICamera as plain components that
// keep what the hall's code sets. Nothing is drawn; NGUI's click reaches a script as OnClick()
// (GameObject.SendMessage).
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Font trueTypeFont;
    public UIFont bitmapFont;
}

public class UIFont : Object
{
}

public class UICamera : MonoBehaviour
{
}
