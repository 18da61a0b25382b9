/*
 * Owns the free-gold video placement, announces its readiness once, and reports when a shown video
 * finishes.
 */
using System;
using UnityEngine;

public class TapjoyHandler : MonoBehaviour {
    static TapjoyHandler ins;
    Tapjoy.Placement freeGoldVideo = new Tapjoy.Placement();
    public static TapjoyHandler Ins { get { return ins; } }

    void Awake() { ins = this; }

    /// <summary>
    /// Fired once on the first frame; listeners that register after that miss it.
    /// </summary>
    void Start() { EventManager.fire(Constants.ZCEvent.RewardVideoAvailable.ToString(), freeGoldVideo.IsContentReady()); }

    public void OnUserTapFreeGold(Action<string> onDone) { freeGoldVideo.ShowVideo(onDone); }
}
