using UnityEngine;
using LitJson;

/// <summary>
/// One reel. Spin picks preSelectedItem by the weights of this reel's items in SlotConfigs, turns for
/// 1.5 s plus 0.5 s per reel index (so the third reel stops last) and then calls spinEndDelegate.
/// </summary>
public class SlotSpinner : MonoBehaviour
{
    public int reelIndex;
    public System.Action spinEndDelegate;
    public SlotDataItem preSelectedItem;

    private static SlotDataItem[][] reels;
    private float spinTime = 0;

    public void Spin()
    {
        if (reels == null)
        {
            TextAsset textAsset = Resources.Load("GameData/Configs/SlotConfigs", typeof(TextAsset)) as TextAsset;
            reels = JsonMapper.ToObject<SlotDataItem[][]>(textAsset.text);
        }
        SlotDataItem[] items = reels[reelIndex];
        int total = 0;
        foreach (SlotDataItem item in items) total += item.weight;
        int pick = Random.Range(0, total);
        foreach (SlotDataItem item in items)
        {
            preSelectedItem = item;
            pick -= item.weight;
            if (pick < 0) break;
        }
        spinTime = 1.5f + 0.5f * reelIndex;
    }

    private void Update()
    {
        if (spinTime <= 0) return;
        spinTime -= Time.deltaTime;
        if (spinTime <= 0 && spinEndDelegate != null) spinEndDelegate();
    }
}
