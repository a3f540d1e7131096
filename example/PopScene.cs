/*
 * Builds the scene "pop" in code, then gives the host three ways to work with it: start it, click
 * a button and print the screen. Build makes an inactive holder for the bubble and toast
 * templates, a world-space canvas with hidden dialog panels linked to one another, the camera, the
 * info bar, the launcher, the floor and the top sensor. Start installs a ReaderActivity as
 * UnityPlayer.currentActivity, registers Build under "pop" and loads it, so the objects exist only
 * once Start has run. Click and Print find objects by name among the active ones, so hidden panels
 * are neither clickable nor printed.
 */
using System;
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The scene "pop", built in code as the scene file would hold it, and the host's side of playing it.
/// </summary>
public static class PopScene
{
    /// <summary>
    /// Sets the app's activity on the book, registers the scene and loads it.
    /// </summary>
    public static ReaderActivity Start(string book)
    {
        // The activity is installed before loading, so it is already in place when the scene's
        // scripts first run.
        var activity = new ReaderActivity(book);
        UnityPlayer.currentActivity = activity;
        // Registering under the same name again overwrites the builder, so Start can be called
        // once per test.
        SceneManager.builders["pop"] = Build;
        SceneManager.LoadScene("pop");
        return activity;
    }

    static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        // RectTransform goes first so that it becomes the object's transform, and the GameObject
        // constructor then adds no plain Transform.
        var gameObject = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        // A null parent leaves the object among the scene's roots.
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    // Its click goes to target's public method of the button's name, as the scene's listener would.
    static Button Button(GameObject parent, string name, MonoBehaviour target = null)
    {
        var button = Add(name, parent, typeof(Button)).GetComponent<Button>();
        // The method is looked up by the button's name each time it is clicked. For example,
        // "cancel" on the payHint panel calls payHint.cancel.
        if (target != null)
            button.onClick.AddListener(() => target.GetType().GetMethod(name).Invoke(target, null));
        return button;
    }

    static T Panel<T>(GameObject canvas, params string[] buttons) where T : MonoBehaviour
    {
        // The panel takes its script's type name, so GameObject.Find("winnerEnd") finds it once it
        // is shown.
        var panel = Add(typeof(T).Name, canvas, typeof(T));
        // Panels start hidden, and Engine.Run only visits active objects, so a panel's script gets
        // no Start until the panel is shown.
        panel.SetActive(false);
        var script = panel.GetComponent<T>();
        foreach (var name in buttons)
            Button(panel, name, script);
        return script;
    }

    // An end panel's figures, cover and headline.
    static void Figures(GameObject panel, string end)
    {
        // These Texts are found through their parent's name, as the tests' Texts("winnerEnd")
        // does.
        foreach (var name in new[] { "bookName", "btype", "currentPage", "useTime", "endScore", "wordCount", "delWord", "nextHint" })
            Add(name, panel, typeof(Text));
        Add("bookIcon", panel, typeof(Image));
        // The headline Text sits inside its image, for example winnerIMG/winnerText.
        Add(end + "Text", Add(end + "IMG", panel, typeof(Image)), typeof(Text));
    }

