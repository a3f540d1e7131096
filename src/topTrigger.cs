/*
 * Detects when a bubble has settled and the stack under it reaches the object named "bottom", then
 * opens the lose panel. OnCollisionEnter2D records the latest bubble and its position,
 * OnCollisionStay2D tests it every 0.5 s, and findFloor walks down through overlapping bubbles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class topTrigger : MonoBehaviour
{
	public loserEnd loserEnd;
	
	private GameObject endingO;
	private bool isend=false;
	private float jishi = 0.5f;
	private Vector3 popPosition;

	void OnCollisionEnter2D(Collision2D coll)
	{
		popPosition = coll.transform.position;
		endingO = coll.gameObject;
	}

	void OnCollisionStay2D(Collision2D coll)
	{
		// All contacts share this one timer, so it runs down faster when several bubbles are
		// touching.
		jishi -= Time.deltaTime;
		if (jishi <= 0 && coll.gameObject == endingO)
		{   
			jishi = 0.5f;
			// The position is compared with where contact began: a bubble that moved less than
			// 0.35 units counts as settled.
			if (Vector3.Distance(popPosition,coll.transform.position) < 0.35f)
			{
				findFloor(coll.collider);
				if(isend){
					ShowEndUI();
					isend=false;
				}
			}
		}
	}
	private void findFloor(Collider2D collPre)
	{
		float radius = collPre.GetComponent<CircleCollider2D>().radius/100;
		
		Collider2D[] cc = Physics2D.OverlapCircleAll(collPre.transform.position, radius);
		
		if (cc.Length == 0)
		{
			return;
		}
		//默认 collNext的 y 坐标为碰撞数组的首个值的y 坐标   临时存储 碰撞检测到的最小位置
		Collider2D collNext = cc[0];
		// Picks the lowest collider in the overlap. "bottom" ends the search as a loss, another
		// "pop" continues the walk from it, and anything else stops.
		foreach (Collider2D c in cc)
		{
			Vector3 ccPos = c.transform.position;
			if (ccPos.y < collNext.transform.position.y)
			{
				collNext = c;
			}
		}
		
		if (collNext.name =="bottom")
		{
			isend=true;
			return;
		}else if (collNext.tag == "pop" && collNext != collPre)
		{
			findFloor(collNext);
		}
		
	}
    
    public void ShowEndUI()
    {
        if (!this.loserEnd.gameObject.activeSelf)
        {
            // Same shutdown as the win path: the launcher is destroyed, the panel is shown once,
            // and gameActive becomes false.
            Destroy(GameObject.Find("popLaunch"));
            this.loserEnd.gameObject.SetActive(true);
            comm.gameActive = false;
        }
    }


	
}
