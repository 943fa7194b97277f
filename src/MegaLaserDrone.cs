/*
 * Moves this object each frame along direction in its own local space, at speed times the length
 * of direction per second.
 */
using UnityEngine;

public class MegaLaserDrone : MonoBehaviour
{
    private Transform _transform;
    public Vector3 direction;
    public float speed;

    void Start ()
    {
        _transform = transform;
    }

    void Update ()
    {
        _transform.Translate(direction * Time.deltaTime * speed);
    }

}
