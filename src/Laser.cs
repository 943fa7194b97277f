/*
 * On entering a trigger with a collider tagged Player, plays a spark sound at this object's
 * position and sends that collider a TakeDamage message carrying this laser's damage value.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class Laser : MonoBehaviour
{
    private Transform _transform;

    public int damage = 30;

    void Start()
    {
        _transform = transform;
    }
    /// <summary>
    /// Colliders with any other tag are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            MasterAudio.PlaySound3DAtVector3AndForget("Spark", _transform.position);
            Attack attack = new Attack();
            attack.damage = damage;
            //player
            other.SendMessage("TakeDamage", attack);
        }
    }
}
