using DaikonForge.Tween;
using UnityEngine;

/// <summary>
/// Swaps the title images to their Turkish sprites and heights when the device language is Turkish.
/// It can slide the images in from alternating sides, and then it removes this component after
/// Start.
/// </summary>
public class TitleImageEffect : MonoBehaviour
{
    public Transform[] images;
    public bool animate;
    /// <summary>
    /// Entry i of this array and of positions applies to images[i]. In Turkish, images therefore
    /// needs at most three entries.
    /// </summary>
    private string[] imageTrNames = new []{"TitleVur", "TitleKir", "TitleParcala"};
    private float[] positions = new[]{418f, 287f, 133f};

	void Start () 
    {
        _ChangeImages();

	    if (animate)
	    {
            int dirMultiplier = 1;
	        const float initialTime = 0.5f;
	        const float delay = 0.35f;
	        for (int i = 0; i < images.Length; i++)
	        {
                // Image i starts 1000 units to the right or left in turn, and it begins moving
                // after (i + 1) × 0.35 s.
                Tween.MoveFrom(images[i], new Vector3(dirMultiplier * 1000, images[i].localPosition.y), true).SetDuration(initialTime).SetDelay((i + 1) * delay).SetEasing(TweenEasingFunctions.EaseInCirc).Play();
                dirMultiplier *= -1;
	        }
	    }

        Destroy(this);
	}

    private void _ChangeImages()
    {
        if (Application.systemLanguage != SystemLanguage.Turkish) return;

        for (int i = 0; i < images.Length; i++)
        {
            images[i].GetComponent<UISprite>().spriteName = imageTrNames[i];
            // Only the y changes, and x is kept.
            images[i].transform.localPosition = new Vector3(images[i].transform.localPosition.x, positions[i]);
        }
    }
}
