using UnityEngine;

/// <summary>
/// Inspector flags control whether enabling this object shows the shared shade and whether
/// disabling it hides the shade.
/// </summary>
public class ShadeActivator : MonoBehaviour {

    public bool activateShade_OnEnable;
    public bool disableShade_OnDisable;

    void OnEnable()
    {
        if (activateShade_OnEnable)
            ShadeBlockAll.Instance.ActivateShade();
    }

    void OnDisable()
    {
        if (disableShade_OnDisable)
            ShadeBlockAll.Instance.DisableShade();
    }
}
