/*
 * Advances engine time explicitly with Step and Wait to check a coroutine that outlives its
 * destroyed starter on its own named host, a sparkle that removes itself after a fixed time, and a
 * loader that holds the next scene until ChangeScene is called.
 */
using System.Collections;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : World
{
    class Starter : MonoBehaviour
    {
        public int ticks;
        public void Begin() { GlobalCoroutine.Go(Count(), "Counter"); }
        IEnumerator Count()
        {
            for (int i = 0; i < 3; i++) { yield return new WaitForSeconds(1f); ticks++; }
        }
    }

    [Fact]
    public void GlobalCoroutineOutlivesItsStarterAndThenEndsItsHost()
    {
        var starter = new GameObject("Starter").AddComponent<Starter>();
        starter.Begin();
        Object.Destroy(starter.gameObject);
        Engine.Step();
        // Unity's overloaded equality reports the destroyed component as null, yet the reference
        // still reads its ticks field below.
        Assert.True(starter == null);
        Assert.NotNull(GameObject.Find("Counter"));

        // At 2.1 seconds two one-second ticks have passed and the third, due at 3, has not.
        Engine.Wait(2.1f);
        Assert.Equal(2, starter.ticks);
        Engine.Wait(1f);
        Assert.Equal(3, starter.ticks);
        Assert.Null(GameObject.Find("Counter"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void KirakiraSparkleRemovesItselfAfterItsTime()
    {
        var prefab = Engine.CreateAsset(() => { var g = new GameObject("Kira"); g.AddComponent<Kirakira>(); return g; });
        var kira = Object.Instantiate(prefab);
        // The sparkle lives between 1.4 and 1.6 seconds, and destroying the instance leaves the
        // prefab asset intact.
        Engine.Wait(1.4f);
        Assert.False(kira == null);
        Engine.Wait(0.2f);
        Assert.True(kira == null);
        Assert.False(prefab == null);
    }

    [Fact]
    public void ObbLoaderFetchesTheExpansionFileThenHoldsTheNextSceneUntilAsked()
    {
        bool mainBuilt = false;
        Engine.RegisterScene("Main", () => { mainBuilt = true; new GameObject("MainCamera"); });
        Engine.RegisterScene("Title", () =>
        {
            var loader = new GameObject("ObbLoader").AddComponent<ObbLoader>();
            loader.nextSceneName = "Main";
        });
        Engine.LoadNow("Title");
        var obb = Object.FindObjectOfType<ObbLoader>();
        Engine.Wait(2f);
        Assert.False(mainBuilt);
        // Progress holds at 0.9 while the next scene is kept back.
        Assert.Equal(0.9f, obb.progress.fillAmount);

        obb.ChangeScene();
        Engine.Step();
        Assert.True(mainBuilt);
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.True(obb == null);
        Assert.Empty(Engine.Errors);
    }
}
