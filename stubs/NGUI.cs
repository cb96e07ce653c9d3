// Stand-in for the NGUI toolkit's widgets that the game uses (UILabel, UITexture, UI2DSprite,
// UIGrid). Nothing is drawn; the sizes are what a widget of that content would take.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int width = 100;
    public int height = 100;

    /// <summary>Left, bottom, right and top of the drawn area, centred on the widget.</summary>
    public virtual Vector4 drawingDimensions => new Vector4(-width / 2f, -height / 2f, width / 2f, height / 2f);
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 20;

    /// <summary>Pivoted on the right, so the drawn area grows to the left with the text.</summary>
    public override Vector4 drawingDimensions => new Vector4(-text.Length * fontSize / 2f, -fontSize / 2f, 0, fontSize / 2f);
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
    public Color color = new Color(1, 1, 1, 1);
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;

    /// <summary>Lays the children out in order, in one row.</summary>
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            child.localPosition = new Vector3(i++ * cellWidth, 0, 0);
    }
}
