using UnityEngine;

public class UI_Black_Comics_Panel : MonoBehaviour 
{
	public Animator anim;
	public UnityEngine.UI.Image image;
	
    /// <summary>
    /// speed is the fade's playback speed, e.g. 2 plays it twice as fast.
    /// </summary>
    public void Enabled_Black(float speed)
    {
        image.enabled = true;
        anim.speed = speed;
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
