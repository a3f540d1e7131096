using UnityEngine;

public class pop : MonoBehaviour
{
    private Rigidbody2D m_rigidbody = null;
    // Start is called before the first frame update
    void Start()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        // Integer Range gives -10..9, so 9 of 20 values push right and 11 push left.
        int coin = UnityEngine.Random.Range(-10, 10);
        if (coin > 0)
        {
            //向右施加力
            m_rigidbody.AddForce(Vector2.right, ForceMode2D.Impulse);
        }
        else
        {
            //向左施加力
            m_rigidbody.AddForce(Vector2.left, ForceMode2D.Impulse);
        }
    }
}
