/*
 * On Start, begins loading the scene at build index 1 in the background.
 */
using UnityEngine;

public class LoadMainScene : MonoBehaviour
{

	void Start () 
    {
        Application.LoadLevelAsync(1);
	}
}
