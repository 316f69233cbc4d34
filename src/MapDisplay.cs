/*
 * Shows a generated texture on a renderer, then scales and positions it to match the texture size.
 */
using UnityEngine;

public class MapDisplay : MonoBehaviour
{
    public Renderer textureRenderer;
    
    public void DrawTexture(Texture2D texture)
    {
        textureRenderer.material.SetTexture("_MainTex", texture);
        // Integer division, so 250 pixels give a scale of 25 and anything under 10 gives 0.
        textureRenderer.transform.localScale = new Vector3(texture.width / 10, 1, texture.height / 10);
        // Half-size offsets centre the renderer over the area from the origin to (width, height),
        // 2 units below ground.
        textureRenderer.transform.position = new Vector3(texture.width / 2, -2, texture.height / 2);
    }
}
