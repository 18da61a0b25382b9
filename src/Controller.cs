/*
 * Routes the store events to the StoreScene it was given and schedules saves. It registers on
 * Awake, removes the same handlers on OnDestroy, and exposes the last awoken instance through Ins.
 */
using UnityEngine;

public class Controller : MonoBehaviour {
    public StoreScene storeScene;
    static Controller ins;
    public static Controller Ins { get { return ins; } }

    void Awake() {
        ins = this;
        // Each method group creates a new delegate, but delegates with the same target and method
        // compare equal, so a second Awake adds nothing.
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_ToStoreScene.ToString(), OnToStoreScene);
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_TopMenuBack.ToString(), OnClickBack);
    }

    void OnDestroy() {
        EventManager.removeListener(Constants.ZCEvent.UI_ToStoreScene.ToString(), OnToStoreScene);
        EventManager.removeListener(Constants.ZCEvent.UI_Click_TopMenuBack.ToString(), OnClickBack);
    }

    void OnToStoreScene(object storeName) { storeScene.ToStore((string)storeName); }
    /// <summary>
    /// Back destroys the whole store object, children included.
    /// </summary>
    void OnClickBack(object data) { Destroy(storeScene.gameObject); }

    /// <summary>
    /// Every call starts its own coroutine, so three calls in one frame give three saves on the
    /// next frame.
    /// </summary>
    public void SchedulePlayerSave() { Invoker.invokeLaterFrame(PlayerSave.Ins.Save); }
}
