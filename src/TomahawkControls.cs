/*
 * Throws a tomahawk: Fire1 plays a throw animation, eventThrow spawns the projectile at the hand,
 * and Update destroys the projectile after the reload time and shows the hand copy again. Touching
 * spit makes the tomahawk magic for 20 seconds. A thrown tomahawk takes the particle object with
 * it, and a clone replaces it at the hand.
 */
using UnityEngine;

public class TomahawkControls : MonoBehaviour 
{
    public ShooterGameCamera script;
    public AnimationClip throw_anim;
    
    public Transform animation_bone;
    public Transform aim_at;
    public GameObject in_hand;
    
    /// <summary>
    /// Set in Start. Update reads its enabled flag to tell whether the throw is still playing.
    /// </summary>
    AnimationState state;
    
    public GameObject tomahawk_prefab;
    bool tomahawk_is_magic = false;
    public bool has_tomahawk = false;
    
    GameObject thrown = null;
    float time = 0.0f;
    public float reload = 2.0f;

    public AudioClip battle_music;
    
    public GameObject magic_particles;
    
    void Start()
    {
        // Layer 10 blending with a mixing transform plays the throw only on animation_bone and its
        // children, on top of other animations.
        state = animation[throw_anim.name];
        state.weight = 1;
        state.wrapMode = WrapMode.Once;
        state.layer = 10;
        state.blendMode = AnimationBlendMode.Blend;
        
        state.AddMixingTransform(animation_bone);
        
        in_hand.SetActiveRecursively(has_tomahawk);   
    }
    
    void eventThrow()
    {
        GameObject made = (GameObject)Instantiate(tomahawk_prefab, in_hand.transform.position, in_hand.transform.rotation);
        Tomahawk tomahawk_script = (Tomahawk)made.GetComponent(typeof(Tomahawk));
        tomahawk_script.is_magic = tomahawk_is_magic;

        Vector3 dir = (aim_at.transform.position - in_hand.transform.position).normalized;
        // The throw moves eight units per second toward the aim point and 1.5 upward, so a level
        // aim of (1,0,0) gives a velocity of (8, 1.5, 0).
        tomahawk_script.velocity = dir * 8;
        tomahawk_script.velocity.y += 1.5f;
               
        in_hand.SetActiveRecursively(false);
        made.transform.rotation = Quaternion.LookRotation(dir);

        if(magic_particles!=null)
        {
            // The current particle object travels with the thrown tomahawk, and a fresh clone
            // takes its place under the old parent.
            GameObject clone = (GameObject)Instantiate(magic_particles);
            clone.transform.parent = magic_particles.transform.parent;
            clone.transform.localPosition = Vector3.zero;
            

            magic_particles.transform.parent = tomahawk_script.transform;
            magic_particles.transform.localPosition = Vector3.zero;

            tomahawk_script.magic_particles = magic_particles;

            magic_particles = clone;
            clone.SetActiveRecursively(tomahawk_is_magic);
        }

        // While this reference is set, no new throw can start until Update destroys the tomahawk.
        thrown = made;
        
        // lose_magic runs after is_magic was copied, so the thrown tomahawk keeps its magic while
        // the hand loses it.
        lose_magic();
    }
    
    void Update() 
    {
        this.script.show_reticle = has_tomahawk;
        
        if(thrown!=null)
        {
            time += Time.deltaTime;
            
            // With the default reload of 2, the tomahawk disappears two seconds after the throw.
            if(time >= reload) 
            {
                time = 0.0f;
                Destroy(thrown);
                thrown = null;
                
                in_hand.SetActiveRecursively(true);
            }
        }
        
        // A throw starts only when the tomahawk is held, the last throw animation has finished and
        // no thrown tomahawk remains.
        if(Input.GetButtonDown("Fire1") && has_tomahawk && !state.enabled && thrown==null)
        {
            animation.Rewind(throw_anim.name);
            animation.Play(throw_anim.name);
        }
        
        // Shows the hand's particle object only while the tomahawk is magic.
        if(magic_particles!=null)
        {
            if(tomahawk_is_magic && !magic_particles.active)
            {
                magic_particles.SetActiveRecursively(true);
            }
            else if(!tomahawk_is_magic && magic_particles.active)
            {
                magic_particles.SetActiveRecursively(false);
            }   
        }
    }
    
    void on_touched_spit(GameObject spit)
    {
        tomahawk_is_magic = true;
        
        Camera.mainCamera.audio.clip = battle_music;
        Camera.mainCamera.audio.Play();
        Camera.mainCamera.audio.volume = 0.592f;
        // An earlier pending lose_magic is cancelled, so the new magic lasts its full 20 seconds.
        CancelInvoke("lose_magic");
        Invoke("lose_magic", 20.0f);
        
        Destroy(spit);
    }
    
    void lose_magic()
    {
        tomahawk_is_magic = false;
    }
    
    void equip_tomahawk()
    {
        has_tomahawk = true;
        // Runs the same particle check as Update, but right away on pickup.
        in_hand.SetActiveRecursively(has_tomahawk);
            
        if(magic_particles!=null)
        {
            if(tomahawk_is_magic && !magic_particles.active)
            {
                magic_particles.SetActiveRecursively(true);
            }
            else if(!tomahawk_is_magic && magic_particles.active)
            {
                magic_particles.SetActiveRecursively(false);
            }   
        }
    }
}
