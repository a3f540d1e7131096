/*
 * Spawns word bubbles from comm.popTextS under parentCanvas: one right away, then one every 3 s,
 * until the win or lose handling destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class popLaunch : MonoBehaviour
{
    public GameObject parentCanvas;
    public GameObject pop;
    void Start()
    {
        firePop();
        // Spawns one bubble every 3 s after the one above, until this object is destroyed.
        InvokeRepeating("firePop", 3f, 3f);
    }

    void firePop(){
        if (comm.popTextS!=null){
            // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length-1.
            var index=UnityEngine.Random.Range(0,comm.popTextS.Length);
            string popText = comm.popTextS[index];
            this.pop.GetComponentInChildren<Text>().text = popText;
            // The template is edited before cloning. Its name becomes the word, which
            // MainCamera.speech matches against, and its collider radius becomes half the text
            // width plus 9.9, so longer words make bigger bubbles.
            this.pop.name = popText;
            var width = this.pop.GetComponentInChildren<Text>().preferredWidth;
            this.pop.GetComponent<CircleCollider2D>().radius = width / 2 + 9.9f;
            // An integer x from -10 to 9; only the launcher's x changes.
            int spawnX = UnityEngine.Random.Range(-10, 10);
            transform.position = new Vector3(spawnX ,transform.position.y);
            Instantiate(this.pop, transform.position, Quaternion.identity,parentCanvas.transform);
        }
        
    }
    


}
