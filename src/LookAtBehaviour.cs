/*
 * A coroutine turns a transform toward the player a little each frame and casts a ray along where
 * it faces. When the ray hits an object tagged Player, a set message is sent to another script.
 * StartLookAtTarget restarts the loop by name and StopLookAtTarget halts it. The player is fetched
 * from GameManager.playerTransform.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Look at the player and notify when it is focused
/// </summary>

public class LookAtBehaviour : MonoBehaviour
{
    public Transform _transform;
    public float speed=1;

    private Transform _target;
    private Transform _anim;

    [Header ("Look Ray")]
    public float rayDistance;
    public LayerMask rayLayerMask;

    [Header ("Notify script when target is focused")]
    public MonoBehaviour notifyOnTargetFocused;
    public string onTargetFocusedMessage;

    private Vector3 targetDir;
    private float step;
    private Vector3 newDir;

    // Look and start follow target player
    public void StartLookAtTarget ()
    {
        // Stopping first keeps repeated starts from running two loops at once.
        StopCoroutine ("LookAtTarget");
        StartCoroutine ("LookAtTarget");
    }

    // Stop look and follow target player
    public void StopLookAtTarget ()
    {
        StopCoroutine ("LookAtTarget");
    }

    IEnumerator LookAtTarget ()
    {
        while (true)
        {
            if (_target)
            {
                targetDir = _target.position - _transform.position;

                // Maximum turn this frame in radians, so speed is radians per second; speed 1 at
                // 60 fps turns about 0.017 rad per frame.
                step = speed * Time.deltaTime;

                // look
                newDir = Vector3.RotateTowards(_transform.forward, targetDir, step, 0.0f);
                _transform.rotation = Quaternion.LookRotation(newDir);

            }
            else if (!_target)
            {
                // Turning starts only on the frame after the target is found.
                _target = GameManager.playerTransform;
            }

            Ray ray = new Ray(_transform.position, _transform.forward);

            Debug.DrawRay(_transform.position, _transform.forward * rayDistance, Color.red);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, rayDistance, rayLayerMask))
            {

                if (hit.transform.tag == "Player")
                {
                    // This is sent on every frame the ray keeps hitting the player, not once.
                    notifyOnTargetFocused.SendMessage(onTargetFocusedMessage);
                }
            }

            yield return null;
        }

    }
}
