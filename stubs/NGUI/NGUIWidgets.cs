// Stand-in for the NGUI plug-in: widgets (UIWidget, UISprite, UISlicedSprite, UITiledSprite, UILabel) and their data (UIAtlas, UIFont).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    int mDepth;
    Material mMat;
    UIPanel mPanel;
    bool mChanged = true;
    List<Vector3> mVerts = new List<Vector3>();
    List<Vector2> mUVs = new List<Vector2>();
    List<Color> mCols = new List<Color>();

    public Color color
    {
        get { return mColor; }
        set { if (mColor != value) { mColor = value; mChanged = true; } }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; color = c; }
    }

    public int depth
    {
        get { return mDepth; }
        set { if (mDepth != value) { mDepth = value; mChanged = true; } }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { if (mPivot != value) { mPivot = value; mChanged = true; } }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public virtual Material material
    {
        get { return mMat; }
        set { mMat = value; mChanged = true; }
    }

    public Texture mainTexture
    {
        get { Material mat = material; return (mat != null) ? mat.mainTexture : null; }
    }

    // The panel the widget is drawn by: the nearest UIPanel on this object or a parent.
    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                for (Transform t = transform; t != null && mPanel == null; t = t.parent)
                {
                    mPanel = t.GetComponent<UIPanel>();
                }
            }
            return mPanel;
        }
        set { mPanel = value; }
    }

    public bool isChanged
    {
        get { return mChanged; }
    }

    // Size of the widget's rectangle in its own transform's units (1 x 1 for sprites).
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    // Fraction of the rectangle that lies left of / below the transform's origin.
    public Vector2 pivotOffset
    {
        get
        {
            int p = (int)mPivot;
            return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
        }
    }

    public void MarkAsChanged()
    {
        mChanged = true;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
    }

    // The widget's quad in its own transform's space, corners ordered bottom-left, top-left, top-right, bottom-right.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 size = relativeSize;
            Vector2 po = pivotOffset;
            float x0 = -po.x * size.x;
            float y0 = -po.y * size.y;
            float x1 = x0 + size.x;
            float y1 = y0 + size.y;
            return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    // Rebuilds the quad (geometry is kept in widget space; the matrix is not applied).
    public bool UpdateGeometry(ref Matrix4x4 worldToPanel, bool parentMoved, bool generateNormals)
    {
        mVerts.Clear();
        mUVs.Clear();
        mCols.Clear();
        Rect uv = uvRect;
        Vector3[] c = localCorners;
        mVerts.AddRange(c);
        mUVs.Add(new Vector2(uv.x, uv.y));
        mUVs.Add(new Vector2(uv.x, uv.y + uv.height));
        mUVs.Add(new Vector2(uv.x + uv.width, uv.y + uv.height));
        mUVs.Add(new Vector2(uv.x + uv.width, uv.y));
        for (int i = 0; i < 4; i++)
        {
            mCols.Add(mColor);
        }
        bool changed = mChanged;
        mChanged = false;
        return changed;
    }

    public void WriteToBuffers(BetterList<Vector3> v, BetterList<Vector2> u, BetterList<Color> c, BetterList<Vector3> n, BetterList<Vector4> t)
    {
        for (int i = 0; i < mVerts.Count; i++)
        {
            v.Add(mVerts[i]);
            u.Add(mUVs[i]);
            c.Add(mCols[i]);
            if (n != null)
            {
                n.Add(new Vector3(0f, 0f, -1f));
            }
            if (t != null)
            {
                t.Add(new Vector4(1f, 0f, 0f, -1f));
            }
        }
    }

    protected virtual Rect uvRect
    {
        get { return new Rect(0f, 0f, 1f, 1f); }
    }
}

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name = string.Empty;
        public Rect outer = new Rect(0f, 0f, 1f, 1f);
        public Rect inner = new Rect(0f, 0f, 1f, 1f);
    }

    // Missing art: a blank atlas has a blank material, as a renderer has.
    public Material spriteMaterial = new Material((Shader)null);
    public List<Sprite> sprites = new List<Sprite>();

    public List<Sprite> spriteList
    {
        get { return sprites; }
        set { sprites = value; }
    }

    public Texture texture
    {
        get { return (spriteMaterial != null) ? spriteMaterial.mainTexture : null; }
    }

    public Sprite GetSprite(string name)
    {
        // An atlas without any sprite is missing art: it answers with a blank sprite.
        if (sprites.Count == 0)
        {
            return new Sprite { name = name ?? string.Empty };
        }
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (Sprite s in sprites)
        {
            if (s.name == name)
            {
                return s;
            }
        }
        return null;
    }
}

