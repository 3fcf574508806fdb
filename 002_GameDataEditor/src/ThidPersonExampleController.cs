using UnityEngine;


/// <summary>
/// Controls a person and makes it move.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class ThidPersonExampleController : MonoBehaviour
{
    public float MovementSpeed = 10f;

    private Transform _mainCameraTransform;
    private Transform _transform;
    private CharacterController _characterController;

    private void OnEnable()
    {
        _mainCameraTransform = Camera.main.GetComponent<Transform>();
        _characterController = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
    }

    public void Update()
    {
        // The vertical axis goes into y here; it is moved into the ground plane by the camera
        // transform below.
        Vector3 inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
        Vector3 movementVector = Vector3.zero;
        // Small inputs are treated as none, which keeps the facing direction unchanged when the
        // stick is idle.
        if ( inputVector.sqrMagnitude > 0.001f) // If input vector is greater than zero
        {

            movementVector = _mainCameraTransform.TransformDirection(inputVector); // Inputvector times the trasform direction of the camera.
            // Flattening before Normalize keeps speed the same whatever the camera pitch.
            movementVector.y = 0; // Y of input vector becomes zero.
            movementVector.Normalize();
            _transform.forward = movementVector;

        }
        // Since move works in units per second must multiply result by deltatime to achive per frame calls.
        movementVector = movementVector * MovementSpeed + Physics.gravity;
        // MovementSpeed scales horizontal motion in units per second, and gravity is added on top.
        _characterController.Move(movementVector * Time.deltaTime);
    }
}
