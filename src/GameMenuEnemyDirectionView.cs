/*
 * Points one arrow from the hero toward one zombie, measured on the horizontal plane against the
 * camera's forward. SetZombie hides the arrow and clears targetAngle and dist when the zombie is
 * dead. For non-werewolves, it does the same when a Scene-layer collider blocks the line or the
 * zombie is 40 units or farther away. It also hides the arrow, keeping the measured values, when
 * the zombie lies within 55 degrees of forward. Otherwise it stores a 0–360 targetAngle and a dist
 * for GameMenuEnemyDirection. It also smooths the drawn angle while the same zombie stays
 * assigned, and orders and fades the arrow by distance.
 */
using UnityEngine;

public class GameMenuEnemyDirectionView : MonoBehaviour
{
    const float maxDist = 40;
    const float minDist = 5;
    const float minAngle = 55;
    const float maxAngle = 35;
    const float extendAngle = 30;
    [HideInInspector]
    public ZombieAbs currentZombie;
    [HideInInspector]
    public float targetAngle;
    float angle;
    [HideInInspector]
    public float dist = float.MaxValue;
    public UnityEngine.Transform rootTrans;
    public UnityEngine.Transform scaleTrans;
    public UISprite sprite;
    public void SetZombie(ZombieAbs zombie, Transform centerRoot)
    {
        if (zombie.hp <= 0)
        {
            targetAngle = 0;
            dist = float.MaxValue;
            gameObject.SetActive(false);
            return;
        }

        bool isAlwaysShow = false;//由于是红外瞄准镜使用的指示箭头，狼始终显示
        if (zombie is ZombieWereWolf)
        {
            sprite.spriteName = "wolf_dir";
            isAlwaysShow = true;
        }
        else
        {
            sprite.spriteName = "enemy_dir";
        }
        sprite.MakePixelPerfect();

        Vector3 hf = GameCameraController.INSTANCE.mainCameraTrans.forward;
        Vector3 hp = HeroController.INSTANCE.transform.position;
        Vector3 zp = zombie.transform.position;
        // Flattening the zombie to the hero's height makes the direction and dist ignore vertical
        // offset.
        zp.y = hp.y;
        Vector3 zombieDir = (zp - hp).normalized;
        dist = Vector3.Distance(hp, zp);
        Vector3 rayStart = hp;
        // The occlusion ray starts at camera height above the hero rather than at the hero's feet.
        rayStart.y = GameCameraController.INSTANCE.mainCameraTrans.position.y;
        RaycastHit hitInfo;
        if (!isAlwaysShow && Physics.Raycast(rayStart, zombieDir, out hitInfo, dist, 1 << LayerMask.NameToLayer("Scene")))//遮挡隐藏
        {
            targetAngle = 0;
            dist = float.MaxValue;
            gameObject.SetActive(false);
            return;
        }
        if (!isAlwaysShow && dist >= maxDist)//最大距离
        {
            targetAngle = 0;
            dist = float.MaxValue;
            gameObject.SetActive(false);
            return;
        }

        float cos = Vector3.Dot(hf, zombieDir);
        int cross = Cross(hf, zombieDir);
        // Acos only yields 0–180. The left or right side is applied afterwards through the sign
        // from Cross.
        targetAngle = Mathf.Acos(cos) * Mathf.Rad2Deg;


        // Clearing currentZombie here means that when the zombie leaves the forward cone, its
        // arrow snaps to the new angle instead of lerping. Any targetAngle below 55 also fails the
        // 80-degree turn threshold.
        if (Mathf.Abs(targetAngle) < minAngle)
        {        
            currentZombie = null;
            gameObject.SetActive(false);
            return;
        }
        targetAngle *= cross;

        // For example, -90 becomes 270, giving the 0–360 range that GameMenuEnemyDirection
        // expects.
        if (targetAngle < 0) targetAngle += 360;

        if (zombie == currentZombie)
            angle = Mathf.Lerp(angle, targetAngle, Time.unscaledDeltaTime * 10);
        else
            angle = targetAngle;
        // A dot product rounded just past ±1 makes Acos return NaN. NaN fails the minAngle test,
        // so it reaches this point and is reset here.
        if (float.IsNaN(angle)) angle = 0;

        transform.parent = centerRoot;
        scaleTrans.localPosition = new Vector3(0, 0, 0);
        sprite.transform.localEulerAngles = new Vector3(0, 0, 0);
        rootTrans.localPosition = Vector3.zero;
        rootTrans.localScale = Vector3.one;
        // Nearer zombies draw on top. A distance of 10 gives depth 3000, and a werewolf beyond 40
        // gets a negative depth.
        sprite.depth = (int)((maxDist - dist) * 100);
        // At 5 units or closer alpha is 1. At 22.5 it is 0.5, and squaring it gives 0.25, so
        // fading speeds up with distance.
        float alpha = (1 - Mathf.InverseLerp(minDist, maxDist, dist));
        if (!isAlwaysShow)
            sprite.alpha = alpha * alpha;
        else
            sprite.alpha = 1f;
        rootTrans.localEulerAngles = new Vector3(0, 0, angle);
        currentZombie = zombie;
        gameObject.SetActive(true);
    }
    static int Cross(Vector3 heroForward, Vector3 zombieDir)//-1靠左，1靠右，
    {
        // This is the 2D cross product of the x and z components, and only its sign is returned.
        float cross = heroForward.x * zombieDir.z - heroForward.z * zombieDir.x;
        if (cross > 0) return 1;
        else if (cross < 0) return -1;
        else return 0;
    }
}
