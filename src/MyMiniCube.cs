/*
 * Drives one small cube's idle and reaction motions through its MySmoothMove. The bump and pulsate
 * methods push the cube back and forth along myMoveDirection from myLocation by a random force
 * over a random time. Corner cubes never move. If MySmoothMove is already moving, it skips the new
 * motion and calls the callback at once, so onComplete still fires. MyStopPulsating halts the
 * motion where it is, and MyResetPosition puts the cube back on myLocation.
 */
using UnityEngine;

public class MyMiniCube : MonoBehaviour
{
    public Vector2 myXY;
    public Vector3 myXYZ;

    public Vector3 myLocation;
    public Vector3 myOriginalLocation;
    public Vector3 myMoveDirection;
    public Quaternion myRotation;
    public bool myIsInShadow;
    public MySmoothMove mySmoothMove;
    public bool myIsCorner;

    public void MyBump(System.Action onComplete)
    {
        // Corner cubes snap to myOriginalLocation instead of moving, and still report completion
        // right away.
        if(!myIsCorner)
        {
            Vector3 moveFrom = myLocation;
            float progressTime = Random.Range(0.5f,1.5f);
            float maxForce = 2;
            float moveForce = Random.Range(-maxForce,maxForce);
            // For example, a direction of (0,0,1), a force of 1.5 and a location of (2,0,0) give a
            // target of (2,0,1.5). The ping-pong reaches that point at mid-time and comes back to
            // moveFrom.
            Vector3 moveTo = myMoveDirection * moveForce + moveFrom;
            mySmoothMove.MyPingPongLocation(moveFrom,moveTo,progressTime,()=>
                                            {
                onComplete();
            });
        }    
        else
        {
            transform.localPosition = myOriginalLocation;
            onComplete();
        }
    }

    public void MyPulsate()
    {
        if(!myIsCorner)
        {
            Vector3 moveFrom = myLocation;
            float pulsateSpeed = 2;
            // With a speed of 2 the duration falls between 1 and 3 seconds, and the force between
            // -1 and 1.
            float progressTime = Random.Range(pulsateSpeed * 0.5f, pulsateSpeed * 1.5f);
            float maxForce = 1;
            float pulsateForce = Random.Range(-maxForce,maxForce);
            Vector3 moveTo = myMoveDirection * pulsateForce + moveFrom;
            // The callback is empty, so nothing follows a normal pulse, and corner cubes do
            // nothing at all.
            mySmoothMove.MyPingPongLocation(moveFrom,moveTo,progressTime, () => { });
        }
    }

    public void MyQuickPulsate(System.Action onComplete)
    {
        if (!myIsCorner)
        {
            Vector3 moveFrom = myLocation;
            float pulsateSpeed = 1;
            // This is the faster, stronger variant: it lasts 0.5 to 1.5 seconds with a force of up
            // to 2 either way.
            float progressTime = Random.Range(pulsateSpeed * 0.5f, pulsateSpeed * 1.5f);
            float maxForce = 2;
            float pulsateForce = Random.Range(-maxForce, maxForce);
            Vector3 moveTo = myMoveDirection * pulsateForce + moveFrom;

            mySmoothMove.MyPingPongLocation(moveFrom, moveTo, progressTime, () =>
             {
                 onComplete();
             });
        }
        else
        {
            onComplete();
        }
    }

    public void MyStopPulsating()
    {
        // Stopping kills the move coroutine without resetting the position, so the cube may stay
        // displaced until MyResetPosition is called.
        mySmoothMove.MyStopAllMotion();
    }

    public void MyResetPosition()
    {
        transform.localPosition = myLocation;
    }
}
