using UnityEngine;

public class CameraController : MonoBehaviour {


    public GameObject Target;
    public float Speed;
    Vector3 moveVelocity = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        if (Target == null)
            Target = GameManager._instance.GetPlayer();
    }

    // Update is called once per frame
    void FixedUpdate()
    {

        if (Target == null)
            Target = GameManager._instance.GetPlayer();
        float targetx = Target.transform.position.x;
        float targety = Target.transform.position.y;

        // z is held at -20 whatever the target's depth.
        Vector3 targetPosition = new Vector3(targetx, targety, -20);
        // The damping velocity carries over from step to step. Speed is the smooth time.
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref moveVelocity, Speed);

    }
}
