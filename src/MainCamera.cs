/*
 * Starts speech recognition on the Android activity, loads book and page data into comm, and
 * scores recognised phrases against the bubbles under "pops". speech handles each phrase: matching
 * bubbles turn red, add to comm.score and are destroyed after 1.5 s. A score of 100 or more opens
 * the winner panel. Scores and messages appear as clones of the scoreobj Toast under mcavas.
 */
using System;
using UnityEngine;


public class MainCamera : MonoBehaviour
{
	public Toast scoreobj;
    public Canvas mcavas;

    public winnerEnd pwinnerEnd;
    void Start()
    { 
         speech_start();
    }
    public void speech_start(){
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");
        jo.Call("speech_start");

        // A non-empty bookInfo is read as five entries: name, type, page id, trial end page and
        // next-page word count. int.Parse throws if entry 2 or 3 is not a whole number.
        string[] bookinfo= jo.Call<string[]>("bookInfo");
        if(bookinfo.Length>0){
            comm.BookName = bookinfo[0];
            comm.btype = bookinfo[1];
            comm.pageID = int.Parse(bookinfo[2]);
            comm.trialEnd = int.Parse(bookinfo[3]);
            comm.nextPageWord = bookinfo[4];
        }

        string[] popTextS = jo.Call<string[]>("popTexts",comm.pageID);
        comm.popTextS = popTextS;
        comm.wordCount = popTextS.Length;
        comm.gameActive = true;
        // The page label goes through speech, so it shows as a toast and is also matched against
        // any bubbles already present.
        speech("PAGE " + comm.pageID.ToString());
    }
    public void speech(string speech){
        int popCount=0;
        int score=0;
        showToast(speech);
        GameObject go  = GameObject.Find("pops");
        foreach (Transform child in go.transform)
        {
            string popText = child.gameObject.name.ToLower();
            // Instantiate appends "(Clone)", 7 characters, to each bubble name. A 22-character
            // name needs speech longer than (22-7)/3 = 5 characters, so short fragments don't pop
            // long words. A bubble already popped stays red until removed and doesn't match again.
            if (popText.Replace(" ",string.Empty).Replace("\n",string.Empty).Contains(speech.Replace(" ",string.Empty).ToLower()) 
                && speech.Length > (popText.Length - 7) / 3 
                && child.GetComponent<DrawCircle>().color != new Color(1f, 0, 0, 0.23529412f)
            ){
                popCount++;
                GameObject popObject = child.gameObject;
                popObject.GetComponent<DrawCircle>().color = new Color(1f, 0, 0, 0.23529412f);
                // The first bubble a phrase matches scores the phrase's full length, and later
                // ones in the same call score half, rounded down: "apple" matching two bubbles
                // gives +5, then +2.
                if (popCount>1){
                    score = speech.Length / 2;
                }else{
                    score = speech.Length;
                }
                
                comm.score+=score;
                comm.delWord++;
                // The text is written to the scoreobj template before cloning, so the clone shows
                // this score.
                scoreobj.GetComponent<TextMesh>().text = "+"+score.ToString();
                scoreobj.transform.position = popObject.transform.position;
                Instantiate(scoreobj, popObject.transform.position, Quaternion.identity, mcavas.transform);
                Destroy(child.gameObject,1.5f);

            }
        }

        // This is checked after every phrase, so ShowWinnerUI runs again for each phrase once 100
        // is reached; its activeSelf guard turns those later calls into no-ops.
        if(comm.score>=100){
            ShowWinnerUI();
        }
        
    }
    private void showToast(string showText)
    {
        if (!string.IsNullOrEmpty(showText))
        {
            scoreobj.GetComponent<TextMesh>().text = showText;
            
            Instantiate(scoreobj, Vector3.zero, Quaternion.identity, mcavas.transform);
        }
    }
	
    public void ShowWinnerUI()
    {
        if (!pwinnerEnd.gameObject.activeSelf)
        {
            // Destroying the launcher also ends its repeating firePop calls, and setting
            // gameActive to false stops the bookHint timer.
            Destroy(GameObject.Find("popLaunch"));
            pwinnerEnd.gameObject.SetActive(true);
            comm.gameActive = false;
            
        }
    }
}