public class UISprite : UIWidget
{
    public UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { if (mSpriteName != value) { mSpriteName = value; MarkAsChanged(); } }
    }

    // The atlas entry named by spriteName; null without an atlas or when the atlas has no such entry (see GetSprite).
    public UIAtlas.Sprite sprite
    {
        get { return (mAtlas != null) ? mAtlas.GetSprite(mSpriteName) : null; }
    }

    public override Material material
    {
        get { return (mAtlas != null) ? mAtlas.spriteMaterial : base.material; }
        set { base.material = value; }
    }

    // The sprite's outer rectangle in texture coordinates (origin bottom-left); pixel rect when the atlas has no texture.
    public Rect outerUV
    {
        get
        {
            UIAtlas.Sprite sp = sprite;
            if (sp == null)
            {
                return new Rect(0f, 0f, 1f, 1f);
            }
            Texture tex = mAtlas.texture;
            if (tex == null || tex.width == 0 || tex.height == 0)
            {
                return sp.outer;
            }
            float w = tex.width;
            float h = tex.height;
            Rect o = sp.outer;
            return new Rect(o.x / w, 1f - (o.y + o.height) / h, o.width / w, o.height / h);
        }
    }

    protected override Rect uvRect
    {
        get { return outerUV; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UIAtlas.Sprite sp = sprite;
        if (sp != null)
        {
            transform.localScale = new Vector3(Mathf.Round(sp.outer.width), Mathf.Round(sp.outer.height), 1f);
        }
    }
}

// Sliced and tiled sprites keep the size set on their transform; pixel-perfect only rounds it.
public class UISlicedSprite : UISprite
{
    public override void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
    }
}

public class UITiledSprite : UISlicedSprite
{
}

// Metrics: one unit is the font size; full-width characters are one unit wide, others half a unit.
public class UIFont : MonoBehaviour
{
    public int size = 24;
    public Material material;

    public static float CharWidth(char c)
    {
        if (c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC))
        {
            return 0.5f;
        }
        return 1f;
    }

    public static float LineWidth(string line)
    {
        float w = 0f;
        foreach (char c in line)
        {
            w += CharWidth(c);
        }
        return w;
    }

    // Breaks text into lines no wider than maxWidth (in units), at the last space when the line has one,
    // and keeps at most maxLineCount lines (0 = no limit).
    public string WrapText(string text, float maxWidth, int maxLineCount)
    {
        return Wrap(text, maxWidth, maxLineCount);
    }

    public static string Wrap(string text, float maxWidth, int maxLineCount)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        List<string> lines = new List<string>();
        foreach (string para in text.Replace("\r", "").Split('\n'))
        {
            if (maxWidth <= 0f)
            {
                lines.Add(para);
                continue;
            }
            StringBuilder line = new StringBuilder();
            float width = 0f;
            foreach (char c in para)
            {
                float cw = CharWidth(c);
                if (width + cw > maxWidth && line.Length > 0)
                {
                    string s = line.ToString();
                    int space = s.LastIndexOf(' ');
                    if (c != ' ' && space > 0)
                    {
                        lines.Add(s.Substring(0, space));
                        line.Clear();
                        line.Append(s.Substring(space + 1));
                    }
                    else
                    {
                        lines.Add(s);
                        line.Clear();
                    }
                    if (c == ' ' && line.Length == 0)
                    {
                        width = 0f;
                        continue;
                    }
                    width = LineWidth(line.ToString());
                }
                line.Append(c);
                width += cw;
            }
            lines.Add(line.ToString());
        }
        if (maxLineCount > 0 && lines.Count > maxLineCount)
        {
            lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
        }
        return string.Join("\n", lines);
    }
}

public class UILabel : UIWidget
{
    UIFont mFont;
    string mText = string.Empty;
    int mLineWidth;
    int mMaxLineCount;

    public UIFont font
    {
        get { return mFont; }
        set { if (mFont != value) { mFont = value; MarkAsChanged(); } }
    }

    public string text
    {
        get { return mText; }
        set { string v = value ?? string.Empty; if (mText != v) { mText = v; MarkAsChanged(); } }
    }

    // Wrap width in pixels (0 = no wrapping).
    public int lineWidth
    {
        get { return mLineWidth; }
        set { if (mLineWidth != value) { mLineWidth = value; MarkAsChanged(); } }
    }

    // Lines kept after wrapping (0 = no limit).
    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set { if (mMaxLineCount != value) { mMaxLineCount = value; MarkAsChanged(); } }
    }

    public override Material material
    {
        get { return (mFont != null) ? mFont.material : base.material; }
        set { base.material = value; }
    }

    // The text as printed: wrapped to lineWidth (measured against the label's x scale) and cut to maxLineCount.
    public string processedText
    {
        get
        {
            float scale = transform.localScale.x;
            float width = (mLineWidth > 0 && scale != 0f) ? mLineWidth / scale : 0f;
            return UIFont.Wrap(mText, width, mMaxLineCount);
        }
    }

    // Printed size in font units: x = widest line, y = number of lines.
    public override Vector2 relativeSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            float w = 0f;
            foreach (string l in lines)
            {
                w = Mathf.Max(w, UIFont.LineWidth(l));
            }
            return new Vector2(w, lines.Length);
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mFont != null)
        {
            transform.localScale = new Vector3(mFont.size, mFont.size, 1f);
        }
    }
}
