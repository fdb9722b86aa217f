/*
 * Spins its object about its local up axis while myShouldRotate is set; an rpm of 10 gives 60
 * degrees per second.
 */
using UnityEngine;

public class MyBall : MonoBehaviour
{

	public bool myShouldRotate;
	public float rpm;

	private void Update()
	{
		if (myShouldRotate)
		{
			float degreesPerSecond = (rpm * 360) / 60;
			transform.Rotate(Vector3.up, degreesPerSecond * Time.deltaTime);
		}
	}
}
