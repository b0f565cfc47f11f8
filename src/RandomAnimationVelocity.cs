/*
 * Every 10 seconds, starting at once, sets this object's Animator speed to a random value between
 * minVelocity and maxVelocity, 0.9 to 1.1 by default.
 */
using UnityEngine;

public class RandomAnimationVelocity : MonoBehaviour
{
    private Animator anim;

    public float minVelocity = .9f;
    public float maxVelocity = 1.1f;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        InvokeRepeating("ChangeVelocity",0f,10f);
    }

    void ChangeVelocity()
    {
        anim.speed = Random.Range(minVelocity, maxVelocity);
    }
}
