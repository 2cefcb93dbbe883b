/*
 * Moves the background down at speed units per second, and each time it has fallen a full
 * tileLength below its start, lifts it back by one tile.
 */
using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    public static ScrollBackground current;
    [HideInInspector] public float speed;
    [SerializeField] private float tileLength = 10;
    private float startY;

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        startY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 v = transform.position;
        v.y -= speed * Time.deltaTime;
        if (v.y <= startY - tileLength)
            v.y += tileLength;
        transform.position = v;
    }
}
