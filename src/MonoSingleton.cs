/*
 * Keeps one static instance per subclass T: Awake registers the first instance to wake, and
 * Instance otherwise finds one in the scene or creates a GameObject carrying T and calls Init on
 * that created one only; quitting clears the reference.
 */
using UnityEngine;



public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    public static T Instance

    {
        get
        {


            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(T)) as T;

                if (m_Instance == null)
                {
                    //这个地方创建出的物体仅仅作为一个管理用，因此就不用再去设置他的各种属性了
                    //创建一个对象，该对象中就挂载了脚本
                    m_Instance = new GameObject("_ " + typeof(T), typeof(T)).GetComponent<T>();
                    m_Instance.Init();
                }
            }
            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
    }
    public virtual void Init()
    {
    }

    private void OnApplicationQuit()
    {
        m_Instance = null;
    }
}
