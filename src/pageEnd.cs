/*
 * End-of-book dialog: changeBook calls the activity's reBackTostore method and then quits the
 * application; cancel hides the dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class pageEnd : MonoBehaviour
{
    public void changeBook()
    {
        AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");

        
        jo.Call("reBackTostore");
        Application.Quit();
		
        
    }
    
    public void cancel(){
        gameObject.SetActive(false);
    }
}
