/*
 * Result panel for a won round, opened from MainCamera once the score reaches 100. Start loads the
 * book cover from the activity. OnEnable runs each time the panel is shown; it stops speech
 * recognition and fills the labels from comm. next moves two pages on and picks the pay hint, the
 * empty-page dialog, the end-of-book dialog or a new "pop" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
 
public class winnerEnd : MonoBehaviour

{
	public payHint goPay;
	public emptyPage pemptyPage;
	public pageEnd ppageEnd;
    private Image bookIcon;


	void Start()
    {
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");
		var picByte = jo.Call<byte[]>("bookIcon");
		Byte2Sprite(picByte);
    }
	void OnEnable()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");
		jo.Call("speech_stop");
		foreach (Transform i in transform)
        {
            switch (i.name)
            {
			case "bookName":
					i.GetComponent<Text>().text = comm.BookName;
				break;
			case "btype":
					i.GetComponent<Text>().text = comm.btype;
				break;
			case "currentPage":
				i.GetComponent<Text>().text = comm.pageID.ToString();
				break;
			case "useTime":
				i.GetComponent<Text>().text = comm.useTime.ToString();
				break;
			case "endScore":
				i.GetComponent<Text>().text = comm.score.ToString();
				break;
			case "wordCount":
				i.GetComponent<Text>().text = comm.wordCount.ToString();
				break;
			case "delWord":
					i.GetComponent<Text>().text = comm.delWord.ToString();
				break;
			case "nextHint":
					i.GetComponent<Text>().text = "挑战下一页词组"+comm.nextPageWord.ToString()+"个";
				break;
			case "winnerIMG":
				Text winnertext = i.Find("winnerText").GetComponent<Text>();
				// The winner label shows the book name and the current page.
				winnertext.text = comm.BookName +" 第"+comm.pageID.ToString()+"页";
				break;
            }
        }

	}
	public void replay(){
		SceneManager.LoadScene("pop");
		// The reset after LoadScene still applies, because the new scene loads on a later frame.
		comm.score=0;
	}
	public void next(){
		comm.pageID=comm.pageID+2;
		comm.score=0;
		if (comm.btype.Equals("试用") && comm.pageID>comm.trialEnd){
			goPay.gameObject.SetActive(true);
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");

		// A result of -100 or lower means no page. A different page number is stored and offered
		// through the empty-page dialog.
		comm.contentPage = jo.Call<int>("checkPage",comm.pageID);
		if (comm.contentPage>-100){
			if (comm.contentPage==comm.pageID){
				jo.Call("nextPage", comm.pageID);
				SceneManager.LoadScene("pop");
			}else{
				comm.pageID = comm.contentPage;
				pemptyPage.gameObject.SetActive(true);
			}
		}else{
			ppageEnd.gameObject.SetActive(true);
		}
		
	}
	private void Byte2Sprite(byte[] pbyte)
	{
		if(pbyte!=null)
		{
			int mWidth=300;
			int mHeight=400;
			//创建一个Texture2D对象
			Texture2D tempTexture2D =new Texture2D(mWidth,mHeight);
			tempTexture2D.LoadImage(pbyte);
			//通过tempTexture创建出一个精灵图片Sprite
			Sprite tempSprite = Sprite.Create(tempTexture2D,new Rect(0,0,tempTexture2D.width,tempTexture2D.height),new Vector2(0.5f,0.5f));
			this.bookIcon=transform.Find("bookIcon").GetComponent<Image>();
			this.bookIcon.sprite = tempSprite;
		}
	}
}
