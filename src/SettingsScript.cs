/*
 * Applies a fullscreen toggle's value to the game window; Start and Update are empty.
 */
using UnityEngine;

public class SettingsScript : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
    
    public void FullscreenSet(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }
}
