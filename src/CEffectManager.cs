/*
 * Spawns visual effect prefabs on request and tracks every spawned instance until it is removed.
 * Add resolves a TYPE to a prefab, loading it through PreLoad on first use and caching it in
 * m_lateLoadRefEffect_cont. It then instantiates the prefab, names it after the TYPE and records
 * it in m_createdEffect_cont with an owner index and a repeat flag. Update walks that list each
 * frame, replaying finished animations of repeating effects and destroying the rest, while the
 * Remove overloads destroy instances early by owner, by TYPE name or both. ClearLateLoadAssets
 * drops the cached prefabs so the next Add loads them again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CEffectManager : MonoBehaviour
{
    /// <summary>
    /// Bookkeeping record for one spawned instance; the lateLoad argument is accepted but not
    /// stored, so only the owner, the repeat flag and the instance are kept.
    /// </summary>
    private class CEffectNode
    {
        /// <summary>
        /// Player index the effect belongs to, compared by the Remove overloads; -1 when spawned
        /// through the Add overload without a player.
        /// </summary>
        public sbyte m_owner;
        /// <summary>
        /// When true, Update restarts the animation each time it stops instead of destroying the
        /// instance.
        /// </summary>
        public bool m_repeat;
        /// <summary>
        /// The spawned instance, not the prefab; Unity's overloaded null check makes it read as
        /// null once destroyed, which Update uses to prune the node.
        /// </summary>
        public GameObject m_goEffect;

        public CEffectNode(GameObject goEffect, sbyte owner, bool repeat, bool lateLoad)
        {
            m_owner = owner;
            m_repeat = repeat;
            m_goEffect = goEffect;
        }
    }

    /// <summary>
    /// LATE_LOAD is 0 and RON1 is set equal to it, so RON1 through CUTIN_3D_DRAGON take the values
    /// 0 to 14, and each value is the index of its prefab path in LATE_LOAD_EFFECT_PATH; END is 15,
    /// one past the last, and is the upper bound Add checks.
    /// </summary>
    public enum TYPE
    {
        //ロードしなくてはいけないやつ
        LATE_LOAD,

        //ロードしなくてもいいやつ
        RON1 = LATE_LOAD,
        RON1_STRONG,
        RON2,
        RON2_STRONG,
        RON3,
        RON3_STRONG,
        TSUMO_AGARI_TILE,
        RINJANKAIHOO,
        MELD_DUST,
        DICE_SPIN_LINE,
        DISCRAD_DUST,
        TAKABLE_TILE,
        NEW_DORA,
        CUTIN_3D_PHOENIX,
        CUTIN_3D_DRAGON,
        END
    }

    private Dictionary<TYPE, GameObject> m_loadRefEffect_cont = new Dictionary<TYPE, GameObject>();
    private Dictionary<TYPE, GameObject> m_lateLoadRefEffect_cont = new Dictionary<TYPE, GameObject>();

    private List<CEffectNode> m_createdEffect_cont = new List<CEffectNode>();

    /// <summary>
    /// Prefab paths indexed by TYPE value, so the entry order must match the enum order from RON1
    /// onward: 15 entries for the values 0 to 14.
    /// </summary>
    private static string[] LATE_LOAD_EFFECT_PATH =
	{
		"3DEffect/prefabs/loneNS_low_B2",
        "3DEffect/prefabs/loneSS_low_B2",
		"3DEffect/prefabs/loneND_low_B2",
        "3DEffect/prefabs/loneSD_low_B2",
		"3DEffect/prefabs/loneNT_low_B2",
        "3DEffect/prefabs/loneST_low_B2",
		"3DEffect/prefabs/zumo_final",
		"3DEffect/prefabs/bloob_dx",
        "3DEffect/prefabs/chipongkkang_low",
        "3DEffect/prefabs/dieWhirl",
        "3DEffect/prefabs/dust_power_low",
        "3DEffect/prefabs/eatpae_circle",
        "3DEffect/prefabs/new_dora_dx03_low",
        "3DEffect/prefabs/phoenix_lowpoly",
        "3DEffect/prefabs/Dragon_cutin"
	};

    void Awake()
    {
    }

    /// <summary>
    /// Loads the prefab for effect only if neither cache holds it yet. On failure it logs and
    /// stores nothing, so a later call for the same TYPE tries to load again.
    /// </summary>
    public void PreLoad(TYPE effect)
    {

        if (m_lateLoadRefEffect_cont.ContainsKey(effect) == false && m_loadRefEffect_cont.ContainsKey(effect)==false)
        {
            GameObject l_gameObj;
            l_gameObj = (GameObject)CResourceManager.Instance.Load(LATE_LOAD_EFFECT_PATH[(int)effect], "prefab");
            if (l_gameObj)
            {
                // Stored only on success; Add checks this dictionary afterwards to learn whether
                // loading worked.
                m_lateLoadRefEffect_cont[effect]=l_gameObj;
            }
            else
            {
                CUtil.LogError("can't load : " + effect + " path: " + LATE_LOAD_EFFECT_PATH[(int)effect]);
            }
        }
    }

    //プーリング碌に出来てないけどリリース日までというかそもそも１年持つか自信ない

    //プーリングと言うよりは並列起動とか同時起動て読んだ方が正しい気がする
    //みんなプーリング出来てるからおかしいと思ってんだよなー

    public void Add(TYPE effect, Vector3 position, Quaternion rotation, bool repeat)
    {
        // Owner -1 marks an effect with no player; Remove(sbyte) reaches it only when called with
        // -1.
        Add(effect, -1, position, rotation, repeat);
    }

    public void Add(TYPE effect, sbyte player_index, Vector3 position, Quaternion rotation, bool repeat)
    {
        GameObject goEffect;
        bool lateLoad = false;

        if ((int)effect < (int)TYPE.LATE_LOAD)
        {
            goEffect = m_loadRefEffect_cont[effect];
        }
        else if ((int)effect < (int)TYPE.END)
        {
            // Ensures the prefab is cached: for TYPE.RON2 (value 2) this loads
            // LATE_LOAD_EFFECT_PATH[2] the first time and does nothing afterwards.
            PreLoad(effect);

            // A failed load leaves no entry, so the effect is skipped here without a second log,
            // PreLoad having logged already.
            if (m_lateLoadRefEffect_cont.ContainsKey(effect))
            {
                goEffect = m_lateLoadRefEffect_cont[effect];
            }
            else
            {
                //失敗したらやらない
                return;
            }


            lateLoad = true;
        }
        else
        {
            // Values at or past END, such as END itself, have no path and are rejected.
            CUtil.LogError("wrong type : " + effect);
            return;
        }


        GameObject l_efObj = (GameObject)Instantiate(goEffect, position, rotation);
        // The instance is named after its TYPE because Remove(TYPE) finds instances by comparing
        // this name.
        l_efObj.name = effect.ToString();
        // Parented under the manager, so the instance keeps the given world position and rotation
        // but sits in the manager's hierarchy.
        l_efObj.transform.parent = gameObject.transform;

        CEffectNode l_efNode = new CEffectNode(l_efObj, player_index, repeat, lateLoad);
        m_createdEffect_cont.Add(l_efNode);
    }

    /// <summary>
    /// Same lookup as the other Add, but the instance is attached to parent instead of the manager.
    /// </summary>
    public void Add(TYPE effect, sbyte player_index, Vector3 position, Quaternion rotation, bool repeat, GameObject parent)
    {
        GameObject goEffect;
        bool lateLoad = false;

        if ((int)effect < (int)TYPE.LATE_LOAD)
        {
            goEffect = m_loadRefEffect_cont[effect];
        }
        else if ((int)effect < (int)TYPE.END)
        {
            PreLoad(effect);

            if (m_lateLoadRefEffect_cont.ContainsKey(effect))
            {
                goEffect = m_lateLoadRefEffect_cont[effect];
            }
            else
            {
                //失敗したらやらない
                return;
            }


            lateLoad = true;
        }
        else
        {
            CUtil.LogError("wrong type : " + effect);
            return;
        }


        GameObject l_efObj = (GameObject)Instantiate(goEffect, position, rotation);
        l_efObj.name = effect.ToString();
        l_efObj.transform.parent = parent.transform;
        // Zeroing the local position and rotation after parenting puts the effect exactly on
        // parent, so the position and rotation given to Instantiate have no lasting effect.
        l_efObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        l_efObj.transform.localRotation = Quaternion.identity;

        CEffectNode l_efNode = new CEffectNode(l_efObj, player_index, repeat, lateLoad);
        m_createdEffect_cont.Add(l_efNode);

    }


    /// <summary>
    /// Walks the list by index and advances only when the current node is kept, because RemoveAt
    /// shifts the next node into the same slot.
    /// </summary>
    void Update()
    {
        int l_i = 0;
        while (l_i < m_createdEffect_cont.Count)
        {
            // An instance destroyed elsewhere, or by Remove in an earlier frame, reads as null
            // here and its node is dropped.
            if (m_createdEffect_cont[l_i].m_goEffect == null)
            {
                m_createdEffect_cont.RemoveAt(l_i);
                continue;
            }

            // animation.Play(); が呼ばれてて
            if (m_createdEffect_cont[l_i].m_goEffect.animation.isPlaying == false)
            {
                // アニメが停止してて、ループ設定ならもう一度
                if (m_createdEffect_cont[l_i].m_repeat != false)
                {
                    // Replaying the legacy Animation component lets a repeating effect loop
                    // without being spawned again.
                    m_createdEffect_cont[l_i].m_goEffect.animation.Play();
                }
                // アニメが停止してて、ループ設定でないなら削除
                else
                {
                    // Destroy takes effect at the end of the frame, but the node is removed now so
                    // it is not visited again.
                    Destroy(m_createdEffect_cont[l_i].m_goEffect);
                    m_createdEffect_cont.RemoveAt(l_i);
                    continue;

                }
            }

            ++l_i;
        }
    }

    /// <summary>
    /// Only forgets the cached prefabs; instances already spawned keep running, and the next Add of
    /// a TYPE reloads its prefab through PreLoad.
    /// </summary>
    public void ClearLateLoadAssets()
    {
        m_lateLoadRefEffect_cont.Clear();
    }



    /// <summary>
    /// Destroys every tracked instance whose owner equals player_index; the index moves on only
    /// when nothing was removed, so consecutive matches are all caught.
    /// </summary>
    public void Remove(sbyte player_index)
    {
        int l_i = 0;
        while (l_i < m_createdEffect_cont.Count)
        {
            if (m_createdEffect_cont[l_i].m_owner == player_index)
            {
                Destroy(m_createdEffect_cont[l_i].m_goEffect);
                m_createdEffect_cont.RemoveAt(l_i);
            }
            else
            {
                ++l_i;

            }
        }

    }

    /// <summary>
    /// Matches by instance name, which Add set from effect.ToString(), so every instance of that
    /// TYPE is removed whatever its owner.
    /// </summary>
    public void Remove(TYPE effect)
    {
        string l_name = effect.ToString();
        int l_i = 0;
        while (l_i < m_createdEffect_cont.Count)
        {
            if (m_createdEffect_cont[l_i].m_goEffect.name == l_name)
            {
                Destroy(m_createdEffect_cont[l_i].m_goEffect);
                m_createdEffect_cont.RemoveAt(l_i);
            }
            else
            {
                ++l_i;

            }
        }
    }


    /// <summary>
    /// Removes only instances that match both owner and TYPE name: for example, player 2's NEW_DORA
    /// effects go while other players' NEW_DORA effects stay.
    /// </summary>
    public void Remove(sbyte player_index, TYPE effect)
    {
        string l_name = effect.ToString();
        int l_i=0;
        while (l_i < m_createdEffect_cont.Count)
        {
            if (m_createdEffect_cont[l_i].m_owner == player_index && m_createdEffect_cont[l_i].m_goEffect.name == l_name)
            {
                Destroy(m_createdEffect_cont[l_i].m_goEffect);
                m_createdEffect_cont.RemoveAt(l_i);
            }
            else
            {
                ++l_i;

            }
        }   
    }
}
