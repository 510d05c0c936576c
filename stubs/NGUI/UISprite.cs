// Stand-in for NGUI's UISprite: a sprite widget (the game only holds references to it).
using UnityEngine;

public class UISprite : MonoBehaviour
{
}
