/*
 * Spins the menu truck: while the left mouse button is held, horizontal mouse motion turns it
 * about its own up axis, otherwise it turns 0.5° every frame; moveToPos glides it to a target
 * through Movement.
 */
using UnityEngine;
using System.Collections;

public class MoveTruck : MonoBehaviour
{
    private bool rotating;

    void Start()
    {
        
    }


    void Update()
    {        
        RaycastHit hit;
        // rotating is set here but nothing reads it.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            if (hit.transform.gameObject.name == "truck") 
            {
                rotating = true;
                Debug.Log(hit.transform.gameObject.name);
            }
        }

        if (Input.GetMouseButton(0))
        {
            float diffx = -Input.GetAxis("Mouse X");
            
            float speedx = 10f;

            // At speed 10 a Mouse X of 0.3 turns it -3°; multiplying on the right rotates about
            // the local up axis.
            transform.rotation *= Quaternion.AngleAxis(diffx * speedx, Vector3.up);           
        }
        else 
        {
            transform.Rotate(0, 0.5f, 0);
            rotating = false;
        }
        
    }

    public void moveToPos(Vector3 target)
    {
        // Started by name, so a new target first stops an earlier Movement still running.
        StopCoroutine("Movement");
        StartCoroutine("Movement", target);
    }

    IEnumerator Movement(Vector3 target)
    {
        // MoveTowards never overshoots, so at 100 units a second (about 1.7 a frame at 60 fps) the
        // loop ends within 0.05 of the target.
        while (Vector3.Distance(transform.position,target)>0.05f)
        {
            float step = 100 * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target, step);
            yield return null;
        }
    }
}
