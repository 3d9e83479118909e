/*
 * Bobs this transform's local height on a sine wave while movement input is held, and resets it to
 * midpoint when input stops.
 */
using UnityEngine;

public class HeadBob : MonoBehaviour 
{
	float timer = 0.0f;
	float bobbingSpeed = 12f;
	public float bobbingAmount = 0.05f;
	public float midpoint = 0.6f;

	void Update () 
	{
		float waveslice = 0.0f;
		float horizontal = Input.GetAxis("Horizontal");
		float vertical = Input.GetAxis("Vertical");

		if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0) 
		{
			timer = 0.0f;
		}
		else
		{
			// The sine is read before advancing, so the first moving frame gives sin(0)=0 and
			// takes the midpoint branch. At speed 12, one cycle takes about 0.52 seconds.
			waveslice = Mathf.Sin(timer);
			timer = timer + bobbingSpeed * Time.deltaTime;
			if (timer > Mathf.PI * 2)
			{
				timer = timer - (Mathf.PI * 2);
			}
		}
		if (waveslice != 0)
		{
			float translateChange = waveslice * bobbingAmount;

			float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vertical);

			totalAxes = Mathf.Clamp (totalAxes, 0.0f, 1.0f);

			translateChange = totalAxes * translateChange;

			Vector3 pos = transform.localPosition;
			// The bob is scaled by clamped input, where 0.5 plus 0.5 gives full amplitude, and by
			// timeScale, so a zero timeScale holds the midpoint.
			pos.y = midpoint + translateChange * Time.timeScale;
			transform.localPosition = pos;
		}
		else
		{
			Vector3 pos = transform.localPosition;
			pos.y = midpoint;
			transform.localPosition = pos;
		}

	}
}
