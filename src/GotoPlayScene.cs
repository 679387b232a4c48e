/*
 * Plays title music on start and moves between scenes through the FadeScene singleton. Space on
 * the title goes to MainScene, Space on the clear screen returns to the title, and OnClickTitle
 * returns to the title from a UI click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GotoPlayScene : MonoBehaviour
{
    /// <summary>
    /// "TitleScene"に移動するメソッド
    /// </summary>
    //クリック
    public void OnClickTitle()
    {
        SingletonMonoBehaviour<FadeScene>.Instance.LoadScene("TitleScene");
    }

    void Start()
    {
        //サウンド再生
        SingletonMonoBehaviourFast<SoundManager>.Instance.PlayTitle();
    }
    /// <summary>
    /// Scene names are checked every frame, so one component serves both screens.
    /// </summary>
    public void Update()
    {

        //キボード入力
        if (SceneManager.GetActiveScene().name == "TitleScene" && Input.GetKeyDown(KeyCode.Space))
        {
            SingletonMonoBehaviour<FadeScene>.Instance.LoadScene("MainScene");
        }
        if (SceneManager.GetActiveScene().name == "ClearScene" && Input.GetKeyDown(KeyCode.Space))
        {
            SingletonMonoBehaviour<FadeScene>.Instance.LoadScene("TitleScene");
        }
    }
}
