/*
 * Scene-wide singleton for game state, timing, UI and a pool of GameObjects keyed by name. Awake
 * sets instance, enables input, pools the pre-placed prefabs and indexes UI_Init by object name.
 * Start then looks up UI objects by name, so those names must exist. Update turns run time into
 * the score and ends Lagframe slowdowns, and setting Game_State triggers results, pause or
 * restart. The scene-loading methods dispose the input object before loading.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TMPro;
using Redcode.Pools;
using System;
using UnityEngine.InputSystem;
//游戏管理器
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Written to Application.targetFrameRate by Set_Frame during Start.
    /// </summary>
    public int targetFrameRate=60;

    public Player player;
    public PlayerInput playerinput;
    public static GameManager instance;
    public PoolManager _poolmanager;
    /// <summary>
    /// 游戏运行时间
    /// </summary>
    float startgametimeoffset;

    /// <summary>
    /// 游戏得分
    /// </summary>
    float Score;
    /// <summary>
    /// 帧动作
    /// </summary>
    public UnityAction MyUpdate;
    /// <summary>
    /// 游戏状态
    /// </summary>
    game_state game_state;


    #region UI
    public List<GameObject> UI_Init;
    Dictionary<string, GameObject> UI_All;
    /// <summary>
    /// Set by the pause menu; while it is true, Update won't reset the time scale.
    /// </summary>
    bool Pause;
    public GameObject UI_Pause_Prefab; 
    /// <summary>
    /// 敌人数量
    /// </summary>
    public int CatchPlayerCount = 0;
    TMP_Text UI_CatchPlayerCount;


    TMP_Text UI_HistoryText;
    TMP_Text UI_NowText;

    TMP_Text UI_CurrentText;
    #endregion
    float begintime;
    /// <summary>
    /// The Time.time at which a Lagframe slowdown ends.
    /// </summary>
    float lagoktime;
    int MaxCombo;
    public bool GamePass;
    /// <summary>
    /// 游戏设置帧数
    /// </summary>
    void Set_Frame()
    {
        UI_All["Control"].SetActive(true);
        Application.targetFrameRate = targetFrameRate;
    }
    #region 各种状态的处理
    public game_state Game_State
    {
        set
        {
            game_state = value;
            switch (game_state)
            {
                case game_state.run:
                    // The score clock starts over each time the state is set to run.
                    startgametimeoffset = Time.time;
                    break;
                case game_state.complete:

                    UI_All["GamePass"].SetActive(true);
                    GamePass = true;
                    // Lower is better. The stored best defaults to 100000 when nothing is saved
                    // and is only replaced by a smaller time. Example: a stored 42.5 and a current
                    // 38 saves 38 and shows 38 as the history.
                    float TempScore = ES3.Load<float>("Score", 100000);
                    float Nowscore = Score;
                    if (Nowscore < TempScore)
                    {
                        TempScore = Nowscore;
                        ES3.Save<float>("Score", TempScore);
                    }

                    UI_HistoryText.text = TempScore.ToString();
                    UI_NowText.text = Nowscore.ToString();
                    break;

                case game_state.pause:
                    UIFUNCTION_Pause();
                    break;
                case game_state.restart:
                    UIFUNCTION_GameRestart();
                    break;
                case game_state.defeat:
                    break;
                default: break;
            }

        }
        get
        {
            return game_state;
        }
    }
    #endregion

    private void Awake()
    {
           instance = this;
        // Input is created first so that Start can subscribe to Cancel.
        InitInputSystem();
        // Pre-placed objects are pooled without the active check; the pool dictionary already
        // exists from its field initializer.
        foreach (GameObject go in PrePrefabs)
        {
            ExecutePutNojudge(go);
        }
        UI_All = new Dictionary<string, GameObject>();
        foreach (GameObject go in UI_Init)
        {
            // Keyed by GameObject name; two UI objects with the same name make Add throw.
            UI_All.Add(go.name, go);
        }
    }
    void Start()
    {
        Set_Frame();
        #region  UIprefab
        // Each of these lookups throws KeyNotFoundException if that named object is missing from
        // UI_Init.
        UI_Pause_Prefab = UI_All["ESC"];
        UI_HistoryText = UI_All["historytime"].GetComponent<TMP_Text>();
        UI_NowText = UI_All["nowtime"].GetComponent<TMP_Text>();
        UI_CurrentText = UI_All["curenttime"].GetComponent<TMP_Text>();
        #endregion

        begintime = Time.time;
        // Cancel toggles pause; once GamePass is set, UIFUNCTION_Pause does nothing.
        playerinput.UI.Cancel.started += (a) =>
        {
            UIFUNCTION_Pause();
        };
    }
    void InitInputSystem()
    {
        // Replaces any assigned PlayerInput with a new enabled instance, which the scene-loading
        // methods dispose.
        playerinput = new PlayerInput();
        playerinput.Enable();

    }

    bool lagstop = true;
    void Update()
    {

        // Time.time runs at the scaled rate, so a slowdown counted in game seconds lasts longer in
        // real time. The Pause check keeps this from undoing a pause.
        if (Time.time >= lagoktime && !Pause)
        {
            lagstop = true;
            Time.timeScale = 1;
        }

        if (Game_State == game_state.run)
        {
            // The score is the seconds spent in the run state, shown unformatted.
            Score = (Time.time - startgametimeoffset);
            UI_CurrentText.text = string.Format("{0}", Score);
        }
    }

    /// <summary>
    /// 外部卡帧接口
    /// </summary>
    /// <param name="time"></param>
    /// <param name="frame"></param>
    public void Lagframe(float time, float frame)
    {
        // Example: Lagframe(0.2f, 0.1f) runs the game at a tenth of normal speed until 0.2 game
        // seconds pass, roughly 2 real seconds; Update then sets the time scale back to 1.
        lagoktime = Time.time + time;
        lagstop = false;
        Time.timeScale = frame;
    }
    public void FUNCTION_PlayAudio(string audioname)
    {
        MasterAudio.PlaySound(audioname);
    }


    #region 一些关于UI的方法
    /// <summary>
    /// 前往开发者空间
    /// </summary>
    public void UIFUNCTION_GotoPelbevexSpace()
    {
        Application.OpenURL("https://space.bilibili.com/00000000");
    }
    /// <summary>
    /// 前往下一关
    /// </summary>
    public void UIFUNCTION_NextLevel()
    {
        playerinput.Dispose();
        // Expects scene names shaped prefix_number: "Level_3" loads "Level_4". A name with no
        // underscore, or with a non-numeric second part, throws.
        string[] nowlevelname = SceneManager.GetActiveScene().name.Split("_");
        instance = null;
        int level = int.Parse(nowlevelname[1]) + 1;
        SceneManager.LoadScene(string.Format("{0}_{1}", nowlevelname[0], level));
    }
    /// <summary>
    /// 加载指定关卡
    /// </summary>
    /// <param name="levelname"></param>
    public void UIFUNCTION_LoadLevel(string levelname)
    {
        playerinput.Dispose();
        SceneManager.LoadScene(levelname);
    }

    /// <summary>
    /// 前往菜单界面
    /// </summary>
    public void UIFUNCTION_GotoMenu()
    {
        // Pending timer actions are cleared before the menu scene loads.
        MyTimerAction.instance.ClearAllTimeAction();
        playerinput.Dispose();
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// 当前关卡重进
    /// </summary>
    public void UIFUNCTION_GameRestart()
    {
        Destroy(instance);
        Destroy(MyTimerAction.instance);
        MyTimerAction.instance.ClearAllTimeAction();
        MyTimerAction.instance = null;

        instance = null;
        playerinput.Dispose();
        playerinput = null;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void UIFUNCTION_QuitGame()
    {
        Application.Quit();
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public void UIFUNCTION_GameOver()
    {
        UI_All["GameOver"].SetActive(true);
    }
    #endregion
    #region 暂停设置
    //暂停菜单的继续
    public void UIFUNCTION_Continue()
    {
        UI_Pause_Prefab.gameObject.SetActive(false);
        Time.timeScale = 1;
        Pause = false;
    }
    //暂停菜单的开关
    public void UIFUNCTION_Pause()
    {
        if (!GamePass)
        {
            // Toggles on the time scale itself: any non-zero scale, including a Lagframe slowdown,
            // pauses to 0, and resuming sets 1.
            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
                Pause = false;
                UI_Pause_Prefab.gameObject.SetActive(false);
            }
            else
            {
                Time.timeScale = 0;
                Pause = true;
                UI_Pause_Prefab.gameObject.SetActive(true);
            }
        }
    }
    #endregion
    #region 对象池

    public GameObject GetObject_Path(string PathName, Vector3 position, Quaternion rotation)
    {
        // Loads from the Resources path on every call, then pools the object under the loaded
        // prefab's name.
        GameObject obj = Resources.Load<GameObject>(PathName);
        return GetObject(obj, position, rotation);
    }
    public GameObject GetObject_Preload_Name(string name, Vector3 position, Quaternion rotation)
    {
        // The name must already have a non-empty queue; otherwise the lookup or Dequeue throws.
        GameObject go = pool[name].Dequeue();
        go.SetActive(true);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }
    public GameObject GetObject(GameObject go, Vector3 position, Quaternion rotation)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        // An empty queue gets one new instance first, so this path never runs out.
        if (pool[go.name].Count == 0)
        {
            Preload(go, 1);
        }
        GameObject target = pool[go.name].Dequeue();
        target.SetActive(true);
        target.transform.position = position;
        target.transform.rotation = rotation;
        return target;
    }

    public void PutObject(GameObject go, float t = 0, UnityAction action = null)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        // Past the cap the object is destroyed after t seconds instead of being pooled; with
        // PoolObjMaxCount at 0, every put destroys.
        if (pool[go.name].Count >= PoolObjMaxCount)
        {
            Destroy(go, t);
            Debug.Log("物体大于最大个数");
            return;
        }
        // Pooling happens when the t seconds end. ExecutePut skips objects already inactive, so
        // putting the same object twice does not enqueue it twice.
        MyTimerAction.instance.AddTimingAction(t, () =>
         {
             ExecutePut(go, t, action);
         });
    }

    void ExecutePut(GameObject go, float t = 0, UnityAction action = null)
    {
        if (go.activeSelf)
        {
            // The callback runs before the object is reparented and deactivated.
            if (action != null)
                action();
            go.transform.SetParent(PoolTransform);
            go.SetActive(false);
            pool[go.name].Enqueue(go);


        }


    }
    void ExecutePutNojudge(GameObject go)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        go.transform.SetParent(PoolTransform);
        go.SetActive(false);
        pool[go.name].Enqueue(go);


    }
    public void Preload(GameObject go, int number)
    {
        if (!pool.ContainsKey(go.name))
        {
            pool.Add(go.name, new Queue<GameObject>());
        }
        for (int i = 0; i < number; i++)
        {
            GameObject g = GameObject.Instantiate(go);
            // Copies keep the prefab's name instead of Unity's "(Clone)" suffix, so they return to
            // the same queue.
            g.name = go.name;
            g.SetActive(false);
            g.transform.SetParent(PoolTransform);
            pool[go.name].Enqueue(g);
        }
    }
    /// <summary>
    /// Maps each name to its inactive instances; objects are matched to queues by GameObject.name.
    /// </summary>
    Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();
    public List<GameObject> PrePrefabs;
    public Transform PoolTransform;
    [SerializeField]
    int PoolObjMaxCount;
    #endregion
}
/// <summary>
/// 游戏状态
/// </summary>
public enum game_state
{

    /// <summary>
    /// 运行
    /// </summary>
    run,


    /// <summary>
    /// 完成
    /// </summary>
    complete,


    /// <summary>
    /// 失败
    /// </summary>
    defeat,


    /// <summary>
    /// 重进
    /// </summary>
    restart,

    /// <summary>
    /// 暂停
    /// </summary>
    pause,

    /// <summary>
    /// 剧情
    /// </summary>
    plot


}
