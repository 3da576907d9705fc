/*
 * Slides the object along x from where Awake found it at speed/5 units per second, because degree
 * grows by 10 × speed and x adds degree/50; it stops once degree reaches 1100, which is 22 units
 * out.
 */
using System;
using UnityEngine;

[Serializable]
public class movelight : MonoBehaviour
{
    public int speed;

    private float degree;

    private float start;

    public movelight()
    {
    }

    public virtual void Update()
    {
        degree = degree + (float)(speed * 10) * Time.deltaTime;
        if (degree < 1100f)
        {
            float newX = start + degree / 50f;
            Vector3 position = transform.position;
            position.x = newX;
            transform.position = position;
        }
    }

    public virtual void Awake()
    {
        start = transform.position.x;
    }
}
