/*
 * Once at start, turns every pixel of the sprite's texture that exactly equals mask1 cyan and
 * applies the change.
 */
using UnityEngine;

public class ColorSwap : MonoBehaviour
{
    public Color mask1;

    public SpriteRenderer sp;

    // Use this for initialization
    void Start () {
        Texture2D tex = sp.sprite.texture;

        for (int x = 0; x < tex.width; x++)
            for (int y = 0; y < tex.height; y++)
            {
                // The match is exact, and the texture must be readable; every sprite that uses
                // this texture shows the change.
                if (tex.GetPixel(x, y).Equals(mask1))
                    tex.SetPixel(x, y, Color.cyan);
            }
        tex.Apply();

    }

    // Update is called once per frame
    void Update () {

    }
}
