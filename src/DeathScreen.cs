/*
 * Fades the alpha of the GUI texture on a given object from a start value to an end value over a
 * set number of seconds. It runs as a coroutine, one step per frame, and the caller must start it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DeathScreen : MonoBehaviour
{
    public virtual IEnumerator Fade(float start,  float end,  float length,  GameObject currentObject)
    {
        //only fade when the alpha equals the start value
        if(currentObject.guiTexture.color.a == start)
        {
            // Each frame adds frame time divided by length to i. With length 2 and a 0.02 second
            // frame, i rises by 0.01, so the loop runs about 100 frames.
            for (float i = 0; i < 1.0f; i += (Time.deltaTime * (1/length)))
            {
                float a = Mathf.Lerp(start, end, i); //smooth the transition
                Color colour = currentObject.guiTexture.color;
                colour.a = a;
                currentObject.guiTexture.color = colour;
    
                yield return null; //absolutely necessary
    
                {
                    a = end;
                    colour = currentObject.guiTexture.color;
                    colour.a = a;
                    currentObject.guiTexture.color = colour;
                }
            }
        }
    }

    public GameObject currentObject;

    public virtual void FlashWhenHit () {}
}
