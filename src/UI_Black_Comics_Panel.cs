using UnityEngine;

public class UI_Black_Comics_Panel : MonoBehaviour 
{
	public Animator anim;
	public UnityEngine.UI.Image image;
	
    /// <summary>
    /// t scales playback speed, e.g. 2 plays the fade twice as fast.
    /// </summary>
    public void Enabled_Black(float t)
    {
        image.enabled = true;
        anim.speed = t;
        anim.Play("Black_Banel");
    }
	/// <summary>
	/// Only hides the image; the animator is left running.
	/// </summary>
	public void Disabled_Black()
	{
		image.enabled = false;
	}
}
