/*
 * Each GUI pass shows the dot product of the fixed vector (0,1,0) with the normalized pointer
 * position in world space, and the angle between the two in degrees.
 */
using UnityEngine;

public class Testttt : MonoBehaviour
{
	Vector3 a, b;
	
	void Start()
	{
		a = new Vector3(0, 1, 0);
		b = new Vector3(1, 1, 0);
	}

	void Update()
	{
		//鼠标方向
		 b = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f));
		//归一化处理
		b = b.normalized;
	}

	void OnGUI()
	{
		//向量点积
		float cosAngelAB = Vector3.Dot(a, b);
		//夹角(弧度)
		float r = Mathf.Acos(Vector3.Dot(a.normalized, b.normalized));
		//弧度转角度
		float angleAB = r * Mathf.Rad2Deg;

		GUIStyle style = new GUIStyle();
		style.fontSize = 40;

		GUILayout.Label("向量a，b的点积为：" + cosAngelAB, style);
		GUILayout.Label("向量a，b的夹角为：" + angleAB, style);
	}
}
