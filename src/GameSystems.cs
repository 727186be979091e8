/*
 * Keeps one persistent root object alive across scene loads and publishes its child managers
 * through static fields. The first instance to wake is kept and marked DontDestroyOnLoad, and any
 * later copy is destroyed at once, before it can overwrite the references. After each scene load
 * with a build index of 2 or lower, every Manager component under the root has Initialize called
 * again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameSystems : MonoBehaviour 
{
    public static GameSystems self;

    [Header("References")]
    public static GameManager gameManager;
    public static SoundManager soundManager;
    public static TouchesManager touchesManager;
    public static PlayerController playerController;
    public static TimeManager timeManager;
    public static LevelManager levelManager;

    void Awake()
    {
        // Only the surviving instance subscribes to sceneLoaded, so the managers are initialized
        // once per load rather than once per copy.
        if(self == null)
        {
            DontDestroyOnLoad(gameObject);
            self = this;

            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }
        else
        {
            DestroyImmediate (gameObject);
            return;
        }

        InitializeReferences();
    }

    void InitializeReferences()
    {
        gameManager = transform.GetComponentInChildren<GameManager>();
        soundManager = transform.GetComponentInChildren<SoundManager>();
        touchesManager = transform.GetComponentInChildren<TouchesManager>();
        playerController = transform.GetComponentInChildren<PlayerController>();
        timeManager = transform.GetComponentInChildren<TimeManager>();
        levelManager = transform.GetComponentInChildren<LevelManager>();
    }

    Manager[] GetManagersInChildren()
    {
        Manager[] managers = GetComponentsInChildren<Manager>();

        return managers;
    }

    void InitializeManagers()
    {
        Manager[] managers = GetManagersInChildren();

        foreach (var manager in managers)
        {
            manager.Initialize();
        }
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode sceneMode)
    {
        if(scene.buildIndex <= 2)
            InitializeManagers();
    }


    void OnDisable()
    {
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
    }
}
