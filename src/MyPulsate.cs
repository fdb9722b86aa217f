/*
 * Pulses this object's scale between 1 and 1.2 and fades its UI Text alpha in step, cycling every
 * 3 seconds.
 */
using UnityEngine;

public class MyPulsate : MonoBehaviour {

  void Update()
  {
    float duration = 1.5f;
    // For example, at Time.time 2.25 PingPong gives 0.75, so progress is 0.5, the scale is 1.1 and
    // the alpha is 0.5.
    float progress = Mathf.PingPong(Time.time, duration) / duration;

    float scale = Mathf.Lerp(1, 1.2f, progress);
    transform.localScale = new Vector3(scale, scale, scale);

    // A UI Text component must be on the same object, since its color is set every frame.
    UnityEngine.UI.Text text = gameObject.GetComponent<UnityEngine.UI.Text>();
    text.color = new Color(text.color.r,text.color.g,text.color.b, progress);

  }
}
