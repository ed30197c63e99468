using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Sets the alpha to 1 on every sprite in one group of start lights, and the group is picked by
/// type.
/// </summary>
public class StartLights : Singleton<StartLights>
{
    public UISprite[] redLight, orangeLight, greenLight;

    public void LightUpLights(int type)
    {
        // The loop count comes from redLight, so orangeLight and greenLight need at least that
        // many sprites.
        for (int i = 0; i < redLight.Length; i++)
        {
            // Type 0 is red and type 1 is orange. Any other value, such as 3, lights green.
            if (type == 0)
            {
                redLight[i].alpha = 1;
            }
            else if (type == 1)
            {
                orangeLight[i].alpha = 1;
            }
            else
            {
                greenLight[i].alpha = 1;
            }
        }
    }
}
