/*
 * Shakes this object around the local position it had at Start, along a sine curve. MyShakeObject
 * stores the amount, duration and number of cycles, and Update moves the object each frame until
 * the duration has passed. At the end the position is restored and myShakeEnded is called. A call
 * made while a shake is running is ignored.
 */
using UnityEngine;

public class MyShake : MonoBehaviour
{
    public delegate void MyShakeEnded();
    /// <summary>
    /// Called when a shake finishes, so it must be set before the first shake ends.
    /// </summary>
    public MyShakeEnded myShakeEnded;



    public bool myIsShaking;
    public Vector3 myOriginalPosition;
    public Vector3 myNewPosition;
    public Vector3 myShakeAmount;
    public float myShakeProgress;
    public float myShakeDuration;
    public float myShakeRevolutions;


    void Start()
    {
        myOriginalPosition = transform.localPosition;
    }

    public void MyShakeObject(Vector3 amount, float duration, float revolutions)
    {
        if (!myIsShaking)
        {
            myShakeProgress = 0;
            myShakeAmount = amount;
            myShakeDuration = duration;
            myShakeRevolutions = revolutions;
            myIsShaking = true;
        }
    }

    void Update()
    {
        if (myIsShaking)
        {
            myShakeProgress += Time.deltaTime;
            // revolutions sets how many full sine cycles fit in the duration; for example, with 2
            // cycles in 1 second, 0.125 seconds in gives sin(π/2) = 1, the full offset.
            float progress = Mathf.Sin(myShakeProgress * 2 * Mathf.PI * myShakeRevolutions / myShakeDuration);
            myNewPosition = new Vector3(myOriginalPosition.x + progress * myShakeAmount.x, myOriginalPosition.y + progress * myShakeAmount.y, myOriginalPosition.z + progress * myShakeAmount.z);
            transform.localPosition = myNewPosition;
        }

        // The check runs after the move in the same frame, so the last frame's offset is replaced
        // by the original position before the callback fires.
        if (myIsShaking && myShakeProgress > myShakeDuration)
        {
            myIsShaking = false;
            transform.localPosition = myOriginalPosition;
            myShakeEnded();
        }
    }
}
