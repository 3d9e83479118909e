/*
 * Each frame, resets X and Z rotation to their starting values, so the object only turns about its
 * Y axis.
 */
using UnityEngine;

public class KeepUpright : MonoBehaviour
{
	Vector3 startAngles;
	void Start()
	{
		this.startAngles = this.transform.eulerAngles;
	}

	void Update()
	{
		Vector3 angles = this.transform.eulerAngles;
		angles.x = this.startAngles.x;
		angles.z = this.startAngles.z;
		this.transform.eulerAngles = angles;
	}
}
