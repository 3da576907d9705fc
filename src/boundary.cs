/*
 * Exposes a next-post GameObject to the inspector, alongside private Vector3 fields for the
 * distance and for this post's and the next post's ends and half lengths.
 */
using System;
using UnityEngine;

[Serializable]
public class boundary : MonoBehaviour
{
    public GameObject goto_next_post;

    private Vector3 v3_distance;

    private Vector3 v3_nextend1;

    private Vector3 v3_nextend2;

    private Vector3 v3_nexthalflength;

    private Vector3 v3_thisend1;

    private Vector3 v3_thisend2;

    private Vector3 v3_thishalflength;

    public boundary()
    {
    }

    public virtual void Main()
    {
    }
}
