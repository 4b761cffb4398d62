/*
 * Keeps one direction arrow for each entry in StgZombieBornDealer.zombies, matched by index, and
 * refreshes them every frame. Arrows are cloned from sampleView as the list grows and are never
 * destroyed; any beyond the zombie count are hidden. Among the shown arrows, the nearest zombie
 * more than 80 degrees off the camera's facing sets nearestZombieAngle, which shows the turn
 * button and drives TurnClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameMenuEnemyDirection : MonoBehaviour
{
    const float turnMinAngle = 80;
    const float minTurnInterval = 1;
    List<GameMenuEnemyDirectionView> viewList = new List<GameMenuEnemyDirectionView>();
    float nearestZombieAngle;
    float lastTurnTime;
    public Transform centerRoot;
    public Transform sampleView;
    public GameObject turnButtonObj;
    void Update()
    {
        if (viewList.Count < StgZombieBornDealer.zombies.Count)//加入物件
        {
            // Only the shortfall is cloned, so the list grows to match the largest zombie count
            // seen so far.
            int cnt = StgZombieBornDealer.zombies.Count - viewList.Count;
            for (int i = 0; i < cnt; i++)
            {
                Transform obj = (Transform)UnityEngine.Object.Instantiate(sampleView);
                obj.parent = base.transform;
                viewList.Add(obj.GetComponent<GameMenuEnemyDirectionView>());
            }
        }

        nearestZombieAngle = 0;
        float minDist = float.MaxValue;
        for (int i = 0; i < viewList.Count; i++)
        {
            if (i < StgZombieBornDealer.zombies.Count)
            {
                viewList[i].SetZombie(StgZombieBornDealer.zombies[i], centerRoot);
                // Converts the view's 0–360 angle to a signed range, so 270 becomes -90 and 100
                // stays 100.
                float a = viewList[i].targetAngle > 180 ? viewList[i].targetAngle - 360 : viewList[i].targetAngle;
                float d = viewList[i].dist;
                // Hidden views report dist as float.MaxValue, which can never be below the
                // starting minDist, so they never qualify.
                if (UnityEngine.Mathf.Abs(a) > turnMinAngle && d < minDist)
                {
                    minDist = d;
                    nearestZombieAngle = a;
                }
            }
            else
            {
                viewList[i].gameObject.SetActive(false);
            }
        }
        // nearestZombieAngle stays 0 when nothing qualifies, which hides the button.
        if (UnityEngine.Mathf.Abs(nearestZombieAngle) >= turnMinAngle)
            turnButtonObj.SetActive(true);
        else
            turnButtonObj.SetActive(false);
    }
    public void TurnClick()
    {
        // Clicks within one real-time second of the last accepted turn are ignored.
        if (UnityEngine.Time.realtimeSinceStartup - lastTurnTime <= minTurnInterval)
            return;
        lastTurnTime = UnityEngine.Time.realtimeSinceStartup;
        GameObject camObj = GameCameraController.INSTANCE.mainCameraTrans.gameObject;
        TweenRotation tweener = camObj.GetComponent<TweenRotation>();
        // The tween component is added to the camera on first use and reused afterwards.
        if (tweener == null) tweener = camObj.AddComponent<TweenRotation>();
        tweener.from = camObj.transform.localEulerAngles;
        // Yaw turns by the negated angle plus up to 10 degrees of random jitter. For example,
        // nearestZombieAngle -90 gives a change between +80 and +100.
        tweener.to = tweener.from + new UnityEngine.Vector3(0, -nearestZombieAngle + UnityEngine.Random.Range(-10f, 10f), 0);
        tweener.ResetStart();
        tweener.ResetFactor();
        tweener.duration = 0.5f;
        tweener.method = UITweener.Method.EaseInOut;
        tweener.Play(true);
    }
}
