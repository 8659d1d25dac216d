using UnityEngine;

public class LevelScoller : MonoBehaviour {

    public float scrollSpeed;
    public float tileSizeZ;

    private Vector3 startPosition;

    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Repeats from 0 to tileSizeZ; for example speed 2 at 3 s with tile size 5 gives an offset
        // of 1.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
        transform.position = startPosition - Vector3.right * newPosition;
    }
}
