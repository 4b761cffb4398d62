/// <summary>
/// Plays a timed success screen on unscaled time, so it runs regardless of Time.timeScale. The
/// blood background appears at once, the reward counters at 0.25 s, the title and success music at
/// 1.2 s, the particles at 1.4 s, the camera shake at 1.5 s and the continue prompt at 3 s. Each
/// step is guarded by its object's active state, or by isShaked for the shake, so it fires once,
/// and an object that starts active skips its step. SetReward must run before 0.25 s because
/// ShowCount reads the stored rewards. missionName must be set before SetReward, which picks the
/// label suffixes from it.
/// </summary>
public class GameMenuEndSniperSucceed : UnityEngine.MonoBehaviour
{
    const float bloodBgShowTime = 0;
    const float particleShowTime = 1.4f;
    public const float titleShowTime = 1.2f;
    const float shakeShowTime = 1.5f;
    const float continueShowTime = 3f;
    const float countShowTime = 0.25f;
    public UnityEngine.GameObject bloodBgObj;
    public UnityEngine.GameObject particleObj;
    public UnityEngine.GameObject titleObj;
    public UnityEngine.ParticleSystem particleSys;
    public CameraShakeEffect shakeEffect;
    public UnityEngine.GameObject continueObj;
    public UnityEngine.GameObject countObj;
    public TweenLabelNumber missionCountTweener;
    public TweenLabelNumber killCountTweener;
    public TweenLabelNumber headshotCountTweener;
    public TweenLabelNumber totalCountTweener;
    float timer;
    bool isShaked = false;
    public CMissionName missionName;
    int missionReward;
    int killReward;
    int headshotReward;
    void Update()
    {
        timer += UnityEngine.Time.unscaledDeltaTime;
        if (timer >= bloodBgShowTime && !bloodBgObj.activeSelf)
            bloodBgObj.SetActive(true);
        if (timer >= continueShowTime && !continueObj.activeSelf)
            continueObj.SetActive(true);
        if (timer >= titleShowTime && !titleObj.activeSelf)
        {
            titleObj.SetActive(true);
            AudioManager.INSTANCE.Play("BG/succeed");
        }
        if (timer >= particleShowTime && !particleObj.activeSelf)
        {
            particleObj.SetActive(true);
            // A single burst of 30 particles, emitted in the same frame the particle object is
            // switched on.
            particleSys.Emit(30);
        }
        if (timer >= shakeShowTime && !isShaked)
        {
            isShaked = true;
            shakeEffect.StartShake(15, 15, 0, 0.05f, 4, 4);
        }
        if (timer >= countShowTime && !countObj.activeSelf)
        {
            ShowCount();
        }
    }
    public void SetReward(int missionReward, int killReward, int headshotReward)
    {
        this.missionReward = missionReward;
        this.killReward = killReward;
        this.headshotReward = headshotReward;
        // For ACTIVITY all four labels get the "s" suffix, and for Sniper only the mission counter
        // gets "v". Any other mission keeps whatever suffixes the tweeners already had.
        if (missionName == CMissionName.ACTIVITY)
        {
            missionCountTweener.suffix = "s";
            killCountTweener.suffix = "s";
            headshotCountTweener.suffix = "s";
            totalCountTweener.suffix = "s";
        }
        else if (missionName == CMissionName.Sniper)
        {
            missionCountTweener.suffix = "v";
        }
    }
    void ShowCount()
    {
        // Activating countObj first also stops Update from calling ShowCount again on later
        // frames.
        countObj.SetActive(true);
        missionCountTweener.to = missionReward;
        missionCountTweener.ResetStart();
        missionCountTweener.ResetFactor();
        missionCountTweener.Play(true);
        killCountTweener.to = killReward;
        killCountTweener.ResetStart();
        killCountTweener.ResetFactor();
        killCountTweener.Play(true);
        headshotCountTweener.to = headshotReward;
        headshotCountTweener.ResetStart();
        headshotCountTweener.ResetFactor();
        headshotCountTweener.Play(true);
        // The total is written straight into the label rather than tweened. For example, mission
        // 100, kill 20 and headshot 5 give "100v25c".
        totalCountTweener.cachedLabel.text = missionReward.ToString() + "v" + (killReward + headshotReward) + "c";        
    }
}
