using UnityEngine;

/// <summary>
/// Moves along the children of pathRoot in order and wraps from the last child back to the first.
/// </summary>
public class FollowPath : MonoBehaviour
{
	public Transform pathRoot;
	public int currentIndex = 1;
	public float speed = 2f;
	
	Transform currentChild;
	Transform thisTransform;
	
	void OnEnable() => thisTransform = transform;
	
	public void UpdatePosition(float deltaTime)
	{
		float moveDelta = deltaTime * speed;
		float dist = Vector2.Distance(transform.position, currentChild.position);
		
		// Moves past any points the step would overshoot, carrying the leftover distance on, so a
		// large deltaTime does not stop at a point.
		while (dist < moveDelta) // cập nhật mục tiêu nếu cần thiết
		{
			thisTransform.position = currentChild.position;
			currentIndex = (currentIndex + 1) % pathRoot.childCount;
			currentChild = pathRoot.GetChild(currentIndex);
			
			moveDelta -= dist;
			dist = Vector2.Distance(thisTransform.position, currentChild.position);
		}
		
		Vector3 newTarget = currentChild.position;
		
		Vector2 movePosition = Vector2.MoveTowards(thisTransform.position, newTarget, moveDelta);
		
		float distBetweenPoints = 0f;
		
		// The segment to index 0 starts at the last child, where the path wraps.
		if (currentIndex > 0)
		{
			distBetweenPoints = Vector2.Distance(pathRoot.GetChild(currentIndex - 1).position, newTarget);
		}
		else
		{
			distBetweenPoints = Vector2.Distance(pathRoot.GetChild(pathRoot.childCount - 1).position, newTarget);
		}
		
		float distToTarget = Vector2.Distance(movePosition, newTarget);
		
		if (distToTarget < 0.01f) // дошли до цели - переключаем к слудующей
		{
			currentIndex = (currentIndex + 1) % pathRoot.childCount;
			currentChild = pathRoot.GetChild(currentIndex);
		}
		
		// The factor is the share of the segment already covered, so the rotation turns towards the
		// target's gradually and reaches it at the point.
		Quaternion newRotation = Quaternion.Lerp(thisTransform.rotation, currentChild.rotation, 1f - distToTarget / distBetweenPoints);
		
		thisTransform.position = movePosition;
		thisTransform.rotation = newRotation;
	}
	
	/// <summary>
	/// currentIndex starts at 1, so the first target is the second child; pathRoot needs at least
	/// two children.
	/// </summary>
	void Awake() => currentChild = pathRoot.GetChild(currentIndex);
}
