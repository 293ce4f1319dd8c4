/*
 * While the left mouse button is held, moves Target's rigidbody toward a point Distance units
 * along the camera ray through the cursor.
 */
using UnityEngine;

public class test : MonoBehaviour {
    public GameObject Target;
    public float Distance = 10.0f;

    Vector3 multiplier;
    bool isMouseDown;
    // Use this for initialization
    void Start () {
        // This is computed once, so later changes to Distance have no effect; with Distance 10 the
        // vector is (10,10,10).
        multiplier = new Vector3(Distance, Distance, Distance);
    }
	
	// Update is called once per frame
	void Update () {
        if (isMouseDown) {
            if(Input.GetMouseButtonUp(0)) {
                isMouseDown = false;
            }
        }else{
        if (Input.GetMouseButtonDown(0))
            isMouseDown = true;
        }

        if(isMouseDown)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 targetDirection = ray.direction;
            // ray.direction has unit length, so this uniform scale puts the target point Distance
            // units from the ray origin.
            targetDirection.Scale(multiplier);
            Vector3 targetLocation = ray.origin + targetDirection;
            // Each frame's step is capped at 1 unit, so a target 5 units away moves 1 unit, while
            // one 0.4 away is reached exactly.
            Vector3 movePosition = Vector3.MoveTowards(Target.transform.position, targetLocation, 1);
            Debug.Log("Move Position: " + movePosition.ToString());
            Target.rigidbody.MovePosition(Vector3.MoveTowards(Target.transform.position, targetLocation, 1));
        }
        
	}

    void FixedUpdate(){
    }
}
