/*
 * Draws a solid disc or a ring, whole or in part, as a maskable UI graphic. OnPopulateMesh
 * rebuilds the mesh from the RectTransform width and pivot, thickness, segments and fillAmount.
 * The FillAmount and texture setters mark the graphic dirty so Unity calls it again. Every slice
 * maps the whole texture through the UV table that Start fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawCircle : MaskableGraphic
{
    [SerializeField] private Texture m_Texture = null;
    [Range(0f, 1f)]
    [SerializeField] private float fillAmount;
    public float Radiu = 0f;
    //此属性用于确定是否为实心圆即是否进行填充
    public bool fill = true;
    //此属性用于确定环形的宽度
    public int thickness = 5;
    //此属性用于对圆的弧度进行等级的划分
    [Range(0, 360)]
    public int segments = 360;

    //此变量用于保存4个顶点
    private UIVertex[] uiVertices = new UIVertex[4];
    //这四个顶点构成了一个矩形用两个三角形形成，下面一个数组构成纹理的映射
    private Vector2[] uvs = new Vector2[4];
    //此数组用于保存位置信息
    private Vector2[] pos = new Vector2[4];

    /// <summary>
    /// Setting through this property, unlike the serialized field, calls SetVerticesDirty so the
    /// arc is rebuilt at the new fill.
    /// </summary>
    public float FillAmount
    {
        get { return fillAmount; }
        set
        {
            fillAmount = value;
            SetVerticesDirty();
        }
    }

    public override Texture mainTexture
    {
        // With no texture assigned the built-in white texture is used, so only the vertex color
        // shows.
        get { return (m_Texture == null) ? s_WhiteTexture : m_Texture; }
    }

   public Texture texture
    {
        get { return m_Texture; }
        set
        {
            if (m_Texture == value)
                return;

            m_Texture = value;
            SetVerticesDirty();
            SetMaterialDirty();
        }
    }

    protected override void Start()
    {
        //这里需要对UV进行初始化
        uvs[0] = new Vector2(0, 1f);
        uvs[1] = new Vector2(1f, 1f);
        uvs[2] = new Vector2(1f, 0);
        uvs[3] = new Vector2(0, 0);
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // The radius is -pivot.x * width: with pivot 0.5 and width 200, outer is -100 and inner is
        // -95 at thickness 5. The negative radius puts the first point at (-100, 0), and the
        // centre sits at the local origin, the pivot.
        float outer = -this.rectTransform.pivot.x * this.rectTransform.rect.width;
        float inner = -this.rectTransform.pivot.x * this.rectTransform.rect.width+this.thickness;
        // With segments 0 this is infinity, but count is then at most 1 and the loop below never
        // runs.
        float delta = 360f / this.segments;
        // Counts the edge points. At 360 segments and fill 1 this is 361, which gives 360 slices;
        // at fill 0.5 it is (int)180.5 = 180, which gives 179 slices.
        int count = (int)((this.segments + 1) * this.fillAmount);
        vh.Clear();

        //为了首位相连，增加了一次对 第一个顶点的计算，组成了 外圆第1个点，内圆第1个点
        float outX = outer * Mathf.Cos(0);
        float outY = outer * Mathf.Sin(0);
        Vector2 out_v1 = new Vector2(outX, outY);

        Radiu = this.rectTransform.rect.width/2 ;

        float inX = inner * Mathf.Cos(0);
        float inY = inner * Mathf.Sin(0);
        Vector2 in_v1 = new Vector2(inX, inY);
        // Each pass builds one slice from the previous edge point to the point at angle
        // (i+1)*delta, then carries the new points forward as the next slice's start.
        for (int i = 0; i < count - 1; i++)
        {
            float rad = Mathf.Deg2Rad * ((i + 1) * delta);
            float cos = Mathf.Cos(rad);
            float sin = Mathf.Sin(rad);
            pos[0] = out_v1;//外圆第1个点
            pos[1] = new Vector2(outer * cos, outer * sin);//外圆第2个点
            // Solid: both inner corners fall on the centre, so each slice adds only three vertices
            // and one triangle.
            if (this.fill)
            {
                pos[2] = Vector2.zero; //Vector2 = （0，0）圆心
                pos[3] = Vector2.zero; //Vector2 = （0，0）圆心
            }
            else
            {
                pos[2] = new Vector2(inner * cos, inner * sin);//内圆第2个点
                pos[3] = in_v1;//内圆第1个点
            }            
            for (int u = 0; u < 4; u++)
            {
                uiVertices[u].color = color;
                uiVertices[u].position = pos[u];
                uiVertices[u].uv0 = uvs[u];
            }

            int currCount = vh.currentVertCount;
            vh.AddVert(uiVertices[0]);
            vh.AddVert(uiVertices[1]);
            vh.AddVert(uiVertices[2]);
            //ClockWise 顺时针 
            vh.AddTriangle(currCount + 0, currCount + 2, currCount + 1);
            // Ring: the fourth vertex closes the quad with a second triangle of the same winding.
            if (!this.fill)
            {
                vh.AddVert(uiVertices[3]);          
                vh.AddTriangle(currCount + 0, currCount + 3, currCount + 2);
            }            

            out_v1 = pos[1];
            in_v1 = pos[2];
        }
    }
}
