// Stand-in for the Standard Assets' CharacterMotor (first-person walker): each frame it moves the
// object's CharacterController by the "Horizontal" and "Vertical" axes, at most at the movement
// limits, in the object's facing. Nothing else (no jumping, sliding or gravity).
using UnityEngine;

public class CharacterMotorMovement
{
    public float maxForwardSpeed = 10f;
    public float maxSidewaysSpeed = 10f;
    public float maxBackwardsSpeed = 10f;
}

public class CharacterMotor : MonoBehaviour
{
    public CharacterMotorMovement movement = new CharacterMotorMovement();

    void Update()
    {
        float h = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 1f);
        float v = Mathf.Clamp(Input.GetAxis("Vertical"), -1f, 1f);
        Vector3 local = new Vector3(h * movement.maxSidewaysSpeed, 0f, v * (v > 0f ? movement.maxForwardSpeed : movement.maxBackwardsSpeed));
        ((CharacterController)GetComponent(typeof(CharacterController))).SimpleMove(transform.TransformDirection(local));
    }
}
