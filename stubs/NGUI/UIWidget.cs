// Part of the replacement for the NGUI library, written from the game's calls: widgets, panel and atlas.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public virtual void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;

    // The sprite's size in its atlas becomes the scale (1 x 1 when the atlas does not hold it).
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = atlas == null ? null : atlas.spriteList.Find(s => s.name == spriteName);
        transform.localScale = sp == null ? new Vector3(1, 1, 1) : new Vector3(sp.width, sp.height, 1);
    }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public int lineWidth;

    // In line heights: a character is half a line-height wide; lines wrap at lineWidth of those units (0: no wrap).
    public Vector2 relativeSize
    {
        get
        {
            int perLine = lineWidth > 0 ? System.Math.Max(1, lineWidth * 2) : int.MaxValue;
            int widest = 0, lines = 0;
            foreach (string line in (text ?? string.Empty).Split('\n'))
            {
                widest = System.Math.Max(widest, System.Math.Min(line.Length, perLine));
                lines += System.Math.Max(1, (line.Length + perLine - 1) / perLine);
            }
            return new Vector2(widest * 0.5f, lines);
        }
    }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
}

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name;
        public float width = 1;
        public float height = 1;
    }

    public List<Sprite> spriteList = new List<Sprite>();
}
