/*
 * Draws the crosshair texture at half its pixel size, centred on screen, on every GUI pass and in
 * edit mode too, and hides it while Fire1 is held.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class CrosshairSimple : MonoBehaviour
{
    public Texture2D crosshair;

    public CrosshairSimple()
    {
    }

    public virtual void OnGUI()
    {
        // A 64-pixel texture gives a 32-pixel rect, and on an 800-wide screen x is (800 - 32) / 2
        // = 384, using integer division.
        int width = crosshair.width / 2;
        int height = crosshair.height / 2;
        Rect rect = new Rect((float)((Screen.width - width) / 2), (float)((Screen.height - height) / 2), (float)width, (float)height);
        if (!Input.GetButton("Fire1"))
        {
            GUI.DrawTexture(rect, crosshair);
        }
    }

    public virtual void Main()
    {
    }
}
