using UnityEngine;

public class TouchControlArrow : MonoBehaviour
{
    public int touchIndex;
	void OnPress(bool isDown)
	{
		// Index 0 drives the left flag; any other index drives the right flag, so only 0 and 1 are
		// meaningful.
		if (touchIndex == 0) 
		    CarPlayer.leftTouch = isDown;
		else
			CarPlayer.rightTouch = isDown;
	}
}
