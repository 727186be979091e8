/*
 * In the editor, places every child after the first at the first child's position plus offset ×
 * index. With the default offset, child 2 lands 1.288 units above child 0.
 */
using UnityEngine;


public class SetDistanceBetweenChildrenX : MonoBehaviour
{
	public Vector3 offset = new Vector3(0f, 0.644f, 0f);
	
	void OnValidate()
	{
		Vector3 anchor = transform.GetChild(0).position;

		for (int i = 1; i < transform.childCount; i++)
		{
			transform.GetChild(i).transform.position = anchor + offset * i;
		}
	}
}
