/*
 * Named Animancer component that builds a name-to-clip table from the inspector list. For each
 * layer it records which name GotoAnimtion last started. GotoAnimtion ignores unknown names and
 * won't restart a layer already on the same name unless Repeat is set. The current-name queries
 * read that record for each layer.
 */
using Animancer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimationCollictiones : NamedAnimancerComponent
{
    /// <summary>
    /// Maps each layer index to the last name GotoAnimtion started there; the auto-play in Awake
    /// does not write here.
    /// </summary>
    private Dictionary<int, string> NowAnimationName = new Dictionary<int, string>();
    public List<MyClipTransition> GetClips;
    private Dictionary<string, ClipTransition> AllClips;
    public bool AutoPlayFirstAnimation=true;
    protected override void Awake()
    {
        base.Awake();
        //初始化动画字典
        AllClips = new Dictionary<string, ClipTransition>();
        foreach (MyClipTransition a in GetClips)
        {
            // The first entry with a given name wins; later duplicates are skipped.
            if (!AllClips.ContainsKey(a.Name))
            {
                AllClips.Add(a.Name, a.Clip);
            }
        }
        if (GetClips.Count > 0 && AutoPlayFirstAnimation)
        {
            Play(GetAnimationClip(0));
        }


    }
    public Animancer.ClipTransition GetAnimationClip(int index)
    {
        // Indexes the inspector list, so the order follows GetClips, not the dictionary.
        return GetClips[index].Clip;
    }

    public Animancer.ClipTransition GetAnimationClip(string clipName)
    {
        // Throws for unknown names; check with JudgeContainsAnimation first.
        return AllClips[clipName];
    }
    /// <summary>
    /// 判断是否存在该动画
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool JudgeContainsAnimation(string name)
    {
        return AllClips.ContainsKey(name);
    }

    /// <summary>
    /// 获取当前动画的名字
    /// </summary>
    /// <returns></returns>
    public string CurrentAnimationName(int layer = 0)
    {
        // Throws KeyNotFoundException for a layer GotoAnimtion has never played on, including
        // layer 0 after only the Awake auto-play.
        return NowAnimationName[layer];
    }

    /// <summary>
    /// 获取当前动画的动画片段的名字
    /// </summary>
    /// <returns></returns>
    public string GetCurrentClipName(int layer = 0)
    {
        // Returns the clip's own Name, which can differ from the key it is stored under.
        return GetAnimationClip(NowAnimationName[layer]).Name;
    }
    /// <summary>
    /// 播放动画的接口,直接通过编辑器传动画名进来
    /// </summary>
    /// <param name="Name"></param>
    public void ACTION_GotoAnimtion(string Name)
    {
        GotoAnimtion(Name);
    }
    /// <summary>
    /// 播放动画接口
    /// </summary>
    /// <param name="Name">动画名称</param>
    /// <param name="Fade">交叉渐变参数</param>
    /// <param name="layer">动画层</param>
    /// <param name="End">结束方法的订阅</param>
    /// <param name="fadeMode">交叉渐变</param>
    /// <param name="Exit">退出动画方法的订阅</param>
    /// <returns></returns>
    public bool GotoAnimtion(string Name, int layer = 0, float Fade = 0.15f, FadeMode fadeMode = FadeMode.FromStart, UnityAction End = null, UnityAction Exit = null, List<AnimancerEvent> AppendAction = null, bool Repeat = false)
    {
        // Unknown names return false; every other call returns true, even when nothing was
        // restarted.
        if (!JudgeContainsAnimation(Name))
        {
            return false;
        }
        // Example: if layer 0 is on "idle" and the call asks for "idle" with Repeat false, nothing
        // plays and End, Exit and AppendAction are all ignored.
        if (!NowAnimationName.ContainsKey(layer) || NowAnimationName[layer] != Name || Repeat)
        {
            if (!NowAnimationName.ContainsKey(layer))
            {
                NowAnimationName.Add(layer, Name);
            }
            NowAnimationName[layer] = Name;
            AnimancerState clip = Layers[layer].Play(GetAnimationClip(NowAnimationName[layer]), Fade, fadeMode);
            if (Exit != null)
            {
                ExitEvent.Register(clip, () =>
                {
                    Exit?.Invoke();
                });
            }
            if (AppendAction != null)
            {
                for (int a = 0; a < AppendAction.Count; ++a)
                {
                    // IndexOf stops repeated calls from adding the same event twice to the state's
                    // event list.
                    if (clip.Events.IndexOf(AppendAction[a]) == -1)
                    {
                        clip.Events.Add(AppendAction[a]);
                    }
                }
            }
            if (End != null)
                clip.Events.OnEnd = () =>
                {
                    End.Invoke();
                };
        }
        return true;
    }
    public void DeleteAnimationLayer(int layer)
    {
        Layers[layer].DestroyStates();
        // Setting "none" makes the next GotoAnimtion on this layer replay even the name that was
        // current before.
        if (NowAnimationName.ContainsKey(layer)) NowAnimationName[layer] = "none";
    }
}
