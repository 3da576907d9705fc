/*
 * Turns the object about y from 180 down toward -179 degrees at 15 × speed degrees per second,
 * keeping the x and z angles captured in Awake. It sets z to -|degree|/155, moving from about
 * -1.16 to 0 at 0 degrees and back out. Past -179, degree is pinned at -180 and nothing moves
 * again.
 */
using System;
using UnityEngine;

[Serializable]
public class rotateLeft : MonoBehaviour
{
    public int speed;

    private float degree;

    private Vector3 curEuler;

    public rotateLeft()
    {
        degree = 180f;
    }

    public virtual void Update()
    {
        degree = degree - (float)(speed * 15) * Time.deltaTime;
        if (degree > -179f)
        {
            float newZ = -Mathf.Abs(degree) / 155f;
            Vector3 position = transform.position;
            position.z = newZ;
            transform.position = position;
            this.curEuler.y = degree;
            transform.eulerAngles = this.curEuler;
        }
        else
        {
            degree = -180f;
        }
    }

    public virtual void Awake()
    {
        curEuler = transform.eulerAngles;
    }
}
