// Stands in for NGUI: widgets, labels, sprites, the table and the stretch. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100, height = 100, depth;
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow }

    public string text = "";
    public Color32 color;
    public Effect effectStyle;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UIStretch : MonoBehaviour
{
    public Camera uiCamera;
}

public class UITable : MonoBehaviour
{
    public int columns;

    /// <summary>Lays the children out in rows of columns cells, each cell its widget's size.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            child.localPosition = new Vector3(i % columns * widget.width, -(i / columns) * widget.height, 0);
            i++;
        }
    }
}
