/*
 * Keeps itself across scene loads and hands a requested scene load to SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン移動。シーンをまたいで残る。
/// </summary>
public class FadeScene : SingletonMonoBehaviour<FadeScene>
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
