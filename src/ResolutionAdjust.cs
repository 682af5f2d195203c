using UnityEngine;

/// <summary>
/// Stretches the background sprite over the main camera's whole view.
/// </summary>
public class ResolutionAdjust : MonoBehaviour
{
    public void ResAdjust()
    {
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;
        float worldHeight = Camera.main.orthographicSize * 2f;
        float worldWidth = worldHeight * Screen.width / Screen.height;
        // Sprites are imported at 100 pixels per world unit.
        float spriteWidth = sprite.rect.width / 100f;
        float spriteHeight = sprite.rect.height / 100f;
        transform.localScale = new Vector3(worldWidth / spriteWidth, worldHeight / spriteHeight, 1f);
    }
}
