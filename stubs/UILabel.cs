// Stand-in for NGUI's UILabel: only the text that the game reads.
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text;
}
