/*
 * Each frame, turns the object gradually toward the input-axis direction and moves its Rigidbody
 * along the new facing, stopping it when both axes read zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    private Rigidbody rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void Movement()
    {
        float speed = 7.5f;
        float xVelocity = Input.GetAxis("Horizontal") * speed;
        float zVelocity = Input.GetAxis("Vertical") * speed;
        float rotSpeed = 10f;
        float rotOffset = 0f;

        Vector3 direction = new Vector3(xVelocity,0f,zVelocity);
        // Adding and subtracting the position cancels out, so this is just the input vector.
        Vector3 currentDirection = transform.position + direction - transform.position;
        // Radians of turn allowed this frame; at 60 fps, 10 × 1/60 ≈ 0.17.
        float angle = rotSpeed * Time.deltaTime;
        Vector3 targetDirection = Vector3.RotateTowards(transform.forward, currentDirection, angle, rotOffset);
        
        transform.rotation = Quaternion.LookRotation(targetDirection);

        if (xVelocity != 0 || zVelocity != 0) {
            // With rotOffset zero, targetDirection keeps forward's unit length, so speed stays 7.5
            // even on diagonals.
            rb.velocity = targetDirection * speed;
        } else {
            rb.velocity = Vector3.zero;
        }
    }

    private void Update()
    {
        Movement();
    }
}
