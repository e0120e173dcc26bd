/*
 * Lazily finds the CSingleton component in the scene on first access and caches it, logging and
 * returning null if none exists. The object is kept across scene loads, and quitting clears the
 * cached reference.
 */
using UnityEngine;

public class CSingleton : MonoBehaviour
{

    #region SINGLETON PATTERN
    private static CSingleton s_Instance = null;
    public static CSingleton instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof (CSingleton)) as CSingleton;
                if (s_Instance == null)
                    CUtil.Log("Could not locate an CSingleton object. You have to have exactly one CSingleton in the Scene.");
				
                CUtil.Log("instance");
            }
			
            return s_Instance;
        }
    }
    #endregion
	
    void OnApplicationQuit()
    {
        // Clearing the reference makes any later access search the scene again.
        s_Instance = null;	
    }
    public void DoSomeThing()
    {
        CUtil.Log("Doing something now");
    }
    void Start()
    {
        CUtil.Log("Singleton Start");
    }

    void Awake()
    {
        CUtil.Log("Singleton Awake");

        DontDestroyOnLoad(this);
        DontDestroyOnLoad(this);
    }
}
