/*
 * Runs scale, move-and-rotate, ping-pong and escalating shake animations as More Effective
 * Coroutines on this transform. The flags myIsScaling, myIsMoving and myIsShaking work as locks. A
 * scale or move started while its flag is set skips the animation and calls onComplete at once.
 * Move, rotate and ping-pong share myIsMoving and one handle, so only one of them runs at a time.
 * MyStopAllMotion clears every flag and kills all three handles, which ends any running loop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MovementEffects;

public class MySmoothMove : MonoBehaviour
{
  private Transform myTransform;
  public MyCube myCube;

  public bool myIsScaling;
  public bool myIsMoving;
  public bool myIsShaking;

  public MovementEffects.CoroutineHandle myCoroutine_Scale;
  public MovementEffects.CoroutineHandle myCoroutine_Move;
  public MovementEffects.CoroutineHandle myCoroutine_Shake;

  public void MyStopAllMotion()
  {
    myIsScaling = false;
    myIsMoving = false;
    myIsShaking = false;

    Timing.KillCoroutines(myCoroutine_Scale);
    Timing.KillCoroutines(myCoroutine_Move);
    Timing.KillCoroutines(myCoroutine_Shake);
  }

  public void MyScale(Vector3 scale, float duration, System.Action onComplete)
  {
    // Only the newest handle is kept, so a later call replaces the one MyStopAllMotion would kill.
    myCoroutine_Scale = Timing.RunCoroutine(_MyScale(scale, duration, ()=>
                                                     {
      onComplete();
    }));
  }

  public void MyRotate(Vector3 rotationDirection, float duration, System.Action onComplete)
  {
    // Passing the current local position as the target makes this a rotation only.
    myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(transform.localPosition, rotationDirection, duration, () =>
                                                            {
      onComplete();
    }));
  }

  public void MyMove(Vector3 moveTo, float duration, System.Action onComplete)
  {
    myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(moveTo, Vector3.zero, duration, () =>
                                                            {
      onComplete();
    }));
  }

  public void MyMoveAndRotate(Vector3 moveTo, Vector3 rotationDirection, float duration, System.Action onComplete)
  {
    myCoroutine_Move = Timing.RunCoroutine(_MyMoveAndRotate(moveTo, rotationDirection, duration, ()=>
                                                            {
      onComplete();
    }));
  }

  public void MyPingPongLocation(Vector3 moveFrom, Vector3 moveTo, float duration, System.Action onComplete)
  {
    myCoroutine_Move = Timing.RunCoroutine(_MyPingPongLocation(moveFrom, moveTo, duration, () =>
                                                               {
      onComplete();
    }));
  }

  public void MyStartShaking(Vector3 origin, float timeIncrement, float magnitudeIncrement)
  {
    myCoroutine_Shake = Timing.RunCoroutine(_MyStartShaking(origin, timeIncrement, magnitudeIncrement));
  }

  IEnumerator<float> _MyScale(Vector3 scale, float duration, System.Action onComplete)
  {
    if (myTransform == null)
    {
      myTransform = transform;
    }

    if (!myIsScaling)
    {
      myIsScaling = true;
      Vector3 oldScale = myTransform.localScale;
      float timer = 0;
      // progress starts at 1, so a duration of 0 or less snaps to the target scale and finishes
      // after one frame.
      float progress = 1;
      while (myIsScaling)
      {
        if (duration > 0)
        {
          progress = Mathf.Clamp(timer / duration, 0, 1);
        }
        myTransform.localScale = Vector3.Lerp(oldScale, scale, progress);
        // The check comes after the Lerp, so the final frame applies the clamped progress of 1 and
        // lands exactly on the target.
        if (timer >= duration)
        {
          myIsScaling = false;
        }
        timer += Time.deltaTime;
        yield return 0;
      }
    }
    onComplete();
  }

  IEnumerator<float> _MyMoveAndRotate(Vector3 moveTo, Vector3 rotationDirection, float duration, System.Action onComplete)
  {
    if (myTransform == null)
    {
      myTransform = transform;
    }

    if (!myIsMoving)
    {
      myIsMoving = true;
      Vector3 moveFrom = myTransform.localPosition;
      Quaternion oldRotation = myTransform.rotation;

      // Transform.Rotate works in local space by default; a direction of (0,1,0) turns 90 degrees
      // about the object's own y axis. The new rotation is read back as the target, and the Slerp
      // at progress 0 below puts the old rotation back in the same frame.
      myTransform.Rotate(90 * rotationDirection);
      Quaternion newRotation = myTransform.rotation;

      float timer = 0;
      float progress = 1;
      while (myIsMoving)
      {
        if (duration > 0)
        {
          progress = Mathf.Clamp(timer / duration, 0, 1);
        }

        myTransform.rotation = Quaternion.Slerp(oldRotation, newRotation, progress);
        myTransform.localPosition = Vector3.Lerp(moveFrom, moveTo, progress);
        
        if (timer >= duration)
        {
          myIsMoving = false;
        }
        timer += Time.deltaTime;
        yield return 0;
      }
    }
    onComplete();
  }

  IEnumerator<float> _MyPingPongLocation(Vector3 moveFrom, Vector3 moveTo, float duration, System.Action onComplete)
  {
    if (myTransform == null)
    {
      myTransform = transform;
    }
    if (!myIsMoving)
    {
      myIsMoving = true;
      float timer = 0;
      float progress = 1;
      while (myIsMoving)
      {
        if (duration > 0)
        {
          progress = Mathf.Clamp(timer / duration, 0, 1);
        }
        // sin(progress·π) rises from 0 to 1 and back to 0, so the object reaches moveTo halfway
        // through and ends back on moveFrom.
        float pingPong = Mathf.Sin(progress * Mathf.PI);
        Vector3 position = Vector3.Lerp(moveFrom, moveTo, pingPong);
        myTransform.localPosition = position;

        // A strict comparison runs one more frame once timer equals duration. By then progress is
        // clamped to 1, so the object is already back on moveFrom.
        if (timer > duration)
        {
          myIsMoving = false;
        }

        timer += Time.deltaTime;
        yield return 0;
      }
    }
    onComplete();
  }


  private int MyRandomSign()
  {
    // The integer Range excludes its upper bound, so this returns -1 or 1 with equal odds.
    if (UnityEngine.Random.Range(0, 2) == 0)
    {
      return -1;
    }
    return 1;
  }

  IEnumerator<float> _MyStartShaking(Vector3 origin, float timeIncrement, float magnitudeIncrement)
  {
    float time = timeIncrement;
    float magnitude = magnitudeIncrement;

    myIsShaking = true;

    while (myIsShaking)
    {
      //Get random direction
      Vector3 shakeLocation = new Vector3(MyRandomSign(), MyRandomSign(), MyRandomSign()) * magnitude;

      float actualTime = UnityEngine.Random.Range(time * 0.5f, time);

      // Each step is stored in myCoroutine_Move so MyStopAllMotion can kill it, and the loop waits
      // for it to finish before growing.
      yield return Timing.WaitUntilDone(myCoroutine_Move = Timing.RunCoroutine(_MyPingPongLocation(origin, origin + (shakeLocation), (actualTime), () =>
                                                                                 {

      })));

      time += timeIncrement;
      // Both values grow linearly. With increments of 0.1 and 0.05, step one has magnitude 0.05
      // over 0.05 to 0.1 seconds, and step two has 0.1 over 0.1 to 0.2 seconds, until myIsShaking
      // is cleared.
      magnitude += magnitudeIncrement;
    }
  }
}
