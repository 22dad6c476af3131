/*
 * Tips an object over once it is hit. on_tomahawk_collision plays a sound and sets the hit flag,
 * then each physics step turns the object further about z, up to rotate_n steps.
 */
using UnityEngine;

[System.Serializable]
public class logscript : MonoBehaviour
{
    public bool tree_was_hit = false;
    public int times_rotated = 0;
    public float falling_v = 0;
    public float falling_acc = 0.01f;
	public int rotate_n = 50;
    public virtual void Start () {}

    public virtual void FixedUpdate()
    {
        if (tree_was_hit && times_rotated < rotate_n)
        {
            times_rotated += 1;
            // Speed grows by falling_acc each step. With the defaults the 50th step turns 0.5
            // degrees, for about 12.75 degrees in all.
            falling_v = falling_v + falling_acc;
            transform.Rotate(0,0,-falling_v);
            Debug.Log(falling_v);
        }
    }

    public virtual void on_tomahawk_collision()
    {
        print("tree hit");
        audio.Play();
        if (!tree_was_hit)
        {
            tree_was_hit = true;
        }
    }
}
