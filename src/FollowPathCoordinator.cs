/*
 * Drives every FollowPath in the children from one coroutine, so all followers step with the same
 * delta and in the same order.
 */
using System.Collections;
using UnityEngine;

public class FollowPathCoordinator : MonoBehaviour
{
	FollowPath[] followers;
	
	void Start()
	{
		followers = GetComponentsInChildren<FollowPath>();
		StartCoroutine(Coordinate());
	}
	
	void UpdateAllFollowersPositions(float delta)
	{
		for (int i = 0; i < followers.Length; i++)
		{
			followers[i].UpdatePosition(delta);
		}
	}
	
	IEnumerator Coordinate()
	{
		// Before the first frame, 200 fixed steps of 1/15 s move the followers about 13.3 seconds
		// along their paths.
		for (int i = 0; i < 200; i++) UpdateAllFollowersPositions(1f / 15f);
		
		while (true)
		{
			UpdateAllFollowersPositions(Time.deltaTime);
			yield return null;
		}
	}
}
