using UnityEngine;

/// <summary>
/// Holds one hook's current belt side and its measured sprite size.
/// </summary>
public class HookController : MonoBehaviour
{
    public Side side;

    private Vector3 size;

    public Side Side { get => side; set => side = value; }
    public Vector3 Size { get => size; set => size = value; }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
