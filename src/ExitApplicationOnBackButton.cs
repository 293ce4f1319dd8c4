/*
 * Checks input each frame and quits on an Escape press.
 */
using UnityEngine;

public class ExitApplicationOnBackButton : MonoBehaviour
{
    private void Update()
    {
        // True only in the frame the key goes down.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
