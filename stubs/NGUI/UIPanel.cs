// Stand-in for NGUI's UIPanel: a widget panel (the game only holds references to it).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
