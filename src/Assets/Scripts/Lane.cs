/*
 * Each frame moves every active object tagged Object whose x exactly equals this lane's x down by
 * Speed units per second.
 */
using UnityEngine;

public class Lane : MonoBehaviour
{
    [HideInInspector] public float Speed;

    // Update is called once per frame
    void Update()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Object"))
        {
            if (obj.transform.position.x == transform.position.x)
            {
                Vector3 v = obj.transform.position;
                v.y -= Speed * Time.deltaTime;
                obj.transform.position = v;
            }
        }
    }
}
