/*
 * Result panel for a lost round, opened by topTrigger. Start wires the replay and next buttons and
 * loads the book cover from the activity. OnEnable runs each time the panel is shown; it stops
 * speech recognition and fills the labels from comm. next moves two pages on and routes to the pay
 * hint, the empty-page dialog, the end-of-book dialog or a fresh "pop" scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class loserEnd : MonoBehaviour
{
    public Button BTreplay;
	public Button BTnext;
	public payHint goPay;
	public emptyPage pemptyPage;
	public pageEnd ppageEnd;
	public Toast ptoast;
	private Image bookIcon;
	string[] loserText={"光荣牺牲","沉痛悼念","永远怀念","死的光荣","花好月圆","永垂不朽","驾鹤西游","龙驭归天","圆寂"};
	void Start()
    {
		BTreplay.onClick.AddListener(replay);
        BTnext.onClick.AddListener(next);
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
		// Children are matched by name; loserIMG gets a random line from loserText.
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
					i.GetComponent<Text>().text = "下一页词组"+comm.nextPageWord.ToString()+"个";
				break;
			case "loserIMG":
				Text losertext = i.Find("loserText").GetComponent<Text>();
				losertext.text = loserText[Random.Range(0,loserText.Length)];
				break;
            }
        }

	}

	public void replay(){
		SceneManager.LoadScene("pop");
		// LoadScene finishes on a later frame, so resetting the score after the call still takes
		// effect before the new round.
		comm.score=0;
	}
	public void next(){
		comm.pageID=comm.pageID+2;
		comm.score=0;
		// For the trial type, going past trialEnd opens the pay hint and skips the page check.
		if (comm.btype.Equals("试用") && comm.pageID>comm.trialEnd){
			goPay.gameObject.SetActive(true);
			return;
		}
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic <AndroidJavaObject>("currentActivity");

		// Example: from page 4, pageID becomes 6. If checkPage(6) returns 6, that page loads. If
		// it returns 8, pageID becomes 8 and the empty-page dialog offers page 8. If it returns
		// -100, the end-of-book dialog opens.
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
		// A null array leaves the bookIcon Image unchanged.
		if(pbyte!=null)
		{
			// This size is only a placeholder: LoadImage resizes the texture to the decoded image,
			// and the sprite covers all of it with a centred pivot.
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
	private void showToast(string showText)
    {
        if (!string.IsNullOrEmpty(showText))
        {
            ptoast.GetComponent<TextMesh>().text = showText;
            
            Instantiate(ptoast, Vector3.zero, Quaternion.identity, transform.parent);
        }
    }
}
