using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void ACircleIsADiscOrARingOfItsFillAmount()
    {
        SceneManager.builders["circle"] = () => new GameObject("circle", typeof(RectTransform), typeof(DrawCircle));
        SceneManager.LoadScene("circle");
        var circle = GameObject.Find("circle").GetComponent<DrawCircle>();
        circle.rectTransform.sizeDelta = new Vector2(60, 60);
        circle.FillAmount = 1;
        Engine.Run(0.02f);
        Assert.Equal(360, circle.mesh.currentIndexCount / 3);
        circle.fill = false;
        circle.SetVerticesDirty();
        Engine.Run(0.02f);
        Assert.Equal(720, circle.mesh.currentIndexCount / 3);
        circle.FillAmount = 0;
        Engine.Run(0.02f);
        Assert.Equal(0, circle.mesh.currentIndexCount);
    }

    [Fact]
    public void AToastRemovesItselfAfterOneAndAHalfSeconds()
    {
        SceneManager.builders["toast"] = () => new GameObject("canvas");
        SceneManager.LoadScene("toast");
        var prefab = new GameObject("toast", typeof(TextMesh), typeof(Toast));
        prefab.SetActive(false);
        var toast = Object.Instantiate(prefab, new Vector3(0, 0), Quaternion.identity, GameObject.Find("canvas").transform);
        toast.SetActive(true);
        Engine.Run(1.4f);
        Assert.NotNull(GameObject.Find("toast(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("toast(Clone)"));
    }
}
