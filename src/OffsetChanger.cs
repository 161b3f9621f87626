/*
 * Scrolls the material's main texture upward at increaseAmount per second and keeps the y offset
 * in the range [0, 1).
 */
using UnityEngine;

public class OffsetChanger : MonoBehaviour
{
    [SerializeField]
    private float increaseAmount = 1f;
    private Vector2 offset;

    private void Awake()
    {
        offset = renderer.material.mainTextureOffset;
    }

    private void Update()
    {
        offset.y += increaseAmount * Time.deltaTime;

        // 0.98 plus a 0.05 step gives 1.03, which wraps to 0.03.
        if (offset.y >= 1f)
        {
            offset.y %= 1f;
        }

        renderer.material.mainTextureOffset = offset;
    }
}
