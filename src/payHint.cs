/*
 * Trial-limit dialog: goPay calls the activity's reBackPay method and then quits the application;
 * cancel only hides the dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 

public class payHint : MonoBehaviour
{
    public void goPay(){
        
        AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");

        jo.Call("reBackPay");

        Application.Quit();
    }
    public void cancel(){
        gameObject.SetActive(false);
    }
}
