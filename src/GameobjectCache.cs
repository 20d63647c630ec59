/*
 * Reuses game objects by name: each Cache component on this object serves the prefab named by its
 * prefab field. Names that have no cache are loaded from Resources and instantiated instead. Init
 * must be called before Get or Set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameobjectCache : MonoBehaviour {

    private static GameobjectCache _instance;

    private Dictionary<string, Cache> _dictionary;

    private void Awake() {
        _instance = this;
    }

    public void Init() {
        _dictionary = new Dictionary<string, Cache>();
        var caches = GetComponents<Cache>();
        foreach (var cache in caches) {
            // If two caches share a prefab name, Dictionary.Add throws an exception.
            _dictionary.Add(cache.prefab.name, cache);    
        }
    }

    public static GameobjectCache instance {
        get { return _instance; }
    }

    public GameObject Get(string name) {
        if (_dictionary.ContainsKey(name)) {
            return _dictionary[name].Get();
        }
        string path = "prefabs/" + name;
        GameObject p = Instantiate(Resources.Load(path)) as GameObject;
        p.SetActive(true);
        path = null;
        return p;

    }

    public void Set(GameObject obj) {
        if (_dictionary.ContainsKey(obj.name)) {
            _dictionary[obj.name].Set(obj);
        } else {
            // Objects that have no matching cache are only deactivated, not destroyed.
            obj.SetActive(false);
        }
    }
}
