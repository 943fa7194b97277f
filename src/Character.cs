/*
 * Caches the transform and records the parent as spawn root and the starting hp as initHP when the
 * character starts.
 */
using UnityEngine;

public class Character : MonoBehaviour
{
    [HideInInspector]
    public Transform spawnRoot;
    [HideInInspector]
    public int initHP;
    [HideInInspector]
    public Transform _transform;
    public int hp = 100;
    private void Start()
    {
        _transform = transform;
        // A character with no parent leaves spawnRoot unset.
        if (_transform.parent != null)
        {
            spawnRoot = _transform.parent;
        }
        initHP = hp;
    }
}
