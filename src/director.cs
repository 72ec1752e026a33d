using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;





/// <summary>
/// 场景管理的类。
/// </summary>
public class Director : MonoBehaviour
{
    /// <summary>
    /// 场景栈。
    /// </summary>
    public List<string> sceneList = new List<string>();
    /// <summary>
    /// 当前场景管理器。
    /// </summary>
    public static Director current;


    // 主场景配置
    public MainSceneConfig mainSceneConfig = new MainSceneConfig();
    // 宝箱场景配置
    public TreasureSceneConfig treasureSceneConfig = new TreasureSceneConfig();
    


    /// <summary>
	/// 初始化
	/// </summary>
	protected void Awake()
	{
		current = this;
	}

	/// <summary>
	/// 析构。
	/// </summary>
	protected void OnDestroy()
	{
		current = null;
	}


    /// <summary>
    /// 替换场景。
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void replaceScene(string sceneName)
    {
        Debug.Log ("Director=> load Scene:" + sceneName);
        // The new scene loads at a later frame, but the stack is reset now, so it holds only this
        // name.
        SceneManager.LoadScene (sceneName);
        sceneList.Clear ();
        sceneList.Add (sceneName);
    }


    /// <summary>
    /// 压入场景。
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void pushScene(string sceneName)
    {
        SceneManager.LoadScene (sceneName, LoadSceneMode.Additive);
        // Index 0 is the front of the stack and is what getFrontSceneName returns.
        sceneList.Insert (0, sceneName);
    }


    /// <summary>
    /// 弹出场景。
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="removeFromList">Remove from list.</param>
    public void popScene(string sceneName, bool removeFromList=true)
    {
        // The name only chooses which scene to unload. The list always drops index 0, whatever
        // that entry is.
        SceneManager.UnloadSceneAsync (sceneName);
        if (removeFromList && sceneList.Count > 0) {
            sceneList.RemoveAt (0);
        }
    }

    
    /// <summary>
    /// 切换场景。
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="fade">是否要有渐变效果。</param>
    public void replaceSceneAsync(string sceneName, bool fade=false)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Single);
        if (fade) {
            // Activation is held until the fade finishes. The stack changes only then, so during
            // the fade the front is still the old scene.
            operation.allowSceneActivation = false;
            SceneFader fader = CommonUI.createUI<SceneFader> (null, null);
            fader.fadeOut (delegate() {
                operation.allowSceneActivation = true;
                sceneList.Clear();
                sceneList.Add(sceneName);
            });
        } else {
            sceneList.Clear();
            sceneList.Add(sceneName);
        }
    }
    

    /// <summary>
    /// push场景。
    /// </summary>
    public void pushSceneWithEnvironment(string sceneName, string environmentName)
    {
        StartCoroutine (pushSceneWithEnvironmentTask (sceneName, environmentName));
    }
    

    /// <summary>
    /// 耗时任务。
    /// </summary>
    /// <returns>The scene task.</returns>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="environmentName">Environment name.</param>
    private IEnumerator pushSceneWithEnvironmentTask(string sceneName, string environmentName) {
		// 1.加载地形环境
		AsyncOperation environmentOperation = SceneManager.LoadSceneAsync (environmentName, LoadSceneMode.Additive);
		environmentOperation.allowSceneActivation = false;

		// 2.加载场景
		AsyncOperation sceneOperation = SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Additive);
		sceneOperation.allowSceneActivation = false;

		// 3.等待加载完毕
		yield return new WaitUntil(() => { return environmentOperation.progress >= .89f && sceneOperation.progress >= .89f; });

		// 4.激活场景和地形
		environmentOperation.allowSceneActivation = true;
		// The environment is fully activated before the scene, because SetActiveScene below needs
		// it loaded.
		yield return new WaitUntil (() => { return environmentOperation.isDone; });


		sceneOperation.allowSceneActivation = true;


		// 5.激活环境为当前场景
		Scene environment = SceneManager.GetSceneByName(environmentName);
		SceneManager.SetActiveScene(environment);

        // The stack gains the scene only at the end, so until then the previous scene stays at the
        // front.
        sceneList.Insert (0, sceneName);
    }


    /// <summary>
    /// pop场景。
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    /// <param name="environmentName">Environment name.</param>
    public void popSceneWithEnvironment(string sceneName, string environmentName)
    {
        popScene (sceneName, true);

        // The environment was never added to the list, so only the scene's entry is removed.
        popScene (environmentName, false);
    }



    /// <summary>
    /// 获取当前的场景名字。
    /// </summary>
    /// <returns>The current scene.</returns>
    public string getFrontSceneName()
    {
        // This throws ArgumentOutOfRangeException when the stack is empty.
        return sceneList [0];
    }
}
