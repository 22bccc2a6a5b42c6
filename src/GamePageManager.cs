using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base of the level managers: the page start behind the loading screen, the level's five steps,
/// its particles, the scene lock, unlocking on purchase, and the praise voices.
/// </summary>
public class GamePageManager : BasePageManager
{
    public static GamePageManager gamePageInstance;

    [Space]
    public bool STEP_1;
    public bool STEP_2;
    public bool STEP_3;
    public bool STEP_4;
    public bool STEP_5;

    [Space]
    public ParticleSystem quanpingParticle;
    public ParticleSystem quanpingsmallParticle;
    public ParticleSystem togetherParticle;
    public ParticleSystem levelfinishParticle;

    private string[] m_Sounds = new string[0];
    // Per key, the sounds still to play before the pool starts again.
    private Dictionary<string, List<string>> m_SoundOrders = new Dictionary<string, List<string>>();

    // Subclasses declare their own Awake, so the page is set here.
    void OnEnable()
    {
        gamePageInstance = this;
    }

    protected virtual IEnumerator Start()
    {
        AppStore.OnPurchased += OnPurchased;
        Loading.Show();
        StartPreLoad();
        Init();
        if (AppStore.IsPurchased(IapPopUp.IapShopType.Full_Level.ToString()))
        {
            OnUnlockLevels();
            OnUnlockContents();
        }
        yield return null;
        Loading.Remove();
        OnLoadingRemoved();
    }

    void OnDestroy()
    {
        AppStore.OnPurchased -= OnPurchased;
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnLoadingRemoved()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }

    private void OnPurchased(string productId)
    {
        if (productId == IapPopUp.IapShopType.Full_Level.ToString())
        {
            OnUnlockLevels();
            OnUnlockContents();
        }
    }

    /// <summary>
    /// Runs onUnlocked when the level is open; otherwise the lock popup shows the level's name and
    /// nothing else starts.
    /// </summary>
    protected void ShowSceneLock(string levelName, Action onUnlocked)
    {
        if (UnlockManager.instance.IsLevelOpen(levelName))
        {
            onUnlocked();
        }
        else
        {
            SceneLockPopup.Show(levelName);
        }
    }

    /// <summary>
    /// The level end: the unlocked map level rises to mapLevel (it is never lowered), the completed
    /// count is saved, and the reward popup opens once input is unblocked.
    /// </summary>
    protected IEnumerator CompleteLevel(int mapLevel)
    {
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(0.5f);
        if (UnlockManager.instance.GetUnlockMapLevel() < mapLevel)
        {
            sharedData["UnlockedMap"] = mapLevel;
            UnlockManager.instance.SetMapLevel(mapLevel);
        }
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove();
        BasePopUp.Show<PresentPopupController>("PresentPopup");
    }

    /// <summary>
    /// Sets the praise pool. Setting the same pool again keeps its order going.
    /// </summary>
    public void SetSounds(params string[] sounds)
    {
        if (!m_Sounds.SequenceEqual(sounds))
        {
            m_Sounds = sounds;
            m_SoundOrders.Clear();
        }
    }

    /// <summary>
    /// Plays the next sound of the pool in a shuffled order, none twice before all have played,
    /// and returns it.
    /// </summary>
    public string PlayRandomSound(string key = "default")
    {
        if (m_Sounds.Length == 0)
        {
            return null;
        }
        List<string> order;
        if (!m_SoundOrders.TryGetValue(key, out order) || order.Count == 0)
        {
            order = new List<string>(m_Sounds);
            for (int i = order.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                string sound = order[i];
                order[i] = order[j];
                order[j] = sound;
            }
            m_SoundOrders[key] = order;
        }
        string next = order[0];
        order.RemoveAt(0);
        AudioManager.Instance.PlaySoundEffect(next);
        return next;
    }

    /// <summary>
    /// Starts the order of that key again.
    /// </summary>
    public void ResetSoundRandCount(string key)
    {
        m_SoundOrders.Remove(key);
    }
}
