/*
 * Exit dialog: exit quits the application, cancel only hides the dialog.
 */
using UnityEngine;

public class exitUI : MonoBehaviour
{
    public void exit(){
		Application.Quit();
	}
    public void cancel(){
        gameObject.SetActive(false);
    }

}
