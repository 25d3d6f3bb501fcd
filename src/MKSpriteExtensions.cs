/*
 * Computes sprite sizes in world units by dividing the sprite's pixel rect by its pixels per unit;
 * e.g. 200 by 100 pixels at 100 pixels per unit gives 2 by 1.
 */
using UnityEngine;

public class MKSpriteExtensions
{
    public static Vector2 GetSpriteSizeUintWithScale(SpriteRenderer i_SpriteRenderer)
    {
        // Only local scale is applied, so scaling on parent objects is not included.
        return GetSpriteSizeUint(i_SpriteRenderer.sprite) * (Vector2)i_SpriteRenderer.transform.localScale;
    }

    public static Vector2 GetSpriteSizeUint(SpriteRenderer i_SpriteRenderer)
    {
        return GetSpriteSizeUint(i_SpriteRenderer.sprite);
    }

    public static Vector2 GetSpriteSizeUint(Sprite i_Sprite)
    {
        return i_Sprite.rect.size / i_Sprite.pixelsPerUnit;
    }
}
