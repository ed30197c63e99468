using UnityEngine;

/// <summary>
/// Owns one shade object that starts hidden in Awake and is shown or hidden through the two public
/// methods.
/// </summary>
public class ShadeBlockAll : Singleton<ShadeBlockAll>
{
    [SerializeField]
    private GameObject shade;

    void Awake()
    {
        shade.SetActive(false);
    }

    public void ActivateShade()
    {
        shade.SetActive(true);
    }

    public void DisableShade()
    {
        shade.SetActive(false);
    }
}
