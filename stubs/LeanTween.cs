// Replacement for the LeanTween tweening library: linear value tweens with update, complete and delay,
// ticked by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour {
    static LeanTween host;
    List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr value(float from, float to, float time) {
        if (host == null) {
            host = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        var tween = new LTDescr { from = from, to = to, time = time };
        host.tweens.Add(tween);
        return tween;
    }

    void Update() {
        foreach (var tween in tweens.ToArray()) {
            if (tween.Tick(Time.deltaTime)) {
                tweens.Remove(tween);
            }
        }
    }
}

public class LTDescr {
    internal float from, to, time, delay, passed;
    Action<float> onUpdate;
    Action onComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }

    internal bool Tick(float deltaTime) {
        if (delay > 0f) {
            delay -= deltaTime;
            return false;
        }
        passed += deltaTime;
        float ratio = Math.Min(passed / time, 1f);
        onUpdate?.Invoke(from + (to - from) * ratio);
        if (ratio < 1f) {
            return false;
        }
        onComplete?.Invoke();
        return true;
    }
}
