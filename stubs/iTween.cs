// Stand-in for iTween (the tweening library): the punch scale the bricks use, and Stop.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 restScale;
    private bool running;

    /// <summary>Punches the target's local scale by the amount and settles back to it over the time.</summary>
    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        if (!tween.running) tween.restScale = target.transform.localScale;
        tween.StopAllCoroutines();
        tween.running = true;
        tween.StartCoroutine(tween.Punch(amount, time));
    }

    /// <summary>Ends the tweens running on the target.</summary>
    public static void Stop(GameObject target)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null) return;
        tween.StopAllCoroutines();
        tween.running = false;
    }

    private IEnumerator Punch(Vector3 amount, float time)
    {
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            // One swing out and back, fading as the time runs out.
            float swing = (float)System.Math.Sin(t / time * System.Math.PI * 2.0) * (1f - t / time);
            transform.localScale = restScale + amount * swing;
            yield return null;
        }
        transform.localScale = restScale;
        running = false;
    }
}
