/*
 * Dialog that offers a jump to comm.contentPage when the requested page has nothing to play.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class emptyPage : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Start runs only on the first enable, so the label shows contentPage as it was at that
        // moment.
        transform.Find("exitHint").GetComponent<Text>().text = "该页面没有可用内容 \n是否换去" + comm.contentPage+ "页";
    }
    public void pageTurning()
    {
        AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");
        // Tells the activity which page to open, then reloads "pop", where MainCamera.speech_start
        // asks the activity for that page's data.
        comm.pageID = comm.contentPage;
        jo.Call("nextPage", comm.pageID);
        SceneManager.LoadScene("pop");
    }
    public void cancel(){
        gameObject.SetActive(false);
    }
}
