// Stand-in for 2D Toolkit's tk2dSprite (headless: nothing is drawn, the scripts only look it up, see README).
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
}
