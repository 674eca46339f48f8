using UnityEngine;

/// <summary>
/// 效果管理器
/// </summary>
public class EffectManager : MonoBehaviour
{
    private SpriteRenderer spriteR;

    void Start()
    {
        spriteR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        Color spriteAlpha = spriteR.color;
        // Alpha falls by 0.5 per second, so it goes from 1 to fully transparent in 2 s.
        spriteAlpha.a -= Time.deltaTime / 2f;
        spriteR.color = spriteAlpha;
    }
}
