/*
 * Slides the object along z from where Awake found it at speed/5 units per second, because degree
 * grows by 10 × speed and z adds degree/50; it stops once degree reaches 700, which is 14 units
 * out.
 */
using System;
using UnityEngine;

[Serializable]
public class movesparkle : MonoBehaviour
{
    public float speed;

    private float degree;

    private float start;

    public movesparkle()
    {
    }

    public virtual void Update()
    {
        degree = degree + (float)(speed * 10) * Time.deltaTime;
        if (degree < 700f)
        {
            float newZ = start + degree / 50f;
            Vector3 position = transform.position;
            position.z = newZ;
            transform.position = position;
        }
    }

    public virtual void Awake()
    {
        start = transform.position.z;
    }
}
