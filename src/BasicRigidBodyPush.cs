using UnityEngine;

public class BasicRigidBodyPush : MonoBehaviour
{
    [Range(0.5f, 5f)]
    public float strength = 1.1f;                // The force the object is pushed with.
    public LayerMask pushLayers;                 // Which layers should be effected.
    public bool canPush;                         // Whether the character can push objects away.


    /// <summary>
    /// Only called for a CharacterController on this object when its movement touches a collider.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (canPush) PushRigidBodies(hit);
    }


    private void PushRigidBodies(ControllerColliderHit hit)
    {
        // make sure we hit a non kinematic rigidbody
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body == null || body.isKinematic) return;

        // make sure we only push desired layer(s)
        var bodyLayerMask = 1 << body.gameObject.layer;
        if ((bodyLayerMask & pushLayers.value) == 0) return;

        // We dont want to push objects below us
        if (hit.moveDirection.y < -0.3f) return;

        // Calculate push direction from move direction, horizontal motion only
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        // Apply the push and take strength into account
        body.AddForce(pushDir * strength, ForceMode.Impulse);
    }
}
