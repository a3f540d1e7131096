using UnityEngine;

/// <summary>
/// Floating text used for scores and messages.
/// </summary>
public class Toast : MonoBehaviour
{
    private TextMesh textMesh;

    private Vector3 targetPosition;

    private float destroyTime;

    private GameObject mCamera;

    private Color[] colors = new Color[] { Color.red, Color.yellow, Color.blue,  Color.green,Color.white };

    // Use this for initialization
    void Start()
    {
        // Each copy removes itself 1.5 s after it spawns.
        Destroy(gameObject, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
