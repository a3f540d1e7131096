/*
 * Plays the game through the scene that PopScene builds, on book.txt beside the test assembly.
 * Each test advances game time with Engine.Run, then checks the static comm fields, the activity's
 * records and the objects on screen. The constructor resets comm's counters and the quit flag,
 * then starts a fresh scene, because LoadScene clears every old object. The helpers read bubbles
 * as the children of "pops", toasts as TextMesh texts and panel texts by their parent's name.
 * Several tests set comm.score just short of a threshold and speak a word, so that a single match
 * ends the round.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The jobs, played on the sample book through the scene as the example builds it. One class: the
// game's state is static, so the tests run one at a time.
public class GameTests
{
    readonly ReaderActivity activity;

    public GameTests()
    {
        // Zeroed so that each test starts from the same score, deleted-word count and time,
        // whatever the previous test left.
        comm.score = comm.delWord = comm.useTime = 0;
        Application.hasQuit = false;
        // The scene is built, but no script has run yet; the first Start comes with the first
        // Engine.Run.
        activity = PopScene.Start(Path.Combine(AppContext.BaseDirectory, "book.txt"));
    }

    /// <summary>
    /// Read through Transform's enumeration of its children, so a popped bubble still counts until
    /// its removal at the end of a frame.
    /// </summary>
    static GameObject[] Bubbles() => GameObject.Find("pops").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
    static string[] Toasts() => Object.FindObjectsOfType<TextMesh>().Select(t => t.text).ToArray();
    static string[] Texts(string parent) => Object.FindObjectsOfType<Text>().Where(t => t.transform.parent.name == parent).Select(t => t.text).ToArray();

    void OnPage(int page)
    {
        // Setting the page first and then reloading makes the scene's scripts start on that page.
        // 0.1 s runs five frames of 0.02 s.
        activity.nextPage(page);
        SceneManager.LoadScene("pop");
        Engine.Run(0.1f);
    }

    // One point short of a win, the first bubble's word is read out.
    void Win()
    {
        // Any matched word adds at least one point to 99, so the round reaches 100 and is won.
        comm.score = 99;
        activity.hear(Bubbles()[0].GetComponentInChildren<Text>().text);
        Engine.Run(0.1f);
    }

    // Cancel hides the dialog; shown again, its other button is clicked.
    static void CancelThenClick(string dialog, string button)
    {
        var panel = GameObject.Find(dialog);
        PopScene.Click("cancel");
        Assert.False(panel.activeSelf);
        panel.SetActive(true);
        PopScene.Click(button);
    }

    [Fact]
    public void StartingAPageTakesTheBookAndAnnouncesIt()
    {
        Engine.Run(0.1f);
        Assert.True(activity.listening);
        // nextPageWord is bookInfo's last entry, the word count of page 3 when on page 1. Its "5"
        // reappears on the winner panel.
        Assert.Equal(("Bubble Words", "试用", 1, 7, "5"), (comm.BookName, comm.btype, comm.pageID, comm.trialEnd, comm.nextPageWord));
        Assert.Equal(new[] { "apple", "banana", "orange", "grape", "strawberry" }, comm.popTextS);
        Assert.Equal(5, comm.wordCount);
        Assert.Equal(new[] { "PAGE 1" }, Toasts());
    }

    [Fact]
    public void AToastRemovesItselfAfterOneAndAHalfSeconds()
    {
        // 1.4 s and 1.6 s fall on either side of the toast's 1.5 s lifetime.
        Engine.Run(1.4f);
        Assert.Equal(new[] { "PAGE 1" }, Toasts());
        Engine.Run(0.2f);
        Assert.Empty(Toasts());
    }

    [Fact]
    public void TheLauncherDropsABubbleOfAPageWordEveryThreeSeconds()
    {
        Engine.Run(0.1f);
        Assert.Single(Bubbles());
        Engine.Run(3);
        // The first bubble comes within the first 0.1 s, and one more after 3 s.
        Assert.Equal(2, Bubbles().Length);
        foreach (var bubble in Bubbles())
        {
            var word = bubble.GetComponentInChildren<Text>();
            Assert.Contains(word.text, comm.popTextS);
            Assert.Equal(word.text + "(Clone)", bubble.name);
            Assert.Equal(word.preferredWidth / 2 + 9.9f, bubble.GetComponent<CircleCollider2D>().radius, 3);
            Assert.InRange(bubble.transform.position.x, -10, 9);
            Assert.Equal(1, Math.Abs(bubble.GetComponent<Rigidbody2D>().velocity.x));
        }
        // With no word list, the launcher adds nothing for the next 3 s.
        comm.popTextS = null;
        Engine.Run(3);
        Assert.Equal(2, Bubbles().Length);
    }

    [Fact]
    public void ABubbleIsDrawnAsADiscOrARingOfItsFillAmount()
    {
        Engine.Run(0.1f);
        var circle = Bubbles()[0].GetComponent<DrawCircle>();
        Assert.Equal(360, circle.mesh.currentIndexCount / 3);
        circle.fill = false;
        circle.texture = new Texture2D(2, 2);
        // One frame is the shortest Run that reaches the end-of-frame rebuild of dirty graphics.
        Engine.Run(0.02f);
        Assert.Equal(720, circle.mesh.currentIndexCount / 3);
        circle.FillAmount = 0;
        Engine.Run(0.02f);
        Assert.Equal(0, circle.mesh.currentIndexCount);
    }

    [Fact]
    public void SpeakingAWordPopsEveryBubbleThatHoldsItAndAHundredPointsWin()
    {
        Engine.Run(0.1f);
        // For 6 s only "zebra" can be launched, which gives the two zebra bubbles matched below.
        comm.popTextS = new[] { "zebra" };
        Engine.Run(6);
        // 93, plus 5 for the first zebra, plus 2 (half of 5, rounded down) for the second, reaches
        // exactly 100.
        comm.score = 93;
        activity.hear("Zebra");
        // The first match scores the word's length, the second half of it.
        Assert.Equal(100, comm.score);
        Assert.Equal(2, comm.delWord);
        Assert.Equal(new[] { "Zebra", "+5", "+2" }, Toasts());
        var zebras = Bubbles().Where(b => b.name == "zebra(Clone)").ToArray();
        Assert.Equal(2, zebras.Length);
        Assert.All(zebras, b => Assert.Equal(new Color(1f, 0, 0, 0.23529412f), b.GetComponent<DrawCircle>().color));
        Assert.NotNull(GameObject.Find("winnerEnd"));
        Assert.False(activity.listening);
        // After 1.6 s the launcher is gone and the popped bubbles have been removed.
        Engine.Run(1.6f);
        Assert.Null(GameObject.Find("popLaunch"));
        Assert.DoesNotContain(Bubbles(), b => b.name == "zebra(Clone)");
    }

    [Fact]
    public void ABubbleDoesNotPopForAShortFragmentOrTwice()
    {
        Engine.Run(0.1f);
        comm.popTextS = new[] { "congratulations" };
        Engine.Run(3);
        // "tions" scores nothing, while "ations" scores its own 6 letters, not the 15 of
        // "congratulations".
        activity.hear("tions");
        Assert.Equal(0, comm.score);
        activity.hear("ations");
        Assert.Equal(6, comm.score);
        // Heard again while the popped bubble waits to be removed.
        Engine.Run(1);
        activity.hear("ations");
        Assert.Equal((6, 1), (comm.score, comm.delWord));
    }

    [Fact]
    public void TheInfoBarCountsSecondsTauntsAtZeroPointsAndOpensTheExitDialog()
    {
        Engine.Run(0.1f);
        Assert.Equal(new[] { "Bubble Words", "试用", "1", "0", comm.useTime.ToString() }, Texts("bookInfo"));
        // The seconds counted since the scene began, measured against game time. It must reach 20
        // within 19 to 21 s.
        float start = Time.time - comm.useTime;
        while (comm.useTime < 20)
            Engine.Run(0.02f);
        Assert.InRange(Time.time - start, 19, 21);
        // The "PAGE 1" toast expired long ago, so the one toast left is the zero-point taunt.
        Assert.Single(Toasts());
        PopScene.Click("close");
        CancelThenClick("exitUI", "exit");
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void AStackFromTheTopSensorToTheFloorLosesThePage()
    {
        Engine.Run(0.1f);
        var bubble = GameObject.Find("popLaunch").GetComponent<popLaunch>().pop;
        // Radius 50 on the template gives each clone under "pops" a world radius of 0.5. At x 12
        // the clones stay clear of the launched bubbles.
        bubble.GetComponent<CircleCollider2D>().radius = 50;
        var pops = GameObject.Find("pops").transform;
        // At y 2.2 this bubble reaches the sensor's lower edge at 2.5, since 0.3 is within its 0.5
        // radius, but it is far from the floor, so the page is not lost.
        Object.Instantiate(bubble, new Vector3(12, 2.2f), Quaternion.identity, pops);
        Engine.Run(1);
        Assert.Null(GameObject.Find("loserEnd"));
        // Clones at 1.4, 0.6, -0.2, -1.0, -1.8 and -2.6 lie 0.8 apart, within touching distance of
        // one another. The lowest one reaches the floor's top edge at -2.5, which closes the chain
        // from the sensor to the floor.
        for (float y = 1.4f; y > -3; y -= 0.8f)
            Object.Instantiate(bubble, new Vector3(12, y), Quaternion.identity, pops);
        Engine.Run(1);
        Assert.NotNull(GameObject.Find("loserEnd"));
        Assert.Null(GameObject.Find("popLaunch"));
        Assert.False(comm.gameActive);
        Assert.False(activity.listening);
        Assert.NotEmpty(GameObject.Find("loserText").GetComponent<Text>().text);
        // Its own Start wired next: page 3 has words and loads.
        PopScene.Click("next");
        Engine.Run(0.1f);
        // "next" from page 1 loads page 3, the page whose word count was announced, with the score
        // reset.
        Assert.Equal((3, 3, 0), (activity.page, comm.pageID, comm.score));
    }

    [Fact]
    public void TheWinnerPanelShowsTheRoundAndReplayStartsThePageAgain()
    {
        Engine.Run(2);
        var seconds = comm.useTime.ToString();
        Win();
        Assert.Equal(new[] { "Bubble Words", "试用", "1", seconds, comm.score.ToString(), "5", comm.delWord.ToString(), "挑战下一页词组5个" },
            Texts("winnerEnd"));
        Assert.Equal(new[] { "Bubble Words 第1页" }, Texts("winnerIMG"));
        // The cover's width of 30 is read from the PNG beside the book.
        Assert.Equal(30, GameObject.Find("bookIcon").GetComponent<Image>().sprite.texture.width);
        PopScene.Click("replay");
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("winnerEnd"));
        Assert.True(activity.listening);
        Assert.Equal((1, 0), (comm.pageID, comm.score));
    }

    [Fact]
    public void NextOnAPageWithoutWordsOffersTheNextOneWithWords()
    {
        // Page 2 has no words, so "next" from it leads to the dialog offering page 5.
        OnPage(2);
        Win();
        PopScene.Click("next");
        Engine.Run(0.1f);
        Assert.Equal(new[] { "该页面没有可用内容 \n是否换去5页" }, Texts("emptyPage"));
        CancelThenClick("emptyPage", "pageTurning");
        Engine.Run(0.1f);
        Assert.Equal((5, 5), (activity.page, comm.pageID));
        Assert.Null(GameObject.Find("emptyPage"));
    }

    [Fact]
    public void NextWhereNoPageOnHasWordsEndsTheBook()
    {
        // No page after 5 has words, so checkPage returns -100 and the end-of-book dialog opens.
        OnPage(5);
        Win();
        PopScene.Click("next");
        CancelThenClick("pageEnd", "changeBook");
        Assert.Equal(new[] { "checkPage", "reBackTostore" }, activity.asked);
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void NextPastTheTrialEndOfATrialBookAsksForPayment()
    {
        OnPage(6);
        Win();
        PopScene.Click("next");
        CancelThenClick("payHint", "goPay");
        Assert.Equal(new[] { "reBackPay" }, activity.asked);
        Assert.True(Application.hasQuit);
        // The reader grants no payment, so the book stays a trial.
        Assert.Equal("试用", activity.bookInfo()[1]);
    }
}
