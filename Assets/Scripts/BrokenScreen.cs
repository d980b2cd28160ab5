/*
 * Scrolls a material's main texture offset by small random steps each frame and wraps each axis
 * back below 1. Start gives the renderer brokenMaterial, copying the shared material when none is
 * assigned, and Update then drives that material's offset.
 */
using System;
using UnityEngine;

[Serializable]
public class BrokenScreen : MonoBehaviour
{
    public Material brokenMaterial;
    public float scaleU;
    public float scaleV;

    public BrokenScreen()
    {
        scaleU = 1f;
        scaleV = 1f;
    }

    public virtual void Start()
    {
        // Working on a copy keeps the offset changes off other renderers that use the shared
        // material.
        if (brokenMaterial == null)
            brokenMaterial = new Material(renderer.sharedMaterial);
        renderer.material = brokenMaterial;
    }

    public virtual void Update()
    {
        // Frame time is scaled so each step has its nominal size at 50 frames per second: at 0.02
        // s, dt is 1 and a step is 0.001 to 0.002 times scaleU or scaleV.
        float dt = Time.deltaTime * 50f;

        float newOffsetX = brokenMaterial.mainTextureOffset.x + UnityEngine.Random.Range(0.001f, 0.002f) * scaleU * dt;
        Vector2 tempOffset = brokenMaterial.mainTextureOffset;

        float wrappedX;
        Vector2 wrappedOffsetX;

        tempOffset.x = newOffsetX;
        brokenMaterial.mainTextureOffset = tempOffset;
        // The wrap subtracts 1 once, so 1.0015 becomes 0.0015; with a negative scale the offset
        // falls and never wraps.
        if (brokenMaterial.mainTextureOffset.x >= 1f)
        {
            wrappedX = brokenMaterial.mainTextureOffset.x - 1;
            wrappedOffsetX = brokenMaterial.mainTextureOffset;
            wrappedOffsetX.x = wrappedX;
            brokenMaterial.mainTextureOffset = wrappedOffsetX;
        }
        float newOffsetY = brokenMaterial.mainTextureOffset.y + UnityEngine.Random.Range(0.001f, 0.002f) * scaleV * dt;
        Vector2 tempOffset2 = brokenMaterial.mainTextureOffset;

        float wrappedY;
        Vector2 wrappedOffsetY;

        tempOffset2.y = newOffsetY;
        brokenMaterial.mainTextureOffset = tempOffset2;
        if (brokenMaterial.mainTextureOffset.y >= 1f)
        {
            wrappedY = brokenMaterial.mainTextureOffset.y - 1;
            wrappedOffsetY = brokenMaterial.mainTextureOffset;
            wrappedOffsetY.y = wrappedY;
            brokenMaterial.mainTextureOffset = wrappedOffsetY;
        }
    }

    public virtual void Main()
    {
    }
}
