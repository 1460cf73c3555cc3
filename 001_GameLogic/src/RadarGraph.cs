/*
 * Draws a radar chart as a mesh. Start creates a "Block" child with a MeshFilter, a MeshRenderer
 * and m_material. It then spawns five axis bars 72 degrees apart under "RadarBg" and calls Draw.
 * Draw takes the axis count from m_fNum, and RefreshGraph moves each axis marker along its local y
 * by that value. RefreshGraph collects the marker world positions after a centre vertex, and
 * ShowGraph turns them into a fan of triangles. To redraw, change m_fNum and call Draw again.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;

public class RadarGraph : MonoBehaviour {

	public GameObject m_transAxisBar;
	public Material m_material;
    public GameObject _blockParent;

	//----	
	private int m_nAxisNum;//轴的条数
	private float m_fAngleNum;//每条轴之间的角度
	private List<Vector3> m_lstPoints;//存储顶点的数据
	private GameObject m_chart;//图形存储GameObject
	private Mesh m_newMesh;

	private List<GameObject> m_lstAxis;
	private List<GraphAxis> m_lstGAxis;
	public List<float> m_fNum = new List<float>();//每一项的值，当前成员（图表） protectSoldier 每个豆子的大小
    private bool m_bMainScene;

    void Start () 
	{
        GameObject RadarBG01 = GameObject.Find("RadarBg");

        m_chart = new GameObject("Block");
        m_chart.transform.parent = _blockParent.transform;
        m_chart.transform.localPosition = Vector3.zero;
        m_chart.transform.localScale = Vector3.one;
        m_chart.transform.localEulerAngles = Vector3.zero;
        m_chart.layer = 16;

	    m_newMesh = new Mesh();
		m_chart.AddComponent<MeshFilter>();
		m_chart.AddComponent<MeshRenderer>();
		m_chart.GetComponent<MeshFilter>().mesh = m_newMesh;
		m_chart.renderer.material = m_material;

		m_lstAxis = new List<GameObject>();
		m_lstGAxis = new List<GraphAxis>();
		m_lstGAxis.Clear();
		//------
		float fAngle = 0;
		// 360 degrees divided by the five axes created below.
		m_fAngleNum = 72;

		for (int i = 0; i < 5; i ++)
		{
			m_lstAxis.Add(Instantiate(m_transAxisBar,transform.position,Quaternion.identity) as GameObject);
			m_lstGAxis.Add(m_lstAxis[i].gameObject.GetComponent<GraphAxis>());
			m_lstGAxis[i].transform.eulerAngles = new Vector3(0, 0, fAngle);
			fAngle += m_fAngleNum;
			m_lstAxis[i].transform.parent = RadarBG01.transform;
		}
        Draw();
	}

    /// <summary>
    /// 绘制每一项雷达的属性
    /// </summary>
    /// <param name="bMainScene">是否为游戏场景，这个函数是为了通用雷达图做的</param>
    public void Draw(bool bMainScene = true)
    {
        m_bMainScene = bMainScene;
        // Before Start has run, m_lstGAxis is null and nothing is drawn. m_fNum may hold at most
        // five values, one for each axis created in Start.
        if (m_fNum.Count == 0 || m_lstGAxis == null)
        {
            return;
        }
        m_nAxisNum = m_fNum.Count;
        RefreshGraph();
    }

	void RefreshGraph()
    {
		m_lstPoints = new List<Vector3>();
		// Vertex 0 is the centre that every triangle shares.
		m_lstPoints.Add(transform.position);
		for (int i = 0; i < m_nAxisNum; i ++)
		{
			Vector3 current = m_lstGAxis[i].marker.transform.localPosition;
		    // A value of 2.5 puts the marker at local y 1.0.
		    current.y = m_fNum[i] * 0.4f;
			m_lstGAxis[i].marker.transform.localPosition = current;
			m_lstPoints.Add(m_lstGAxis[i].marker.transform.position);
		}
		ShowGraph();
	}

	/// <summary>
	/// 显示图表
	/// </summary>
	void ShowGraph()
    {
		Vector3[] vertices = new Vector3[m_lstPoints.Count];
		int i;
		for (i = 0; i < m_lstPoints.Count; i ++)
			vertices[i] = m_lstPoints[i];
		m_newMesh.vertices = vertices;
		
		Vector2[] uvs = new Vector2[m_newMesh.vertices.Length];
		for (i = 0; i < uvs.Length; i ++)
			uvs[i] = new Vector2(m_newMesh.vertices[i].x, m_newMesh.vertices[i].z);
		m_newMesh.uv = uvs;
		
		// With five axes, the loop writes (0,2,1), (0,3,2), (0,4,3) and (0,5,4). The closing
		// triangle below is (0,1,5), which joins the last marker back to the first.
		int[] tri = new int[m_nAxisNum * 3];//绘制的m_nAxisNum个三角形的顶点数
		int index_a = 1;
		int index_b = 2;
		int a_save = index_a;
		for (i = 0; i < (m_nAxisNum - 1) * 3; i += 3)
		{
			tri[i] = 0;
			tri[i + 1] = index_b;
			tri[i + 2] = index_a;
			index_a ++;
			index_b ++;
		}

        // With a single value, the loop does not run and the only triangle is (0,1,1), which has
        // no area.
        tri[m_nAxisNum * 3 - 3] = 0;
        tri[m_nAxisNum * 3 - 1] = index_a;
        tri[m_nAxisNum * 3 - 2] = a_save;

		m_newMesh.triangles = tri;
		m_newMesh.RecalculateNormals();
	}
}
