/*
 * Pools instances of one prefab under a root transform. GetPin reuses a deactivated instance when
 * one has been released, and otherwise instantiates a new one under the root. ReleasePin
 * deactivates an instance and returns it to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PrefabCache {
    readonly GameObject _prefab;
    readonly List<GameObject> _unusedPins = new List<GameObject>();
    readonly Transform _pinsRoot;

    public PrefabCache (GameObject prefab, Transform pinsRoot) {
        _prefab = prefab;
        _pinsRoot = pinsRoot;
    }

    public GameObject GetPin () {
        GameObject result;
        if (_unusedPins.Count > 0) {
            // Takes the most recently released instance first.
            result = _unusedPins.Last();
            _unusedPins.Remove(result);
            result.SetActive(true);
        } else {
            result = (GameObject)Object.Instantiate(_prefab);
            // Only new instances are parented and get their scale reset to one after parenting;
            // reused ones keep their transform.
            result.transform.parent = _pinsRoot.transform;
            result.transform.localScale = Vector3.one;
        }
        return result;
    }

    public void ReleasePin (GameObject pin) {
        pin.SetActive(false);
        _unusedPins.Add(pin);
    }

}
