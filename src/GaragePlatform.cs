using UnityEngine;

/// <summary>
/// Spins the garage display about its y axis by rotateSpeed degrees per second.
/// </summary>
public class GaragePlatform : MonoBehaviour
{
    Vector3 currentAngles;
    [SerializeField] float rotateSpeed = 4f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        currentAngles = transform.localEulerAngles;
        currentAngles.y += Time.deltaTime * rotateSpeed;
        transform.localEulerAngles = currentAngles;
    }
}
