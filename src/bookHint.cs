/*
 * Refreshes the book, page, score and time labels under the "bookInfo" child from comm every
 * frame, and advances comm.useTime about once a second while the game is active. While the score
 * stays 0 it shows a random line from overTime every 20 ticks. close opens the exit dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class bookHint : MonoBehaviour
{
    public  MainCamera mcamera;
    public exitUI pexit;
    public winnerEnd pWinEnd;
    public Toast ptoast;
    private float lastTime;
    private string[] overTime={"你喊啊","你吼啊","你叫啊","有本事你叫我名子啊","我叫你你敢答应吗","读出泡泡中的英文","我只要三分之一","让我听到你的声音","你是猴子请来的救兵吗"};
    void Start()
    {
        comm.gameActive = true;
    }

    void Update()
    {
    
        foreach (Transform i in transform.Find("bookInfo"))
        {
            switch (i.name)
            {
                case "bookName":
                    i.GetComponent<Text>().text = comm.BookName;
                    break;
                case "btype":
                    i.GetComponent<Text>().text = comm.btype;
                    break;
                case "page":
                    i.GetComponent<Text>().text = comm.pageID.ToString();
                    break;
                case "pscore":
                    i.GetComponent<Text>().text = comm.score.ToString();
                    break;
                case "useTime":
                    if (comm.gameActive)
                    {
                        // lastTime starts at 0, so the first tick comes after one second. useTime
                        // counts ticks, not exact seconds.
                        if (Time.time > this.lastTime+1)
                        {
                            comm.useTime++;
                            this.lastTime = Time.time;
                            i.GetComponent<Text>().text = comm.useTime.ToString();
                            // With score 0 this fires at ticks 20, 40, 60 and so on.
                            if (comm.useTime > 1 && comm.useTime % 20==0 && comm.score==0)
                            {
                                showToast(overTime[Random.Range(0,overTime.Length)]);
                            }
                        }
                    }
                    else
                    {
                        // Outside a game the counter is held at 1.
                        comm.useTime = 1;
                    }
                    break;
            }
        } 
        

        }
    public void close()
    {
        pexit.gameObject.SetActive(true);
    }
    private void showToast(string showText)
    {
        if (!string.IsNullOrEmpty(showText))
        {
            ptoast.GetComponent<TextMesh>().text = showText;
            // The toast is parented to this object's parent, so it shows beside the panel.
            Instantiate(ptoast, Vector3.zero, Quaternion.identity, transform.parent);
        }
    }


}
