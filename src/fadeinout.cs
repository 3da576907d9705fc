/*
 * Counts d up by speed per second and ties fades and a scene change to it. While d is between 2
 * and 3 it starts FadeIn, which lowers the renderer's material alpha from 1 to 0; between 28 and
 * 29 FadeOut raises it back to 1; past 32 the mainmenu level loads.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class fadeinout : MonoBehaviour
{
    public int speed;

    private float d;

    private float t;

    public fadeinout()
    {
    }

    public virtual void Update()
    {
        d = d + (float)speed * Time.deltaTime;
        print("d  = " + d);
        // The bounds are exclusive, and a coroutine is started on every frame whose d falls inside
        // a window; with speed 1 the first window spans about one second.
        if (!(d <= 2f | d >= 3f))
        {
            StartCoroutine_Auto(FadeIn());
        }
        if (!(d <= 28f | d >= 29f))
        {
            StartCoroutine_Auto(FadeOut());
        }
        if (!(d <= 32f))
        {
            End();
        }
    }

    public virtual System.Collections.IEnumerator FadeIn()
    {
        t = 1f;
        while (t > 0f)
        {
            // Dividing by 6 makes one full fade take about six seconds at normal time scale.
            t = t - Time.deltaTime / 6f;
            Color color = transform.renderer.material.color;
            color.a = t;
            transform.renderer.material.color = color;
            yield return null;
        }
    }

    public virtual System.Collections.IEnumerator FadeOut()
    {
        t = 0f;
        while (t < 1f)
        {
            t = t + Time.deltaTime / 6f;
            Color color = transform.renderer.material.color;
            color.a = t;
            transform.renderer.material.color = color;
            yield return null;
        }
    }

    public virtual void End()
    {
        Application.LoadLevel("mainmenu");
    }

    public virtual void Main()
    {
    }
}
