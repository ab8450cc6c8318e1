// Stand-in for SmoothFollow from Unity's Standard Assets (Camera Scripts), which is not part of the game:
// each LateUpdate the camera goes distance behind and height above target, easing its height and its turn
// about the vertical axis, and looks at the target.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	float distance = 10.0f;
	float height = 5.0f;
	float heightDamping = 2.0f;
	float rotationDamping = 3.0f;

	void LateUpdate()
	{
		if (!target) return;

		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
		float currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
		Vector3 pos = target.position - currentRotation * Vector3.forward * distance;
		pos.y = currentHeight;
		transform.position = pos;
		transform.LookAt(target.position);
	}
}
