/*
 * Inspector-set data for one rating star: its index, its image and its empty and full sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour
{
    public int Index;
    public Image StarImage;
    public Sprite EmptyStar;
    public Sprite FullStar;
}
