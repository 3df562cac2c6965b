/*
 * Moves a tall background sprite vertically so that its position tracks a floor number clamped
 * between minFloor and maxFloor.
 */
using UnityEngine;

public class DungeonBgYAxisSetter : MonoBehaviour
{
    public int minFloor;
    public int maxFloor;

    [Header("Debug")]
    public int currentFloor;
    public float bgZoneHeight = 300f;
    public int backgroundBaseY = 200; // 選択時に200ずれてしまうので調整

    public void SetFloor(int selectFloor)
    {
        selectFloor = Mathf.Clamp(selectFloor, minFloor, maxFloor);

        UISprite mySprite = this.GetComponent<UISprite>();
        if (mySprite != null)
        {
            Vector3 pos = this.transform.localPosition;
            float delta = (mySprite.height - bgZoneHeight);
            // The offset grows linearly with the floor. For example, height 900, zone 300, floors
            // 1 to 10, floor 6: delta 600, so y = 200 - 600*5/10 = -100.
            pos.y = backgroundBaseY - (delta * (selectFloor - minFloor)) / (maxFloor - minFloor + 1);
            this.transform.localPosition = pos;
        }

        gameObject.SetActive(true);
    }

    // デバッグ用
    void OnValidate()
    {
        // OnValidate runs in the editor when values change, so editing currentFloor previews the
        // position.
        SetFloor(currentFloor);
    }
}