    public static void Build()
    {
        // The prefabs, kept out of play.
        var prefabs = Add("prefabs", null);
        // The inactive holder keeps the templates out of Update, Find and FindObjectsOfType.
        // Clones made under an active parent do run.
        prefabs.SetActive(false);
        var bubble = Add("pop", prefabs, typeof(DrawCircle), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(pop));
        // Print uses the "pop" tag to tell bubble words from the other texts.
        bubble.tag = "pop";
        ((RectTransform)bubble.transform).sizeDelta = new Vector2(60, 60);
        // A full fill, so each bubble is drawn as a whole disc.
        bubble.GetComponent<DrawCircle>().FillAmount = 1;
        Add("word", bubble, typeof(Text));
        var toast = Add("toast", prefabs, typeof(TextMesh), typeof(Toast)).GetComponent<Toast>();

        // A world-space canvas at scale 0.01.
        var canvas = Add("Canvas", null, typeof(Canvas));
        // Everything under the canvas is scaled by 0.01 in world units. A bubble collider of
        // radius 50 therefore reaches 0.5 units once it is cloned under "pops".
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // The container the launcher clones bubbles into, which the tests read back as the list of
        // bubbles.
        var pops = Add("pops", canvas);
        var pay = Panel<payHint>(canvas, "goPay", "cancel");
        var end = Panel<pageEnd>(canvas, "changeBook", "cancel");
        var empty = Panel<emptyPage>(canvas, "pageTurning", "cancel");
        Add("exitHint", empty.gameObject, typeof(Text));
        var exit = Panel<exitUI>(canvas, "exit", "cancel");
        var winner = Panel<winnerEnd>(canvas, "replay", "next");
        Figures(winner.gameObject, "winner");
        // The dialogs the winner panel may open after "next".
        winner.goPay = pay;
        winner.pemptyPage = empty;
        winner.ppageEnd = end;
        // The loser panel gets no listeners here. Its two buttons are handed to the script in
        // BTreplay and BTnext.
        var loser = Panel<loserEnd>(canvas);
        Figures(loser.gameObject, "loser");
        loser.BTreplay = Button(loser.gameObject, "replay");
        loser.BTnext = Button(loser.gameObject, "next");
        loser.goPay = pay;
        loser.pemptyPage = empty;
        loser.ppageEnd = end;
        loser.ptoast = toast;

        // The name "Main Camera" is the one ReaderActivity.hear sends "speech" to. Under another
        // name, Find would return null and heard words would be dropped.
        var camera = Add("Main Camera", null, typeof(MainCamera)).GetComponent<MainCamera>();
        camera.scoreobj = toast;
        camera.mcavas = canvas.GetComponent<Canvas>();
        camera.pwinnerEnd = winner;
        var hint = Add("bookHint", canvas, typeof(bookHint)).GetComponent<bookHint>();
        hint.mcamera = camera;
        hint.pexit = exit;
        hint.pWinEnd = winner;
        hint.ptoast = toast;
        var info = Add("bookInfo", hint.gameObject);
        foreach (var name in new[] { "bookName", "btype", "page", "pscore", "useTime" })
            Add(name, info, typeof(Text));
        // The close button calls bookHint.close.
        Button(hint.gameObject, "close", hint);

        var launch = Add("popLaunch", null, typeof(popLaunch));
        launch.transform.position = new Vector3(0, 1.5f);
        launch.GetComponent<popLaunch>().parentCanvas = pops;
        launch.GetComponent<popLaunch>().pop = bubble;

        // The floor and the top sensor, 6 apart and wider than the launch range.
        var bottom = Add("bottom", null, typeof(BoxCollider2D));
        bottom.transform.position = new Vector3(0, -3);
        // These roots are unscaled, so the floor spans 30 world units, from x -15 to 15.
        bottom.GetComponent<BoxCollider2D>().size = new Vector2(30, 1);
        var top = Add("topTrigger", null, typeof(topTrigger), typeof(BoxCollider2D));
        top.transform.position = new Vector3(0, 3);
        top.GetComponent<BoxCollider2D>().size = new Vector2(30, 1);
        // A stack reaching this sensor is reported to the loser panel.
        top.GetComponent<topTrigger>().loserEnd = loser;
    }

    /// <summary>
    /// Clicks the active button of that name.
    /// </summary>
    public static void Click(string name) =>
        Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name)?.onClick.Invoke();

    /// <summary>
    /// Prints what the screen shows: texts, toasts, the bubbles' words, and the buttons of each
    /// open panel.
    /// </summary>
    public static void Print()
    {
        // Empty texts are skipped. Texts are split by whether their parent is tagged "pop": true
        // holds bubble words, false holds everything else.
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.text != "").ToLookup(t => t.transform.parent.gameObject.tag == "pop");
        foreach (var text in texts[false])
            Console.WriteLine(text.transform.parent.name + "/" + text.name + ": " + text.text);
        foreach (var toast in Object.FindObjectsOfType<TextMesh>())
            Console.WriteLine("toast: " + toast.text);
        Console.WriteLine("bubbles: " + string.Join(", ", texts[true].Select(t => t.text)));
        // Buttons are grouped by their panel's name and printed like "[winnerEnd] /replay /next".
        // Only active panels appear.
        foreach (var panel in Object.FindObjectsOfType<Button>().GroupBy(b => b.transform.parent.name))
            Console.WriteLine("[" + panel.Key + "] " + string.Join(" ", panel.Select(b => "/" + b.name)));
        Console.WriteLine();
    }
}
