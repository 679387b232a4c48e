/*
 * Registers the first instance of T as Instance in Awake and keeps it across scene loads; later
 * instances stay unregistered.
 */
using UnityEngine;

/// <summary>
/// Awakeで自分を登録するシングルトン。シーンをまたいで残る。
/// </summary>
public class SingletonMonoBehaviourFast<T> : MonoBehaviour where T : SingletonMonoBehaviourFast<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        if (Instance == null)
        {
            Instance = (T)this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
